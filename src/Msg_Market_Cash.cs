/*
 * Shows a market general before a cash purchase: its card, its price, the user's current cash
 * balance, popup message 15 and the general's skill name. Yes and No forward to the message
 * manager.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Market_Cash : Mgr, IMsgEvent {
	[System.Serializable]
	private struct SUI {
		public Text txtPriceLabel;
		public CustomText ptxtPriceValue;
		public Text txtNowLabel;
		public Text txtNowValue;
		public Text txtInfo;
		public Text txtSkill;
	}
	
	[SerializeField]
	GenCard m_pCard;
	
	[SerializeField]
	SUI m_sUI;
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		Gen_MarketInfo pGen = (Gen_MarketInfo)aobjValue[0]; 
		m_pCard.Set_GanData(pGen.m_pGen, false, null);
		
		// 가격 표시
		m_sUI.txtPriceLabel.text = m_pStr.Get_InterMsg(177);
		// The price is always drawn in red, whether or not the balance covers it.
		m_sUI.ptxtPriceValue.text = new StringBuilder().AppendFormat("<color=red>{0}</color>", m_pUtil.CommaValue(pGen.m_nPrice)).ToString();

		// 잔액 표시
		m_sUI.txtNowLabel.text = new StringBuilder().AppendFormat("{0} : ", m_pStr.Get_InterMsg(178)).ToString();
		// The balance comes from the CASH_PAG slot of m_alRes, not from Get_TotalCash.
		m_sUI.txtNowValue.text = m_pUtil.CommaValue(m_pUser.m_alRes[(int)EResPage.CASH_PAG]).ToString();
		
		// 메세지 표시
		m_sUI.txtInfo.text = m_pStr.Get_PopupMsg(15, aobjValue);
		
		// 스킬 표시
		if( null == m_pCard.m_pGen.m_pTSkill )
			m_sUI.txtSkill.text = "스킬 없음";
		else
			m_sUI.txtSkill.text = m_pCard.m_pGen.m_pTSkill.strName;
		
		
		gameObject.SetActive(true);
	}
	
	public void YesBtn() {
		m_pMsg.YesBtn();
	}
	
	public void NoBtn() {
		m_pMsg.NoBtn();
	}
}
