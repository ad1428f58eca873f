/*
 * Shows a popup message built from nMsgNo and the arguments. It defines no button handlers of its
 * own.
 */
using UnityEngine;

public class Msg_NoClose : Mgr, IMsgEvent {
	[SerializeField]
	CustomText m_pTxtMsg;
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);

		gameObject.SetActive(true);
	}
}
