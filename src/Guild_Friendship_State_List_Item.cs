/*
 * Shows one guild in the friendship state list with its mark, nation, tag, names, member count and
 * power. It also sets which of four action buttons is visible, based on the relationship grade.
 * Accepting a request goes through REQ_ALLIANCE_RELATIONSHIP_ACCEPT, and the other handlers remove
 * the relationship through Remove_FriendshipGuild in one of three modes. Each handler resets the
 * interface when its call reports success.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Guild_Friendship_State_List_Item : Mgr
{
    [Serializable]
    private struct SBtnUI
    {
        public GameObject objActive;
        public Text txtLabel;
    }
    [Serializable]
    private struct SUI
    {
        public Image imgMarkBG;
        public Image imgMark;
        public RectTransform rtfEff;
        public Image imgNation;

        public Text txtGuildTag;
        public Text txtGuildName;
        public Text txtGrade;

        public Text txtName;
        public CustomText ptxtPopulation;

        public CustomText ptxtPower;

        public SBtnUI[] asBtn;
    }
    [SerializeField] private SUI m_sUI;

    /// <summary>
    /// Set by Set_Data; its m_eFGrade drives Set_Btn and is changed locally by YESBtn.
    /// </summary>
    private Guild_Data m_pData;

    public Guild_Friendship_State_List_Item()
    {

    }

    public void Set_Data(Guild_Data pGuild)
    {
        m_pData = pGuild;

        Set_UI();
    }

    /// <summary>
    /// Calls Set_Btn last, so button visibility always matches the grade of the guild just stored.
    /// </summary>
    private void Set_UI()
    {
        // Mark
        m_pRes.Set_ProFileImg(m_pData.m_lMark, true, m_sUI.imgMarkBG, m_sUI.imgMark, m_sUI.rtfEff);

        // Nation
        m_sUI.imgNation.sprite = m_pRes.Get_Icon(EIcon.NATION, m_pData.m_nNation);
        m_sUI.imgNation.SetNativeSize();

        // Tag
        m_sUI.txtGuildTag.text = new StringBuilder()
            .AppendFormat("[{0}]", m_pData.m_strTag).ToString();

        // Guild Name
        m_sUI.txtGuildName.text = m_pData.m_strName;
        // Grade
        m_sUI.txtGrade.text = m_pStr.Get_GuildGradeName(EGuildMemberGrade.HEAD_MASTER);
        // Guild Master Name
        m_sUI.txtName.text = m_pData.m_strHMName;
        // Population
        m_sUI.ptxtPopulation.text = new StringBuilder()
            .AppendFormat("<size=20></POP></size> {0}/{1}", m_pData.m_nMemberCnt, m_pData.m_nMaxMemberCnt).ToString();
        // Power
        m_sUI.ptxtPower.text = new StringBuilder()
            .AppendFormat("<size=20></POW></size> {0}", m_pUtil.CommaValue(m_pData.m_lPower)).ToString();

        Set_Btn();
    }

    /// <summary>
    /// asBtn needs at least four entries. Labels 275 to 278 are set every time. Visibility follows
    /// the grade: ALLIANCE_REQ shows only button 0, ALLIANCE_RES shows buttons 1 and 2, and every
    /// other grade shows only button 3.
    /// </summary>
    private void Set_Btn()
    {
        m_sUI.asBtn[0].txtLabel.text = m_pStr.Get_InterMsg(275);
        m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(276);
        m_sUI.asBtn[2].txtLabel.text = m_pStr.Get_InterMsg(277);
        m_sUI.asBtn[3].txtLabel.text = m_pStr.Get_InterMsg(278);

        switch (m_pData.m_eFGrade)
        {
            case EFriendshipGrade.ALLIANCE_REQ:
                m_sUI.asBtn[0].objActive.SetActive(true);
                m_sUI.asBtn[1].objActive.SetActive(false);
                m_sUI.asBtn[2].objActive.SetActive(false);
                m_sUI.asBtn[3].objActive.SetActive(false);
                break;
            case EFriendshipGrade.ALLIANCE_RES:
                m_sUI.asBtn[0].objActive.SetActive(false);
                m_sUI.asBtn[1].objActive.SetActive(true);
                m_sUI.asBtn[2].objActive.SetActive(true);
                m_sUI.asBtn[3].objActive.SetActive(false);
                break;
            default:
                m_sUI.asBtn[0].objActive.SetActive(false);
                m_sUI.asBtn[1].objActive.SetActive(false);
                m_sUI.asBtn[2].objActive.SetActive(false);
                m_sUI.asBtn[3].objActive.SetActive(true);
                break;
        }
    }

    #region ##### Button Function #####

    public void DetailInfoBtn()
    {
        // A code of 0 opens the guild detail state and hands this guild to its
        // Inter_Guild_DetailInfo; any other code changes nothing.
        m_pData.Check_GuildInfo(0, true, (int nCode) =>
        {
            if (nCode == 0)
            {
                m_pInter.State_Change(EInterState.Inter_GuildDetailInfo, false);

                m_pInter.m_tfNowInter.GetComponent<Inter_Guild_DetailInfo>().Set_Guild(m_pData);
            }
        });
    }

    public void CancelBtn()
    {
        // Click Sound
        m_pSnd.PlayEffSound(1);

        // 0 : For Me Remove.
        // 1 : For Target Remove
        // 2 : For Refuse
        m_pUser.m_pGuild.Remove_FriendshipGuild(1, m_pData, (int nCode) =>
        {
            // Only a code of 0 resets the interface; otherwise the row stays as it is.
            if (nCode == 0)
                m_pInter.Reset_UI();
        });
    }

    public void YESBtn()
    {
        // Click Sound
        m_pSnd.PlayEffSound(1);

        // Sends only the other guild's index.
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_RELATIONSHIP_ACCEPT, true, new object[] { m_pData.m_nIdx }, (NetData data, ushort ushOutCode) =>
        {
            // A non-zero out code shows the generic error and leaves the grade unchanged.
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }

            // The grade is set to ALLIANCE before Add_FriendshipGuild, so both the stored entry
            // and message 94 use the accepted grade.
            m_pData.m_eFGrade = EFriendshipGrade.ALLIANCE;

            m_pUser.m_pGuild.Add_FriendshipGuild(m_pData);

            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(94), m_pStr.Get_FriendshipGradeName(m_pData.m_eFGrade)).ToString());
            m_pInter.Reset_UI();

        });
    }

    public void NOBtn()
    {
        // Click Sound
        m_pSnd.PlayEffSound(1);

        // 0 : For Me Remove.
        // 1 : For Target Remove
        // 2 : For Refuse
        m_pUser.m_pGuild.Remove_FriendshipGuild(2, m_pData, (int nCode) =>
        {
            // Refusal uses mode 2, with the same success-only refresh.
            if (nCode == 0)
                m_pInter.Reset_UI();
        });
    }

    public void ClearBtn()
    {
        // Click Sound
        m_pSnd.PlayEffSound(1);

        // 0 : For Me Remove.
        // 1 : For Target Remove
        // 2 : For Refuse
        m_pUser.m_pGuild.Remove_FriendshipGuild(0, m_pData, (int nCode) =>
        {
            // Same success-only refresh as CancelBtn and NOBtn; only the mode differs.
            if (nCode == 0)
                m_pInter.Reset_UI();
        });
    }
    #endregion ##### Button Function #####
}
