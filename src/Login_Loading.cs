/*
 * Runs the post-login loading sequence as a coroutine while animating a "Loading" label. It first
 * fills the local data tables one at a time with short waits between them. Next it opens the
 * game-server connection and sends a batch of requests. The coroutine counts the expected
 * responses in nDataMax, each successful counting callback raises m_nUserDataLoad, and the
 * coroutine waits until the two meet. It then calculates the user's skill values and power and
 * loads scene 2 in the background. When a callback reports an error through Net_Error, the
 * sequence stops and restarts from SetActive once the error message is answered.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Login_Loading : Mgr
{
    [SerializeField]
    private Text    m_txtMsg;

    /// <summary>
    /// Number of dots currently shown after "Loading"; it cycles through 0, 1 and 2.
    /// </summary>
    private int m_nCnt = 0;
    /// <summary>
    /// Seconds left until the next dot is added.
    /// </summary>
    private float m_fTime = 0.5f;
    private StringBuilder m_strText;
    /// <summary>
    /// Count of successful responses, which the coroutine compares against nDataMax. Network
    /// callbacks write it and SetActive resets it, so a restart counts from zero again.
    /// </summary>
    private int m_nUserDataLoad = 0;
      
    private Login   m_pLogin;

    /// <summary>
    /// Both the entry point and the restart point: resets the counters and the label, then starts
    /// the sequence. The coroutine is started by name so that Net_Error can stop it with
    /// StopCoroutine(string), which only stops coroutines started that way.
    /// </summary>
    public void SetActive(Login pLogin)
    {
        m_pLogin = pLogin;
        m_nCnt = 0;
        m_fTime = 0.5f;
        m_nUserDataLoad = 0;

        m_strText = new StringBuilder(string.Empty).Append("Loading");

        StartCoroutine("Loading");    
    }

    System.Collections.IEnumerator Loading()
    {
        // WaitForSeconds runs on scaled time, so timeScale is restored to 1 here; if it had been
        // left at 0, the waits below would never finish.
        Time.timeScale = 1;

        // Keeps the device awake while loading; auto sleep is switched back on only just before
        // the coroutine finishes.
        m_pUtil.Set_AutoScreenSleep(false);

        int nToolData = 0;
        // Walks each EToolData value from 0 to MAX - 1, loading one table per step with a 0.01 s
        // wait so the label keeps animating. A value with no case is skipped but still waited on.
        while (nToolData < (int)EToolData.MAX)
        {
            switch ((EToolData)nToolData)
            {
                case EToolData.UserLv:
                    m_pTool.SetUserLvData();
                    break;
                case EToolData.Skill:
                    m_pTool.SetSkillData();
                    break;
                case EToolData.Gen:
                    m_pTool.SetGenData();
                    break;
                case EToolData.GenExp:
                    m_pTool.SetGenExpData();
                    break;
                case EToolData.GradeMaxLv:
                    m_pTool.SetGradeMaxLevelData();
                    break;
                case EToolData.Treasure:
                    m_pTool.SetTreasureData();
                    break;
                case EToolData.Army:
                    m_pTool.SetArmyData();
                    break;
                case EToolData.Formation:
                    m_pTool.SetFormationData();
                    break;
                case EToolData.Build:
                    m_pTool.SetBuildData();
                    break;
                case EToolData.Quest:
                    m_pTool.SetQuestData();
                    break;
                case EToolData.Invite:
                    m_pTool.SetInviteData();
                    break;
                case EToolData.Event:
                    m_pTool.SetEventData();
                    break;
                case EToolData.EventPointSetting:
                    m_pTool.LoadBlock();
                    break;
                case EToolData.Shop:
                    m_pTool.SetShopData();
                    break;
                case EToolData.EtcValue:
                    m_pTool.SetEtcvalueData();
                    break;
                case EToolData.VipLv:
                    m_pTool.SetVipData();
                    break;
                case EToolData.Study:
                    m_pTool.SetStudyData();
                    break;
                case EToolData.CorpsNPC:
                    m_pTool.SetAICorps();
                    break;
                case EToolData.EventCorpsNPC:
                    m_pTool.SetEventAICorps();
                    break;
                case EToolData.GuildShop:
                    m_pTool.SetGuildShopData();
                    break;
                case EToolData.PortShop:
                    m_pTool.SetPortShopData();
                    break;
                case EToolData.AiKill:
                    m_pTool.SetAiKillData();
                    break;
                case EToolData.AtkCastleGrade:
                    m_pTool.SetAtkCastleGradeData();
                    break;
                case EToolData.AIHwangCorps:
                    m_pTool.SetAIHwangCorps();
                    break;
            }
            
            ++nToolData;

            yield return new WaitForSeconds(0.01f);
        }

        m_pTool.Language_Change();

        m_nUserDataLoad = 0;
        int nDataMax = 0;

        m_pNet.StartNet(TNet.EConKind.CON_GAME_SERVER);

        // nDataMax is raised right after each request or sync call is issued. The callbacks that
        // count a success raise m_nUserDataLoad instead, and the final wait compares the two.
        m_pNet.PushCmd(EProtocol.REQ_AUTH, true, null, Auth_DataCallback);
        ++nDataMax;

        m_pNet.PushCmd(EProtocol.REQ_EVENT_POP_URL);//4
        ++nDataMax;

        m_pUser.Attend_Info(Sync_Check);//5
        ++nDataMax;

        UserSkill_Load();//6
        ++nDataMax;

        m_pUser.Sync_ResCnt(Sync_Check);//7
        ++nDataMax;

        m_pUser.Sync_ArmyCnt(Sync_Check);//8
        ++nDataMax;

        m_pUser.Sync_ConfigInfo(Sync_Check);//9
        ++nDataMax;

        m_pNet.PushCmd(EProtocol.REQ_BUILD_LIST, true, new object[] { -1 }, BuildList_DataCallback);//10
        ++nDataMax;

        m_pUser.Sync_DefState(Sync_Check);//12
        ++nDataMax;

        m_pUser.Sync_GenList(Sync_Check);//13
        ++nDataMax;

        m_pUser.Sync_TrList(Sync_Check);//14
        ++nDataMax;

        m_pUser.Sync_CorpsList(Sync_Check);//15
        ++nDataMax;

        m_pUser.Sync_BagList(Sync_Check);//16
        ++nDataMax;

        BookMarkList();//17
        ++nDataMax;

        BlockUserList();//18
        ++nDataMax;

        m_pTool.Sync_ShopInfo(0, Sync_Check);//19
        ++nDataMax;

        m_pUser.Sync_UserBuff(Sync_Check);//20
        ++nDataMax;

        m_pUser.m_pQuest.Load_Check_Data(Sync_Check);//21
        ++nDataMax;

        m_pUser.m_pDayQuest.Set_Data();
        m_pUser.m_pDayQuest.Load_Check_Data(Sync_Check);//22
        ++nDataMax;

        m_pUser.m_pCollection.Load_Data(Sync_Check);//23
        ++nDataMax;

        m_pUser.m_pAlarm.AlarmList_Data(0, Sync_Check);//24
        ++nDataMax;    

        /////////////////////////////////////////////////
        ///////////자원지 Info/////////////
        m_pNet.PushCmd(EProtocol.REQ_MAP_GATHER_COOL, true, null, Load_CoolTime_CB);
        ++nDataMax;
        /////////////////////////////////////////////////
                
        // 요새 Info 갱신
        m_pMgr.m_isAtkCastleInfo_Change = true;


        // 요새 정보를 받기 전, userdata의 load를 기다리는 형식이므로, +1 해준다.
        while (m_nUserDataLoad < 1)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // One more expected response for the guild check below, whose callback raises
        // m_nUserDataLoad. Because that response is already part of the target, the final wait
        // cannot finish before the callback runs, and by then the callback has added its extra
        // requests to nDataMax.
        ++nDataMax;

        // The lambda captures the local nDataMax itself, so its increments raise the target the
        // coroutine is waiting on. A guild member with ChatViewPos 0 adds three (guild data, guild
        // chat, all chat), and a guild member with any other ChatViewPos adds two. A user with no
        // guild has ChatViewPos forced to 0 and adds one.
        m_pUser.m_pGuild.Check_GuildInfo(0, true,
            (int nCode) =>
            {
                ++m_nUserDataLoad;//11 

                if (m_pUser.m_pGuild.m_nIdx > 0)
                {
                    m_pUser.m_pGuild.Sync_GuildData(Sync_Check, false);//23
                    ++nDataMax;

                    m_pUser.Chat_List_Guild(0, Sync_Check);//25
                    ++nDataMax;

                    m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_COUNT);//21
                }
                else
                {
                    // Without a guild the saved chat view is forced back to 0, so the check below
                    // requests the all-chat list.
                    PlayerPrefs.SetInt("ChatViewPos", 0);
                }

                if (PlayerPrefs.GetInt("ChatViewPos", 0) == 0)
                {
                    m_pUser.Chat_List_All(0, Sync_Check);//26
                    ++nDataMax;
                }
            });

        // This request and the next two are not counted. They add nothing to nDataMax or
        // m_nUserDataLoad, so the sequence can move on before they answer, and their errors show
        // the base error message without stopping the coroutine.
        m_pNet.PushCmd(EProtocol.REQ_EVENT_INFO, true, null, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
            }
            else
            {
                m_pMgr.m_listEvent.Clear();

                // Reads a 16-bit count followed by that many event records. The list is cleared
                // first so a restart does not duplicate entries.
                int nCnt = data.m_pData.ReadInt16();
                for (int i = 0; i < nCnt; ++i)
                {
                    EventMng EventInfo = new EventMng();
                    EventInfo.LoadData(data.m_pData);

                    m_pMgr.m_listEvent.Add(EventInfo);
                }

                int nMiniEvent = data.m_pData.ReadInt32();
            }
        });

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_STATE_EVENT, true, null, delegate(NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
            }
            else
            {
                EAllianceEventState eState = (EAllianceEventState)data.m_pData.ReadInt8();
                m_pMgr.m_pAllianceEventInfo.Change_EventState(eState, true);
            }
        });

        m_pNet.PushCmd(EProtocol.REQ_EVENT_SHAKE_INFO, true, null, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
            }
            else
            {
                m_pMgr.m_pShakeEventInfo.Load_ShakeEventInfo(data.m_pData);
            }
        });
        
        // Final barrier: checks every 0.1 s until m_nUserDataLoad reaches nDataMax, which may
        // still be growing while the guild callback is pending.
        while (m_nUserDataLoad < nDataMax)
        {
            yield return new WaitForSeconds(0.1f);
        }
        ///////////UserCalc/////////////
        m_pUser.Calc_UserSkillValue_All();
        // Both calculations run only after the barrier, once the loaded user data is in place.
        m_pUser.Calc_UserPower();
        ////////////////////////////////

        /////////////////////////////////////////////// 공성전 정보에 NPC 내 군단에 대한 정보를 추가하면서 다음 명령어를 요청하도록 수정.
        m_pUser.Load_AtkCastleGrade(m_pUser.m_lUID);
        ///////////////////////////////////////////////
        
        AsyncOperation ao = SceneManager.LoadSceneAsync(2);
        // While activation is held back, the async load stops at progress 0.9 and isDone stays
        // false. The loop therefore exits on progress, and activation is released only after
        // Set_State(PLAY).
        ao.allowSceneActivation = false;

        m_pMgr.Set_State(EMainState.PLAY);

        while (!ao.isDone)
        {
            if (ao.progress >= 0.9f)
            {
                break;
            }

            // Progress is rechecked every 2 seconds, so the scene switch can lag the load by up to
            // that long.
            yield return new WaitForSeconds(2);
        }

        ao.allowSceneActivation = true;

        m_pUtil.Set_AutoScreenSleep(true);

        yield return 0;
    }
        
    /// <summary>
    /// Reads the auth response field by field in a fixed order. Each read advances the stream, so
    /// adding or moving a read shifts every field after it. Before counting itself as loaded, it
    /// also sends the post list request and calls Set_HourTimer.
    /// </summary>
    void Auth_DataCallback(NetData data, ushort ushOutCode)
    {
        if (ushOutCode != 0)
        {
            Net_Error();
        }
        else
        {
            m_pNet.m_nServerVer = data.m_pData.ReadInt16();                     // 클라이언트 버전 체크

            int nServerTime = data.m_pData.ReadInt32();
            m_pUtil.Set_Sync_ServerTime(nServerTime);           // 서버시간, 클라이언트 시간 비교
            m_pUser.LoadUserInfo(data.m_pData);                    // 유저데이터

            string strURL = data.m_pData.ReadInfoString();
            m_pUtil.Set_Url(strURL);
            /////////////////////////////////////////////////
            string evaluateURL = data.m_pData.ReadInfoString();

            m_pUtil.Set_EvaluateUrl(evaluateURL);
            /////////////////////////////////////////////////
            m_pUser.m_bEvaluate = data.m_pData.ReadBoolean();

            m_pUser.m_nAddCorpsCPMax = data.m_pData.ReadInt16();

            UtilClass.COUPON_MALL_URL = data.m_pData.ReadInfoString();
            UtilClass.CONFIG_HELP_URL = data.m_pData.ReadInfoString();
            UtilClass.CONFIG_QA_URL = data.m_pData.ReadInfoString();
            // The field read below is present only when the server version is 10004 or higher; for
            // older servers no read is made.
            if (m_pNet.m_nServerVer >= 10004)
            {
                UtilClass.CONFIG_TRANS_URL = data.m_pData.ReadInfoString();
            }

            //우편
            PostList_Load();

            m_pMgr.Set_HourTimer();

            ++m_nUserDataLoad;//1
        }
    }
    private void BuildList_DataCallback(NetData data, ushort ushOutCode)
    {
        if (ushOutCode != 0)
        {
            Net_Error();
        }
        else
        {
            m_pUser.LoadBuildList(data.m_pData);
            ++m_nUserDataLoad;//2
        }
    }
    private void CorpsList_DataCallback(NetData data, ushort ushOutCode)
    {
        if (ushOutCode != 0)
        {
            Net_Error();
        }
        else
        {
            m_pUser.LoadCorpsList(data.m_pData);
            ++m_nUserDataLoad;//8
        }
    }

    /// <summary>
    /// Counted response for the map gather cooldown request sent from the coroutine.
    /// </summary>
    public void Load_CoolTime_CB(NetData data, ushort ushOutCode)
    {
        if (ushOutCode != 0)
        {
            Net_Error();
        }
        else
        {
            m_pMgr.Load_Res_CoolTime(data.m_pData);
            ++m_nUserDataLoad;
        }
    }
    
    private void BookMarkList()
    {
        m_pUser.LoadBookMarkList((int nCode) =>
        {
            if (nCode != 0)
            {
                Net_Error();
            }
            else
            {
                ++m_nUserDataLoad;//13          
            }
        });
    }

    private void BlockUserList()
    {
        m_pUser.BlockUserList((int nCode) =>
        {
            if (nCode != 0)
            {
                Net_Error();
            }
            else
            {
                ++m_nUserDataLoad;//19
            }
        });
    }

    //우편
    private void PostList_Load()
    {
        m_pUser.m_pPost.Load();

        // For each of the eight post lists, sends the key of its last entry, or 0 when the list is
        // empty. System, guild, war, scout and AI lists use m_lUID; chat, suffer scout and gather
        // lists use m_nIdx.
        object[] aobjNetValue = new object[]
        {
             m_pUser.m_pPost.m_listSystem.Count > 0 ? m_pUser.m_pPost.m_listSystem[m_pUser.m_pPost.m_listSystem.Count - 1].m_lUID : 0
            ,m_pUser.m_pPost.m_listGuild.Count > 0 ? m_pUser.m_pPost.m_listGuild[m_pUser.m_pPost.m_listGuild.Count - 1].m_lUID : 0
            ,m_pUser.m_pPost.m_listWar.Count > 0 ? m_pUser.m_pPost.m_listWar[m_pUser.m_pPost.m_listWar.Count - 1].m_lUID : 0
            ,m_pUser.m_pPost.m_listScout.Count > 0 ? m_pUser.m_pPost.m_listScout[m_pUser.m_pPost.m_listScout.Count - 1].m_lUID : 0
            ,m_pUser.m_pPost.m_listAI.Count > 0 ? m_pUser.m_pPost.m_listAI[m_pUser.m_pPost.m_listAI.Count - 1].m_lUID : 0
            ,m_pUser.m_pPost.m_listChat.Count > 0 ? m_pUser.m_pPost.m_listChat[m_pUser.m_pPost.m_listChat.Count - 1].m_nIdx : 0
            ,m_pUser.m_pPost.m_listSufferScout.Count > 0 ? m_pUser.m_pPost.m_listSufferScout[m_pUser.m_pPost.m_listSufferScout.Count - 1].m_nIdx : 0
            ,m_pUser.m_pPost.m_listGather.Count > 0 ? m_pUser.m_pPost.m_listGather[m_pUser.m_pPost.m_listGather.Count - 1].m_nIdx : 0
        };

        m_pNet.PushCmd(EProtocol.REQ_POST_LIST, true
        , aobjNetValue, 
        (NetData data, ushort ushOutCode) =>
        {
            if (ushOutCode != 0)
            {
                Net_Error();
            }
            else
            {
                m_pUser.LoadPostList(data.m_pData, false);
                ++m_nUserDataLoad;//20
            }
        });
    }

    // 기술 LV 데이터를 호출.
    private void UserSkill_Load()
    {
        m_pUser.Load_StudyLV((int nCode) =>
        {
            if (nCode != 0)
            {
                Net_Error();
            }
            else
            {
                ++m_nUserDataLoad;
            }
        });
    }

    /// <summary>
    /// Shared callback for the sync calls: a nonzero code aborts through Net_Error, and zero counts
    /// one success.
    /// </summary>
    private void Sync_Check(int nCode)
    {
        if (nCode != 0)
        {
            Net_Error();
        }
        else
        {
            ++m_nUserDataLoad;
        }
    }

    /// <summary>
    /// m_strText is created only in SetActive, so this needs SetActive to have run. Every 0.5 s a
    /// dot is added: "Loading" becomes "Loading.", then "Loading..", and the third tick wraps
    /// m_nCnt to 0 and resets the text to "Loading", so at most two dots show.
    /// </summary>
    private void Update()
    {
        m_fTime -= Time.deltaTime;
        if (m_fTime <= 0)
        {
            m_strText.Append(".");
            ++m_nCnt;
            m_nCnt = m_nCnt % 3;
            if (m_nCnt == 0)
            {
                m_strText = new StringBuilder(string.Empty).Append("Loading");
            }

            m_fTime = 0.5f;
        }

        m_txtMsg.text = m_strText.ToString();
    }

    /// <summary>
    /// Stops the coroutine and the connection, then shows the error message; the answer to it goes
    /// to Net_ErrorMsg.
    /// </summary>
    void Net_Error()
    {
        if (Debug.isDebugBuild)
            Debug.Log("Net_Error!!!!!");
        StopCoroutine("Loading");
        m_pNet.EndNet();
        m_pNet.Start_ErrorMsg_Base(Net_ErrorMsg);
    }

    /// <summary>
    /// Whichever button is pressed, the whole sequence restarts from the beginning, data tables
    /// included.
    /// </summary>
    void Net_ErrorMsg(EMsgBtn eBtn, object objSub)
    {
        SetActive(m_pLogin);
    }

}
