/*
 * Shows the account-linking screen for the current player and handles linking, switching, creating
 * and unlinking accounts through server requests and confirmation popups. Set_UI rebuilds every
 * label and switches panels and buttons on whether the login mode is guest. It runs on show, on
 * back navigation, on language reset and after each successful link or unlink. Switching goes from
 * View_SelectSNS to Login_ListCB, which fetches and caches AccountUserInfo entries, then to
 * AccountList_MsgCB, which logs into the chosen one. The SNS mode picked in the popup is kept in
 * m_eChange and reused by the list request and by every parsed entry.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------
// 설명 : 계정 설정 인터페이스
//-------------------------------------------------------
public class Inter_Account : Mgr, IInterEvent
{
    //----------------------------------
    // 구조체 및 클래스
    //----------------------------------
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public Image imgProfileOutline;
        public Image imgProfile;
        public Text  txtName;
        public Text  txtGuldTag;
        public Text  txtGuldName;
        public Text  txtPower;
        public Text  txtLv;
        public Text  txtMainBuildingLV;

        public SNoneUI  sNone;
        public SAccountUI sAccount;

        public Text txtInfo;
        public Text txtWarning;

        public SBtnUI[] asBtn;
    }

    [System.Serializable]
    private struct SNoneUI
    {
        public GameObject objActive;
        public Text txtReward;
        public Text txtState;
    }

    [System.Serializable]
    private struct SAccountUI
    {
        public GameObject objActive;
        public Image imgIcon;
        public Text txtBtn;
    }

    [System.Serializable]
    struct SBtnUI
    {
        public GameObject objActive;
        public Text txtLabel;
    }




    //----------------------------------
    // instance 변수
    //----------------------------------  	
    [SerializeField, Header("-UI")]
    private SUI     m_sUI;

    /// <summary>
    /// Login mode picked in the SNS selection popup. It is set before Login_ListCB runs and is used
    /// for the account request and for every AccountUserInfo built from its reply.
    /// </summary>
    private ELoginMode m_eChange;
    /// <summary>
    /// Cached account list for m_eChange. Null makes the next Login_ListCB query the server. It is
    /// reset to null when the reply holds no accounts or when the list popup closes with any button
    /// other than a selection.
    /// </summary>
    private List<AccountUserInfo> m_listAccount;



	//----------------------------------
    // 함수
    //----------------------------------

    public Inter_Account() : base()
    {
    }



    /// <summary>
    /// Labels are refreshed before the object is made visible, so the first shown frame already
    /// holds current data.
    /// </summary>
    public void Set_Active()
    {
        Set_UI();
        this.gameObject.SetActive(true);

    }



    public void BackCall()
    {
        Set_UI();
        this.gameObject.SetActive(true);
    }



    /// <summary>
    /// Only rebuilds text and panels; visibility is left unchanged.
    /// </summary>
    public void UI_Reset()
    {
        Set_UI();
    }



    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }



    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(210));

        m_pRes.Set_ProFileOutLineImg(m_sUI.imgProfileOutline, m_pUser.m_eAtkCastleUserGrade);
        m_pRes.Set_ProFileImg(m_pUser.m_lImgIdx, false, m_sUI.imgProfile);
        m_sUI.txtName.text      = m_pUser.m_strName;
        // Guild tag and name stay blank when the player has no guild grade. Otherwise the tag is
        // wrapped in brackets; for example, tag ABC is shown as [ABC].
        if(m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE)
        {
            m_sUI.txtGuldTag.text   = string.Empty;
            m_sUI.txtGuldName.text  = string.Empty;
        }
        else
        {
            m_sUI.txtGuldTag.text   = new StringBuilder().AppendFormat("[{0}]", m_pUser.m_pGuild.m_strTag).ToString();
            m_sUI.txtGuldName.text  = m_pUser.m_pGuild.m_strName;
        }
        m_sUI.txtPower.text     = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(27), m_pUtil.CommaValue(m_pUser.m_lPower)).ToString();
        m_sUI.txtLv.text        = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(28), m_pUser.m_nLV).ToString();
        m_sUI.txtMainBuildingLV.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(38), m_pUser.Get_PossessBuildLV(EBuildIndex.MAIN_BUILDING)).ToString();

        // The new-account and unlink buttons are shown in both login modes.
        m_sUI.asBtn[(int)EAccountButton.SERVER_NEW].objActive.SetActive(true);
        m_sUI.asBtn[(int)EAccountButton.ACCOUNT_CANCEL].objActive.SetActive(true);

        // Any non-guest mode shows the linked-account panel and hides all four link buttons.
        if(m_pUser.m_eLoginMode != ELoginMode.GUEST)
        {
            m_sUI.sNone.objActive.SetActive(false);
            m_sUI.sAccount.objActive.SetActive(true);
            // The Facebook icon is the fallback. FACEBOOK and any mode not listed in the switch
            // keep it.
            int nImgIdx = (int)EIcon_Lobby.IT_LOBBY_FACEBOOK;
            switch(m_pUser.m_eLoginMode)
            {
            case ELoginMode.GPLUS:       nImgIdx = (int)EIcon_Lobby.IT_LOBBY_GOOGLEPLUS;   break;
            case ELoginMode.GAMECENTER:  nImgIdx = (int)EIcon_Lobby.IT_LOBBY_APPLE;       break;
            case ELoginMode.NAVER:       nImgIdx = (int)EIcon_Lobby.IT_LOBBY_NAVER;       break;
            }


            //{0} 계정으로 로그인 중입니다
            m_sUI.sAccount.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, nImgIdx);
            m_sUI.sAccount.imgIcon.SetNativeSize();
            m_sUI.sAccount.txtBtn.text    = m_pStr.Get_InterMsg(650);

            m_sUI.asBtn[(int)EAccountButton.FACEBOOK].objActive.SetActive(false);
            m_sUI.asBtn[(int)EAccountButton.GPLUS].objActive.SetActive(false);
            m_sUI.asBtn[(int)EAccountButton.GAMECENTER].objActive.SetActive(false);
            m_sUI.asBtn[(int)EAccountButton.TRANSFER].objActive.SetActive(false);
        }
        else
        {
            // Guests see the unlinked panel, and only the Facebook and Google Plus link buttons
            // are offered.
            m_sUI.sNone.objActive.SetActive(true);
            m_sUI.sAccount.objActive.SetActive(false);
            // SNS계정에 연동하여 기기변경 후에도 데이터를 유지하세요!
            m_sUI.sNone.txtReward.text = m_pStr.Get_InterMsg(649);
            // 미인증
            m_sUI.sNone.txtState.text  = m_pStr.Get_InterMsg(416);

            m_sUI.asBtn[(int)EAccountButton.FACEBOOK].objActive.SetActive(true);
            m_sUI.asBtn[(int)EAccountButton.GPLUS].objActive.SetActive(true);
            m_sUI.asBtn[(int)EAccountButton.GAMECENTER].objActive.SetActive(false);
            m_sUI.asBtn[(int)EAccountButton.TRANSFER].objActive.SetActive(false);
        }

        // 접속한 SNS에게 계정정보를 이관합니다.
        m_sUI.txtInfo.text    = m_pStr.Get_InterMsg(653);
        m_sUI.txtWarning.text = m_pStr.Get_InterMsg(654);


        // 버튼
        m_sUI.asBtn[(int)EAccountButton.FACEBOOK].txtLabel.text = m_sUI.asBtn[(int)EAccountButton.GPLUS].txtLabel.text = m_sUI.asBtn[(int)EAccountButton.GAMECENTER].txtLabel.text = m_sUI.asBtn[(int)EAccountButton.TRANSFER].txtLabel.text = m_pStr.Get_InterMsg(210);
        m_sUI.asBtn[(int)EAccountButton.SERVER_NEW].txtLabel.text = m_pStr.Get_InterMsg(651);
        m_sUI.asBtn[(int)EAccountButton.ACCOUNT_CANCEL].txtLabel.text = m_pStr.Get_InterMsg(652);
    }



    /// <summary>
    /// Linking takes two calls. The first JoinAccount overload takes only the mode. Only if it
    /// reports no error is the second overload called with that mode's SNS ID, and its callback
    /// Join_Delegate redraws the screen.
    /// </summary>
    public void FacebookBtn()
    {
        m_pSnd.PlayEffSound(1);
        m_pUser.JoinAccount(ELoginMode.FACEBOOK, (nCode) =>
        {
            if(nCode == (int)ENetError.NONE)
            {
                m_pUser.JoinAccount(0, ELoginMode.FACEBOOK, m_pUser.Get_SNSID(ELoginMode.FACEBOOK), Join_Delegate);
            }
        });
    }



    public void GPlusBtn()
    {
        m_pSnd.PlayEffSound(1);
        m_pUser.JoinAccount(ELoginMode.GPLUS, (nCode) =>
        {
            if(nCode == (int)ENetError.NONE)
            {
                m_pUser.JoinAccount(0, ELoginMode.GPLUS, m_pUser.Get_SNSID(ELoginMode.GPLUS), Join_Delegate);
            }
        });
    }



    /// <summary>
    /// Same two-step link as FacebookBtn, but without the button sound effect; NaverBtn works the
    /// same way.
    /// </summary>
    public void GameCenterBtn()
    {
        m_pUser.JoinAccount(ELoginMode.GAMECENTER, (nCode) =>
        {
            if(nCode == (int)ENetError.NONE)
            {
                m_pUser.JoinAccount(0, ELoginMode.GAMECENTER, m_pUser.Get_SNSID(ELoginMode.GAMECENTER), Join_Delegate);
            }
        });
    }



    public void NaverBtn()
    {
        m_pUser.JoinAccount(ELoginMode.NAVER, (nCode) =>
        {
            if(nCode == (int)ENetError.NONE)
            {
                m_pUser.JoinAccount(0, ELoginMode.NAVER, m_pUser.Get_SNSID(ELoginMode.NAVER), Join_Delegate);
            }
        });
    }



    // SNS 변경
    public void ChangeBtn()
    {
        View_SelectSNS();
    }



    private void View_SelectSNS()
    {
        // A selection comes back as EMsgBtn.ETC_OBJ with the chosen ELoginMode boxed in objMsg.
        // Other buttons do nothing.
        m_pMsg.Set_Msg(EMsgPopup.Msg_Select_SNS, 0, null, (eBtn,objMsg) => 
        {
            if(eBtn == EMsgBtn.ETC_OBJ)
            {
                m_eChange = (ELoginMode)objMsg;

                // The connecting indicator started here is stopped at the top of Login_ListCB,
                // whatever the result.
                m_pMsg.Start_Connect(true);
                m_pUser.JoinAccount(m_eChange, Login_ListCB);
            }
        });
    }



    /// <summary>
    /// AccountList_MsgCB also calls this with ENetError.NONE to reopen the list. In that case
    /// m_listAccount is already set, so the cached list is shown without a new request.
    /// </summary>
    public void Login_ListCB(int nCode)
    {
        m_pMsg.Start_Connect(false);
        if(nCode != (int)ENetError.NONE)
        {
            return ;
        }

        if(m_listAccount == null)
        {
            m_pNet.PushCmd(EProtocol.REQ_FBGGGC_INFO, true, 
                new object[] { m_eChange, m_pUser.Get_SNSID(m_eChange) },
                (data, ushOutCode) => 
            {
                if(ushOutCode != (ushort)ENetError.NONE)
                {
                    m_pNet.Start_ErrorMsg_Base();
                    return ;
                }

                // The reply is a 16-bit count followed by that many account records. Each
                // constructor reads its own record from the shared parser in turn; for example, a
                // count of 2 reads two consecutive UID, server, name, tag and build-level blocks.
                short shCount = data.m_pData.ReadInt16();
                m_listAccount = new List<AccountUserInfo>();
                for(int i=0; i<(int)shCount; ++i)
                {
                    m_listAccount.Add(new AccountUserInfo(m_eChange, data.m_pData));
                }

                // An empty reply shows center message 80 and leaves the cache null, so the next
                // attempt queries again.
                if(m_listAccount.Count == 0)
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(80));
                    m_listAccount = null;
                    return ;
                }

                m_pMsg.Set_Msg(EMsgPopup.Msg_AccountList, 0, new object[] { m_listAccount }, AccountList_MsgCB);
            });
        }
        else
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_AccountList, 0, new object[] { m_listAccount }, AccountList_MsgCB);
        }
    }



    private void AccountList_MsgCB(EMsgBtn eBtn, object objMsg)
	{

		switch (eBtn) 
		{
		case EMsgBtn.ETC_OBJ: 
        {
            AccountUserInfo pUser = (AccountUserInfo)objMsg;

            // A guest must confirm message 66 before switching. Any answer other than yes reopens
            // the account list from the cache.
            if(m_pUser.m_eLoginMode == ELoginMode.GUEST)
            {
                m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 66, null, (eBtn2,objMsg2) => 
                {
                    if(eBtn2 == EMsgBtn.YES)
                    {
                        pUser.Login();
                    }
                    else
                    {
                        Login_ListCB((int)ENetError.NONE);
                    }
                });
            }
            else
            {
                pUser.Login();
            }
			break;		
        }
		// Closing or cancelling the list drops the cache, so the next switch fetches the accounts
		// again.
		default: 
			m_listAccount = null;
			break;
		}

    }



    /// <summary>
    /// Guests get an extra confirmation (message 68) before the server confirmation shown by
    /// ServerMsg. Linked players go straight to that confirmation.
    /// </summary>
    public void NewBtn()
    {
        if(m_pUser.m_eLoginMode == ELoginMode.GUEST)
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 68, null, (eBtn2,objMsg2) => 
            {
                if(eBtn2 == EMsgBtn.YES)
                {
                    ServerMsg();
                }
            });
        }
        else
        {
            ServerMsg();
        }
    }



    private void ServerMsg()
    {
        // The current server number is passed to message 67 as its argument.
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 67, new object[] { (int)m_pUser.m_shServerNo } , (eBtn2,objMsg2) => 
        {
            if(eBtn2 == EMsgBtn.YES)
            {
                NewAccount();
            }
        });
    }



    private void NewAccount()
    {       
        m_pNet.PushCmd(EProtocol.REQ_ACCOUNT_NEW, true, null, (data, ushOutCode) => 
        {
            if(ushOutCode != (ushort)ENetError.NONE)
            {
                m_pNet.Start_ErrorMsg_Base();
                return ;
            }

            // The new UID arrives as a 32-bit value. It is saved with guest login mode before the
            // main state restarts at LOGIN, the same steps AccountUserInfo.Login takes.
            long lMyUID = data.m_pData.ReadInt32();

            PlayerPrefs.SetString("MyUserUID_1", lMyUID.ToString());
            PlayerPrefs.SetInt("LoginMode", (int)ELoginMode.GUEST);

            m_pMgr.MainStateChange(EMainState.LOGIN, -1, true);
        });
    }



    /// <summary>
    /// After the server accepts the unlink, the local login mode and the saved preference both
    /// become guest, and the message ID is taken from the guest SNS ID. Set_UI then redraws the
    /// guest layout. On a server error only the base error message appears and no local state
    /// changes.
    /// </summary>
    public void CancelBtn()
    {
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 65, null, (eBtn2,objMsg2) => 
        {
            if(eBtn2 == EMsgBtn.YES)
            {
                m_pNet.PushCmd(EProtocol.REQ_FBGGGC_CANCEL, true, null, (data, ushOutCode) => 
                {
                    if(ushOutCode != (ushort)ENetError.NONE)
                    {
                        m_pNet.Start_ErrorMsg_Base();
                        return ;
                    }

                    m_pUser.m_eLoginMode = ELoginMode.GUEST;					
					PlayerPrefs.SetInt("LoginMode", (int)ELoginMode.GUEST);
                    m_pUser.m_strMsgID = m_pUser.Get_SNSID(ELoginMode.GUEST);
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(79));
                    Set_UI();
                });
            }
        });
    }



    /// <summary>
    /// Callback for the second JoinAccount step. The screen is redrawn only on success, so a failed
    /// link leaves it unchanged.
    /// </summary>
    public void Join_Delegate(int nCode)
    {
        if(nCode == (int)ENetError.NONE)
        {
            Set_UI();
        }
    }
}
