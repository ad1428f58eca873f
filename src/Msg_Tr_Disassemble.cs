/*
 * Confirmation popup that shows popup message 18 built from the caller's arguments and forwards
 * Yes and No to the message manager.
 */
using UnityEngine;

public class Msg_Tr_Disassemble : Mgr, IMsgEvent
{
    [SerializeField] private CustomText m_pTxtMsg;

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pTxtMsg.text = m_pStr.Get_PopupMsg(18, aobjValue);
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
