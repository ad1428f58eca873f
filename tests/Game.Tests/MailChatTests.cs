/*
 * Drives the city UI through CitySession's text commands (call, set, wait, show) and checks two
 * things: the screen dump and the raw requests the client sent. It covers taking mail attachments,
 * deleting mail, opening report screens, and world, guild and group chat. Every test calls ToCity
 * first and works on the one CitySession the Game collection passes in. Requests() prints each
 * packet as name, protocol number, byte count and hex payload, so the assertions fix the exact
 * wire bytes. Open_Mail handles the daily old-mail prompt before switching tabs. Send_Chat sends a
 * line from a second TCP connection, so the client sees it as a server push.
 */
using System;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using Xunit;

// Mail (job 22: Inter_Post_List, Post_List_Item, the detail screens) and chat (job 23:
// Inter_Chatting, Inter_Post_Chatting), through the player's commands against the server stand-in,
// whose mail list holds one mail of each kind (UID 1) and whose world chat holds two lines.
[Collection("Game")]
public class MailChatTests
{
	/// <summary>
	/// The shared session; its m_pServer and m_pHost are used directly for the server port and for
	/// polling.
	/// </summary>
	readonly CitySession m_pCity;

	public MailChatTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void SystemMailAttachmentIsTaken()
	{
		m_pCity.ToCity();
		Open_Mail((int)EPostKind.SYSTEM);
		m_pCity.Do("call Post_List_Item.View_DetailInfo");
		Assert.Contains("objActive/txtInfo: system mail 1\n", m_pCity.Do("show"));

		// Read before taking the attachment, so the check below tests an increase of 1000 rather
		// than an absolute amount; the client's resource array must equal the server's figure plus
		// 1000.
		long lFood = m_pCity.Server_Food();
		// Select 2 must send REQ_POST_ITEM_GET; WaitRequest returns true once it has gone, and
		// only then are its bytes checked.
		m_pCity.Do("call Inter_Post_Detail_Info_Msg.Select 2");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_POST_ITEM_GET));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_POST_ITEM_GET(259) 13 B: 01 01 00 00 00 01 00 00 00 00 00 00 00"));
		// Gives the reply time to arrive and the item popup time to build before show reads it.
		m_pCity.Do("wait 0.5");
		Assert.Contains("Msg_Item_List(Clone)/rtfList/Item_0/txtCnt: X 1,000\n", m_pCity.Do("show"));
		Assert.Equal(lFood + 1000, GameMgr.Instance.m_pUserData.m_alRes[(int)EResItem.FOOD]);
		// Closes the item-list popup the reply opened.
		m_pCity.Do("call MsgPopup.NoBtn");
	}

	[Fact]
	public void CheckedMailIsDeletedAndNothingCheckedSendsNothing()
	{
		m_pCity.ToCity();
		Open_Mail((int)EPostKind.WAR);
		// View_Mode turns on checking; with nothing checked yet, Delete_Check_Post must send no
		// REQ_POST_DEL at all.
		m_pCity.Do("call Inter_Post_List.View_Mode");
		m_pCity.Do("call Inter_Post_List.Delete_Check_Post");
		m_pCity.Do("wait 0.5");
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_POST_DEL("));

		// The reply names no system or guild mail kept back: the war report goes, with the toast
		// of a delete that worked (Del_Mail_work).
		m_pCity.Do("call Post_List_Item.Select");
		// After Post_List_Item.Select has checked the one war report, the same call does send.
		m_pCity.Do("call Inter_Post_List.Delete_Check_Post");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_POST_DEL));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_POST_DEL(263) 22 B: 00 00 00 00 00 00 01 00 01 00 00 00 00 00 00 00"));
		m_pCity.Do("wait 0.5");
		string strShow = m_pCity.Do("show");
		// The popup is matched by its EPopUpMsg number, not by text.
		Assert.Contains("centre message: " + (int)EPopUpMsg.Del_Mail_work + "\n", strShow);
		// The deleted report leaves the list with no first row.
		Assert.DoesNotContain("m_rtfList/Item_0", strShow);
	}

	[Fact]
	public void ReportsOpenInTheirDetailScreens()
	{
		m_pCity.ToCity();
		Open_Mail((int)EPostKind.GUILD);
		m_pCity.Do("call Post_List_Item.View_DetailInfo");
		string strShow = m_pCity.Do("show");
		// The screen stack shows the guild detail screen opened over the list, not in place of it.
		Assert.Contains("screens: Inter_BaseInter > Inter_Post_List > Inter_Post_Detail_Info_Guild\n", strShow);
		Assert.Contains("objActive/aobjBtn_0/txtLabel: 662\n", strShow);
		m_pCity.Do("call Inter_Post_Detail_Info_Guild.CloseBtn");

		// ChangeList switches tabs on the list that is still open, so no new Open_Mail is needed.
		m_pCity.Do("call Inter_Post_List.ChangeList " + (int)EPostKind.SCOUT);
		m_pCity.Do("call Post_List_Item.View_DetailInfo");
		strShow = m_pCity.Do("show");
		Assert.Contains("Inter_Post_Detail_Info_Scout(Clone)/txtInfo: Player1002\n", strShow);
		Assert.Contains("apRes_0/txtValue: ???\n", strShow);
		m_pCity.Do("call Inter_Post_Detail_Info_Scout.CloseBtn");

		m_pCity.Do("call Inter_Post_List.ChangeList " + (int)EPostKind.AI);
		m_pCity.Do("call Post_List_Item.View_DetailInfo");
		Assert.Contains("Post_Detail_Info_AI_Explore_Title_ListItem(Clone)/txtInfo: 364\n", m_pCity.Do("show"));
	}

	[Fact]
	public void WorldChatLineIsSent()
	{
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.Go_Chatting");
		// The world chat holds two lines; Item_1 is the second.
		Assert.Contains("m_rtfChatList/Item_1/ptxtMsg: world line 2\n", m_pCity.Do("show"));

		// The input field is set directly rather than typed into.
		m_pCity.Do("set Inter_Chatting.m_inputText \"hello world\"");
		m_pCity.Do("call Inter_Chatting.SendBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CHAT_SEND));
		// Both ends of the payload are checked: its leading bytes and the text at the end of the
		// printed line.
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_CHAT_SEND(885) 16 B: 00 0b 00 00 00") && s.EndsWith("|.....hello world|"));
		m_pCity.Do("wait 0.5");
		Assert.Contains("/ptxtMsg: hello world\n", m_pCity.Do("show"));
		// The chat opened again still has it.
		m_pCity.Do("call Inter_Chatting.CloseBtn");
		m_pCity.Do("call Inter_Base.Go_Chatting");
		// Reopening must still show the sent line after the wait.
		m_pCity.Do("wait 0.5");
		Assert.Contains("/ptxtMsg: hello world\n", m_pCity.Do("show"));
	}

	[Fact]
	public void EmptyLineIsNotSentAndGuildChatNeedsAGuild()
	{
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.Go_Chatting");
		// The input is empty here, so SendBtn must send nothing.
		m_pCity.Do("call Inter_Chatting.SendBtn");
		m_pCity.Do("wait 0.5");
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_CHAT_SEND("));

		// Tab 1 is the guild list; without a guild the call only shows centre message 0.
		m_pCity.Do("call Inter_Chatting.Set_Change_ChatListBtn 1");
		Assert.Contains("centre message: 0\n", m_pCity.Do("show"));
	}

	[Fact]
	public void GroupLineIsSentAndAnotherPlayersLineArrives()
	{
		m_pCity.ToCity();
		Open_Mail((int)EPostKind.USER);
		m_pCity.Do("call Post_List_Item.View_DetailInfo");
		m_pCity.Do("set Inter_Post_Chatting.m_inputText \"group hello\"");
		m_pCity.Do("call Inter_Post_Chatting.SendBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_POST_GROUP_CHAT));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_POST_GROUP_CHAT(257) 23 B: 01 00 00 00 00 00 00 00 0b 00 00 00"));
		m_pCity.Do("wait 0.5");
		string strShow = m_pCity.Do("show");
		Assert.Contains("/ptxtMsg: group hello\n", strShow);
		// After the send, show lists no m_inputText.
		Assert.DoesNotContain("m_inputText", strShow);

		// A one-to-one room with a player found (Player2001) is listed under that player's name.
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.Go_UserInfo_Base");
		m_pCity.Do("call Inter_UserInfo.SearchUserBtn");
		m_pCity.Do("set Inter_SearchUser.m_sUI.pInput Player");
		m_pCity.Do("call Inter_SearchUser.SearchBtn");
		m_pCity.Do("wait 0.5");
		// UserList_Item#0 is the first result of the search for Player.
		m_pCity.Do("call UserList_Item#0.DetailInfoBtn");
		m_pCity.Do("wait 0.5");
		m_pCity.Do("call Inter_User_DetailInfo.Chat");
		m_pCity.Do("set Inter_Post_Chatting.m_inputText \"one to one\"");
		m_pCity.Do("call Inter_Post_Chatting.SendBtn");
		// A first line to a player with no room yet goes out as REQ_POST_GROUP_CHAT_CREATE rather
		// than REQ_POST_GROUP_CHAT.
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_POST_GROUP_CHAT_CREATE));
		m_pCity.ToCity();
		Open_Mail((int)EPostKind.USER);
		Assert.Contains("Item_0/objActive/txtName: Player2001\n", m_pCity.Do("show"));

		// A line another player sends reaches the open world chat as the server's push.
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.Go_Chatting");
		Send_Chat("from another player");
		// Polls show until the pushed line appears or the 10.0 limit runs out.
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Do("show").Contains("/ptxtMsg: from another player\n"), 10.0f));
	}

	// The mailbox on tab nTab; the day's first opening asks about old mail (OK clears it).
	void Open_Mail(int nTab)
	{
		m_pCity.Do("call Inter_Base.Go_Post");
		// The old-mail prompt only appears on the day's first opening, so it is closed only when
		// show lists it.
		if (m_pCity.Do("show").Contains("popup: Msg_OK #" + (int)EPopUpMsg.MAIL_Alram_text))
			m_pCity.Do("call Msg_OK.OKBtn");
		m_pCity.Do("call Inter_Post_List.ChangeList " + nTab);
		// Lets the chosen tab's list fill before the caller reads it.
		m_pCity.Do("wait 0.2");
	}

	// REQ_CHAT_SEND to the world chat from a connection of its own, framed as NetMng frames it.
	void Send_Chat(string strMsg)
	{
		byte[] abyMsg = Encoding.UTF8.GetBytes(strMsg);
		// The header is a big-endian int32 total length and one 0 byte (5), then protocol (2), a 0
		// byte (1), the text length (4) and the text; for "from another player" that is 12 + 19 =
		// 31 bytes.
		byte[] abyFrame = new byte[5 + 2 + 1 + 4 + abyMsg.Length];
		DataParser pOut = new DataParser(abyFrame);
		pOut.WriteInt32_Big(abyFrame.Length);
		pOut.WriteInt8(0);
		pOut.WriteUInt16((ushort)EProtocol.REQ_CHAT_SEND);
		pOut.WriteInt8(0);
		pOut.WriteInt32(abyMsg.Length);
		pOut.WriteBytes(abyMsg);
		((UtilClass)RuntimeHelpers.GetUninitializedObject(typeof(UtilClass))).Encode(abyFrame, abyFrame.Length, 5);
		using (TcpClient pClient = new TcpClient("127.0.0.1", m_pCity.m_pServer.Port))
		{
			pClient.GetStream().Write(abyFrame, 0, abyFrame.Length);
			// Reading at least one byte back shows the server answered before the connection is
			// closed.
			Assert.True(pClient.GetStream().Read(new byte[4], 0, 4) > 0);
		}
	}
}
