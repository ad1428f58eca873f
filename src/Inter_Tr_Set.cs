/// <summary>
/// Shows a general's card, name, skills and three base stats next to a scrollable list of the
/// user's treasures that are not in use, and lets the player preview, equip or release a treasure.
/// Set_GenData fills the list, restores the saved sort from PlayerPrefs, builds and positions the
/// rows, then selects the general's current treasure. Each row is handed Select_Tr as its callback,
/// which stores the selected UID that Set_UI, SettingBtn and the skill tooltip read back. m_pUsedTr
/// keeps the treasure equipped when the screen was built and decides whether the release button is
/// enabled.
/// </summary>
public class Inter_Tr_Set : Mgr, IInterEvent
{
	[System.Serializable] private struct SGenName
	{	public UnityEngine.UI.Text txtName;
		public UnityEngine.Transform tfStar;
	}
	[System.Serializable] private struct SGenStat
	{	public UnityEngine.UI.Text txtStatLabel;
		public UnityEngine.UI.Text txtStatValue;
		public UnityEngine.UI.Text txtAddStat;
		public GageColor pGage;
		public UnityEngine.UI.Image imgCompareMark;
	}
	[System.Serializable] private struct SSkill
	{	public UnityEngine.UI.Text txtLabel;
		public UnityEngine.UI.Text txtName;
	}									
	[System.Serializable] private struct SGenInfoUI
	{	public GenCard pCard;
		public SGenName sName;
		public SGenStat[] asStat;
		public SSkill[] asSkill;
		public TrList_Item pSelectTr;
	}	
	[System.Serializable] private struct STrListUI
	{	public UnityEngine.UI.ScrollRect pScroll;
		public UnityEngine.RectTransform rtfList;
		public UnityEngine.RectTransform rtfPrefab;
	}
	[System.Serializable] private struct SUI
	{	public UITItle pTitle;
		public SGenInfoUI sGen;
		public STrListUI sTr;
		public UnityEngine.Transform tfSortBtnList;
		public UnityEngine.UI.Button btnRelease;		
	}
	[UnityEngine.SerializeField] private SUI m_sUI;
	private General m_pGen;
	private System.Collections.Generic.List<Treasure> m_plistTr;
	private long m_lSelectTrUID;
	private ESortMode m_eSort;
	private int m_nOrder;
	/// <summary>
	/// Set_SortBtnUI indexes this array by sort button child index, so its order must match the
	/// buttons and it needs at least as many entries as there are buttons.
	/// </summary>
	private ESortMode[] m_aeSort = new ESortMode[] {ESortMode.STRENGTH, ESortMode.LEADERSHIP, ESortMode.INTELLECT};
	private Treasure m_pUsedTr;
	
	public void Set_Active() {
	}
	
	public void BackCall() 
	{	Set_UI();
		base.gameObject.SetActive(true);
	}
	
	public void UI_Reset() {
		Set_UI();
	}

	// 나가기.
	public void CloseBtn() {
		m_pInter.Back_StateChange();
	}
	
	private TGeneralData m_pTGen {
		get { return m_pGen.m_pTGen; }
	}
	
	public void Set_GenData(General pGen)
	{	// 받아온 데이터 저장해 두고,
		m_pGen = pGen;

		// Title 세팅
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(176));
		
		// ListSetting
		if (m_plistTr == null) {
			m_plistTr = new System.Collections.Generic.List<Treasure>();
		}
		// Cleared and refilled on every call, walking the user's list backwards and skipping
		// treasures whose IS_Use is true; Load_List then makes one prefab row per entry.
		m_plistTr.Clear();
		// 보물리스트 생성(보유하고있는 보물)
		for(int i=m_pUser.m_listTr.Count-1; i>-1; --i) 
		{	if (m_pUser.m_listTr[i].IS_Use()) continue;
			// 리스트업
			m_plistTr.Add(m_pUser.m_listTr[i]);
		}		
		Load_List();
		
		// SortBtn writes these same keys, so the last chosen sort survives restarts; the defaults
		// are order 0 and mode 2.
		m_nOrder = UnityEngine.PlayerPrefs.GetInt("TrListSort_Order", 0);
		m_eSort = (ESortMode)UnityEngine.PlayerPrefs.GetInt("TrListSort", 2);
		Set_List();

		// Gen Data Setting
		Set_GenUI();		
		// Runs after Set_List because Select_Tr walks the built rows to mark the selection; a null
		// result clears the selection to UID 0.
		Select_Tr(m_pUser.Search_Tr(m_pGen.m_lTrUID));
		
		base.gameObject.SetActive(true);
	}
	
	private void Set_GenUI()
	{	// 상세정보 표시		
		m_sUI.sGen.pCard.Set_GanData(m_pGen, false, null);
		
		Treasure pTr = m_pUser.Search_Tr(m_pGen.m_lTrUID);
		// Only refreshed here, so selecting another treasure does not change it until Set_GenData
		// runs again.
		m_pUsedTr = pTr;

		// Gen Name.
		m_sUI.sGen.sName.txtName.text = m_pGen.m_pTGen.strName;
		m_pGen.Set_StarUI(m_sUI.sGen.sName.tfStar, true);
	}
	
	private void Select_Tr(object objTr) {
		Treasure pTr = (Treasure)objTr;
		
		m_pSnd.PlayEffSound(1);
		m_sUI.sGen.pSelectTr.Set_Data(pTr, null);

		if (pTr == null) m_lSelectTrUID = 0;
		else m_lSelectTrUID = pTr.m_lUID;
		
		// STRENGTH maps to stat index 0, LEADERSHIP to 1, any other mode to 2; each row compares
		// that stat with the selected treasure's, using 0 when nothing is selected.
		int nSortType = (m_eSort == ESortMode.STRENGTH) ? 0 : (m_eSort == ESortMode.LEADERSHIP) ? 1 : 2;
		for(int i=m_sUI.sTr.rtfList.childCount-1; i>-1; --i) 
		{	TrList_Item pItem = m_sUI.sTr.rtfList.GetChild(i).GetComponent<TrList_Item>();
			// Expects every child of rtfList to carry a TrList_Item whose m_pTr is set.
			pItem.View_SelectMake(pItem.m_pTr.m_lUID == m_lSelectTrUID);
			pItem.StatCheck(nSortType, ((pTr != null) ? pTr.Get_Stat(nSortType, 0) : 0));
		}
		
		Set_UI();
	}
	
	private void Set_SortBtnUI() 
	{	for(int i=m_sUI.tfSortBtnList.childCount-1; i>-1; --i) 
		{	UnityEngine.UI.Image pImg = m_sUI.tfSortBtnList.GetChild(i).GetComponent<UnityEngine.UI.Image>();
			CustomText pTxt = m_sUI.tfSortBtnList.GetChild(i).GetChild(0).GetComponent<CustomText>();
			// The active button gets no material and its label plus the order text; the others are
			// grayed and show the label only.
			if (m_eSort == m_aeSort[i]) {
				pImg.material = null;
				pTxt.text = new System.Text.StringBuilder().AppendFormat("{0} {1}", m_pStr.Get_GenSortLabel(m_aeSort[i]), m_pStr.Get_OrderString(m_nOrder)).ToString();
			} else {
				pImg.material = m_pRes.m_matGray;
				pTxt.text = m_pStr.Get_GenSortLabel(m_aeSort[i]);
			}
		}
	}

	private void Set_UI() 
	{	Treasure pTr = m_pUser.Search_Tr(m_lSelectTrUID);
		// Skill
		m_sUI.sGen.asSkill[0].txtLabel.text = m_pStr.Get_InterMsg(138);
		m_sUI.sGen.asSkill[0].txtName.text = m_pGen.Get_SkillName(0);
		
		m_sUI.sGen.asSkill[1].txtLabel.text = m_pStr.Get_InterMsg(139);
		if (pTr == null || pTr.m_pTSkill == null) {
			m_sUI.sGen.asSkill[1].txtName.text = m_pStr.Get_InterMsg(136);
		} else {
			m_sUI.sGen.asSkill[1].txtName.text = pTr.m_pTSkill.strName;
		}
		
		for(int i=0; i<3; ++i) {
			m_sUI.sGen.asStat[i].txtStatLabel.text = m_pStr.Get_InterMsg(23+i);
			int nGen = m_pGen.Get_Stat(i);
			int nGenAdd = m_pGen.Get_AddStat(i);
			// Base value without bonuses: a stat of 80 with 15 added shows 65, and a treasure
			// giving 10 then shows "(+10)", a compare mark and a gauge at 75.
			int nGenOrg = nGen - nGenAdd;
			m_sUI.sGen.asStat[i].txtStatValue.text = new System.Text.StringBuilder().Append(nGenOrg).ToString();
			
			// 추가 스텟을 보이는 보물이면, 변경시 스텟 비교를 위해, 가능한 더해서 세팅.
			int nTr = (pTr == null) ? 0 : pTr.Get_Stat(i, 0);
			int nNewStat = nGenOrg + nTr;
			
			if (nTr == 0) {
				m_sUI.sGen.asStat[i].txtAddStat.gameObject.SetActive(false);
			} else {
				m_sUI.sGen.asStat[i].txtAddStat.gameObject.SetActive(true);
				m_sUI.sGen.asStat[i].txtAddStat.text = new System.Text.StringBuilder().AppendFormat("(+{0})", nTr).ToString();
			}
			
			// nNewStat differs from nGenOrg exactly when nTr is not 0; icon 22 is used when the
			// new stat is higher, 23 when lower.
			if (nGenOrg != nNewStat) {
				m_sUI.sGen.asStat[i].imgCompareMark.gameObject.SetActive(true);
				m_sUI.sGen.asStat[i].imgCompareMark.sprite = m_pRes.Get_Icon(EIcon.NORMAL, (nGenOrg > nNewStat) ? 23 : 22);
			} else {
				m_sUI.sGen.asStat[i].imgCompareMark.gameObject.SetActive(false);
			}
			
			m_sUI.sGen.asStat[i].pGage.Set_Gage(nNewStat, m_pRes.m_nGenGageMax);
		}
		
		// Depends only on the treasure equipped when the screen was built, not on the current
		// selection.
		if (m_pUsedTr == null) {
			m_sUI.btnRelease.enabled = false;
			m_sUI.btnRelease.GetComponent<UnityEngine.UI.Image>().material = m_pRes.m_matGray;
		} else {
			m_sUI.btnRelease.enabled = true;
			m_sUI.btnRelease.GetComponent<UnityEngine.UI.Image>().material = null;
		}
	}
	
	private void Load_List()
	{	// 로드, 필요한 갯수 
		m_pUtil.Load_Prefab_List(m_plistTr.Count, m_sUI.sTr.rtfList, m_sUI.sTr.rtfPrefab);
	}
	
	private void Set_List()
	{	// 생성된 리스트 정보 채우기.
		// Taken before sorting; ListSort reorders the list in place without changing its count.
		int nMax = m_plistTr.Count;

		// Sort List.
		TrListSort.ListSort(m_plistTr, m_eSort, m_nOrder);
		Set_SortBtnUI();
		
		// 세팅!
		UnityEngine.Vector3 vPos = m_pUtil.Set_List_Size(m_sUI.sTr.pScroll, m_sUI.sTr.rtfList, m_sUI.sTr.rtfPrefab, nMax, 10, 10, true, true);
		// First row's x offset: a 600 wide list and 200 wide prefab give -(400*0.5)+5 = -195; each
		// later row adds the step vPos.
		UnityEngine.Vector3 vPosChk	= new UnityEngine.Vector3(-((m_sUI.sTr.rtfList.sizeDelta.x - m_sUI.sTr.rtfPrefab.sizeDelta.x) * 0.5f) + 5, 0, 0);
		for(int i=0; i<nMax; ++i) 
		{	UnityEngine.RectTransform rtfItem = m_sUI.sTr.rtfList.GetChild(i).GetComponent<UnityEngine.RectTransform>();
			// Child i exists because Load_List created one row per list entry.
			rtfItem.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rtfItem.anchoredPosition = vPosChk;
			rtfItem.localScale = UnityEngine.Vector3.one;
			
			rtfItem.GetComponent<TrList_Item>().Set_Data(m_plistTr[i], Select_Tr);
			
			vPosChk += vPos;
		}
	}
	
	public void OnSkillDownEvent(int nPos)
	{	// 상세정보 세팅.
		// Tooltip anchor is the top left of the skill name rect in world space: position plus the
		// rect's local x, and y plus height for the top.
		float fPosX = m_sUI.sGen.asSkill[nPos].txtName.rectTransform.position.x + m_sUI.sGen.asSkill[nPos].txtName.rectTransform.rect.x;
		float fPosY = m_sUI.sGen.asSkill[nPos].txtName.rectTransform.position.y + m_sUI.sGen.asSkill[nPos].txtName.rectTransform.rect.y + m_sUI.sGen.asSkill[nPos].txtName.rectTransform.rect.height;
		
		// Slot 1 is the treasure's skill and shows nothing when none is selected or it has no
		// skill; other slots use the general's own skills.
		if(nPos == 1) {
			Treasure pTr = m_pUser.Search_Tr(m_lSelectTrUID);
			if (pTr != null && pTr.m_pTSkill != null) {
				m_pMsg.Set_OneLineInfo(pTr.m_pTSkill.Get_Info(pTr.m_nLV), new UnityEngine.Vector3(fPosX, fPosY, 0));
			}
			
			return;
		}
		
		m_pMsg.Set_OneLineInfo(m_pGen.Get_SkillInfo(nPos), new UnityEngine.Vector3(fPosX, fPosY, 0));
	}
	
	public void SortBtn(int nPos) 
	{	if ((int)m_eSort == nPos) m_nOrder = 1 - m_nOrder;
		
		m_pSnd.PlayEffSound(1);
		
		UnityEngine.PlayerPrefs.SetInt("TrListSort_Order", m_nOrder);
		m_eSort = (ESortMode)nPos;
		UnityEngine.PlayerPrefs.SetInt("TrListSort", nPos);
		
		Set_List();

		// Rows were refilled in a new order, so the selection marks and stat checks are applied
		// again.
		Select_Tr(m_pUser.Search_Tr(m_lSelectTrUID));
	}
	
	public void SettingBtn() {
		// Only on code 0 are the local links updated: the old treasure's general UID is cleared,
		// the new one points at this general, then the screen closes.
		m_pGen.Set_Tr(m_lSelectTrUID, (int nCode) => {
			if (nCode == 0) {
				if (m_pUsedTr != null) {
					m_pUsedTr.m_lGenUID = 0;
				}
				Treasure pSelTr = m_pUser.Search_Tr(m_lSelectTrUID);
				if (pSelTr != null) pSelTr.m_lGenUID = m_pGen.m_lUID;
				
				CloseBtn();
			}
		});
	}
	
	public void ReleaseBtn() {
		// Returns without doing anything when the tutorial check fails.
		if (m_pUser.m_pTuto.Click_Check(ETuto_Check.TR_LVUP, 1, true) == false) return;
		
		// 보내기전에 상관된거 해제해 버리고 보여주기.
		Treasure pUsedTr = m_pUsedTr;
		General pUsedGen = m_pUser.Search_Gen(pUsedTr.m_lGenUID);
		long lGenUID = pUsedTr.m_lGenUID;
		
		// Both links are cleared locally before the request is sent; on a nonzero code only the
		// error message is shown.
		pUsedGen.m_lTrUID = 0;
		pUsedTr.m_lGenUID = 0;

		// The request carries the general's UID and 0 as the treasure UID.
		m_pNet.PushCmd(EProtocol.REQ_GEN_EQUIP, true, new object[] { lGenUID, 0L }, (NetData data, ushort ushOutCode) => {
			if (ushOutCode != 0)
			{	m_pNet.Start_ErrorMsg_Base(null);
				return;
			}
			
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(103));
			
			// 재설정...
			Set_GenData(m_pGen);
		});
	}
}
