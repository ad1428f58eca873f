/*
 * Runs one TCP connection, tagged with an EConKind, using asynchronous connect, send and
 * length-prefixed receive, and reports progress through flags rather than events. Start resets
 * state and stores the connect callback, Connect opens the socket, and SendData writes a prebuilt
 * command buffer. RecvData begins a read whose completion in ReadCB either takes a big-endian
 * length and chains a body read, or finishes the body and raises m_bResponse. The async callbacks
 * run from socket completions and communicate only through m_enConnectFlag, m_bRequest,
 * m_bResponse and m_cRecvData. TCmd pairs a request with its expected response, and NetData keeps
 * a buffer together with its parser.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleZip;
using System.Net.Sockets;
using System.Net;
public class TCmd
{
    public EProtocol enCmd;
    public long lValue1;
    public object[] aobjData;
    public byte[] abyBuf;
    public bool bResponse;
    public bool bRequest;
    public NetResponscall callback;
    public TCmd()
    {
    }
    /// <summary>
    /// A response matches only a command that was already sent, and only when its protocol value is
    /// one more than the request's: request value 40 accepts 41. The four cash-buy requests also
    /// accept RES_SHOP_BUY.
    /// </summary>
    public bool Check_Protocol(EProtocol eProtocol)
    {
        if (this.bRequest)
        {
            switch (this.enCmd)
            {
            case EProtocol.REQ_ONE_CASH_BUY:
            case EProtocol.REQ_GG_CASH_BUY:
            case EProtocol.REQ_NAVER_CASH_BUY:
            case EProtocol.REQ_APPLE_CASH_BUY:
                return (int)eProtocol == (int)(this.enCmd + 1) || eProtocol == EProtocol.RES_SHOP_BUY;
            default:
                return (int)eProtocol == (int)(this.enCmd + 1);
            }
        }
        return false;
    }
}
public class TOffSet
{
    public int nOffSet;
    public TOffSet()
    {
    }
}
/// <summary>
/// Set_Length replaces both the buffer and the parser, so the parser's offset restarts on the new
/// buffer. The parameterless constructor leaves both null, so Init does nothing until Set_Length
/// has run.
/// </summary>
public class NetData
{
    public byte[] m_aubyBuff;
    public DataParser m_pData;
    public object[] m_objValue;
    public NetData()
    {
    }
    public NetData(int dataSize)
    {
        this.m_aubyBuff = new byte[dataSize];
        this.m_pData = new DataParser(this.m_aubyBuff);
    }
    public void Init()
    {
        if (this.m_pData != null)
        {
            this.m_pData.DataInit();
        }
    }
    public void Set_Length(int nDataSize)
    {
        this.m_aubyBuff = new byte[nDataSize];
        this.m_pData = new DataParser(this.m_aubyBuff);
    }
}
public class TNet : MgrClass
{
    public enum EConFlag
    {
        NET_INIT,
        NET_NOT,
        NET_CON_TRY,
        NET_CON_SUC,
        NET_CON_REQ,
        NET_CON_RES_LENGTH,
        NET_CON_RES,
        NET_EXCEPTION
    }
    public enum EConKind
    {
        CON_LOGIN_SERVER,
        CON_GAME_SERVER,
        CON_URL_CDN
    }
    public delegate void FNConnectCB();
    public delegate void Read_DataCB(ushort ushOutCode);
    public static readonly int MAX_CMD_QUEUE = 200;
    /// <summary>
    /// The send buffer is 1048576 bytes. MAX_RPCK_SIZE caps the length a received header may
    /// announce, and that length includes the header's own 4 bytes.
    /// </summary>
    public static readonly int MAX_SPCK_SIZE = 1048576;
    public static readonly int MAX_RPCK_SIZE = 30720;
    public static readonly int RECALL_DELAY_TIME = 10;
    private TNet.FNConnectCB m_fnConnectCB;
    private TcpClient m_cClient;
    private AsyncCallback m_cbRecvAsync;
    public TNet.EConFlag m_enConnectFlag;
    public TNet.EConKind m_enConKind;
    public bool m_bFirstConnect;
    private bool m_bConframe;
    public bool m_bResponse;
    public bool m_bRequest;
    public long m_lSessionTime;
    public long m_lLoopTime;
    /// <summary>
    /// Bytes of the current body still to be read; it is set from the length header and reduced as
    /// partial reads arrive.
    /// </summary>
    private int m_nValue;
    public NetData m_cSendData = new NetData(TNet.MAX_SPCK_SIZE);
    public NetData m_cRecvData = new NetData();
    public Queue<TCmd> m_CmdQueue = new Queue<TCmd>();
    /// <summary>
    /// Setting this also calls m_pMsg.Start_Connect. It passes true only while the flag is set,
    /// m_eMainState is above 1 and m_pMsg is not loading; Start and Close use it to switch that
    /// state on and off.
    /// </summary>
    public bool m_IsConFrame
    {
        get
        {
            return this.m_bConframe;
        }
        set
        {
            this.m_bConframe = value;
            this.m_pMsg.Start_Connect(this.m_bConframe && (int)this.m_pMgr.m_eMainState > 1 && !this.m_pMsg.IS_Loading());
        }
    }
    /// <summary>
    /// Closes any previous socket first, then resets the flags and both timestamps; opening the
    /// socket is left to a separate Connect call.
    /// </summary>
    public void Start(TNet.EConKind enConKind, TNet.FNConnectCB fnCB)
    {
        this.Close();
        this.m_bFirstConnect = true;
        this.m_cRecvData.Init();
        this.m_enConnectFlag = TNet.EConFlag.NET_NOT;
        this.m_enConKind = enConKind;
        this.m_IsConFrame = true;
        this.m_bResponse = false;
        this.m_bRequest = false;
        this.m_fnConnectCB = fnCB;
        this.m_lSessionTime = this.m_pUtil.GetCurTime();
        this.m_lLoopTime = this.m_pUtil.GetCurTime();
    }
    /// <summary>
    /// Chooses between an IPv6 and a default socket. A literal address answers directly; otherwise
    /// the DNS result decides, and only its first address is examined. An empty address list gives
    /// false.
    /// </summary>
    public bool DoGetHostEntry(string hostname)
    {
        IPAddress parsedAddress;
        if (IPAddress.TryParse(hostname, out parsedAddress))
        {
            return parsedAddress.AddressFamily == AddressFamily.InterNetworkV6;
        }
        IPHostEntry hostEntry = Dns.GetHostEntry(hostname);
        IPAddress[] addressList = hostEntry.AddressList;
        for (int i = 0; i < addressList.Length; i++)
        {
            IPAddress iPAddress = addressList[i];
            if (iPAddress.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// The flag is set to NET_CON_SUC before the attempt starts; only a synchronous exception here
    /// turns it into NET_EXCEPTION, and later failures arrive in ConnectCB. The client is passed as
    /// the async state so ConnectCB can tell which attempt completed.
    /// </summary>
    public void Connect(string strIp, int nPort)
    {
        try
        {
            this.m_enConnectFlag = TNet.EConFlag.NET_CON_SUC;
            if (this.DoGetHostEntry(strIp))
            {
                this.m_cClient = new TcpClient(AddressFamily.InterNetworkV6);
            }
            else
            {
                this.m_cClient = new TcpClient();
            }
            this.m_cClient.BeginConnect(strIp, nPort, new AsyncCallback(this.ConnectCB), this.m_cClient);
        }
        catch (Exception ex)
        {
            this.m_enConnectFlag = TNet.EConFlag.NET_EXCEPTION;
            Debug.Log(string.Format("TNet Connect Exception: {0}", ex));
        }
    }
    /// <summary>
    /// Exceptions from closing are swallowed so the state is always reset. Clearing m_IsConFrame
    /// goes through its setter and so also calls Start_Connect.
    /// </summary>
    public void Close()
    {
        try
        {
            if (this.m_cClient != null)
            {
                this.m_cClient.GetStream().Close();
                this.m_cClient.Close();
            }
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(string.Format("TNet Close Exception: {0}", ex));
            }
        }
        this.m_cClient = null;
        this.m_enConnectFlag = TNet.EConFlag.NET_INIT;
        this.m_IsConFrame = false;
        this.m_bResponse = false;
        this.m_bRequest = false;
    }
    /// <summary>
    /// m_bRequest stays true until WriteCB completes the write. The whole of abyBuf is sent, so it
    /// must already hold the finished packet.
    /// </summary>
    public void SendData(TCmd pUCmd)
    {
        try
        {
            this.m_bRequest = true;
            pUCmd.bRequest = true;
            this.m_lLoopTime = this.m_pUtil.GetCurTime();
            this.m_cClient.GetStream().BeginWrite(pUCmd.abyBuf, 0, pUCmd.abyBuf.Length, new AsyncCallback(this.WriteCB), null);
        }
        catch (Exception ex)
        {
            this.m_enConnectFlag = TNet.EConFlag.NET_EXCEPTION;
            Debug.LogError("TNet SendData Exception! " + ex);
        }
    }
    /// <summary>
    /// Invokes the callback last stored by RecvData, which is ReadCB, with the given result; before
    /// the first RecvData nothing happens.
    /// </summary>
    public void RecvData_Cancel(IAsyncResult ar)
    {
        if (this.m_cbRecvAsync != null)
        {
            this.m_cbRecvAsync(ar);
        }
    }
    /// <summary>
    /// Replaces the receive buffer with one of nSize bytes and starts a read into it. enConFlag
    /// tells ReadCB whether these bytes are a length header (NET_CON_RES_LENGTH) or a body.
    /// </summary>
    public void RecvData(int nSize, TNet.EConFlag enConFlag)
    {
        try
        {
            this.m_enConnectFlag = enConFlag;
            this.m_cRecvData.Set_Length(nSize);
            this.m_cbRecvAsync = new AsyncCallback(this.ReadCB);
            this.m_cClient.GetStream().BeginRead(this.m_cRecvData.m_aubyBuff, 0, nSize, this.m_cbRecvAsync, null);
        }
        catch (Exception ex)
        {
            this.m_enConnectFlag = TNet.EConFlag.NET_EXCEPTION;
            Debug.LogError("TNet RecvData Exception! " + ex);
        }
    }
    private void ConnectCB(IAsyncResult ar)
    {
        TcpClient pClient = (TcpClient)ar.AsyncState;
        try
        {
            pClient.EndConnect(ar);
            // m_fnConnectCB is called from the socket's completion callback, so it may run off
            // Unity's main thread.
            if (this.m_cClient.Connected)
            {
                this.m_fnConnectCB();
            }
            else
            {
                Debug.LogWarning("TNet ConnectCB m_cClient.Connected false!!!!!");
            }
        }
        catch (Exception ex)
        {
            // A late failure of an attempt that Close or Start has replaced leaves the new one alone.
            if (pClient != this.m_cClient)
            {
                return;
            }
            this.m_enConnectFlag = TNet.EConFlag.NET_EXCEPTION;
            Debug.LogError("TNet ConnectCB Exception! " + ex);
        }
    }
    private void WriteCB(IAsyncResult ar)
    {
        try
        {
            // Clearing m_bRequest marks the send as finished; a failure leaves it true and sets
            // NET_EXCEPTION.
            this.m_cClient.GetStream().EndWrite(ar);
            this.m_bRequest = false;
        }
        catch (Exception ex)
        {
            this.m_enConnectFlag = TNet.EConFlag.NET_EXCEPTION;
            Debug.LogError("TNet WriteCB Exception! " + ex);
        }
    }
    private void ReadCB(IAsyncResult ar)
    {
        int nReadLen = 0;
        try
        {
            // After Close the client is null, and a pending read completion is dropped.
            if (this.m_cClient == null)
            {
                return;
            }
            nReadLen = this.m_cClient.GetStream().EndRead(ar);
            // A read of 0 bytes means the peer closed the stream, which is reported as
            // NET_EXCEPTION.
            if (nReadLen < 1)
            {
                Debug.LogWarning(string.Concat(new object[]
                {
                    "TNet ReadCB nReadLen < 1 : ",
                    nReadLen,
                    ", m_enConnectFlag:",
                    this.m_enConnectFlag
                }));
                this.m_enConnectFlag = TNet.EConFlag.NET_EXCEPTION;
            }
            else if (this.m_enConnectFlag == TNet.EConFlag.NET_CON_RES_LENGTH)
            {
                this.m_cRecvData.m_pData.m_nOffset = 0;
                // The announced length counts its own 4 bytes and must be above 4 and at most
                // MAX_RPCK_SIZE, so a value of 104 leads to a 100-byte body read. Out of range,
                // only an error is logged and no further read is started.
                this.m_nValue = this.m_cRecvData.m_pData.ReadInt32_Big();
                if (this.m_nValue > 4 && this.m_nValue <= TNet.MAX_RPCK_SIZE)
                {
                    this.m_nValue -= 4;
                    this.m_cRecvData.Set_Length(this.m_nValue);
                    this.RecvData(this.m_nValue, TNet.EConFlag.NET_CON_RES);
                }
                else
                {
                    Debug.LogError(string.Format("TNet ReadCB RES_LENGTH Wrong! nLength:{0}", this.m_nValue));
                }
            }
            else
            {
                // On a partial read, the remaining count shrinks and the next read continues at
                // the advanced offset in the same buffer. For a 100-byte body arriving as 60 then
                // 40 bytes, the second read starts at offset 60 for 40 bytes.
                if (this.m_nValue - nReadLen > 0)
                {
                    this.m_nValue -= nReadLen;
                    this.m_cRecvData.m_pData.m_nOffset += nReadLen;
                    this.m_cClient.GetStream().BeginRead(this.m_cRecvData.m_aubyBuff, this.m_cRecvData.m_pData.m_nOffset, this.m_nValue, new AsyncCallback(this.ReadCB), null);
                }
                else
                {
                    // Adding the offset turns nReadLen into the full body length: 40+60 = 100 in
                    // the example above.
                    nReadLen += this.m_cRecvData.m_pData.m_nOffset;
                    this.m_cRecvData.m_pData.m_nOffset = 0;
                    // The first body byte is read before Decode processes the buffer, and it
                    // selects compression. A value of 1 means the bytes from index 1, nReadLen-1
                    // of them, are inflated and replace the buffer.
                    sbyte value = this.m_cRecvData.m_pData.ReadInt8();
                    this.m_pUtil.Decode(this.m_cRecvData.m_aubyBuff, nReadLen, 1);

                    if (value == 1)
                    {
                        byte[] abyData = MZip.Inflate(this.m_cRecvData.m_aubyBuff, 1, nReadLen - 1);
                        this.m_cRecvData.Set_Length(abyData.Length);
                        this.m_cRecvData.m_pData.DataInit(abyData);
                    }
                    // m_bResponse marks a complete body ready in m_cRecvData, and the session time
                    // records when it arrived.
                    this.m_lSessionTime = this.m_pUtil.GetCurTime();
                    this.m_bResponse = true;
                }
            }
        }
        catch (Exception ex)
        {
            // After Close the flag is NET_INIT and is left that way, so a read failing on a closed
            // socket does not report an error state.
            if (this.m_enConnectFlag != TNet.EConFlag.NET_INIT)
            {
                this.m_enConnectFlag = TNet.EConFlag.NET_EXCEPTION;
            }
            Debug.LogError("TNet ReadCB Exception! " + ex);
        }
    }
}
