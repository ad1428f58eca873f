// Stand-in for the game's real server (the login server and the game server), so the client can
// run against 127.0.0.1. It keeps NO game rules: each request is answered with its response id
// (request id + 1), out code 0 and a zero-filled payload (zero = empty list, zero value, empty
// string; the client never checks the remaining size), except the login and loading replies
// whose values the client needs to go on (one method each, table m_dicReply).
// One port serves both phases: RES_LOGIN sends this address back and the client reconnects.
//
// Frames, as src/NetMng.cs and src/TNet.cs implement them:
//   client -> server: [i32 BE length of the whole frame][u8 flag 0][body], body = u16 protocol LE, payload
//   server -> client: [i32 BE length of the whole frame][u8 flag 0][body], body = u16 protocol LE,
//                     u16 out code LE, payload; at most TNet.MAX_RPCK_SIZE bytes, written in one send
//   The body is ciphered with UtilClass.Encode, the key restarted at the byte after the flag.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

public partial class GameServerStandIn
{
	public const int		DEFAULT_PORT		= 20000;
	// RES_LOGIN carries the port as an i16 (Login.cs DataCallback).
	public const int		MAX_PORT			= short.MaxValue;
	// The UID given when the client sends none (a fresh guest).
	public const int		STAND_IN_UID		= 1001;

	// i32 length + u8 flag before the ciphered body (NetMng.FRAME_HEAD_SIZE).
	const int				FRAME_HEAD_SIZE		= 5;
	// Payload of the replies without a builder: more than any fixed-size reply reads.
	const int				DEFAULT_PAYLOAD_SIZE = 8192;
	// A push goes out this long after the reply to the request that caused it.
	const int				PUSH_DELAY_MS		= 50;
	// Bytes of a request shown in the log line.
	const int				LOG_BYTES_MAX		= 1024;

	// Values of the special replies.
	const string			LOOPBACK_IP			= "127.0.0.1";
	// RES_LOGIN: the game server IP is a fixed 20-byte field (Login.cs ReadString(20)).
	const int				IP_LENGTH			= 20;
	// Language number of the data files' suffix (_1: English, UtilClass.Get_Language_CodeToNo).
	const sbyte				LANGUAGE_ENGLISH	= 1;
	const short				SERVER_NO			= 1;
	// The highest version the client tests (Corps_State_Data.cs, >= 10006): every version-gated
	// field is sent.
	const short				SERVER_VER			= 10006;
	const int				CASH				= 10000;
	const long				RESOURCE			= 5000;
	const long				TROOP_CNT			= 100;
	const short				USER_LV				= 1;
	const sbyte				VIP_LV				= 0;
	const sbyte				HQ_LV				= 1;
	// City plot of the HQ (TutoData's HQ steps point at m_atfTile[0]).
	const short				HQ_TILE				= 0;
	// Castle on the world map: the middle of the 1200 x 1200 block map (Tool_Data).
	const short				CASTLE_X			= 600;
	const short				CASTLE_Y			= 600;
	// Account start time (User_Data.m_pSTime) this long before now.
	const int				ACCOUNT_AGE			= 30 * 24 * 3600;
	// The extra corps are numbered from 10 (User_Data.LoadCorpsList).
	const int				EXTRA_CORPS_NO		= 10;

	delegate void ReplyBuilder(DataParser pReq, DataParser pOut);

	// UID sent when the client sends none.
	public int				m_nUID				= STAND_IN_UID;
	// GAME_TUTORIAL=1: the tutorial steps are sent unfinished (0) instead of finished.
	public bool				m_bTutorial;

	private TcpListener		m_pListener;
	private Thread			m_pAcceptThread;
	private volatile bool	m_bRun;
	private int				m_nPort;
	private int				m_nConnCnt;
	private readonly List<Socket> m_listClient = new List<Socket>();
	private readonly Dictionary<EProtocol, ReplyBuilder> m_dicReply;
	// Requests refused with an out code other than 0 (and no payload); each area adds its own.
	private readonly Dictionary<EProtocol, ushort> m_dicRefuse = new Dictionary<EProtocol, ushort>();

	// What the requests of one connection told the stand-in (each area adds its fields in its own
	// file). Each connection is served on its own thread, so t_pConn is the one being answered.
	private partial class ConnState
	{
		// Food, wood, stone, iron: the login's, plus what the stand-in's rewards and gatherers gave,
		// less what port sales sold.
		public readonly long[]	m_alRes		= { RESOURCE, RESOURCE, RESOURCE, RESOURCE };
	}
	[ThreadStatic]
	private static ConnState t_pConn;

	// Troop records per corps in CORPS_LIST: the used slots of formation 0 (FormationData).
	private int				m_nFormationTroops;

	// A building of the stand-in's city (RES_BUILD_LIST): plot, BuildData row, LV, state; one that
	// runs a timer (m_nTime > 0) started m_nAge seconds before the reply.
	class CityBuild
	{
		public short		m_shTile;
		public short		m_shBuild;
		public sbyte		m_byLV;
		public EBuildState	m_eState;
		public int			m_nAge;
		public int			m_nTime;

		public CityBuild(short shTile, short shBuild, sbyte byLV, EBuildState eState, int nAge = 0, int nTime = 0)
		{
			m_shTile = shTile;
			m_shBuild = shBuild;
			m_byLV = byLV;
			m_eState = eState;
			m_nAge = nAge;
			m_nTime = nTime;
		}
	}

	// The city's buildings, the HQ first; each area adds its own (Add_Replies_<Area>).
	private readonly List<CityBuild> m_listCityBuild = new List<CityBuild>()
	{
		new CityBuild(HQ_TILE, (short)EBuild.HQ, HQ_LV, EBuildState.NORMAL),
	};

	// The game's cipher. UtilClass's constructor sets up the client's file folders, so the object
	// is made without it; Encode/Decode use no field.
	private readonly UtilClass m_pUtil = (UtilClass)RuntimeHelpers.GetUninitializedObject(typeof(UtilClass));

	private static readonly object m_objLogLock = new object();
	// Also handed each log line (tests read the requests from it).
	public static Action<string> OnLog;

	public int Port { get { return m_nPort; } }

	public GameServerStandIn()
	{
		m_bTutorial = Environment.GetEnvironmentVariable("GAME_TUTORIAL") == "1";

		m_dicReply = new Dictionary<EProtocol, ReplyBuilder>
		{
			{ EProtocol.REQ_LOGIN,				Reply_Login },
			{ EProtocol.REQ_AUTH,				Reply_Auth },
			{ EProtocol.REQ_CASTLE_RESOURCE,	Reply_CastleResource },
			{ EProtocol.REQ_CASTLE_TROOP_LIST,	Reply_CastleTroopList },
			{ EProtocol.REQ_CONFIG_INFO,		Reply_ConfigInfo },
			{ EProtocol.REQ_BUILD_LIST,			Reply_BuildList },
			{ EProtocol.REQ_CORPS_LIST,			Reply_CorpsList },
		};
		Add_Replies_Buildings();
		Add_Replies_Army();
		Add_Replies_Research();
		Add_Replies_Generals();
		Add_Replies_Shop();
		Add_Replies_Quests();
		Add_Replies_MailChat();
		Add_Replies_Alliance();
		Add_Replies_WorldMap();
		Add_Replies_Battle();
		Add_Replies_King();
		Add_Replies_Account();
	}

	// The replies each area of jobs needs, each in a file of its own (GameServerStandIn_<Area>.cs).
	partial void Add_Replies_Buildings();
	partial void Add_Replies_Army();
	partial void Add_Replies_Research();
	partial void Add_Replies_Generals();
	partial void Add_Replies_Shop();
	partial void Add_Replies_Quests();
	partial void Add_Replies_MailChat();
	partial void Add_Replies_Alliance();
	partial void Add_Replies_WorldMap();
	partial void Add_Replies_Battle();
	partial void Add_Replies_King();
	partial void Add_Replies_Account();

	#region 시작 / 정지
	/// <summary>
	/// Listens on 127.0.0.1:nPort and serves each connection on its own thread. nPort 0 takes the
	/// first free port from DEFAULT_PORT up (see Port): the system's free ports lie above MAX_PORT.
	/// </summary>
	public void Start(int nPort)
	{
		if (nPort < 0 || nPort > MAX_PORT)
			throw new ArgumentOutOfRangeException("nPort", "port must be 0.." + MAX_PORT);

		Load_Formation();

		m_pListener = Listen(nPort);
		m_nPort = ((IPEndPoint)m_pListener.LocalEndpoint).Port;
		m_bRun = true;

		m_pAcceptThread = new Thread(Accept_Loop);
		m_pAcceptThread.IsBackground = true;
		m_pAcceptThread.Start();

		Log(string.Format("game server stand-in on {0}:{1} (uid {2}, tutorial {3}, corps troop slots {4})",
			LOOPBACK_IP, m_nPort, m_nUID, m_bTutorial ? "unfinished" : "finished", m_nFormationTroops));
	}

	private static TcpListener Listen(int nPort)
	{
		for (int nTry = (nPort == 0 ? DEFAULT_PORT : nPort); ; ++nTry)
		{
			TcpListener pListener = new TcpListener(IPAddress.Loopback, nTry);
			try
			{
				pListener.Start();
				return pListener;
			}
			catch (SocketException)
			{
				if (nPort != 0 || nTry >= MAX_PORT)
					throw;
			}
		}
	}

	public void Stop()
	{
		m_bRun = false;
		if (m_pListener != null)
			m_pListener.Stop();

		lock (m_listClient)
		{
			foreach (Socket pSocket in m_listClient)
				pSocket.Close();
			m_listClient.Clear();
		}

		if (m_pAcceptThread != null)
			m_pAcceptThread.Join();

		Log("stopped");
	}

	private void Accept_Loop()
	{
		while (m_bRun)
		{
			Socket pSocket;
			try
			{
				pSocket = m_pListener.AcceptSocket();
			}
			catch (Exception)
			{
				// The listener was stopped.
				return;
			}

			pSocket.NoDelay = true;
			lock (m_listClient)
				m_listClient.Add(pSocket);

			int nConn = Interlocked.Increment(ref m_nConnCnt);
			Thread pThread = new Thread(() => Serve(pSocket, nConn));
			pThread.IsBackground = true;
			pThread.Start();
		}
	}
	#endregion

	#region 송수신
	private void Serve(Socket pSocket, int nConn)
	{
		Log(string.Format("[{0}] connected {1}", nConn, pSocket.RemoteEndPoint));
		t_pConn = new ConnState();
		try
		{
			byte[] abyLen = new byte[4];
			while (Read_Full(pSocket, abyLen, 0, 4))
			{
				int nLen = new DataParser(abyLen).ReadInt32_Big();
				if (nLen < FRAME_HEAD_SIZE + 2 || nLen > TNet.MAX_SPCK_SIZE)
				{
					Log(string.Format("[{0}] bad frame length {1}, closing", nConn, nLen));
					break;
				}

				byte[] abyFrame = new byte[nLen];
				Array.Copy(abyLen, abyFrame, 4);
				if (!Read_Full(pSocket, abyFrame, 4, nLen - 4))
					break;

				if (abyFrame[4] != 0)
					Log(string.Format("[{0}] frame flag {1} (client frames have 0)", nConn, abyFrame[4]));

				m_pUtil.Decode(abyFrame, nLen, FRAME_HEAD_SIZE);

				DataParser pHead = new DataParser(abyFrame);
				pHead.m_nOffset = FRAME_HEAD_SIZE;
				int nId = pHead.ReadUInt16();

				byte[] abyPayload = new byte[nLen - pHead.m_nOffset];
				Array.Copy(abyFrame, pHead.m_nOffset, abyPayload, 0, abyPayload.Length);
				Log(string.Format("[{0}] {1} {2} B: {3}", nConn, Get_Name(nId), abyPayload.Length, Hex_Text(abyPayload)));

				byte[] abyReply = Make_Reply(nId, abyPayload, nConn);
				pSocket.Send(abyReply);
			}
		}
		catch (Exception ex)
		{
			if (m_bRun && !(ex is SocketException) && !(ex is ObjectDisposedException))
				Log(string.Format("[{0}] error: {1}", nConn, ex));
		}
		finally
		{
			lock (m_listClient)
				m_listClient.Remove(pSocket);
			pSocket.Close();
			Log(string.Format("[{0}] closed", nConn));
		}
	}

	private static bool Read_Full(Socket pSocket, byte[] abyBuf, int nOffset, int nSize)
	{
		while (nSize > 0)
		{
			int nRead = pSocket.Receive(abyBuf, nOffset, nSize, SocketFlags.None);
			if (nRead <= 0)
				return false;
			nOffset += nRead;
			nSize -= nRead;
		}
		return true;
	}

	/// <summary>
	/// The whole reply frame to request nId: response id nId + 1, out code 0, the payload of its
	/// builder or DEFAULT_PAYLOAD_SIZE zero bytes; or the out code of a refused request, no payload.
	/// </summary>
	private byte[] Make_Reply(int nId, byte[] abyPayload, int nConn)
	{
		byte[] abyBuf = new byte[TNet.MAX_RPCK_SIZE];
		DataParser pOut = new DataParser(abyBuf);
		pOut.m_nOffset = FRAME_HEAD_SIZE;
		pOut.WriteUInt16((ushort)(nId + 1));
		ushort ushOutCode;
		if (!m_dicRefuse.TryGetValue((EProtocol)nId, out ushOutCode))
			ushOutCode = (ushort)EOutCode.SUCCESS;
		pOut.WriteUInt16(ushOutCode);
		int nPayloadStart = pOut.m_nOffset;

		ReplyBuilder fnBuild;
		if (ushOutCode != (ushort)EOutCode.SUCCESS)
		{
			// A refusal carries no payload.
		}
		else if (m_dicReply.TryGetValue((EProtocol)nId, out fnBuild))
			fnBuild(new DataParser(abyPayload), pOut);
		else
			pOut.m_nOffset += DEFAULT_PAYLOAD_SIZE;

		int nLen = pOut.m_nOffset;
		pOut.m_nOffset = 0;
		pOut.WriteInt32_Big(nLen);
		pOut.WriteInt8(0);
		m_pUtil.Encode(abyBuf, nLen, FRAME_HEAD_SIZE);

		byte[] abyFrame = new byte[nLen];
		Array.Copy(abyBuf, abyFrame, nLen);

		Log(string.Format("[{0}] -> {1} out {2}, {3} B payload, {4} B frame", nConn, Get_Name(nId + 1), ushOutCode, nLen - nPayloadStart, nLen));
		return abyFrame;
	}
	#endregion

	#region 특수 응답
	// RES_LOGIN (Login.cs DataCallback): UID, language, server no, port, IP, invite link, main address.
	private void Reply_Login(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(Read_LoginUID(pReq));
		pOut.WriteInt8(LANGUAGE_ENGLISH);
		pOut.WriteInt16(SERVER_NO);
		pOut.WriteInt16((short)m_nPort);
		Write_Fixed(pOut, LOOPBACK_IP, IP_LENGTH);
		pOut.WriteInt16(0);		// invite link length
		pOut.WriteInt16(0);		// main address length (0: the IP above is used)
	}

	// The last UID the client sends (NetProtocol.RequestMsg_Login), else m_nUID.
	private int Read_LoginUID(DataParser pReq)
	{
		try
		{
			pReq.ReadInt16();			// app version
			pReq.ReadInt8();			// login type
			pReq.ReadInt8();			// auth kind
			pReq.ReadInt8();			// market mode
			pReq.ReadInt8();			// language
			pReq.ReadInt8();			// login mode
			pReq.ReadInfoString();		// login id
			pReq.ReadInfoString();		// token
			pReq.ReadNameString();		// UUID
			pReq.ReadUInt16();			// config version
			pReq.ReadInt8();			// agree
			int nUID = pReq.ReadInt32();
			if (nUID > 0)
				return nUID;
		}
		catch (Exception)
		{
		}
		return m_nUID;
	}

	// RES_AUTH (Login_Loading.Auth_DataCallback): server version, time, LoadUserInfo, URLs.
	private void Reply_Auth(DataParser pReq, DataParser pOut)
	{
		int nUID = 0;
		try
		{
			nUID = pReq.ReadInt32();
		}
		catch (Exception)
		{
		}
		if (nUID <= 0)
			nUID = m_nUID;

		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		pOut.WriteInt16(SERVER_VER);
		pOut.WriteInt32(nNow);

		// User_Data.LoadUserInfo
		pOut.WriteInt32(nUID);
		Write_Name(pOut, "Player" + nUID);
		pOut.WriteInt32(CASH);							// cash
		pOut.WriteInt32(CASH);							// bound cash
		pOut.WriteInt32(TDefine.MAXSTAMINA);			// stamina
		pOut.WriteInt32(nNow);							// stamina time
		pOut.WriteInt16(0);								// skill points
		pOut.WriteInt16(0);								// add CP max
		pOut.WriteInt16(0);								// add general max
		pOut.WriteInt16(0);								// add treasure max
		for (int i = (int)EPos.STEEL; i < (int)EPos.MAX; ++i)
			pOut.WriteBoolean(true);					// city areas open
		for (int i = 0; i < (int)EBuildSlot.MAX; ++i)
			pOut.WriteInt16(-1);						// build slots idle
		pOut.WriteInt64(0);								// profile image (built-in)
		Write_Info(pOut, string.Empty);					// one-line message
		pOut.WriteInt16(USER_LV);
		pOut.WriteInt64(0);								// exp
		pOut.WriteInt16(CASTLE_X);
		pOut.WriteInt16(CASTLE_Y);
		pOut.WriteInt16(0);								// nation
		pOut.WriteInt8(VIP_LV);
		pOut.WriteInt32(0);								// VIP exp
		pOut.WriteInt16(0);								// day VIP exp
		pOut.WriteInt8(HQ_LV);							// main building LV
		pOut.WriteInt32(0);								// guild idx: none
		short[] ashTutoEnd = new TutoData().m_ashTutoEndIdx;
		for (int i = 0; i < (int)ETuto.MAX; ++i)
			pOut.WriteInt16(m_bTutorial ? (short)0 : ashTutoEnd[i]);
		pOut.WriteInt32(nNow - ACCOUNT_AGE);			// account start time

		Write_Info(pOut, string.Empty);					// web base URL (images over HTTP: none)
		Write_Info(pOut, string.Empty);					// evaluate URL
		pOut.WriteBoolean(true);						// evaluated (no rating popup)
		pOut.WriteInt16(0);								// add corps CP max
		Write_Info(pOut, string.Empty);					// coupon URL
		Write_Info(pOut, string.Empty);					// help URL
		Write_Info(pOut, string.Empty);					// QA URL
		Write_Info(pOut, string.Empty);					// translate URL (server version >= 10004)
	}

	// RES_CASTLE_RESOURCE (User_Data.Sync_ResCnt): food, wood, stone, iron.
	private void Reply_CastleResource(DataParser pReq, DataParser pOut)
	{
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(t_pConn.m_alRes[i]);
	}

	// RES_CASTLE_TROOP_LIST (User_Data.Load_ArmyCnt): per army type and unit level total,
	// injured, curing; then the monster-kill LV. Some level-1 troops of each type.
	private void Reply_CastleTroopList(DataParser pReq, DataParser pOut)
	{
		for (int i = (int)EArmyType.NEAR_ARMY; i < (int)EArmyType.MAX; ++i)
		{
			for (int j = 1; j < (int)EArmyKind.MAX; ++j)
			{
				pOut.WriteInt64(j == 1 ? TROOP_CNT : 0);
				pOut.WriteInt32(0);
				pOut.WriteInt32(0);
			}
		}
		pOut.WriteInt8(0);
	}

	// RES_CONFIG_INFO (User_Data.Sync_ConfigInfo): push flags, options (EOption order), weather,
	// siege apply flag (server version >= 10005).
	private void Reply_ConfigInfo(DataParser pReq, DataParser pOut)
	{
		for (int i = 0; i < 3; ++i)
			pOut.WriteBoolean(true);

		bool[] abOption = new bool[(int)EOption.END];
		abOption[(int)EOption.SOUND_BG]		= true;
		abOption[(int)EOption.SOUND_EFF]	= true;
		abOption[(int)EOption.GRAPHIC_MID]	= true;
		for (int i = 0; i < abOption.Length; ++i)
			pOut.WriteBoolean(abOption[i]);

		pOut.WriteInt8(0);		// weather type
		pOut.WriteInt8(0);		// weather intensity
		pOut.WriteInt16(0);
		pOut.WriteBoolean(false);
	}

	// Build_Info.DataLoad: one building.
	private static void Write_BuildRecord(DataParser pOut, short shTile, short shBuild, sbyte byLV, int nStart, int nEnd, EBuildState eState)
	{
		pOut.WriteInt16(shTile);
		pOut.WriteInt16(shBuild);
		pOut.WriteInt8(byLV);
		pOut.WriteInt64(0);								// general UID
		pOut.WriteInt32(nStart);
		pOut.WriteInt32(nEnd);
		pOut.WriteInt8(0);
		pOut.WriteInt8(0);
		pOut.WriteInt32(0);
		pOut.WriteInt16(0);								// help count
		pOut.WriteInt16(0);								// help max
		pOut.WriteInt8((sbyte)eState);
	}

	// RES_CORPS_LIST (User_Data.LoadCorpsList): TDefine.CORPSMAX corps 0.. with formation 0, then
	// the ECorpsKind.MAX extra corps numbered from 10; all idle and empty.
	private void Reply_CorpsList(DataParser pReq, DataParser pOut)
	{
		for (int i = 0; i < TDefine.CORPSMAX; ++i)
		{
			pOut.WriteInt8((sbyte)i);
			pOut.WriteInt8(0);							// formation
			Write_CorpsTime(pOut);
			pOut.WriteInt16(0);							// target tile x
			pOut.WriteInt16(0);							// target tile y
			Write_Fixed(pOut, string.Empty, GameDefine.MAX_NAME_LENGTH);
			// One troop (general UID, army type, LV, count) per used slot of the formation.
			for (int j = 0; j < m_nFormationTroops; ++j)
			{
				pOut.WriteInt64(0);
				pOut.WriteInt8((sbyte)EArmyType.NONE);
				pOut.WriteInt8(0);
				pOut.WriteInt32(0);
			}
			for (int j = 0; j < (int)GameDefine.PD_RESOURCE_TYPE.PD_RESOURCE_TYPE_MAX; ++j)
				pOut.WriteInt64(0);
		}

		for (int i = 0; i < (int)ECorpsKind.MAX; ++i)
		{
			pOut.WriteInt8((sbyte)(EXTRA_CORPS_NO + i));
			Write_CorpsTime(pOut);
			pOut.WriteInt16(0);
			pOut.WriteInt16(0);
		}
	}

	// Corps_State_Data.LoadTime: start, end, two waypoint tiles, two leg times, state, rally state.
	private static void Write_CorpsTime(DataParser pOut)
	{
		pOut.WriteInt32(0);
		pOut.WriteInt32(0);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt16(0);
		pOut.WriteInt32(0);
		pOut.WriteInt32(0);
		pOut.WriteInt8((sbyte)ECorpsState.IDLE);
		pOut.WriteInt8((sbyte)ERallyState.IDLE);
	}
	#endregion

	#region 테이블
	/// <summary>
	/// The corps records carry one troop per used slot of their formation, so the number comes
	/// from the FormationData table the client loads: GAME_DAT_DIR, else src/Resources/dat found
	/// upward from the current folder, the program's folder or this source file's folder.
	/// </summary>
	private void Load_Formation()
	{
		string strPath = Find_DatFile("FormationData.bytes");
		if (strPath == null)
		{
			m_nFormationTroops = 0;
			Log("warning: FormationData.bytes not found (set GAME_DAT_DIR); CORPS_LIST sends no troop slots");
			return;
		}

		DataParser pData = new DataParser(File.ReadAllBytes(strPath));
		int nCnt = pData.ReadInt32();
		if (nCnt < 1)
		{
			m_nFormationTroops = 0;
			Log("warning: " + strPath + " has no rows; CORPS_LIST sends no troop slots");
			return;
		}

		TFormationData pFormation = new TFormationData(0, pData);
		m_nFormationTroops = 0;
		for (int i = 0; i < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
		{
			if (pFormation.aeAtkType[i] != EAtkType.NONE)
				++m_nFormationTroops;
		}
	}

	private static string Find_DatFile(string strName)
	{
		string strDir = Environment.GetEnvironmentVariable("GAME_DAT_DIR");
		if (!string.IsNullOrEmpty(strDir))
			return File.Exists(Path.Combine(strDir, strName)) ? Path.Combine(strDir, strName) : null;

		foreach (string strStart in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Get_SourceDir() })
		{
			for (DirectoryInfo pDir = new DirectoryInfo(strStart); pDir != null; pDir = pDir.Parent)
			{
				string strPath = Path.Combine(pDir.FullName, "src", "Resources", "dat", strName);
				if (File.Exists(strPath))
					return strPath;
			}
		}
		return null;
	}

	// This file's folder when it was compiled (stubs/GameServer in the repository).
	private static string Get_SourceDir([CallerFilePath] string strFile = "")
	{
		return Path.GetDirectoryName(strFile);
	}
	#endregion

	#region 쓰기 / 로그
	// DataParser's string writers go through the game's managers, so strings are written here.
	private static void Write_Name(DataParser pOut, string strValue)
	{
		byte[] abyStr = Encoding.UTF8.GetBytes(strValue);
		pOut.WriteUInt8((byte)abyStr.Length);
		pOut.WriteBytes(abyStr);
	}

	private static void Write_Info(DataParser pOut, string strValue)
	{
		byte[] abyStr = Encoding.UTF8.GetBytes(strValue);
		pOut.WriteInt32(abyStr.Length);
		pOut.WriteBytes(abyStr);
	}

	// A NUL-padded field of nLength bytes.
	private static void Write_Fixed(DataParser pOut, string strValue, int nLength)
	{
		byte[] abyField = new byte[nLength];
		byte[] abyStr = Encoding.UTF8.GetBytes(strValue);
		Array.Copy(abyStr, abyField, Math.Min(abyStr.Length, nLength));
		pOut.WriteBytes(abyField);
	}

	private static string Get_Name(int nId)
	{
		string strName = Enum.IsDefined(typeof(EProtocol), nId) ? ((EProtocol)nId).ToString() : "?";
		return strName + "(" + nId + ")";
	}

	// "01 02 41 |..A|": hex, then the bytes as text with non-printable ones as '.'.
	private static string Hex_Text(byte[] abyData)
	{
		int nCnt = Math.Min(abyData.Length, LOG_BYTES_MAX);
		StringBuilder pHex = new StringBuilder(nCnt * 3);
		StringBuilder pText = new StringBuilder(nCnt);
		for (int i = 0; i < nCnt; ++i)
		{
			pHex.Append(abyData[i].ToString("x2")).Append(' ');
			pText.Append(abyData[i] >= 0x20 && abyData[i] < 0x7f ? (char)abyData[i] : '.');
		}
		if (abyData.Length > nCnt)
			pHex.Append("... ");
		return pHex.Append('|').Append(pText).Append('|').ToString();
	}

	private static void Log(string strLine)
	{
		lock (m_objLogLock)
		{
			Console.Out.WriteLine(strLine);
			Console.Out.Flush();
			if (OnLog != null)
				OnLog(strLine);
		}
	}
	// A frame no request asked for (response id, out code 0, payload) to every open connection,
	// once the request being answered has its reply (the server answers first, then sends).
	private void Push(EProtocol eResponse, byte[] abyPayload)
	{
		byte[] abyFrame = new byte[FRAME_HEAD_SIZE + 4 + abyPayload.Length];
		DataParser pOut = new DataParser(abyFrame);
		pOut.WriteInt32_Big(abyFrame.Length);
		pOut.WriteInt8(0);
		pOut.WriteUInt16((ushort)eResponse);
		pOut.WriteUInt16((ushort)EOutCode.SUCCESS);
		pOut.WriteBytes(abyPayload);
		m_pUtil.Encode(abyFrame, abyFrame.Length, FRAME_HEAD_SIZE);

		ThreadPool.QueueUserWorkItem(_ =>
		{
			Thread.Sleep(PUSH_DELAY_MS);
			Socket[] apSocket;
			lock (m_listClient)
				apSocket = m_listClient.ToArray();
			foreach (Socket pSocket in apSocket)
			{
				try
				{
					pSocket.Send(abyFrame);
				}
				catch (Exception ex)
				{
					if (!(ex is SocketException) && !(ex is ObjectDisposedException))
						throw;
				}
			}
			Log(string.Format("push {0} {1} B payload to {2} connection(s)", eResponse, abyPayload.Length, apSocket.Length));
		});
	}

	#endregion
}
