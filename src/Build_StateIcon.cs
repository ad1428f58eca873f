/*
 * Shows a floating status icon over a building tile and turns taps on it into actions. Start_Eff
 * binds the tile and runs Set_UI, which picks a sprite from the building type, any pending help
 * request and whether the job has finished. Set_UI then fits the sprite to size and places it in
 * screen space. Update rebuilds the icon when the help flag flips, rebuilds it every frame for the
 * port and affairs buildings, and keeps it following the tile through the main camera. Taps go
 * through IconEndBtn. OnDownEvent and OnDragEvent act only on producing buildings in the PLAY
 * state while the base screen is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Build_StateIcon : Mgr
{
    [SerializeField]
    RectTransform   m_rtfTouchRect;
    [SerializeField]
    Image           m_imgIcon;
    /// <summary>
    /// Set by Start_Eff. m_pBuild reads the building through this field on every access, so
    /// Start_Eff must run before any other method.
    /// </summary>
    TileInfo        m_pTile;
    Build_Info      m_pBuild {  get { return m_pTile.m_pBuild; } }

    /// <summary>
    /// Help flag as seen by the last Set_UI call; Update compares it with the live value to decide
    /// when to rebuild the icon.
    /// </summary>
    bool            m_bHelp;

    public void Start_Eff(TileInfo pInfo)
    {
        m_pTile     = pInfo;

        Set_UI();
        gameObject.SetActive(true);
    }

    void Set_UI()
    {
        m_bHelp = m_pBuild.IS_CallHelp();
        //일당퀘스트??
        if(m_pBuild.m_lImgIdx == (long)EBuildName.AFFAIRS_BUILD)
        {
            // Affairs building: a claimable daily quest reward wins. Otherwise the event icon
            // shows only if events exist. If neither applies, the sprite is left unchanged.
            if (m_pUser.m_pDayQuest.IS_RewardItem())
            {
                m_imgIcon.sprite    = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 384);
            }
            else
            {
                if (m_pMgr.m_listEvent.Count > 0)
                {
                    m_imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 385);
                }
            }
        }

        if (m_pBuild.m_lImgIdx == (long)EBuildName.PORT)
        {
            // Port: an unclaimed daily join reward shows one icon. Once it is claimed, a second
            // icon appears only while the first buff passes its day check.
            if (!m_pUser.m_pDayReward.m_bGet)
            {
                m_imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 381);
            }
            else
            {
                if (m_pUser.m_apBuff[0].IS_DayCheck())
                    m_imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 382);
            }
        }

        //도움
        if(m_bHelp) { m_imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 49); }
        else if(m_pBuild.m_lImgIdx == (long)EBuildName.GUILD)
        {
            // Shown only when no help is pending, because this is the else of the help check.
            m_imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 307);
        }

        //완료
        if (m_pBuild.IS_PlayEnd())
        {
            // These assignments run last, so a finished job overrides any sprite chosen above.
            // Upgrade and removal share one icon, while a finished PLAY job picks its icon by
            // building role.
            switch(m_pBuild.m_eState)
            {
                case EBuildState.UPGRADE:
                case EBuildState.REMOVE:
                    m_imgIcon.sprite    = m_pRes.Get_Icon(EIcon.NORMAL, 7);
                    break;

                case EBuildState.PLAY:
                    switch (m_pBuild.m_pTData.eRole)
                    {
                        case EBuildRole.PRODUCT:
                            // The production icon comes from the resource type stored first in the
                            // building's value table, and the flag marks that something is ready
                            // to collect.
                            m_imgIcon.sprite    = m_pRes.Get_Icon(EIcon.NORMAL, 
                                m_pRes.Get_ResIconPos((EResItem)m_pBuild.m_pTNValue.anValue[0]));
                            m_pUser.m_isGetReady = true;

                            break;

                        case EBuildRole.MAKE_ARMY:
                            // Army icons form a run starting at 29, offset by army type: type 2
                            // gives icon 31.
                            m_imgIcon.sprite    = m_pRes.Get_Icon(EIcon.NORMAL, 29 + m_pTile.m_pBuild.m_nValue1);
                            break;

                        case EBuildRole.CURE_INJURY:
                            m_imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 371);
                            break;

                        case EBuildRole.STUDY:
                            // Study data is indexed by m_nValue1, then m_nValue3, then m_nValue2.
                            // The icon is enlarged to 1.25 here and is excluded from the width fit
                            // below, so this scale is kept.
                            TStudyDataValue pData   = m_pTool.m_apStudy[m_pTile.m_pBuild.m_nValue1].m_apData[m_pTile.m_pBuild.m_nValue3][m_pTile.m_pBuild.m_nValue2];
                            m_imgIcon.sprite        = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pData.shIconNo);
                            m_imgIcon.transform.localScale = new Vector3(1.25f, 1.25f, 1);
                            break;

                    }
                    break;
            }
            
        }

        // After SetNativeSize the icon is scaled so its width reads as 75 units: a 150-wide sprite
        // gets a scale of 0.5.
        m_imgIcon.SetNativeSize();
        float fScale = 75 / m_imgIcon.rectTransform.rect.width;
        if (m_pBuild.m_pTData.eRole != EBuildRole.STUDY)
        {
            m_imgIcon.rectTransform.localScale = new Vector3(
            fScale, fScale, 1);
        }
        // Per-building world offset that sets where the icon sits relative to the model. The port
        // is shifted sideways and the affairs building is raised higher.
        switch ((EBuildName)m_pBuild.m_lImgIdx)
        {
            case EBuildName.PORT:
                m_v3Gap = new Vector3(70, -10, 5);
                break;

            case EBuildName.AFFAIRS_BUILD:
                m_v3Gap = new Vector3(5, 40, 5);
                break;

            default:
                m_v3Gap = new Vector3(5, 20, 5);
                break;
        }
        // Converts the offset world point to screen pixels. Update repeats this every frame, so
        // the icon follows camera moves.
        transform.position  = Camera.main.WorldToScreenPoint(m_pTile.transform.position + m_v3Gap);
        transform.localScale = Vector3.one * 0.6f;
    }

    [SerializeField]
    Vector3 m_v3Gap;
    void Update()
    {
        // The icon hides itself once its tile no longer holds a building.
        if(m_pBuild == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Port and affairs icons depend on user state that can change at any moment, so they are
        // rebuilt every frame. Other buildings are rebuilt only when the help flag flips.
        if(m_bHelp != m_pBuild.IS_CallHelp() || m_pBuild.m_lImgIdx == (long)EBuildName.PORT || m_pBuild.m_lImgIdx == (long)EBuildName.AFFAIRS_BUILD)
        {
            Set_UI();
        }

        transform.position = Camera.main.WorldToScreenPoint(m_pTile.transform.position + m_v3Gap);
    }

    public void OnDownEvent()
    {
        // On press, the base screen is told to stop camera movement, but only for a producing
        // building in the PLAY state while the base screen is open.
        if (m_pBuild.m_eState != EBuildState.PLAY) return;
        if (m_pBuild.m_pTData.eRole != EBuildRole.PRODUCT) return;
        if (m_pInter.m_eState != EInterState.Inter_BaseInter) return;

        // 카메라 이동 막음(Inter_Base의 Update)
        m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Set_NoCamMove(true);
    }

    public void OnDragEvent()
    {
        if (m_pBuild.m_eState != EBuildState.PLAY) return;
        if (m_pBuild.m_pTData.eRole != EBuildRole.PRODUCT) return;
        if (m_pInter.m_eState != EInterState.Inter_BaseInter) return;
        // A drag completes such a building through PlayStateEnd, but only if the base screen's
        // IS_CamMove returns true.
        if (m_pInter.m_tfNowInter.GetComponent<Inter_Base>().IS_CamMove() == false) return;

        PlayStateEnd();
    }

    public void IconEndBtn()
    {
        //길드 버튼
        if ((int)m_pBuild.m_lImgIdx == (int)EBuildName.GUILD && m_pBuild.m_eState == EBuildState.NONE )
        {
            // Idle guild: asks the guild to help everyone, and the callback ignores the result
            // code.
            m_pUser.m_pGuild.HelpAll((n) => {
                if (n == 0)
                {
                }
            });

            return;
        }

        //매일 퀘스트 버튼
        if((int)m_pBuild.m_lImgIdx == (int)EBuildName.AFFAIRS_BUILD)
        {
            // During the tutorial, taps on the affairs and port buildings only show the tutorial
            // error.
            if (m_pUser.m_pTuto.m_bISTuto)
            {
                m_pUser.m_pTuto.ErrorMsg();
                return;
            }

            // Mirrors Set_UI: the reward comes first, and the event list opens only if events
            // exist; otherwise the tap does nothing.
            if (m_pUser.m_pDayQuest.IS_RewardItem())
                m_pInter.State_Change(EInterState.Inter_Day_Quest);
            else
            {
                if (m_pMgr.m_listEvent.Count > 0)
                {
                    //이벤트 알림
                    m_pInter.State_Change(EInterState.Inter_Event_List);
                }
            }

            return;
        }

        //항구
        if ((int)m_pBuild.m_lImgIdx == (int)EBuildName.PORT)
        {
            if (m_pUser.m_pTuto.m_bISTuto)
            {
                m_pUser.m_pTuto.ErrorMsg();
                return;
            }

            if (!m_pUser.m_pDayReward.m_bGet)
            {
                m_pMsg.Set_Msg(EMsgPopup.Msg_DayJoinReward);
            }
            else
            {
                // Opens the 30-day pack info only while that buff passes its day check.
                if (m_pUser.m_apBuff[(int)EUserBuffKind.DAY_30].IS_DayCheck())
                    m_pMsg.Set_Msg(EMsgPopup.Msg_ItemPack_30Day_Info);
            }

            return;
        }
        
        // Guild, affairs and port taps have already returned above. A finished job re-enables
        // camera movement on the base screen and is then completed. An unfinished job with help
        // pending sends a help call instead.
        if(m_pBuild.IS_PlayEnd())
        {
            if (m_pInter.m_eState == EInterState.Inter_BaseInter)
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Set_NoCamMove(false);

            switch (m_pBuild.m_eState)
            {
                case EBuildState.UPGRADE:
                case EBuildState.PLAY:
                case EBuildState.REMOVE:
                    PlayStateEnd();
                    break;
            }
        }
        else if(m_bHelp)
        {
            Call_Help();
        }
    }

    //완료
    void PlayStateEnd()
    {
        // Completion is handed over to the tile.
        m_pTile.PlayStateEnd();
    }

    //도움
    void Call_Help()
    {
        m_pTile.CallHelp();
    }

}
