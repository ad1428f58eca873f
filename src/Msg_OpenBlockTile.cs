/*
 * Confirms opening more castle tiles in exchange for resources. Set_Active counts the open tiles
 * to get a grade. Set_UI shows the tile range and up to four resource costs, marking in red any
 * that the user lacks. Open rechecks every cost before calling CastleSizeUp and closing the popup.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using Protocol;

public class Msg_OpenBlockTile : Mgr, IMsgEvent {
	[System.Serializable]
	private struct SUI {
		public Text txtTitle;
		public Text txtMsg;
		public Post_Detail_Info_List_Item[] apItem;
	}
	
	[SerializeField]
	private SUI m_sUI;
	
	private int m_nGrade;
	private int m_nOpen;
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		m_nOpen = (int)aobjValue[0];
		
		m_nGrade = 0;
		// The grade is the number of true entries in m_abTileOpen; three open tiles give grade 3.
		for(int i=m_pUser.m_abTileOpen.Length-1; i>-1; i--) {
			m_nGrade += m_pUser.m_abTileOpen[i] ? 1 : 0;
		}
 
		Set_UI();

		gameObject.SetActive(true);
	}
	
	private void Set_UI() {
		m_sUI.txtTitle.text = m_pStr.Get_InterMsg(413);
		
		// Grade 1 gives 12 to 18, and grade 3 gives 24 to 30.
		int nFrom = 12 + (m_nGrade-1) * 6;
		int nTo = nFrom + 6;
		m_sUI.txtMsg.text = new StringBuilder().AppendFormat(m_pStr.Get_PopupMsg(57, null), nFrom, nTo).ToString();
		
		// The loop uses i both as an EResItem and as an index into m_alRes, so the enum order must
		// match m_alRes. A resource that costs 0 is hidden.
		for(int i=0; i<4; i++) {
			int nPrice = Get_Res((EResItem)i, m_nGrade);
			m_sUI.apItem[i].gameObject.SetActive(nPrice > 0);
			
			StringBuilder sBuilder = new StringBuilder();
			if(nPrice > m_pUser.m_alRes[i]) {
				sBuilder.AppendFormat("<color=#ff0000>{0}</color>", m_pUtil.CommaValue(nPrice));
			}else {
				sBuilder.Append(m_pUtil.CommaValue(nPrice));
			}
			
			m_sUI.apItem[i].Set_Data(m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos((EResItem)i)), m_pStr.Get_InterMsg(1+i), sBuilder.ToString());			
		}		
	}
	
	private int Get_Res(EResItem eRes, int nGrade) {
		switch(eRes) {
			case EResItem.FOOD:
			case EResItem.WOOD:
				// Cost is 3000 times the grade cubed: grade 2 costs 24000, grade 3 costs 81000.
				return 3000 * nGrade * nGrade * nGrade;
			case EResItem.STONE:
				// Stone costs 12000 at grade 3 and 62000 at grade 4.
				if(nGrade < 3) return 0;
				else return 12000 + 50000 * (nGrade-3);
			case EResItem.IRON:
				// Iron also subtracts 3 but starts at grade 5, so its first cost is 112000.
				if(nGrade < 5) return 0;
				else return 12000 + 50000 * (nGrade-3);
		}
		
		return 0;
	}
	
	public void Open() {
		for(int i=0; i<4; i++) {
			int nPrice = Get_Res((EResItem)i, m_nGrade);
			
			// The first resource the user lacks shows center message 58 and stops, so CastleSizeUp
			// is never called.
			if(nPrice > m_pUser.m_alRes[i]) {
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(58));
				return;
			}
		}
		
		// The popup closes right after this call, and the callback does nothing with the result
		// code.
		m_pUser.CastleSizeUp((sbyte)m_nOpen, delegate(int nCode) {
			
		});
		
		m_pMsg.NoBtn();
	}
}
