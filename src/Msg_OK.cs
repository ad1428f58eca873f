/*
 * Shows a popup message. OKBtn closes it through the message manager's No path, and YesBtn
 * forwards to the Yes path.
 */
using UnityEngine;

public class Msg_OK : Mgr, IMsgEvent {
	[SerializeField]
	CustomText m_pTxtMsg;
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);
		
		gameObject.SetActive(true);
	}
	
	public void OKBtn() { m_pMsg.NoBtn(); }
	
	public void YesBtn() { m_pMsg.YesBtn(); }
}
