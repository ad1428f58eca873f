// Stand-in for the game server's item and shop replies, part of GameServerStandIn: the bag, the
// shop's product list, buying, the port (added to the city) with its shop and attendance reward.
// It keeps the bag and the port's silver per connection and no purse: the offers are the same few
// rows of the stand-in data (src/Resources/dat, ShopData and PortShopData) on every reply, a
// purchase answers with the bought count added to the bag and the player's unchanged cash, an item
// use with the count left and what its row gives (resources, buffs and VIP points kept), a port
// sale with the login's amount less the amount sold and the silver plus its price, and a port
// purchase with the offer's item added and the silver less its price.
// Item speed-ups move the end of the work on a plot (m_dicWork) earlier by the item's time.
// Billing stays outside: a product bought with money gets its transaction id (REQ_TID_SET, the
// default reply) and then ends in the client's billing stand-in, which answers unpaid. Nothing is
// ever paid, so the 30-day pack's daily items (REQ_PORT_MCASH_GET) are refused.
using System;
using System.Collections.Generic;
using System.IO;

public partial class GameServerStandIn
{
	// Bag (RES_INVEN_ITEM_INFO): ShopData rows held, and the expendables (sent as 30000 + index).
	const short				SHOP_FOOD_PACK		= 120;
	const short				SHOP_VIP_BUFF		= 121;
	// A construction speed-up (item group 104, EExpendabilityItem.SPEED_UP_BUILD).
	const short				SHOP_BUILD_SPEED_UP	= 124;
	const int				BAG_BUILD_SPEED_UP_CNT = 3;
	// A speed-up of any work (item group 103, EExpendabilityItem.SPEED_UP_ALL).
	const short				SHOP_SPEED_UP_ALL	= 136;
	const int				BAG_SPEED_UP_ALL_CNT = 3;
	const short				EXPENDABLE_BASE		= 30000;
	const short				EXPENDABLE_MARCH_SPEED_UP = 30;
	const short				EXPENDABLE_STUDY_RESET = 21;
	const int				BAG_FOOD_PACK_CNT	= 3;
	// Products sold for money (RES_SHOP_INFO): the 30-day pack, the cash pack, the item pack.
	static readonly short[]	s_ashMoneyProduct	= { 55, 122, 123 };
	const int				PRODUCT_ID_LENGTH	= 36;
	// Item packs shown by the package button (RES_SHOP_BATANG).
	const short				SHOP_ITEM_PACK		= 123;
	// Port shop (RES_PORT_SHOP_INFO): 6 offers (PortShopData rows 0..5, paid in silver), 4 resources
	// to sell (food, wood, stone, iron), the silver held, time to the next free refresh.
	const int				PORT_BUY_CNT		= 6;
	const int				PORT_SELL_CNT		= 4;
	const int				PORT_SELL_AMOUNT	= 1000;
	const short				PORT_SELL_PRICE		= 10;
	// Enough for one offer (each PortShopData row costs 100).
	const int				PORT_SILVER			= 100;
	// PortShopData: i32 count, then shop index, count, silver price, cash price (i64 each).
	const int				PORT_OFFER_SIZE		= 4 * 8;
	const int				PORT_REFRESH_TIME	= 3600;
	// Attendance (RES_PORT_ATTEND_INFO): one reward a day for 7 days, the food pack each.
	const int				ATTEND_DAYS			= 7;
	// The port (its menu opens the attendance reward, the 30-day pack and the port shop) on a city
	// plot of its own.
	const short				PORT_TILE			= 15;
	const sbyte				PORT_LV				= 1;
	// The out code of the refused 30-day pack claim: the generic failure.
	const ushort			OUT_REFUSED			= ushort.MaxValue;

	partial void Add_Replies_Shop()
	{
		m_listCityBuild.Add(new CityBuild(PORT_TILE, (short)EBuildName.PORT, PORT_LV, EBuildState.IDLE));
		m_dicReply[EProtocol.REQ_INVEN_ITEM_INFO]	= Reply_InvenItemInfo;
		m_dicReply[EProtocol.REQ_INVEN_ITEM_USE]	= Reply_InvenItemUse;
		m_dicReply[EProtocol.REQ_SHOP_INFO]			= Reply_ShopInfo;
		m_dicReply[EProtocol.REQ_SHOP_BUY]			= Reply_ShopBuy;
		m_dicReply[EProtocol.REQ_SHOP_BATANG]		= Reply_ShopBatang;
		m_dicReply[EProtocol.REQ_PORT_SHOP_INFO]	= Reply_PortShopInfo;
		m_dicReply[EProtocol.REQ_PORT_SHOP_SELL]	= Reply_PortShopSell;
		m_dicReply[EProtocol.REQ_PORT_SHOP_BUY]		= Reply_PortShopBuy;
		m_dicRefuse[EProtocol.REQ_PORT_MCASH_GET]	= OUT_REFUSED;
		m_dicReply[EProtocol.REQ_PORT_ATTEND_INFO]	= Reply_PortAttendInfo;
		m_dicReply[EProtocol.REQ_PORT_ATTEND_GET]	= Reply_PortAttendGet;
	}

	private partial class ConnState
	{
		// The attendance days claimed.
		public sbyte			m_byAttendCnt;
	}

	private partial class ConnState
	{
		// The bag: item index as the client sends it (expendables as 30000 + index) and the count
		// held. At first food packs, a VIP buff, a march speed-up (not used from the bag), a lord
		// skill reset kit, construction speed-ups and speed-ups of any work.
		public readonly Dictionary<short, int> m_dicBag = new Dictionary<short, int>()
		{
			{ SHOP_FOOD_PACK, BAG_FOOD_PACK_CNT },
			{ SHOP_VIP_BUFF, 1 },
			{ EXPENDABLE_BASE + EXPENDABLE_MARCH_SPEED_UP, 1 },
			{ EXPENDABLE_BASE + EXPENDABLE_STUDY_RESET, 1 },
			{ SHOP_BUILD_SPEED_UP, BAG_BUILD_SPEED_UP_CNT },
			{ SHOP_SPEED_UP_ALL, BAG_SPEED_UP_ALL_CNT },
		};
		// The buffs' ends (by buff) and the VIP points that the items used gave.
		public readonly Dictionary<int, int> m_dicBuffEnd = new Dictionary<int, int>();
		public long m_lVipPoint;
		// The port's silver: what the sales and purchases left.
		public int m_nSilver = PORT_SILVER;
		// The start and end of the work running on a plot (construction, upgrade, research), by
		// plot, as the request that started it set them and item speed-ups moved them.
		public readonly Dictionary<short, int[]> m_dicWork = new Dictionary<short, int[]>();
	}

	// Adds nCnt of the item to the connection's bag (a negative count takes them) and returns the
	// count now held.
	private static int Bag_Add(short shIdx, int nCnt)
	{
		int nHeld;
		t_pConn.m_dicBag.TryGetValue(shIdx, out nHeld);
		nHeld = Math.Max(0, nHeld + nCnt);
		t_pConn.m_dicBag[shIdx] = nHeld;
		return nHeld;
	}

	// A bag entry as User_Data.Set_Bag_Item_Data reads it: i16 index, i32 count held after nCnt is
	// added.
	private static void Write_BagItem(DataParser pOut, short shIdx, int nCnt)
	{
		pOut.WriteInt16(shIdx);
		pOut.WriteInt32(Bag_Add(shIdx, nCnt));
	}

	// The work on the plot (start, end; now and now when none was started) with its end moved
	// earlier by an item speed-up: the item's time (its ShopData row's count) times nCnt used.
	private static int[] Work_SpeedUp(short shTile, short shItem, int nCnt)
	{
		int[] anWork;
		if (!t_pConn.m_dicWork.TryGetValue(shTile, out anWork))
		{
			int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			anWork = t_pConn.m_dicWork[shTile] = new int[] { nNow, nNow };
		}
		anWork[1] -= Item_Time(shItem) * nCnt;
		return anWork;
	}

	// The seconds one item of bag index shIdx takes off a work: its ShopData row's count, as
	// Build_Info.Build_SpeedUpItemMsgCB reckons it (0 for an expendable or no such row).
	private static int Item_Time(short shIdx)
	{
		TShopData pRow = Shop_Row(shIdx);
		return pRow == null ? 0 : pRow.nCnt;
	}

	// The ShopData row of bag index shIdx (null for an expendable or no such row).
	private static TShopData Shop_Row(short shIdx)
	{
		string strPath = Find_DatFile("ShopData.bytes");
		if (strPath == null || shIdx < 0 || shIdx >= EXPENDABLE_BASE)
			return null;
		DataParser pData = new DataParser(File.ReadAllBytes(strPath));
		int nRows = pData.ReadInt32();
		for (int i = 0; i < nRows; ++i)
		{
			TShopData pRow = new TShopData(i, pData);
			if (i == shIdx)
				return pRow;
		}
		return null;
	}

	// RES_INVEN_ITEM_USE (Bag_Item_Data.Use_Item): i8 kind given, i16 its index, i32 count of the
	// item held less the count used, then what the used item's ShopData row gives, its count times
	// the count used: RESITEM the resource held with it (stamina: i32 and its time, else i64); BUFF
	// i32 its end from now, i32 value 0; VIP_POINT i8 VIP level, i32 points into it, i32 the VIP
	// buff's end. Any other kind is sent as NONE: nothing else given.
	private void Reply_InvenItemUse(DataParser pReq, DataParser pOut)
	{
		short shIdx = pReq.ReadInt16();
		int nCnt = pReq.ReadInt32();
		TShopData pRow = Shop_Row(shIdx);
		bool bGives = pRow != null && (pRow.eKind == EItemKind.RESITEM || pRow.eKind == EItemKind.BUFF
			|| (pRow.eKind == EItemKind.EXPENDABILITYITEM && pRow.nGetIdx == (int)EExpendabilityItem.VIP_POINT));
		EItemKind eKind = bGives ? pRow.eKind : EItemKind.NONE;
		pOut.WriteInt8((sbyte)eKind);
		pOut.WriteInt16((short)(eKind == EItemKind.NONE ? 0 : pRow.nGetIdx));
		pOut.WriteInt32(Bag_Add(shIdx, -nCnt));
		if (eKind == EItemKind.NONE)
			return;
		long lGot = (long)pRow.nCnt * nCnt;
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		switch (eKind)
		{
		case EItemKind.RESITEM:
			long lHeld = Res_Add(pRow.nGetIdx, lGot);
			if (pRow.nGetIdx == (int)EResItem.STAMINA)
			{
				pOut.WriteInt32((int)lHeld);
				pOut.WriteInt32(nNow);
			}
			else
				pOut.WriteInt64(lHeld);
			break;
		case EItemKind.BUFF:
			t_pConn.m_dicBuffEnd[pRow.nGetIdx] = nNow + (int)lGot;
			pOut.WriteInt32(nNow + (int)lGot);
			pOut.WriteInt32(0);
			break;
		default:
			t_pConn.m_lVipPoint += lGot;
			long lLeft = t_pConn.m_lVipPoint;
			sbyte byLV = 0;
			TVipData[] apVip = Vip_Rows();
			for (; byLV < apVip.Length - 1 && lLeft >= apVip[byLV].lPoint; ++byLV)
				lLeft -= apVip[byLV].lPoint;
			int nVipEnd;
			t_pConn.m_dicBuffEnd.TryGetValue((int)EBuffKind.VIP, out nVipEnd);
			pOut.WriteInt8(byLV);
			pOut.WriteInt32((int)lLeft);
			pOut.WriteInt32(nVipEnd);
			break;
		}
	}

	// Adds lCnt of the resource to what the connection holds and returns the count now held: food
	// to iron as the other replies send them, the others as the login's (cash, stamina) plus what
	// was given.
	private static long Res_Add(int nRes, long lCnt)
	{
		if (nRes <= (int)EResItem.IRON)
			return t_pConn.m_alRes[nRes] += lCnt;
		t_pConn.m_alResGot[nRes] += lCnt;
		long lLogin = nRes == (int)EResItem.STAMINA ? TDefine.MAXSTAMINA
			: nRes == (int)EResItem.CASHPOINT || nRes == (int)EResItem.REVERT_CASHPOINT ? CASH : 0;
		return lLogin + t_pConn.m_alResGot[nRes];
	}

	// The VipData rows: the points each VIP level takes.
	private static TVipData[] Vip_Rows()
	{
		DataParser pData = new DataParser(File.ReadAllBytes(Find_DatFile("VipData.bytes")));
		TVipData[] apVip = new TVipData[pData.ReadInt32()];
		for (int i = 0; i < apVip.Length; ++i)
			apVip[i] = new TVipData(pData);
		return apVip;
	}

	// RES_INVEN_ITEM_INFO (User_Data.LoadBagList): i16 count, (i16 index, i32 count) each: the
	// connection's bag.
	private void Reply_InvenItemInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16((short)t_pConn.m_dicBag.Count);
		foreach (KeyValuePair<short, int> pItem in t_pConn.m_dicBag)
		{
			pOut.WriteInt16(pItem.Key);
			pOut.WriteInt32(pItem.Value);
		}
	}

	// RES_SHOP_INFO (Tool_Data.Sync_ShopInfo), type 0: the products sold for money with their store
	// ids, then empty lists (no pack buff, extra items, icons, badges, best, discounts, guild).
	private void Reply_ShopInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt8(0);
		pOut.WriteInt16((short)s_ashMoneyProduct.Length);
		foreach (short shIdx in s_ashMoneyProduct)
		{
			pOut.WriteInt16(shIdx);
			Write_Fixed(pOut, "product_" + shIdx, PRODUCT_ID_LENGTH);
		}
		pOut.WriteInt32(0);			// pack buff start
		pOut.WriteInt32(0);			// pack buff end
		pOut.WriteBoolean(false);	// pack buff in use
		pOut.WriteInt16(0);			// extra items
		pOut.WriteInt16(0);			// domestic icons
		pOut.WriteInt16(0);			// badges
		pOut.WriteInt16(0);			// best
		pOut.WriteInt32(0);			// discount version
		pOut.WriteInt16(0);			// discounts
		pOut.WriteInt16(0);			// extra item data
		pOut.WriteInt16(0);			// guild rewards
	}

	// RES_SHOP_BUY (TShopData.BuyCB, out 0): cash, bound cash, i8 bag entries (i16 index, i32 count):
	// the row asked for with the count held plus the count bought; i8 bonus count.
	private void Reply_ShopBuy(DataParser pReq, DataParser pOut)
	{
		short shIdx = pReq.ReadInt16();
		int nCnt = pReq.ReadInt32();
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		pOut.WriteInt8(1);
		Write_BagItem(pOut, shIdx, nCnt);
		pOut.WriteInt8(0);
	}

	// RES_SHOP_BATANG (Tool_Data.View_BatanPackageInfo): the item pack as domestic icon and shown;
	// no best.
	private void Reply_ShopBatang(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(1);
		pOut.WriteInt16(SHOP_ITEM_PACK);
		pOut.WriteInt16(1);
		pOut.WriteInt16(SHOP_ITEM_PACK);
		pOut.WriteInt16(0);
	}

	// RES_PORT_SHOP_INFO (Inter_Port_Shop.Load_Data): cash, bound cash, 6 offers (bool cash, i16
	// PortShopData row, i8 bought), 4 sell rows (i32 amount, i16 price, i8 sold), i32 silver,
	// i32 time of the next free refresh (now or past would ask again every frame). The silver is
	// the connection's.
	private void Reply_PortShopInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		for (int i = 0; i < PORT_BUY_CNT; ++i)
		{
			pOut.WriteBoolean(false);
			pOut.WriteInt16((short)i);
			pOut.WriteInt8(0);
		}
		for (int i = 0; i < PORT_SELL_CNT; ++i)
		{
			pOut.WriteInt32(PORT_SELL_AMOUNT);
			pOut.WriteInt16(PORT_SELL_PRICE);
			pOut.WriteInt8(0);
		}
		pOut.WriteInt32(t_pConn.m_nSilver);
		pOut.WriteInt32((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + PORT_REFRESH_TIME);
	}

	// RES_PORT_SHOP_SELL (Port_Shop_List_Item.SellItem): i32 silver, i64 total of the resource sold:
	// the connection's silver plus the sale's price, the resource held less this sale. Request: i8
	// the sell row (food, wood, stone, iron).
	private void Reply_PortShopSell(DataParser pReq, DataParser pOut)
	{
		sbyte byRes = pReq.ReadInt8();
		t_pConn.m_nSilver += PORT_SELL_PRICE;
		t_pConn.m_alRes[byRes] -= PORT_SELL_AMOUNT;
		pOut.WriteInt32(t_pConn.m_nSilver);
		pOut.WriteInt64(t_pConn.m_alRes[byRes]);
	}

	// RES_PORT_SHOP_BUY (Port_Shop_List_Item.BuyItem): i32 silver, the bag entry (i16 index, i32
	// count), cash and bound cash: the offer at the position asked for (PortShopData row of that
	// number, as RES_PORT_SHOP_INFO sends them) with the count held plus the offer's count, the
	// connection's silver less its price.
	private void Reply_PortShopBuy(DataParser pReq, DataParser pOut)
	{
		string strPath = Find_DatFile("PortShopData.bytes");
		DataParser pData = new DataParser(File.ReadAllBytes(strPath));
		pData.m_nOffset = 4 + pReq.ReadInt8() * PORT_OFFER_SIZE;
		short shItem = (short)pData.ReadInt64();
		int nCnt = (int)pData.ReadInt64();
		int nPrice = (int)pData.ReadInt64();
		t_pConn.m_nSilver -= nPrice;
		pOut.WriteInt32(t_pConn.m_nSilver);
		Write_BagItem(pOut, shItem, nCnt);
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
	}

	// RES_PORT_ATTEND_INFO (DayReward.Load_Data): i8 days claimed, bool claimed today, i8 count,
	// (i16 index, i32 count) per day; the reward popup shows 7 days. The days the connection claimed
	// (one a day: claimed today once one is).
	private void Reply_PortAttendInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt8(t_pConn.m_byAttendCnt);
		pOut.WriteBoolean(t_pConn.m_byAttendCnt > 0);
		pOut.WriteInt8(ATTEND_DAYS);
		for (int i = 0; i < ATTEND_DAYS; ++i)
		{
			pOut.WriteInt16(SHOP_FOOD_PACK);
			pOut.WriteInt32(i + 1);
		}
	}

	// RES_PORT_ATTEND_GET (DayReward.Get_Item): i8 the days claimed with this one, the bag entry
	// (i16 index, i32 count held) of this day's reward as RES_PORT_ATTEND_INFO lists it. The day
	// also counts in the daily quests' logins, as the client counts it (DAY_ATTEND).
	private void Reply_PortAttendGet(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt8(++t_pConn.m_byAttendCnt);
		Write_BagItem(pOut, SHOP_FOOD_PACK, t_pConn.m_byAttendCnt);
		t_pConn.m_anDayCnt[QUESTS_DAY_ATTEND_AT]++;
	}
}
