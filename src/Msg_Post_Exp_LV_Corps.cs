/*
 * Shows a scouted corps in a popup: the owner's profile image, name and m_byBuildLV, the
 * formation's twelve slots with each troop's army icon, level and count, the summed count, and a
 * panel for the general of one chosen slot. Set_Active stores the corps from the first argument,
 * resets the selection to -1 and calls Set_UI, which fills the slots and ends by calling
 * Set_SelectPos. Set_SelectPos records the slot and calls Set_GenUI, which maps that slot back to
 * its troop and redraws the highlights and the general panel. Set_UI and Set_GenUI both read
 * m_pExpUser and the formation entry it selects.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Post_Exp_LV_Corps : Mgr, IMsgEvent
{
	/// <summary>
	/// Widgets of the general panel: a card, a name and three stat rows, all filled by Set_GenUI.
	/// </summary>
	[Serializable]
	private struct SGenInfo
	{
		public Select_Gen_List_Item pCard;

		public Text txtName;

		public Msg_Post_Exp_LV_Corps.SStat[] asStat;
	}

	[Serializable]
	private struct SStat
	{
		public Text txtName;

		public Text txtValue;
	}

	/// <summary>
	/// Widgets of one formation slot; SUI.asTroop needs twelve of these, one for each slot index
	/// the loops visit.
	/// </summary>
	[Serializable]
	private struct STroop
	{
		public Image imgBg;

		public Image imgSetArmy;

		public Text txtArmy;

		public Text txtCnt;
	}

	[Serializable]
	private struct SUI
	{
		public Image imgProfile;

		public Text txtName;

		public Text txtPos;

		public Text txtFormation;

		public Text txtTotalCnt;

		public Text txtTotalCntValue;

		public Msg_Post_Exp_LV_Corps.STroop[] asTroop;

		public Msg_Post_Exp_LV_Corps.SGenInfo sGen;

		/// <summary>
		/// Slot backgrounds; Set_GenUI uses index 1 for the selected filled slot and index 0 for
		/// every other slot.
		/// </summary>
		public Sprite[] aspTroopBg;
	}

	[SerializeField]
	private Msg_Post_Exp_LV_Corps.SUI m_sUI;

	private Post_Scout_Corps m_pExpUser;

	/// <summary>
	/// Selected slot index from 0 to 11, or -1 for none; it is a slot index, not an index into
	/// m_apTroop.
	/// </summary>
	private int m_nSelect;

	public void Set_Active(int nMsgNo, object[] aobjValue)
	{
		base.gameObject.SetActive(true);
		this.m_pExpUser = (Post_Scout_Corps)aobjValue[0];
		// Starting at -1 makes the general panel open empty with no slot highlighted.
		this.m_nSelect = -1;
		this.Set_UI();
	}

	private void Set_UI()
	{
		this.m_pRes.Set_ProFileImg(this.m_pExpUser.m_lProfileImg, false, this.m_sUI.imgProfile, null, null, null);
		this.m_sUI.txtName.text = this.m_pExpUser.m_strName;
		this.m_sUI.txtPos.text = new StringBuilder().AppendFormat("{0} : {1}", this.m_pStr.Get_InterMsg(38), this.m_pExpUser.m_byBuildLV).ToString();
		// The formation value indexes m_apFormation directly, and its aeAtkType marks which of the
		// twelve slots hold troops.
		TFormationData tFormationData = this.m_pTool.m_apFormation[(int)this.m_pExpUser.m_byFormation];
		this.m_sUI.txtFormation.text = tFormationData.strName;
		int nTroop = 0;
		long lTotalCnt = 0L;
		// m_apTroop holds only the filled (non-NONE) slots, in slot order, and nTroop walks through
		// it. The corps must therefore carry at least as many troops as the formation has filled
		// slots.
		for (int i = 0; i < 12; i++)
		{
			if (tFormationData.aeAtkType[i] == EAtkType.NONE)
			{
				// Empty slots are grayed, and their army icon, level text and count box are
				// hidden.
				this.m_sUI.asTroop[i].imgBg.sprite = this.m_sUI.aspTroopBg[0];
				this.m_sUI.asTroop[i].imgBg.material = this.m_pRes.m_matGray;
				this.m_sUI.asTroop[i].imgSetArmy.gameObject.SetActive(false);
				this.m_sUI.asTroop[i].txtArmy.text = string.Empty;
				this.m_sUI.asTroop[i].txtCnt.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				Post_Scout_Troop post_Scout_Troop = this.m_pExpUser.m_apTroop[nTroop];
				nTroop++;
				int nBg = 2 + ((int)tFormationData.aeAtkType[i] - 1) % 2;
				if (nBg >= 2)
				{
					nBg = 0;
				}
				this.m_sUI.asTroop[i].imgBg.sprite = this.m_sUI.aspTroopBg[nBg];
				this.m_sUI.asTroop[i].imgBg.material = null;
				// A filled slot whose troop has no army keeps its background but hides icon, level
				// and count, and adds nothing to the total.
				if (post_Scout_Troop.m_eArmy == EArmyType.NONE)
				{
					this.m_sUI.asTroop[i].imgSetArmy.gameObject.SetActive(false);
					this.m_sUI.asTroop[i].txtArmy.text = string.Empty;
					this.m_sUI.asTroop[i].txtCnt.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					this.m_sUI.asTroop[i].imgSetArmy.gameObject.SetActive(true);
					// Army icons sit at 29 plus the army value in the NORMAL icon set; the level
					// is shown as a Roman numeral.
					this.m_sUI.asTroop[i].imgSetArmy.sprite = this.m_pRes.Get_Icon(EIcon.NORMAL, 29 + (int)post_Scout_Troop.m_eArmy);
					this.m_sUI.asTroop[i].txtArmy.text = this.m_pUtil.Get_RomaNum((int)post_Scout_Troop.m_byLV);
					this.m_sUI.asTroop[i].txtCnt.transform.parent.gameObject.SetActive(true);
					this.m_sUI.asTroop[i].txtCnt.text = new StringBuilder().Append(this.m_pUtil.Get_NumUnit(post_Scout_Troop.m_lCnt)).ToString();
					lTotalCnt += post_Scout_Troop.m_lCnt;
				}
			}
		}
		this.m_sUI.txtTotalCnt.text = new StringBuilder().AppendFormat("{0} :", this.m_pStr.Get_InterMsg(0x13C)).ToString();
		this.m_sUI.txtTotalCntValue.text = this.m_pUtil.CommaValue(lTotalCnt);
		// Passing the current selection, which is -1 right after Set_Active, draws the empty
		// general panel.
		this.Set_SelectPos(this.m_nSelect);
	}

	/// <summary>
	/// Rebuilds the highlight and the general panel for m_nSelect; with -1 it skips the slot pass
	/// and shows an empty card with every stat as "-".
	/// </summary>
	private void Set_GenUI()
	{
		int nTroop = 0;
		Post_Scout_Troop post_Scout_Troop = null;
		if (this.m_nSelect > -1)
		{
			TFormationData tFormationData = this.m_pTool.m_apFormation[(int)this.m_pExpUser.m_byFormation];
			for (int i = 0; i < 12; i++)
			{
				if (tFormationData.aeAtkType[i] != EAtkType.NONE)
				{
					if (i == this.m_nSelect)
					{
						post_Scout_Troop = this.m_pExpUser.m_apTroop[nTroop];
						break;
					}
					nTroop++;
				}
			}
			for (int j = 0; j < 12; j++)
			{
				if (tFormationData.aeAtkType[j] == EAtkType.NONE)
				{
					this.m_sUI.asTroop[j].imgBg.sprite = this.m_sUI.aspTroopBg[0];
					this.m_sUI.asTroop[j].imgBg.material = this.m_pRes.m_matGray;
				}
				else
				{
					this.m_sUI.asTroop[j].imgBg.sprite = this.m_sUI.aspTroopBg[(this.m_nSelect != j) ? 0 : 1];
					this.m_sUI.asTroop[j].imgBg.material = null;
				}
			}
		}
		short[] ashStat;
		// No troop, or a troop whose general index is below 1, gets a blank card and zero stats; a
		// troop still shows its army name from InterMsg 0x12 plus the army value.
		if (post_Scout_Troop == null || post_Scout_Troop.m_pGen.m_shIdx < 1)
		{
			this.m_sUI.sGen.pCard.Set_Gen_ScoutGen(null);
			this.m_sUI.sGen.txtName.text = string.Empty;
			ashStat = new short[3];
			if (post_Scout_Troop != null)
			{
				this.m_sUI.sGen.txtName.text = this.m_pStr.Get_InterMsg((int)(0x12 + post_Scout_Troop.m_eArmy));
			}
		}
		else
		{
			this.m_sUI.sGen.pCard.Set_Gen_ScoutGen(post_Scout_Troop.m_pGen);
			this.m_sUI.sGen.txtName.text = post_Scout_Troop.m_pGen.m_pTGen.strName;
			ashStat = post_Scout_Troop.m_pGen.m_ashStat;
			int genYellowCnt = this.m_pMula.Get_GenYellowCnt(post_Scout_Troop.m_pGen.m_shIdx, post_Scout_Troop.m_pGen.m_shLV, post_Scout_Troop.m_pGen.m_byUpCnt);
			// Stars are drawn under the card's child 1, then its child 2, so the card prefab needs
			// that hierarchy.
			post_Scout_Troop.m_pGen.m_pTGen.Set_StarUI(this.m_sUI.sGen.pCard.transform.GetChild(1).GetChild(2), genYellowCnt, false);
		}
		// Three stats are read, so a general's m_ashStat must hold at least three entries; zero
		// values print as "-".
		for (int k = 0; k < 3; k++)
		{
			this.m_sUI.sGen.asStat[k].txtName.text = this.m_pStr.Get_InterMsg(0x17 + k);
			if (ashStat[k] == 0)
			{
				this.m_sUI.sGen.asStat[k].txtValue.text = "-";
			}
			else
			{
				this.m_sUI.sGen.asStat[k].txtValue.text = new StringBuilder().Append(ashStat[k]).ToString();
			}
		}
	}

	/// <summary>
	/// Public entry for choosing a slot; -1, or any value outside 0 to 11, leaves the general panel
	/// empty.
	/// </summary>
	public void Set_SelectPos(int nPos)
	{
		this.m_nSelect = nPos;
		this.Set_GenUI();
	}

	public void NoBtn()
	{
		this.m_pMsg.NoBtn();
	}
}
