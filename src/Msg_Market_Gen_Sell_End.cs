/*
 * Shows a general's card with its sale price, a commission line and popup message 17. All three
 * are appended into one rich-text block.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Market_Gen_Sell_End : Mgr, IMsgEvent {
	[SerializeField]
	GenCard m_pCard;
	
	[SerializeField]
	CustomText m_ptxtInfo;

	public void Set_Active(int nMsgNo, object[] aobjValue) {
		Gen_MarketInfo pGen = (Gen_MarketInfo)aobjValue[0]; 
		m_pCard.Set_GanData(pGen.m_pGen, false, null);
		
		StringBuilder sBuilder = new StringBuilder();
		sBuilder.AppendFormat("</C> {0}\n", m_pUtil.CommaValue(pGen.m_nPrice));
		// The commission is 10 percent with integer division, so it rounds down. A price of 95
		// gives 9. Any price under 10 gives 0, and that 0 is displayed as 1.
		int nCommission = pGen.m_nPrice * 10 / 100;
		sBuilder.AppendFormat("<size=15>({0} : {1})</size>", m_pStr.Get_InterMsg(181), m_pUtil.CommaValue(0 == nCommission ? 1 : nCommission));
		sBuilder.Append(m_pStr.Get_PopupMsg(17, aobjValue));
		
		m_ptxtInfo.text = sBuilder.ToString();

		gameObject.SetActive(true);
	}
	
	public void YesBtn() {
		m_pMsg.YesBtn();
	}
	
	public void NoBtn() {
		m_pMsg.NoBtn();
	}
}
