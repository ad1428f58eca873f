/*
 * Shows the detail panel for the building on a tile. It pans the camera to the tile, then fills
 * the title, the description, the current-state text and the assigned general's card, and lays out
 * the action buttons. Get_BtnCnt uses level, state, position and role to decide whether only
 * button 2 shows or buttons 0 and 1 do. Set_UI labels button 0 using the same state and role cases
 * that EtcBtn later acts on. Init must run first, since every property reads through the stored
 * tile. Actions that succeed either refresh the panel with Set_UI or leave it through CloseBtn.
 */
#region

using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class Inter_Build_Info_Domestic : Mgr, IInterEvent
{
    #region Serialize

    #region UI

    [Serializable]
    private struct SBuildBtnUI
    {
        public Button btn;
        public Text txtLabel;
    }

    [Serializable]
    private struct SInfoUI
    {
        public ScrollRect pScroll;
        public Text txtInfo;
    }

    [Serializable]
    private struct SUI
    {
        public Text txtBuildInfo;
        public SInfoUI sNowInfo;

        public UITItle pTitle;
        /// <summary>
        /// Three entries are indexed: 0 holds the context action, while 1 and 2 carry the same
        /// label text and are shown one or the other.
        /// </summary>
        public SBuildBtnUI[] sBtnUI;
        public GenCard pGenCard;
    }

    #endregion

    #endregion


    #region Field

    [SerializeField] private SUI m_sUI;

    /// <summary>
    /// Marker whose world position is passed with the tile's position to the camera mover on Init.
    /// </summary>
    [SerializeField] private RectTransform m_rtfBuildViewPos;

    private List<TBuildData> m_listBuild = null;

    private TileInfo m_pTile;

    #endregion


    #region IInterEvent implementation

    public void Set_Active()
    {
    }

    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    #endregion


    #region Property

    /// <summary>
    /// These properties read through m_pTile, so they throw until Init has stored a tile.
    /// </summary>
    private Build_Info m_pBuild
    {
        get { return m_pTile.m_pBuild; }
    }

    private TBuildData m_pTBuild
    {
        get { return m_pBuild.m_pTData; }
    }

    private TBuildUpgradeData m_pTUp
    {
        get { return m_pBuild.m_pTUp; }
    }

    #endregion

    #region Event

    public void Init(TileInfo pInfo)
    {
        m_pTile = pInfo;
        if (m_listBuild == null)
            m_listBuild = new List<TBuildData>();

        Camera.main.transform.GetComponent<Camera_Move>().Cam_Move_ViewPort(m_rtfBuildViewPos.position, pInfo.transform.position, 60f);
        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pTBuild.strName);
        
        Set_NowInfo();

        // The one-button layout hides buttons 0 and 1 and shows 2; otherwise 0 and 1 show and 2 is
        // hidden.
        int nBtnCnt = Get_BtnCnt();

        if (nBtnCnt == 1)
        {
            m_sUI.sBtnUI[0].btn.gameObject.SetActive(false);
            m_sUI.sBtnUI[1].btn.gameObject.SetActive(false);

            m_sUI.sBtnUI[2].txtLabel.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(131)).ToString();

            m_sUI.sBtnUI[2].btn.gameObject.SetActive(true);
        }
        else
        {
            m_sUI.sBtnUI[0].btn.gameObject.SetActive(true);

            // The label order matches EtcBtn: upgrade and removal states first, then SUB-position
            // buildings, then role. MAKE_ARMY and STUDY reach this branch only outside NORMAL
            // state, because Get_BtnCnt returns 1 for them in NORMAL, so their labels are always
            // set here.
            switch (m_pBuild.m_eState)
            {
                case EBuildState.UPGRADE:
                    m_sUI.sBtnUI[0].txtLabel.text = m_pStr.Get_InterMsg(132);
                    break;
                case EBuildState.REMOVE:
                    m_sUI.sBtnUI[0].txtLabel.text = m_pStr.Get_InterMsg(201);
                    break;
                default:
                    if (m_pTBuild.ePosition == EBuildPosition.SUB)
                        m_sUI.sBtnUI[0].txtLabel.text = m_pStr.Get_InterMsg(199);
                    else
                    {
                        switch (m_pTBuild.eRole)
                        {
                            case EBuildRole.MAIN:
                                m_sUI.sBtnUI[0].txtLabel.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(133)).ToString();
                                break;
                            case EBuildRole.MAKE_ARMY:
                                if (m_pBuild.m_eState != EBuildState.NORMAL)
                                    m_sUI.sBtnUI[0].txtLabel.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(152)).ToString();
                                break;
                            case EBuildRole.STUDY:
                                if (m_pBuild.m_eState != EBuildState.NORMAL)
                                    m_sUI.sBtnUI[0].txtLabel.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(153)).ToString();
                                break;
                        }
                    }
                    break;
            }

            m_sUI.sBtnUI[1].btn.gameObject.SetActive(true);
            m_sUI.sBtnUI[1].txtLabel.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(131)).ToString();

            m_sUI.sBtnUI[2].btn.gameObject.SetActive(false);
        }

        // The general card is hidden when the building's general UID finds no general.
        General pGen = m_pUser.Search_Gen(m_pBuild.m_lGenUID);

        if(pGen == null)
            m_sUI.pGenCard.gameObject.SetActive(false);
        else
        {
            m_sUI.pGenCard.gameObject.SetActive(true);
            m_sUI.pGenCard.Set_GanData(pGen);
        }
    }

    /// <summary>
    /// Rules apply in priority order: level 0 gives one button; UPGRADE or REMOVE state gives two;
    /// a SUB-position building gives two; the listed roles give one; MAKE_ARMY and STUDY give one
    /// only in NORMAL state; any other role, MAIN included, gives two. Example: a level-3 STUDY
    /// building in NORMAL state returns 1, while a level-3 MAIN building returns 2.
    /// </summary>
    private int Get_BtnCnt()
    {
        if (m_pBuild.m_nLV == 0)
            return 1;

        switch (m_pBuild.m_eState)
        {
            case EBuildState.UPGRADE:
            case EBuildState.REMOVE:
                return 2;
        }

        if (m_pTBuild.ePosition == EBuildPosition.SUB)
            return 2;

        switch (m_pTBuild.eRole)
        {
            case EBuildRole.TROOP_ARMY_UP:
            case EBuildRole.SHIELD_RES:
            case EBuildRole.GUILD_SUPPORT:
            case EBuildRole.CURE_INJURY:

                case EBuildRole.GATHER_ARMY:
                case EBuildRole.TR_MANAGE:
                case EBuildRole.GEN_MANAGE:
            case EBuildRole.GEN_TRADE:
            case EBuildRole.CASTLE_GATE:
            case EBuildRole.SCOUT_TOWER:
                return 1;
            case EBuildRole.MAKE_ARMY:
            case EBuildRole.STUDY:
                if (m_pBuild.m_eState == EBuildState.NORMAL)
                    return 1;
                else
                    return 2;
        }

        return 2;
    }

    private void Set_NowInfo()
    {
        m_sUI.txtBuildInfo.text = m_pTBuild.strInfo;
        m_sUI.sNowInfo.txtInfo.text = m_pTBuild.Get_BuildStateInfo(m_pBuild.m_lGenUID, m_pBuild.m_nLV);

        m_sUI.sNowInfo.txtInfo.SetNativeSize();

        RectTransform rtf = m_sUI.sNowInfo.pScroll.GetComponent<RectTransform>();

        float fHeight = rtf.rect.height;

        // Scrolling is turned on only when the text is taller than the viewport. Otherwise
        // scrolling and its scrollbar are off and the text takes the viewport height. A viewport
        // 300 high with text 450 high gives height 450 with scrolling; text 200 high gives height
        // 300 without it.
        if (fHeight < m_sUI.sNowInfo.txtInfo.preferredHeight)
        {
            fHeight = m_sUI.sNowInfo.txtInfo.preferredHeight;
            m_sUI.sNowInfo.pScroll.enabled = true;
        }
        else
        {
            m_sUI.sNowInfo.pScroll.enabled = false;
            m_pUtil.Set_Active_Scrollbar(m_sUI.sNowInfo.pScroll, false);
        }
        // A width of 0 in sizeDelta makes the text's width equal its anchors' span.
        m_sUI.sNowInfo.txtInfo.rectTransform.sizeDelta = new Vector2(0, fHeight);
        m_sUI.sNowInfo.txtInfo.rectTransform.anchoredPosition = Vector2.zero;
    }

    #region BtnClick

    /// <summary>
    /// State_Change comes first so m_tfNowInter points at the new list interface, which then
    /// receives the same tile.
    /// </summary>
    public void DetailInfoBtn()
    {
        m_pInter.State_Change(EInterState.Inter_Build_LvInfo_List);
        m_pInter.m_tfNowInter.GetComponent<Inter_Build_LvInfo_List>().Init(m_pTile);
    }

    /// <summary>
    /// Acts on button 0 using the same branches Set_UI used to label it. Cancelling an upgrade
    /// closes the panel on success. Cancelling a removal, or the MAKE_ARMY or STUDY state,
    /// refreshes the panel. Removing a SUB building closes it. Each cancel and removal waits behind
    /// a yes/no prompt, and only code 0 counts as success; MAIN switches to the building-move
    /// interface directly.
    /// </summary>
    public void EtcBtn()
    {
        switch (m_pBuild.m_eState)
        {
            case EBuildState.UPGRADE:
                m_pSnd.PlayEffSound(1);
                m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 37, null, delegate(EMsgBtn eBtn, object obj)
                {
                    if (eBtn == EMsgBtn.YES)
                        m_pBuild.Set_StateCancel(delegate(int nCode)
                        {
                            if(nCode == 0)
                                CloseBtn();
                        });
                });

                break;
            default:
                // A SUB building in UPGRADE state is handled by the case above. Here, REMOVE state
                // means cancel the removal, and any other state asks to remove the building from
                // the tile.
                if (m_pTBuild.ePosition == EBuildPosition.SUB)
                {
                    if (m_pBuild.m_eState == EBuildState.REMOVE)
                        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 28, null, delegate(EMsgBtn eBtn, object obj)
                        {
                            if (eBtn == EMsgBtn.YES)
                                m_pBuild.Set_StateCancel(delegate(int nCode)
                                {
                                    if(nCode == 0)
                                        Set_UI();
                                });
                        });
                    else
                        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 25, null, delegate(EMsgBtn eBtn, object obj)
                        {
                            if (eBtn == EMsgBtn.YES)
                                m_pTile.Set_Build_Remove(delegate(int nCode)
                                {
                                    if (nCode == 0)
                                        CloseBtn();
                                });
                        });
                }
                else
                {
                    switch (m_pTBuild.eRole)
                    {
                        case EBuildRole.MAIN:
                            m_pInter.State_Change(EInterState.Inter_Build_Move);
                            break;
                        case EBuildRole.MAKE_ARMY:
                            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 26, null, delegate(EMsgBtn eBtn, object obj)
                            {
                                if (eBtn == EMsgBtn.YES)
                                    m_pBuild.Set_StateCancel(delegate(int nCode)
                                    {
                                        if (nCode == 0)
                                            Set_UI();
                                    });
                            });
                            break;
                        case EBuildRole.STUDY:
                            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 27, null, delegate(EMsgBtn eBtn, object obj)
                            {
                                if (eBtn == EMsgBtn.YES)
                                    m_pBuild.Set_StateCancel(delegate(int nCode)
                                    {
                                        if (nCode == 0)
                                            Set_UI();
                                    });
                            });
                            break;
                    }
                }
                break;
        }
    }

    #endregion

    #endregion
}
