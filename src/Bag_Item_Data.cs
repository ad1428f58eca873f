/*
 * Represents one stack in the player's bag: a kind, an index and a count, either loaded from
 * server data or built directly. Shop items are resolved through the shared shop table in m_pTool.
 * Several queries (maximum, sub-tab, twin check, overflow) either use the item's own kind and
 * index or defer to that shop entry. Using an item does one of three things: it routes two
 * expendables to user methods, fails other non-shop items at once with 65535, or sends a use
 * request for shop items. That request's reply updates the count and applies the granted reward to
 * the user before the stored callback runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bag_Item_Data : MgrClass
{
	public EItemKind	m_eItemKind;
	/// <summary>
	/// Index whose meaning depends on m_eItemKind: a shop table slot for SHOP, an
	/// EExpendabilityItem value for EXPENDABILITYITEM, and an index within the kind's own enum or
	/// table elsewhere.
	/// </summary>
	public int			m_nIdx;
	public int			m_nCnt;

	/// <summary>
	/// Callback kept from the latest Use_Item call. The network reply invokes this field rather
	/// than the argument, so a later Use_Item before the reply arrives replaces the callback that
	/// reply will run.
	/// </summary>
	NetDelegate		m_Use_ItemCB;

	//-----------------------------------------------------------------------------------------------------
	public Bag_Item_Data(DataParser pData)
	{
        // Shares DataLoad, so the kind and offset rules there decide what this stack holds.
        DataLoad(pData);
	}
	//=====================================================================================================
	public Bag_Item_Data(EItemKind eKind, int nIdx, int nCnt)
	{
		m_eItemKind			= eKind;
		m_nIdx				= nIdx;
		m_nCnt				= nCnt;
	}

	public TShopData		m_pShop { get { return Get_ShopItem(); } }
	//-----------------------------------------------------------------------------------------------------
	TShopData Get_ShopItem()
	{
		// Expendables listed below map to a fixed shop table slot; for example, RED_BEAD reads
		// m_apShop[178]. Unlisted expendables and every other kind index the table with m_nIdx
		// unchanged.
		int nIdx = m_nIdx;

		switch ( m_eItemKind )
		{
		case EItemKind.EXPENDABILITYITEM:
			switch( (EExpendabilityItem)m_nIdx )
			{
			case EExpendabilityItem.BLUE_BEAD:		nIdx = 174;		break;
			case EExpendabilityItem.RED_BEAD:		nIdx = 178;		break;
			case EExpendabilityItem.RAINBOW_BEAD:	nIdx = 182;		break;
			case EExpendabilityItem.TREA_ENCHANT:	nIdx = 188;		break;
			case EExpendabilityItem.EMPEROR_SWORD:	nIdx = 167;		break;	//황제의 검
			case EExpendabilityItem.BUILD_MOVE:		nIdx = 93;		break;
			case EExpendabilityItem.NICK_NAME_CHANGE:		nIdx = 160;		break;
			case EExpendabilityItem.PROFILE_CHANGE:			nIdx = 161;		break;
			case EExpendabilityItem.MOVE_CASTLE_RANDOM:		nIdx = 157;		break;
			case EExpendabilityItem.MOVE_CASTLE_AREA:		nIdx = 158;		break;
			case EExpendabilityItem.MOVE_CASTLE:			nIdx = 159;		break;
			case EExpendabilityItem.CORPS_RETURN:			nIdx = 162;		break;
			case EExpendabilityItem.CORPS_RETURN_3SEC:		nIdx = 163;		break;
			case EExpendabilityItem.USER_STUDY_INIT:		nIdx = 173;		break;
			case EExpendabilityItem.RALLY_RETURN:			nIdx = 208;		break;

			case EExpendabilityItem.WORLD_LINK:				nIdx = 215;		break;

			case EExpendabilityItem.LUCK_COUPON:			nIdx = 250;		break;

			case EExpendabilityItem.LOTTERY_COUPON:			nIdx = 251;		break;
			case EExpendabilityItem.OLD_COUPON:				nIdx = 252;		break;
			case EExpendabilityItem.JACKPOT_ITEM:			nIdx = 253;		break;
			case EExpendabilityItem.WHEEL_COUPON:			nIdx = 254;		break;
			}
			break;
		}

		return m_pTool.m_apShop[nIdx];
	}

	//=====================================================================================================
	/// <summary>
	///  이름
	/// </summary>
	public string	Get_Name()
	{
		return m_pStr.Get_BagItemName( m_eItemKind, m_nIdx );
	}
	//-----------------------------------------------------------------------------------------------------
	/// <summary>
	///  인포
	/// </summary>
	public string	Get_Info()
	{
		return m_pStr.Get_BagItemInfo( m_eItemKind, m_nIdx );
	}
	//=====================================================================================================
	/// <summary>
	/// 서버에 Req로 아이템 사용을 할것인가.
	/// </summary>
	public bool		IS_BagUse()
	{
		// Expendables never reach the shop lookup, because the inner switch returns for every
		// value. It returns true only for the two items that are handled through user requests in
		// Use_Item.
		switch ( m_eItemKind )
		{
		case EItemKind.EXPENDABILITYITEM:
			switch ((EExpendabilityItem)m_nIdx )
			{
			case EExpendabilityItem.USER_STUDY_INIT:
			case EExpendabilityItem.NICK_NAME_CHANGE:
				return true;
			default:
				return false;
			}
		}

		// Other kinds are judged by what their shop entry grants. The expendables listed there
		// return false, while anything else, including unlisted expendables and non-expendable
		// kinds, falls through to true.
		TShopData pShop = m_pShop;
		switch ( pShop.eKind )
		{
		case EItemKind.EXPENDABILITYITEM:
			switch ((EExpendabilityItem)pShop.nGetIdx )
			{
			case EExpendabilityItem.USER_STUDY_INIT:
				return true;

			case EExpendabilityItem.ADD_GEN:
			case EExpendabilityItem.ADD_TREA:
			case EExpendabilityItem.SPEED_UP_ALL:
			case EExpendabilityItem.SPEED_UP_BUILD:
			case EExpendabilityItem.SPEED_UP_MAKEARMY:
			case EExpendabilityItem.SPEED_UP_STUDY:
			case EExpendabilityItem.SPEED_UP_CURE:
			case EExpendabilityItem.ADD_CP:
			case EExpendabilityItem.SPEED_UP_MOVE:
			case EExpendabilityItem.ADD_WARCP:

			case EExpendabilityItem.WORLD_LINK:

			case EExpendabilityItem.LUCK_COUPON:

			case EExpendabilityItem.LOTTERY_COUPON:
			case EExpendabilityItem.OLD_COUPON:
			case EExpendabilityItem.JACKPOT_ITEM:
			case EExpendabilityItem.WHEEL_COUPON:
				return false;
			}
			break;
		}
		return true;
	}

	//=====================================================================================================
	/// <summary>
	/// 로드
	/// </summary>
	public void DataLoad(DataParser pData)
	{
		m_eItemKind		= EItemKind.SHOP;
		// Stored indices of 30000 and above mark expendables: a read of 30012 becomes
		// EXPENDABILITYITEM with index 12, while 29999 stays a SHOP index.
		m_nIdx			= pData.ReadInt16();
		if ( m_nIdx > 29999 )
		{
			m_eItemKind		= EItemKind.EXPENDABILITYITEM;
			m_nIdx			-= 30000;
		}
		// The count follows the index in the stream, so these two reads must stay in this order.
		m_nCnt			= pData.ReadInt32();
	}

	//=====================================================================================================
	/// <summary>
	/// 쌍둥이 아이템 체크
	/// </summary>
	public bool IS_TwinsItem( EItemKind eKind, int nIdx )
	{
		// Empty stacks never match, even when kind and index agree.
		if ( m_nCnt < 1 )
			return false;

		if ( m_eItemKind == eKind && m_nIdx == nIdx )
			return true;

		// Shop stacks can also match through the shop entry's own twin rule.
		if ( m_eItemKind == EItemKind.SHOP && m_pTool.m_apShop[m_nIdx].IS_TwinsItem(eKind, nIdx) )
			return true;

		return	false;
	}

    //=====================================================================================================
    /// <summary>
    /// 수량 수정 녹화세이브 때문에...
    /// </summary>
    public void Set_Cnt(int nCnt)
    {
        // Adds the argument to the current count rather than replacing it, so a negative value
        // lowers it; 5 followed by Set_Cnt(-2) leaves 3.
        m_nCnt += nCnt;
    }

	//=====================================================================================================
	/// <summary>
	/// 아이템 최대치
	/// </summary>
	public long Get_MaxCnt()
	{
		switch ( this.m_eItemKind )
		{
		// Shop items use the limit of the kind and index their shop entry grants, not of the shop
		// slot itself.
		case EItemKind.SHOP:	return m_pMula.Get_ItemMax( m_pShop.eKind, m_pShop.nGetIdx );
		}
		return m_pMula.Get_ItemMax( m_eItemKind, m_nIdx );
	}

	/// <summary>
	/// 오버여부
	/// </summary>
	public bool OverCheck(int nCnt)
	{
		switch ( m_eItemKind )
		{
		// Only shop items can overflow; every other kind reports false.
		case EItemKind.SHOP:	return m_pShop.UseOverCheck(nCnt);
		}
		return false;
	}
	//=====================================================================================================
	/// <summary>
	/// 아이템 사용
	/// </summary>
	public void Use_Item( int nCnt, NetDelegate pCB )
	{
		m_Use_ItemCB = pCB;

		// Non-shop items never send the inventory use request. Name change and study reset go
		// through user methods with 0 and the callback, and any other non-shop item reports 65535
		// to the callback immediately.
		if ( m_eItemKind != EItemKind.SHOP )
		{
			switch ( m_eItemKind )
			{
			case EItemKind.EXPENDABILITYITEM:
				switch ((EExpendabilityItem)m_nIdx)
				{
				case EExpendabilityItem.NICK_NAME_CHANGE:	m_pUser.Name_Change( 0, pCB );		return;
				case EExpendabilityItem.USER_STUDY_INIT:	m_pUser.Study_Init( 0, pCB );		return;
				}
				break;
			}
			pCB( 65535 );
			return;
		}

		//--
		m_pNet.PushCmd(	EProtocol.REQ_INVEN_ITEM_USE, true,
						new object[] { m_nIdx, nCnt }, 
						new NetResponscall( (NetData data, ushort ushOutCode)=>{
		
			// A zero out code means success. Any other code shows the base error message and still
			// reaches the callback at the end.
			if ( ushOutCode == 0 )
			{
				if ( m_eItemKind == EItemKind.SHOP )
				{
					// Using one of these shop slots advances both the quest and daily quest
					// GEN_PACK counters by the shop entry's count.
					switch ( m_nIdx )
					{
					case 67:
					case 68:
					case 69:
					case 70:
					case 71:
					case 72:
					case 73:
					case 74:
					case 75:
					case 76:
					case 77:
					case 78:
					case 79:
                    case 249:
						m_pUser.m_pQuest.Check_Quest( EQuestKind.GEN_PACK, 0, 0, m_pShop.nCnt );
						m_pUser.m_pDayQuest.Check_Quest( EQuestKind.GEN_PACK, 0, 0, m_pShop.nCnt );
						break;
					}
				}

				int		nTemp;
				int		nReadCnt;
				// The reply starts with the granted kind, its index and this stack's new count.
				// The rest of the payload depends on the kind, so the reads must follow this exact
				// order.
				EItemKind	eEItemKind = (EItemKind)data.m_pData.ReadInt8();
				int		nValue	= data.m_pData.ReadInt16();
				m_nCnt			= data.m_pData.ReadInt32();

				switch ( eEItemKind )
				{
				case EItemKind.RESITEM:
					// Stamina carries a 32-bit amount followed by a timer value; other resources
					// carry a single 64-bit amount.
					if ( (EResItem)nValue == EResItem.STAMINA )
					{
						m_pUser.m_alRes[nValue]	= data.m_pData.ReadInt32();
						nTemp = data.m_pData.ReadInt32();
						m_pUser.m_pStaminaTime.Set_Time( nTemp );
					}
					else
						m_pUser.m_alRes[nValue]	= data.m_pData.ReadInt64();
					break;

				case EItemKind.EXPENDABILITYITEM:
					switch ( (EExpendabilityItem)nValue )
					{
					case EExpendabilityItem.VIP_POINT:
						m_pUser.m_nVipLV			= data.m_pData.ReadInt8();
						m_pUser.m_lVipExp			= data.m_pData.ReadInt32();
						nTemp = data.m_pData.ReadInt32();
						m_pUser.m_apBuff[(int)EBuffKind.VIP].Set_EndTime( nTemp );				
						break;

					case EExpendabilityItem.USER_EXP:
						m_pUser.Load_LV_Sync( data.m_pData ); 
						break;

					default:
						m_pUser.Set_Bag_Item_Data( data.m_pData );
						break;
					}
					break;

				case EItemKind.ARMY:
					// A second 8-bit index selects the entry within the army row before its 64-bit
					// total.
					nReadCnt				= data.m_pData.ReadInt8();
					m_pUser.m_apArmyCnt[nValue][nReadCnt].m_lTotalCnt	= data.m_pData.ReadInt64();
					break;

				case EItemKind.GENERAL:
					// Each general is loaded and inserted into the user, and the instance
					// Insert_Gen returns is the one shown. Exactly 10 or 5 generals play the
					// matching card pack animation; any other count, zero included, opens the list
					// popup.
					nReadCnt					= data.m_pData.ReadInt16();
					List<General> pListGen		= new List<General>();
					for ( int i=0; i<nReadCnt; ++i )
					{
						General pGen			= new General();
						pGen.DataLoad( data.m_pData );
						pListGen.Add( m_pUser.Insert_Gen(pGen) );
					}
                    if ( nReadCnt == 10 )    // 10개짜리 카드팩
                        m_pMsg.Start_CardPackAni(pListGen);
                    else if ( nReadCnt == 5 )   // 5개짜리 카드팩
                        m_pMsg.Start_CardPackAni_5( pListGen );
                    else
					    m_pMsg.Set_Msg( EMsgPopup.Msg_GenList, 0, new object[] { pListGen } );
                    break;

				case EItemKind.TREASURE:
					// Treasures follow the same count-then-records layout and always end in the
					// list popup.
					nReadCnt					= data.m_pData.ReadInt16();
					object[] apTreaTemp			= new object[nReadCnt];
					for ( int i=0; i<nReadCnt; ++i )
					{
						Treasure pTrea			= new Treasure();
						pTrea.DataLoad( data.m_pData );
						apTreaTemp[i]			= m_pUser.Insert_Tr(pTrea);
					}
					m_pMsg.Set_Msg( EMsgPopup.Msg_TrList, 0, apTreaTemp );
					break;

				case EItemKind.BUFF:
					// The end time is read before the value. The sound step between them reads
					// nothing, and buff kinds not listed play no sound.
					nTemp = data.m_pData.ReadInt32();
					m_pUser.m_apBuff[nValue].Set_EndTime( nTemp );
					switch ( nValue )
					{
					case (int)EBuffKind.AUTO_REPAIR:		m_pSnd.PlayEffSound(4);		break;
					case (int)EBuffKind.ATK_PLUS:			m_pSnd.PlayEffSound(9);		break;
					case (int)EBuffKind.LUCK_PLUS:			m_pSnd.PlayEffSound(10);	break;
					case (int)EBuffKind.CASTLE:				case (int)EBuffKind.CHECK_SHOW:
					case (int)EBuffKind.WORLD:				case (int)EBuffKind.TILE_MOVE:
					case (int)EBuffKind.FLAG_RESET:			m_pSnd.PlayEffSound(11);	break;

					case (int)EBuffKind.GEN_ATK_UP:			case (int)EBuffKind.GEN_LOYALY_UP:
					case (int)EBuffKind.GEN_LUCK_UP:		m_pSnd.PlayEffSound(12);	break;
					}
					m_pUser.m_apBuff[nValue].m_lValue = data.m_pData.ReadInt32();
					break;
				}
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base(null);
			}

			// Runs on both success and failure, after all reply data has been applied.
			m_Use_ItemCB( ushOutCode );
		}));
	}

	/// <summary>
	/// 소비 탭에 있는 타입인가
	/// </summary>
	public EBagSub Get_BagSubType()
	{
		// Picks the bag sub-tab. Unlisted expendables fall through to ETC, VIP buffs go to ETC and
		// other buffs to DA, and shop items defer to their shop entry.
		switch ( m_eItemKind )
		{
		case EItemKind.RESITEM:					return EBagSub.DA;
		case EItemKind.EXPENDABILITYITEM:
			switch ( (EExpendabilityItem)m_nIdx )
			{
			case EExpendabilityItem.BLUE_BEAD:
			case EExpendabilityItem.RED_BEAD:
			case EExpendabilityItem.RAINBOW_BEAD:
			case EExpendabilityItem.TREA_ENCHANT:
			case EExpendabilityItem.ADD_TREA:
				return EBagSub.BUFF;
			}
			break;
		case EItemKind.ARMY:					return EBagSub.WAR;
		case EItemKind.GENERAL:					return EBagSub.BUFF;
		case EItemKind.TREASURE:				return EBagSub.BUFF;
		case EItemKind.BUFF:
			switch ( m_nIdx )
			{
			case (int)EBuffKind.VIP:			return EBagSub.ETC;
			default:							return EBagSub.DA;
			}
		case EItemKind.SHOP:					return m_pShop.Get_BagSubType();
		}
		return EBagSub.ETC;
	}
}
