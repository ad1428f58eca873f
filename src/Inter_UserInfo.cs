/*
 * Fills the player's profile panel and rewrites a server-time line every frame from Update. The
 * panel holds the portrait and outline, name, guild tag and name, attack-castle grade, power,
 * level, main building level and one-line message. Buttons lead to other interface states,
 * external pages, popups or server requests. Most must first pass tutorial check OPTION step 1;
 * the option button uses step 2, while closing, message editing and the grade hint skip the check.
 * Accepted language, name or message changes are written into the user data, and language and name
 * changes redraw through UI_Reset.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text;

public class Inter_UserInfo : Mgr, IInterEvent
{
    //===============================================
    // Developer Functions
    //===============================================
    public void Set_Active()
    {
        // The option tutorial effect is set only here, from the tutorial flag, so BackCall leaves
        // it as OptionBtn last set it.
        m_sUI.objTutoEff_Option.SetActive(m_pUser.m_pTuto.m_bISTuto);
        Set_UI();
        gameObject.SetActive(true);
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
    //===============================================
    // Custom Structs
    //===============================================
    [System.Serializable]
    private struct SMenu
    {
        public Image imgIcon;
        public Text txtLabel;
    }

    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public Image imgProfileOutline;
        public Image imgProfile;
        public Text txtName;
        public Text txtGuldTag;
        public Text txtGuldName;
        public Image imgAtkCastleGrade;
        public Text txtAtkCastleGrade;
        public Text txtPower;
        public Text txtLv;
        public Text txtMainBuildingLV;
        public InputField pInput;
        public Text txtServerTime;
        public GameObject objTutoEff_Option;
    }
    //===============================================
    // Variables
    //===============================================
    [SerializeField]
    private SUI m_sUI;
    [SerializeField]
    private SMenu[] m_asMenu;
    private EIcon[] m_aeIcon = new EIcon[] { EIcon.SHOP_USERSKILL, EIcon.SHOP_USERSKILL,
                                             EIcon.SHOP_USERSKILL, EIcon.SHOP_USERSKILL, EIcon.NATION, EIcon.SHOP_USERSKILL, EIcon.SHOP_USERSKILL, EIcon.SHOP_USERSKILL, EIcon.SHOP_USERSKILL, EIcon.SHOP_USERSKILL, EIcon.SHOP_USERSKILL };
    /// <summary>
    /// Label numbers by menu index. Set_Menu reads one per entry of m_asMenu, so that array must
    /// have no more than these ten entries.
    /// </summary>
    private short[] m_ashLabelNo = new short[] { 210, 211, 414, 415, 401, 212, 213, 216, 417, 418 };

    //===============================================
    // UI Databinding
    //===============================================
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(209));

        m_pRes.Set_ProFileOutLineImg(m_sUI.imgProfileOutline, m_pUser.m_eAtkCastleUserGrade, false);
        m_pRes.Set_ProFileImg(m_pUser.m_lImgIdx, false, m_sUI.imgProfile);
        m_sUI.txtName.text = m_pUser.m_strName;
        // A NONE guild grade clears both guild texts. Otherwise the tag gets brackets only when it
        // is non-empty: tag ABC shows [ABC], and an empty tag shows nothing.
        if (m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE) {
            m_sUI.txtGuldTag.text = string.Empty;
            m_sUI.txtGuldName.text = string.Empty;
        }
        else {
            if (m_pUser.m_pGuild.m_strTag.Length > 0) {
                m_sUI.txtGuldTag.text = new StringBuilder().AppendFormat("[{0}]", m_pUser.m_pGuild.m_strTag).ToString();
            }
            else {
                m_sUI.txtGuldTag.text = string.Empty;
            }
            m_sUI.txtGuldName.text = new StringBuilder().AppendFormat("{0}", m_pUser.m_pGuild.m_strName).ToString();
        }

        // The grade image follows m_bAtkCastleApply alone. The grade name comes from
        // m_apAtkCastleGrade, indexed by the enum's integer value, and is left empty for NONE.
        m_sUI.imgAtkCastleGrade.gameObject.SetActive(m_pMgr.m_bAtkCastleApply);
        if(m_pUser.m_eAtkCastleUserGrade == EAtkCastleUserGrade.NONE) {
            m_sUI.txtAtkCastleGrade.text = string.Empty;
        }else {
            m_sUI.txtAtkCastleGrade.text = m_pTool.m_apAtkCastleGrade[(int)m_pUser.m_eAtkCastleUserGrade].strName;
        }
        // Stat lines follow the pattern label : value, with power comma-grouped by CommaValue.
        m_sUI.txtPower.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(27), m_pUtil.CommaValue(m_pUser.m_lPower)).ToString();
        m_sUI.txtLv.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(28), m_pUser.m_nLV).ToString();
        m_sUI.txtMainBuildingLV.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(38), m_pUser.Get_PossessBuildLV(1)).ToString();

        // Each refresh puts the stored message back into the field, discarding unsent edits, and
        // reapplies the 50-character limit and the placeholder text.
        m_sUI.pInput.text = m_pUser.m_strOneLineMsg;
        m_sUI.pInput.characterLimit = 50;
        m_sUI.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.ONELINEMSG);

        Set_Menu();
    }
    /// <summary>
    /// Sets only the first menu icon, then writes each menu label from m_ashLabelNo by the same
    /// index, walking from the last entry down.
    /// </summary>
    private void Set_Menu()
    {
        m_asMenu[0].imgIcon.sprite = m_pRes.Get_Icon(m_aeIcon[0], 352);

        for (int i = m_asMenu.Length - 1; i > -1; i--) {
            m_asMenu[i].txtLabel.text = m_pStr.Get_InterMsg(m_ashLabelNo[i]);
        }
    }

    /// <summary>
    /// Splits the synced current time into date and clock parts and writes them after the server
    /// number text. Hours, minutes and seconds are padded to two digits, so 7 becomes 07; year,
    /// month and day are not padded.
    /// </summary>
    private void Set_TimeUI()
    {
        long lTime = m_pUtil.GetCurTime_Sync();
        int nY, nM,nD, nHH, nMM, nSS;
        m_pUtil.GetToDay(lTime, out nY, out nM, out nD, out nHH, out nMM, out nSS);

        //서버시간
        string strServerNo = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(818), m_pUser.m_shServerNo).ToString();
        m_sUI.txtServerTime.text = new StringBuilder().AppendFormat("{0} {1} : {2}.{3}.{4} {5:d2}:{6:d2}:{7:d2}", strServerNo, m_pStr.Get_InterMsg(30), nY, nM, nD, nHH, nMM, nSS).ToString();
    }


    /// <summary>
    /// Runs every frame while the component is active, so the time line updates continuously.
    /// </summary>
    void Update()
    {
        Set_TimeUI();
    }
    //===============================================
    // Button Link
    //===============================================
    public void AccountBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }
        m_pInter.State_Change(EInterState.Inter_Account_Info, false);
    }
    public void PushOption()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        m_pInter.State_Change(EInterState.Inter_PushOption, false);
    }
    /// <summary>
    /// Opens the help address, which a successful reply in LanguageBtn replaces.
    /// </summary>
    public void GameInfoBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        // 게임 설명 HTML
        Application.OpenURL(UtilClass.CONFIG_HELP_URL);
    }

    public void GiftBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        m_pInter.State_Change(EInterState.Inter_Coupon, false);
    }

    public void LanguageBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        // 언어변경 버튼
        m_pMsg.Set_Msg(EMsgPopup.Msg_Select_Language, 0, null, (eBtn, objMsg) => {
            // Reads the popup's chosen language, converted from its nation number, and its chosen
            // nation. A request is sent only when either differs from the user's current values.
            var pMsg = ((GameObject)objMsg).GetComponent<Msg_Select_Language>();
            int nLanguage = m_pUtil.Get_Nation_NoToLanguageNo(pMsg.m_pSelectLanguage.m_nNation);
            int nNation = pMsg.m_pSelectNation.m_nNation;

            if (m_pUser.m_nLanguage != nLanguage || m_pUser.m_nNation != nNation) {
                object[] apParam = new object[] { nLanguage, nNation };
                m_pNet.PushCmd(EProtocol.REQ_CONFIG_LANGUAGE, true, apParam, (data, ushOutCode) => {
                    // On error the base error message is shown and no user setting changes.
                    if (ushOutCode != 0) {
                        m_pNet.Start_ErrorMsg_Base(null);
                        return;
                    }

                    // The reply's first string replaces the address GameInfoBtn opens; the nation
                    // is stored whether or not the language changed.
                    UtilClass.CONFIG_HELP_URL = data.m_pData.ReadInfoString();

                    m_pUser.m_nNation = nNation;

                    // 변경된 언어가 유저 언어와 다를 경우
                    if (m_pUser.m_nLanguage != nLanguage) {
                        // Guild chat translation is reset while m_nLanguage still holds the old
                        // value. Then the new language is stored and the tool data switched, after
                        // which UI_Reset redraws the labels.
                        m_pUser.InitGuildChatTrans();
                        m_pUser.m_nLanguage = nLanguage;
                        m_pTool.Language_Change();
                    }
                    UI_Reset();
                });
            }
        });
    }

    public void BlockUserBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        m_pInter.State_Change(EInterState.Inter_BlockUserList, false);
    }
    public void SearchUserBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return; 
        }
        m_pInter.State_Change(EInterState.Inter_SearchUser, false);
    }

    //===============================================
    // Custom Button Link 
    //===============================================
    public void OptionBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 2, true)) {
            return;
        }

        // 환경설정 버튼
        m_pInter.State_Change(EInterState.Inter_Option, false);
        // The option tutorial effect is turned off only during the tutorial, after the state
        // change.
        if (m_pUser.m_pTuto.m_bISTuto) {
            m_sUI.objTutoEff_Option.SetActive(false);
        }
    }
    /// <summary>
    /// Opens the translation page when its address is not null; otherwise it shows popup message 61
    /// as a center message.
    /// </summary>
    public void TranslateModifyBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        // 번역수정하기 버튼
        if (UtilClass.CONFIG_TRANS_URL != null) {
            Application.OpenURL(UtilClass.CONFIG_TRANS_URL);
        }
        else {
            m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg(61));
        }
    }
    public void InquiryBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        // 문의하기 버튼
        Application.OpenURL(UtilClass.CONFIG_QA_URL);
    }
    public void AgreeBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        // 약관 동의서 버튼
        m_pMsg.Set_Msg(EMsgPopup.Msg_Agree, 0, null, null);
    }
    /// <summary>
    /// Sends the field text only when it differs from the stored message. A failed reply restores
    /// the field from the stored message. A success stores the field's text as it reads when the
    /// reply arrives.
    /// </summary>
    public void OneLineMsgChange()
    {
        // 한줄멘트 변경.
        if (m_pUser.m_strOneLineMsg.Equals(m_sUI.pInput.text)) {
            return;
        }

        object[] aobjParam = new object[1] { m_sUI.pInput.text };
        m_pNet.PushCmd(EProtocol.REQ_USER_SIGNATURE, true, aobjParam, (data, ushOutCode) => {
            if (ushOutCode != 0) {
                m_pNet.Start_ErrorMsg_Base(null);
                m_sUI.pInput.text = m_pUser.m_strOneLineMsg;
                return;
            }
            // 성공코드
            m_pUser.m_strOneLineMsg = m_sUI.pInput.text;
        });
    }
    public void Name_Change()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        // Name_Change(0) does the renaming, and a result code of 0 redraws the panel.
        m_pUser.Name_Change(0, (nCode) => {
            if (nCode == 0) {
                UI_Reset();
            }
        });
    }
    public void ProfileImgChange()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true)) {
            return;
        }

        m_pInter.State_Change(EInterState.Inter_Change_ProfileImg, false);
    }

    /// <summary>
    /// Does nothing without a grade. Otherwise it places the grade description popup from the grade
    /// text's position offset by its rect: x = position.x - rect.x and y = position.y + rect.y + 3
    /// × height. For example, position (500, 300) with rect x -50, y -20 and height 40 gives (550,
    /// 400).
    /// </summary>
    public void OnGradeDownEvent()
    {
        if(m_pUser.m_eAtkCastleUserGrade == EAtkCastleUserGrade.NONE) {
            return;
        }

        float fX = m_sUI.txtAtkCastleGrade.rectTransform.position.x - m_sUI.txtAtkCastleGrade.rectTransform.rect.x;
        float fY = m_sUI.txtAtkCastleGrade.rectTransform.position.y + m_sUI.txtAtkCastleGrade.rectTransform.rect.y + (m_sUI.txtAtkCastleGrade.rectTransform.rect.height * 3);
        m_pMsg.Set_OneLineInfo(m_pTool.m_apAtkCastleGrade[(int)m_pUser.m_eAtkCastleUserGrade].strInfo, new Vector3(fX, fY, 0));
    }
}
