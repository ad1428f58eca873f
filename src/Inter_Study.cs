/*
 * Shows a study's requirement rows and a study tree node, and checks the requirements before a
 * study is started or finished at once. Study_List_Item is one node: it reads the player's level
 * for its kind and twin index, draws the icon and the unlock lines, and on Select opens the
 * Msg_Study_Info popup. Study_Info_Limit_List_Item is one requirement row in that popup, such as a
 * building upgrade, a running study, a prerequisite study, a building level or a resource price. A
 * row's button hands the row back through m_pMsg.EtcObj, and the node's popup callback uses it to
 * pick a follow-up action. Start_Study_Build, InstantlyComplete and Start_Study_User repeat the
 * same level, building and prerequisite checks, and each calls Select again to reopen the popup
 * when a check fails.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Study_Info_Limit_List_Item : Mgr {
	[SerializeField]
	private SUI m_sUI;

	/// <summary>
	/// Resource shortfall (price minus held amount), set only by the PRICE case. It is zero or
	/// negative when enough is held, and it is passed on to the item list when the row's button is
	/// used.
	/// </summary>
	public long m_lNeedValue;
	public Build_Info m_pBuild {
		get { return m_pInfo.m_pBuild; }
	}

	public Build_Study_Limit_Info m_pInfo;

	[System.Serializable]
	private struct SUI {
		public Image imgIcon;

		public Text txtInfo;
		public Text txtValue;
		
		public GameObject objComplete;

		public GameObject objBtn;
		public Text txtLabel;
	}

	/// <summary>
	/// Resets the shortfall before Set_UI, so a reused row never carries over an earlier PRICE
	/// value.
	/// </summary>
	public void Set_Data(Build_Study_Limit_Info pInfo) {
		m_lNeedValue = 0L;
		m_pInfo = pInfo;

		Set_UI();
	}

	/// <summary>
	/// Only BUILD_UPGRADE and STUDY rows change each frame, because they show a countdown.
	/// </summary>
	void Update() {
		TimeCheck();
	}

	private void Set_UI() {
		long nLv = 0L;
		long nValue = 0L;

		TStudyDataValue pStudy;

		StringBuilder sb = new StringBuilder();

		switch(m_pInfo.m_eType) {
		case EBuild_Study_Limit_Info.BUILD_UPGRADE:
			sb.Length = 0;
			if(m_pBuild.m_nLV == 0) { sb.Append(m_pStr.Get_InterMsg(94)); }
			else { sb.Append(m_pStr.Get_InterMsg(95)); }
			sb.Append(" ");
			sb.Append(m_pBuild.m_pTData.strName);
			// Shows the level the building is heading to: a building at level 3 reads "(Lv.4)".
			sb.AppendFormat("(Lv.{0})", m_pBuild.m_nLV + 1);
			m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 14);
			m_sUI.imgIcon.SetNativeSize();
			m_sUI.txtInfo.text = sb.ToString();
			m_sUI.txtInfo.color = Color.red;
			m_sUI.txtValue.color = Color.red;
			// Fills txtValue with the remaining time, since this case writes no value text of its
			// own.
			TimeCheck();
			m_sUI.objComplete.SetActive(false);
			m_sUI.objBtn.SetActive(true);
			m_sUI.txtLabel.text = m_pStr.Get_InterMsg(96);
			break;
		case EBuild_Study_Limit_Info.STUDY:
			m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, m_pInfo.m_pStudy.shIconNo);
			m_sUI.txtInfo.text = new StringBuilder().AppendFormat("{0} {1}", m_pInfo.m_pStudy.strName, m_pStr.Get_InterMsg(156)).ToString();
			m_sUI.txtInfo.color = Color.red;
			m_sUI.txtValue.color = Color.red;
			m_sUI.objComplete.SetActive(false);
			m_sUI.objBtn.SetActive(true);
			m_sUI.txtLabel.text = m_pStr.Get_InterMsg(96);
			break;
		case EBuild_Study_Limit_Info.STUDY_LIMIT:
			// m_nNo selects a prerequisite slot, and the slot's twin index and level pick the
			// prerequisite's own data entry for its name and icon.
			sbyte byKindIdx = m_pInfo.m_pStudy.abyPrecedeStudyLV[m_pInfo.m_nNo];
			short shTwinsIdx = m_pInfo.m_pStudy.ashPrecedeStudy[m_pInfo.m_nNo];
			pStudy = m_pTool.m_apStudy[(int)m_pInfo.m_pStudy.m_eStudyKind].m_apData[shTwinsIdx][byKindIdx];
			m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pStudy.shIconNo);
			m_sUI.txtInfo.text = pStudy.strName;
			nLv = m_pUser.m_abyUserStudyLv[(int)m_pInfo.m_pStudy.m_eStudyKind][shTwinsIdx];
			m_sUI.txtValue.text = new StringBuilder().AppendFormat("Lv.{0}/Lv.{1}", nLv, byKindIdx).ToString();
			// The button stays hidden whether the prerequisite is met or not, so this row offers
			// no action.
			if(nLv < byKindIdx) {
				m_sUI.txtInfo.color = Color.red;
				m_sUI.txtValue.color = Color.red;
				m_sUI.objComplete.SetActive(false);
				m_sUI.objBtn.SetActive(false);
			} else {
				m_sUI.txtInfo.color = Color.white;
				m_sUI.txtValue.color = Color.white;
				m_sUI.objComplete.SetActive(true);
				m_sUI.objBtn.SetActive(false);
			}
			break;
		case EBuild_Study_Limit_Info.BUILD_LIMIT:
			sbyte byBuildIdx = m_pInfo.m_pStudy.byBuildIdx;
			sb.Length = 0;
			TBuildData pBuild = m_pTool.m_apBuild[byBuildIdx];
			sb.Append(pBuild.strName);
			m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.BUILDING, pBuild.byImgNo);
			m_sUI.txtInfo.text = sb.ToString();
			nLv = m_pUser.Get_PossessBuildLV(byBuildIdx);
			nValue = m_pInfo.m_pStudy.byBuildLV;
			m_sUI.txtValue.text = new StringBuilder().AppendFormat("Lv.{0}/Lv.{1}", nLv, nValue).ToString();
			if(nLv < nValue) {
				m_sUI.txtInfo.color = Color.red;
				m_sUI.txtValue.color = Color.red;
				m_sUI.objComplete.SetActive(false);
				m_sUI.objBtn.SetActive(true);
				m_sUI.txtLabel.text = m_pStr.Get_InterMsg(97);
			} else {
				m_sUI.txtInfo.color = Color.white;
				m_sUI.txtValue.color = Color.white;
				m_sUI.objComplete.SetActive(true);
				m_sUI.objBtn.SetActive(false);
			}
			break;
		case EBuild_Study_Limit_Info.PRICE:
			sb.Length = 0;
			// m_nNo is both the price slot and the EResItem value, so price slots must line up
			// with the resource order.
			nValue = m_pInfo.m_pStudy.alPrice[m_pInfo.m_nNo];
			EResItem eRes = (EResItem)m_pInfo.m_nNo;
			nLv = m_pUser.m_alRes[(int)eRes];
			// For example, a price of 5000 with 3200 held gives a shortfall of 1800.
			m_lNeedValue = nValue - nLv;
			m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos(eRes));
			m_sUI.txtInfo.text = sb.ToString();
			m_sUI.txtValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pUtil.CommaValue(nLv), m_pUtil.CommaValue(nValue)).ToString();
			if(nLv < nValue) {
				m_sUI.txtInfo.color = Color.red;
				m_sUI.txtValue.color = Color.red;
				m_sUI.objComplete.SetActive(false);
				m_sUI.objBtn.SetActive(true);
				m_sUI.txtLabel.text = m_pStr.Get_InterMsg(98);
			} else {
				m_sUI.txtInfo.color = Color.white;
				m_sUI.txtValue.color = Color.white;
				m_sUI.objComplete.SetActive(true);
				m_sUI.objBtn.SetActive(false);
			}
			break;
		}

		// Scales the icon so its current rect width shows as 34 units. A width of 68 gives a scale
		// of 0.5.
		float f = 34f / m_sUI.imgIcon.rectTransform.rect.width;
		m_sUI.imgIcon.rectTransform.localScale = new Vector3(f, f, 1f);
	}

	/// <summary>
	/// Works only for BUILD_UPGRADE and STUDY rows, and counts down to the building's m_pETime end
	/// time.
	/// </summary>
	private void TimeCheck() {
		switch(m_pInfo.m_eType) {
		case EBuild_Study_Limit_Info.BUILD_UPGRADE:
		case EBuild_Study_Limit_Info.STUDY:
			long nTime = m_pBuild.m_pETime.Get_Time(true);
			m_sUI.txtValue.text = m_pStr.Get_Time(0, nTime);
			// When the countdown ends, the whole interface is rebuilt, which drops this row.
			if(nTime < 1) {
				m_pInter.Reset_UI();
			}
			break;
		}
	}

	/// <summary>
	/// Every row type with a button passes this row to m_pMsg.EtcObj. Study_List_Item.Select's
	/// callback then branches on m_eType.
	/// </summary>
	public void SelectBtn() {
		switch(m_pInfo.m_eType) {
		case EBuild_Study_Limit_Info.BUILD_UPGRADE:
		case EBuild_Study_Limit_Info.STUDY:
			m_pMsg.EtcObj(this);
			break;

		case EBuild_Study_Limit_Info.BUILD_LIMIT:
			m_pMsg.EtcObj(this);
			break;

		case EBuild_Study_Limit_Info.PRICE:
			m_pMsg.EtcObj(this);
			break;
		}
	}
}

public class Study_List_Item : Mgr {
	[SerializeField]
	private GameObject[] m_aobjOpenLine;

	[SerializeField]
	private Image m_imgIcon;

	[SerializeField]
	private Text m_txtLV;

	[SerializeField]
	private Text m_txtName;

	[SerializeField]
	private GameObject m_aobjTutoEff;

	private Build_Info m_pBuild;

	EStudyKind m_eKind;
	/// <summary>
	/// The list data, level and value entries are properties, so they always read the current user
	/// and table state and are never cached.
	/// </summary>
	private TStudyData m_pTStudyList { get { return m_pTool.m_apStudy[(int)m_eKind]; } }

	private int m_nTwins;
	private int m_nLV { get { return m_pUser.m_abyUserStudyLv[(int)m_eKind][m_nTwins]; } }

	/// <summary>
	/// Indexed by the current level, so the icon and name follow the entry for the level the node
	/// is at.
	/// </summary>
	TStudyDataValue m_pTStudyValue { get { return m_pTStudyList.m_apData[m_nTwins][m_nLV]; } }

	/// <summary>
	/// The level last drawn. Update compares it with m_nLV to notice a level change made elsewhere.
	/// </summary>
	private int m_nUILV;

	public void Set_Data(Build_Info pBuild, EStudyKind eKind, int nTwins) {
		m_pBuild = pBuild;

		m_eKind = eKind;
		m_nTwins = nTwins;

		Set_UI();
	}

	private void Set_UI() {
		// The highest reachable level is the last index of the twin's level array.
		int nUserAdminLV = m_pTStudyList.m_apData[m_nTwins].Length - 1;

		m_imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, m_pTStudyValue.shIconNo);
		m_imgIcon.SetNativeSize();
		m_txtLV.text = new StringBuilder().AppendFormat("{0}/{1}", m_nLV, nUserAdminLV).ToString();
		m_txtName.text = m_pTStudyValue.strName;

		// The first twin counts as unlocked, and any other node unlocks once at least one
		// prerequisite line is met.
		bool bIsON = (m_nTwins == 0);
		for(int i = m_aobjOpenLine.Length - 1; -1 < i; --i) {
			// Prerequisites come from the level 0 entry. m_aobjOpenLine must not be longer than
			// those prerequisite arrays.
			int nIdx = m_pTStudyList.m_apData[m_nTwins][0].ashPrecedeStudy[i];
			int nLv = m_pTStudyList.m_apData[m_nTwins][0].abyPrecedeStudyLV[i];

			if(nLv <= m_pUser.m_abyUserStudyLv[(int)m_eKind][nIdx]) {
				bIsON = true;
				m_aobjOpenLine[i].SetActive(true);
			} else {
				m_aobjOpenLine[i].SetActive(false);
			}
		}

		// A locked node uses the gray material, and setting it to null restores the default.
		m_imgIcon.material = (bIsON) ? null : m_pRes.m_matGray;

		if(m_aobjTutoEff != null) {
			m_aobjTutoEff.SetActive(m_pUser.m_pTuto.m_bISTuto && m_pUser.m_abyUserStudyLv[(int)m_eKind][m_nTwins] < 1);
		}

		m_nUILV = m_nLV;
	}

	/// <summary>
	/// Redraws after a level change. Between redraws, lines are only switched on when a
	/// prerequisite becomes met, never switched off.
	/// </summary>
	void Update() {
		if(m_nUILV != m_nLV) { Set_UI(); }
		
		for(int i = m_aobjOpenLine.Length - 1; -1 < i; --i) {
			if(m_aobjOpenLine[i].activeSelf) { continue; }
			int nIdx = m_pTStudyList.m_apData[m_nTwins][0].ashPrecedeStudy[i];
			int nLv = m_pTStudyList.m_apData[m_nTwins][0].abyPrecedeStudyLV[i];

			if(nLv <= m_pUser.m_abyUserStudyLv[(int)m_eKind][nIdx]) {
				m_aobjOpenLine[i].SetActive(true);
			}
		}
	}

	public void Select() {
		// During the tutorial, only the expected node (100 + twin index) passes this check.
		if(!m_pUser.m_pTuto.Click_Check(ETuto_Check.STUDY, 100 + m_nTwins)) { return; }

		object[] apValue = new object[4];
		apValue[0] = m_pBuild;
		apValue[1] = m_eKind;
		apValue[2] = (sbyte)m_nTwins;

		int nCnt = 0;
		// nCnt is the number of levels bought in one go, capped by skill points. At a max index of
		// 10 and level 7 it is 3, and with 2 points it becomes 2. bNext is false at max level.
		int nNext = m_pTStudyList.m_apData[m_nTwins].Length - 1;
		bool bNext = true;
		if(nNext > m_nLV) {
			nCnt = nNext - m_nLV;
			if(m_pUser.m_nSkillPoint < nCnt) { nCnt = m_pUser.m_nSkillPoint; }
		} else {
			bNext = false;
		}
		apValue[3] = bNext;
		
		// ETC buys one user level and YES buys nCnt. For building studies, YES starts the study,
		// ETC completes it at once, and ETC_OBJ comes from a requirement row's button.
		m_pMsg.Set_Msg(EMsgPopup.Msg_Study_Info, 0, apValue, (eBtn, objMsg) => {
			switch(m_eKind) {
			case EStudyKind.USER_DOMESTIC:
			case EStudyKind.USER_WAR:
				if(eBtn == EMsgBtn.ETC) {
					Start_Study_User(1);
				}

				if(eBtn == EMsgBtn.YES) {
					Start_Study_User(nCnt);
				}
				break;

			case EStudyKind.STUDY_BUILD_DOMESTIC:
			case EStudyKind.STUDY_BUILD_WAR:
				if(eBtn == EMsgBtn.YES) {
					Start_Study_Build();

				} else if(eBtn == EMsgBtn.ETC) {
					InstantlyComplete();

				} else if(eBtn == EMsgBtn.ETC_OBJ) {
					Study_Info_Limit_List_Item pInfo = (Study_Info_Limit_List_Item)objMsg;
					switch(pInfo.m_pInfo.m_eType) {
					case EBuild_Study_Limit_Info.BUILD_UPGRADE:
						// After a successful speed-up (code 0), the popup is reopened so its rows
						// show the new state.
						m_pBuild.Build_Accelerate(1, (nCode) => { if(nCode == 0) {
							Select();
						}});
						break;

					case EBuild_Study_Limit_Info.STUDY:
						m_pBuild.Build_Study_Accelerate(1, (nCode) => { if(nCode == 0) {
							Select();
						}});
						break;

					case EBuild_Study_Limit_Info.BUILD_LIMIT:
						m_pUser.Move_Build(pInfo.m_pInfo.m_pStudy.byBuildIdx);
						break;
					case EBuild_Study_Limit_Info.PRICE:
						m_pInter.State_Change(EInterState.Inter_ItemList);

						// Any resource that is not stone, iron or food goes to the wood item list.
						switch(pInfo.m_pInfo.m_nNo) {
						case (int)EResItem.STONE:
							m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, (int)EResItem.STONE, pInfo.m_lNeedValue);
							break;
						case (int)EResItem.IRON:
							m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, (int)EResItem.IRON, pInfo.m_lNeedValue);
							break;
						case (int)EResItem.FOOD:
							m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, (int)EResItem.FOOD, pInfo.m_lNeedValue);
							break;
						default:
							m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, (int)EResItem.WOOD, pInfo.m_lNeedValue);
							break;
						}
						break;
					}
				}
				break;
			}
		});
	}

	/// <summary>
	/// 건물 학습
	/// </summary>
	public void Start_Study_Build() {
		int nKind = (int)m_eKind;
		int nTwins = m_nTwins;

		int nLv = m_pUser.m_abyUserStudyLv[nKind][nTwins];
		// A study already at max level returns without any message.
		if(nLv >= m_pTool.m_apStudy[nKind].m_apData[nTwins].Length - 1) { return; }

		// A building that is upgrading or already studying blocks the start.
		if(m_pBuild != null) {
			switch(m_pBuild.m_eState) {
			case EBuildState.UPGRADE:
			case EBuildState.PLAY:
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				Select();
				return;
			}
		}

		// The entry at the current level holds the requirements for reaching the next level.
		TStudyDataValue pTNext = m_pTool.m_apStudy[nKind].m_apData[nTwins][nLv];
		if(pTNext.byBuildLV > 0) {
			int nBuildLV = m_pUser.Get_PossessBuildLV(pTNext.byBuildIdx);
			if(pTNext.byBuildLV > nBuildLV) {
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				Select();
				return;
			}
		}

		// The first loop checks whether any prerequisite is set. If one is, the second loop passes
		// when at least one set prerequisite is met, not all of them.
		int i = 0;
		bool bLimit = true;
		for(; i < 4; ++i) {
			if(pTNext.abyPrecedeStudyLV[i] < 1) { continue; }
			bLimit = false;
			break;
		}

		if(bLimit == false) {
			for(i = 0; i < 4; ++i) {
				int nIdx = pTNext.ashPrecedeStudy[i];
				int nNext = pTNext.abyPrecedeStudyLV[i];

				if(nNext < 1) { continue; }
				if(nNext > m_pUser.m_abyUserStudyLv[nKind][nIdx]) { continue; }

				bLimit = true;
				break;
			}
		}

		if(bLimit == false) {
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
			Select();
			return;
		}

		// Price slots 0 to 3 are compared against m_alRes at the same index.
		for(i = 0; i < 4; ++i) {
			if(pTNext.alPrice[i] > m_pUser.m_alRes[i]) {
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				Select();
				return;
			}
		}

		// Runs only once every check has passed.
		m_pBuild.Study_Start(m_eKind, m_nTwins);
	}

	/// <summary>
	/// 건물 즉시완료
	/// </summary>
	public void InstantlyComplete() {
		// Uses the same checks as Start_Study_Build, except that the resource price check is
		// replaced by a cash check.
		int nKind = (int)m_eKind;
		int nTwins = m_nTwins;

		int nLv = m_pUser.m_abyUserStudyLv[nKind][nTwins];
		if(nLv >= m_pTool.m_apStudy[nKind].m_apData[nTwins].Length - 1) { return; }

		if(m_pBuild != null) {
			switch(m_pBuild.m_eState) {
			case EBuildState.UPGRADE:
			case EBuildState.PLAY:
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				Select();
				return;
			}
		}

		TStudyDataValue pTNext = m_pTool.m_apStudy[nKind].m_apData[nTwins][nLv];
		if(pTNext.byBuildLV > 0) {
			int nBuildLV = m_pUser.Get_PossessBuildLV(pTNext.byBuildIdx);
			if(pTNext.byBuildLV > nBuildLV) {
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				Select();
				return;
			}
		}

		int i = 0;
		bool bLimit = true;
		for(; i < 4; ++i) {
			if(pTNext.abyPrecedeStudyLV[i] < 1) { continue; }
			bLimit = false;
			break;
		}

		if(bLimit == false) {
			for(i = 0; i < 4; ++i) {
				int nIdx = pTNext.ashPrecedeStudy[i];
				int nNext = pTNext.abyPrecedeStudyLV[i];

				if(nNext < 1) { continue; }
				if(nNext > m_pUser.m_abyUserStudyLv[nKind][nIdx]) { continue; }

				bLimit = true;
				break;
			}
		}

		if(bLimit == false) {
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
			Select();
			return;
		}

		// Without enough cash, this offers a move to the cash item list and does nothing else.
		if(pTNext.Get_Cash() > m_pUser.Get_TotalCash()) {
			object[] apMag = new object[1];
			apMag[0] = m_pStr.Get_InterMsg(5);
			m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, apMag, (eBtn2, objMsg2) => {
				if(eBtn2 == EMsgBtn.YES) { m_pInter.State_Change(EInterState.Inter_Cash_ItemList); }
			});
			return;
		}

		// On success this shows a message with the study name, redraws the node and reopens the
		// popup.
		m_pBuild.Build_Study_Accelerate(0, m_eKind, m_nTwins, (nCode) => { if(nCode == 0) {
			m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(87), pTNext.strName).ToString());
			Set_UI();
			Select();
		}});
	}



















	/// <summary>
	/// 유저 학습
	/// </summary>
	public void Start_Study_User(int nMultiple = 1) {
		// Skips the building state check, but first requires at least one skill point. nMultiple
		// is the level count chosen in Select.
		int nKind = (int)m_eKind;
		int nTwins = m_nTwins;

		int nLv = m_pUser.m_abyUserStudyLv[nKind][nTwins];
		if(nLv >= m_pTool.m_apStudy[nKind].m_apData[nTwins].Length - 1) { return; }


		if(m_pUser.m_nSkillPoint < 1) {
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(63));
			Select();
			return;
		}

		TStudyDataValue pTNext = m_pTool.m_apStudy[nKind].m_apData[nTwins][nLv];
		if(pTNext.byBuildLV > 0) {
			int nBuildLV = m_pUser.Get_PossessBuildLV(pTNext.byBuildIdx);
			if(pTNext.byBuildLV > nBuildLV) {
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				Select();
				return;
			}
		}

		int i = 0;
		bool bLimit = true;
		for(; i < 4; ++i) {
			if(pTNext.abyPrecedeStudyLV[i] < 1) { continue; }
			bLimit = false;
			break;
		}

		if(bLimit == false) {
			for(i = 0; i < 4; ++i) {
				int nIdx = pTNext.ashPrecedeStudy[i];
				int nNext = pTNext.abyPrecedeStudyLV[i];

				if(nNext < 1) { continue; }
				if(nNext > m_pUser.m_abyUserStudyLv[nKind][nIdx]) { continue; }

				bLimit = true;
				break;
			}
		}

		if(bLimit == false) {
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
			Select();
			return;
		}

		for(i = 0; i < 4; ++i) {
			if(pTNext.alPrice[i] > m_pUser.m_alRes[i]) {
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				Select();
				return;
			}
		}

		// nMultiple passes through unchanged. The checks above look only at the very next level's
		// requirements.
		m_pUser.Study_Start(m_eKind, m_nTwins, nMultiple);
	}
}
