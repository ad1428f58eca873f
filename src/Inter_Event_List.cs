/*
 * Shows the list of current events and can move one chosen event to the top. Load_List compares
 * the stored server day m_nDayInt with today and requests REQ_EVENT_INFO only when they differ; a
 * successful reply replaces m_pMgr.m_listEvent and calls Set_List. Set_FrontEventIdx turns a popup
 * type into a tool index in m_nFrontIdx, which Set_List then places first with its popup effect
 * flag set. Set_Active and CloseBtn put the index back to -1, so a plain open shows the list in
 * server order.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------

public class Inter_Event_List : Mgr, IInterEvent {
    [SerializeField] private UITItle m_pTitle;
    [SerializeField] private ScrollRect m_pScroll;          // 스크롤 레이팅
    [SerializeField] private RectTransform m_rtfList;       // 스크롤 리스트
    [SerializeField] private RectTransform m_rtfPrefab;     // 하위 프리팹

    /// <summary>
    /// Day of the last successful reply as one packed integer; it is 0 before any reply, which
    /// never matches today, so the first Load_List always sends a request.
    /// </summary>
    private int m_nDayInt;
    /// <summary>
    /// -1 means no event is moved to the front.
    /// </summary>
    public int m_nFrontIdx;

    //----

    public void Set_Active() {
        m_nFrontIdx = -1;
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(430));
        Load_List();
        gameObject.SetActive(true);
    }
    public void BackCall() {
        Load_List();
        gameObject.SetActive(true);
    }
    public void UI_Reset() {
        Set_List();
    }
    public void CloseBtn() {
        m_nFrontIdx = -1;
        m_pInter.Back_StateChange();
    }

    public void Set_List() {
        int i;

        int nCnt = m_pMgr.m_listEvent.Count;
        m_pUtil.Load_Prefab_List(nCnt, m_rtfList, m_rtfPrefab);

        // v3Pos is the step added to the position after each row, taken from the list sizing
        // helper.
        Vector3 v3Pos = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nCnt, 0, 9, false, true);
        // The first row starts at x = 4.
        Vector3 v3value = new Vector3(4, 0, 0);

        // Two passes: the first places the front event in slot 0, the second fills the following
        // slots with the rest in list order, using j as the next free child.
        if (m_nFrontIdx >= 0) {
            int j = 0;
            // Only the first event with the front index is taken, because of the break.
            for (i = 0; i < nCnt; i++) {
                if (m_pMgr.m_listEvent[i].shToolIdx == m_nFrontIdx) {
                    RectTransform rtfList = m_rtfList.GetChild(j).GetComponent<RectTransform>();
                    // The name uses the list index i, not the slot j, so the front item keeps the
                    // name of its list position.
                    rtfList.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                    rtfList.anchoredPosition = v3value;
                    rtfList.localScale = Vector3.one;
                    rtfList.GetComponent<Event_List_Item>().Set_Data(m_pMgr.m_listEvent[i]);
                    // Only the front item has the popup effect flag set here.
                    rtfList.GetComponent<Event_List_Item>().m_isPopUpEff_On = true;
                    j++;

                    v3value += v3Pos;
                    break;
                }
            }
            for (i = 0; i < nCnt; i++) {
                if (m_pMgr.m_listEvent[i].shToolIdx == m_nFrontIdx) {
                    continue;
                }

                RectTransform rtfList = m_rtfList.GetChild(j).GetComponent<RectTransform>();
                rtfList.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                rtfList.anchoredPosition = v3value;
                rtfList.localScale = Vector3.one;
                rtfList.GetComponent<Event_List_Item>().Set_Data(m_pMgr.m_listEvent[i]);
                j++;

                v3value += v3Pos;
            }
        } else {
            // Without a front index, child i simply shows event i.
            for (i = 0; i < nCnt; i++) {
                RectTransform rtfList = m_rtfList.GetChild(i).GetComponent<RectTransform>();
                rtfList.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                rtfList.anchoredPosition = v3value;
                rtfList.localScale = Vector3.one;
                rtfList.GetComponent<Event_List_Item>().Set_Data(m_pMgr.m_listEvent[i]);

                v3value += v3Pos;
            }
        }
    }
    /// <summary>
    /// Most popup types map straight to a fixed tool index. The others first search the loaded list
    /// for a preferred index and use it if found, otherwise a fallback: for HWANG_REBEL, a listed
    /// event with index 22 gives 22, else 21.
    /// </summary>
    public void Set_FrontEventIdx(EPopUpType eType) {
        switch (eType) {
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_RECRUIT_POINT:
                m_nFrontIdx = 4;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_UPGRADE_POINT:
                m_nFrontIdx = 5;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_MON_ATK_POINT:
                m_nFrontIdx = 2;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_GATHER_POINT:
                m_nFrontIdx = 3;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_KILL_POINT:
                m_nFrontIdx = 6;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_GATHER_10PER:
                for (int i = 0; i < m_pMgr.m_listEvent.Count; i++) {
                    if (m_pMgr.m_listEvent[i].shToolIdx == 0) {     // 동시 수집
                        m_nFrontIdx = m_pMgr.m_listEvent[i].shToolIdx;
                        return;
                    }
                }
                m_nFrontIdx = 7;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_HWANG_REBEL:
                for (int i = 0; i < m_pMgr.m_listEvent.Count; i++) {
                    if (m_pMgr.m_listEvent[i].shToolIdx == 22) {    // 황건적의 난
                        m_nFrontIdx = m_pMgr.m_listEvent[i].shToolIdx;
                        return;
                    }
                }
                m_nFrontIdx = 21;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_EMPEROR_REBEL:
                for (int i = 0; i < m_pMgr.m_listEvent.Count; i++) {
                    // Either 24 or 25 counts, whichever appears first in the list.
                    if (m_pMgr.m_listEvent[i].shToolIdx == 24 || m_pMgr.m_listEvent[i].shToolIdx == 25) {   // 황제의 난
                        m_nFrontIdx = m_pMgr.m_listEvent[i].shToolIdx;
                        return;
                    }
                }
                m_nFrontIdx = 23;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_SHAKE:
                m_nFrontIdx = 27;
                break;
            case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_BOSS_MONSTER:
                for (int i = 0; i < m_pMgr.m_listEvent.Count; i++) {
                    if (m_pMgr.m_listEvent[i].shToolIdx == 29) {    // 보스 출현
                        m_nFrontIdx = m_pMgr.m_listEvent[i].shToolIdx;
                        return;
                    }
                }
                m_nFrontIdx = 28;
                break;
        }
    }

    private void Update() {
    }

    private void Load_List() {
        // The stored day is split as value / 10000 for the year, (value % 10000) / 100 for the
        // month and value % 100 for the day.
        int nYear = m_nDayInt / 10000;
        int nMon = (m_nDayInt % 10000) / 100;
        int nDay = m_nDayInt % 100;
        int nCurYe, nCurMon, nCurDay, nTemp, nTemp2, nTemp3;

        m_pUtil.GetToDay(m_pUtil.GetCurTime_Sync(), out nCurYe, out nCurMon, out nCurDay, out nTemp, out nTemp2, out nTemp3);

        // Same day as the last reply: no request is sent and the current list stays as it is.
        if (nYear == nCurYe && nMon == nCurMon && nDay == nCurDay) {
            return;
        }

        m_pNet.PushCmd(EProtocol.REQ_EVENT_INFO, true, null, (NetData data, ushort ushOutCode) => {
            // On a nonzero code the list and m_nDayInt stay unchanged, so the next call tries
            // again.
            if (ushOutCode != 0) {    // 실패
                m_pNet.Start_ErrorMsg_Base(null);   // 정보 갱신 실패
                return;
            }

            m_pMgr.m_listEvent.Clear();
            // The reply holds an Int16 count, that many event records, then an Int32 day; the
            // reads must stay in this order.
            int nCnt = data.m_pData.ReadInt16();     // 개수

            for (int i = 0; i < nCnt; i++) {
                EventMng pEvent = new EventMng();

                pEvent.LoadData(data.m_pData);
                m_pMgr.m_listEvent.Add(pEvent);
            }

            m_nDayInt = data.m_pData.ReadInt32();

            Set_List();
        });
    }
}
