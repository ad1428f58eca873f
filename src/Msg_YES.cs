/*
 * Shows popup text for the given message number and arguments, with one confirm button.
 */
using UnityEngine;

public class Msg_YES : Mgr, IMsgEvent
{
  [SerializeField] private CustomText m_pTxtMsg;
  public void Set_Active(int nMsgNo, object[] aobjValue)
  {
    m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);

    gameObject.SetActive(true);
  }

  public void YesBtn()
  {
    m_pMsg.YesBtn();
  }
}
