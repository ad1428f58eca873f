/*
 * Shows a scout report on one player: profile, guild, castle position, a countdown, formation
 * slots with army counts, combat power and CP, and the general and troops of a picked slot.
 * Set_Data stores the alarm group, the target's war data and the scout details, builds the screen,
 * then clears any selection. Set_UI, Set_TimeUI and Set_SelectUI all read these three fields, so
 * Set_Data must run first. Each value stays hidden as ??? or is shown as a range until byScoutLV
 * passes its threshold. Update refreshes the countdown every frame and asks for one alarm reload
 * once it runs out.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class Inter_Alarm_User_Detail_Info : Mgr, IInterEvent
    {
        [Serializable]
        private struct SPosInfo
        {
            public Text txtLabel;
            public CustomText ptxtInfo;
        }

        [Serializable]
        private struct SInfo
        {
            public Text txtLabel;
            public Text txtInfo ;
        }



        [Serializable]
        private struct STime
        {
            public Text txtLabel;
            public Text txtValue;
            public Slider psliTime;
        }



        [Serializable]
        private struct SUser
        {
            public Text       txtState;
            public Image      imgProfile;
            public Text       txtName;
            public SInfo      sGuild;
            public SPosInfo   sCastlePos;
            public Text       txtCastleLV;
            public STime      sTime;
        }



        [Serializable]
        private struct SCorpsInfo
        {
            public Text txtFormation;
            public STroop[] asTroop;
            // CP : 160/200
            public Text txtCP;
            // 전투력
            public CustomText ptxtPower;
            // 예상병력 : 120,150
            public CustomText ptxtCnt;
        }



        [Serializable]
        private struct STroop
        {
            public Button btnSelect;
            public Image imgArmyIcon;
        }



        [Serializable]
        private struct SSelectTroop
        {
            public Text txtLabel;
            public GameObject objNone;
            public GenCard pGen;
            public Image imgIcon;
            public Text txtArmyCnt;
        }



        [Serializable]
        struct SUI
        {
            public   UITItle    pTitle;
            public   SUser      sUser;
            public   SCorpsInfo sCorps;
            public   SSelectTroop sTroop;
            public Text txtStudyLabel;
        }
        

        // 부대 배경
        [SerializeField, Header("Contents")]
        private Sprite[] m_aspTroopBg;


        [SerializeField, Header("-UI")]
        private SUI      m_sUI;


        
        /// <summary>
        /// Index of the highlighted formation slot in EPos order, or -1 for none.
        /// </summary>
        private int m_nSelectTroop;

        private AlarmGroup m_pInfo;
        private Guild_WarData_UserID m_pData;
        private Alarm_Scout_Detail   m_pDetail;

        /// <summary>
        /// Set once the countdown has reached zero and a reload has been requested, so Update does
        /// not repeat the request every frame. Set_Data clears it.
        /// </summary>
        private bool m_bDataReLoad;




        /// <summary>
        //------------------------------------------------------- 
        // 설명 : 생성자
        //-------------------------------------------------------
        /// </summary>
        public Inter_Alarm_User_Detail_Info() 
            : base()
        {
           
        }



        public void Set_Active()
        {
        }




        /// <summary>
        //------------------------------------------------------- 
        // 설명 : BackCall
        //-------------------------------------------------------
        /// </summary>
        public void BackCall()
        {
            // Redraws from the stored data. The selection index is kept, but its detail panel is
            // not redrawn here.
            Set_UI();
            this.gameObject.SetActive(true);
        }



        /// <summary>
        //------------------------------------------------------- 
        // 설명 : 언어 변경시 컨텐츠 초기화
        //-------------------------------------------------------
        /// </summary>
        public void UI_Reset()
        {
            Set_UI();
        }
        
     
        
        /// <summary>
        //------------------------------------------------------- 
        // 설명 : UI 닫기
        //-------------------------------------------------------
        /// </summary>
        public void CloseBtn()
        {
            m_pInter.Back_StateChange();
        }




        public void Set_Data(AlarmGroup pInfo, Guild_WarData_UserID pUser, Alarm_Scout_Detail pDetail)
        {
            m_pInfo   = pInfo;
            m_pData   = pUser;
            m_pDetail = pDetail;
            // Select_Troop(-1) runs after Set_UI to reset slot highlights and show the empty
            // selection panel.
            Set_UI();
            Select_Troop(-1);
            this.gameObject.SetActive(true);

            m_bDataReLoad = false;
        }



        private void Set_UI()
        {

            // 정찰 정보
            m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(193));


            // 캐슬 유저 정보
            m_sUI.sUser.txtState.text = m_pInfo.Get_StateLabel();
            m_pRes.Set_ProFileImg(m_pData.m_pData.m_lProfileImg, false, m_sUI.sUser.imgProfile);
            m_sUI.sUser.txtName.text  = m_pData.m_pData.m_strName;

            m_sUI.sUser.sGuild.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pData.m_pData.m_strTag).ToString();
            m_sUI.sUser.sGuild.txtInfo.text  = m_pData.m_pData.m_strGuildName;

            m_sUI.sUser.sCastlePos.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(196)).ToString();
            // The castle position needs scout level 12 or more.
            if(m_pInfo.byScoutLV < 12)
            {
                m_sUI.sUser.sCastlePos.ptxtInfo.text = "???";
            }
            else
            {
                m_sUI.sUser.sCastlePos.ptxtInfo.text = new StringBuilder().AppendFormat("[{0}:{1}]", m_pData.m_pData.m_nPosX, m_pData.m_pData.m_nPosY).ToString();
            }
            
            
            // 남은 시간
            m_sUI.sUser.sTime.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(197)).ToString();
            // Below level 14 the slider runs from 0 to 1, and Set_TimeUI pins it at 1, a full bar
            // beside ???. From level 14 its maximum is the end time minus the start time, times
            // 1000.
            if(m_pInfo.byScoutLV < 14)
            {
                m_sUI.sUser.sTime.psliTime.maxValue = 1;
                m_sUI.sUser.sTime.psliTime.minValue = 0;
            }
            else
            {
                m_sUI.sUser.sTime.psliTime.maxValue = (m_pData.m_pData.m_pETime.m_nTime - m_pData.m_pData.m_pSTime.m_nTime) * 1000;
                m_sUI.sUser.sTime.psliTime.minValue = 0;
            }
            
            m_sUI.sUser.txtCastleLV.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(38), m_pInfo.byScoutLV < 14 ? "???" : m_pData.m_pData.m_nBuildLV.ToString()).ToString();
            
            Set_TimeUI();
                

            // 부대 편성
            int nCP = 0;
            // Index 0 holds the lower bound and index 1 the upper bound of each total.
            long[] alArmyCnt   = new long[2];// 예상병력
            long[] alArmyPower = new long[2];// 전투력
            long[] alTempValue = new long[2];
            UtilClass.Initialize(alArmyCnt);
            UtilClass.Initialize(alArmyPower);

            // The formation entry decides which EPos slots hold troops. Slots with EAtkType.NONE
            // have no army entry.
            TFormationData pFormation = m_pTool.m_apFormation[m_pData.m_pData.m_nFormation];

            if(m_pDetail.m_aArmy != null)
            {
                // nArmyIdx counts only slots with an attack type, because the NONE branch
                // continues before the increment, so it indexes the packed per-troop arrays. For
                // example, slots NONE, ATK, ATK map to army entries none, 0 and 1.
                int nArmyIdx = 0;

                #region 부대편성 보여주기
                for(int i=0; i<(int)EPos.MAX; ++i)
                {
                    Image   pTroopImg = m_sUI.sCorps.asTroop[i].btnSelect.GetComponent<Image>();

                    if(pFormation.aeAtkType[i] == EAtkType.NONE)
                    {
                        m_sUI.sCorps.asTroop[i].btnSelect.enabled = false;
						pTroopImg.sprite = m_aspTroopBg[0];
                        pTroopImg.material = m_pRes.m_matGray;
                        m_sUI.sCorps.asTroop[i].imgArmyIcon.gameObject.SetActive(false);
                        continue;
                    }
                    else
                    {
                        m_sUI.sCorps.asTroop[i].btnSelect.enabled = true;
                        pTroopImg.sprite = m_aspTroopBg[0];
                        pTroopImg.material = null;
                        // The army icon shows from scout level 13 up, and only when that troop has
                        // an army type.
                        m_sUI.sCorps.asTroop[i].imgArmyIcon.gameObject.SetActive(m_pInfo.byScoutLV > 12 && m_pData.m_pData.m_aeArmyType[nArmyIdx] != EArmyType.NONE);
                        m_sUI.sCorps.asTroop[i].imgArmyIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, (int)EIcon_Army.IT_MN_LIZARD + (int)m_pData.m_pData.m_aeArmyType[nArmyIdx]);
                        m_sUI.sCorps.asTroop[i].imgArmyIcon.SetNativeSize();
                    }

                    if(m_pDetail.m_aArmy != null && m_pDetail.m_aArmy[nArmyIdx].m_lCnt > 0)
                    {
                        // Above level 25 every slot takes this branch, so both count bounds grow
                        // by the same exact count and stay equal. From 13 to 25, Set_ValueSection
                        // fills alTempValue with a lower and an upper value that are added
                        // separately. At 12 or below alTempValue stays zero, so only generals add
                        // power, and the totals are shown as ??? anyway.
                        if(m_pInfo.byScoutLV > 25)
                        {
                            alArmyCnt[0] = alArmyCnt[1] += m_pDetail.m_aArmy[nArmyIdx].m_lCnt;
                            alTempValue[0] = alTempValue[1] = m_pDetail.m_aArmy[nArmyIdx].m_lCnt;
                        }
                        else if(m_pInfo.byScoutLV > 12)
                        {
                            m_pMula.Set_ValueSection(alTempValue, m_pDetail.m_aArmy[nArmyIdx].m_lCnt);
                            
                            alArmyCnt[0] += alTempValue[0];
                            alArmyCnt[1] += alTempValue[1];
                        }
                        // Power is added from alTempValue, which holds this slot's own count
                        // range. For example, shPower 20 with a count of 150 adds 20*150/10 = 300.
                        alArmyPower[0] += m_pDetail.m_aArmy[nArmyIdx].m_pTArmy.shPower * alTempValue[0] / 10;
                        alArmyPower[1] += m_pDetail.m_aArmy[nArmyIdx].m_pTArmy.shPower * alTempValue[1] / 10;
                    }

                    // Each general with a positive index adds its CP, and the same power to both
                    // bounds.
                    if(m_pDetail.m_apGen != null && m_pDetail.m_apGen[nArmyIdx].m_shIdx > 0)
                    {
                        Post_Scout_Gen pGen = m_pDetail.m_apGen[nArmyIdx];
                        nCP +=  pGen.m_pTGen.shCP;
                        alArmyPower[0] += pGen.Get_Power();
                        alArmyPower[1] += pGen.Get_Power(); 
                    }

                    nArmyIdx ++; 
                }
                #endregion
            }
            else
            {
                #region 부대편성 보여주기
                // Without army details every slot is greyed out and disabled.
                for(int i=0; i<(int)EPos.MAX; ++i)
                {
                    Image   pTroopImg = m_sUI.sCorps.asTroop[i].btnSelect.GetComponent<Image>();
                    
                    m_sUI.sCorps.asTroop[i].btnSelect.enabled = false;
                    pTroopImg.sprite = m_aspTroopBg[0];
                    pTroopImg.material = m_pRes.m_matGray;
                    m_sUI.sCorps.asTroop[i].imgArmyIcon.gameObject.SetActive(false);
                }
                #endregion
            }

            // CP
            if(m_pInfo.byScoutLV < 17)
            {
                m_sUI.sCorps.txtCP.text  = "??? / ???";
            }
            else
            {
                m_sUI.sCorps.txtCP.text  = new StringBuilder().AppendFormat("{0} / {1}", nCP, pFormation.Get_MaxCP(m_pDetail.m_nUserLV)).ToString();
            }
            
            m_sUI.sCorps.txtFormation.text = pFormation.strName;
            
            // Totals appear from level 13. Equal bounds print one number; otherwise the text reads
            // low~high, for example 120~150.
            if(m_pInfo.byScoutLV < 13)
            {
                // 병력
                m_sUI.sCorps.ptxtCnt.text   = "???";
                // 전투력
                m_sUI.sCorps.ptxtPower.text   = "???";
            }
            else
            {
                // 병력
                if(alArmyCnt[0] == alArmyCnt[1])
                {
                    m_sUI.sCorps.ptxtCnt.text   = new StringBuilder().AppendFormat("{0}", m_pUtil.CommaValue(alArmyCnt[0])).ToString();
                    // 전투력
                    m_sUI.sCorps.ptxtPower.text   = new StringBuilder().AppendFormat("{0}", m_pUtil.CommaValue(alArmyPower[0])).ToString();
                }
                else
                {
                    m_sUI.sCorps.ptxtCnt.text   = new StringBuilder().AppendFormat("{0}~{1}", m_pUtil.CommaValue(alArmyCnt[0]), m_pUtil.CommaValue(alArmyCnt[1])).ToString();
                    // 전투력
                    m_sUI.sCorps.ptxtPower.text   = new StringBuilder().AppendFormat("{0}~{1}", m_pUtil.CommaValue(alArmyPower[0]), m_pUtil.CommaValue(alArmyPower[1])).ToString();
                }
            }

            Set_TimeUI();

            // 선택된 부대
            m_sUI.sTroop.txtLabel.text = m_pStr.Get_InterMsg(351);

            // 연구정보
            m_sUI.txtStudyLabel.text = m_pStr.Get_InterMsg(151) + " " + m_pStr.Get_InterMsg(748);
        }



        void Update()
        {
            Set_TimeUI();
        }



        /// <summary>
        /// Called from Set_UI and on every frame by Update.
        /// </summary>
        private void Set_TimeUI()
        {
            if(m_pInfo.byScoutLV < 14)
            {
                m_sUI.sUser.sTime.txtValue.text = "???";
                m_sUI.sUser.sTime.psliTime.value = 1;
            }
            else
            {
                // Remaining time until the end time. The slider value comes from the start time's
                // Get_Time, measured against the maximum set in Set_UI.
                int nEndTime = (int)m_pData.m_pData.m_pETime.Get_Time(true);
                m_sUI.sUser.sTime.txtValue.text = m_pStr.Get_Time(EDateStrLv.BAR,(long)nEndTime);
                m_sUI.sUser.sTime.psliTime.value = (int)m_pData.m_pData.m_pSTime.Get_Time();
            
                // When the countdown reaches zero, the alarm entry is reloaded once. On success
                // the screen stays; on any error it goes back to the previous interface state.
                if(nEndTime <= 0)
                {
                    if(m_bDataReLoad == false)
                    {
                        m_bDataReLoad = true;
                        m_pUser.m_pAlarm.AlarmList_Data(m_pInfo.nIdx, (nCode) =>
				        {
				            if(nCode == (int)ENetError.NONE)
                            {
                                return ;
                            }

                            m_pInter.Back_StateChange();
				        });
                    }
                }
                
            }
        }




        /// <summary>
        /// Toggles a slot: -1, a slot with no attack type, or the slot already selected all clear
        /// the selection. Every troop slot first gets the normal background and no material, then
        /// Set_SelectUI highlights the new pick. Below scout level 13 a new pick is refused with
        /// center message 70.
        /// </summary>
        public void Select_Troop(int nPos)
        {
            TFormationData pFormation = m_pTool.m_apFormation[m_pData.m_pData.m_nFormation];
            if(nPos > -1 && pFormation.aeAtkType[nPos] == EAtkType.NONE)
            {
                nPos = -1;
            }

            for(int i=0; i<(int)EPos.MAX; ++i)
            {
                if(pFormation.aeAtkType[i] == EAtkType.NONE)
                    continue;
                
                Image pTroopImg = m_sUI.sCorps.asTroop[i].btnSelect.GetComponent<Image>();
                pTroopImg.sprite = m_aspTroopBg[0];
                pTroopImg.material = null;
            }

            if(nPos == -1 || m_nSelectTroop == nPos)
            {
                m_nSelectTroop = -1;
                Set_SelectUI();

                return ;
            }

            if(m_pInfo.byScoutLV < 13)
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(70));
                return ;
            }


            m_nSelectTroop = nPos;
            Set_SelectUI();
        }



        private void Set_SelectUI()
        {
            if(m_nSelectTroop == -1)
            {
                m_sUI.sTroop.objNone.SetActive(true);
                m_sUI.sTroop.pGen.gameObject.SetActive(false);
                m_sUI.sTroop.imgIcon.gameObject.SetActive(false);
                return ;
            }

            m_sUI.sCorps.asTroop[m_nSelectTroop].btnSelect.GetComponent<Image>().sprite = m_aspTroopBg[1];

            //임시 배열의 번호
            int nIndex = 0;


            // nIndex becomes the number of troop slots before the selected one, matching the
            // packed order used in Set_UI. For example, selecting slot 2 in a NONE, ATK, ATK
            // formation gives nIndex 1.
            TFormationData pFormation = m_pTool.m_apFormation[m_pData.m_pData.m_nFormation];
            for(int i=0; i<(int)EPos.MAX; ++i)
            {
                // 임시 배열일때 
                if(pFormation.aeAtkType[i] == EAtkType.NONE)
                continue;

                // 선택된 부대일때 
                if(m_nSelectTroop == i)
                break;

                nIndex ++;
            }

            // The general card needs a scout level above 17 and general data. A general level of 0
            // or an army type of NONE shows the empty panel instead.
            if((m_pInfo.byScoutLV > 17 || 
                m_pInfo.eState == EAlarmGroupState.RALLY_ATK && m_pInfo.byScoutLV > 27) && 
                m_pDetail.m_apGen != null)
            {
                if(m_pDetail.m_apGen[nIndex].m_shLV == 0 || m_pData.m_pData.m_aeArmyType[nIndex] == EArmyType.NONE)
                {
                    m_sUI.sTroop.objNone.SetActive(true);
                    m_sUI.sTroop.pGen.gameObject.SetActive(false);
                }
                else
                {
                    Post_Scout_Gen pGen = m_pDetail.m_apGen[nIndex];
                    m_sUI.sTroop.objNone.SetActive(false);
                    m_sUI.sTroop.pGen.gameObject.SetActive(true);
                    m_sUI.sTroop.pGen.Set_GanData(pGen.m_shIdx, pGen.m_shLV, pGen.m_byUpCnt,false,null,m_pInfo.byScoutLV,true);
                }
            }
            else
            {
                m_sUI.sTroop.objNone.SetActive(true);
                m_sUI.sTroop.pGen.gameObject.SetActive(false);
            }


            // The army icon appears from level 13. The count is exact above level 24, a low~high
            // range from 13 to 24, and ??? otherwise.
            m_sUI.sTroop.imgIcon.gameObject.SetActive(m_pInfo.byScoutLV > 12);
            m_sUI.sTroop.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, (int)EIcon_Army.IT_MN_LIZARD + (int)m_pData.m_pData.m_aeArmyType[nIndex]);
            m_sUI.sTroop.imgIcon.SetNativeSize();

            long[] alArmyCnt = new long[2];
            if(m_pInfo.byScoutLV > 24)
            {
                m_sUI.sTroop.txtArmyCnt.text  = m_pUtil.CommaValue(m_pDetail.m_aArmy[nIndex].m_lCnt);
            }
            else if(m_pInfo.byScoutLV > 12)
            {
                m_pMula.Set_ValueSection(alArmyCnt, m_pDetail.m_aArmy[nIndex].m_lCnt);

                m_sUI.sTroop.txtArmyCnt.text = new StringBuilder().AppendFormat("{0}~{1}", m_pUtil.CommaValue(alArmyCnt[0]), m_pUtil.CommaValue(alArmyCnt[1])).ToString();
            }
            else
            {
                m_sUI.sTroop.txtArmyCnt.text  = "???";
            }
        }



        /// <summary>
        /// Research details need scout level 20 and study data. Otherwise center message 70 is
        /// shown, as in Select_Troop.
        /// </summary>
        public void StudyInfo()
        {
            if(m_pInfo.byScoutLV < 20 || m_pDetail.m_anStudy == null)
            {
               m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(70));
               return ;
            }


            m_pMsg.Set_Msg(EMsgPopup.Msg_Alarm_StudyInfo, 0, new object[] { m_pDetail.m_anStudy });
        }
    }
