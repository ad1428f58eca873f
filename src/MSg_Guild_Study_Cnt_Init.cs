/*
 * Fills a confirmation popup with the message for nMsgNo and puts a comma-formatted value from
 * entry 33 of m_pTool.m_alEtcValue on the button label. Yes and No presses go straight to the
 * shared popup manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Guild_Study_Cnt_Init : Mgr, IMsgEvent
{
    #region UI
    [SerializeField]
    private CustomText m_pTxtMsg;
    [SerializeField]
    private CustomText m_pTxtBtn;
    #endregion


    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);

        m_pTxtBtn.text = new System.Text.StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(m_pTool.m_alEtcValue[33])).ToString();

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
