/*
 * Shows the player's own guild summary screen and sends its menu buttons to the guild sub-screens
 * through m_pInter.State_Change. Set_UI reads every shown value from m_pUser.m_pGuild, so
 * Set_Active, BackCall and UI_Reset all just redraw from that shared object. Set_Active also asks
 * for fresh guild info and redraws again when the reply arrives. Update runs every frame and keeps
 * the badge effects and counters on the menu buttons in step with the guild's war list, study
 * count, help count and sync counters.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild : Mgr, IInterEvent
{
    /// <summary>
    /// Title, notice and guild info widgets must all be assigned in the inspector, because Set_UI
    /// writes to each of them directly.
    /// </summary>
    [SerializeField] SUI m_sUI;
    [System.Serializable]
    struct SUI
    {
        public UITItle pTitle;
        public SNotice sNotice;
        public SInfo sInfo;
        /// <summary>
        /// Button captions: entry i gets interface message 222 + i, so a three-label array shows
        /// messages 222, 223 and 224.
        /// </summary>
        public Text[] atxtBtnLabel;
    }
    [System.Serializable]
    struct SNotice
    {
        public Text txtLabel;
        public Text txtNotice;
    }
    [System.Serializable]
    struct SInfo
    {
        public SGuildMark sMark;
        public Text txtName;
        public Image imgNation;
        public Text txtMasterLabel;
        public Text txtMasterName;
        public CustomText pMemberCnt;
        public CustomText pPower;
        public CustomText pSize;
    }
    [System.Serializable]
    struct SGuildMark
    {
        public Image imgBg;
        public Image imgMark;
        public RectTransform rtfEff;
    }
    /// <summary>
    /// Badge effect and counter for each menu button. Update reads only entries 0, 1, 2 and 6, so
    /// the array needs at least seven elements.
    /// </summary>
    [SerializeField] SMenuEff[] m_asMenuEff;
    [System.Serializable]
    struct SMenuEff
    {
        public GameObject objEff;
        public Count_Check pCnt;
    }
    public Transform[] atfTutoEff;

    public void Set_Active()
    {
        Set_UI();
        // The screen is drawn first from cached guild data, then redrawn when Check_GuildInfo
        // calls back. The callback redraws whatever nCode it receives.
        m_pUser.m_pGuild.Check_GuildInfo(0, true, delegate (int nCode)
        {
            Set_UI();
        });
        gameObject.SetActive(true);
    }

    public void BackCall()
    {
        // Returning from a sub-screen redraws from the cached guild data without sending a new
        // request.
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

    void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(88));
        m_sUI.sNotice.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(221)).ToString();
        m_sUI.sNotice.txtNotice.text = m_pUser.m_pGuild.m_strNotice;
        m_pRes.Set_ProFileImg(m_pUser.m_pGuild.m_lMark, true, m_sUI.sInfo.sMark.imgBg, m_sUI.sInfo.sMark.imgMark, m_sUI.sInfo.sMark.rtfEff);
        m_sUI.sInfo.txtName.text = new StringBuilder().AppendFormat("[ {0} ]\n{1}", m_pUser.m_pGuild.m_strTag, m_pUser.m_pGuild.m_strName).ToString();
        m_sUI.sInfo.imgNation.sprite = m_pRes.Get_Icon(EIcon.NATION, m_pUser.m_pGuild.m_nNation);
        m_sUI.sInfo.txtMasterLabel.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_GuildGradeName(EGuildMemberGrade.HEAD_MASTER), m_pUser.m_pGuild.Get_HeadMaster().m_strName).ToString();
        // The shown member count is capped at the maximum, so 52 members with a maximum of 50
        // shows as 50/50.
        int nCnt = m_pUser.m_pGuild.m_nMemberCnt;
        if (nCnt > m_pUser.m_pGuild.m_nMaxMemberCnt) { nCnt = m_pUser.m_pGuild.m_nMaxMemberCnt; }
        m_sUI.sInfo.pMemberCnt.text = new StringBuilder().AppendFormat("</POP> {0}/{1}", nCnt, m_pUser.m_pGuild.m_nMaxMemberCnt).ToString();
        m_sUI.sInfo.pPower.text = new StringBuilder().AppendFormat("</POW> {0}", m_pUtil.CommaValue(m_pUser.m_pGuild.m_lPower)).ToString();
        m_sUI.sInfo.pSize.text = new StringBuilder().AppendFormat("</AREA> {0}", m_pUtil.CommaValue(m_pUser.m_pGuild.m_nSize)).ToString();
        for (int i = m_sUI.atxtBtnLabel.Length - 1; i > -1; i--) { m_sUI.atxtBtnLabel[i].text = m_pStr.Get_InterMsg(222 + i); }
    }

    void Update()
    {
        // Each block toggles its effect object only when the state differs, then sets the counter
        // every frame. For example, two pending wars show the effect on button 0 with a count of
        // 2.
        bool isActive = m_pUser.m_pGuild.m_listWar.Count > 0;
        if (m_asMenuEff[0].objEff.activeSelf != isActive) { m_asMenuEff[0].objEff.SetActive(isActive); }
        m_asMenuEff[0].pCnt.Set_Value(m_pUser.m_pGuild.m_listWar.Count);

        isActive = m_pUser.m_pGuild.Get_StudyCnt(0) > 0;
        if (m_asMenuEff[1].objEff.activeSelf != isActive) { m_asMenuEff[1].objEff.SetActive(isActive); }
        m_asMenuEff[1].pCnt.Set_Value(m_pUser.m_pGuild.Get_StudyCnt(0));

        isActive = m_pUser.m_pGuild.m_nHelpListCnt > 0;
        if (m_asMenuEff[2].objEff.activeSelf != isActive) { m_asMenuEff[2].objEff.SetActive(isActive); }
        m_asMenuEff[2].pCnt.Set_Value(m_pUser.m_pGuild.m_nHelpListCnt);

        // Button 6 combines three sync counters. Its effect shows if any of war, skill or build is
        // above zero, and its count is their sum, so counters of 1, 0 and 2 show 3.
        isActive = m_pUser.m_pGuild.m_anSyncCnt[(int)EGuildSyncCnt.WAR] > 0 || m_pUser.m_pGuild.m_anSyncCnt[(int)EGuildSyncCnt.SKILL] > 0 || m_pUser.m_pGuild.m_anSyncCnt[(int)EGuildSyncCnt.BUILD] > 0;
        if (m_asMenuEff[6].objEff.activeSelf != isActive) { m_asMenuEff[6].objEff.SetActive(isActive); }
        m_asMenuEff[6].pCnt.Set_Value((m_pUser.m_pGuild.m_anSyncCnt[(int)EGuildSyncCnt.WAR] + m_pUser.m_pGuild.m_anSyncCnt[(int)EGuildSyncCnt.SKILL] + m_pUser.m_pGuild.m_anSyncCnt[(int)EGuildSyncCnt.BUILD]));
    }

    // 길드전 목록 보기
    public void ViewWarList()
    {
        m_pInter.State_Change(EInterState.Inter_Guild_War);
    }
    // 학습 목록
    public void ViewStudyList()
    {
        m_pInter.State_Change(EInterState.Inter_Guild_StudyList);
    }
    // 도움 요청 목록
    public void ViewHelpList()
    {
        m_pInter.State_Change(EInterState.Inter_Guild_Help);
    }
    // 길드 건물
    public void ViewBuildingList()
    {
        m_pInter.State_Change(EInterState.Inter_Guild_Build);
    }
    // 길드 동맹 대외 관계
    public void ViewState()
    {
        m_pInter.State_Change(EInterState.Inter_Guild_History);
    }
    // 길드원 목록
    public void ViewMemberList()
    {
        m_pInter.State_Change(EInterState.Inter_My_GuildMemberInfo);
        // The component is fetched after State_Change, relying on m_tfNowInter then pointing at
        // the member info screen, and it is given the player's own guild.
        m_pInter.m_tfNowInter.GetComponent<Inter_Guild_MemberInfo>().Set_Guild(m_pUser.m_pGuild);
    }
    // 길드 관리
    public void ViewManage()
    {
        m_pInter.State_Change(EInterState.Inter_Guild_Manage);
    }
    // 길드 상점
    public void ViewShop()
    {
        m_pInter.State_Change(EInterState.Inter_Guild_Shop);
    }
}
