/*
 * Confirms cancelling a market sale, showing the general's card and popup message 16.
 * OnSkillDownEvent shows the first skill of the user's own copy of that general as a one-line
 * tooltip at a fixed position.
 */
using UnityEngine;
using UnityEngine.UI;


public class Msg_Market_Sell_Cancel : Mgr, IMsgEvent {
	[SerializeField]
	GenCard_Market m_pCard;
	
	[SerializeField]
	Text m_txtInfo;
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		m_pCard.Set_GanData((Gen_MarketInfo)aobjValue[0], null);
		m_txtInfo.text = m_pStr.Get_PopupMsg(16, aobjValue);

		gameObject.SetActive(true);
	}
	
	public void YesBtn() {
		m_pMsg.YesBtn();
	}
	
	public void NoBtn() {
		m_pMsg.NoBtn();
	}

	public void OnSkillDownEvent()
	{
		General pGen = m_pUser.Search_Gen(m_pCard.m_pGen.m_pGen.m_lUID);
		// The UID lookup can fail when the user no longer holds that general; in that case no
		// tooltip is shown.
		if(null != pGen)
			m_pMsg.Set_OneLineInfo(pGen.Get_SkillInfo(0), new Vector3(200.0f, 200.0f, 0.0f));
	}
}
