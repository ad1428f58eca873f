/*
 * Confirms buying a market general. The card is filled from slot 0, which must be a
 * Gen_MarketInfo. Message 83 is always used, whatever nMsgNo is.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Market_Buy_Gen : Mgr, IMsgEvent {
	[SerializeField]
	GenCard_Market m_pCard;
	
	[SerializeField]
	Text m_txtInfo;
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		m_pCard.Set_GanData((Gen_MarketInfo)aobjValue[0], null);
		m_txtInfo.text = m_pStr.Get_PopupMsg(83, aobjValue);

		gameObject.SetActive(true);
	}
	
	public void YesBtn() {
		m_pMsg.YesBtn();
	}
	
	public void NoBtn() {
		m_pMsg.NoBtn();
	}
}
