/*
 * Fills a detail screen for one event: a title picked by the sign of the event's start-time value,
 * a start ~ end date line, the event's detail text, and a list of rank rewards. Set_Data stores
 * the EventMng in m_pEvent, and every Set_* step reads it, so BackCall and UI_Reset can rebuild
 * only after Set_Data has run once. Set_UI runs the day, info and reward builders in turn and then
 * scrolls the outer view back to the top. Reward rows come from m_pTool.m_apEventReward[1], not
 * from the event itself.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------

public class Inter_Event_Detail_Stage_Main : Mgr, IInterEvent {
    [Serializable]
    private struct SUI {
        public UITItle pTitle;
        public SDay sDay;
        public SInfo sInfo;
        public SReward sReward;
        public ScrollRect pScroll;
    }
    [Serializable]
    private struct SDay {
        public Text txtTitle;
        public Text txtDay;
    }
    [Serializable]
    private struct SInfo {
        public Text txtTitle;
        public RectTransform rtfMask;
        public Text txtInfo;
    }
    [Serializable]
    private struct SReward {
        public Text txtTitle;
        public Text txtInfo;
        public RectTransform rtfMain;
        public RectTransform rtfList;
        public ScrollRect pScroll;
        public RectTransform rtfPrefab;
    }

    [SerializeField] private SUI m_sUI;
    /// <summary>
    /// Null until Set_Data runs; Set_UI dereferences it without a check.
    /// </summary>
    private EventMng m_pEvent;

    public void Set_Active() {
    }
    public void BackCall() {
        Set_UI();
        gameObject.SetActive(true);
    }
    public void UI_Reset() {
        Set_UI();
    }
    public void CloseBtn() {
        m_pInter.Back_StateChange();
    }
    //----
    public void Set_Data(EventMng pEvent) {
        m_pEvent = pEvent;
        Set_UI();
        gameObject.SetActive(true);
    }
    private void Set_UI() {
        // Message 440 is used when pSTime.Get_Time(true) is negative and 430 otherwise.
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg((m_pEvent.pSTime.Get_Time(true) < 0) ? 440 : 430));

        Set_DayUI();
        Set_InfoUI();
        Set_RewardUI();

        m_sUI.pScroll.verticalNormalizedPosition = 1.0f;
    }
    private void Set_DayUI() {
        m_sUI.sDay.txtTitle.text = m_pEvent.Get_Name();
        int nSYear, nSMon, nSDay, nTemp, nTemp2, nTemp3, nEYear, nEMon, nEDay;

        // Only the date parts are kept; the three trailing outs are shared scratch values that the
        // second call overwrites and nothing reads.
        m_pEvent.pSTime.Get_Day(out nSYear, out nSMon, out nSDay,
            out nTemp, out nTemp2, out nTemp3);
        m_pEvent.pETime.Get_Day(out nEYear, out nEMon, out nEDay,
            out nTemp, out nTemp2, out nTemp3);

        // Numbers are written without zero padding, with ". " between parts and " ~ " between
        // start and end.
        m_sUI.sDay.txtDay.text =
            new StringBuilder().AppendFormat("{0}. {1}. {2} ~ {3}. {4}. {5}",
            nSYear, nSMon, nSDay, nEYear, nEMon, nEDay).ToString();
    }
    private void Set_InfoUI() {
        m_sUI.sInfo.txtTitle.text = m_pStr.Get_InterMsg(439);
        m_sUI.sInfo.txtInfo.text = m_pEvent.strDetail;

        // The text box grows to fit the detail but never shrinks below the mask: a preferred
        // height of 120 with a 300 mask gives 300, and 500 gives 500.
        float fHeight = m_sUI.sInfo.txtInfo.preferredHeight;
        if (fHeight < m_sUI.sInfo.rtfMask.rect.height) {
            fHeight = m_sUI.sInfo.rtfMask.rect.height;
        }
        m_sUI.sInfo.txtInfo.rectTransform.sizeDelta = new Vector2(
            m_sUI.sInfo.txtInfo.rectTransform.sizeDelta.x, fHeight);
    }
    private void Set_RewardUI() {
        int i;
        int nCnt = m_pTool.m_apEventReward[1].Length;
        RectTransform rtf;

        // Every row takes the prefab's height, so the list height is that height times the count,
        // e.g. 100 × 4 rows = 400.
        float fHeight = m_sUI.sReward.rtfPrefab.sizeDelta.y;
        float fTotalHeight = fHeight * nCnt;
        float fPosY = 0.0f;

        m_sUI.sReward.txtTitle.text = m_pStr.Get_InterMsg(436);
        m_sUI.sReward.txtInfo.text = m_pStr.Get_InterMsg(435);

        // The loop below reads child i of rtfList for each reward row, so the list must hold at
        // least nCnt children after this call.
        m_pUtil.Load_Prefab_List(nCnt, m_sUI.sReward.rtfList, m_sUI.sReward.rtfPrefab);
        m_sUI.sReward.rtfList.sizeDelta = new Vector2(m_sUI.sReward.rtfList.sizeDelta.x, fTotalHeight);

        for (i = 0; i < nCnt; i++) {
            TEventRewardData tData = m_pTool.m_apEventReward[1][i];
            rtf = m_sUI.sReward.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtf.localScale = Vector2.one;
            rtf.anchoredPosition = new Vector2(0, fPosY);

            // One rank is shown alone; a span shows both ends, each formatted with unit string 1
            // and joined by " ~ ".
            if (tData.nStartRank == tData.nEndRank) {
                rtf.GetChild(0).GetComponent<Text>().text =
                    new StringBuilder().AppendFormat(m_pStr.Get_Unit(1), tData.nStartRank).ToString();
            } else {
                string strS = new StringBuilder().AppendFormat(m_pStr.Get_Unit(1), tData.nStartRank).ToString();
                string strE = new StringBuilder().AppendFormat(m_pStr.Get_Unit(1), tData.nEndRank).ToString();

                rtf.GetChild(0).GetComponent<Text>().text =
                    new StringBuilder().AppendFormat("{0} ~ {1}", strS, strE).ToString();
            }

            // Child 1 holds a fixed set of reward slots: with 5 slots and 3 rewards, slots 0–2 are
            // filled and 3–4 hidden, and rewards past the slot count are not shown.
            Transform pParent = rtf.GetChild(1);
            int nArrCnt = pParent.childCount;
            int nRewardCnt = tData.apReward.Count;
            for (int j = 0; j < nArrCnt; j++) {
                Post_Detail_Info_List_Item pItem = pParent.GetChild(j).GetComponent<Post_Detail_Info_List_Item>();
                if (j < nRewardCnt) {
                    pItem.gameObject.SetActive(true);
                    pItem.Set_Data(
                        tData.apReward[j].m_eKind,
                        tData.apReward[j].m_nIdx,
                        tData.apReward[j].m_nSubValue,
                        new StringBuilder().AppendFormat("x{0}", tData.apReward[j].m_nCnt).ToString());
                } else {
                    pItem.gameObject.SetActive(false);
                }
            }

            // Rows go downward from the top: 0, −h, −2h and so on.
            fPosY -= fHeight;
        }

        // The reward list also starts scrolled to its top.
        m_sUI.sReward.pScroll.verticalNormalizedPosition = 1.0f;
    }
}
