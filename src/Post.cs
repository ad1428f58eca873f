using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// The player's mailbox (User_Data.m_pPost): the mail lists by kind, their unread counts, and the
/// local copy of the mail on disk.
/// The server sends each mail once (REQ_POST_LIST carries the id of the newest stored entry of
/// every list, Login_Loading.PostList_Load), so the lists are kept in the per-user file
/// "<UID>/PostList.bytes", together with the read marks; gathering reports have no save writer
/// (Post_Gather) and are kept only while the game runs.
/// Every list is in ascending id order, newest last: the mail screen shows the last entry on top
/// and the login sends the last id.
/// </summary>
public class Post : MgrClass
{
	// File layout: i32 version, then for chat groups, chats, system, guild, war, suffer-scout,
	// scout and AI mail: i32 count and per entry its Set_SaveData bytes followed by one read byte.
	const int			POST_SAVE_VER		= 1;
	const string		POST_FILE			= "{0}/PostList";
	const string		WARNING_FILE		= "{0}/PostDailyWarning";
	const string		FILE_EXT			= ".bytes";

	public List<Post_Chatting_Group>	m_listChatGroup		= new List<Post_Chatting_Group>();
	public List<Post_Chatting>			m_listChat			= new List<Post_Chatting>();
	public List<Post_System>			m_listSystem		= new List<Post_System>();
	public List<Post_Guild>				m_listGuild			= new List<Post_Guild>();
	public List<Post_War>				m_listWar			= new List<Post_War>();
	public List<Post_Suffer_Scout>		m_listSufferScout	= new List<Post_Suffer_Scout>();
	public List<Post_Scout>				m_listScout			= new List<Post_Scout>();
	public List<Post_AI>				m_listAI			= new List<Post_AI>();
	public List<Post_Gather>			m_listGather		= new List<Post_Gather>();

	// The daily "old mail" warning of the mail screen was shown on m_pCheckedDate.
	public bool							m_bNoneReadDailyWarning;
	public DateTime						m_pCheckedDate;

	private int[]						m_anNoneReadCnt		= new int[(int)EPostKind.END];

	public Post()
	{
		Init();
	}

	public void Init()
	{
		m_listChatGroup.Clear();
		m_listChat.Clear();
		m_listSystem.Clear();
		m_listGuild.Clear();
		m_listWar.Clear();
		m_listSufferScout.Clear();
		m_listScout.Clear();
		m_listAI.Clear();
		m_listGather.Clear();

		m_bNoneReadDailyWarning	= false;
		m_pCheckedDate			= DateTime.MinValue;

		for (int i = 0; i < m_anNoneReadCnt.Length; ++i)
			m_anNoneReadCnt[i] = 0;
	}

	#region " 읽지 않은 우편 "
	/// <summary>
	/// Recounts the unread mail of one kind; END recounts every kind. A chat group counts once
	/// while any of its lines is unread.
	/// </summary>
	public void Check_NoneReadCnt(EPostKind eKind)
	{
		if (eKind == EPostKind.END)
		{
			for (int i = 0; i < (int)EPostKind.END; ++i)
				Check_NoneReadCnt((EPostKind)i);
			return;
		}

		int nCnt = 0;
		switch (eKind)
		{
			case EPostKind.USER:
				for (int i = m_listChatGroup.Count - 1; -1 < i; --i)
				{
					m_listChatGroup[i].Check_NoneReadCnt();
					if (m_listChatGroup[i].m_nNoneReadCnt > 0)
						++nCnt;
				}
				break;
			case EPostKind.SYSTEM:
				for (int i = m_listSystem.Count - 1; -1 < i; --i)
					if (!m_listSystem[i].m_bRead) ++nCnt;
				break;
			case EPostKind.GUILD:
				for (int i = m_listGuild.Count - 1; -1 < i; --i)
					if (!m_listGuild[i].m_bRead) ++nCnt;
				break;
			case EPostKind.WAR:
				for (int i = m_listWar.Count - 1; -1 < i; --i)
					if (!m_listWar[i].m_bRead) ++nCnt;
				break;
			case EPostKind.SCOUT:
				for (int i = m_listScout.Count - 1; -1 < i; --i)
					if (!m_listScout[i].m_bRead) ++nCnt;
				break;
			case EPostKind.SCOUT_ME:
				for (int i = m_listSufferScout.Count - 1; -1 < i; --i)
					if (!m_listSufferScout[i].m_bRead) ++nCnt;
				break;
			case EPostKind.AI:
				for (int i = m_listAI.Count - 1; -1 < i; --i)
					if (!m_listAI[i].m_bRead) ++nCnt;
				break;
			case EPostKind.GATHER:
				for (int i = m_listGather.Count - 1; -1 < i; --i)
					if (!m_listGather[i].m_bRead) ++nCnt;
				break;
			default:
				return;
		}

		m_anNoneReadCnt[(int)eKind] = nCnt;
	}

	/// <summary>
	/// Unread count of one kind as of its last Check_NoneReadCnt; END gives the sum of all kinds.
	/// </summary>
	public int Get_PostCnt(EPostKind eKind)
	{
		if (eKind == EPostKind.END)
		{
			int nSum = 0;
			for (int i = 0; i < m_anNoneReadCnt.Length; ++i)
				nSum += m_anNoneReadCnt[i];
			return nSum;
		}

		if (eKind < 0 || eKind > EPostKind.END)
			return 0;

		return m_anNoneReadCnt[(int)eKind];
	}
	#endregion

	#region " 추가 "
	/// <summary>
	/// A group already held (same UID) takes the new header; its lines stay.
	/// </summary>
	public void Add_GroupChatList(Post_Chatting_Group pGroup, bool bSort = false)
	{
		Post_Chatting_Group pHave = Find_Group(pGroup.m_lUID);
		if (pHave != null)
		{
			if (pHave != pGroup)
				pHave.Copy(pGroup);
		}
		else
		{
			m_listChatGroup.Add(pGroup);
		}

		if (bSort)
			Sort_GroupChatList();
	}

	/// <summary>
	/// A line is kept once (by index) and also joins its group's lines.
	/// </summary>
	public void Add_ChatList(Post_Chatting pChat, bool bSort = false)
	{
		for (int i = m_listChat.Count - 1; -1 < i; --i)
		{
			if (m_listChat[i].m_nIdx == pChat.m_nIdx)
				return;
		}

		m_listChat.Add(pChat);

		Post_Chatting_Group pGroup = Find_Group(pChat.m_lGroupUID);
		if (pGroup != null)
			pGroup.AddChatList(pChat);

		if (bSort)
			Sort_ChatList();
	}

	public void Add_SystemList(Post_System pPost, bool bSort = false)
	{
		for (int i = m_listSystem.Count - 1; -1 < i; --i)
			if (m_listSystem[i].m_lUID == pPost.m_lUID) return;

		m_listSystem.Add(pPost);
		if (bSort) Sort_SystemList();
	}

	public void Add_GuildList(Post_Guild pPost, bool bSort = false)
	{
		for (int i = m_listGuild.Count - 1; -1 < i; --i)
			if (m_listGuild[i].m_lUID == pPost.m_lUID) return;

		m_listGuild.Add(pPost);
		if (bSort) Sort_GuildList();
	}

	public void Add_WarList(Post_War pPost, bool bSort = false)
	{
		for (int i = m_listWar.Count - 1; -1 < i; --i)
			if (m_listWar[i].m_lUID == pPost.m_lUID) return;

		m_listWar.Add(pPost);
		if (bSort) Sort_WarList();
	}

	public void Add_Suffer_ScoutList(Post_Suffer_Scout pPost, bool bSort = false)
	{
		for (int i = m_listSufferScout.Count - 1; -1 < i; --i)
			if (m_listSufferScout[i].m_nIdx == pPost.m_nIdx) return;

		m_listSufferScout.Add(pPost);
		if (bSort) Sort_Suffer_ScoutList();
	}

	public void Add_ScoutList(Post_Scout pPost, bool bSort = false)
	{
		for (int i = m_listScout.Count - 1; -1 < i; --i)
			if (m_listScout[i].m_lUID == pPost.m_lUID) return;

		m_listScout.Add(pPost);
		if (bSort) Sort_ScoutList();
	}

	public void Add_AIList(Post_AI pPost, bool bSort = false)
	{
		for (int i = m_listAI.Count - 1; -1 < i; --i)
			if (m_listAI[i].m_lUID == pPost.m_lUID) return;

		m_listAI.Add(pPost);
		if (bSort) Sort_AIList();
	}

	public void Add_GatherList(Post_Gather pPost, bool bSort = false)
	{
		for (int i = m_listGather.Count - 1; -1 < i; --i)
			if (m_listGather[i].m_nIdx == pPost.m_nIdx) return;

		m_listGather.Add(pPost);
		if (bSort) Sort_GatherList();
	}

	private Post_Chatting_Group Find_Group(long lUID)
	{
		for (int i = m_listChatGroup.Count - 1; -1 < i; --i)
		{
			if (m_listChatGroup[i].m_lUID == lUID)
				return m_listChatGroup[i];
		}
		return null;
	}
	#endregion

	#region " 삭제 "
	/// <summary>
	/// The group's lines get group UID 0; the callers then drop those lines from m_listChat.
	/// </summary>
	public void Remove_GroupChat(Post_Chatting_Group pGroup)
	{
		for (int i = pGroup.m_listChat.Count - 1; -1 < i; --i)
			pGroup.m_listChat[i].m_lGroupUID = 0;

		m_listChatGroup.Remove(pGroup);
	}

	public void Remove_System(Post_System pPost)				{ m_listSystem.Remove(pPost); }
	public void Remove_Guild(Post_Guild pPost)					{ m_listGuild.Remove(pPost); }
	public void Remove_War(Post_War pPost)						{ m_listWar.Remove(pPost); }
	public void Remove_Scout(Post_Scout pPost)					{ m_listScout.Remove(pPost); }
	public void Remove_AI(Post_AI pPost)						{ m_listAI.Remove(pPost); }

	/// <summary>
	/// Without an entry the whole list goes (the server deletes that kind as a whole).
	/// </summary>
	public void Remove_Suffer_Scout()							{ m_listSufferScout.Clear(); }
	public void Remove_Suffer_Scout(Post_Suffer_Scout pPost)	{ m_listSufferScout.Remove(pPost); }
	public void Remove_Gather()									{ m_listGather.Clear(); }
	public void Remove_Gather(Post_Gather pPost)				{ m_listGather.Remove(pPost); }

	/// <summary>
	/// Drops every mail and the saved copy (changing server).
	/// </summary>
	public void RemoveData()
	{
		Init();

		Delete_File(string.Format(POST_FILE, m_pUser.m_lUID) + FILE_EXT);
		Delete_File(string.Format(WARNING_FILE, m_pUser.m_lUID) + FILE_EXT);
	}

	private void Delete_File(string strName)
	{
		try
		{
			m_pUtil.DeleteFile(strName);
		}
		catch (Exception ex)
		{
			if (Debug.isDebugBuild)
				Debug.LogWarning("Post Delete_File : " + ex.Message);
		}
	}
	#endregion

	#region " 정렬 "
	public void Sort_GroupChatList()
	{
		// Groups by their newest line, groups without lines first; then by UID.
		m_listChatGroup.Sort((Post_Chatting_Group a, Post_Chatting_Group b) =>
		{
			Post_Chatting pA = a.GetLastChat();
			Post_Chatting pB = b.GetLastChat();
			int nA = (pA == null) ? 0 : pA.m_pSTime.m_nTime;
			int nB = (pB == null) ? 0 : pB.m_pSTime.m_nTime;
			if (nA != nB)
				return nA.CompareTo(nB);
			return a.m_lUID.CompareTo(b.m_lUID);
		});
	}

	public void Sort_ChatList()			{ m_listChat.Sort((Post_Chatting a, Post_Chatting b) => a.m_nIdx.CompareTo(b.m_nIdx)); }
	public void Sort_SystemList()		{ m_listSystem.Sort((Post_System a, Post_System b) => a.m_lUID.CompareTo(b.m_lUID)); }
	public void Sort_GuildList()		{ m_listGuild.Sort((Post_Guild a, Post_Guild b) => a.m_lUID.CompareTo(b.m_lUID)); }
	public void Sort_WarList()			{ m_listWar.Sort((Post_War a, Post_War b) => a.m_lUID.CompareTo(b.m_lUID)); }
	public void Sort_Suffer_ScoutList()	{ m_listSufferScout.Sort((Post_Suffer_Scout a, Post_Suffer_Scout b) => a.m_nIdx.CompareTo(b.m_nIdx)); }
	public void Sort_ScoutList()		{ m_listScout.Sort((Post_Scout a, Post_Scout b) => a.m_lUID.CompareTo(b.m_lUID)); }
	public void Sort_AIList()			{ m_listAI.Sort((Post_AI a, Post_AI b) => a.m_lUID.CompareTo(b.m_lUID)); }
	public void Sort_GatherList()		{ m_listGather.Sort((Post_Gather a, Post_Gather b) => a.m_nIdx.CompareTo(b.m_nIdx)); }
	#endregion

	#region " 아이템 받기 "
	/// <summary>
	/// Collects the items attached to system or guild mail (REQ_POST_ITEM_GET with the mail UIDs).
	/// The reply carries what was gained in the layout User_Data.Load_Post_Get_Item reads; the
	/// mail is then marked as collected. pCB gets the out code in every case.
	/// </summary>
	public void Get_Item(EPostKind eKind, List<object> listData, NetDelegate pCB)
	{
		m_pNet.PushCmd(EProtocol.REQ_POST_ITEM_GET, true, new object[] { eKind, listData }, (NetData data, ushort ushOutCode) =>
		{
			if (ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
			}
			else
			{
				for (int i = listData.Count - 1; -1 < i; --i)
				{
					Post_System pSystem = listData[i] as Post_System;
					if (pSystem != null)
					{
						pSystem.m_bGet	= true;
						pSystem.m_bRead	= true;
					}

					Post_Guild pGuild = listData[i] as Post_Guild;
					if (pGuild != null)
					{
						pGuild.m_bGet	= true;
						pGuild.m_bRead	= true;
					}
				}

				m_pUser.Load_Post_Get_Item(data.m_pData, 634);
			}

			if (pCB != null)
				pCB(ushOutCode);
		});
	}
	#endregion

	#region " 저장 / 읽기 "
	public void Save()
	{
		if (m_pUser.m_lUID < 1)
			return;

		// Sizes come from the entries themselves (each Get_DataSize already counts the read
		// byte); the buffer grows if an entry writes more than it measured.
		int nSize = 4 + 4 * 8;
		for (int i = m_listChatGroup.Count - 1; -1 < i; --i)	nSize += m_listChatGroup[i].Get_DataSize();
		for (int i = m_listChat.Count - 1; -1 < i; --i)			nSize += m_listChat[i].Get_DataSize();
		for (int i = m_listSystem.Count - 1; -1 < i; --i)		nSize += m_listSystem[i].Get_DataSize();
		for (int i = m_listGuild.Count - 1; -1 < i; --i)		nSize += m_listGuild[i].Get_DataSize();
		for (int i = m_listWar.Count - 1; -1 < i; --i)			nSize += m_listWar[i].Get_DataSize();
		for (int i = m_listSufferScout.Count - 1; -1 < i; --i)	nSize += m_listSufferScout[i].Get_DataSize();
		for (int i = m_listScout.Count - 1; -1 < i; --i)		nSize += m_listScout[i].Get_DataSize();
		for (int i = m_listAI.Count - 1; -1 < i; --i)			nSize += m_listAI[i].Get_DataSize();

		byte[] abyData = null;
		int nLen = 0;
		for (int nTry = 0; nTry < 8 && abyData == null; ++nTry)
		{
			byte[] abyBuf = new byte[nSize];
			try
			{
				nLen = Write_Post(new DataParser(abyBuf));
				abyData = abyBuf;
			}
			catch (Exception ex)
			{
				if (!(ex is IndexOutOfRangeException) && !(ex is ArgumentException))
					throw;
				nSize *= 2;
			}
		}

		if (abyData == null)
			return;

		byte[] abySave = new byte[nLen];
		Array.Copy(abyData, abySave, nLen);

		m_pUtil.CheckDirectory(m_pUser.m_lUID.ToString());
		m_pUtil.SaveData(string.Format(POST_FILE, m_pUser.m_lUID), FILE_EXT, abySave);
	}

	private int Write_Post(DataParser pData)
	{
		pData.WriteInt32(POST_SAVE_VER);

		pData.WriteInt32(m_listChatGroup.Count);
		for (int i = 0; i < m_listChatGroup.Count; ++i)
		{
			m_listChatGroup[i].Set_SaveData(pData);
			pData.WriteBoolean(false);
		}

		pData.WriteInt32(m_listChat.Count);
		for (int i = 0; i < m_listChat.Count; ++i)
		{
			m_listChat[i].Set_SaveData(pData);
			pData.WriteBoolean(m_listChat[i].m_bRead);
		}

		pData.WriteInt32(m_listSystem.Count);
		for (int i = 0; i < m_listSystem.Count; ++i)
		{
			m_listSystem[i].Set_SaveData(pData);
			pData.WriteBoolean(m_listSystem[i].m_bRead);
		}

		pData.WriteInt32(m_listGuild.Count);
		for (int i = 0; i < m_listGuild.Count; ++i)
		{
			m_listGuild[i].Set_SaveData(pData);
			pData.WriteBoolean(m_listGuild[i].m_bRead);
		}

		pData.WriteInt32(m_listWar.Count);
		for (int i = 0; i < m_listWar.Count; ++i)
		{
			m_listWar[i].Set_SaveData(pData);
			pData.WriteBoolean(m_listWar[i].m_bRead);
		}

		pData.WriteInt32(m_listSufferScout.Count);
		for (int i = 0; i < m_listSufferScout.Count; ++i)
		{
			m_listSufferScout[i].Set_SaveData(pData);
			pData.WriteBoolean(m_listSufferScout[i].m_bRead);
		}

		pData.WriteInt32(m_listScout.Count);
		for (int i = 0; i < m_listScout.Count; ++i)
		{
			m_listScout[i].Set_SaveData(pData);
			pData.WriteBoolean(m_listScout[i].m_bRead);
		}

		pData.WriteInt32(m_listAI.Count);
		for (int i = 0; i < m_listAI.Count; ++i)
		{
			m_listAI[i].Set_SaveData(pData);
			pData.WriteBoolean(m_listAI[i].m_bRead);
		}

		return pData.m_nOffset;
	}

	/// <summary>
	/// Replaces the lists with the saved copy of the current user (called once the user is known,
	/// before REQ_POST_LIST). A copy that cannot be read is dropped; the lists then start empty.
	/// </summary>
	public void Load()
	{
		Init();

		if (m_pUser.m_lUID < 1)
			return;

		Load_DailyWarning();

		byte[] abyData = m_pUtil.GetData(string.Format(POST_FILE, m_pUser.m_lUID), FILE_EXT);
		if (abyData == null)
			return;

		try
		{
			Read_Post(new DataParser(abyData));
		}
		catch (Exception ex)
		{
			if (Debug.isDebugBuild)
				Debug.LogWarning("Post Load : saved mail dropped, " + ex.Message);

			bool bWarning = m_bNoneReadDailyWarning;
			DateTime pDate = m_pCheckedDate;
			Init();
			m_bNoneReadDailyWarning = bWarning;
			m_pCheckedDate = pDate;
		}

		Check_NoneReadCnt(EPostKind.END);
	}

	private void Read_Post(DataParser pData)
	{
		if (pData.ReadInt32() != POST_SAVE_VER)
			return;

		int nCnt = pData.ReadInt32();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Chatting_Group pGroup = new Post_Chatting_Group();
			pGroup.DataLoad(pData, false);
			pData.ReadBoolean();
			Add_GroupChatList(pGroup);
		}

		nCnt = pData.ReadInt32();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Chatting pChat = new Post_Chatting();
			pChat.DataLoad(pData);
			pChat.m_bRead = pData.ReadBoolean();
			Add_ChatList(pChat);
		}

		nCnt = pData.ReadInt32();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_System pPost = new Post_System();
			pPost.DataLoad(pData);
			pPost.m_bRead = pData.ReadBoolean();
			Add_SystemList(pPost);
		}

		nCnt = pData.ReadInt32();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Guild pPost = new Post_Guild();
			pPost.DataLoad(pData);
			pPost.m_bRead = pData.ReadBoolean();
			Add_GuildList(pPost);
		}

		nCnt = pData.ReadInt32();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_War pPost = new Post_War();
			pPost.DataLoad(pData);
			pPost.m_bRead = pData.ReadBoolean();
			Add_WarList(pPost);
		}

		nCnt = pData.ReadInt32();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Suffer_Scout pPost = new Post_Suffer_Scout();
			pPost.DataLoad(pData);
			pPost.m_bRead = pData.ReadBoolean();
			Add_Suffer_ScoutList(pPost);
		}

		nCnt = pData.ReadInt32();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Scout pPost = new Post_Scout();
			pPost.DataLoad(pData);
			pPost.m_bRead = pData.ReadBoolean();
			Add_ScoutList(pPost);
		}

		nCnt = pData.ReadInt32();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_AI pPost = new Post_AI();
			pPost.DataLoad(pData);
			pPost.m_bRead = pData.ReadBoolean();
			Add_AIList(pPost);
		}

		for (int i = m_listChatGroup.Count - 1; -1 < i; --i)
			m_listChatGroup[i].Sort();

		Sort_GroupChatList();
		Sort_ChatList();
		Sort_SystemList();
		Sort_GuildList();
		Sort_WarList();
		Sort_Suffer_ScoutList();
		Sort_ScoutList();
		Sort_AIList();
	}

	/// <summary>
	/// The warning was shown today: the flag and today's date (server time) are kept in
	/// "<UID>/PostDailyWarning.bytes" as bool, i32 year, i32 month, i32 day.
	/// </summary>
	public void Save_DailyWarning()
	{
		int nYear, nMonth, nDay, nHour, nMin, nSec;
		m_pUtil.GetToDay(m_pUtil.GetCurTime_Sync(), out nYear, out nMonth, out nDay, out nHour, out nMin, out nSec);
		m_pCheckedDate = new DateTime(nYear, nMonth, nDay);

		if (m_pUser.m_lUID < 1)
			return;

		byte[] abyData = new byte[13];
		DataParser pData = new DataParser(abyData);
		pData.WriteBoolean(m_bNoneReadDailyWarning);
		pData.WriteInt32(nYear);
		pData.WriteInt32(nMonth);
		pData.WriteInt32(nDay);

		m_pUtil.CheckDirectory(m_pUser.m_lUID.ToString());
		m_pUtil.SaveData(string.Format(WARNING_FILE, m_pUser.m_lUID), FILE_EXT, abyData);
	}

	private void Load_DailyWarning()
	{
		byte[] abyData = m_pUtil.GetData(string.Format(WARNING_FILE, m_pUser.m_lUID), FILE_EXT);
		if (abyData == null || abyData.Length < 13)
			return;

		try
		{
			DataParser pData = new DataParser(abyData);
			bool bWarning = pData.ReadBoolean();
			int nYear = pData.ReadInt32();
			int nMonth = pData.ReadInt32();
			int nDay = pData.ReadInt32();

			m_pCheckedDate = new DateTime(nYear, nMonth, nDay);
			m_bNoneReadDailyWarning = bWarning;
		}
		catch (ArgumentException)
		{
			m_bNoneReadDailyWarning = false;
			m_pCheckedDate = DateTime.MinValue;
		}
	}
	#endregion
}
