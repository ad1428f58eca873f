/*
 * Shows one guild research entry, picked by kind and twin index, with its level, progress, current
 * and next effect values, and two donation buttons: one paid in resources and one in cash.
 * Set_Data resets the cached daily counts and calls Set_UI, which draws the entry and then calls
 * Set_BtnUI for the buttons. Give_ResBtn and Give_CashBtn check join age, the total guild research
 * level and the daily count before calling Give, and offer a paid count reset when none are left.
 * Set_Priority asks the server to make this entry the guild's priority.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Guild_Study_List_Item : Mgr
{
    #region Variable :: UI

    [SerializeField] private SUI m_sUI;

    [System.Serializable] private struct SUI
    {
        public Image  imgBG;
        public Image  imgIcon;
        public Text   txtExp;
        public Slider sliExp;
        public Text   txtName;
        public Text   txtInfo;
        public SValueUI sNowValue;
        public SValueUI sNextValue;
        public SBtnUI sResBtn;
        public SBtnUI sCashBtn;
        public GameObject objPriority;
        public GameObject objPrioritySet;
        public Text txtPrioritySet;
    }

    [System.Serializable] private struct SValueUI
    {
        public Text txtLabel;
        public Text txtValue;
    }

    [System.Serializable] private struct SBtnUI
    {
        public Button btnObj;
        public CustomText ptxtPrice;
        public Text   txtCnt;
        public CustomText ptxtGetPoint;
    }

    #endregion varialbe

    #region Variable :: Normal

    /// <summary>
    /// m_eKind and m_nTwins select the entry both in the guild's study array and in the study
    /// table; m_nLV holds the level read on the last Set_UI.
    /// </summary>
    private EStudyKind m_eKind;
    private int        m_nTwins;
    private int        m_nLV;

    private bool       m_isPrior;
    /// <summary>
    /// Daily donation counts seen on the last Set_BtnUI run. The value -1 never matches a real
    /// count, so the first run after Set_Data always redraws the buttons.
    /// </summary>
    private int        m_nResCnt;
    private int        m_nCashCnt;
    #endregion

    public void Set_Data(EStudyKind eKind, int nTwins, bool isPrior = false)
    {
        m_eKind    = eKind;
        m_nTwins   = nTwins;
        m_isPrior  = isPrior;
        m_nResCnt  = -1;
        m_nCashCnt = -1;
        Set_UI();
    }
    private void Set_UI()
    {
        // The guild array is offset by 4 from the kind value, so kind 4 reads row 0, while the
        // study table is indexed by the kind value itself.
        GuildStudyData    pData  = m_pUser.m_pGuild.m_apGuildStudy[(int)m_eKind - 4][m_nTwins];
        // Table row for the current level; in each twin's level array, the last index is the top
        // level.
        TStudyDataValue   pValue = m_pTool.m_apStudy[(int)m_eKind].m_apData[m_nTwins][pData.nLV];
        
        m_nLV = pData.nLV;

        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pValue.shIconNo);
        m_sUI.imgIcon.SetNativeSize();

        // Below the top level there is a next level to show and donations are allowed.
        if (pData.nLV < m_pTool.m_apStudy[(int)m_eKind].m_apData[m_nTwins].Length - 1)
        {
            // The bar fills with research experience toward the level's nTime, so 300 of 1,200
            // shows a quarter-full bar and the text "300 / 1,200".
            m_sUI.sliExp.maxValue = pValue.nTime;
            m_sUI.sResBtn.btnObj.enabled   = true;
            m_sUI.sResBtn.btnObj.GetComponent<Image>().material = null;
            m_sUI.sCashBtn.btnObj.enabled   = true;
            m_sUI.sCashBtn.btnObj.GetComponent<Image>().material = null;
            m_sUI.sliExp.minValue = 0f;
            m_sUI.sliExp.value    = pData.nExp;
            m_sUI.txtExp.text     = new StringBuilder().AppendFormat("{0} / {1}",
                                                                     m_pUtil.CommaValue(pData.nExp),
                                                                     m_pUtil.CommaValue(pValue.nTime)).ToString();

            TStudyDataValue pNextValue = m_pTool.m_apStudy[(int)m_eKind].m_apData[m_nTwins][pData.nLV + 1];
            m_sUI.sNextValue.txtLabel.text = m_pStr.Get_InterMsg(101);
            // A byValueFlag of 1 marks a value stored in tenths and shown as a percent, so nValue
            // 125 becomes "12.5%"; any other flag shows the raw number.
            if (pNextValue.byValueFlag == 1)
            {
                m_sUI.sNextValue.txtValue.text = new StringBuilder().AppendFormat("{0}%",
                                                                     m_pUtil.CommaValue((decimal)pNextValue.nValue * 0.1m, 1)).ToString();
            }
            else
            {
                m_sUI.sNextValue.txtValue.text = new StringBuilder().Append(pNextValue.nValue).ToString();
            }
        }
        else
        {
            // At the top level the experience text and the next value both show the same message,
            // and both buttons are disabled and grayed.
            m_sUI.txtExp.text              = m_pStr.Get_InterMsg(102);
            m_sUI.sNextValue.txtLabel.text = m_pStr.Get_InterMsg(101);
            m_sUI.sNextValue.txtValue.text = m_pStr.Get_InterMsg(102);

            m_sUI.sResBtn.btnObj.enabled   = false;
            m_sUI.sResBtn.btnObj.GetComponent<Image>().material = m_pRes.m_matGray;
            m_sUI.sCashBtn.btnObj.enabled   = false;
            m_sUI.sCashBtn.btnObj.GetComponent<Image>().material = m_pRes.m_matGray;
        }

        m_sUI.txtName.text             = new StringBuilder().AppendFormat("Lv.{0} {1}", pData.nLV, pValue.strName).ToString();
        m_sUI.txtInfo.text             = pValue.strInfo;

        m_sUI.sNowValue.txtLabel.text  = m_pStr.Get_InterMsg(155);
        if (pValue.byValueFlag == 1)
        {
            m_sUI.sNowValue.txtValue.text = new StringBuilder().AppendFormat("{0}%",
                                                                    m_pUtil.CommaValue((decimal)pValue.nValue * 0.1m, 1)).ToString();
        }
        else
        {
            m_sUI.sNowValue.txtValue.text = new StringBuilder().Append(pValue.nValue).ToString();
        }

        // Buttons are drawn after the level fields; the priority entry gets a green background and
        // all others white.
        Set_BtnUI();
        if (m_isPrior)
        {
            m_sUI.imgBG.color = new Color(100f / 255f, 1f, 0f);
        }
        else
        {
            m_sUI.imgBG.color = Color.white;
        }
    }
    private void Set_BtnUI()
    {
        // Daily donation counts for type 0 (resources) and type 1 (cash); a count below 1 means
        // that type has none left.
        int nResCnt  = m_pUser.m_pGuild.Get_StudyCnt(0);
        int nCashCnt = m_pUser.m_pGuild.Get_StudyCnt(1);
        // If neither count has changed since the last run, the whole button area, including the
        // priority objects, is left as it is.
        if (nResCnt == m_nResCnt && nCashCnt == m_nCashCnt)
            return;
        
        GuildStudyData pData   = m_pUser.m_pGuild.m_apGuildStudy[(int)m_eKind - 4][m_nTwins];

        // At the top level both buttons are hidden and the cached counts are not updated, so the
        // next call runs this check again.
        if (pData.nLV >= m_pTool.m_apStudy[(int)m_eKind].m_apData[m_nTwins].Length - 1)
        {
            m_sUI.sResBtn.btnObj.gameObject.SetActive(false);
            m_sUI.sCashBtn.btnObj.gameObject.SetActive(false);
            return;
        }

        // Prices and point rewards are read from the current level's table row, the same row the
        // Give buttons check.
        TStudyDataValue pNextValue = m_pTool.m_apStudy[(int)m_eKind].m_apData[m_nTwins][pData.nLV];
        m_nResCnt  = m_pUser.m_pGuild.Get_StudyCnt(0);
        m_nCashCnt = m_pUser.m_pGuild.Get_StudyCnt(1);
        m_sUI.sResBtn.btnObj.gameObject.SetActive(true);
        m_sUI.sCashBtn.btnObj.gameObject.SetActive(true);

        // The resource button shows only the first positive price among the four; if all four are
        // zero, its price text is left unchanged.
        if(pNextValue.alPrice[0] > 0)
            m_sUI.sResBtn.ptxtPrice.text = new StringBuilder().AppendFormat("</F> {0}", pNextValue.alPrice[0]).ToString();
        else if (pNextValue.alPrice[1] > 0)
            m_sUI.sResBtn.ptxtPrice.text = new StringBuilder().AppendFormat("</W> {0}", pNextValue.alPrice[1]).ToString();
        else if (pNextValue.alPrice[2] > 0)
            m_sUI.sResBtn.ptxtPrice.text = new StringBuilder().AppendFormat("</S> {0}", pNextValue.alPrice[2]).ToString();
        else if (pNextValue.alPrice[3] > 0)
            m_sUI.sResBtn.ptxtPrice.text = new StringBuilder().AppendFormat("</I> {0}", pNextValue.alPrice[3]).ToString();
        m_sUI.sResBtn.txtCnt.text           = new StringBuilder().AppendFormat("{0} / {1}", nResCnt, m_pTool.m_alEtcValue[(int)ETOOL_ETC.ALLIANCE_TECHNOLOGY_RES_DAY_COUNT]).ToString();
        // Red marks a type with no donations left, which is the same case where the Give buttons
        // open the reset popup.
        m_sUI.sResBtn.txtCnt.color          = nResCnt < 1 ? Color.red : Color.white;
        // The reward line uses entries 0 and 1 of abyPrecedeStudyLV for the resource button, and
        // entries 2 and 3 for the cash button.
        m_sUI.sResBtn.ptxtGetPoint.text     = new StringBuilder().AppendFormat("{0} </GGP> {1} </GP> {2}",
                                                                            m_pStr.Get_InterMsg(98),
                                                                            pNextValue.abyPrecedeStudyLV[0],
                                                                            pNextValue.abyPrecedeStudyLV[1]).ToString();
        m_sUI.sCashBtn.ptxtPrice.text       = new StringBuilder().AppendFormat("</AC> {0}", pNextValue.Get_Cash()).ToString();
        // The price turns red when the player's total cash is below the cash price, the same
        // comparison Give_CashBtn makes before donating.
        m_sUI.sCashBtn.ptxtPrice.color      = m_pUser.Get_TotalCash() < pNextValue.Get_Cash() ? Color.red : Color.white;
        m_sUI.sCashBtn.txtCnt.text          = new StringBuilder().AppendFormat("{0} / {1}", nCashCnt, m_pTool.m_alEtcValue[(int)ETOOL_ETC.ALLIANCE_TECHNOLOGY_COR_DAY_COUNT]).ToString();
        m_sUI.sCashBtn.txtCnt.color         = nCashCnt < 1 ? Color.red : Color.white;
        m_sUI.sCashBtn.ptxtGetPoint.text    = new StringBuilder().AppendFormat("{0} </GGP> {1} </GP> {2}",
                                                                            m_pStr.Get_InterMsg(98),
                                                                            pNextValue.abyPrecedeStudyLV[2],
                                                                            pNextValue.abyPrecedeStudyLV[3]).ToString();
        // Grade 3 and above may set priority, matching the check in Set_Priority, and the set
        // button stays hidden on the entry that already has priority.
        if ((int)m_pUser.m_pGuild.m_eGrade >= 3)
        {
            if (m_isPrior)
            {
                m_sUI.objPrioritySet.SetActive(false);
            }
            else
            {
                m_sUI.objPrioritySet.SetActive(true);
            }
        }
        else
        {
            m_sUI.objPrioritySet.SetActive(false);
        }

        if (m_isPrior)
        {
            m_sUI.objPriority.SetActive(true);
        }
        else
        {
            m_sUI.objPriority.SetActive(false);
        }

        m_sUI.txtPrioritySet.text = m_pStr.Get_InterMsg(817);
    }

    public void Give_ResBtn()
    {
        // Join time is compared in seconds: Get_Time(false)/1000 against the ALI_APPLY setting. Members
        // who joined too recently cannot donate.
        if (m_pUser.m_pGuild.m_pSJoinTime.Get_Time(false) / 1000 < m_pTool.m_alEtcValue[(int)ETOOL_ETC.ALI_APPLY])
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(27));
            return;
        }

        // Both requirement checks read the current-level row that Set_BtnUI displays.
        GuildStudyData  pData = m_pUser.m_pGuild.m_apGuildStudy[(int)m_eKind - 4][m_nTwins];
        TStudyDataValue pNextValue = m_pTool.m_apStudy[(int)m_eKind].m_apData[m_nTwins][pData.nLV];
        // The guild's total research level must reach ashPrecedeStudy[0]; the message is formatted
        // with that required level.
        if (m_pUser.m_pGuild.Get_TotalStudyLV() < pNextValue.ashPrecedeStudy[0])
        {
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(25), pNextValue.ashPrecedeStudy[0]).ToString());
            return;
        }

        // With no donations left, a popup tagged with type 0 offers a count reset. On YES, total
        // cash is checked against the ALLIANCE_TECHNOLOGY_REFRESH cost: if it falls short, a
        // second popup offers the cash item list; otherwise GiveCntInit resets the count and the
        // interface redraws.
        int nCnt = m_pUser.m_pGuild.Get_StudyCnt(0);
        if (nCnt < 1)
        {
            object[] objValue = new object[1];
            objValue[0]       = 0;
            m_pMsg.Set_Msg(EMsgPopup.Msg_Guild_Study_Cnt_Init, 32, objValue, (EMsgBtn eBtn, object objMsg) =>
            {
                if (eBtn == EMsgBtn.YES)
                {
                    if (m_pUser.Get_TotalCash() < m_pTool.m_alEtcValue[(int)ETOOL_ETC.ALLIANCE_TECHNOLOGY_REFRESH])
                    {
                        // This assignment replaces the captured array with a new one for the
                        // second popup's parameter.
                        objValue    = new object[1];
                        objValue[0] = m_pStr.Get_InterMsg(5);
                        m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, objValue, (EMsgBtn eBtn2, object objMsg2) =>
                        {
                            if (eBtn2 == EMsgBtn.YES)
                                m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                        });
                        return;
                    }

                    m_pUser.m_pGuild.GiveCntInit(0, (int nCode) => { m_pInter.Reset_UI(); });
                }
            });
            return;
        }

        m_pSnd.PlayEffSound(1);
        // Give with type 0 spends resources, and the callback redraws the interface whatever code
        // it receives.
        m_pUser.m_pGuild.Give(0, m_eKind, m_nTwins, (int nCode) => { m_pInter.Reset_UI(); });
    }
    /// <summary>
    /// Runs the same checks and reset flow as Give_ResBtn with type 1, plus a final check of total
    /// cash against the entry's cash price before Give.
    /// </summary>
    public void Give_CashBtn()
    {
        if (m_pUser.m_pGuild.m_pSJoinTime.Get_Time(false) / 1000 < m_pTool.m_alEtcValue[(int)ETOOL_ETC.ALI_APPLY])
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(27));
            return;
        }

        GuildStudyData  pData = m_pUser.m_pGuild.m_apGuildStudy[(int)m_eKind - 4][m_nTwins];
        TStudyDataValue pNextValue = m_pTool.m_apStudy[(int)m_eKind].m_apData[m_nTwins][pData.nLV];
        if (m_pUser.m_pGuild.Get_TotalStudyLV() < pNextValue.ashPrecedeStudy[0])
        {
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(25), pNextValue.ashPrecedeStudy[0]).ToString());
            return;
        }

        int nCnt = m_pUser.m_pGuild.Get_StudyCnt(1);
        if (nCnt < 1)
        {
            object[] objValue = new object[1];
            objValue[0] = 1;
            m_pMsg.Set_Msg(EMsgPopup.Msg_Guild_Study_Cnt_Init, 32, objValue, (EMsgBtn eBtn, object objMsg) =>
            {
                if (eBtn == EMsgBtn.YES)
                {
                    if (m_pUser.Get_TotalCash() < m_pTool.m_alEtcValue[(int)ETOOL_ETC.ALLIANCE_TECHNOLOGY_REFRESH])
                    {
                        objValue    = new object[1];
                        objValue[0] = m_pStr.Get_InterMsg(5);
                        m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, objValue, (EMsgBtn eBtn2, object objMsg2) =>
                        {
                            if (eBtn2 == EMsgBtn.YES)
                                m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                        });
                        return;
                    }

                    m_pUser.m_pGuild.GiveCntInit(1, (int nCode) => { m_pInter.Reset_UI(); });
                }
            });
            return;
        }

        Debug.Log(m_pTool.m_alEtcValue[(int)ETOOL_ETC.ALLIANCE_TECHNOLOGY_REFRESH]);
        // When cash is short of the price, this opens the popup offering the cash item list
        // instead of donating.
        if (m_pUser.Get_TotalCash() < pNextValue.Get_Cash())
        {
            object[] objValue    = new object[1];
            objValue[0] = m_pStr.Get_InterMsg(5);
            m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, objValue, (EMsgBtn eBtn2, object objMsg2) =>
            {
                if (eBtn2 == EMsgBtn.YES)
                    m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
            });
            return;
        }

        m_pSnd.PlayEffSound(1);
        m_pUser.m_pGuild.Give(1, m_eKind, m_nTwins, (int nCode) => { m_pInter.Reset_UI(); });
    }

    private void Update()
    {
    }

    /// <summary>
    /// Entries that already have priority, and guild grades below 3, return here with no popup.
    /// </summary>
    public void Set_Priority()
    {
        if (m_isPrior)
            return;

        if ((int)m_pUser.m_pGuild.m_eGrade < 3)
            return;

        GuildStudyData pData = m_pUser.m_pGuild.m_apGuildStudy[(int)m_eKind - 4][m_nTwins];
        TStudyDataValue pValue = m_pTool.m_apStudy[(int)m_eKind].m_apData[m_nTwins][pData.nLV];

        object[] objValue = new object[1];
        objValue[0] = pValue.strName;
        // Confirmation shows the entry's name, and only YES sends the request.
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 89, objValue, (EMsgBtn eBtn, object objMsg) =>
        {
            if (eBtn == EMsgBtn.YES)
            {
                object[] objNetValue = new object[2];
                objNetValue[0] = (int)m_eKind;
                objNetValue[1] = m_nTwins;
                // The request carries the kind as an int and the twin index. A nonzero out code
                // shows the base error message; success stores the new priority kind and twin on
                // the guild and has the open study list redraw through Set_UI(true).
                m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_TECHNOLOGY_PRIORITY_SET, true, objNetValue, (NetData data, ushort ushOutCode) =>
                {
                    if (ushOutCode != 0)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                    }
                    else
                    {
                        m_pUser.m_pGuild.m_ePriorityKind = m_eKind;
                        m_pUser.m_pGuild.m_nPriorityTwins = m_nTwins;
                        m_pInter.m_tfNowInter.GetComponent<Inter_Guild_StudyList>().Set_UI(true);
                    }
                });
            }
        });
    }
}
