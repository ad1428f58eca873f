/*
 * Fills a two-sided war summary and returns the height the panel needs. Set_Data walks the two
 * sides of Post_WarMng and names each by a single user, a guild or a building. It sums losses and
 * unit counts over every user and army, then reveals, partly reveals or hides those sums according
 * to scout level, own side and the win flag. Next it sets the battle and detail buttons and, when
 * marked, lays out one War_Vs_ListItem row per battle. PlayBtn and DetailInfo read the stored war
 * and level, so Set_Data must run before either button is used.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Post_Detail_Info_War_Vs_ListItem : Mgr
{
    #region VARIABLES
    [SerializeField] SUI m_sUI;

    Post_WarMng     m_pWCWar;
    int             m_nScoutLv;

    bool            m_isAttackWin;
    #endregion

    #region FUNCTIONS

    [System.Serializable]
    private struct STextInfo
    {
        public Text				txtTitle;
        public Text				txtInfo;
    }

    [System.Serializable]
    private struct SUserProfile
    {
        public GameObject		objActive;		// 활성화
        public Image			imgProfile;		// 프로필 이미지
    }

    [System.Serializable]
    private struct SVS
    {
        public Image			imgProfile;		// 프로필 이미지
        public Text				txtName;		// 이름
    }

    [System.Serializable]
    private struct SDetailButton
    {
        public Button			btnActive;              // 활성화/비활성화 버튼.
        public Image			imgButtonBG;		// 버튼 배경 이미지. (버튼 불가능시 회색 처리).
    }

    [System.Serializable]
    private struct SGuildMark
    {
        public GameObject		objActive;
        public Image			imgBg;
        public Image			imgMark;		// 길드 마크 이미지
        public RectTransform	rtfEff;
    }

    [System.Serializable]
    private struct SInfo
    {
        public Text				txtAtkLabel;
        public Text				txtName;		// 코퍼스 이름
        public SUserProfile		sProfile;		// 유저 프로필 이미지.
        public SGuildMark		sGildMark;		// 길드
        public STextInfo		sLossPower;		// 손실전투력
        public STextInfo		sPos;			// 좌표 정보.
        public STextInfo		sCorpsCnt;		// 코퍼스 부대 수.
        public STextInfo		sArmyCnt;		// 부대 수.
        public STextInfo		sKillCnt;		// 처치 수.
        public STextInfo		sDieCnt;		// 전사자
        public STextInfo		sInjuryCnt;		// 부상자
        public STextInfo		sSurvivalCnt;	// 생존자
    }

    [System.Serializable]
    private struct SUI
    {
        public Text				txtTitle;
        public GameObject		objVsBtn;
        public SInfo[]			asInfo;			// 유저 정보
        public SDetailButton[]	asBtnDetail;	// 버튼 
        public RectTransform    rtfList;
        public RectTransform    rtfPrefab;
    }

    // ============================================================
    public float Set_Data(Post_WarMng pWar, int nScoutLv, bool isAttackWin = false)
    {
        // These are stored for PlayBtn and DetailInfo. isAttackWin also forces the full reveal
        // below.
        m_pWCWar        = pWar;
        m_nScoutLv      = nScoutLv;
        m_isAttackWin = isAttackWin;

        // 필요 변수.
        float	fPadding	= 352f;		// 기본 연출 시간 남겨 놓기.

        // The return value starts at a fixed 352, and each battle row later adds its own height
        // plus 10.
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(299);

        int     nLoop       = 0;
        // Starts true when there is more than one battle. A side with several users also sets it,
        // which turns on the battle list.
        bool    isMark = (1 < pWar.m_listWar.Count);

        // Per-side totals, reset at the start of each side: 0 is lost power, 1 units, 2 kills, 3
        // deaths, 4 injuries, 5 survivors.
        long[]  alTemp = new long[6];

        // nLoop 0 and 1 index the guild, the info block, the detail button and label message 352 +
        // nLoop for the same side.
        for (; nLoop < 2; nLoop++)
        {
            Post_WarGuildInfo     pGuild = pWar.m_apGuild[nLoop];
            m_sUI.asInfo[nLoop].txtAtkLabel.text = m_pStr.Get_InterMsg(352 + nLoop);

            UtilClass.Initialize(alTemp);

            // 코퍼스 유저 정보.
            if ((EBuildName.MAIN != pWar.m_eBuild) &&
                (0 == nLoop) &&
                (1 > pGuild.m_listUser.Count))
            {
                // Side 0 with no users, when the building is not MAIN, is named by guild tag plus
                // building name and shows the guild mark. Its position is blanked and its detail
                // button is greyed and disabled.
                m_sUI.asInfo[nLoop].txtName.text = (new StringBuilder()).AppendFormat("[{0}]{1}", pGuild.m_strTag, m_pTool.m_apBuild[(int)pWar.m_eBuild].strName).ToString();
                m_sUI.asInfo[nLoop].sProfile.objActive.SetActive(false);
                m_sUI.asInfo[nLoop].sGildMark.objActive.SetActive(true);
                
                m_pRes.Set_ProFileImg(pGuild.m_lImgIdx, true,
                                      m_sUI.asInfo[nLoop].sGildMark.imgBg, 
                                      m_sUI.asInfo[nLoop].sGildMark.imgMark,
                                      m_sUI.asInfo[nLoop].sGildMark.rtfEff);

                m_sUI.asInfo[nLoop].sPos.txtTitle.text      = string.Empty;
                m_sUI.asInfo[nLoop].sPos.txtInfo.text       = string.Empty;

                m_sUI.asBtnDetail[nLoop].imgButtonBG.material = m_pRes.m_matGray;
                m_sUI.asBtnDetail[nLoop].btnActive.enabled = false;
            }
            else if (0 < pGuild.m_listUser.Count)
            {
                Post_WarUserInfo      pUser;

                // A side with several users is named by guild tag and guild name with the mark.
                // The position shown is that of the first user in the list.
                if (1 < pGuild.m_listUser.Count)
                {
                    // 서로 다른 유저.
                    isMark = true;

                    m_sUI.asInfo[nLoop].txtName.text        = (new StringBuilder()).AppendFormat("[{0}]{1}", pGuild.m_strTag, pGuild.m_strGuild).ToString();
                    m_sUI.asInfo[nLoop].sProfile.objActive.SetActive(false);
                    m_sUI.asInfo[nLoop].sGildMark.objActive.SetActive(true);

                    m_pRes.Set_ProFileImg(pGuild.m_lImgIdx, true,
                                          m_sUI.asInfo[nLoop].sGildMark.imgBg, 
                                          m_sUI.asInfo[nLoop].sGildMark.imgMark,
                                          m_sUI.asInfo[nLoop].sGildMark.rtfEff);

                    m_sUI.asInfo[nLoop].sPos.txtTitle.text  = m_pStr.Get_InterMsg(202);
                    m_sUI.asInfo[nLoop].sPos.txtInfo.text   = (new StringBuilder()).AppendFormat("[{0}:{1}]", pGuild.m_listUser[0].m_nPosX, pGuild.m_listUser[0].m_nPosY).ToString();
                }
                else
                {
                    // A single user gets a profile image and their own position. A side with no
                    // users that misses the first branch keeps whatever name and images it already
                    // had.
                    pUser = pGuild.m_listUser[0];

                    StringBuilder   pSb = new StringBuilder();

                    // 만약 대상이 반군일 경우.
                    if (EWorldObj_Type.REBEL == m_pMgr.Get_IDToType(pUser.m_lUID))
                    {
                        // Rebel names are read as "a:b". Both parts go through int.Parse, which
                        // throws if either is not a number. They index m_apAIHwangCorps as [a][b],
                        // and a is also printed as the level, so "3:1" shows entry [3][1] followed
                        // by " Lv.3". Without a ':' the name text is left unchanged.
                        string[]        apName = pUser.m_strName.Split(':');
                        if(1 < apName.Length)
                        {
                            m_sUI.asInfo[nLoop].txtName.text        = (new StringBuilder()).AppendFormat("{0} Lv.{1}", 
                                                                                                         m_pTool.m_apAIHwangCorps[int.Parse(apName[0])][int.Parse(apName[1])].strName, 
                                                                                                         int.Parse(apName[0])).ToString();
                        }
                    }
                    else
                    {
                        //  길드 태그 보는 유저는 표시.
                        if(0 < pGuild.m_strTag.Length)
                            pSb.AppendFormat("[{0}]", pGuild.m_strTag);

                        // The guild tag prefix in square brackets is added only when the tag is
                        // non-empty.
                        m_sUI.asInfo[nLoop].txtName.text = pSb.Append(pUser.m_strName).ToString();
                    }

                    m_sUI.asInfo[nLoop].sProfile.objActive.SetActive(true);
                    m_sUI.asInfo[nLoop].sGildMark.objActive.SetActive(false);
                    m_pRes.Set_ProFileImg(pUser.m_lImgIdx, false,
                                          m_sUI.asInfo[nLoop].sProfile.imgProfile);

                    m_sUI.asInfo[nLoop].sPos.txtTitle.text      = m_pStr.Get_InterMsg(202);
                    m_sUI.asInfo[nLoop].sPos.txtInfo.text       = (new StringBuilder()).AppendFormat("[{0}:{1}]", pUser.m_nPosX, pUser.m_nPosY).ToString();
                }
            }

            // 코퍼스 / 부대 / 자원 정보 정리.
            for (int nUser = pGuild.m_listUser.Count - 1; -1 < nUser; nUser--)
            {
                // The sums cover every user and army of the side, whichever naming branch ran
                // above.
                Post_WarUserInfo  pUser = pGuild.m_listUser[nUser];

                alTemp[0] += pUser.m_nLossPower;

                for (int nArmy = pUser.m_listArmy.Count - 1; -1 < nArmy; nArmy--)
                {
                    Post_WarArmyInfo  pArmy = pUser.m_listArmy[nArmy];

                    alTemp[1] += pArmy.m_nCnt;
                    alTemp[2] += pArmy.m_nKill;
                    alTemp[3] += pArmy.m_nDie;
                    alTemp[4] += pArmy.m_nInjury;
                    // Survivors per army are count minus deaths minus injuries, for example 100 -
                    // 20 - 10 = 70.
                    alTemp[5] += (pArmy.m_nCnt - pArmy.m_nDie - pArmy.m_nInjury);
                }
            }

            // 같은 타이틀로 정보 정리.
            m_sUI.asInfo[nLoop].sLossPower.txtTitle.text    = m_pStr.Get_InterMsg(293);
            // Titles are written on every call; only the values depend on the visibility branch
            // below. sCorpsCnt shows the number of users, not an army total.
            m_sUI.asInfo[nLoop].sLossPower.txtInfo.color    = Color.red;
            m_sUI.asInfo[nLoop].sCorpsCnt.txtTitle.text     = m_pStr.Get_InterMsg(315);
            m_sUI.asInfo[nLoop].sCorpsCnt.txtInfo.text      = (new StringBuilder()).Append(pGuild.m_listUser.Count).ToString();
            m_sUI.asInfo[nLoop].sArmyCnt.txtTitle.text      = m_pStr.Get_InterMsg(316);
            m_sUI.asInfo[nLoop].sKillCnt.txtTitle.text      = m_pStr.Get_InterMsg(58);
            m_sUI.asInfo[nLoop].sDieCnt.txtTitle.text       = m_pStr.Get_InterMsg(317);
            m_sUI.asInfo[nLoop].sInjuryCnt.txtTitle.text    = m_pStr.Get_InterMsg(318);
            m_sUI.asInfo[nLoop].sSurvivalCnt.txtTitle.text  = m_pStr.Get_InterMsg(319);

            // 전체 공개.
            if( 7 < nScoutLv ||
                ((null != pGuild) && pGuild.CheckMyPos()) ||
                m_isAttackWin)
            {
                // The full reveal applies at scout level 8 or more, for the viewer's own side
                // (CheckMyPos), or when the win flag is set. A nonzero loss gets a leading minus
                // and zero shows "0".
                if (0 != alTemp[0])
                {
                    m_sUI.asInfo[nLoop].sLossPower.txtInfo.text = (new StringBuilder()).AppendFormat("-{0}", m_pUtil.CommaValue(alTemp[0])).ToString();
                }
                else
                {
                    m_sUI.asInfo[nLoop].sLossPower.txtInfo.text = "0";
                }

                m_sUI.objVsBtn.GetComponent<Image>().material = null;

                m_sUI.asInfo[nLoop].sArmyCnt.txtInfo.text   = m_pUtil.CommaValue(alTemp[1]);
                m_sUI.asInfo[nLoop].sKillCnt.txtInfo.text   = m_pUtil.CommaValue(alTemp[2]);
                m_sUI.asInfo[nLoop].sDieCnt.txtInfo.text    = m_pUtil.CommaValue(alTemp[3]);
                m_sUI.asInfo[nLoop].sInjuryCnt.txtInfo.text = m_pUtil.CommaValue(alTemp[4]);
                m_sUI.asInfo[nLoop].sSurvivalCnt.txtInfo.text = m_pUtil.CommaValue(alTemp[5]);
            }
            // 방어자는 제한적으로 공개 - 부대 수만.
            else if(1 == nLoop)
            {
                // Side 1 outside the full reveal shows only the unit total. The loss still shows
                // "-???" or "???", which tells a nonzero loss from none without giving the amount.
                if (0 != alTemp[0])
                {
                    m_sUI.asInfo[nLoop].sLossPower.txtInfo.text = (new StringBuilder()).AppendFormat("-???").ToString();
                }
                else
                {
                    m_sUI.asInfo[nLoop].sLossPower.txtInfo.text = "???";
                }

                m_sUI.objVsBtn.GetComponent<Image>().material = null;

                m_sUI.asInfo[nLoop].sArmyCnt.txtInfo.text   = m_pUtil.CommaValue(alTemp[1]);
                m_sUI.asInfo[nLoop].sKillCnt.txtInfo.text   = "???";
                m_sUI.asInfo[nLoop].sDieCnt.txtInfo.text    = "???";
                m_sUI.asInfo[nLoop].sInjuryCnt.txtInfo.text = "???";
                m_sUI.asInfo[nLoop].sSurvivalCnt.txtInfo.text = "???";
            }
            // 그 외 : 비공개.
            else
            {
                // Side 0 outside the full reveal hides everything, greys the battle button image
                // and disables its own detail button.
                if (0 != alTemp[0])
                {
                    m_sUI.asInfo[nLoop].sLossPower.txtInfo.text = (new StringBuilder()).AppendFormat("-???").ToString();
                }
                else
                {
                    m_sUI.asInfo[nLoop].sLossPower.txtInfo.text = "???";
                }

                m_sUI.objVsBtn.GetComponent<Image>().material   = m_pRes.m_matGray;
                m_sUI.asInfo[nLoop].sArmyCnt.txtInfo.text       = "???";
                m_sUI.asInfo[nLoop].sKillCnt.txtInfo.text       = "???";
                m_sUI.asInfo[nLoop].sDieCnt.txtInfo.text        = "???";
                m_sUI.asInfo[nLoop].sInjuryCnt.txtInfo.text     = "???";
                m_sUI.asInfo[nLoop].sSurvivalCnt.txtInfo.text   = "???";

                m_sUI.asBtnDetail[nLoop].imgButtonBG.material   = m_pRes.m_matGray;
                m_sUI.asBtnDetail[nLoop].btnActive.enabled      = false;
            }
        }

        // 반군 처리.
        if(EWorldObj_Type.REBEL == m_pMgr.Get_IDToType(pWar.m_apGuild[1].m_listUser[0].m_lUID))
        {
            // Reads the first user of side 1, so side 1 is expected to have at least one user. A
            // rebel there disables detail button 1 and hides the battle button. Otherwise the
            // battle button shows only when there is exactly one battle.
            m_sUI.asBtnDetail[1].imgButtonBG.material = m_pRes.m_matGray;
            m_sUI.asBtnDetail[1].btnActive.enabled = false;
            m_sUI.objVsBtn.SetActive(false);
        }
        else
        {
            // 전투 보기 버튼 처리.
            m_sUI.objVsBtn.SetActive(1 == pWar.m_listWar.Count);
        }

        // 여러 전투 리스트 표시.
        if (isMark &&
            (EWorldObj_Type.REBEL != m_pMgr.Get_IDToType(pWar.m_apGuild[1].m_listUser[0].m_lUID)))
        {
            // One row per battle. Rows are read as children 0 to nListCnt - 1 after the prefab
            // load.
            int     nListCnt    = pWar.m_listWar.Count;

            // 리스트 호출.
            m_pUtil.Load_Prefab_List(nListCnt, m_sUI.rtfList, m_sUI.rtfPrefab);

            RectTransform       rtfChild;
            // Rows stack downward from y = -10, each one placed below the previous by its height
            // plus 10. Two rows 100 high sit at -10 and -120 and raise the return value from 352
            // to 572.
            float   fBuffer     = -10f;

            for (nLoop = 0; nLoop < nListCnt; nLoop++)
            {
                rtfChild        = m_sUI.rtfList.GetChild(nLoop).GetComponent<RectTransform>();
                rtfChild.name   = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nLoop).ToString();
                rtfChild.localScale = Vector3.one;
                rtfChild.anchoredPosition = new Vector2(0, fBuffer);

                // 데이터 호출.
                rtfChild.GetComponent<War_Vs_ListItem>().Set_Data(pWar, nLoop, m_nScoutLv);

                // 총 길이 설정.
                float fTemp = rtfChild.sizeDelta.y + 10f;
                // The height is read after the row's Set_Data, so a row that resizes itself there
                // is measured at its new size.
                fBuffer     -= fTemp;
                fPadding    += fTemp;
            }
        }

        return fPadding;
    }

    #region BUTTON
    /// <summary>
    /// Replay needs scout level 8 or more. Below that, only a center message is shown and no sound
    /// plays.
    /// </summary>
    public void PlayBtn()
    {
        if (m_nScoutLv < 8)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(122));
            return;
        }

        // The replay is loaded from the war's UID and its stored server time.
        m_pSnd.PlayEffSound(1);

        // 전투 보기 - 서버 TIME.
        m_pMgr.Load_Simul(m_pWCWar.m_lUID, m_pWCWar.m_pSTime.m_nTime);
    }

    /// <summary>
    /// nPos 0 or 1 selects the side; it is cast to EAtkPos and used to index m_apGuild. For the
    /// viewer's own side the popup gets 30 as the level, which is above every scout threshold
    /// tested in this file. Otherwise it gets the level stored by Set_Data.
    /// </summary>
    public void DetailInfo(int nPos)
    {
        object[]     aoSet = new object[3];

        aoSet[0]	= (EAtkPos)nPos;
        aoSet[1]	= m_pWCWar.m_apGuild[nPos];
        if ((null != aoSet[1]) && ((Post_WarGuildInfo)aoSet[1]).CheckMyPos())
        {
            aoSet[2] = 30;
        }
        else
        {
            aoSet[2] = m_nScoutLv;
        }

        // The popup receives side, guild and level as a three-element object array, in that order.
        m_pMsg.Set_Msg(EMsgPopup.Msg_Post_War_User_Info, 0, aoSet);
    }
    #endregion
    #endregion
}
