using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The network manager: a persistent singleton that owns the one TNet (socket), TDown (patch
/// download) and NetProtocol (request writers and response readers).
/// Requests are queued (PushCmd → NetProtocol.RequestMsg → RequestHeader + body → PushData) and
/// sent one at a time from Update on the main thread; the next goes once the reply to the current
/// one (m_pNowCmd) has been handled. Replies and server pushes are read on TNet's threads and
/// dispatched here, on the main thread, to NetProtocol.ResponseMsg, which calls the callbacks.
///
/// Frames, both ways: [i32 length, big-endian, counting all of the frame][u8 flag][body]; the
/// body is ciphered with UtilClass.Encode (key restarted per frame, from the byte after the flag).
/// Server bodies with flag 1 are compressed (SimpleZip.MZip); client frames always have flag 0.
/// Body: u16 protocol (little-endian), then for server frames u16 out code (little-endian), then
/// the payload.
/// </summary>
public class NetMng : Mgr
{
	// Address of the login server. It is a setting pointing at this machine: 127.0.0.1:20000,
	// overridable by the environment variables GAME_LOGIN_IP and GAME_LOGIN_PORT. The game
	// server's address comes from RES_LOGIN (m_strIp, m_nPort).
	public static string	m_strLoginIp	= "127.0.0.1";
	public static int		m_nLoginPort	= 20000;

	// Base URL of the patch files (TDown), likewise a local setting, overridable by the
	// environment variable GAME_DOWN_URL. It holds the file list DOWN_LIST_FILE: UTF-8 text,
	// first line the data version, then one file path per line relative to the base URL (the
	// local copy drops the path's first folder, TDown.StartDownLoad).
	public static string	m_strDownUrl	= "http://127.0.0.1:20080/";
	const string			DOWN_LIST_FILE	= "down.list";

	// i32 length + u8 flag before the ciphered body.
	const int				FRAME_HEAD_SIZE	= 5;
	// An open game-server connection with nothing sent or received for this long sends
	// REQ_BASE_PACKET (seconds).
	const int				KEEP_ALIVE_TIME	= 60;
	// MsgPop number of the network error popup (back on it quits, MsgPopup.AppEndCall).
	const int				NET_ERROR_MSG_NO = 1;
	// Zeroed payload handed to a callback whose request failed without a reply.
	const int				FAIL_DATA_SIZE	= 1024;

	static NetMng m_cNetMng;
	public static NetMng	Instance
	{
		get
		{
			if( m_cNetMng == null )
			{
				m_cNetMng = (NetMng)UtilClass.SetInstance(typeof(NetMng));
				m_cNetMng.Init();

				DontDestroyOnLoad(m_cNetMng.gameObject);
			}

			return m_cNetMng;
		}
	}

	private TNet			m_pTNet;
	private TDown			m_pTDown;
	private NetProtocol		m_pProtocol;

	// The request waiting for its reply; NetProtocol.ResponseMsg clears it.
	public TCmd				m_pNowCmd;

	// From RES_AUTH; gates fields of later server versions.
	public int				m_nServerVer;

	// Game server, from RES_LOGIN.
	public string			m_strIp		= string.Empty;
	public int				m_nPort;

	// Set by TNet's connect callback (a pool thread).
	private volatile bool	m_bConnected;
	private long			m_lConnectTime;
	private long			m_lIdleTime;

	private TDown.responscall m_pDownCB;

	#region 초기화
	private void Init()
	{
		Load_Setting();

		m_pTNet		= new TNet();
		m_pTDown	= new TDown();
		m_pProtocol	= new NetProtocol();
		m_pProtocol.Init(m_pTNet, m_pTDown);

		// The installed data version (down.f0/f1) goes with REQ_LOGIN.
		m_pTDown.SetConfig(false, false);
	}

	private static void Load_Setting()
	{
		string strIp = Environment.GetEnvironmentVariable("GAME_LOGIN_IP");
		if( !string.IsNullOrEmpty(strIp) )
			m_strLoginIp = strIp.Trim();

		int nPort;
		string strPort = Environment.GetEnvironmentVariable("GAME_LOGIN_PORT");
		if( !string.IsNullOrEmpty(strPort) && int.TryParse(strPort.Trim(), out nPort) && 0 < nPort && nPort < 65536 )
			m_nLoginPort = nPort;

		string strUrl = Environment.GetEnvironmentVariable("GAME_DOWN_URL");
		if( !string.IsNullOrEmpty(strUrl) )
			m_strDownUrl = strUrl.Trim();

		if( !m_strDownUrl.EndsWith("/") )
			m_strDownUrl += "/";
	}
	#endregion

	#region 접속
	/// <summary>
	/// Opens a new connection (the old one is closed): the login server or the game server of
	/// RES_LOGIN. Requests pushed from now on wait in the queue until it is up.
	/// </summary>
	public void StartNet(TNet.EConKind enConKind)
	{
		m_pTNet.m_CmdQueue.Clear();
		m_pNowCmd		= null;
		m_bConnected	= false;
		m_lIdleTime		= m_pUtil.GetCurTime();

		// NET_NOT: Update connects.
		m_pTNet.Start(enConKind, Connect_CB);
	}

	/// <summary>
	/// Closes the connection and drops every request not answered yet.
	/// </summary>
	public void EndNet()
	{
		m_pTNet.m_CmdQueue.Clear();
		m_pNowCmd		= null;
		m_bConnected	= false;

		m_pTNet.Close();
	}

	private void Connect()
	{
		string	strIp;
		int		nPort;
		if( m_pTNet.m_enConKind == TNet.EConKind.CON_GAME_SERVER )
		{
			strIp	= m_strIp;
			nPort	= m_nPort;
		}
		else
		{
			strIp	= m_strLoginIp;
			nPort	= m_nLoginPort;
		}

		m_bConnected	= false;
		m_lConnectTime	= m_pUtil.GetCurTime();

		// NET_CON_SUC while connecting, NET_EXCEPTION if it could not start.
		m_pTNet.Connect(strIp == null ? string.Empty : strIp.Trim(), nPort);
	}

	// Runs on a pool thread: only the flag is set, Update takes it up.
	private void Connect_CB()
	{
		m_bConnected = true;
	}

	private bool IS_Ready()
	{
		switch( m_pTNet.m_enConnectFlag )
		{
			case TNet.EConFlag.NET_CON_REQ:
			case TNet.EConFlag.NET_CON_RES_LENGTH:
			case TNet.EConFlag.NET_CON_RES:
				return true;
		}

		return false;
	}
	#endregion

	#region 요청
	public void PushCmd(EProtocol enCmd, bool bConframe = true, object[] aobjData = null, NetResponscall call = null)
	{
		m_pProtocol.RequestMsg(enCmd, bConframe, aobjData, call);
	}

	/// <summary>
	/// One request value that is not an array (e.g. an int) is sent as a one-element array.
	/// </summary>
	public void PushCmd(EProtocol enCmd, bool bConframe, object objData, NetResponscall call)
	{
		PushCmd(enCmd, bConframe, new object[] { objData }, call);
	}

	/// <summary>
	/// Mail deletion (REQ_POST_DEL / REQ_POST_DEL_GET): the lists and the two kind values in the
	/// order NetProtocol.RequestMsg_Post_Del reads them.
	/// </summary>
	public void PushCmd(EProtocol enCmd, bool bConframe, List<Post_Chatting_Group> listChatting, List<Post_System> listSystem,
		List<Post_Guild> listGuild, List<Post_War> listWar, List<Post_Scout> listScout, int nSysType, List<Post_AI> listAI, int nAIType,
		NetResponscall call)
	{
		object[] aobjData = new object[8] { listChatting, listSystem, listGuild, listWar, listScout, nSysType, listAI, nAIType };
		PushCmd(enCmd, bConframe, aobjData, call);
	}

	/// <summary>
	/// Starts a request in TNet's send buffer: room for the frame head, then the protocol id. The
	/// buffer is cleared, since fixed-width strings leave their unwritten bytes as they are.
	/// </summary>
	public void RequestHeader(EProtocol enCmd)
	{
		DataParser pData = m_pTNet.m_cSendData.m_pData;
		pData.DataInit();
		pData.m_nOffset = FRAME_HEAD_SIZE;
		pData.WriteInt16((short)enCmd);
	}

	/// <summary>
	/// Finishes the request in the send buffer and queues it. bConframe: the "connecting" blocker
	/// shows while it is out (kept in TCmd.bResponse).
	/// </summary>
	public void PushData(EProtocol enCmd, bool bConframe, object[] aobjData, NetResponscall call)
	{
		TCmd pCmd		= new TCmd();
		pCmd.enCmd		= enCmd;
		pCmd.aobjData	= aobjData;
		pCmd.callback	= call;
		pCmd.bResponse	= bConframe;
		pCmd.abyBuf		= Make_Frame();

		// In the game the connection is closed only by a failure (Net_Fail): the request cannot go,
		// and the way on is the login again.
		if( m_pTNet.m_enConnectFlag == TNet.EConFlag.NET_INIT && m_pMgr.m_eMainState > EMainState.LOGIN )
		{
			Debug.LogWarning("NetMng PushData: not connected, dropped " + enCmd);
			Start_ReLoginMsg();
			return;
		}

		if( m_pTNet.m_CmdQueue.Count >= TNet.MAX_CMD_QUEUE )
		{
			Debug.LogError("NetMng PushData: queue full, dropped " + enCmd);
			return;
		}

		m_pTNet.m_CmdQueue.Enqueue(pCmd);
	}

	/// <summary>
	/// A request that is not queued and not answered (REQ_BASE_PACKET, the keep-alive): sent at
	/// once on an idle open connection, dropped otherwise.
	/// </summary>
	public void RequestBase(EProtocol enCmd)
	{
		RequestHeader(enCmd);
		byte[] abyBuf = Make_Frame();

		if( !IS_Ready() || m_pNowCmd != null || m_pTNet.m_CmdQueue.Count > 0 )
			return;

		TCmd pCmd		= new TCmd();
		pCmd.enCmd		= enCmd;
		pCmd.abyBuf		= abyBuf;

		m_pTNet.SendData(pCmd);
		Start_Read();
	}

	private byte[] Make_Frame()
	{
		DataParser pData = m_pTNet.m_cSendData.m_pData;
		int nLen = pData.m_nOffset;

		pData.m_nOffset = 0;
		pData.WriteInt32_Big(nLen);
		pData.WriteInt8(0);
		pData.m_nOffset = nLen;

		byte[] abyBuf = new byte[nLen];
		Array.Copy(m_pTNet.m_cSendData.m_aubyBuff, abyBuf, nLen);
		m_pUtil.Encode(abyBuf, nLen, FRAME_HEAD_SIZE);

		return abyBuf;
	}
	#endregion

	#region 송수신
	void Update()
	{
		if( m_pTNet == null || m_pUtil == null )
			return;

		long lNow = m_pUtil.GetCurTime();

		switch( m_pTNet.m_enConnectFlag )
		{
			case TNet.EConFlag.NET_INIT:
				return;

			case TNet.EConFlag.NET_NOT:
				Connect();
				return;

			case TNet.EConFlag.NET_CON_TRY:
			case TNet.EConFlag.NET_CON_SUC:
				if( !m_bConnected )
				{
					if( lNow - m_lConnectTime > TNet.RECALL_DELAY_TIME )
						Net_Fail("connect timeout");
					return;
				}
				m_pTNet.m_enConnectFlag = TNet.EConFlag.NET_CON_REQ;
				m_lIdleTime = lNow;
				break;

			case TNet.EConFlag.NET_EXCEPTION:
				Net_Fail("connection error");
				return;
		}

		if( m_pTNet.m_bResponse )
			Receive();

		// A callback may have closed or restarted the connection.
		if( !IS_Ready() )
			return;

		Send_Next();

		if( m_pNowCmd != null && lNow - m_pTNet.m_lLoopTime > TNet.RECALL_DELAY_TIME )
			Net_Fail("no reply to " + m_pNowCmd.enCmd);
	}

	private void Send_Next()
	{
		if( m_pNowCmd != null )
			return;

		if( m_pTNet.m_CmdQueue.Count == 0 )
		{
			Set_ConFrame(false);
			Keep_Alive();
			return;
		}

		TCmd pCmd = m_pTNet.m_CmdQueue.Dequeue();
		m_pNowCmd = pCmd;

		Set_ConFrame(pCmd.bResponse);

		m_lIdleTime = m_pUtil.GetCurTime();
		m_pTNet.SendData(pCmd);
		Start_Read();
	}

	// Waits for the next frame unless a read is already pending.
	private void Start_Read()
	{
		if( m_pTNet.m_enConnectFlag == TNet.EConFlag.NET_CON_REQ )
			m_pTNet.RecvData(4, TNet.EConFlag.NET_CON_RES_LENGTH);
	}

	/// <summary>
	/// One whole frame is in TNet's receive buffer, its reader placed after the flag (or at the
	/// start of the unpacked body). The head is read and the packet handed to ResponseMsg.
	/// </summary>
	private void Receive()
	{
		m_pTNet.m_bResponse = false;
		m_lIdleTime = m_pUtil.GetCurTime();

		EProtocol	enCmd;
		ushort		ushOutCode;
		try
		{
			DataParser pData = m_pTNet.m_cRecvData.m_pData;
			enCmd		= (EProtocol)pData.ReadUInt16();
			ushOutCode	= pData.ReadUInt16();
		}
		catch( Exception ex )
		{
			Debug.LogError("NetMng Receive: bad frame " + ex.Message);
			m_pTNet.m_enConnectFlag = TNet.EConFlag.NET_EXCEPTION;
			return;
		}

		try
		{
			m_pProtocol.ResponseMsg(enCmd, ushOutCode);
		}
		catch( Exception ex )
		{
			// The packet's handler failed; the request it answered is done all the same.
			Debug.LogError(string.Format("NetMng Receive: handler of {0} failed: {1}", enCmd, ex));
			if( m_pNowCmd != null && m_pNowCmd.Check_Protocol(enCmd) )
				m_pNowCmd = null;
		}

		// Closed or restarted by the handler: nothing more to read here.
		if( m_pTNet.m_enConnectFlag != TNet.EConFlag.NET_CON_RES )
			return;

		// The game server may push at any time, so its connection always reads; the login
		// connection only while a reply is due.
		if( m_pTNet.m_enConKind == TNet.EConKind.CON_GAME_SERVER || m_pNowCmd != null || m_pTNet.m_CmdQueue.Count > 0 )
			m_pTNet.RecvData(4, TNet.EConFlag.NET_CON_RES_LENGTH);
		else
			m_pTNet.m_enConnectFlag = TNet.EConFlag.NET_CON_REQ;
	}

	private void Keep_Alive()
	{
		if( m_pTNet.m_enConKind != TNet.EConKind.CON_GAME_SERVER )
			return;

		long lNow = m_pUtil.GetCurTime();
		if( lNow - m_lIdleTime < KEEP_ALIVE_TIME )
			return;

		m_lIdleTime = lNow;
		PushCmd(EProtocol.REQ_BASE_PACKET, false);
	}

	private void Set_ConFrame(bool bView)
	{
		if( m_pTNet.m_IsConFrame != bView )
			m_pTNet.m_IsConFrame = bView;
	}

	/// <summary>
	/// The connection failed (could not connect, broke, or a reply did not come within
	/// TNet.RECALL_DELAY_TIME). It is closed and the unanswered requests are dropped.
	/// In the game the error popup leads back to the login, which connects again. During the login
	/// and loading the first dropped request with a callback gets out code 65535 (the protocol's
	/// general failure) with an empty payload, so the step that sent it runs its own error path.
	/// </summary>
	private void Net_Fail(string strWhy)
	{
		Debug.LogWarning("NetMng: " + strWhy);

		TCmd pFailCmd = null;
		if( m_pNowCmd != null && m_pNowCmd.callback != null )
			pFailCmd = m_pNowCmd;
		else
		{
			foreach( TCmd pCmd in m_pTNet.m_CmdQueue )
			{
				if( pCmd.callback != null )
				{
					pFailCmd = pCmd;
					break;
				}
			}
		}

		EndNet();

		if( m_pMgr.m_eMainState > EMainState.LOGIN )
		{
			Start_ReLoginMsg();
			return;
		}

		if( pFailCmd == null )
		{
			Start_ErrorMsg_Base(null);
			return;
		}

		NetData pData = m_pTNet.m_cRecvData;
		pData.Set_Length(FAIL_DATA_SIZE);
		pData.m_objValue = pFailCmd.aobjData;
		pFailCmd.callback(pData, ushort.MaxValue);
	}

	private void Start_ReLoginMsg()
	{
		Start_ErrorMsg_Base((EMsgBtn eBtn, object objMsg) =>
		{
			m_pMgr.MainStateChange(EMainState.LOGIN, -1, true);
		});
	}

	/// <summary>
	/// The general network error popup; pCB runs when it is closed.
	/// </summary>
	public void Start_ErrorMsg_Base(MsgDelegate pCB = null)
	{
		if( m_pMsg == null )
		{
			Debug.LogError("NetMng: network error");
			return;
		}

		// Message 1 shows the text it is given (StringList.Get_PopupMsg): the table's own line.
		string strMsg = m_pTool.m_astrMsgPopList == null ? string.Empty : m_pTool.m_astrMsgPopList[NET_ERROR_MSG_NO];
		m_pMsg.Set_Msg(EMsgPopup.Msg_OK, NET_ERROR_MSG_NO, new object[] { strMsg }, pCB);
	}
	#endregion

	#region 패치 다운로드
	/// <summary>
	/// Downloads the data files of the current version (the login server answered
	/// ERR_VERSION_MISMATCH). The file list comes from m_strDownUrl + DOWN_LIST_FILE; TDown then
	/// fetches the files, reporting progress to pCB (done when both numbers are equal).
	/// </summary>
	public void StartDown(TDown.responscall pCB)
	{
		m_pDownCB = pCB;

		// Init first: it clears the file list.
		m_pTDown.Init(pCB);

		StartCoroutine(Load_DownList());
	}

	IEnumerator Load_DownList()
	{
		UnityWebRequest pwww = UnityWebRequest.Get(m_strDownUrl + DOWN_LIST_FILE);
		yield return pwww.Send();

		byte[] abyList = null;
		if( !pwww.isError && pwww.downloadHandler != null )
			abyList = pwww.downloadHandler.data;
		pwww.Dispose();

		if( abyList == null || !Set_DownList(Encoding.UTF8.GetString(abyList)) )
		{
			// Closing the popup tries again.
			Start_ErrorMsg_Base((EMsgBtn eBtn, object objMsg) =>
			{
				StartDown(m_pDownCB);
			});
			yield break;
		}

		// Saves the list (down.f1) and the progress (down.f0); with no file to fetch this already
		// installs the new version number.
		m_pTDown.SetConfig(true, true);

		StartCoroutine(m_pTDown.StartDownLoad());
	}

	private bool Set_DownList(string strList)
	{
		List<string> listLine = new List<string>();
		string[] astrLine = strList.Split('\n');
		for( int i = 0; i < astrLine.Length; ++i )
		{
			string strLine = astrLine[i].Trim();
			if( strLine.Length > 0 )
				listLine.Add(strLine);
		}

		ushort ushVer;
		if( listLine.Count < 1 || !ushort.TryParse(listLine[0], out ushVer) )
			return false;

		// The paths one after another, each ended by a NUL byte (TDown reads them so).
		List<byte> listPath = new List<byte>();
		for( int i = 1; i < listLine.Count; ++i )
		{
			listPath.AddRange(Encoding.UTF8.GetBytes(listLine[i]));
			listPath.Add(0);
		}

		m_pTDown.m_strBaseUrl	= m_strDownUrl;
		m_pTDown.m_ushDownVer	= ushVer;
		m_pTDown.m_abyDownPath	= listPath.ToArray();
		m_pTDown.m_unMaxCnt		= (uint)(listLine.Count - 1);
		m_pTDown.m_unCurIndex	= 0;
		m_pTDown.m_nCurOffSet	= 0;

		return true;
	}
	#endregion
}
