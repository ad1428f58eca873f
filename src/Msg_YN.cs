/*
 * Shows a yes/no popup. The message number and arguments are stored so Update can rebuild the text
 * every frame, which happens only for message 72.
 */
using UnityEngine;

public class Msg_YN : Mgr, IMsgEvent
{
  [SerializeField] private CustomText m_pTxtMsg;
  private int m_nMsgNo;
  private object[] m_aobjValue;

  public void Set_Active(int nMsgNo, object[] aobjValue)
  {
    m_nMsgNo = nMsgNo;
    m_aobjValue = aobjValue;

    m_pTxtMsg.text = m_pStr.Get_PopupMsg(m_nMsgNo, m_aobjValue);

    gameObject.SetActive(true);
  }

  private void Update()
  {
    switch (m_nMsgNo)
    {
      case 72:
        m_pTxtMsg.text = m_pStr.Get_PopupMsg(m_nMsgNo, m_aobjValue);
        break;
    }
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
