using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine.UI;

// 협전 연맹 자성 명단 관련 팝업
public class Inter_World_Build_Def_Corps_List : Mgr, IInterEvent
{
    #region ### UI 구성 정보 ### 
    [Serializable]
    struct SUI
    {
        public UITItle pTitle;
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
        public SBtnUI sAllReturnBtn;
        public SBtnUI sCorpsCountLabel;
    }
    [Serializable]
    struct SBtnUI
    {
        public GameObject objActive;
        public Text txtLabel;
    }
    [SerializeField]
    SUI m_sUI;
    #endregion

    int m_nGBID; // 전진기지 월드 맵 번호
    bool m_bIsEmperor; // 황제의 성인가
    
    List<Union_Def_Corps_Data> m_listUser = new List<Union_Def_Corps_Data>(); // 가 방어 부대의 정보 리스트

    public void Set_Active() { }

    public void BackCall()
    {
        // This reloads using the mode and ID kept from the last Set_ID or Set_EmperorCorps call.
        Set_UI();

        if (m_bIsEmperor == true)
            LoadEmperorInfo();
        else
            LoadInfo();

        gameObject.SetActive(true);
    }

    // UI를 강제로 리셋
    public void UI_Reset()
    {
        Set_UI();

        if (m_bIsEmperor == true)
            LoadEmperorInfo();
        else
            LoadInfo();
    }

    // 뒤로가기 버튼
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    // 건물에서 확인 들어올때 패킷 받아서 UI 표시
    public void Set_ID(int nGBID)
    {
        m_bIsEmperor = false;

        m_nGBID = nGBID;

        Set_UI();

        LoadInfo(); // 팝업 오픈 최초 1회

        gameObject.SetActive(true);
    }

    public void Set_EmperorCorps()
    {
        m_bIsEmperor = true;

        // -1 marks the emperor list. LoadEmperorInfo never sends it to the server.
        m_nGBID = -1;

        Set_UI();

        LoadEmperorInfo();

        gameObject.SetActive(true);
    }

    // 건물 정보 창 관련 UI 셋팅 
    void Set_UI()
    {
        if (m_bIsEmperor == true)
        {
            m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(878));

            m_sUI.sCorpsCountLabel.objActive.SetActive(true);
            m_sUI.sCorpsCountLabel.txtLabel.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(868), m_pMgr.m_pAllianceEventInfo.m_pLordRebelStateData.nLordCorpsCount).ToString();
        }
        else
        {
            m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(402));
            m_sUI.sCorpsCountLabel.objActive.SetActive(false);
        }

        // 내가 방어부대를 보내서 삭제할 수 있는 조건이 될 때만 보임
        m_sUI.sAllReturnBtn.objActive.SetActive(m_nGBID == 0);
        m_sUI.sAllReturnBtn.txtLabel.text = m_pStr.Get_InterMsg(697);
    }

    // 리스트 UI 출력
    void Set_List(bool isMyPosition = false)
    {
        Vector3 v3MyPosition = Vector3.zero;

        // 기본 리스트 만들고
        int i;
        int nCount = m_listUser.Count;
        m_pUtil.Load_Prefab_List(nCount, m_sUI.rtfList, m_sUI.rtfPrefab);

        // 리스트를 본떠서 스크롤 UI 조정
        Vector3 v3ItemSize = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nCount, 9, 9, false, true);

        // 만들어진 리스트 값 할당 _ 디폴트 1개의 간격으로 로드된 것을 오프셋 변경
        Vector3 v3NowPos = new Vector3(5.0f, 0.0f, 0.0f);
        for (i = 0; i < nCount; i++)
        {
            RectTransform rtfItem = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();

            rtfItem.anchoredPosition = v3NowPos;
            rtfItem.localScale = Vector3.one;

            if (m_listUser[i].m_lUID == m_pUser.m_lUID)
            {
                v3MyPosition = v3NowPos;
            }

            // Emperor rows get a 1-based rank, so the first row is 1. Outpost rows pass -1.
            if( m_bIsEmperor == true )
                rtfItem.GetComponent<World_Build_Def_Corps_List_Item>().Set_Data(m_listUser[i], i+1, m_nGBID == 0);
            else
                rtfItem.GetComponent<World_Build_Def_Corps_List_Item>().Set_Data(m_listUser[i], -1, m_nGBID == 0);

            v3NowPos += v3ItemSize;
        }

        if (isMyPosition == true)
        {
            // This scrolls the content so the player's own row sits at the top, and only the
            // emperor list asks for it. If the player isn't listed, v3MyPosition stays zero and
            // the list stays at its start.
            m_sUI.rtfList.anchoredPosition = -v3MyPosition;
        }
    }

    // 방어 부대 정보 가지고 와서 팝업에 필요한 정보 출력
    void LoadInfo()
    {   // 프로토콜은 언제든 성공 아니면 에러가 뜨니까 성공 실패 구분 필요 없이
        // 성공시에는 목록에 대한 정보를 받아서 표시, 실패시에는 에러 메세지 출력

        m_listUser.Clear();

        // 방어 부대 정보 요청
        m_pNet.PushCmd(EProtocol.REQ_UNION_DEF_CORPS, true, new object[] { m_nGBID },
        (NetData data, ushort ushOutCode) =>
        {
            // 특수 처리
            if (ushOutCode != 0) { m_pNet.Start_ErrorMsg_Base(null); return; }

            // The reply starts with a 16-bit entry count. Load_Data then reads each entry in
            // sequence, so the read order has to match the packet layout.
            int nItemCnt = data.m_pData.ReadInt16(); // 패킷 항목 개수

            for (int i = 0; i < nItemCnt; i++)
            {
                Union_Def_Corps_Data pCorpsData = new Union_Def_Corps_Data();
                pCorpsData.Load_Data(data.m_pData); // 항목 정보 채워서

                m_listUser.Add(pCorpsData); // 리스트에 저장해두고
            }

            Set_List();
        });
    }

    void LoadEmperorInfo()
    {
        m_listUser.Clear();

        // Emperor troops come from the alliance event data, not from the outpost request. The
        // callback's code is not checked before the list is built.
        m_pMgr.m_pAllianceEventInfo.Load_EmprerorCorpsList((int nCode) =>
        {
            for (int i = 0; i < m_pMgr.m_pAllianceEventInfo.m_apLordRebelEmperorCorpsData.Count; i++)
            {
                Union_Def_Corps_Data pCorpsData = new Union_Def_Corps_Data();
                pCorpsData.Load_Data(m_pMgr.m_pAllianceEventInfo.m_apLordRebelEmperorCorpsData[i].nUID,
                                     m_pMgr.m_pAllianceEventInfo.m_apLordRebelEmperorCorpsData[i].nFormation,
                                     m_pMgr.m_pAllianceEventInfo.m_apLordRebelEmperorCorpsData[i].strName,
                                     m_pMgr.m_pAllianceEventInfo.m_apLordRebelEmperorCorpsData[i].nTotalArmy);

                m_listUser.Add(pCorpsData); // 리스트에 저장해두고
            }

            Set_List(true);
        });
    }

    public void All_User_Return()
    {
        // An empty list has nothing to recall. This also means ReturnCB never compares against a
        // target of zero.
        if (m_listUser.Count < 1) { return; }

        m_pSnd.PlayEffSound(1);

        // This is reset before sending so that replies from an earlier recall don't count toward
        // this one.
        m_nRemoveCnt = 0;

        // One send-back request goes out per listed troop, walking the list from the end. Every
        // reply counts toward the refresh in ReturnCB, whatever its out code.
        for (int i = m_listUser.Count - 1; i > -1; i--)
        {
            m_pNet.PushCmd(EProtocol.REQ_UNION_DEF_SEND_BACK, true, new object[] { m_listUser[i].m_lUID },
            (NetData data, ushort ushOutCode) =>
            {
                ReturnCB();
            });
        }
    }

    int m_nRemoveCnt = 0;
    /// <summary>
    /// This runs once for each send-back reply.
    /// </summary>
    void ReturnCB()
    {
        m_nRemoveCnt++;

        // The popup reloads only when the number of replies equals the list size. m_listUser must
        // keep its size while requests are pending, or this equality is reached early or not at
        // all.
        if (m_listUser.Count == m_nRemoveCnt)
        {
            UI_Reset();
        }
    }
}
