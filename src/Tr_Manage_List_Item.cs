using System.Text;
using UnityEngine;
using UnityEngine.UI;

//==========================================================
// <T>보물 관리 리스트 아이템 정보</T>
//==========================================================
public class Tr_Manage_List_Item : Mgr
{
	[System.Serializable]
	struct SUI
	{
		public Text txtName;			//보물 이름
		public Image imgIcon;			//보물 아이콘
		public RectTransform rtfSkillInfoPos;	//스킬 정보 생성 지점 및 스킬 등록 체크
		public Text txtSkillName;		//보물 스킬 이름
		public Text[] atxtStatLabel;	//스텟 라벨
		public Text[] atxtStatValue;	//스텟
		public GameObject[] objBtn;		//버튼
	}
	[SerializeField]
	SUI m_sUI							= new SUI();

	Treasure m_pTr;							//보물 데이터

	#region Public Function
	//========================================
	/// <summary>UI 생성</summary>
	/// <param name="pTr">표시할 보물</param>
	public void Set_Data(Treasure pTr)
	{
		m_pTr							= pTr;
		Set_UI();
	}
	#endregion

	#region UI Function
	//========================================
	/// <summary>UI 생성</summary>
	void Set_UI()
	{
		m_sUI.txtName.text				= m_pTr.Get_Name(0);
		m_sUI.imgIcon.sprite			= m_pRes.Get_Icon(EIcon.TR, m_pTr.m_pTTr.shIcon);
		m_sUI.imgIcon.SetNativeSize();

		//등록된 스킬이 없을 경우에는 팝업이 출력되지 않도록 레이캐스트 타겟 설정
		if(m_pTr.m_pTSkill == null)
			m_sUI.rtfSkillInfoPos.GetComponent<Image>().raycastTarget	= false;
		else
			m_sUI.rtfSkillInfoPos.GetComponent<Image>().raycastTarget	= true;

		m_sUI.txtSkillName.text			= m_pTr.Get_SkillName();

		for(int i = 0; i < 3; ++i)
		{
			m_sUI.atxtStatLabel[i].text	= string.Format("{0} :", m_pStr.Get_InterMsg(23 + i));
			int nBStat					= m_pTr.Get_Stat_Base(i);
			int nStat					= m_pTr.Get_Stat(i);
			StringBuilder sbTemp		= new StringBuilder();
			sbTemp.Append(nBStat);
			// The base value is shown, and the bonus part is added in red only when it differs
			// from the base. For example, base 10 and total 13 shows "10 + 3".
			if(nBStat != nStat)
			{
				sbTemp.AppendFormat("<color=#ff0000> + {0}</color>",nStat - nBStat);
			}
			m_sUI.atxtStatValue[i].text	= sbTemp.ToString();
		}
		
		// Row 3 shows the general who has this treasure equipped, in yellow, or "-" in white when
		// no general is found.
		m_sUI.atxtStatLabel[3].text = string.Format("{0} :", m_pStr.Get_InterMsg(747));
		General gen = m_pUser.Search_Gen(m_pTr.m_lGenUID);
		if (null != gen) {
			m_sUI.atxtStatValue[3].text	= gen.m_pTGen.strName;
			m_sUI.atxtStatValue[3].color = new Color(1f, 1f, 0f);
		} else {
			m_sUI.atxtStatValue[3].text	= "-";
			m_sUI.atxtStatValue[3].color = Color.white;	
		}

		SetUIBtn();
	}
	//========================================
	/// <summary>버튼에 따른 UI 설정</summary>
	public void SetUIBtn()
	{
		// objBtn[0] is shown when the treasure is not in use and objBtn[1] when it is. The two are
		// never shown together.
		if(m_pTr.IS_Use())
		{
			m_sUI.objBtn[0].SetActive(false);
			m_sUI.objBtn[1].SetActive(true);

		}
		else
		{
			m_sUI.objBtn[0].SetActive(true);
			m_sUI.objBtn[1].SetActive(false);
		}
	}
	//========================================
	/// <summary>스킬이 생성된 위치에 팝업을 출력</summary>
	public void SkillInfo()
	{
		if(m_pTr.m_pTSkill == null)
		{
			return;
		}
		float fPosx						= m_sUI.rtfSkillInfoPos.position.x + m_sUI.rtfSkillInfoPos.rect.x;
		float fPosY						= m_sUI.rtfSkillInfoPos.position.y + m_sUI.rtfSkillInfoPos.rect.y + m_sUI.rtfSkillInfoPos.rect.height;

		m_pMsg.Set_OneLineInfo(m_pTr.m_pTSkill.Get_Info(m_pTr.m_nLV), new Vector3(fPosx, fPosY, 0));
	}
	//========================================
	/// <summary>보물을 장착한 장수로부터 보물 장착을 해제한다</summary>
	public void ReleaseBtn() {
		// During the tutorial, Click_Check can block the action. Step 1 is used here and step 3
		// after the level-up result.
		if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.TR_LVUP, 1))
			return;

		// pGen is used without a null check, so this assumes the treasure is equipped whenever the
		// release button is shown.
		General pGen				= m_pUser.Search_Gen(m_pTr.m_lGenUID);
		long lReleaseUid			= m_pTr.m_lGenUID;

		//remove equipments on link generals
		pGen.m_lTrUID				= 0;
		m_pTr.m_lGenUID				= 0;

		//send equipemts deleted package to server
		object[] aobjValue			= new object[2];
		aobjValue[0]				= lReleaseUid;
		// A zero second value sent with the general's UID is the unequip request.
		aobjValue[1]				= 0L;
		m_pNet.PushCmd(EProtocol.REQ_GEN_EQUIP, true, aobjValue, (NetData data, ushort ushOutCode)=>{
			if(ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				return ;
			}

			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(103));

			//refresh UI
			Set_UI();
			SetUIBtn();
		});
	}

	/// <summary>보물 분해 버튼 클릭</summary>
	public void DisassembleBtn()
	{
		if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.TR_LVUP, 1))
			return;
		int nGetFoodCnt = m_pTr.Get_DisassembleFoodCnt();
		object[] aobjValue			= new object[1];
		aobjValue[0] 				= nGetFoodCnt;
		m_pMsg.Set_Msg(EMsgPopup.Msg_Tr_Disassemble, 0, aobjValue, (EMsgBtn eBtn, object objMsg)=>{
			if(EMsgBtn.YES == eBtn)
			{
				//식량 수용량 최대치 체크
				if(m_pUser.m_alRes[(int)EResItem.FOOD] + nGetFoodCnt > m_pTool.m_alEtcValue[(int)EToolValue.FOOD_RECEIVABLE])
				{
					aobjValue	= new object[1];
					aobjValue[0]	= m_pUtil.CommaValue(m_pTool.m_alEtcValue[(int)EToolValue.FOOD_RECEIVABLE]);
					m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 2, aobjValue, (EMsgBtn eBtn2, object objMsg2)=>{
						if(EMsgBtn.YES == eBtn2)
						{
							Disassemble();
						}
					});
				}
				else
				{
					Disassemble();
				}
			}
		});
	}

	/// <summary>보물 분해 실행</summary>
	private void Disassemble()
	{
		m_pTr.Break(new NetDelegate((int nCode)=>{
			// The treasure is removed from the list only when the code is not negative. The UI is
			// reset either way.
			if(0 <= nCode)
			{
				m_pUser.Remove_Tr(m_pTr);
			}
			m_pInter.Reset_UI();
		}));
	}

	/// <summary>스킬 레벨업 버튼 클릭</summary>
	public void Tr_LvUpBtn()
	{
		if (m_pInter.m_eState != EInterState.Inter_Tr_LvUp)
			return;

		// The tutorial check step for level-up is the treasure index times 10.
		if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.TR_LVUP, m_pTr.m_nIdx * 10))
			return;

		object[] aobjValue			= new object[1];
		aobjValue[0]				= m_pTr;
		m_pMsg.Set_Msg(EMsgPopup.Msg_Tr_LvUp, 0, aobjValue, (EMsgBtn eBtn, object objMsg)=>{
			if(EMsgBtn.YES == eBtn)
			{
				//상점에서 강화석 바로구매를 하기 위한 체크
				Msg_Tr_LvUp pLvUp	= ((GameObject)objMsg).GetComponent<Msg_Tr_LvUp>();
				//방어구,무기형 보물은 기본아이템 체크를 해야 되지만, 객체는 생성만
				bool bDefItem		= pLvUp.IS_DefCheck();
				// During the tutorial, the food price and base-item checks are skipped.
				if(!m_pUser.m_pTuto.m_bISTuto)
				{
					//보물 강화 가격 검색
					int nPrice		= m_pTr.Get_LvUpPrice();
					if(nPrice > m_pUser.m_alRes[(int)EResItem.FOOD])
					{
						aobjValue		= new object[1];
						aobjValue[0]	= m_pStr.Get_InterMsg(1);

						//식량 부족 메시지 출력
						m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjValue, (EMsgBtn eBtn2, object objMsg2)=>{
							if(EMsgBtn.YES == eBtn2)
							{
								//상점창 식량 구매 페이지로 설정
								m_pInter.State_Change(EInterState.Inter_Res_ItemList);
								// lNeed is the food shortfall that is passed to the shop. For
								// example, a price of 500 with 320 food held gives 180.
								long lNeed				= nPrice - m_pUser.m_alRes[(int)EResItem.FOOD];
								Inter_Res_ItemList pResList = m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>();
								pResList.Set_ItemList((int)EResItem.FOOD, lNeed);
								pResList.List_ChangeBtn((int)EResItem.FOOD);
							}
						});
					}
					else
					{					
						// The warning about base items not being placed is shown only when the
						// option at that index is on. Choosing ETC opens the shop on item kind 3
						// instead.
						if(false == bDefItem && m_pMgr.m_abOptionState[(int)EOptionState.Day_CheckOn])
						{
							//방어구,무기형 보물 기본아이템을 배치하지 않았을 때 메시지 출력
							m_pMsg.Set_Msg(EMsgPopup.Msg_Tr_NoSelect_DefItem, 0, null, (EMsgBtn eBtn2, object objMsg2)=>{
								if(EMsgBtn.YES == eBtn2)
								{
									Tr_LvUp(bDefItem);
								}
								else if(EMsgBtn.ETC == eBtn2)
								{
									m_pInter.State_Change(EInterState.Inter_ItemList);
									m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.EXPENDABILITYITEM, 3, 0L);
								}
								else
								{
									//다시 보물 강화창 갱신
									Tr_LvUpBtn();
								}
							});
						}
						else
						{
							Tr_LvUp(bDefItem);
						}
					}
				}
				else
				{
					Tr_LvUp(bDefItem);
				}
			}
			else if(EMsgBtn.ETC_OBJ == eBtn)
			{
				aobjValue[0]	= m_pStr.Get_BagItemName(EItemKind.EXPENDABILITYITEM, 3, 0);
				//강화석 부족 메시지 출력
				m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjValue, (EMsgBtn eBtn2, object objMsg2)=>{
					if(EMsgBtn.YES == eBtn2)
					{
						//상점창 강화석 구매 페이지로 설정
						m_pInter.State_Change(EInterState.Inter_ItemList);
						Inter_ItemList pResList = m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>();
						pResList.Set_ItemList(EItemKind.EXPENDABILITYITEM, 3, 0L);
					}
					else
					{
						//다시 보물 강화창 갱신
						Tr_LvUpBtn();
					}
				});
			}
		});
	}


	//========================================
	/// <summary>보물 강화</summary>
	/// <param name="bDefItem">방어구,무기형 보물은 기본아이템 선택 여부</param>
	void Tr_LvUp(bool bDefItem)
	{
		m_pTr.Enchant(bDefItem, new NetDelegate((int nCode) => {
			object[] aobjValue = new object[1];
			// Code 0 means success and the result popup is shown. Code 1 means a failed attempt,
			// and pressing OK reopens the level-up flow. Code 2 means the treasure was destroyed
			// and is removed. Any other code only goes on to the tutorial step.
			switch (nCode) {
				case 0:		// 보물강화 성공함
					//보물 강화 결과 창 생성
					aobjValue	= new object[1];
					aobjValue[0] = m_pTr;
					m_pMsg.Set_Msg(EMsgPopup.Msg_TrList, 0, aobjValue);
					Set_UI();
				break;
				case 1:		// 보물강화 실패함
					m_pMsg.Set_Msg(EMsgPopup.Msg_OK, 23, null, (EMsgBtn eBtn, object objMsg)=>{
						if(eBtn == EMsgBtn.YES)
						{
							//다시 보물 강화창 열기
							Tr_LvUpBtn();
						}
					});						
				break;
				case 2:		// 보물강화 실패 - 보물 사라짐
					//보물 파괴 메시지 출력
					m_pMsg.Set_Msg(EMsgPopup.Msg_OK, 24, null);
					//보물 리스트에서 제거
					m_pUser.Remove_Tr(m_pTr);
					m_pInter.Reset_UI();
				break;
			}
			// This tutorial step is reported after every result, including unknown codes.
			m_pUser.m_pTuto.Click_Check(ETuto_Check.TR_LVUP, 3);
		}));
	}
	#endregion
}
