/*
 * Shows an invitation popup. The name from the first value, which must be a string, is inserted
 * into the message format, and Yes and No go to the popup manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Invite : Mgr, IMsgEvent
{
    #region UI
    [SerializeField]
    private Text            m_txtTitle;
    [SerializeField]
    private Text            m_txtMsg;
    [SerializeField]
    private Text            m_txtBtnLabel;
    #endregion


    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_txtTitle.text = m_pStr.Get_InterMsg(446);

        string strName = (string)aobjValue[0];
        // The inviter's name fills the {0} placeholder of string 454.
        m_txtMsg.text = new System.Text.StringBuilder().AppendFormat(m_pStr.Get_InterMsg(454), strName).ToString();

        m_txtBtnLabel.text = m_pStr.Get_InterMsg(455);
        
        gameObject.SetActive(true);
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
