/*
 * Shows the castle wall's defence value and state and offers paid cure and extinguish actions.
 * Init stores the tile, moves the camera to frame it in the view area, and draws the UI. It then
 * asks m_pUser to sync the defence state and redraws when that call returns. Set_UI chooses
 * labels, values and button sprites by Get_State: 0, 1 (commented as fire) and 2 (commented as
 * heal), then sets the slider and caches the value. Update redraws whenever the value changes and
 * otherwise refreshes the fire countdown each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// 성벽 방어력 인터페이스
/// </summary>
public class Inter_Castle_Def_Info : Mgr, IInterEvent
{
    #region STRUCT

    /// <summary>
    /// UI 버튼 정보
    /// </summary>
    [System.Serializable]
    private struct SBtn
    {
        public GameObject objActive;
        public Text txtLabel;
        public Text txtValue;
    }

    /// <summary>
    /// UI 상태 정보
    /// </summary>
    [System.Serializable]
    private struct SStateInfo
    {
        public GameObject objActive;
        public Text txtLabel;
        public Text txtValue;
    }

    [System.Serializable]
    private struct SUI
    {
        /// <summary>
        /// Set_UI indexes asState at 0 to 2, asBtn at 0 and 1, and asprBtn at 0 to 2, so the arrays
        /// need at least that many entries.
        /// </summary>
        public UITItle pTitle;
        public SStateInfo[] asState;
        public Slider psliDef;
        public Text txtDefValue;
        public SBtn[] asBtn;
        public Sprite[] asprBtn;
    }

    [SerializeField]
    private SUI m_sUI;

    [SerializeField]
    private RectTransform m_rtfBuildViewPos;

    #endregion

    #region Private

    /// <summary>
    /// 정보를 보여 줄 타일 정보
    /// </summary>
    private TileInfo m_pTile;

    private List<TBuildData> m_listBuild;
    /// <summary>
    /// Defence value that was last drawn; Update compares it against the current value to decide
    /// whether to redraw.
    /// </summary>
    private int m_nDefValue;

    /// <summary>
    /// 타일 정보
    /// </summary>
    private Build_Info m_pBuild { get { return m_pTile.m_pBuild; } }

    /// <summary>
    /// 타일의 Build 타입 정보
    /// </summary>
    private TBuildData m_pTBuild { get { return m_pBuild.m_pTData; } }
    /// <summary>
    /// 타일의 Build 업그레이드 타입 정보
    /// </summary>
    private TBuildUpgradeData m_pTUp { get { return m_pBuild.m_pTUp; } }

    #endregion

    #region Public

    /// <summary>
    /// 인터페이스 활성화 시
    /// </summary>
    public void Set_Active()
    {
        
    }

    /// <summary>
    /// 인터페이스 뒤로가기 시
    /// </summary>
    public void BackCall()
    {
        // Redraws for the stored tile before showing the screen; unlike Init, the camera is not
        // moved.
        Set_UI();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 언어 변경
    /// </summary>
    public void UI_Reset()
    {
        Set_UI();
    }

    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    /// <summary>
    /// 처음 열면, 로드 필요한 기본 정보 초기화
    /// </summary>
    public void Init (TileInfo pInfo)
    {
        m_pTile = pInfo;
        // The list is created only on the first Init and reused afterward.
        if (m_listBuild == null) m_listBuild = new List<TBuildData>();

        // Moves the camera so that the tile lands at the screen position of m_rtfBuildViewPos; 60f
        // is passed as it stands.
        Camera.main.transform.GetComponent<Camera_Move>().
            Cam_Move_ViewPort(m_rtfBuildViewPos.position, pInfo.transform.position, 60f);

        // Draws at once with the current data, then again when the sync returns. The callback does
        // not check nCode, so the second redraw happens whatever the result.
        Set_UI();

        m_pUser.Sync_DefState(delegate (int nCode) {

            Set_UI();

        });

        gameObject.SetActive(true);
    }

    #endregion

    #region Private

    private void Update()
    {
        // A changed defence value triggers a full redraw. Otherwise, in state 1 only, the
        // remaining fire time text is rewritten every frame so the countdown keeps moving.
        if (m_nDefValue != m_pUser.m_pDef.Get_DefValue())
        {
            Set_UI();
        }
        else if (m_pUser.m_pDef.Get_State() == 1) //fire
        {
            m_sUI.asState[1].txtValue.text = new StringBuilder().AppendFormat("</T> {0}",
                        m_pStr.Get_Time(0, m_pUser.m_pDef.m_pFireETime.Get_Time(true))).ToString();
        }
    }

    /// <summary>
    /// UI 정보 설정
    /// </summary>
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(118));

        // The button labels do not depend on the state; the first one has "+1000" appended.
        m_sUI.asBtn[0].txtLabel.text = new StringBuilder().AppendFormat("{0} +1000", m_pStr.Get_InterMsg(191)).ToString();
        m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(192);

        // A state outside 0 to 2 leaves the state rows, the costs and the sprites as they were
        // last drawn.
        switch (m_pUser.m_pDef.Get_State())
        {
            case 0:
                m_sUI.asState[0].objActive.SetActive(false);
                m_sUI.asState[1].objActive.SetActive(false);
                m_sUI.asState[2].objActive.SetActive(false);
                m_sUI.asBtn[0].objActive.GetComponent<Image>().sprite = m_sUI.asprBtn[0];
                m_sUI.asBtn[1].objActive.GetComponent<Image>().sprite = m_sUI.asprBtn[0];
                // With no fire and no healing, both actions show a cost of 0.
                m_sUI.asBtn[0].txtValue.text = "</AC> 0";
                m_sUI.asBtn[1].txtValue.text = "</AC> 0";
                break;

            case 1:
                m_sUI.asState[0].objActive.SetActive(true);
                m_sUI.asState[1].objActive.SetActive(true);
                m_sUI.asState[2].objActive.SetActive(true);

                m_sUI.asState[0].txtLabel.text = m_pStr.Get_InterMsg(187);
                m_sUI.asState[1].txtLabel.text = m_pStr.Get_InterMsg(188);
                m_sUI.asState[2].txtLabel.text = m_pStr.Get_InterMsg(189);

                // State 1 shows three rows: the hourly gain from m_alEtcValue[23], the remaining
                // fire time, and the hourly loss from m_alEtcValue[22].
                m_sUI.asState[0].txtValue.text = new StringBuilder().AppendFormat("<color=#66FF00>+{0}/h({1})</color>",
                                m_pTool.m_alEtcValue[23], m_pStr.Get_InterMsg(190)).ToString();
                m_sUI.asState[1].txtValue.text = new StringBuilder().AppendFormat("</T> {0}",
                        m_pStr.Get_Time(0, m_pUser.m_pDef.m_pFireETime.Get_Time(true))).ToString();
                m_sUI.asState[2].txtValue.text = new StringBuilder().AppendFormat("<color=#FF0000>-{0}/h</color>",
                                m_pTool.m_alEtcValue[22]).ToString();

                m_sUI.asBtn[0].txtValue.text = new StringBuilder().AppendFormat("</AC> {0}",
                        m_pUtil.CommaValue(m_pUser.m_pDef.Get_CureCash())).ToString();
                m_sUI.asBtn[1].txtValue.text = new StringBuilder().AppendFormat("</AC> {0}",
                        m_pUtil.CommaValue(m_pUser.m_pDef.Get_FireCash())).ToString();

                // In state 1 the cure button uses sprite 0 and the extinguish button uses sprite
                // 1. State 2 below uses sprite 2 for cure and sprite 0 for extinguish.
                m_sUI.asBtn[0].objActive.GetComponent<Image>().sprite = m_sUI.asprBtn[0];
                m_sUI.asBtn[1].objActive.GetComponent<Image>().sprite = m_sUI.asprBtn[1];
                break;

            case 2:
                m_sUI.asState[0].objActive.SetActive(true);
                m_sUI.asState[1].objActive.SetActive(false);
                m_sUI.asState[2].objActive.SetActive(false);

                m_sUI.asState[0].txtValue.text = new StringBuilder().AppendFormat("<color=#66FF00>+{0}/h</color>",
                                m_pTool.m_alEtcValue[23]).ToString();

                m_sUI.asBtn[0].txtValue.text = new StringBuilder().AppendFormat("</AC> {0}",
                        m_pUtil.CommaValue(m_pUser.m_pDef.Get_CureCash())).ToString();
                m_sUI.asBtn[1].txtValue.text = "</AC> 0";

                m_sUI.asBtn[0].objActive.GetComponent<Image>().sprite = m_sUI.asprBtn[2];
                m_sUI.asBtn[1].objActive.GetComponent<Image>().sprite = m_sUI.asprBtn[0];
                break;
        }

        // The value is cached before it is drawn, so Update does not redraw again on the next
        // frame.
        m_nDefValue = m_pUser.m_pDef.Get_DefValue();

        // The slider runs from 0 to m_dDefMaxValue cast to float. The text shows the current and
        // maximum values with commas, for example 1,500 / 3,000.
        m_sUI.psliDef.maxValue = (float)m_pUser.m_pDef.m_dDefMaxValue;
        m_sUI.psliDef.minValue = 0;
        m_sUI.psliDef.value = m_nDefValue;
        m_sUI.txtDefValue.text = new StringBuilder().AppendFormat("{0} {1} / {2}", m_pStr.Get_InterMsg(118), 
                m_pUtil.CommaValue(m_nDefValue), m_pUtil.CommaValue((decimal)m_sUI.psliDef.maxValue, 0)).ToString();
    }

    #endregion

    #region EventHandler

    /// <summary>
    /// 치료 버튼
    /// </summary>
    public void Cure_CastleDef_Btn()
    {
        switch (m_pUser.m_pDef.Get_State())
        {
            // Only state 2 opens a confirmation showing the cure cost. State 1 just plays a sound
            // and shows a centre message, and state 0 does nothing.
            case 2:         //힐
                object[] _pParm = new object[] {new StringBuilder().AppendFormat("</AC><color=#FFFF00> x {0}</Color>",
                                    m_pUtil.CommaValue(m_pUser.m_pDef.Get_CureCash())).ToString(),
                                    new StringBuilder().AppendFormat("<color=#66FF00>{0} (+1000)</Color>",
                                    m_pStr.Get_InterMsg(191)).ToString()};

                m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 80, _pParm, delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        m_pSnd.PlayEffSound(1);
                        m_pUser.Cure_CastleDef(delegate (int nCode)
                        {
                            // A nonzero result shows no message and skips the redraw here.
                            if (nCode == 0)
                            {
                                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(82));
                                Set_UI();
                            }
                        });
                    }
                });

                break;

            case 1:         //불
                m_pSnd.PlayEffSound(1);
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(83));
                break;
        }
    }

    /// <summary>
    /// 소화
    /// </summary>
    public void Extinguish_Fire_Btn()
    {
        switch (m_pUser.m_pDef.Get_State())
        {
            // Only state 1 can be extinguished; the other states return without a popup.
            case 0: return;     //정상
            case 2: return;     //힐
            case 1:             //불
                object[] _pParm = new object[] {new StringBuilder().AppendFormat("</AC><color=#FFFF00> x {0}</Color>",
                                    m_pUtil.CommaValue(m_pUser.m_pDef.Get_FireCash())).ToString(),
                                    new StringBuilder().AppendFormat("<color=#FF0000>{0}</Color>", 
                                    m_pStr.Get_InterMsg(192)).ToString()};

                m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 80, _pParm, delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        m_pSnd.PlayEffSound(1);
                        m_pUser.Extinguish_Fire(delegate (int nCode)
                        {
                            if (nCode == 0)
                            {
                                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(81));
                                Set_UI();
                            }
                        });
                    }
                });
                break;
        }
    }

    /// <summary>
    /// 캐시 아이템 리스트 보기
    /// </summary>
    public void View_CashITemList()
    {
        // Opens the cash item list as a new interface state.
        m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
    }
    #endregion
}
