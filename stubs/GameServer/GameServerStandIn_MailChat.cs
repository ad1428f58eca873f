// Stand-in for the game server's mail and chat replies (jobs 22 Mail, 23 Chat): the mail list and
// the world chat carry a few rows so their screens have something to show and act on, collecting
// a mail's attachment shows it, and a chat line sent (world, guild or group) comes back as the
// server's copy of it, sent to every player online; the world lines a connection sent are kept in
// its world chat, and its lines and rooms carry its player's name (as renamed). No rule is kept:
// every other mail and chat
// request gets the default reply (out code 0, zeros: no mail kept back, nothing gained, empty
// lists).
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

public partial class GameServerStandIn
{
	// The other player named in the rows (the client's own UID comes from the login).
	const int				MAILCHAT_OTHER_UID				= 1002;
	// One row of each kind, numbered 1 (the client keeps each UID once).
	const long				MAILCHAT_ROW_UID				= 1;
	// The enemy-scout report is older than the mail screen's 30 days, so the screen offers to
	// clear it (Inter_Post_List.Delete_30Day_Post).
	const int				MAILCHAT_OLD_MAIL_AGE			= 31 * 24 * 3600;
	// The attachment of the system mail: 1000 food (EItemKind.RESITEM, EResItem.FOOD).
	const int				MAILCHAT_GIFT_CNT				= 1000;
	// The client's plunder in the war report: food.
	const long				MAILCHAT_PLUNDER				= 100;
	const short				MAILCHAT_OTHER_X				= 610;
	const short				MAILCHAT_OTHER_Y				= 590;
	const int				MAILCHAT_GROUP_USER_CNT			= 3;
	const sbyte				MAILCHAT_AI_LV					= 2;
	const int				MAILCHAT_POST_ITEM_SLOTS		= 6;
	const int				MAILCHAT_ARMY_SLOTS				= 8;
	// A line sent goes to the players online this long after its request's reply.

	// The world lines the connection sent (Chat_Data.Load_AllChat records, as RES_CHAT_SEND sent).
	private partial class ConnState
	{
		public readonly List<byte[]> m_listWorldLine = new List<byte[]>();
		// REQ_POST_GROUP_CHAT_INVITE: the players invited into each chat room, by the room's UID.
		public readonly Dictionary<long, List<int>> m_dicChatRoomUser = new Dictionary<long, List<int>>();
	}

	partial void Add_Replies_MailChat()
	{
		m_dicReply[EProtocol.REQ_POST_LIST]					= Reply_PostList;
		m_dicReply[EProtocol.REQ_POST_ITEM_GET]				= Reply_PostItemGet;
		m_dicReply[EProtocol.REQ_CHAT_REALM]				= Reply_ChatRealm;
		m_dicReply[EProtocol.REQ_CHAT_SEND]					= Reply_ChatSend;
		m_dicReply[EProtocol.REQ_POST_GROUP_CHAT]			= Reply_PostGroupChat;
		m_dicReply[EProtocol.REQ_POST_GROUP_CHAT_CREATE]	= Reply_PostGroupChatCreate;
		m_dicReply[EProtocol.REQ_POST_GROUP_CHAT_INVITE]	= Reply_PostGroupChatInvite;
		m_dicReply[EProtocol.REQ_POST_GROUP_CHAT_INVITE_LIST] = Reply_PostGroupChatInviteList;
	}

	// RES_POST_GROUP_CHAT_INVITE (Inter_Post_Chatting, nothing read). Request: the room's UID, i8
	// count, the players' UIDs: kept as the room's members.
	private void Reply_PostGroupChatInvite(DataParser pReq, DataParser pOut)
	{
		long lGroup = pReq.ReadInt64();
		List<int> listUser;
		if (!t_pConn.m_dicChatRoomUser.TryGetValue(lGroup, out listUser))
			t_pConn.m_dicChatRoomUser[lGroup] = listUser = new List<int>();
		int nCnt = pReq.ReadInt8();
		for (int i = 0; i < nCnt; ++i)
			listUser.Add(pReq.ReadInt32());
	}

	// RES_POST_GROUP_CHAT_INVITE_LIST (Post_Chatting_Group.UserList): i8 count, the UIDs of the
	// players invited into the room asked for.
	private void Reply_PostGroupChatInviteList(DataParser pReq, DataParser pOut)
	{
		List<int> listUser;
		if (!t_pConn.m_dicChatRoomUser.TryGetValue(pReq.ReadInt64(), out listUser))
			listUser = new List<int>();
		pOut.WriteInt8((sbyte)listUser.Count);
		foreach (int nUID in listUser)
			pOut.WriteInt32(nUID);
	}

	// RES_POST_LIST (User_Data.LoadPostList): chat groups, chat lines, system, guild, war,
	// enemy-scout, scout, AI and gathering mail, each an i16 count and its records.
	private void Reply_PostList(DataParser pReq, DataParser pOut)
	{
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		// A group chat of three with one line from another player (Post_Chatting_Group.DataLoad).
		pOut.WriteInt16(1);
		pOut.WriteInt64(MAILCHAT_ROW_UID);
		pOut.WriteInt8((sbyte)EPostMsgGroupType.GROUP);
		pOut.WriteInt32(1);								// idx
		pOut.WriteInt32(MAILCHAT_OTHER_UID);						// master
		pOut.WriteInt64(0);								// master image
		pOut.WriteInt64(0);								// user image
		Write_Fixed(pOut, MailChat_OtherName(), GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_CHR_NAME_LENGTH);
		pOut.WriteInt16(MAILCHAT_GROUP_USER_CNT);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		// Post_Chatting.DataLoad
		pOut.WriteInt16(1);
		pOut.WriteInt32(1);								// idx
		pOut.WriteInt64(MAILCHAT_ROW_UID);						// group
		pOut.WriteInt32(MAILCHAT_OTHER_UID);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		Write_Fixed(pOut, MailChat_OtherName(), GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Info(pOut, "group line 1");
		pOut.WriteInt32(nNow);

		// A system mail with an attachment (Post_System.DataLoad, Post_SystemMng.DataLoad).
		pOut.WriteInt16(1);
		pOut.WriteInt64(MAILCHAT_ROW_UID);
		pOut.WriteInt32(nNow);
		pOut.WriteInt32(0);								// point
		pOut.WriteBoolean(false);						// collected
		Write_Name(pOut, "system mail 1");
		Write_Info(pOut, "system mail 1 text");
		pOut.WriteInt32(0);								// keep time
		MailChat_WritePostItem(pOut, EItemKind.RESITEM, (int)EResItem.FOOD, MAILCHAT_GIFT_CNT);
		for (int i = 1; i < MAILCHAT_POST_ITEM_SLOTS; ++i)
			MailChat_WritePostItem(pOut, EItemKind.NONE, 0, 0);
		Write_Name(pOut, string.Empty);					// coupon code
		Write_Info(pOut, string.Empty);					// link

		// A guild's invitation (Post_Guild.DataLoad, Post_GuildMng.DataLoad; value 1 = guild idx).
		pOut.WriteInt16(1);
		pOut.WriteInt64(MAILCHAT_ROW_UID);
		pOut.WriteInt32(nNow);
		pOut.WriteInt32(0);								// point
		pOut.WriteBoolean(false);						// collected
		Write_Fixed(pOut, "GD", GameDefine.MAX_TAG_LENGTH);
		Write_Fixed(pOut, "Guild1", GameDefine.MAX_NAME_LENGTH);
		pOut.WriteInt32(0);								// keep time
		pOut.WriteInt8((sbyte)EPostGuildMngKind.INVITE);
		Write_Fixed(pOut, "GD", GameDefine.MAX_TAG_LENGTH);
		Write_Fixed(pOut, MailChat_OtherName(), GameDefine.MAX_NAME_LENGTH);
		pOut.WriteInt16(0);
		pOut.WriteInt64(1);								// guild idx
		pOut.WriteInt64(0);
		pOut.WriteInt64(0);
		pOut.WriteInt64(0);
		for (int i = 0; i < MAILCHAT_POST_ITEM_SLOTS; ++i)
			MailChat_WritePostItem(pOut, EItemKind.NONE, 0, 0);

		// A won attack on another player's castle (Post_War.DataLoad, Post_WarMng.DataLoad): the
		// sides from ATK down to DEF, one player each, the client attacking.
		pOut.WriteInt16(1);
		pOut.WriteInt64(MAILCHAT_ROW_UID);
		pOut.WriteInt8((sbyte)EAtkPos.ATK);				// the client's side
		pOut.WriteInt8(1);								// scout LV
		pOut.WriteInt32(nNow);
		pOut.WriteInt64(MAILCHAT_ROW_UID);
		pOut.WriteInt32(nNow);
		pOut.WriteInt8((sbyte)EAtkPos.ATK);				// winner
		pOut.WriteInt32(0);								// fire time
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16((short)EBuildName.MAIN);
		MailChat_WriteWarSide(pOut, m_nUID, "Player" + m_nUID, MAILCHAT_PLUNDER, CASTLE_X, CASTLE_Y);
		MailChat_WriteWarSide(pOut, MAILCHAT_OTHER_UID, MailChat_OtherName(), 0, MAILCHAT_OTHER_X, MAILCHAT_OTHER_Y);
		pOut.WriteInt16(1);								// Post_WarVsInfo
		pOut.WriteInt64(MAILCHAT_ROW_UID);
		pOut.WriteInt8((sbyte)EAtkPos.ATK);
		pOut.WriteInt32(m_nUID);
		pOut.WriteInt32(MAILCHAT_OTHER_UID);
		pOut.WriteInt16(MAILCHAT_OTHER_X);
		pOut.WriteInt16(MAILCHAT_OTHER_Y);

		// Another player scouted the client's castle, long ago (Post_Suffer_Scout.DataLoad).
		pOut.WriteInt16(1);
		pOut.WriteInt32(1);								// idx
		pOut.WriteInt16(CASTLE_X);
		pOut.WriteInt16(CASTLE_Y);
		pOut.WriteInt32(nNow - MAILCHAT_OLD_MAIL_AGE);
		pOut.WriteInt32(MAILCHAT_OTHER_UID);
		pOut.WriteInt64(0);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		Write_Fixed(pOut, MailChat_OtherName(), GameDefine.MAX_NAME_LENGTH);
		pOut.WriteInt16(MAILCHAT_OTHER_X);
		pOut.WriteInt16(MAILCHAT_OTHER_Y);
		pOut.WriteInt16((short)EBuildName.MAIN);

		// The client scouted another player's castle at scout LV 1: resources only
		// (Post_Scout.DataLoad).
		pOut.WriteInt16(1);
		pOut.WriteInt64(MAILCHAT_ROW_UID);
		pOut.WriteInt8(1);								// scout LV
		pOut.WriteInt32(nNow);
		pOut.WriteInt32(MAILCHAT_OTHER_UID);
		pOut.WriteInt64(0);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		Write_Fixed(pOut, MailChat_OtherName(), GameDefine.MAX_NAME_LENGTH);
		pOut.WriteInt16(MAILCHAT_OTHER_X);
		pOut.WriteInt16(MAILCHAT_OTHER_Y);
		pOut.WriteInt16((short)EBuildName.MAIN);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(RESOURCE);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt32(0);
		pOut.WriteInt16(0);								// defence
		pOut.WriteInt16(0);
		pOut.WriteInt8(0);								// formation
		for (int i = 0; i < MAILCHAT_ARMY_SLOTS; ++i)
			pOut.WriteInt8((sbyte)EArmyType.NONE);
		pOut.WriteInt8(0);								// troops
		pOut.WriteBoolean(false);						// generals
		pOut.WriteInt8(0);								// research
		pOut.WriteInt8(0);								// reinforcements

		// An exploration report (Post_AI.DataLoad).
		pOut.WriteInt16(1);
		pOut.WriteInt64(MAILCHAT_ROW_UID);
		pOut.WriteInt64(MAILCHAT_ROW_UID);						// war UID
		pOut.WriteInt32(nNow);
		for (int i = 0; i < 8; ++i)
			pOut.WriteInt32(0);							// damage, HP, exp, power, loss, troops
		pOut.WriteInt8((sbyte)EAtkPos.EXPLORE);
		pOut.WriteInt16(MAILCHAT_OTHER_X);
		pOut.WriteInt16(MAILCHAT_OTHER_Y);
		pOut.WriteInt8(MAILCHAT_AI_LV);
		pOut.WriteInt16(0);								// idx
		for (int i = 0; i < MAILCHAT_POST_ITEM_SLOTS; ++i)
			MailChat_WritePostItem(pOut, EItemKind.NONE, 0, 0);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		pOut.WriteInt8(0);								// explore steps
		pOut.WriteInt8(0);								// players

		pOut.WriteInt16(0);								// gathering
	}

	// RES_POST_ITEM_GET (Post.Get_Item, User_Data.Load_Post_Get_Item): the items gained, the system
	// mail's attachment when the request names it, added to the resources held and listed; no other
	// totals changed.
	private void Reply_PostItemGet(DataParser pReq, DataParser pOut)
	{
		bool bGift = false;
		if ((EPostKind)pReq.ReadInt8() == EPostKind.SYSTEM)
		{
			int nCnt = pReq.ReadInt32();
			for (int i = 0; i < nCnt; ++i)
				bGift |= pReq.ReadInt64() == MAILCHAT_ROW_UID;
		}
		pOut.WriteInt8((sbyte)(bGift ? 1 : 0));
		if (bGift)
		{
			t_pConn.m_alRes[(int)EResItem.FOOD] += MAILCHAT_GIFT_CNT;
			Write_BuildResources(pOut);
		}
		for (int i = 0; i < 5; ++i)
			pOut.WriteInt8(0);							// cash, bound cash, points, LV
		for (int i = 0; i < 3; ++i)
			pOut.WriteInt16(0);							// bag items, generals, treasures
		pOut.WriteInt16((short)(bGift ? 1 : 0));
		if (bGift)
			MailChat_WritePostItem(pOut, EItemKind.RESITEM, (int)EResItem.FOOD, MAILCHAT_GIFT_CNT);
	}

	// Post_WarGuildInfo with one Post_WarUserInfo and no troops.
	private static void MailChat_WriteWarSide(DataParser pOut, int nUID, string strName, long lFood, short shX, short shY)
	{
		pOut.WriteInt64(0);								// guild mark
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_NAME_LENGTH);
		pOut.WriteInt8(1);
		pOut.WriteInt64(lFood);							// plunder
		for (int i = 1; i < 4; ++i)
			pOut.WriteInt64(0);
		pOut.WriteInt32(nUID);
		pOut.WriteInt64(0);								// image
		Write_Fixed(pOut, strName, GameDefine.MAX_NAME_LENGTH);
		pOut.WriteInt32(0);								// lost power
		pOut.WriteInt16(shX);
		pOut.WriteInt16(shY);
		pOut.WriteInt8(0);								// troops
		pOut.WriteInt8(0);								// research
	}

	// Post_Item.DataLoad
	private static void MailChat_WritePostItem(DataParser pOut, EItemKind eKind, int nIdx, int nCnt)
	{
		pOut.WriteInt8((sbyte)eKind);
		pOut.WriteInt16((short)nIdx);
		pOut.WriteInt32(0);
		pOut.WriteInt32(nCnt);
	}

	private static string MailChat_OtherName()
	{
		return "Player" + MAILCHAT_OTHER_UID;
	}

	// RES_CHAT_REALM (User_Data.Chat_List_All): i8 count, Chat_Data.Load_AllChat each: two lines of
	// world chat from another player, then the world lines the connection sent.
	private void Reply_ChatRealm(DataParser pReq, DataParser pOut)
	{
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		pOut.WriteInt8((sbyte)(2 + t_pConn.m_listWorldLine.Count));
		for (int i = 1; i <= 2; ++i)
			MailChat_WriteChat(pOut, i, MAILCHAT_OTHER_UID, MailChat_OtherName(), "world line " + i, nNow);
		foreach (byte[] abyLine in t_pConn.m_listWorldLine)
			pOut.WriteBytes(abyLine);
	}

	// RES_CHAT_SEND (Inter_Chatting.SendBtn): the request's channel and text under the client's
	// name, as the line the server keeps (a world line in the connection's world chat); it also
	// goes to every open connection, as the server sends each line to the players online (the
	// sender's client already has it).
	private void Reply_ChatSend(DataParser pReq, DataParser pOut)
	{
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		byte[] abyLine = new byte[TNet.MAX_RPCK_SIZE];
		DataParser pLine = new DataParser(abyLine);
		sbyte byPos = pReq.ReadInt8();
		pLine.WriteInt8(byPos);
		MailChat_WriteChat(pLine, MailChat_LineIdx(), Own_UID(), Own_Name(), pReq.ReadInfoString(), nNow);
		Array.Resize(ref abyLine, pLine.m_nOffset);
		if (byPos == (sbyte)EChattingPos.ALL)
			t_pConn.m_listWorldLine.Add(abyLine[1..]);
		Push(EProtocol.RES_CHAT_SEND, abyLine);
		pOut.WriteBytes(abyLine);
	}

	// RES_POST_GROUP_CHAT_CREATE (Inter_Post_Chatting.SendBtn, a new room): the group as created,
	// with a new UID (the time), the request's type and member count, the client as its master
	// and, in a one-to-one room, the other member's name (Post_Chatting_Group.DataLoad); its first
	// line is sent as Reply_PostGroupChat sends.
	private void Reply_PostGroupChatCreate(DataParser pReq, DataParser pOut)
	{
		long lGroup = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		sbyte byType = pReq.ReadInt8();
		int nCnt = pReq.ReadInt8();
		string strUser = string.Empty;
		for (int i = 0; i < nCnt; ++i)
		{
			int nUID = pReq.ReadInt32();
			if (byType == (sbyte)EPostMsgGroupType.ONE && nUID != Own_UID())
				strUser = "Player" + nUID;
		}
		pOut.WriteInt64(lGroup);
		pOut.WriteInt8(byType);
		pOut.WriteInt32(0);								// idx
		pOut.WriteInt32(Own_UID());						// master
		pOut.WriteInt64(0);
		pOut.WriteInt64(0);
		Write_Fixed(pOut, Own_Name(), GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Fixed(pOut, strUser, GameDefine.MAX_CHR_NAME_LENGTH);
		pOut.WriteInt16((short)nCnt);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		MailChat_PushGroupLine(lGroup, pReq.ReadInfoString());
	}

	// RES_POST_GROUP_CHAT: the default reply; the line goes out as the server sends it.
	private void Reply_PostGroupChat(DataParser pReq, DataParser pOut)
	{
		MailChat_PushGroupLine(pReq.ReadInt64(), pReq.ReadInfoString());
		pOut.m_nOffset += DEFAULT_PAYLOAD_SIZE;
	}

	// A group line to every open connection as the mail update the server sends the group's
	// members (RES_POST_SYNC_INFO: the LoadPostList layout with this one chat line).
	private void MailChat_PushGroupLine(long lGroup, string strMsg)
	{
		byte[] abySync = new byte[TNet.MAX_RPCK_SIZE];
		DataParser pSync = new DataParser(abySync);
		pSync.WriteInt16(0);							// groups
		pSync.WriteInt16(1);							// Post_Chatting.DataLoad
		pSync.WriteInt32(MailChat_LineIdx());
		pSync.WriteInt64(lGroup);
		pSync.WriteInt32(Own_UID());
		Write_Fixed(pSync, string.Empty, GameDefine.MAX_TAG_LENGTH);
		Write_Fixed(pSync, Own_Name(), GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Info(pSync, strMsg);
		pSync.WriteInt32((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		for (int i = 0; i < 7; ++i)
			pSync.WriteInt16(0);						// system ... gathering
		Array.Resize(ref abySync, pSync.m_nOffset);
		Push(EProtocol.RES_POST_SYNC_INFO, abySync);
	}

	// The number of a line sent: the time in milliseconds (lines are kept once per number).
	private static int MailChat_LineIdx()
	{
		return (int)(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() % int.MaxValue);
	}

	// Chat_Data.Load_AllChat / Load_GuildChat: a player's line, no second name.
	private static void MailChat_WriteChat(DataParser pOut, int nIdx, int nUID, string strName, string strMsg, int nTime)
	{
		pOut.WriteInt32(nIdx);
		pOut.WriteInt8((sbyte)EGuildChatType.NORMAL);
		pOut.WriteInt32(nUID);
		Write_Fixed(pOut, strName, GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		pOut.WriteInt32(0);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		pOut.WriteInt64(0);								// post UID
		Write_Info(pOut, strMsg);
		pOut.WriteInt32(nTime);
		Write_Info(pOut, string.Empty);					// translation
	}
}
