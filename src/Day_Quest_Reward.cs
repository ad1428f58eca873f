/*
 * A reward marker that runs in one of two modes. Mode 0 is the daily quest reward at index m_nPos
 * in m_apDayReward. Mode 1 is an event reward, where m_nPos holds the player's current event
 * points instead of an index. Set_UI chooses the icon, the gray material, the point text and the
 * animator trigger name. Update applies the trigger and then re-runs Set_UI every frame, so the
 * marker follows point and claim changes. Select builds the reward popup, which can claim in mode
 * 0 and only lists items in mode 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Day_Quest_Reward : Mgr
{
	[SerializeField]	SUI						m_sUI;

	//=============================
	int				m_nPos;
	string			m_strTrigger;

	int				m_nMode;

	TEventRewardData		m_pEventReward;
	//=============================

	//=============================
	public void Set_Data(int nMode, int nPos)
	{
		m_nPos		= nPos;
		m_nMode		= nMode;
		Set_UI();
	}

	public void Set_EventReward(TEventRewardData pReward, int nNowPoint)
	{
		m_nMode				= 1;
		m_nPos				= nNowPoint;
		m_pEventReward		= pReward;
		Set_UI();
	}

	void Set_UI()
	{
		//====
		long nPoint = 0;
		switch(m_nMode)
		{
			case 0 :
			{
				nPoint = m_pTool.m_apDayReward[m_nPos].lMaxCnt;

				// A claimed reward shows icon 58 in gray. An unclaimed one shows icon 59 and uses
				// "Get" once the points reach the threshold, e.g. 40 points against 50 stays
				// "Idle".
				if(m_pUser.m_pDayQuest.m_abReward[m_nPos])
				{
					m_sUI.imgIcon.sprite	= m_pRes.Get_Icon(EIcon.NORMAL, 58);
					m_sUI.imgIcon.material	= m_pRes.m_matGray;
					m_strTrigger			= "Idle";
				}
				else
				{
					m_sUI.imgIcon.material	= null;
					m_sUI.imgIcon.sprite	= m_pRes.Get_Icon(EIcon.NORMAL, 59);

					m_strTrigger			= m_pUser.m_pDayQuest.m_nPoint < nPoint ? "Idle" : "Get";
				}
			}
			break;
			
			case 1 :
			{
				nPoint = m_pEventReward.nNeedPoint;
				// Mode 1 never uses "Get". It shows icon 59 while the points are below the
				// requirement, and icon 58 in gray once the requirement is met.
				m_strTrigger = "Idle";
				if (nPoint > m_nPos)
				{
					m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 59);
					m_sUI.imgIcon.material = null;
				}
				else
				{
					m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 58);
					m_sUI.imgIcon.material = m_pRes.m_matGray;
				}
			}
			break;
		}
		m_sUI.txtPoint.text		=  nPoint.ToString();
		//====
	}

	public void Select()
	{
		bool bGet = true;

		switch (m_nMode)
		{
			case 0:
				{
					object[] aobjMsg = new object[3];
					aobjMsg[0] = m_pStr.Get_InterMsg(345);
					// bGet is true when there is nothing to collect: either the points fall short
					// or the reward is already claimed. The popup receives bGet, and a YES answer
					// claims the reward only when bGet is false.
					bGet = m_pUser.m_pDayQuest.m_nPoint < m_pTool.m_apDayReward[m_nPos].lMaxCnt || m_pUser.m_pDayQuest.m_abReward[m_nPos];

					aobjMsg[1] = bGet;

					List<Post_Item> apItem = new List<Post_Item>();
					for (int i = 0; i < m_pTool.m_apDayReward[m_nPos].apReward.Count; ++i)
					{
						Post_Item pItem = new Post_Item();
						QuestReward pPostRward = m_pTool.m_apDayReward[m_nPos].apReward[i];
						pItem.m_eKind = pPostRward.eKind;
						pItem.m_nIdx = pPostRward.shIdx;
						pItem.m_nSubValue = pPostRward.nVale;
						pItem.m_nCnt = pPostRward.Get_DayQuest_RewardCnt(m_nPos, i);

						// Reward lines whose count works out to zero are left out of the popup.
						if (0 < pItem.m_nCnt)
							apItem.Add(pItem);
					}

					aobjMsg[2] = apItem;

					m_pMsg.Set_Msg(EMsgPopup.Msg_Reward_Item_Get, 0, aobjMsg,
						delegate (EMsgBtn eBtn, object objMsg) {
							if (eBtn == EMsgBtn.YES && false == bGet)
							{
								// The UI is reset whatever code the claim returns.
								m_pUser.m_pDayQuest.Get_Item(m_nPos, delegate (int nCode) {
									m_pInter.Reset_UI();
								});
							}
						}
					);
				}
				break;
			case 1:
				{
					object[] aobjMsg = new object[2];
					aobjMsg[0] = m_pStr.Get_InterMsg(323);

					List<Post_Item> apItem = new List<Post_Item>();
					for (int i = 0; i < m_pEventReward.apReward.Count; ++i)
					{
						Post_Item pItem = new Post_Item();
						pItem.m_eKind = m_pEventReward.apReward[i].m_eKind;
						pItem.m_nIdx = m_pEventReward.apReward[i].m_nIdx;
						pItem.m_nSubValue = m_pEventReward.apReward[i].m_nSubValue;
						pItem.m_nCnt = m_pEventReward.apReward[i].m_nCnt;
						apItem.Add(pItem);
					}

					aobjMsg[1] = apItem;

					m_pMsg.Set_Msg(EMsgPopup.Msg_Item_List, 0, aobjMsg, null);
				}
				break;
		}
	}

	void Update()
	{
		// The trigger is set only while m_pUtil.IS_AniPlay_Tag reports false for the current
		// trigger name.
		if(false == m_pUtil.IS_AniPlay_Tag(m_sUI.pAni, m_strTrigger))
		{
			m_sUI.pAni.SetTrigger(m_strTrigger);
		}

		// The light effect is shown only while the trigger is "Get".
		if(m_strTrigger == "Get")
		{
			m_sUI.rtLightAni.gameObject.SetActive(true);
		}
		else
		{
			m_sUI.rtLightAni.gameObject.SetActive(false);
		}

		// Set_UI runs after the trigger is applied, so a change in trigger takes effect on the
		// next frame.
		Set_UI();
	}
	//=============================

	//=============================
	[System.Serializable]
	struct SUI
	{
		public	Animator	pAni;
		public	Image		imgIcon;
		public	Text		txtPoint;

		public RectTransform rtLightAni;
	}
	//=============================
}
