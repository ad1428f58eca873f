/*
 * Lays out a popup of General cards in rows of five. Set_Active stores the list passed as the
 * first value, and Set_UI sizes the popup and list, spawns one card per general, and places each
 * row centred horizontally.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Msg_GenList : Mgr, IMsgEvent
{
    #region UI
    [SerializeField]
    private RectTransform   m_rtfList;
    [SerializeField]
    private RectTransform   m_rtfPrefab;

    private RectTransform   m_rtfMain;
    #endregion


    List<General>   m_listGen;


    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_rtfMain = GetComponent<RectTransform>();
        m_listGen = (List<General>)aobjValue[0];
        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        int count = m_listGen.Count;

        // Rounds up to whole rows: 7 generals give 1 row of 5 plus a partial row, so 2 rows.
        int i_line = count / 5;
        if (count % 5 > 0)
            i_line++;

        // Horizontal step between cards: the prefab width plus a 20 gap, times its x scale.
        Vector3 f_add = new Vector3((m_rtfPrefab.sizeDelta.x + 20.0f) * m_rtfPrefab.localScale.x, 0, 0);

        // Several rows use the full five-card width. A single row uses its own card count, but
        // never less than 270.
        float f_width;
        if (i_line > 1)
        {
            f_width = f_add.x * 5.0f;
        }
        else
        {
            f_width = count * f_add.x;
            if (f_width < 270.0f)
                f_width = 270.0f;
        }

        // Each row adds 230 of height on top of a base of 60.
        m_rtfMain.sizeDelta = new Vector2(f_width, 60 + 230 * i_line);

        m_pUtil.Load_Prefab_List(count, m_rtfList, m_rtfPrefab);

        m_rtfList.sizeDelta = new Vector2(0, m_rtfPrefab.sizeDelta.y * i_line);

        // Starting y is half of the list height minus one scaled card, measured from the list's
        // centre.
        float f_cy = (m_rtfList.sizeDelta.y - m_rtfPrefab.sizeDelta.y * m_rtfPrefab.localScale.y)  * 0.5f;

        Vector3 v3pos = new Vector3(-((count - 1) * f_add.x) * 0.5f, f_cy, 0.0f);

        // 줄이 두 줄 이상이면 요딴 공식을 적용 한다.
        if (i_line > 1)
            v3pos = new Vector3(- 4 * f_add.x * 0.5f, f_cy, 0.0f);

        int i_position = 0;
        for (int i = 0; i < count; i++)
        {
            // Each new row resets x. A full row starts at -2 steps so its five cards centre on
            // zero. A partial row of n cards starts at -(n-1)/2 steps: with 7 generals, row 2
            // holds 2 cards and starts at -0.5 step.
            if (i % 5 == 0)
            {
                i_position = i;
                if((count - i_position) > 4)
                    v3pos = new Vector3(-4 * f_add.x * 0.5f, f_cy, 0.0f);
                else
                    v3pos = new Vector3(-((count - i_position - 1) * f_add.x) * 0.5f, f_cy, 0.0f);

                // The row's position was fixed above, so the first row uses the starting y and
                // each later row sits one scaled card height lower.
                f_cy -= m_rtfPrefab.sizeDelta.y * m_rtfPrefab.localScale.y;
            }

            RectTransform rtf_child = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtf_child.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtf_child.anchoredPosition = v3pos;
            rtf_child.localScale = Vector3.one;

            // Card i shows m_listGen[i], so the child order must match the list.
            rtf_child.GetComponent<GenCard>().Set_GanData(m_listGen[i], false, null);
            v3pos += f_add;
        }
    }

    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
}
