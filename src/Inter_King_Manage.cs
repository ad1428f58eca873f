/*
 * Runs a four-tab management screen for the castle ruler: appointing users to ranks, the world's
 * name, nation and specialty resource, a view of reward packages, and tax and royal gift settings.
 * Set_Active clears the cached lists, decides m_isKing by comparing the local user's UID with the
 * castle holder's UID, draws the UI and requests rank data; only the ruler also requests world and
 * item data. Each server callback stores what it reads into fields and then redraws through
 * AppointUI, ManageUI, TaxUI, UI_Reset or Init_PackageList. Set_UI picks the tab builder from
 * m_nTabNo, and Update refreshes cooldown text every frame on tabs 1 and 3. Change requests go out
 * through m_pNet.PushCmd, and a nonzero out code shows the shared error popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_King_Manage : Mgr, IInterEvent
{
	#region StructData

	// Tab별 UI
	[Serializable]
	private struct SBtnUI
	{
		public Image			imgBG;		// 배경
		public Text				txtLabel;		// 내용
	}
	// 검색
	[Serializable]
	private struct SInfoUI
	{
		public GameObject		objActive;
		public GameObject		objEff;			// 검색 결과
		public Text				txtSearchInfo;
		public Text				txtSearchBtn;
		public InputField		pInput;		// 인풋
	}
	// 임명
	[Serializable]
	private struct SAppointUI
	{
		public GameObject		objActive;
		public Text				txtKingTitle;
		public Image			imgProfileOutline;
		public Image			imgProfile;
		public Text				txtKingName;
		public Text				txtKingTag;
		public SListUI[]		asList;
		public CustomText		ptxtSelectUserInfo;
		public RectTransform	rtfPrefab;		// 선택된 유저 캐릭터
	}
	// UserList
	[Serializable]
	private struct SListUI
	{
		public ScrollRect		pScroll;
		public RectTransform	rtfList;
	}
	// 국가 관리
	[Serializable]
	private struct SManageUI
	{
		public GameObject		objActive;
		public Text[]			txtTitle;
		public Text[]			txtInfo;
		public Text				txtWorldName;
		public Text				txtSetBtn;
		public InputField		pInput;
		public Image			imgFlag;
		public SBtnUI[]			asResBtn;
		public CustomText		ptxtTimer;		// 국가 관리 남은 시간
	}
	// 보상
	[Serializable]
	private struct SRewardUI
	{
		public GameObject		objActive;
		public SListUI			asList;
		public CustomText		ptxtSelectUserInfo;
		public RectTransform	rtfPrefab;		// 패키지
	}
	// 세금, 특별한 선물
	[Serializable]
	private struct STaxUI
	{
		public GameObject		objActive;
		public Text[]			txtTitle;
		public Text[]			txtInfo;
		public Text				txtTax;
		public Text				txtTaxValue;
		public InputField		pInput;
		public Text				txtMax;
		public Slider			pSlider;
		public Text				txtSetBtn;
		public SListUI			asList;
		public RectTransform	rtfPrefab;		// 특별한 선물
		public CustomText[]		ptxtTimer;		// 세금 변경 시간, 특별한 선물 변경 시간
	}
	// UI
	[Serializable]
	private struct SUI
	{
		public UITItle			pTitle;
		public SBtnUI[]			asTab;			// 임명, 국가 관리, 보상, 세금
		public SInfoUI			sSearchInfo;
		public SAppointUI		sApoointInfo;
		public SManageUI		sManageInfo;
		public SRewardUI		sRewardInfo;
		public STaxUI			sTaxInfo;
	}

	/// <summary>
	/// All widget references, grouped per panel, assigned through the Unity Inspector because of
	/// SerializeField.
	/// </summary>
	[SerializeField] private SUI	m_sUI;

	#endregion

	#region Var

	/// <summary>
	/// Target of the next rank or reward action. It is set by the search popup or Select_User, and
	/// cleared on a tab change and after Sync_UserList; null means nothing is selected, and the
	/// panels show the "no selection" text.
	/// </summary>
	public Default_User_Data		m_pSelectedUser;
	/// <summary>
	/// Index of the open tab, in the order of asTab: 0 appoint, 1 nation management, 2 reward, 3
	/// tax.
	/// </summary>
	private int						m_nTabNo;
	/// <summary>
	/// Gates tabs 1 to 3 and the search panel; a non-ruler only ever sees tab 0.
	/// </summary>
	private bool					m_isKing;
	// USER Data
	private Default_User_Data		m_pUserKing;
	/// <summary>
	/// Holders of the grades COMMANDER through SADO go in the buff list and TRAITOR through CLOWN
	/// in the debuff list, filled by Load_UserData and patched by Sync_UserList.
	/// </summary>
	private List<Default_User_Data>	m_BuffUserList;
	private List<Default_User_Data>	m_DebuffUserList;

	// 월드,국가 관리
	private string					m_strWorldName;		// 월드 이름
	private int						m_nNation;			// 월드가 소속된 국가
	private EResItem				m_eRes = EResItem.NONE;				// 국가 특산물
	/// <summary>
	/// The code treats a negative Get_Time(true) as a running cooldown whose remaining time is its
	/// negation, and otherwise treats the change as available.
	/// </summary>
	private Sync_Time				m_pResSTime = new Sync_Time(true);		// 국가 특산물 변경 남은 시간

	// 보상
	private List<King_PackageData>	m_KingPackageList;		// 지급되는 패키지

	// 세금, 로얄 선물
	private int						m_nTax;		// 세금 비율
	private Sync_Time				m_pTaxETime = new Sync_Time(true);	// 세금 변경 남은 시간

	/// <summary>
	/// Position of the chosen royal gift. It is compared with list indices in Set_LoyalGiftItemList
	/// to mark the selected entry.
	/// </summary>
	private int						m_nResItem;				// 로얄 선물
	private Sync_Time				m_pRoyalGiftETime = new Sync_Time(true);		// 로얄 선물 변경 남은 시간
	private List<TPack_Item>		m_LoyalGiftList;		// 지급되는 로얄 선물 패키지
	#endregion

	#region OverrideFunc

	public void Set_Active()
	{
		m_nTabNo = 0;
		// The lists are recreated before any request is sent so that the callbacks below always
		// find them non-null.
		m_BuffUserList = new List<Default_User_Data>();
		m_DebuffUserList = new List<Default_User_Data>();
		m_KingPackageList = new List<King_PackageData>();
		m_LoyalGiftList = new List<TPack_Item>();

		m_isKing = m_pUser.m_lUID == m_pMgr.m_pAtkCastleInfo.nUID;
		Set_UI();
		// Mode 0 makes the rank response fill the user lists; any other mode only refreshes the
		// grade timers.
		Load_UserData(0);

		// World and item data feed tabs 1 to 3, which only the ruler can open.
		if (m_isKing)
		{
			Load_WorldData();
			Load_ItemData();
		}

		gameObject.SetActive(true);
	}

	private void Update()
	{
		// Only the management and tax tabs show live countdowns, so only they are redrawn every
		// frame.
		switch (m_nTabNo)
		{
			case 0:
				break;
			case 1:
			{
				Set_ResTimeUI();
				break;
			}
			case 2:
				break;
			
			case 3:
			{
				Set_TaxTimeUI();
				break;
			}
		}
	}

	public void BackCall()
	{
		// Redraws the current tab from cached fields without sending any request.
		Set_UI();
		gameObject.SetActive(true);
	}

	public void UI_Reset()
	{
		// Set_UI does not rebuild the appointment rows, so tab 0 rebuilds them here once the rank
		// data is in the lists.
		Set_UI();

		switch(m_nTabNo)
		{
			case 0:
				Init_UserList();
				break;
			
			case 1:
				break;
			
			case 2:
			{
				Init_PackageList();
				break;
			}
			
			case 3:
				break;
		}
	}

	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	#endregion

	// member Func
	#region MemberFunc

	// UI 세팅
	private void Set_UI()
	{
		// The search box is emptied and limited to 15 characters on every redraw, including tab
		// switches.
		m_sUI.sSearchInfo.pInput.text = string.Empty;
		m_sUI.sSearchInfo.pInput.characterLimit = 15;
		m_sUI.sSearchInfo.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.SEARCH_USER);
		m_sUI.sSearchInfo.txtSearchBtn.text = m_pStr.Get_InterMsg(668);
		m_sUI.sSearchInfo.txtSearchInfo.text = m_pStr.Get_InterMsg(669);

		for(int i = 0; i < m_sUI.asTab.Length; ++i)
		{
			// The active tab keeps its own material (null) and the others get the shared gray one;
			// Set_BtnUI repeats this and also raises the active tab.
			m_sUI.asTab[i].imgBG.material = m_nTabNo == i ? null : m_pRes.m_matGray;
			// Tab labels use consecutive message ids from 772, the same ids Set_Tab uses for the
			// panel title, so tab 2 reads message 774.
			m_sUI.asTab[i].txtLabel.text = m_pStr.Get_InterMsg(772 + i);
			m_sUI.asTab[i].imgBG.gameObject.SetActive(false);
			// Every tab is hidden first; tab 0 is always shown again, and the rest only for the
			// ruler.
			if (m_isKing || i==0)
			{
				m_sUI.asTab[i].imgBG.gameObject.SetActive(true);
			}
		}

		switch(m_nTabNo)
		{
			case 0:
				AppointUI();
				break;
			
			case 1:
				ManageUI();
				break;
			
			case 2:
				RewardUI();
				break;
			
			case 3:
				TaxUI();
				break;
			
			default:
				break;
		}
	}

	// 임명 UI
	private void AppointUI()
	{
		Set_Tab();
		Set_BtnUI();
		// 하단 유저 정보 쪽
		if (!m_isKing)
		{
			// A non-ruler gets a read-only text formatted with the server number, and no selection
			// text.
			m_sUI.sApoointInfo.ptxtSelectUserInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(792), m_pMgr.m_nServerNo).ToString();
			return;
		}
		if (null != m_pSelectedUser)
		{
			// The guild tag is bracketed only when it is not empty, so tag "ABC" and name "Kim"
			// give "[ABC]Kim", while an empty tag gives just "Kim".
			string strTag = m_pSelectedUser.m_strGuildTag;
			if (strTag.Length > 0)
			{
				strTag = new StringBuilder().AppendFormat("[{0}]", strTag).ToString();
			}
			m_sUI.sApoointInfo.ptxtSelectUserInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(811), strTag + m_pSelectedUser.m_strName).ToString();
		}
		else
		{
			m_sUI.sApoointInfo.ptxtSelectUserInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(813)).ToString();
		}
	}

	// 국가 관리 UI
	private void ManageUI()
	{
		Set_Tab();
		Set_BtnUI();
		
		// The title and info counts come from the Inspector arrays; the message ids run from 777
		// and 780.
		for (int i = 0; i < m_sUI.sManageInfo.txtTitle.Length; ++i)
		{
			m_sUI.sManageInfo.txtTitle[i].text = m_pStr.Get_InterMsg(777 + i);
		}
		for (int i = 0; i < m_sUI.sManageInfo.txtInfo.Length; ++i)
		{
			m_sUI.sManageInfo.txtInfo[i].text = m_pStr.Get_InterMsg(780 + i);
		}

		// The input starts with the cached name, and WorldNameChange sends a request only when the
		// edited text differs from that cache.
		m_sUI.sManageInfo.pInput.text = m_strWorldName;
		m_sUI.sManageInfo.txtSetBtn.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(843)).ToString();
		m_sUI.sSearchInfo.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.WORLD_NAME_CHANGE);
		
		m_sUI.sManageInfo.imgFlag.sprite = m_pRes.Get_Icon(EIcon.NATION, m_nNation);		// 국가

		Set_ResBtnUI();
	}

	// 보상 UI
	private void RewardUI()
	{
		Set_Tab();
		Set_BtnUI();

		// Package rows are rebuilt on every redraw of this tab from m_KingPackageList, which
		// Load_ItemData fills.
		Init_PackageList();

		if (null != m_pSelectedUser)
		{
			string strTag = m_pSelectedUser.m_strGuildTag;
			if (strTag.Length > 0)
			{
				strTag = new StringBuilder().AppendFormat("[{0}]", strTag).ToString();
			}
			m_sUI.sRewardInfo.ptxtSelectUserInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(812), strTag + m_pSelectedUser.m_strName).ToString();
		}
		else
		{
			m_sUI.sRewardInfo.ptxtSelectUserInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(814)).ToString();
		}
	}

	// 세금 UI
	private void TaxUI()
	{
		Set_Tab();
		Set_BtnUI();

		// The gift rows are drawn before the texts, using m_nResItem to mark the current choice.
		Set_LoyalGiftItemList();		// 로얄 선물

		for (int i = 0; i < m_sUI.sTaxInfo.txtTitle.Length; ++i)
		{
			m_sUI.sTaxInfo.txtTitle[i].text = m_pStr.Get_InterMsg(786 + i);
		}
		for (int i = 0; i < m_sUI.sTaxInfo.txtInfo.Length; ++i)
		{
			m_sUI.sTaxInfo.txtInfo[i].text = m_pStr.Get_InterMsg(788 + i);
		}

		m_sUI.sTaxInfo.txtTax.text = new StringBuilder().AppendFormat("{0} {1}: ", m_pStr.Get_InterMsg(0), m_pStr.Get_InterMsg(264)).ToString();
		m_sUI.sTaxInfo.txtTaxValue.text = new StringBuilder().AppendFormat("{0}%", m_nTax.ToString()).ToString();
		m_sUI.sTaxInfo.txtSetBtn.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(843)).ToString();
		// 슬라이더
		m_sUI.sTaxInfo.pSlider.maxValue = 5;
		m_sUI.sTaxInfo.pSlider.minValue = 0;
		m_sUI.sTaxInfo.txtMax.text = new StringBuilder().AppendFormat(" / {0}", m_sUI.sTaxInfo.pSlider.maxValue).ToString();
		Set_Cnt(m_nTax);
	}

	// Tab Btn
	private void Set_BtnUI()
	{
		for (int i = 0; i < m_sUI.asTab.Length; ++i)
		{
			m_sUI.asTab[i].imgBG.material = i == m_nTabNo ? null : m_pRes.m_matGray;
			// The active tab is lifted 5 units on y, keeping its x; the others sit at 0.
			m_sUI.asTab[i].imgBG.rectTransform.anchoredPosition = new Vector2(m_sUI.asTab[i].imgBG.rectTransform.anchoredPosition.x, i == m_nTabNo ? 5 : 0);
		}
	}

	// Tab 세팅
	private void Set_Tab()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(772 + m_nTabNo));

		// All panels are hidden and then only those of the current tab are enabled; tabs 0 and 2
		// also show the search panel.
		m_sUI.sSearchInfo.objActive.SetActive(false);
		m_sUI.sApoointInfo.objActive.SetActive(false);
		m_sUI.sManageInfo.objActive.SetActive(false);
		m_sUI.sRewardInfo.objActive.SetActive(false);
		m_sUI.sTaxInfo.objActive.SetActive(false);
		switch (m_nTabNo)
		{
			case 0:
				{
					m_sUI.sSearchInfo.objActive.SetActive(true);
					m_sUI.sApoointInfo.objActive.SetActive(true);
					break;
				}
			
			case 1:
				m_sUI.sManageInfo.objActive.SetActive(true);
				break;
			
			case 2:
				m_sUI.sSearchInfo.objActive.SetActive(true);
				m_sUI.sRewardInfo.objActive.SetActive(true);
				break;
			
			case 3:
				m_sUI.sTaxInfo.objActive.SetActive(true);
				break;

			default:
				break;
		}
		// A non-ruler never sees search, and the title and first tab use message 771 in place of
		// the tab's own text.
		if (!m_isKing)
		{
			m_sUI.sSearchInfo.objActive.SetActive(false);
			m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(771));
			m_sUI.asTab[0].txtLabel.text = m_pStr.Get_InterMsg(771);
		}
	}

	// 검색 UI (append)
	private IEnumerator Set_SearchInfo()
	{
		float		fPivot = 0.0f;

		while (fPivot < 0)
		{
			Vector2.Lerp(m_sUI.sSearchInfo.objActive.GetComponent<RectTransform>().anchoredPosition, new Vector2(m_sUI.sSearchInfo.objActive.GetComponent<RectTransform>().anchoredPosition.x, 0), fPivot);
			fPivot += 0.0001f;
			yield return null;
		}
	}

	// TabBtn
	public void TabChangeBtn(int nMode)
	{
		// Clicking the open tab does nothing. Switching clears the selection so that a user picked
		// on one tab is not acted on by another.
		if (m_nTabNo == nMode)
		{
			return;
		}
		m_nTabNo = nMode;
		m_pSelectedUser = null;
		Set_UI();
	}

	// 검색 이펙트 끄기
	public void SearchEff_Off()
	{
		if (m_sUI.sSearchInfo.objEff.activeSelf)
		{
			m_sUI.sSearchInfo.objEff.SetActive(false);
		}
	}

	public void SearchBtn()
	{
		// Queries shorter than 3 characters are stopped here with a center message and are never
		// sent.
		if (m_sUI.sSearchInfo.pInput.text.Length < 3)
		{
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(1));
			return;
		}

		// The payload is a signed byte 0 and the query text; Select_User sends the same shape.
		object[] aobjSend = new object[] { (sbyte)0, m_sUI.sSearchInfo.pInput.text };
		m_pNet.PushCmd(EProtocol.REQ_USER_SEARCH, true, aobjSend, delegate (NetData data, ushort ushOutCode)
		{
			if (0 == ushOutCode)
			{
				List<Default_User_Data> list = new List<Default_User_Data>();
				object[] aobjData = new object[1];

				list.Clear();
				// The result count is read as one byte, and that many users are then parsed in
				// order from the same stream.
				for (int i = data.m_pData.ReadInt8(); 0 < i; --i)
				{
					Default_User_Data	pUser = new Default_User_Data();

					pUser.Load_UserInfo1(data.m_pData);		// 기본 정보
					list.Add(pUser);
				}

				aobjData[0] = list;
				// The popup returns the chosen user through ETC_OBJ, which becomes the selection
				// and redraws the tab.
				m_pMsg.Set_Msg(EMsgPopup.Msg_Search_User_List, 0, aobjData, delegate (EMsgBtn eBtn, object objMsg)
				{
					if (eBtn == EMsgBtn.ETC_OBJ)
					{
						m_pSelectedUser = (Default_User_Data)objMsg;
						Set_UI();
					}
				});
				return;
			}
			m_pNet.Start_ErrorMsg_Base();
		});
	}

	// 유저 리스트에서 유저 선택 시 정보 넣어줌
	public void Select_User(string strName)
	{
		object[] aobjSend = new object[] { (sbyte)0, strName };
		// Looks the name up again and keeps only an exact name match. One Default_User_Data is
		// reused for each record read, so the loop stops as soon as a match is stored; if nothing
		// matches, the earlier selection stays.
		m_pNet.PushCmd(EProtocol.REQ_USER_SEARCH, true, aobjSend, delegate (NetData data, ushort ushOutCode)
		{
			if (0 == ushOutCode)
			{
				int nCnt = data.m_pData.ReadInt8();		// res 수 읽기
				Default_User_Data	pUser = new Default_User_Data();

				for (int i = 0; i < nCnt; ++i)
				{
					pUser.Load_UserInfo1(data.m_pData);		// 유저 정보 읽어오기

					if (pUser.m_strName == strName)
					{
						m_pSelectedUser = pUser;
						break;
					}
				}
				Set_UI();
				return;
			}
			m_pNet.Start_ErrorMsg_Base();
		});
	}

	private void Init_UserList()
	{
		TAtkCastleGradeData pGrade;
		// Index 1 of the grade table is the ruler's grade; the rows after it come from the indices
		// that follow.
		int i = 1;		// 임금

		// King UI
		pGrade = m_pTool.m_apAtkCastleGrade[i];
		m_sUI.sApoointInfo.txtKingTitle.text = pGrade.strName;		// 임금님 직급
		if (null != m_pUserKing)
		{
			m_sUI.sApoointInfo.imgProfile.gameObject.SetActive(true);
			m_pRes.Set_ProFileOutLineImg(m_sUI.sApoointInfo.imgProfileOutline, m_pUserKing.m_eAtkCastleUserGrade);
			m_pRes.Set_ProFileImg(m_pUserKing.m_lImgIdx, false, m_sUI.sApoointInfo.imgProfile);	// 프로필 이미지
			m_sUI.sApoointInfo.txtKingName.text = new StringBuilder().AppendFormat("{0}", m_pUserKing.m_strName).ToString();
			m_sUI.sApoointInfo.txtKingTag.text = new StringBuilder().AppendFormat("[{0}]", m_pMgr.m_pAtkCastleInfo.strGuildTag).ToString();
		}
		else	// 임금 설정이 안되어있으면
		{
			m_sUI.sApoointInfo.imgProfile.gameObject.SetActive(false);
			m_pRes.Set_ProFileImg(0, false, m_sUI.sApoointInfo.imgProfile);	// 프로필 이미지
			m_sUI.sApoointInfo.txtKingName.text = m_pStr.Get_InterMsg(794);		// 임명되지 않음
			m_sUI.sApoointInfo.txtKingTag.text = string.Empty;
		}
		// i is now 2, so the 8 buff rows use grade entries 2 to 9 and the 8 debuff rows continue
		// with 10 to 17.
		++i;

		int nPos = 0;
		bool isMatch = false;

		int nLength = m_BuffUserList.Count;
		// The number of rows is fixed at 8, one per grade, however many users hold ranks; slots
		// without a holder are drawn empty.
		int nItemCnt = 8;	// 직급.. 버프
		m_pUtil.Load_Prefab_List(nItemCnt, m_sUI.sApoointInfo.asList[0].rtfList, m_sUI.sApoointInfo.rtfPrefab);
		// Set_List_Size returns the step between rows, and the first row starts at half the prefab
		// width plus 10 on x.
		Vector3	vtGap = m_pUtil.Set_List_Size(m_sUI.sApoointInfo.asList[0].pScroll, m_sUI.sApoointInfo.asList[0].rtfList, m_sUI.sApoointInfo.rtfPrefab, nItemCnt, 10, 10, false, true);
		Vector3 vtPos = new Vector3(m_sUI.sApoointInfo.rtfPrefab.rect.width * 0.5f + 10, 0, 0);

		for (nPos = 0; nPos < nItemCnt; ++nPos)
		{
			RectTransform rtfItem = m_sUI.sApoointInfo.asList[0].rtfList.GetChild(nPos).GetComponent<RectTransform>();
			rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nPos).ToString();
			rtfItem.anchoredPosition = vtPos;
			rtfItem.localScale = Vector3.one;

			pGrade = m_pTool.m_apAtkCastleGrade[i++];
			
			// A row shows the user whose grade equals the row's grade. Without a match the row
			// gets null, and it still receives Sync_UserList as the callback for later
			// appointments.
			for (int j = 0; j < nLength; ++j)
			{
				if (pGrade.eGrade == m_BuffUserList[j].m_eAtkCastleUserGrade)
				{
					// 유저 세팅
					rtfItem.GetComponent<ACUserGrade_List_Item>().Set_Data(m_BuffUserList[j], pGrade, m_isKing, Sync_UserList);
					isMatch = true;
					break;
				}
			}
			if (isMatch)
			{
				isMatch = false;
				vtPos += vtGap;
				continue;
			}
			rtfItem.GetComponent<ACUserGrade_List_Item>().Set_Data(null, pGrade, m_isKing, Sync_UserList);
			vtPos += vtGap;
		}
		// The row cursor and match flag are reset for the debuff list, while i carries on into the
		// next grade entries.
		nPos = 0;
		isMatch = false;

		nLength = m_DebuffUserList.Count;
		nItemCnt = 8;		// 직급.. 디버프
		m_pUtil.Load_Prefab_List(nItemCnt, m_sUI.sApoointInfo.asList[1].rtfList, m_sUI.sApoointInfo.rtfPrefab);
		vtGap = m_pUtil.Set_List_Size(m_sUI.sApoointInfo.asList[1].pScroll, m_sUI.sApoointInfo.asList[1].rtfList, m_sUI.sApoointInfo.rtfPrefab, nItemCnt, 10, 10, false, true);
		vtPos = new Vector3(m_sUI.sApoointInfo.rtfPrefab.rect.width * 0.5f + 10, 0, 0);

		for (nPos = 0; nPos < nItemCnt; ++nPos) 
		{
			RectTransform rtfItem = m_sUI.sApoointInfo.asList[1].rtfList.GetChild(nPos).GetComponent<RectTransform>();
			rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nPos).ToString();
			rtfItem.anchoredPosition = vtPos;
			rtfItem.localScale = Vector3.one;

			pGrade = m_pTool.m_apAtkCastleGrade[i++];

			for (int j = 0; j < nLength; ++j)
			{
				if (pGrade.eGrade == m_DebuffUserList[j].m_eAtkCastleUserGrade)
				{
					// 유저 세팅
					rtfItem.GetComponent<ACUserGrade_List_Item>().Set_Data(m_DebuffUserList[j], pGrade, m_isKing, Sync_UserList);
					isMatch = true;
					break;
				}
			}
			if (isMatch)
			{
				isMatch = false;
				vtPos += vtGap;
				continue;
			}
			rtfItem.GetComponent<ACUserGrade_List_Item>().Set_Data(null, pGrade, m_isKing, Sync_UserList);
			vtPos += vtGap;
		}
	}
	
	// 유저 정보 불러오기
	public void Load_King_Info()
	{
		if (null != m_pUserKing)
		{
			// Opens the detail screen only when Check_UserInfo reports 0, and does nothing while
			// no ruler is cached.
			m_pUserKing.Check_UserInfo(0, delegate (int i)
			{
				if (i == 0)
				{
					m_pInter.State_Change(EInterState.Inter_UserDetailInfo_Guild);
					m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(m_pUserKing);
				}
			});
		}
	}

	// 유저 리스트 갱신
	public void Sync_UserList(object objItem)
	{
		// The row callback passes the affected grade as a boxed value.
		EAtkCastleUserGrade pAtkCastleGradeItem = (EAtkCastleUserGrade)objItem;

		// MAX changes no list; it only turns on the search highlight so that a user can be chosen.
		if(pAtkCastleGradeItem == EAtkCastleUserGrade.MAX)
		{
			if (!m_sUI.sSearchInfo.objEff.activeSelf)
			{
				m_sUI.sSearchInfo.objEff.SetActive(true);
			}
			return;
		}

		// 기존에 유저 리스트에 있던 유저를 리스트에서 삭제
		// (바꿔지는 직급)
		for (int i = 0; i < m_BuffUserList.Count; ++i)
		{
			if (m_BuffUserList[i].m_eAtkCastleUserGrade == pAtkCastleGradeItem)
			{
				m_BuffUserList.RemoveAt(i);
				break;
			}
		}
		// (리스트에 있던 유저)
		for (int i = 0; i < m_BuffUserList.Count; ++i)
		{
			if (m_BuffUserList[i].m_eAtkCastleUserGrade == m_pSelectedUser.m_eAtkCastleUserGrade)
			{
				m_BuffUserList.RemoveAt(i);
				break;
			}
		}
		// 디버프
		for (int i = 0; i < m_DebuffUserList.Count; ++i)
		{
			if (m_DebuffUserList[i].m_eAtkCastleUserGrade == pAtkCastleGradeItem)
			{
				m_DebuffUserList.RemoveAt(i);
			}
		}
		for (int i = 0; i < m_DebuffUserList.Count; ++i)
		{
			if (m_DebuffUserList[i].m_eAtkCastleUserGrade == m_pSelectedUser.m_eAtkCastleUserGrade)
			{
				m_DebuffUserList.RemoveAt(i);
			}
		}

		// 유저 본인의 정보 (리스트에서 뺐던 걸 넣어줌)
		switch(m_pSelectedUser.m_eAtkCastleUserGrade)
		{
			case EAtkCastleUserGrade.EMPEROR:		// 임금
				m_pUserKing = m_pSelectedUser;
				break;
			
			case EAtkCastleUserGrade.COMMANDER:
			case EAtkCastleUserGrade.MINISTER:
			case EAtkCastleUserGrade.PYOKI:
			case EAtkCastleUserGrade.SAKONG:
			case EAtkCastleUserGrade.KEOKI:
			case EAtkCastleUserGrade.TAEWI:
			case EAtkCastleUserGrade.WI:
			case EAtkCastleUserGrade.SADO:
				m_BuffUserList.Add(m_pSelectedUser);
				break;
			
			case EAtkCastleUserGrade.TRAITOR:
			case EAtkCastleUserGrade.SLAVE:
			case EAtkCastleUserGrade.PRISONER:
			case EAtkCastleUserGrade.SERVANT:
			case EAtkCastleUserGrade.THIEF:
			case EAtkCastleUserGrade.BEGGAR:
			case EAtkCastleUserGrade.FOOL:
			case EAtkCastleUserGrade.CLOWN:
				m_DebuffUserList.Add(m_pSelectedUser);
				break;
		}

		// The selection is cleared before redrawing so that the panel returns to the "no
		// selection" text.
		m_pSelectedUser = null;		// 리셋
		UI_Reset();
	}

	// 지역 특산물 변경 시간 표시
	private void Set_ResTimeUI()
	{
		// While the cooldown runs, message 783 is filled with the resource label and the remaining
		// time after a "</T>" tag for CustomText; otherwise message 784 is shown.
		if (0 > m_pResSTime.Get_Time(true))
		{
			m_sUI.sManageInfo.ptxtTimer.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(783), m_pStr.Get_InterMsg(206), "</T>" + m_pStr.Get_Time(0, -m_pResSTime.Get_Time(true))).ToString();
		}
		else
		{
			m_sUI.sManageInfo.ptxtTimer.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(784)).ToString();
		}
	}
	private void Set_ResBtnUI()
	{
		// Exactly four resource buttons exist; the one whose index equals the numeric value of
		// m_eRes keeps its own material.
		for (int i = 0; i < 4; ++i)
		{
			m_sUI.sManageInfo.asResBtn[i].imgBG.material = i == (int)m_eRes ? null : m_pRes.m_matGray;
		}
	}

	// 국가 설정
	public void Select_NationBtn()
	{
		m_pMsg.Set_Msg(EMsgPopup.Msg_Select_Nation, 37, null, delegate (EMsgBtn eBtn, object objMsg)
		{
			// Only a YES with a nation different from the current one counts. The local nation and
			// flag change before the request is sent.
			if (eBtn == EMsgBtn.YES && m_nNation != ((GameObject)objMsg).GetComponent<Msg_Select_Nation>().m_pSelectItem.m_nNation)
			{
				m_nNation = ((GameObject)objMsg).GetComponent<Msg_Select_Nation>().m_pSelectItem.m_nNation;
				m_sUI.sManageInfo.imgFlag.sprite = m_pRes.Get_Icon(EIcon.NATION, m_nNation);
				
				WorldNationChange();
			}
		});
	}

	// 국가 특산물 설정
	public void Select_ResBtn(int nPos)
	{
		// Changes are refused while the resource cooldown runs.
		if (0 > m_pResSTime.Get_Time(true))
		{
			m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(108)).ToString());
			return;
		}
		// Pressing the current resource again means clearing it: for example, with m_eRes at 2,
		// pressing 2 shows message 86 and sends -1, while pressing 3 shows 87 and sends 3.
		int nMsg = (int)m_eRes == nPos ? 86 : 87;
		m_pMsg.Set_Msg(EMsgPopup.Msg_YN, nMsg, new object[] { m_pStr.Get_InterMsg(206)}, delegate (EMsgBtn eBtn, object objMsg)
		{
			if (eBtn == EMsgBtn.YES)
			{
				if ((int)m_eRes == nPos)
				{
					nPos = -1;
				}
				WorldResChange(nPos);
			}
		});
	}

	// 국가 변경 프로토콜
	private void WorldNationChange()
	{
		object[] aobjSend = new object[1] { m_nNation };
		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_NATION_SET, true, aobjSend, delegate (NetData data, ushort ushOutCode)
		{
			if (0 == ushOutCode)
			{
				m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(116)).ToString());
				ManageUI();
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
		});
	}
	
	// 월드 이름 변경 프로토콜
	public void WorldNameChange()
	{
		// Nothing is sent when the text equals the cached name. On failure the input goes back to
		// the cached name.
		if (m_strWorldName != m_sUI.sManageInfo.pInput.text)
		{
			object[] aobjSend = new object[1] { m_sUI.sManageInfo.pInput.text };
			m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_NAME_SET, true, aobjSend, delegate (NetData data, ushort ushOutCode)
			{
				if (0 == ushOutCode)
				{
					m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(115)).ToString());
					m_strWorldName = m_sUI.sManageInfo.pInput.text;
					ManageUI();
				}
				else
				{
					m_sUI.sManageInfo.pInput.text = m_strWorldName;
					m_pNet.Start_ErrorMsg_Base();
				}
			});
		}
	}
	
	// 국가 특산물 설정 프로토콜
	public void WorldResChange(int nPos)
	{
		object[] aobjSend = new object[1] { nPos };
		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_RES_SET, true, aobjSend,
		               delegate (NetData data, ushort ushOutCode)
		{
			if (0 == ushOutCode)
			{
				m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(117)).ToString());
				// The response holds the new resource as one byte, then the cooldown as an int32;
				// both are stored before ManageUI redraws.
				m_eRes = (EResItem)data.m_pData.ReadInt8();
				int nETime = data.m_pData.ReadInt32();
				m_pResSTime.Set_Time(nETime);
				ManageUI();
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
		});
	}
	#endregion

	#region RewardList

	// 패키지 UI 띄우기
	private void Init_PackageList()
	{
		int i = 0;
		// 아이템 리스트
		int nLength = m_KingPackageList.Count;		// 아이템 수
		m_pUtil.Load_Prefab_List(nLength, m_sUI.sRewardInfo.asList.rtfList, m_sUI.sRewardInfo.rtfPrefab);		// 리사이클링 될 필요는 없음
		Vector3	vtGap = m_pUtil.Set_List_Size(m_sUI.sRewardInfo.asList.pScroll, m_sUI.sRewardInfo.asList.rtfList, m_sUI.sRewardInfo.rtfPrefab, nLength, 20, 20, false, true);
		// With scrolling on, rows start 10 units from the left and advance by the gap from
		// Set_List_Size.
		Vector3 vtPos = new Vector3(10, 0, 0);
		// When the list does not scroll, the rows are spread evenly across its width: gap = width
		// / n and start = width - gap*n + gap/2. With width 900 and n 3, the gap is 300 and the
		// rows sit at 150, 450 and 750.
		if (!m_sUI.sRewardInfo.asList.pScroll.enabled)			// 스크롤 안씀
		{
			float fWidth = m_sUI.sRewardInfo.asList.rtfList.rect.width;
			vtGap = new Vector3(fWidth / nLength, 0, 0);
			vtPos = new Vector3(fWidth - vtGap.x * nLength + vtGap.x * 0.5f, 0, 0);
		}
		
		for (i = 0; i < nLength; ++i)
		{
			RectTransform rtfItem = m_sUI.sRewardInfo.asList.rtfList.GetChild(i).GetComponent<RectTransform>();
			rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rtfItem.anchoredPosition = vtPos;
			rtfItem.localScale = Vector3.one;

			// UI Setting
			rtfItem.GetComponent<King_Manage_Package_Item>().Set_Data(m_KingPackageList[i]);
			
			vtPos += vtGap;
		}
	}

	#endregion

	#region LoyalGiftList

	// 로얄 선물
	public void Select_RoyalGift(object objItem)
	{
		// The list item passes its own index, boxed, as set in Set_LoyalGiftItemList.
		int nPos = (int)objItem;
		
		// 선택된 항목을 다시 선택하면 바꾸지 않음
		if (m_nResItem == nPos)		
		{
			return;
		}
		// Changes are refused while the royal gift cooldown runs.
		if (0 > m_pRoyalGiftETime.Get_Time(true))
		{
			m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(108)).ToString());
			return;
		}
		int nMsg = m_nResItem == nPos ? 86 : 87;
		m_pMsg.Set_Msg(EMsgPopup.Msg_YN, nMsg, new object[] { m_pStr.Get_InterMsg(810) }, delegate (EMsgBtn eBtn, object objMsg)
		{
			if (eBtn == EMsgBtn.YES)
			{
				if (m_nResItem == nPos)
				{
					nPos = -1;
				}
				RoyalGiftChange(nPos);
			}
		});
	}
	
	// 세금 확정
	public void Select_Tax()
	{
		// Expects the input to hold an integer; Set_Cnt and Value_ChangeEnd write the slider value
		// there. An unchanged tax sends nothing.
		int nChangeTax = int.Parse(m_sUI.sTaxInfo.pInput.text);
		if (m_nTax == nChangeTax)
		{
			return;
		}
		if (0 > m_pTaxETime.Get_Time(true))
		{
			m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(108)).ToString());
			return;
		}
		int nMsg = 87;
		m_pMsg.Set_Msg(EMsgPopup.Msg_YN, nMsg, new object[] { m_pStr.Get_InterMsg(809) }, delegate (EMsgBtn eBtn, object objMsg)
		{
			if (eBtn == EMsgBtn.YES)
			{
				TaxChange(nChangeTax);
			}
		});
	}

	// 세금 UI 갱신
	public void Set_TaxTimeUI()
	{
		// 세금 변경 남은 시간
		if (0 > m_pTaxETime.Get_Time(true))
		{
			// Timer 0 shows the tax cooldown and timer 1 the royal gift cooldown, using the same
			// 783 format as the resource timer but with labels 809 and 810.
			m_sUI.sTaxInfo.ptxtTimer[0].text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(783), m_pStr.Get_InterMsg(809), "</T>" + m_pStr.Get_Time(0, -m_pTaxETime.Get_Time(true))).ToString();
		}
		else
		{
			m_sUI.sTaxInfo.ptxtTimer[0].text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(790)).ToString();
		}
		// 로얄 선물 남은 시간
		if (0 > m_pRoyalGiftETime.Get_Time(true))
		{
			m_sUI.sTaxInfo.ptxtTimer[1].text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(783), m_pStr.Get_InterMsg(810), "</T>" + m_pStr.Get_Time(0, -m_pRoyalGiftETime.Get_Time(true))).ToString();
		}
		else
		{
			m_sUI.sTaxInfo.ptxtTimer[1].text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(791)).ToString();
		}
	}

	// RoyalGift BtnUI Outline 설정
	private void Set_RoyalGiftBtnUI()
	{
		for (int i = 0; i < 4; ++i)
		{
			m_sUI.sManageInfo.asResBtn[i].imgBG.material = i == (int)m_eRes ? null : m_pRes.m_matGray;
		}
	}

	// 슬라이더 값 읽기
	public int Get_Cnt()
	{
		return (int)m_sUI.sTaxInfo.pSlider.value;
	}
	// 세금 슬라이더
	private void Set_Cnt(int nCnt)
	{
		// A Unity Slider clamps its value to 0 through 5, and the input is then filled from the
		// clamped value. For example, UpBtn at 5 asks for 6, and both the slider and the input end
		// up at 5.
		m_sUI.sTaxInfo.pSlider.value = nCnt;
		m_sUI.sTaxInfo.pInput.text = new StringBuilder().Append(m_sUI.sTaxInfo.pSlider.value).ToString();
	}
	public void SliderChange()
	{
		Set_Cnt((int)m_sUI.sTaxInfo.pSlider.value);
	}
	public void OnValueChanged_InputField()
	{
		int nCnt;
		// Text that does not parse, such as an empty field, is left alone while the user types.
		if (int.TryParse(m_sUI.sTaxInfo.pInput.text, out nCnt))
		{
			Set_Cnt(nCnt);
		}
	}
	public void Value_ChangeEnd()
	{
		int nCnt;
		// When editing ends, invalid text is replaced with the slider's value so that the two
		// agree again.
		if (!int.TryParse(m_sUI.sTaxInfo.pInput.text, out nCnt))
		{
			nCnt = (int)m_sUI.sTaxInfo.pSlider.value;
		}
		Set_Cnt(nCnt);
	}
	public void UpBtn()
	{
		Set_Cnt((int)m_sUI.sTaxInfo.pSlider.value + 1);
	}
	public void DownBtn()
	{
		Set_Cnt((int)m_sUI.sTaxInfo.pSlider.value - 1);
	}

	// 로얄 선물 UI 띄우기
	private void Set_LoyalGiftItemList()
	{
		int i = 0;
		// 아이템 리스트.. King Loyal Gift
		int nLength = m_LoyalGiftList.Count;		// 아이템 수
		m_pUtil.Load_Prefab_List(nLength, m_sUI.sTaxInfo.asList.rtfList, m_sUI.sTaxInfo.rtfPrefab);

		for (i = 0; i < nLength; ++i)
		{
			RectTransform rtfItem = m_sUI.sTaxInfo.asList.rtfList.GetChild(i).GetComponent<RectTransform>();
			rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			// Rows are drawn 1.2 times larger. The row whose index equals m_nResItem is marked as
			// selected, and a click reports back through Select_RoyalGift.
			rtfItem.localScale = Vector3.one * 1.2f;
			rtfItem.GetComponent<ItemPack_Small_ListItem>().Set_Data(m_LoyalGiftList[i], i == m_nResItem, i, Select_RoyalGift);
		}
	}
	#endregion
	
	#region Req
	// 로얄 선물 변경 요청
	public void RoyalGiftChange(int nPos)
	{
		object[] aobjSend = new object[1] { nPos };
		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_REWARD_SET, true, aobjSend, delegate (NetData data, ushort ushOutCode)
		{
			if (0 == ushOutCode)
			{
				// The response gives the new gift position as one byte and the cooldown as an
				// int32, after which TaxUI redraws the tab.
				m_nResItem = data.m_pData.ReadInt8();			// 변경된 로얄 아이템 pos 정보
				int nETime = data.m_pData.ReadInt32();
				m_pRoyalGiftETime.Set_Time(nETime);
				
				TaxUI();
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
		});
	}
	
	// 세금 변경 요청
	public void TaxChange(int nChangeTax)
	{
		object[] aobjSend = new object[1] { nChangeTax };
		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_TAX_SET, true, aobjSend, delegate (NetData data, ushort ushOutCode)
		{
			if (0 == ushOutCode)
			{
				// The server's tax value is stored rather than the requested one, so the screen
				// shows what the server accepted.
				m_nTax = data.m_pData.ReadInt8();			// 변경된 세금 값
				int nETime = data.m_pData.ReadInt32();
				m_pTaxETime.Set_Time(nETime);
				
				TaxUI();
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
		});
	}
	#endregion
	#region DataLoad

	// 특수 직급 (임금, 치안) 유저 정보 불러오기
	public void Load_UserData(long nMode)
	{
		// The request carries the mode and the current server number.
		object[] aobjSend = new object[2] { nMode, m_pMgr.m_nServerNo };
		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_GRADE_INFO, true, aobjSend, delegate (NetData data, ushort ushOutCode)
		{
			// Both lists are cleared before the out code is checked, so a failed response leaves
			// them empty.
			m_BuffUserList.Clear();
			m_DebuffUserList.Clear();
			
			if (0 == ushOutCode)
			{
				int nGradeCnt = 0;
				
				// Each record reads, in order: grade as one byte, UID as int32, image index as
				// int64, name as 48 characters, guild tag as 3 characters, and the rank cooldown
				// as int32.
				nGradeCnt = data.m_pData.ReadInt8();
				for (int i = 0; i < nGradeCnt; ++i)
				{
					Default_User_Data pUser = new Default_User_Data();

					pUser.m_eAtkCastleUserGrade = (EAtkCastleUserGrade) data.m_pData.ReadInt8();
					pUser.m_lUID = data.m_pData.ReadInt32();
					pUser.m_lImgIdx = data.m_pData.ReadInt64();
					pUser.m_strName = data.m_pData.ReadString(48);
					pUser.m_strGuildTag = data.m_pData.ReadString(3);
					
					int nETime = data.m_pData.ReadInt32();							// 직급 유지 시간 남은 쿨타임
					// The cooldown goes into the shared grade table for every record, including
					// empty slots and nonzero modes, before the skips below.
					m_pTool.m_apAtkCastleGrade[(int)pUser.m_eAtkCastleUserGrade].m_pEtime.Set_Time(nETime);
					
					// A UID of 0 marks an unfilled rank and is not added to any list.
					if (0 == pUser.m_lUID)
					{
						continue;
					}
					if (0 != nMode)
					{
						continue;
					}
					
					// 직급별로 분리
					switch (pUser.m_eAtkCastleUserGrade)
					{
						case EAtkCastleUserGrade.EMPEROR:		// 임금
						{
							m_pUserKing = pUser;
							break;
						}
						case EAtkCastleUserGrade.COMMANDER:
						case EAtkCastleUserGrade.MINISTER:
						case EAtkCastleUserGrade.PYOKI:
						case EAtkCastleUserGrade.SAKONG:
						case EAtkCastleUserGrade.KEOKI:
						case EAtkCastleUserGrade.TAEWI:
						case EAtkCastleUserGrade.WI:
						case EAtkCastleUserGrade.SADO:
						{
							m_BuffUserList.Add(pUser);
							break;
						}
						case EAtkCastleUserGrade.TRAITOR:
						case EAtkCastleUserGrade.SLAVE:
						case EAtkCastleUserGrade.PRISONER:
						case EAtkCastleUserGrade.SERVANT:
						case EAtkCastleUserGrade.THIEF:
						case EAtkCastleUserGrade.BEGGAR:
						case EAtkCastleUserGrade.FOOL:
						case EAtkCastleUserGrade.CLOWN:
						{
							m_DebuffUserList.Add(pUser);
							break;
						}
					}
				}

				// The texts are drawn first, then the 8-row buff and debuff lists from the lists
				// just filled.
				AppointUI();
				Init_UserList();
				return;
			}
			m_pNet.Start_ErrorMsg_Base();
		});
	}

	// 월드 정보 불러오기
	public void Load_WorldData()
	{
		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_BASE_INFO, true, null, delegate (NetData data, ushort ushOutCode)
		{
			if (0 == ushOutCode)
			{
				// The world response holds the name as 48 characters, the nation as int16, the
				// resource as one byte and the resource cooldown as int32.
				m_strWorldName = data.m_pData.ReadString(48);
				m_nNation = data.m_pData.ReadInt16();
				m_eRes = (EResItem) data.m_pData.ReadInt8();
				int nETime = data.m_pData.ReadInt32();	// 자원 변경 남은 시간
				m_pResSTime.Set_Time(nETime);
				
				UI_Reset();
				return;
			}
			m_pNet.Start_ErrorMsg_Base();
		});
	}

	// 아이템 정보 불러오기 (로얄, 패키지, 세금)
	public void Load_ItemData()
	{
		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_OTHER_INFO, true, null, delegate (NetData data, ushort ushOutCode)
		{
			m_KingPackageList.Clear();
			m_LoyalGiftList.Clear();
			
			if (0 == ushOutCode)
			{
				// Three packages are read in a fixed order with indices 0, 1 and 2, which the
				// comments below name as the win, loss and 15-minute rewards.
				King_PackageData pKingItem = new King_PackageData();
				// 승리시 지급
				pKingItem = new King_PackageData(data.m_pData, 0);
				m_KingPackageList.Add(pKingItem);
				// 패배시 지급
				pKingItem = new King_PackageData(data.m_pData, 1);
				m_KingPackageList.Add(pKingItem);
				// 15분 보상
				pKingItem = new King_PackageData(data.m_pData, 2);
				m_KingPackageList.Add(pKingItem);
				
				// King Loyal
				int nPackSize = data.m_pData.ReadInt8();		// 로얄 패키지 가짓 수
				for (int i = 0; i < nPackSize; ++i)
				{
					int nType = data.m_pData.ReadInt8();
					int nIdx = data.m_pData.ReadInt16();		// pos
					int nItemID = data.m_pData.ReadInt32();		// 아이템 아이디
					int nCnt = data.m_pData.ReadInt32();		// 개수
					TPack_Item pPackItem = new TPack_Item();
					pPackItem.m_nIdx = nIdx;
					pPackItem.m_nCnt = nCnt;
					// Entries whose position is 194 are fully read, keeping the stream aligned,
					// but are not added to the list.
					if (pPackItem.m_nIdx == 194)
					{
						continue;
					}
					
					m_LoyalGiftList.Add(pPackItem);
				}
				
				// After the gifts come the tax and its cooldown, then the royal gift position and
				// its cooldown, each as one byte followed by an int32.
				m_nTax = data.m_pData.ReadInt8();
				int nETime = data.m_pData.ReadInt32();	// 세금 변경 남은 시간
				m_pTaxETime.Set_Time(nETime);
				
				m_nResItem = data.m_pData.ReadInt8();
				nETime = data.m_pData.ReadInt32();	// 로얄 선물 변경 남은 시간
				m_pRoyalGiftETime.Set_Time(nETime);
				
				// Only the package rows are rebuilt here; the tax tab picks up the stored values
				// when TaxUI next runs.
				Init_PackageList();
				return;
			}
			m_pNet.Start_ErrorMsg_Base();
		});
	}
	#endregion
}
