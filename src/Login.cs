/*
 * Runs the title screen as a series of login states. Start picks a random background and calls
 * Init, which enters MNG_LOAD and shows a rotating tip. StateChange activates the child whose
 * index equals the state's value and hands control to that child's component. LoginCall either
 * resumes a saved UID or joins an account, and LoginCB then sends REQ_LOGIN. DataCallback branches
 * on the reply: it moves to LOADING, shows the agreement popup, starts the download, resyncs the
 * time, or restarts through Init. PlayerPrefs keys "MyUserUID_1" and "LoginMode" keep the account
 * between runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Login : Mgr
{
    private ELoginState     m_eState;

    [SerializeField] private Image m_imgBG;

    [SerializeField] private Text m_txtTip;
    /// <summary>
    /// Seconds left before the tip text is replaced. Update counts it down and Set_Tip resets it to
    /// 5.
    /// </summary>
    private float               m_fTipTime;

    [HideInInspector]
    public int     m_nBGNo;

    // Use this for initialization
    void Start()
    {
        m_txtTip.text = string.Empty;

        // Seeds Unity's generator from the clock ticks, cast to int, so the background differs
        // between launches.
        Random.InitState((int)System.DateTime.Now.Ticks);        
        // The integer Random.Range excludes the upper bound, so this yields 0, 1, 2 or 3.
        m_nBGNo = Random.Range(0, 4);
        // Takes the first sprite under the folder named by the index, for example
        // "UI/BackGround/Title/2". An empty result would throw here.
        m_imgBG.sprite = Resources.LoadAll<Sprite>(string.Format("UI/BackGround/Title/{0}", m_nBGNo))[0];
        m_imgBG.SetNativeSize();

        Init();
    }

    void Update()
    {
        // 로딩일경우 간단히 체크 되도록
        if (m_txtTip.gameObject.activeSelf == true)
        {
            // Tips rotate only while the tip text is active. Once less than 0.1 seconds remain, a
            // new tip is picked and the timer returns to 5.
            m_fTipTime -= Time.deltaTime;
            if (m_fTipTime < 0.1f)
            {
                Set_Tip();
            }
        }
    }

    private void Set_Tip()
    {
        if (m_pApp == null)
            return;

        int     snNo;
        // The user's own language is used only when a user exists and has a positive UID, which
        // happens after a login. Otherwise the app's language number is used.
        if(m_pUser == null)
            snNo = m_pApp.m_nLanguageNo;
        else if (m_pUser.m_lUID > 0)
            snNo = m_pUser.m_nLanguage;
        else
            snNo = m_pApp.m_nLanguageNo;

        m_txtTip.text = m_pTool.Get_TipString(snNo);
        m_fTipTime = 5;
    }

    private void Init()
    {
        StateChange(ELoginState.MNG_LOAD);

        Set_Tip();
    }

    public void StateChange(ELoginState eState)
    {
        // 초기화
        Debug.Log("Login StateChange : " + eState);

        // The loop stops at index 1, so child 0 is never toggled. Every other child is active only
        // when its index matches the state value, so the enum order must match the child order.
        for (int i = transform.childCount - 1; i > 0; i--)
        {
            transform.GetChild(i).gameObject.SetActive(i == (int)eState);
        }

        // The tip is hidden only during CHECK_DOWN_DATA. A new tip is chosen only when its
        // visibility actually flips, and that also restarts its timer.
        bool    bPre = m_txtTip.gameObject.activeSelf;
        m_txtTip.gameObject.SetActive(!(eState == ELoginState.CHECK_DOWN_DATA));
        if(bPre != m_txtTip.gameObject.activeSelf)
            Set_Tip();

        switch (eState)
        {
            case ELoginState.MNG_LOAD:
                {
                    transform.GetChild((int)eState).GetComponent<Mng_Load>().SetActive(this);
                    break;
                }
            case ELoginState.CHECK_DOWN_DATA:
                {
                    // CdnDownEnd is passed so the download child can hand control back here when
                    // it finishes.
                    transform.GetChild((int)eState).GetComponent<Login_Cdn>().SetActive(CdnDownEnd);
                    break;
                }
            case ELoginState.LOADING:
                {
                    transform.GetChild((int)eState).GetComponent<Login_Loading>().SetActive(this);
                    break;
                }
        }

        m_eState = eState;
    }

    public void LoginCB(int nCode)
    {
        // 로그인 성공
        if (nCode == 0)
        {
            m_pUser.m_strMsgID = m_pUser.Get_SNSID(m_pUser.m_eLoginMode);

            // The login-server connection is started before REQ_LOGIN is queued. The reply arrives
            // in DataCallback.
            m_pNet.StartNet(TNet.EConKind.CON_LOGIN_SERVER);
            m_pNet.PushCmd(EProtocol.REQ_LOGIN, false, null, DataCallback);
        }
        // 로그인 실패
        else
        {
            // After the popup is confirmed, the saved UID is cleared and the mode is forced to
            // guest. A guest account is then joined with this same method as its callback, so a
            // failed guest join comes back here.
            m_pMsg.Set_Msg(EMsgPopup.Msg_OK, 70, null, delegate (EMsgBtn eBtn, object objMsg)
            {
                PlayerPrefs.SetString("MyUserUID_1", "0");
                PlayerPrefs.SetInt("LoginMode", (int)ELoginMode.GUEST);

                m_pUser.m_eLoginMode = ELoginMode.GUEST;
                m_pUser.m_lUID = 0;
                m_pUser.JoinAccount(m_pUser.m_eLoginMode, LoginCB);
            });
        }
    }

    private void DataCallback(NetData data, ushort ushOutCode)
    {
        switch (ushOutCode)
        {
            case (ushort)EOutCode.SUCCESS:
                {
                    // The success fields must be read in the order the server wrote them. The UID
                    // arrives as a 32-bit int and is saved so that the next LoginCall logs in
                    // directly.
                    m_pUser.m_lUID = data.m_pData.ReadInt32();
                    PlayerPrefs.SetString("MyUserUID_1", m_pUser.m_lUID.ToString());
                    m_pUser.m_nLanguage = data.m_pData.ReadInt8();

                    // 게임서버 번호 받아오기
                    m_pUser.m_shServerNo = data.m_pData.ReadInt16();

                    m_pNet.m_nPort = data.m_pData.ReadInt16();
                    // A fixed 20-character address is read first. If a non-empty main address
                    // follows (MainLen > 0), it replaces this one.
                    m_pNet.m_strIp = data.m_pData.ReadString(20);

                    int nInviteLinkLen = data.m_pData.ReadInt16();

                    // The invite link is length-prefixed. When present, it is fetched in a
                    // coroutine that is not awaited, and reading carries on.
                    if(nInviteLinkLen > 0)
                    {
                        string inviteLink = data.m_pData.ReadString(nInviteLinkLen);
                        StartCoroutine(CheckInviteLink(inviteLink));
                    }

                    int MainLen = data.m_pData.ReadInt16();
                    if (MainLen > 0)
                    {
                        m_pNet.m_strIp = data.m_pData.ReadString(MainLen);
                    }
                    // 시스템 메시지가 쌓여 있다면 삭제
                    m_pMsg.Clear_SystemMsg();
                    PlayerPrefs.SetInt("Agree", 1);

                    StateChange(ELoginState.LOADING);
                    break;
                }
            case (ushort)EOutCode.ERR_DB_SP_MYSQL_AGREE_1:
                {
                    #region [동의 여부 확인]
                    // The server reports that agreement is missing. The flag is cleared and the
                    // popup is shown, and accepting it retries LoginCall.
                    m_pApp.m_byAgree = 0;
                    View_Agree();
                    #endregion

                    break;
                }
            case (ushort)EOutCode.ERR_VERSION_MISMATCH:
                {
                    #region [버전이 2차 리소스 미포함일 경우 최초 일괄 다운로드로 유도]
                    PlayerPrefs.SetInt("Agree", 1);                    
                    // After the full download, CdnDownEnd retries the login.
                    StateChange(ELoginState.CHECK_DOWN_DATA);
                    break;
                    #endregion
                }
            case (ushort)EOutCode.ERR_SERVER_TIME_MISMATCH:
                {
                    #region [서버 시간 보정]
                    object[]    objMsg = new object[2];
                    long lCode = data.m_pData.ReadInt32();
                    Sync_Time   sTime = new Sync_Time(true);
                    // Adds the received offset to the synced current time. For example, an offset
                    // of 30 at time 1000 gives 1030, which is cast to int for Set_Time.
                    lCode = m_pUtil.GetCurTime_Sync() + lCode;
                    sTime.Set_Time((int)lCode);

                    // A length-prefixed IP follows. The time and the IP go to the popup, and
                    // confirming restarts through Init.
                    int nLen = data.m_pData.ReadInt16();
                    string strIP = data.m_pData.ReadString(nLen);
                    objMsg[0] = sTime;
                    objMsg[1] = strIP;
                    m_pMsg.Set_Msg(EMsgPopup.Msg_SyncYes, 0, objMsg, delegate (EMsgBtn eBtn, object objSub)
                    {
                        Init();
                    });
                    break;
                    #endregion
                }
            default:
                {
                    // Any other code shows the network layer's generic error popup and restarts
                    // from Init.
                    m_pNet.Start_ErrorMsg_Base(delegate (EMsgBtn eBtn, object objSub)
                    {
                        Init();
                    });
                    break;
                }
        }
    }

    /// <summary>
    /// Requests the URL and waits for it to complete. Then it logs either the error or the response
    /// text, and only logs it.
    /// </summary>
    private IEnumerator CheckInviteLink(string stsrVerifyUrl)
    {
        WWW www = new WWW(stsrVerifyUrl);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("CheckInviteLink error : " + www.error);
        }
        else
        {
            Debug.Log("CheckInviteLink WWWOK : " + www.text);
        }

        www.Dispose();
    }

    public void LoginCall()
    {
        m_pUser.m_eLoginMode = (ELoginMode)PlayerPrefs.GetInt("LoginMode", (int)ELoginMode.GUEST);
        // long.Parse throws on a non-numeric stored string. The default "0" leads to JoinAccount.
        long    lUID = long.Parse(PlayerPrefs.GetString("MyUserUID_1", "0"));
        // 자동로그인
        if (lUID > 0)
        {
            LoginCB(0);
        }
        else
        {
            m_pUser.JoinAccount(m_pUser.m_eLoginMode, LoginCB);
        }
    }

    public void View_Agree()
    {
        // Hides the state children while the agreement popup is open. YES sets the flag and
        // retries the login, and any other button restarts at Init.
        StateChange(ELoginState.NONE);
        m_pMsg.Set_Msg(EMsgPopup.Msg_Agree, 0, null, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                m_pApp.m_byAgree = 1;

                LoginCall();
            }
            else
            {
                Init();
            }
        });
    }

    private void CdnDownEnd()
    {
        StateChange(ELoginState.NONE);

        LoginCall();
    }

    private void LoadingError()
    {
        Init();
    }
}
