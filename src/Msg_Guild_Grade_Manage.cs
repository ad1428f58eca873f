/*
 * Lets the user pick a new grade for a guild member. Set_Active reads the member from the first
 * value, fills in their name, current grade and power, and enables only grades below the user's
 * own. It then preselects the member's current grade. The choice is kept in the public m_eGrade,
 * where code outside this class can read it after YesBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Guild_Grade_Manage : Mgr, IMsgEvent
{
    #region UI
    [System.Serializable]
    private struct SCheckUI
    {
        public Text txtLabel;
        public Image imgBtnBG;
        public GameObject objCheck;
    }

    [System.Serializable]
    private struct SUI
    {
        public Text txtName;
        public Text txtGrade;
        public Text ptxtPower;
        public SCheckUI[] asGrade;
    }

    [SerializeField]
    private SUI m_sUI;
    #endregion


    private Default_User_Data m_pMember;
    [HideInInspector]
    public EGuildMemberGrade m_eGrade;

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pMember = (Default_User_Data)aobjValue[0];

        Set_UI();

        Select_GradeBtn((int)m_pMember.m_eGrade);

        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.txtGrade.text = new System.Text.StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(37), m_pStr.Get_GuildGradeName(m_pMember.m_eGrade)).ToString();
        m_sUI.txtName.text = m_pMember.m_strName;
        m_sUI.ptxtPower.text = new System.Text.StringBuilder().AppendFormat("</POW> {0}", m_pUtil.CommaValue(m_pMember.m_lPower)).ToString();

        // The four buttons map to grade values 1 to 4. A button is enabled only for a grade
        // strictly below the user's own: with a user grade value of 3, only grades 1 and 2 can be
        // chosen. Disabled buttons get a gray label and the gray material.
        for(int i = 0; i < 4; i++)
        {
            EGuildMemberGrade en = (EGuildMemberGrade)(i + 1);
            m_sUI.asGrade[i].txtLabel.text = m_pStr.Get_GuildGradeName(en);

            Button button = m_sUI.asGrade[i].imgBtnBG.GetComponent<Button>();
            button.enabled = en < m_pUser.m_pGuild.m_eGrade;

            m_sUI.asGrade[i].txtLabel.color = button.enabled ? Color.white : Color.gray;
            m_sUI.asGrade[i].imgBtnBG.material = button.enabled ? null : m_pRes.m_matGray;
        }
    }

    /// <summary>
    /// Ticks only the button matching m_eGrade. A grade outside 1 to 4 ticks none.
    /// </summary>
    private void Set_CheckUI()
    {
        for(int i = 0; i < 4; i++)
        {
            m_sUI.asGrade[i].objCheck.SetActive(m_eGrade == (EGuildMemberGrade)(i + 1));
        }
    }

    /// <summary>
    /// Takes an int so a UI button can pass the grade value directly; Set_Active passes the
    /// member's current grade the same way.
    /// </summary>
    public void Select_GradeBtn(int eGrade)
    {
        m_eGrade = (EGuildMemberGrade)eGrade;
        Set_CheckUI();
    }

    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
}
