/*
 * Shows a general's card, or an empty state when there is none. aobjActive[0] is the empty view
 * and aobjActive[1] is the card, so the array needs at least two entries. Set_Gen passes cb to the
 * card, while the scout variant builds the card from index, level and upgrade count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Select_Gen_List_Item : Mgr {
	[SerializeField]
	private SUI m_sUI;

	[System.Serializable]
	private struct SUI {
		public GameObject[] aobjActive;
		public Text txtNoneLabel;
		public GenCard pCard;
	}

	public void Set_Gen(General pGen, OneParamDelegate cb = null) {
		if(pGen == null) {
			m_sUI.aobjActive[0].SetActive(true);
			m_sUI.aobjActive[1].SetActive(false);
			m_sUI.txtNoneLabel.text = m_pStr.Get_InterMsg(168);

		} else {
			m_sUI.aobjActive[0].SetActive(false);
			m_sUI.aobjActive[1].SetActive(true);
			m_sUI.pCard.Set_GanData(pGen, false, cb);
		}
	}

	public void Set_Gen_ScoutGen(Post_Scout_Gen pGen) {
		if(pGen == null) {
			m_sUI.aobjActive[0].SetActive(true);
			m_sUI.aobjActive[1].SetActive(false);
			m_sUI.txtNoneLabel.text = string.Empty;

		} else {
			m_sUI.aobjActive[0].SetActive(false);
			m_sUI.aobjActive[1].SetActive(true);
			m_sUI.pCard.Set_GanData(pGen.m_shIdx, pGen.m_shLV, pGen.m_byUpCnt, false, null, 28, true);
		}
	}
}
