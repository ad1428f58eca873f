/*
 * Shows a guild member's name, grade and power with three action buttons. The buttons are enabled
 * according to the user's and the member's grades. The pressed button's index is stored and the
 * whole popup is handed to the popup manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Guild_Member_Manage : Mgr, IMsgEvent
{
    #region UI

    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public Text txtName;
        public Text txtGrade;
        public Text ptxtPower;
        public Image[] aimgBtnBG;
        public Text[] atxtBtnLabel;
    }

    [SerializeField]
    private SUI m_sUI;
    #endregion


    Default_User_Data   m_pMember;
    /// <summary>
    /// Index of the pressed action button (0 to 2). Code outside this class reads it from the popup
    /// object passed to EtcObj.
    /// </summary>
    [HideInInspector]
    public int          m_nSelectPos;

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pMember = (Default_User_Data)aobjValue[0];

        Set_UI();

        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(244);
        m_sUI.txtGrade.text = new System.Text.StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(37), m_pStr.Get_GuildGradeName(m_pMember.m_eGrade)).ToString();
        m_sUI.txtName.text = m_pMember.m_strName;
        m_sUI.ptxtPower.text = new System.Text.StringBuilder().AppendFormat("</POW> {0}", m_pUtil.CommaValue(m_pMember.m_lPower)).ToString();

        // Button 0 is for the head master only. Button 1 needs a rank above SUB_MASTER. Button 2
        // needs a rank higher than the member's.
        m_sUI.aimgBtnBG[0].GetComponent<Button>().enabled = m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.HEAD_MASTER;
        m_sUI.aimgBtnBG[1].GetComponent<Button>().enabled = m_pUser.m_pGuild.m_eGrade > EGuildMemberGrade.SUB_MASTER;
        m_sUI.aimgBtnBG[2].GetComponent<Button>().enabled = m_pUser.m_pGuild.m_eGrade > m_pMember.m_eGrade;

        // Disabled buttons get the gray material. The labels use three consecutive string ids
        // starting at 245, one per button.
        for (int i = 0; i < 3; i++)
        {
            m_sUI.aimgBtnBG[i].material = (m_sUI.aimgBtnBG[i].GetComponent<Button>().enabled == true) ? null : m_pRes.m_matGray;
            m_sUI.atxtBtnLabel[i].text = m_pStr.Get_InterMsg(245 + i);
        }
    }

    /// <summary>
    /// Passes this popup rather than the index, so the receiver reads m_nSelectPos from it.
    /// </summary>
    public void Select_RelationshipBtn(int nPos)
    {
        m_nSelectPos = nPos;
        m_pMsg.EtcObj(this);
    }
}
