using UnityEngine;
using System.Text;
using UnityEngine.UI;
using System;

public class Inter_World_Build_Info_Guild : Mgr, IInterEvent
{
    #region ### UI 구성 정보 ### 
    [Serializable]
    struct SBtnUI
    {
        public Button btn;          // 버튼
        public Text txtPrice;       // 복구 비용
    }
    [Serializable]
    struct SEventUI
    {
        public GameObject objActive;
        public Text txtHP;
    }
    [Serializable]
    struct SUI
    {
        public Text             txtBuildInfo;          // 건물 정보
        public Text             txtInfo;               // 기본 정보
        public UITItle          pTitle;
        public SBtnUI[]         sBtnUI;
        public SEventUI         sEventUI;
    }
    [SerializeField]
    SUI                 m_sUI;
    #endregion

    [SerializeField]
    RectTransform               m_rtfBuildViewPos; // 건물 선택 확인 UI 보기 위해서 수정된 카메라 주시점

    // 건물 선택시 건물 정보 표시 팝업
    WorldObj_Guild      m_pObj;   // 건물 정보
    int                 m_nToolIdx; // 건물 식별
    // 카메라 위치 즉시 원복을 위한 값
    Vector3             m_v3InitPos;
    float               m_fInitSize;

    // 값 변경 있으면 UI 갱신
    int                 m_nDef; // 최종 갱신된 현재 수비력
    int                 m_nDefMax; // 최대 수비력

    public void Set_Active() { }

    public void BackCall()
    {
        Set_UI();

        gameObject.SetActive(true);
    }

    // UI를 강제로 리셋
    public void UI_Reset()
    {
        Set_UI();
    }

    // 뒤로가기 버튼
    public void CloseBtn()
    {
        // This restores the exact position and zoom saved in Init, undoing the focus move.
        Camera.main.transform.position = m_v3InitPos; // 카메라 복귀
        Camera.main.orthographicSize = m_fInitSize;

        m_pInter.Back_StateChange();
    }

    // 건물 선택시 정보 창 활성화
    public void Init(WorldObj_Guild pObj)
    {
        if (pObj == null) { if (Debug.isDebugBuild) { Debug.Log("Inter_World_Build_Info_Guild - Init() ERROR"); } m_pInter.Back_StateChange(); return; }

        // 기본 값 셋팅
        m_pObj = pObj;

        // -1 never equals a real defence value, so the first Time_UI after Init always rebuilds
        // the buttons and prices.
        m_nDef = m_nDefMax = -1; // UI 값 최초 갱신용

        // 카메라 초기 위치 기억
        m_v3InitPos = Camera.main.transform.position;
        m_fInitSize = Camera.main.orthographicSize;

        // 선택한 pObj의 중앙에 카메라 주시점 위치 수정
        float fTileSize = m_pObj.Get_TileSize() * m_pMgr.m_nTileW * 0.5f;
        Vector3 v3TilePos = new Vector3(fTileSize, 3.0f, fTileSize); // 높이 값은 단순 건물 높이
        // Building 36 gets a higher look-at point: 10 instead of 3.
        if (m_pObj.m_nToolIdx == 36) { v3TilePos = new Vector3(fTileSize, 10.0f, fTileSize); }
        Camera.main.transform.GetComponent<Camera_Move>().Cam_Move_ViewPort(m_rtfBuildViewPos.position, m_pObj.transform.position + v3TilePos, 15.0f);

        // UI
        Set_UI();

        gameObject.SetActive(true);
    }

    /// <summary>
    /// This runs every frame while active and relies on m_pObj having been set by Init.
    /// </summary>
    void Update()
    {
        Time_UI();
    }

    void Set_UI()
    {
        // The building table is indexed by the data's tool index, which must be in range.
        TBuildData pData = m_pTool.m_apBuild[m_pObj.m_pData.nToolIdx];

        m_sUI.pTitle.Set_Title(pData.strName);
        m_sUI.txtBuildInfo.text = pData.strInfo;

        m_sUI.sBtnUI[0].txtPrice.text = m_pStr.Get_InterMsg(199); // 파괴

        // The event HP panel shows only for building 36 while it still has event HP.
        if (m_pObj.m_pData.nEventHP > 0 && m_pObj.m_pData.nToolIdx == 36)
        {
            m_sUI.sEventUI.objActive.SetActive(true);
        }
        else
        {
            m_sUI.sEventUI.objActive.SetActive(false);
        }

        Time_UI();
    }

    // 변경 부분만 틱마다 갱신
    void Time_UI()
    {
        int nDef = m_pObj.m_pData.Get_Def(); // 복구량 계산 + 값 처리가 Get_Def() 내부에 있으니까 이 값 신뢰
        int nDefMax = m_pObj.m_pData.Get_MaxDef();

        StringBuilder pSB = new StringBuilder();

        if (m_pObj.m_pData.nEventHP > 0 && m_pObj.m_pData.nToolIdx == 36)
        {
            if (m_sUI.sEventUI.objActive.activeSelf == false) { m_sUI.sEventUI.objActive.SetActive(true); }

            // The flag HP index is scaled by a tenth and truncated, e.g. 95 shows as 9 and 9 shows
            // as 0.
            int nPer = (int)(m_pMgr.m_pAllianceEventInfo.Get_HwangFlagHpToIndex(m_pObj.m_pData.nGBID) * 0.1f);
            m_sUI.sEventUI.txtHP.text = new StringBuilder().AppendFormat("{0}", nPer).ToString();

            // Once the shown value drops below 1, the local event HP is zeroed. The panel then
            // hides on the next tick.
            if(nPer < 1)
            {
                m_pObj.m_pData.nEventHP = 0;
            }
        }
        else
        {
            if (m_sUI.sEventUI.objActive.activeSelf == true) { m_sUI.sEventUI.objActive.SetActive(false); }
        }

        pSB.AppendFormat("{0} {1}/{2}", m_pStr.Get_InterMsg(405), nDef, nDefMax);

        // Below max, there are two cases. With no time left, recovery is shown at the per-hour
        // rate from m_alEtcValue[55]. Otherwise the remaining time is shown with the decay rate
        // from m_alEtcValue[54] and a warning line.
        if (nDef != nDefMax)
        {
            int nSec = (int)m_pObj.m_pData.pETime.Get_Time(true);
            if (nSec < 1) { pSB.AppendFormat("\n{0} <color=#00ff00>(+{1}/h)</color>", m_pStr.Get_InterMsg(407), m_pTool.m_alEtcValue[55]); }
            else
            {
                pSB.AppendFormat("\n{0} {1} <color=#ff0000>(-{2}/h)</color>", m_pStr.Get_InterMsg(406), m_pStr.Get_Time(0, nSec), m_pTool.m_alEtcValue[54]);

                pSB.AppendFormat("\n\n<size=15><color=#ff0000>{0}</color></size>", m_pStr.Get_InterMsg(408));
            }
        }

        // The info text is rebuilt every frame so the countdown keeps moving. Only the button
        // block below is skipped while defence and max are unchanged.
        m_sUI.txtInfo.text = pSB.ToString();

        // 이전이랑 동일하면 UI 갱신X
        if (m_nDef == nDef && m_nDefMax == nDefMax) { return; }

        // Repair buttons are enabled only while defence is below max. The gray material marks them
        // as disabled.
        if (nDef != nDefMax)
        {
            if (m_sUI.sBtnUI[1].btn.enabled == false)
            {
                m_sUI.sBtnUI[1].btn.image.material = null;
                m_sUI.sBtnUI[1].btn.enabled = true;
            }

            if (m_sUI.sBtnUI[2].btn.enabled == false)
            {
                m_sUI.sBtnUI[2].btn.image.material = null;
                m_sUI.sBtnUI[2].btn.enabled = true;
            }

            int nPrice = m_pObj.m_pData.Get_Cure_Price(0); // 복구 비용
            m_sUI.sBtnUI[1].txtPrice.text = new StringBuilder().AppendFormat("</GP> {0}", nPrice).ToString();
            // The price turns red when guild points can't cover it, but the button stays enabled.
            // Cure_Point checks the price again on click.
            m_sUI.sBtnUI[1].txtPrice.color = (m_pUser.m_pGuild.m_lPoint < nPrice ? Color.red : Color.white);

            nPrice = m_pObj.m_pData.Get_Cure_Price(1); // 복구 비용
            m_sUI.sBtnUI[2].txtPrice.text = new StringBuilder().AppendFormat("</AC> {0}", nPrice).ToString();
            m_sUI.sBtnUI[2].txtPrice.color = (m_pUser.Get_TotalCash() < nPrice ? Color.red : Color.white);
        }
        else
        {
            m_sUI.sBtnUI[1].btn.enabled = false; // 포인트 사용 불가
            m_sUI.sBtnUI[1].btn.image.material = m_pRes.m_matGray; // 회색
            m_sUI.sBtnUI[2].btn.enabled = false; // 캐쉬 사용 불가
            m_sUI.sBtnUI[2].btn.image.material = m_pRes.m_matGray; // 회색
            m_sUI.sBtnUI[1].txtPrice.text = "</GP> 0";
            m_sUI.sBtnUI[1].txtPrice.color = Color.white;
            m_sUI.sBtnUI[2].txtPrice.text = "</AC> 0";
            m_sUI.sBtnUI[2].txtPrice.color = Color.white;
        }

        m_nDef = nDef;
        m_nDefMax = nDefMax;
    }

    #region ### 파괴 ### 
    // 파괴 버튼
    public void DestroyBuild()
    {
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 53, new object[] { m_pObj.m_pData }, // 건물(  ) 파괴
        (EMsgBtn eBtn, object objMsg) =>
        {
            if (eBtn == EMsgBtn.YES)
            {
                m_pUser.m_pGuild.Build_Destroy(m_pObj.m_pData,
                    (int nCode) =>
                    {
                        if (nCode == 0)
                        {
                            // 파괴와 동시에 서버 파괴 처리가 되서 파괴된 건물 정보를 받아서
                            // 어떠한 처리를 해야하는데. 애초에 파괴는 이 팝업이 세팅되어 있다는건
                            // 이미 건물이 로드된 상황에서 월드 맵을 보고 있는 상황이고
                            // 로컬에서 처리는 간단히, 받은 건물 번호로 월드맵 월드 오브젝트 삭제처리와
                            // 후 액션으로 타일 로드 체크 이후 타일 해당 범위 오브젝트 처리 가 끝이다
                            if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                            {
                                m_pWCObj.RemoveGuildBuild(m_pObj.m_pData.nGBID);

                                m_pWCObj.Check_LoadTile(true);
                            }

                            CloseBtn();
                        }
                    });
            }
        });
    }
    #endregion

    #region ### 복구 ### 
    // 포인트 복구 버튼
    public void Cure_Point()
    {
        // The price is checked again at click time, since points may have changed since the last
        // refresh.
        if (m_pUser.m_pGuild.m_lPoint < m_pObj.m_pData.Get_Cure_Price(0))
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(31)); // GP 부족 메세지
            return;
        }

        m_pObj.m_pData.Cure(0, (int nCode) =>
        {
            if (nCode == 0)
            {
                CloseBtn();
            }
        });
    }

    // 캐쉬 복구 버튼
    public void Cure_Cash()
    {
        // A shortage of cash offers a jump to the cash item list instead of repairing.
        if (m_pUser.Get_TotalCash() < m_pObj.m_pData.Get_Cure_Price(1))
        {
            object[] aData = new object[1];
            aData[0] = m_pStr.Get_InterMsg(5);

            m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aData, // AC 부족
            (EMsgBtn eBtn, object objMsg) =>
            {
                if (eBtn == EMsgBtn.YES)
                {
                    m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
                }
            });

            return;
        }

        m_pObj.m_pData.Cure(1, (int nCode) =>
        {
            if (nCode == 0)
            {
                CloseBtn();
            }
        });
    }
    #endregion
}
