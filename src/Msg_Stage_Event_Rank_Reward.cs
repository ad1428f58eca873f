/*
 * Shows a titled dialog that lists rank ranges and the rewards for each. Set_Active takes the
 * title string and the TEventRewardData array, then Set_UI builds one row per entry, stacked top
 * to bottom inside a scroll view. The scroll view is enabled only when the rows overflow it. Each
 * row gets a rank label and fills its fixed reward slots from the entry's reward list.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Stage_Event_Rank_Reward : Mgr, IMsgEvent
{
    [SerializeField] private SUI m_sUI;

    private TEventRewardData[] m_aReward;

    // ===================================================================
    // Init
    // ===================================================================
    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        // aobjValue[0] must be the title string and aobjValue[1] the reward array; the casts throw
        // otherwise.
        m_sUI.txtTitle.text = (string)aobjValue[0];
        m_aReward = (TEventRewardData[])aobjValue[1];
        Set_UI();

        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.txtInfo.text = m_pStr.Get_InterMsg(441);
        int i;
        int nCnt = m_aReward.Length;
        RectTransform rtf;

        // Rows are stacked vertically, so the step is the prefab's height, and fTotalWidth and
        // fStartX hold the total height and the current row's y. For example, height 80 and 4 rows
        // give a list height of 320 with rows at y 0, -80, -160, -240.
        float fMove = m_sUI.rtfPrefab.sizeDelta.y;
        float fTotalWidth = fMove * nCnt;
        float fStartX = 0;

        m_pUtil.Load_Prefab_List(nCnt, m_sUI.rtfList, m_sUI.rtfPrefab);

        RectTransform rtfArea = m_sUI.pScroll.GetComponent<RectTransform>();
        m_sUI.rtfList.sizeDelta = new Vector2(rtfArea.rect.width, fTotalWidth);
        // Scrolling turns on only when the rows are taller than the visible area.
        m_sUI.pScroll.enabled = m_sUI.rtfList.sizeDelta.y > rtfArea.rect.height;
        if (!m_sUI.pScroll.enabled)
            m_pUtil.Set_Active_Scrollbar(m_sUI.pScroll, false);

        // The position is reset to the top only when scrolling is off; an enabled list keeps its
        // current offset.
        if (!m_sUI.pScroll.enabled) m_sUI.rtfList.anchoredPosition = Vector2.zero;
        
        for (i = 0; i < nCnt; i++)
        {
            TEventRewardData pData = m_aReward[i];

            rtf = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtf.localScale = Vector2.one;
            rtf.anchoredPosition = new Vector2(0, fStartX);

            // A single rank uses the Get_Unit(1) format once; a range formats both ends and joins
            // them with a tilde.
            if(pData.nStartRank == pData.nEndRank)
                rtf.GetChild(0).GetComponent<Text>().text = new StringBuilder().AppendFormat(m_pStr.Get_Unit(1), pData.nStartRank).ToString();
            else
            {
                string sRank1 = new StringBuilder().AppendFormat(m_pStr.Get_Unit(1), pData.nStartRank).ToString();
                string sRank2 = new StringBuilder().AppendFormat(m_pStr.Get_Unit(1), pData.nEndRank).ToString();
                rtf.GetChild(0).GetComponent<Text>().text = new StringBuilder().AppendFormat("{0} ~ {1}", sRank1, sRank2).ToString();
            }

            // Child 1 holds a fixed set of reward slots. The first apReward.Count slots are filled
            // and shown, the rest are hidden, and rewards beyond the slot count are not shown.
            Transform trsRewards = rtf.GetChild(1);
            int nChilds = trsRewards.childCount;
            int nRealCnt = pData.apReward.Count;
            for(int j = 0; j < nChilds; j++)
            {
                Post_Detail_Info_List_Item pItem = trsRewards.GetChild(j).GetComponent<Post_Detail_Info_List_Item>();

                if (j < nRealCnt)
                {
                    pItem.gameObject.SetActive(true);
                    // Each reward shows its kind, index and sub-value, with the count written as x
                    // followed by the number.
                    pItem.Set_Data(pData.apReward[j].m_eKind, pData.apReward[j].m_nIdx, pData.apReward[j].m_nSubValue, new StringBuilder().AppendFormat("x{0}", pData.apReward[j].m_nCnt).ToString());
                }
                else
                {
                    pItem.gameObject.SetActive(false);
                }
            }

            fStartX -= fMove;
        }
    }

    // ===================================================================
    // Event
    // ===================================================================
    public void YesBtn() { m_pMsg.YesBtn(); }
    public void NoBtn() { m_pMsg.NoBtn(); }

    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public Text txtInfo;
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
}
