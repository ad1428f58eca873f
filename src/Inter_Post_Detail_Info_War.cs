/*
 * Shows the detail screen of one war mail. Set_Data stores the Post_War, marks it read and calls
 * Set_UI, which rebuilds the title box and a vertical list of defense, plunder and versus items
 * from the post's manager data. BackCall and UI_Reset rebuild from the same stored post, so
 * Set_Data must run first. Chat_Link and Chat_WorldLink pack the post into a six-value
 * REQ_POST_SHARE_INFO request; the world version first shows an item-purchase confirmation popup.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.UI;


public class Inter_Post_Detail_Info_War : Mgr, IInterEvent
{
	[System.Serializable] private struct SBox
	{
		public Image imgBox;
		public STextInfo sInfo;
	}

	[System.Serializable] private struct STextInfo
	{
		public Text txtTitle;
		public Text txtInfo;
		public CustomText ptxtTime;
	}

	[System.Serializable] private struct SUI
	{
		public UITItle pTitle;
		public SBox sTitle;
		public Text txtWarPos;
		public RectTransform rtfList;
		public RectTransform rtfPlunderPrefab;
		public RectTransform rtfDefPrefab;
		public RectTransform rtfWarPrefab;
		public GameObject objLinkBtn;
	}

#pragma warning disable CS0649
	[SerializeField] private SUI		m_sUI;
	/// <summary>
	/// Title background sprites: index 0 when the post's side is ATK, index 1 otherwise.
	/// </summary>
	[SerializeField] private Sprite[]	m_asprTitleBG;
#pragma warning restore CS0649

	/// <summary>
	/// Copied from the post on every Set_UI and handed to the defense and versus list items.
	/// </summary>
	private sbyte	m_byScoutLv;

	/// <summary>
	/// Assigned only by Set_Data; every other method reads it, so they fail until Set_Data has run.
	/// </summary>
	private Post_War m_pPost;


	public void Set_Active() {}

	/// <summary>
	/// Rebuilds from the stored post before showing the panel again, so the list reflects current
	/// data.
	/// </summary>
	public void BackCall()
	{
		Set_UI();
		gameObject.SetActive(true);
	} //	void BackCall(...

	public void UI_Reset()
	{
		Set_UI();
	} //	public void UI_Reset();

	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	} //	public void CloseBtn();


	public void Set_Data(Post_War pPost, bool bLink=false)
	{
		m_pPost = pPost;

		// The link button is hidden when the screen was opened through a link.
		m_sUI.objLinkBtn.SetActive(!bLink);
		m_pPost.m_bRead = true;

		m_sUI.pTitle.Set_Title(m_pStr.Get_BaseMenuTitle(2));

		Set_UI();

		gameObject.SetActive(true);
		// Runs after m_bRead is set, so the recount of unread war mail already excludes this post.
		m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.WAR);
	} //	public void Set_Data(...

	private void Set_UI()
	{
		// Despite its name, eWinPos is the post's own side; the winning side is m_pMng.m_eWinPos.
		EAtkPos eWinPos = m_pPost.m_ePos;
		m_byScoutLv = m_pPost.m_byScoutLV;

		m_sUI.sTitle.imgBox.color = (eWinPos == EAtkPos.ATK) ? Color.blue : Color.red;
		m_sUI.sTitle.imgBox.sprite = (eWinPos == EAtkPos.ATK) ? m_asprTitleBG[0] : m_asprTitleBG[1];
		m_sUI.sTitle.sInfo.txtTitle.text = m_pStr.Get_Post_War_Title(eWinPos, m_pPost.m_pMng.m_eWinPos);
		m_sUI.sTitle.sInfo.ptxtTime.text = m_pStr.Get_Time(m_pPost.m_pSTime, 2);

		int nCodedMsg;

		// nCodedMsg is 0 when the post's side and the winner are both ATK or both non-ATK, and 1
		// otherwise.
		if(eWinPos == EAtkPos.ATK)
			nCodedMsg = (m_pPost.m_pMng.m_eWinPos == EAtkPos.ATK) ? 0 : 1;
		else
			nCodedMsg = (m_pPost.m_pMng.m_eWinPos == EAtkPos.ATK) ? 1 : 0;

		// If ATK casts to 0 and the other side to 1: attacker who won gives 308, attacker who lost
		// 309, defender who lost 311, defender who won 310.
		nCodedMsg = 308 + (int)eWinPos * 2 + nCodedMsg;
		m_sUI.sTitle.sInfo.txtInfo.text = m_pStr.Get_InterMsg(nCodedMsg);

		// Removes the items of a previous build so repeated BackCall or UI_Reset calls do not
		// stack duplicates.
		for(int i=m_sUI.rtfList.childCount-1; i>-1; --i)
			Destroy(m_sUI.rtfList.GetChild(i).gameObject);
		RectTransform rtfList;

		// Running y offset, starting with a 5-unit top margin; it only grows more negative and its
		// negation becomes the content height.
		float fSize = -5;

		if(m_pPost.m_pMng.m_eBuild == EBuildName.MAIN)
		{
			// The guild entry of the post's own side supplies the plunder amounts below.
			Post_WarGuildInfo pInfo = m_pPost.m_pMng.m_apGuild[(int)eWinPos];

			m_sUI.txtWarPos.gameObject.SetActive(false);

			// The defense item is shown only for messages 308 and 311.
			if(nCodedMsg == 308
			|| nCodedMsg == 311)
			{
				rtfList = Instantiate(m_sUI.rtfDefPrefab);
				rtfList.SetParent(m_sUI.rtfList.transform);
				Post_Detail_Info_War_Def_ListItem pItem = rtfList.GetComponent<Post_Detail_Info_War_Def_ListItem>();

				rtfList.anchoredPosition = new Vector2(0, fSize);
				rtfList.localScale = Vector3.one;

				// When both the post's side and the winner are ATK, 30 is passed instead of the
				// stored scout level.
				if(m_pPost.m_ePos == EAtkPos.ATK
				&& m_pPost.m_pMng.m_eWinPos == EAtkPos.ATK)
					pItem.Set_Data(m_pPost.m_pMng.m_nFireTime,
						m_pPost.m_pMng.m_nDef, m_pPost.m_pMng.m_nDefMax, 30);
				else
					pItem.Set_Data(m_pPost.m_pMng.m_nFireTime,
						m_pPost.m_pMng.m_nDef, m_pPost.m_pMng.m_nDefMax, m_byScoutLv);

				fSize -= rtfList.sizeDelta.y;
			} //	if(nCodedMsg == 308 || nCodedMsg == 311)

			long[] alPlunder=null;

			// On the ATK side the current user's own plunder is used if the user appears in the
			// guild list; otherwise, and always on the other side, the four amounts of every
			// listed user are summed.
			if(eWinPos == EAtkPos.ATK)
			{
				for(int i=pInfo.m_listUser.Count-1; i>-1; --i)
					if(pInfo.m_listUser[i].m_lUID == m_pUser.m_lUID)
					{
						alPlunder = pInfo.m_listUser[i].m_alPlunder;
						break;
					} //	if(p...

				
				if(alPlunder == null)
				{
					alPlunder = new long[4];
					for(int i=pInfo.m_listUser.Count-1; i>-1; --i)
						for(int j=0; j<4; ++j)
							alPlunder[j] += pInfo.m_listUser[i].m_alPlunder[j];
				} //	if(null...
			}
			else
			{
				alPlunder = new long[4];
				for(int i=pInfo.m_listUser.Count-1; i>-1; --i)
					for(int j=0; j<4; ++j)
						alPlunder[j] += pInfo.m_listUser[i].m_alPlunder[j];
			} //	if(m_pPost.m_ePos...

			if(alPlunder != null)
			{
				// A single plunder item showing the whole four-value array is created as soon as
				// any amount is positive; if all four are zero or less, no plunder item appears.
				for(int i=0; i<4; ++i)
				{
					if(alPlunder[i] > 0)
					{
						rtfList = Instantiate(m_sUI.rtfPlunderPrefab);
						rtfList.SetParent(m_sUI.rtfList.transform);
						Post_Detail_Info_War_Res_ListItem pItem = rtfList.GetComponent<Post_Detail_Info_War_Res_ListItem>();
						pItem.Set_Data(eWinPos, alPlunder);

						rtfList.anchoredPosition = new Vector2(0, fSize);
						rtfList.localScale = Vector3.one;

						pInfo = m_pPost.m_pMng.m_apGuild[(int)eWinPos];

						// Unlike the defense item, the plunder item leaves a 5-unit gap below
						// itself.
						fSize -= rtfList.sizeDelta.y + 5;
						break;
					} //	if(alPlunder...
				} //	for(int i...
			} //	if(alPlunder...

			rtfList = Instantiate(m_sUI.rtfWarPrefab);
			rtfList.SetParent(m_sUI.rtfList.transform);
			Post_Detail_Info_War_Vs_ListItem pItem2 = rtfList.GetComponent<Post_Detail_Info_War_Vs_ListItem>();

			rtfList.anchoredPosition = new Vector2(0, fSize);
			rtfList.localScale = Vector3.one;

			// The versus item's Set_Data returns the height it used, which is subtracted directly
			// instead of reading sizeDelta.
			if(m_pPost.m_ePos == EAtkPos.ATK
			&& m_pPost.m_pMng.m_eWinPos == EAtkPos.ATK)
				fSize -= pItem2.Set_Data(m_pPost.m_pMng, m_byScoutLv, true);
			else
				fSize -= pItem2.Set_Data(m_pPost.m_pMng, m_byScoutLv);
		}
		else
		{
			switch(m_pPost.m_pMng.m_eBuild)
			{
				// Resource, king castle and king castle tower targets never get a defense item;
				// every other non-MAIN building follows the same 308/311 rule as MAIN.
				case EBuildName.WORLD_PRODUCT_FOOD:
				case EBuildName.WORLD_PRODUCT_WOOD:
				case EBuildName.WORLD_PRODUCT_STONE:
				case EBuildName.WORLD_PRODUCT_IRON:
				case EBuildName.WORLD_BIG_PRODUCT_FOOD:
				case EBuildName.WORLD_BIG_PRODUCT_WOOD:
				case EBuildName.WORLD_BIG_PRODUCT_STONE:
				case EBuildName.WORLD_BIG_PRODUCT_IRON:
				case EBuildName.WORLD_PRODUCT_REVERT_CASHPOINT:
				case EBuildName.WORLD_KING_CASTLE:
				case EBuildName.WORLD_KING_CASTLE_TOWER:
					break;

				default:
					if(nCodedMsg == 308
					|| nCodedMsg == 311)
					{
						rtfList = Instantiate(m_sUI.rtfDefPrefab);
						rtfList.SetParent(m_sUI.rtfList.transform);
						Post_Detail_Info_War_Def_ListItem pItem = rtfList.GetComponent<Post_Detail_Info_War_Def_ListItem>();

						rtfList.anchoredPosition = new Vector2(0, fSize);
						rtfList.localScale = Vector3.one;

						if(m_pPost.m_ePos == EAtkPos.ATK
						&& m_pPost.m_pMng.m_eWinPos == EAtkPos.ATK)
							pItem.Set_Data(m_pPost.m_pMng.m_nFireTime,
								m_pPost.m_pMng.m_nDef, m_pPost.m_pMng.m_nDefMax, 30);
						else
							pItem.Set_Data(m_pPost.m_pMng.m_nFireTime,
								m_pPost.m_pMng.m_nDef, m_pPost.m_pMng.m_nDefMax, m_byScoutLv);

						fSize -= rtfList.sizeDelta.y;
					} //	if(nCodedMsg == 308 || nCodedMsg == 311)
				break;
			} //	switch(m_pPost.m_pMng.m_eBuild)

			m_sUI.txtWarPos.gameObject.SetActive(true);
			// Non-MAIN wars show the target coordinates as "label : [x:y]"; MAIN hides this text.
			m_sUI.txtWarPos.text = (new StringBuilder(50)).
				AppendFormat("{0} : [{1}:{2}]", m_pStr.Get_InterMsg(202), m_pPost.m_pMng.m_shPosX, m_pPost.m_pMng.m_shPosY).ToString();

			rtfList = Instantiate(m_sUI.rtfWarPrefab);
			rtfList.SetParent(m_sUI.rtfList.transform);
			Post_Detail_Info_War_Vs_ListItem pItem2 = rtfList.GetComponent<Post_Detail_Info_War_Vs_ListItem>();

			rtfList.anchoredPosition = new Vector2(0, fSize);
			rtfList.localScale = Vector3.one;

			if(m_pPost.m_ePos == EAtkPos.ATK
			&& m_pPost.m_pMng.m_eWinPos == EAtkPos.ATK)
				fSize -= pItem2.Set_Data(m_pPost.m_pMng, m_byScoutLv, true);
			else
				fSize -= pItem2.Set_Data(m_pPost.m_pMng, m_byScoutLv);
		} //	if(m_pPost.m_pMng.m_eBuild == EBuildName.MAIN)

		// Example: a defense item 100 high, a plunder item 80 high and a versus item returning 200
		// give -5-100-85-200 = -390, so the list is 390 high.
		m_sUI.rtfList.sizeDelta = new Vector2(m_sUI.rtfList.sizeDelta.x, -fSize);
	} //	private void Set_UI()


	public void Chat_Link()
	{
		m_pSnd.PlayEffSound(1);

		// Sharing to the guild requires membership; otherwise center message 0 is shown and
		// nothing is sent.
		if(m_pUser.m_pGuild.m_nIdx > 0)
		{
			object[] aobjNetValue = new object[6];

			aobjNetValue[0] = 0;
			aobjNetValue[1] = m_pPost.m_lUID;

			int nIdx = 1 - (int)m_pPost.m_ePos;

			// Result code in slot 2: ATK side gives 10 if ATK won or 11 if not; the other side
			// gives 12 if the winner casts to 0 or 13 otherwise.
			if(m_pPost.m_ePos==EAtkPos.ATK)
			{
				nIdx = 0;

				if(m_pPost.m_pMng.m_eWinPos == EAtkPos.ATK)
					aobjNetValue[2] = 10;
				else
					aobjNetValue[2] = 11;
			}
			else
			{
				nIdx = 1;

				if((int)m_pPost.m_pMng.m_eWinPos == 0)
					aobjNetValue[2] = 12;
				else
					aobjNetValue[2] = 13;
			} //	if(m_pPost.m_ePos...

			// For MAIN the first listed user of the chosen side's guild is sent; other buildings
			// send 0L.
			if(m_pPost.m_pMng.m_eBuild == EBuildName.MAIN)
				aobjNetValue[3] = m_pPost.m_pMng.m_apGuild[nIdx].m_listUser[0].m_lUID;
			else
				aobjNetValue[3] = 0L;
			aobjNetValue[4] = (short)m_pPost.m_pMng.m_eBuild;
			// The eight resource buildings send an empty tag; every other building, including the
			// king castles here, sends the chosen side's guild tag.
			switch(m_pPost.m_pMng.m_eBuild)
			{
				case EBuildName.WORLD_PRODUCT_FOOD:
				case EBuildName.WORLD_PRODUCT_WOOD:
				case EBuildName.WORLD_PRODUCT_STONE:
				case EBuildName.WORLD_PRODUCT_IRON:
				case EBuildName.WORLD_BIG_PRODUCT_FOOD:
				case EBuildName.WORLD_BIG_PRODUCT_WOOD:
				case EBuildName.WORLD_BIG_PRODUCT_STONE:
				case EBuildName.WORLD_BIG_PRODUCT_IRON:
					aobjNetValue[5] = string.Empty;
					break;
				default:
					aobjNetValue[5] = m_pPost.m_pMng.m_apGuild[nIdx].m_strTag;
					break;
			}

			// Out codes 0 to 2 show center message 84, code 3 only reloads cash from the reply,
			// and any other code opens the generic error message.
			m_pNet.PushCmd(EProtocol.REQ_POST_SHARE_INFO, true, aobjNetValue, delegate(NetData data, ushort ushOutCode)
			{
				switch(ushOutCode)
				{
				case 0:
				case 1:
				case 2:
					m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(84));
					break;

				case 3:
					m_pUser.Load_Cash(data.m_pData);
					break;

				default:
					m_pNet.Start_ErrorMsg_Base(null);
					break;
				} //	switch(ushOutCode)
			});
		}
		else
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(0));
	} //	public void Chat_Link()

	public void Chat_WorldLink()
	{
		m_pSnd.PlayEffSound(1);

		// Same payload as Chat_Link, except slot 0 is 2 and no guild membership is checked.
		object[] aobjNetValue = new object[6];

		aobjNetValue[0] = 2;
		aobjNetValue[1] = m_pPost.m_lUID;

		int nIdx = 1 - (int)m_pPost.m_ePos;

		if(m_pPost.m_ePos==EAtkPos.ATK)
		{
			nIdx = 0;

			if(m_pPost.m_pMng.m_eWinPos == EAtkPos.ATK)
				aobjNetValue[2] = 10;
			else
				aobjNetValue[2] = 11;
		}
		else
		{
			nIdx = 1;

			if((int)m_pPost.m_pMng.m_eWinPos == 0)
				aobjNetValue[2] = 12;
			else
				aobjNetValue[2] = 13;
		} //	if(m_pPost.m_ePos...

		if(m_pPost.m_pMng.m_eBuild == EBuildName.MAIN)
			aobjNetValue[3] = m_pPost.m_pMng.m_apGuild[nIdx].m_listUser[0].m_lUID;
		else
			aobjNetValue[3] = 0L;
		aobjNetValue[4] = (short)m_pPost.m_pMng.m_eBuild;
		switch(m_pPost.m_pMng.m_eBuild)
		{
			case EBuildName.WORLD_PRODUCT_FOOD:
			case EBuildName.WORLD_PRODUCT_WOOD:
			case EBuildName.WORLD_PRODUCT_STONE:
			case EBuildName.WORLD_PRODUCT_IRON:
			case EBuildName.WORLD_BIG_PRODUCT_FOOD:
			case EBuildName.WORLD_BIG_PRODUCT_WOOD:
			case EBuildName.WORLD_BIG_PRODUCT_STONE:
			case EBuildName.WORLD_BIG_PRODUCT_IRON:
				aobjNetValue[5] = string.Empty;
				break;
			default:
				aobjNetValue[5] = m_pPost.m_pMng.m_apGuild[nIdx].m_strTag;
				break;
		}

		// The popup shows the shop entry of the user's expendable item 15 when owned, else shop
		// table entry 215.
		Bag_Item_Data pItem = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 15);
		object[] aobjMsg = new object[1]{
			pItem != null ? pItem.m_pShop : m_pTool.m_apShop[215]};

		// The request is sent only on YES; the payload was built beforehand and is captured by the
		// callback.
		m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Buy, 5, aobjMsg, delegate(EMsgBtn eBtn, object objMsg)
		{
			if(eBtn == EMsgBtn.YES)
			{
				m_pNet.PushCmd(EProtocol.REQ_POST_SHARE_INFO, true, aobjNetValue, delegate(NetData data, ushort ushOutCode)
				{
					switch(ushOutCode)
					{
					case 0:
					case 1:
					case 2:
						m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(84));
						break;

					// Here code 3 shows message 84 as well as reloading cash.
					case 3:
						m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(84));
						m_pUser.Load_Cash(data.m_pData);
						break;

					default:
						m_pNet.Start_ErrorMsg_Base(null);
						break;
					} //	switch(ushOutCode)
				});
			} //	if(eBtn...
		});
	} //	public void Chat_WorldLink()
} //	public class Inter_Post_Detail_Info_War
