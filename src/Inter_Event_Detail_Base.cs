/*
 * Shows the details of one event (title, stage limit, date range and description) and sets up two
 * action buttons whose labels and enabled state depend on the event's kind. Set_Data stores the
 * EventMng and builds the UI. BackCall and UI_Reset rebuild the UI from that stored event, so they
 * need Set_Data to have run first. The click handlers dispatch on the same kind value: the right
 * button sends a start request or opens another interface, and the left button acts only for the
 * emperor variant. For the lord rebel kinds, the buttons stay disabled until a server check
 * replies through Check_LordRebel_PrevData's callback.
 */
using UnityEngine;
using System;
using System.Text;

using UnityEngine.UI;

/// <summary>
/// Implements IInterEvent on top of Mgr. The members used here but not declared here (m_pInter,
/// m_pStr, m_pNet, m_pUser, m_pMgr and others) are inherited, and they supply navigation, strings,
/// networking and user data.
/// </summary>
public class Inter_Event_Detail_Base : Mgr, IInterEvent
{
    /// <summary>
    /// Serialized so that the panel's references can be assigned in the Unity editor.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public Text txtDay_Title;
        public Text txtLimitCnt;
        public Text txtDay;
        public Text txtInfo_Title;
        public RectTransform rtfMask;
        public Text txtInfo;
        public Text txtRewardInfo;
        public SButton sBtnEventRight;
        public SButton sBtnEventLeft;
    }
    /// <summary>
    /// One action button. objActive carries the Image and Button components that Set_UI greys out
    /// or enables, and txtBtn holds its label.
    /// </summary>
    [System.Serializable]
    private struct SButton
    {
        public GameObject objActive;
        public Text txtBtn;
    }

    #region Variable
    [SerializeField]
    private SUI m_sUI;
    /// <summary>
    /// The event being shown. Only Set_Data sets it, and every later Set_UI call and click handler
    /// reads it.
    /// </summary>
    private EventMng m_pEvent = null;
    #endregion

    #region Base
    public void Set_Active()
    {

    }
    #endregion

    #region BackCall
    /// <summary>
    /// Rebuilds from the stored event before showing the object, so the panel is refreshed from
    /// current data each time it comes back.
    /// </summary>
    public void BackCall()
    {
        Set_UI();

        gameObject.SetActive(true);
    }
    #endregion

    #region UI_Reset
    public void UI_Reset()
    {
        Set_UI();
    }
    #endregion

    #region CloseBtn
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    #endregion

    #region Set_Data
    /// <summary>
    /// Stores the event and builds the UI before activating the object.
    /// </summary>
    public void Set_Data(EventMng pEvent)
    {
        m_pEvent = pEvent;

        Set_UI();

        gameObject.SetActive(true);
    }
    #endregion

    #region Set_UI
    private void Set_UI()
    {
        // Title message 440 is used when the start time's Get_Time() is negative; otherwise 430 is
        // used.
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(m_pEvent.pSTime.Get_Time() < 0 ? 440 : 430));
        m_sUI.txtDay_Title.text = m_pEvent.Get_Name();

        // The limit line appears only when the stage maximum is positive. For example, now 2 and
        // max 5 give "<label> : 2/5".
        if(m_pEvent.shMaxStage > 0)
        {
            m_sUI.txtLimitCnt.gameObject.SetActive(true);
            m_sUI.txtLimitCnt.text = new StringBuilder().AppendFormat("{0} : {1}/{2}", m_pStr.Get_InterMsg(444), m_pEvent.shNowStage, m_pEvent.shMaxStage).ToString();
        }
        else
        {
            m_sUI.txtLimitCnt.gameObject.SetActive(false);
        }


        int nYear1, nMonth1, nDay1, nYear2, nMonth2, nDay2, nHour, nMin, nSec;
        // Both calls write hour, minute and second into the same variables, and only the year,
        // month and day of each end are printed.
        m_pEvent.pSTime.Get_Day(out nYear1, out nMonth1, out nDay1, out nHour, out nMin, out nSec);
        m_pEvent.pETime.Get_Day(out nYear2, out nMonth2, out nDay2, out nHour, out nMin, out nSec);
        m_sUI.txtDay.text = new StringBuilder().AppendFormat("{0}. {1}. {2} ~ {3}. {4}. {5}", nYear1, nMonth1, nDay1, nYear2, nMonth2, nDay2).ToString();

        m_sUI.txtInfo_Title.text = m_pStr.Get_InterMsg(307);
        m_sUI.txtInfo.text = m_pEvent.strDetail;
        // The text rect takes its preferred height but never less than the mask's height. For
        // example, preferred 120 with a mask 300 high gives 300, while preferred 500 gives 500.
        float fHieght = m_sUI.txtInfo.preferredHeight;
        if (fHieght < m_sUI.rtfMask.rect.height)
        {
            fHieght = m_sUI.rtfMask.rect.height;
        }
        m_sUI.txtInfo.rectTransform.sizeDelta = new Vector2(m_sUI.txtInfo.rectTransform.sizeDelta.x, fHieght);

        m_sUI.txtRewardInfo.text = m_pStr.Get_InterMsg(432);

        // Each case that shows the right button either enables it at once or greys and disables it
        // until its condition holds. Only LORD_REBEL hides the left button, and kinds not listed
        // leave both buttons as they were.
        switch ((EEventIdx)m_pEvent.shToolIdx)
        {
            case EEventIdx.HWANG_REBEL:
                m_sUI.sBtnEventRight.objActive.SetActive(true);
                m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = m_pRes.m_matGray;
                m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = false;

                m_sUI.sBtnEventRight.txtBtn.text = m_pStr.Get_InterMsg(860);
                // Enabled at once only when the alliance event state is None; otherwise it stays
                // grey.
                if(m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState == EAllianceEventState.None)
                {
                    m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = null;
                    m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = true;
                }
                break;
            case EEventIdx.LORD_REBEL_EMPEROR:
                m_sUI.sBtnEventRight.objActive.SetActive(true);
                m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = m_pRes.m_matGray;
                m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = false;
                m_sUI.sBtnEventRight.txtBtn.text = m_pStr.Get_InterMsg(867);

                m_sUI.sBtnEventLeft.objActive.SetActive(true);
                m_sUI.sBtnEventLeft.objActive.GetComponent<Image>().material = m_pRes.m_matGray;
                m_sUI.sBtnEventLeft.objActive.GetComponent<Button>().enabled = false;
                m_sUI.sBtnEventLeft.txtBtn.text = m_pStr.Get_InterMsg(866);

                // The server's flag decides: 0 enables only the right button, and any other value
                // enables both. If the check fails, the callback is not called and both buttons
                // stay disabled.
                Check_LordRebel_PrevData(new NetDelegate((nCode) => {
                    if (nCode == 0)
                    {
                        m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = null;
                        m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = true;
                    }
                    else
                    {
                        m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = null;
                        m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = true;

                        m_sUI.sBtnEventLeft.objActive.GetComponent<Image>().material = null;
                        m_sUI.sBtnEventLeft.objActive.GetComponent<Button>().enabled = true;
                    }
                }));
                break;
            case EEventIdx.LORD_REBEL:
                m_sUI.sBtnEventRight.objActive.SetActive(true);
                m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = m_pRes.m_matGray;
                m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = false;

                m_sUI.sBtnEventRight.txtBtn.text = m_pStr.Get_InterMsg(860);

                m_sUI.sBtnEventLeft.objActive.SetActive(false);

                // The reply's flag is ignored here. After a successful check, the right button is
                // enabled only when the alliance event state is None.
                Check_LordRebel_PrevData(new NetDelegate((nCode) => 
                {
                    if (m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState == EAllianceEventState.None)
                    {
                        m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = null;
                        m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = true;
                    }
                }));
                break;
            // Slot, lottery and wheel kinds need no check, so the right button is enabled right
            // away.
            case EEventIdx.LUCK:
                m_sUI.sBtnEventRight.objActive.SetActive(true);
                m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = null;
                m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = true;
                m_sUI.sBtnEventRight.txtBtn.text = m_pStr.Get_InterMsg(860);

                
                break;
            case EEventIdx.LOTTERY:
                m_sUI.sBtnEventRight.objActive.SetActive(true);
                m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = null;
                m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = true;
                m_sUI.sBtnEventRight.txtBtn.text = m_pStr.Get_InterMsg(860);
                break;
            case EEventIdx.WHEEL:
                m_sUI.sBtnEventRight.objActive.SetActive(true);
                m_sUI.sBtnEventRight.objActive.GetComponent<Image>().material = null;
                m_sUI.sBtnEventRight.objActive.GetComponent<Button>().enabled = true;
                m_sUI.sBtnEventRight.txtBtn.text = m_pStr.Get_InterMsg(860);
                break;
        }
    }
    #endregion
    #region Click_LeftButton
    public void Click_LeftButton()
    {
        // Only the emperor variant has a left-button action; the other listed kinds do nothing.
        switch(m_pEvent.shToolIdx)
        {
            case (byte)EEventIdx.HWANG_REBEL:
                break;
            case (byte)EEventIdx.LORD_REBEL_EMPEROR:
                Set_LordRebel_EmperorCorps();
                break;
            case (byte)EEventIdx.LORD_REBEL:
                break;
        }
    }
    #endregion
    #region Click_RightButton
    /// <summary>
    /// Dispatches on the same kind value that Set_UI used, so each label set there matches the
    /// action run here.
    /// </summary>
    public void Click_RightButton()
    {
        switch (m_pEvent.shToolIdx)
        {
            case (byte)EEventIdx.HWANG_REBEL:
                Start_Event_HwangRebel();
                break;
            case (byte)EEventIdx.LORD_REBEL_EMPEROR:
                View_LordRebel_EmprorCorps();

                break;
            case (byte)EEventIdx.LORD_REBEL:
                Start_Event_LordRebel();
                break;
            case (byte)EEventIdx.LUCK:
                Start_Event_Slot_Machine();
                break;
            case (byte)EEventIdx.LOTTERY:
                Start_Event_Lottery_Machine();
                break;
            case (byte)EEventIdx.WHEEL:
                Start_Event_Wheel_Machine();
                break;
        }
    }
    #endregion

    #region Start_Event_Hwang
    public void Start_Event_HwangRebel()
    {
        // An empty guild tag stops here with center message 0, before the building or grade checks
        // run.
        if(m_pUser.m_pGuild.m_strTag.Length == 0)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(0));
            return;
        }
        int nCnt = 0;

        // Counts guild buildings whose role is WORLD_GUILD_ADD_SIZE, and at least 20 are needed.
        // For example, a count of 19 stops with message 134.
        for (int i = m_pUser.m_pGuild.m_listBuild.Count - 1; i > -1; --i)
        {
            WC_GuildBuild pData = m_pUser.m_pGuild.m_listBuild[i];
            if (pData.pTBuild.eRole == EBuildRole.WORLD_GUILD_ADD_SIZE)
            {
                nCnt++;
            }
        }
        if(nCnt < 20)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(134));
            return;
        }
        // Grade order is used as a rank, so MASTER and anything above it can start the event.
        if(m_pUser.m_pGuild.m_eGrade < EGuildMemberGrade.MASTER)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(133));
            return;
        }

        // On OK, the reply loads the alliance event info, returns to the base interface and turns
        // the rebel alarm on. Any other code shows the generic error and changes nothing.
        m_pNet.PushCmd(EProtocol.REQ_EVENT_HWANGREBEL_START, true, null, new NetResponscall((data, ushOutCode) =>
        {
            if(ushOutCode != (ushort)EOutCode.OK)
            {
                m_pNet.Start_ErrorMsg_Base();
                return;
            }

            m_pMgr.m_pAllianceEventInfo.Load_AllianceEventInfo(data.m_pData, true);

            m_pInter.Search_BackStateChange(EInterState.Inter_BaseInter);

            m_pMgr.m_isRebelAlarmOn = true;
        }));
    }
    #endregion
    #region Start_Event_LordRebel
    public void Start_Event_LordRebel()
    {
        if (m_pUser.m_pGuild.m_strTag.Length == 0)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(0));
            return;
        }

        // Only the presence of a WORLD_GUILD_MAIN building matters, so the loop stops at the first
        // match.
        bool bIsMainBuilding = false;
        for (int i = m_pUser.m_pGuild.m_listBuild.Count - 1; i > -1; --i)
        {
            WC_GuildBuild pData = m_pUser.m_pGuild.m_listBuild[i];
            if (pData.pTBuild.eRole == EBuildRole.WORLD_GUILD_MAIN)
            {
                bIsMainBuilding = true;
                break;
            }
        }
        if (!bIsMainBuilding)
        {
            // The message template gets a building name from the tool's build table inserted into
            // it.
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[30].strName).ToString());
            return;
        }


        if (m_pUser.m_pGuild.m_eGrade < EGuildMemberGrade.MASTER)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(133));
            return;
        }


        // The request is sent only after a count is picked in the popup. Closing the popup with
        // any button other than ETC_OBJ sends nothing.
        m_pMsg.Set_Msg(EMsgPopup.Msg_Select_LordRebel_Count, 75, null, new MsgDelegate((eBtn, objMsg) =>
        {
            if(eBtn != EMsgBtn.ETC_OBJ)
            {
                return;
            }

            // The popup hands back the chosen count as its object, which is unboxed to int and
            // sent as the request's only argument.
            int nCount = (int)objMsg;
            m_pNet.PushCmd(EProtocol.REQ_EVENT_LORDREBEL_START, true, new object[] { nCount }, new NetResponscall((data, ushOutCode) =>
            {
                if (ushOutCode != (ushort)EOutCode.OK)
                {
                    m_pNet.Start_ErrorMsg_Base();
                    return;
                }

                m_pMgr.m_pAllianceEventInfo.Load_AllianceEventInfo(data.m_pData, true);

                m_pInter.Search_BackStateChange(EInterState.Inter_BaseInter);

                m_pMgr.m_isRebelAlarmOn = true;
            }));
        }));
    }
    #endregion
    
    #region Set_LordRebel_EmperorCorps
    public void Set_LordRebel_EmperorCorps()
    {
        // Runs after State_Change because the target is then set on m_tfNowInter's
        // Inter_Battle_Corps component, using the user's own UID type and map position.
        m_pInter.State_Change(EInterState.Inter_Battle_Corps, false);
        m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(ETarToType.GUILD_BUILD_CONGRUENCE, m_pMgr.Get_IDToType(m_pUser.m_lUID), m_pUser.m_nPosX, m_pUser.m_nPosY, false, 0, EEventIdx.LORD_REBEL_EMPEROR);
    }
    #endregion
    #region View_LordRebel_EmprorCorps
    public void View_LordRebel_EmprorCorps()
    {
        m_pInter.State_Change(EInterState.Inter_World_Build_Def_Corps_List, false);
        // As with the corps setup, the new state is entered first, and then its list component is
        // told to show the emperor corps.
        m_pInter.m_tfNowInter.GetComponent<Inter_World_Build_Def_Corps_List>().Set_EmperorCorps();
    }
    #endregion
    #region Check_LordRebel_PrevData
    /// <summary>
    /// Assigned in the reply handler from the callback captured with that request, so each reply
    /// calls the callback its own request was made with.
    /// </summary>
    private NetDelegate m_Check_LordRebel_PrevDataCB = null;
    public void Check_LordRebel_PrevData(NetDelegate pCB)
    {
        int nIsEmperor = 0;
        m_pNet.PushCmd(EProtocol.REQ_EVENT_LORDREBEL_CHECK, true, null, new NetResponscall((data, ushOutCode) =>
        {
            m_Check_LordRebel_PrevDataCB = pCB;
            if (ushOutCode != (ushort)EOutCode.OK)
            {
                m_pNet.Start_ErrorMsg_Base();
                return;
            }
            // The reply is read in order: a 16-bit lord corps count, stored in the alliance event
            // state, then an 8-bit flag passed to the callback. The reads must follow the server's
            // field order.
            m_pMgr.m_pAllianceEventInfo.m_pLordRebelStateData.nLordCorpsCount = data.m_pData.ReadInt16();
            nIsEmperor = data.m_pData.ReadInt8();
            if (m_Check_LordRebel_PrevDataCB != null)
            {
                m_Check_LordRebel_PrevDataCB(nIsEmperor);
            }
            
        }));
    }
    #endregion

    #region Extra
    public void Start_Event_Slot_Machine()
    {
        // Slot and lottery kinds only switch to their own interface state, with no request or
        // precondition here.
        m_pInter.State_Change(EInterState.Inter_Event_Slot, false);
    }
    public void Start_Event_Lottery_Machine()
    {
        m_pInter.State_Change(EInterState.Inter_Event_Lottery, false);
    }
    public void Start_Event_Wheel_Machine()
    {
        // Only logs a warning, and only in a development build; no interface is opened.
        if (Debug.isDebugBuild)
        {
            Debug.LogWarning("<-- Start_Event_Wheel_Machine Call!!");
        }
    }
    #endregion
}
