/*
 * Popup that shows a set of treasures in a centered grid of up to five per row. Set_Active copies
 * every argument as a Treasure. Set_UI then sizes the popup and list, loads one prefab child per
 * treasure, and positions and fills each one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class Msg_TrList : Mgr, IMsgEvent
{
    [SerializeField] private RectTransform m_rtfList;
    [SerializeField] private RectTransform m_rtfPrefab;
    private RectTransform m_rtfMain;
    
    private List<Treasure> m_listTr;

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_rtfMain = GetComponent<RectTransform>();
        // The list is reused across openings and cleared, so only the current arguments remain.
        if (m_listTr == null)
        {
            m_listTr = new List<Treasure>();
        }
        m_listTr.Clear();
        for (int i = 0, imax = aobjValue.Length; i < imax; i++)
        {
            m_listTr.Add((Treasure)aobjValue[i]);
        }

        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        int nMax = m_listTr.Count;
        // The row count rounds up: 7 treasures give 7/5 = 1, plus 1 for the remainder, so 2 rows.
        int nRow = nMax / 5;
        // The horizontal step per item is the prefab width plus 20, scaled by the prefab's x
        // scale.
        Vector3 vecItemScale = new Vector3((m_rtfPrefab.sizeDelta.x + 20) * m_rtfPrefab.localScale.x, 0, 0);
        if (nMax % 5 > 0) nRow++;

        float fWidth;
        // Several rows take five steps of width; a single row takes one step per item but never
        // less than 270.
        if (nRow > 1)
        {
            fWidth = vecItemScale.x * 5;
        }
        else
        {
            fWidth = nMax * vecItemScale.x;
            if (fWidth < 270)
            {
                fWidth = 270.0f;
            }
        }
        // Height is 50 plus one scaled prefab height per row.
        m_rtfMain.sizeDelta = new Vector2(fWidth, 50 + m_rtfPrefab.sizeDelta.y * m_rtfPrefab.localScale.y * nRow);

        m_pUtil.Load_Prefab_List(nMax, m_rtfList, m_rtfPrefab);
        m_rtfList.sizeDelta = new Vector2(0, m_rtfPrefab.sizeDelta.y * nRow);

        // The top row's y is set so that the rows sit centered vertically in the list.
        float fStartY = (m_rtfList.sizeDelta.y - (m_rtfPrefab.sizeDelta.y * m_rtfPrefab.localScale.y)) * 0.5f;
        Vector3 vecStart = new Vector3((-((nMax - 1) * vecItemScale.x)) * 0.5f, fStartY, 0);
        if (nRow > 1)
        {
            vecStart = new Vector3((-4 * vecItemScale.x) * 0.5f, fStartY, 0);
        }

        int nStartIndex = 0;
        for (int i = 0; i < nMax; i++)
        {
            // At each row start, x is reset to center that row. A full row starts at -2 steps; a
            // partial row of k items starts at -(k-1)/2 steps, e.g. the last 2 of 7 start at -0.5.
            // The current y is used before it is lowered for the next row.
            if (i % 5 == 0)
            {
                nStartIndex = i;
                if ((nMax - nStartIndex) > 4)
                {
                    vecStart = new Vector3((-4 * vecItemScale.x) * 0.5f, fStartY, 0);
                }
                else
                {
                    vecStart = new Vector3((-((nMax - nStartIndex - 1) * vecItemScale.x)) * 0.5f, fStartY, 0);
                }
                fStartY = fStartY - m_rtfPrefab.sizeDelta.y * m_rtfPrefab.localScale.y;
            }

            RectTransform rtf = m_rtfList.GetChild((i)).GetComponent<RectTransform>();
            rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtf.anchoredPosition = vecStart;
            rtf.GetComponent<Get_TrItem>().Set_TrData(m_listTr[i]);

            vecStart += vecItemScale;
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
