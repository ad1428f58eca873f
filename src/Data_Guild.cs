/*
 * Holds client-side state for guild events and fills it from server byte streams. Each data class
 * reads its fields from a DataParser in a fixed order and width, so the read sequence is the wire
 * layout and must match the sender exactly. AllianceEventInfo is the hub: it tracks the active
 * event state, requests event snapshots over m_pNet and parses the replies into its lists, and
 * applies pushed updates through its Sync_ methods. Change_EventState drives the start and end
 * messages, the rebel alarm flag and world-map tile reloads.
 */
using System.Collections.Generic;
using UnityEngine;

#region 황건적
public class HwangFlagState_Data : MgrClass
{
    public float fLossTimer = 0f;
    public int nIdx = 0;
    public int nLevel = 0;
    public int nTypeIdx = 0;
    public int nHP = 0;
    public int nTileX = 0;
    public int nTileY = 0;
    public Sync_Time pETime = new Sync_Time(true);
    public ECorpsState eState = ECorpsState.IDLE;
    public int nMaxDefCount = 0;
    public int nNowDefCount = 0;
    /// <summary>
    /// Sized on load to the current defender count, not the maximum; a flag with no defenders gets
    /// an empty array.
    /// </summary>
    public int[] anDefUserIdx = null;

    public HwangFlagState_Data()
    {
    }
    public HwangFlagState_Data(DataParser pData)
    {
        Load_HwangFlagState_Data(pData);
    }

    /// <summary>
    /// Overwrites every field except fLossTimer with the other record's values; anDefUserIdx
    /// becomes the same array instance as the source's, so later changes through one are seen
    /// through the other.
    /// </summary>
    public void Copy(HwangFlagState_Data pHwangData)
    {
        nIdx = pHwangData.nIdx;
        nLevel = pHwangData.nLevel;
        nTypeIdx = pHwangData.nTypeIdx;
        nHP = pHwangData.nHP;
        nTileX = pHwangData.nTileX;
        nTileY = pHwangData.nTileY;
        pETime = pHwangData.pETime;
        eState = pHwangData.eState;
        nMaxDefCount = pHwangData.nMaxDefCount;
        nNowDefCount = pHwangData.nNowDefCount;
        anDefUserIdx = pHwangData.anDefUserIdx;
    }

    /// <summary>
    /// Layout: Int32 index, Int8 level, Int16 type, HP, tile X and tile Y, Int32 time, Int8 state,
    /// Int8 max and Int8 current defender counts, then one Int32 per current defender.
    /// </summary>
    public void Load_HwangFlagState_Data(DataParser pData)
    {
        nIdx = pData.ReadInt32();
        nLevel = pData.ReadInt8();
        nTypeIdx = pData.ReadInt16();
        nHP = pData.ReadInt16();
        nTileX = pData.ReadInt16();
        nTileY = pData.ReadInt16();
        int n = pData.ReadInt32();
        pETime.Set_Time(n);
        eState = (ECorpsState)pData.ReadInt8();
        nMaxDefCount = pData.ReadInt8();
        nNowDefCount = pData.ReadInt8();
        anDefUserIdx = new int[nNowDefCount];
        // Reads exactly nNowDefCount user indices; reading more or fewer would shift every
        // following record parsed from the same stream.
        for (int i = 0; i < nNowDefCount; ++i)
        {
            anDefUserIdx[i] = pData.ReadInt32();
        }
    }
}

public class EventGuildUser_Data : MgrClass
{
    public int nIdx = 0;
    public long lUID = 0;
    public string strName = string.Empty;
    public int nScore = 0;

    public EventGuildUser_Data()
    {
    }

    public EventGuildUser_Data(DataParser pData)
    {
        Load_ReadEventGuildUser_Data(pData);
    }

    public EventGuildUser_Data(EventGuildUser_Data pData)
    {
        nIdx = pData.nIdx;
        lUID = pData.lUID;
        strName = pData.strName;
        nScore = pData.nScore;
    }

    /// <summary>
    /// Layout: Int32 index, Int64 UID, a name field read with length 48, then Int32 score.
    /// </summary>
    public void Load_ReadEventGuildUser_Data(DataParser pData)
    {
        nIdx = pData.ReadInt32();
        lUID = pData.ReadInt64();
        strName = pData.ReadString(48);
        nScore = pData.ReadInt32();
    }
}
#endregion

#region 탈삼국
public class LordRebelState_Data : MgrClass
{
    public int nLordCorpsCount = 0;
    public Sync_Time pETime = new Sync_Time(true);
    public ECorpsState eState = ECorpsState.IDLE;
    public int nMaxCorps = 0;
    public int nNowCorps = 0;
    public List<int> anDefUserIdx = new List<int>();

    public LordRebelState_Data()
    {
    }
    public LordRebelState_Data(DataParser pData)
    {
        Load_LordRebelState_Data(pData);
    }
    /// <summary>
    /// Copies the fields, but anDefUserIdx is the same List instance as the source's, so a later
    /// Load on either object clears and refills the list both see.
    /// </summary>
    public LordRebelState_Data(LordRebelState_Data pData)
    {
        nLordCorpsCount = pData.nLordCorpsCount;
        pETime = pData.pETime;
        eState = pData.eState;
        nMaxCorps = pData.nMaxCorps;
        nNowCorps = pData.nNowCorps;
        anDefUserIdx = pData.anDefUserIdx;
    }
    /// <summary>
    /// Layout: Int16 corps count, Int32 time, Int8 state, Int8 max and Int8 current corps, then one
    /// Int32 per current corps.
    /// </summary>
    public void Load_LordRebelState_Data(DataParser pData)
    {
        nLordCorpsCount = pData.ReadInt16();

        int n = pData.ReadInt32();
        pETime.Set_Time(n);

        eState = (ECorpsState)pData.ReadInt8();

        nMaxCorps = pData.ReadInt8();

        nNowCorps = pData.ReadInt8();

        // Cleared first because this object is reloaded in place by Load_LordRebelInfo and
        // Sync_LordRebelState; without it entries from successive updates would pile up.
        anDefUserIdx.Clear();
        for (int i = 0; i < nNowCorps; ++i)
        {
            int tempUID = pData.ReadInt32();
            anDefUserIdx.Add(tempUID);
        }
    }
}

public class LordRebelEmperorCorps_Data : MgrClass
{
    public int nUID = 0;
    public int nWinCount = 0;
    public string strName = string.Empty;
    public int nFormation = 0;
    public int nTotalArmy = 0;

    public LordRebelEmperorCorps_Data()
    {
    }
    public LordRebelEmperorCorps_Data(DataParser pData)
    {
        Load_LordRebelEmperorCorps_Data(pData);
    }
    public LordRebelEmperorCorps_Data(LordRebelEmperorCorps_Data pData)
    {
        nUID = pData.nUID;
        nWinCount = pData.nWinCount;
        strName = pData.strName;
        nFormation = pData.nFormation;
        nTotalArmy = pData.nTotalArmy;
    }
    /// <summary>
    /// Layout: Int32 UID, Int32 win count, a name field read with length 48, Int8 formation, Int32
    /// total army.
    /// </summary>
    public void Load_LordRebelEmperorCorps_Data(DataParser pData)
    {
        nUID = pData.ReadInt32();
        nWinCount = pData.ReadInt32();
        strName = pData.ReadString(48);
        nFormation = pData.ReadInt8();
        nTotalArmy = pData.ReadInt32();
    }
}
#endregion


#region 길드 이벤트
public class AllianceEventInfo : MgrClass
{
    public EAllianceEventState m_eAllianceEventState = EAllianceEventState.IDLE;
    /// <summary>
    /// Replaced as a whole from the server only when Load_AllianceEventInfo runs with bChange set.
    /// </summary>
    public byte[] m_asbEventRecord = new byte[2];      //0 or 1
    public bool m_bNeedLoad = false;

    //. 황건적
    public Sync_Time m_pSTime = new Sync_Time(true);
    public int m_nHwangWave = 0;         //. 웨이브 정보
    public int m_nHwangTartgetCount = 0;
    public int m_nGuildRank = 0;
    public List<HwangFlagState_Data> m_apHwangFlagData = new List<HwangFlagState_Data>();
    public List<EventGuildUser_Data> m_apHwangGuildUserData = new List<EventGuildUser_Data>();
    
    //. 탈삼국
    public int m_nLordGuildIdx = 0;
    public LordRebelState_Data m_pLordRebelStateData = new LordRebelState_Data();
    public List<LordRebelEmperorCorps_Data> m_apLordRebelEmperorCorpsData = new List<LordRebelEmperorCorps_Data>();

    /// <summary>
    /// Each loader keeps its callback in one of these fields, so a second call before the first
    /// reply arrives replaces it and both replies invoke the latest callback.
    /// </summary>
    private NetDelegate m_Load_HwangRebel_DataCB;
    private NetDelegate m_Load_EventUser_DataCB;
    private NetDelegate m_Load_LordRebel_DataCB;
    private NetDelegate m_Load_EmprerorCorpsList_DataCB;

    public AllianceEventInfo()
    {
    }
    
    /// <summary>
    /// Always consumes one state byte and two record bytes so the parser stays aligned, but applies
    /// them only when bChange is true; Change_EventState then runs with bNeedInFo set, so entering
    /// an event also requests its details.
    /// </summary>
    public void Load_AllianceEventInfo(DataParser pData, bool bChange = false)
    {
        EAllianceEventState tempState = (EAllianceEventState)pData.ReadInt8();
        byte[] tempRecord = new byte[2];
        tempRecord = pData.ReadBytes(2);
        if (bChange)
        {
            m_asbEventRecord = tempRecord;
            Change_EventState(tempState, true);
        }
    }

    public void Load_HwangRebelInfo(NetDelegate pCB)
    {
        m_Load_HwangRebel_DataCB = pCB;
        // On a non-zero outcome code the handler shows the generic error and returns before
        // touching any data; the callback is not called in that case.
        m_pNet.PushCmd(EProtocol.REQ_EVENT_HWANGREBEL_CURSTATE, true, null, delegate(NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }
            // Reply layout: Int8 wave, Int32 start time, Int16 flag count, then that many flag
            // records read in sequence from the same parser.
            m_nHwangWave = data.m_pData.ReadInt8();
            int n = data.m_pData.ReadInt32();
            m_pSTime.Set_Time(n);

            int count = data.m_pData.ReadInt16();
            // The list is rebuilt rather than merged, so flags absent from the reply disappear.
            m_apHwangFlagData.Clear();
            for (int i = 0; i < count; ++i)
            {
                m_apHwangFlagData.Add(new HwangFlagState_Data(data.m_pData));
            }

            if (m_Load_HwangRebel_DataCB != null)
            {
                // Only reached when ushOutCode is 0, so the callback always receives 0.
                m_Load_HwangRebel_DataCB(ushOutCode);
            }
        });
    }

    public void Load_EventUserInfo(NetDelegate pCB)
    {
        m_Load_EventUser_DataCB = pCB;
        m_pNet.PushCmd(EProtocol.REQ_EVENT_HWANGREBEL_RANK, true, null, delegate(NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }
            // Reply layout: Int32 guild rank, Int16 member count, then that many user records.
            m_nGuildRank = data.m_pData.ReadInt32();
            int count = data.m_pData.ReadInt16();
            m_apHwangGuildUserData.Clear();
            for (int i = 0; i < count; ++i)
            {
                m_apHwangGuildUserData.Add(new EventGuildUser_Data(data.m_pData));
            }
            if (m_Load_EventUser_DataCB != null)
            {
                m_Load_EventUser_DataCB(ushOutCode);
            }
        });
    }

    public void Load_LordRebelInfo(NetDelegate pCB)
    {
        m_Load_LordRebel_DataCB = pCB;
        m_pNet.PushCmd(EProtocol.REQ_EVENT_LORDREBEL_CURSTATE, true, null, delegate(NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }
            // Reloads the single shared state object in place instead of replacing it, so
            // references held elsewhere see the new values.
            m_pLordRebelStateData.Load_LordRebelState_Data(data.m_pData);

            if (m_Load_LordRebel_DataCB != null)
            {
                m_Load_LordRebel_DataCB(ushOutCode);
            }

        });
    }

    public void Load_EmprerorCorpsList(NetDelegate pCB)
    {
        m_pNet.PushCmd(EProtocol.REQ_EVENT_EMPEROR_CORPS_INFO, true, null, delegate(NetData data, ushort ushOutCode)
        {
            // Unlike the other loaders, the callback field is assigned inside the reply handler,
            // so it is set only once a reply arrives, error replies included.
            m_Load_EmprerorCorpsList_DataCB = pCB;
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }
            // Reply layout: Int16 corps count followed by that many corps records.
            int count = data.m_pData.ReadInt16();
            m_apLordRebelEmperorCorpsData.Clear();
            for (int i = 0; i < count; ++i)
            {
                m_apLordRebelEmperorCorpsData.Add(new LordRebelEmperorCorps_Data(data.m_pData));
            }

            if (m_Load_EmprerorCorpsList_DataCB != null)
            {
                m_Load_EmprerorCorpsList_DataCB(ushOutCode);
            }
        });
    }

    /// <summary>
    /// Returns at once when the state is unchanged, so no message repeats and nothing reloads;
    /// values other than the three handled leave the state as it is.
    /// </summary>
    public void Change_EventState(EAllianceEventState eState, bool bNeedInFo = false)
    {
        if (m_eAllianceEventState == eState)
        {
            return;
        }

        switch (eState)
        {
            // The end message is picked from the event being left, which is why the check comes
            // before the assignment; an IDLE-to-IDLE change never gets here because of the early
            // return.
            case EAllianceEventState.IDLE:
                //.종료 메세지
                if(m_eAllianceEventState == EAllianceEventState.HWANG_REBEL)
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(132));
                else if(m_eAllianceEventState == EAllianceEventState.LORD_REBEL)
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(136));

                m_eAllianceEventState = EAllianceEventState.IDLE;
                m_pMgr.m_isRebelAlarmOn = false;
                // Only the flag list is cleared on leaving an event; lord rebel data and user
                // rankings are kept.
                m_apHwangFlagData.Clear();
                // Each branch reloads tiles only while the main state is the world map; other
                // screens are left alone.
                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                {
                    m_pWCObj.Check_LoadTile(true);
                }
                break;
            case EAllianceEventState.HWANG_REBEL:
                m_eAllianceEventState = EAllianceEventState.HWANG_REBEL;
                //. 시작 메세지
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(131));
                m_pMgr.m_isRebelAlarmOn = true;
                // With bNeedInFo the current flag snapshot is requested with no callback, so the
                // reply only refills m_apHwangFlagData.
                if (bNeedInFo)
                {
                    Load_HwangRebelInfo(null);
                }
                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                {
                    m_pWCObj.Check_LoadTile(true);
                }
                break;
            case EAllianceEventState.LORD_REBEL:
                m_eAllianceEventState = EAllianceEventState.LORD_REBEL;
                //. 시작 메세지
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(135));
                m_pMgr.m_isRebelAlarmOn = true;
                if (bNeedInFo)
                {
                    Load_LordRebelInfo(null);
                }
                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                {
                    m_pWCObj.Check_LoadTile(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies one pushed flag record by replacing the first stored flag with the same nIdx via
    /// Copy; a record whose nIdx matches none is dropped, not added.
    /// </summary>
    public void Sync_HwangFlagState(DataParser pData)
    {
        HwangFlagState_Data pHwangData = new HwangFlagState_Data(pData);

        for (int i = 0; i < m_apHwangFlagData.Count; ++i)
        {
            if (m_apHwangFlagData[i].nIdx == pHwangData.nIdx)
            {
                m_apHwangFlagData[i].Copy(pHwangData);
                break;
            }
        }

        // If the rebel info popup is open it is set again so it shows the updated flag values.
        if (m_pMsg.m_pMsgData.m_eType == EMsgPopup.Msg_Rebel_Info && m_pMsg.IsActive())
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_Rebel_Info, 0, null, null);
            return;
        }
    }

    /// <summary>
    /// Returns the HP of the first flag with the given nIdx, or -1 when none matches, for example
    /// before the flag list has been loaded.
    /// </summary>
    public int Get_HwangFlagHpToIndex(int nIdx) 
    {
        for (int i = 0; i < m_apHwangFlagData.Count; ++i)
        {
            if (m_apHwangFlagData[i].nIdx == nIdx)
            {
                return m_apHwangFlagData[i].nHP;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reparses into the existing object, replacing its defender list contents.
    /// </summary>
    public void Sync_LordRebelState(DataParser pData)
    {
        m_pLordRebelStateData.Load_LordRebelState_Data(pData);
    }
}
#endregion

#region 길드 두더지
/// <summary>
/// Layout: Int16 tool index, Int32 nGID, Int32 time.
/// </summary>
public class AtkCastlBuild_Data : MgrClass
{
    public int shToolIdx;
    public int nGID;
    public Sync_Time pSTime;
    public long lCheckedTime;
    public int nCheckedPoint;

    public AtkCastlBuild_Data()
    {
        shToolIdx = 0;
        nGID = 0;
        pSTime = new Sync_Time(true);
        lCheckedTime = 0;
    }

    public void Load_AtkCastleBuild(DataParser pData)
    {
        shToolIdx = pData.ReadInt16();
        nGID = pData.ReadInt32();
        int n = pData.ReadInt32();
        pSTime.Set_Time(n);
        // Rounds the time down to a multiple of 60, e.g. 185 becomes 180.
        lCheckedTime = pSTime.Get_Time(true) - (pSTime.Get_Time(true) % (60));  //초과된 초단위 표시 방지
        Set_PointInit();
    }

    /// <summary>
    /// Derives points from whole 60-unit loops of the time: 185 gives 3 loops, worth 60 points with
    /// tool index 40 and 15 with any other. Under 60, or negative, nCheckedPoint keeps its previous
    /// value, 0 for a fresh object.
    /// </summary>
    public void Set_PointInit()
    {    
        int pointTime = (int)(pSTime.Get_Time(true) / 60);  //몇번 loop 했는지 체크

        if(pointTime > 0)
        {
            if(shToolIdx == 40)
                pointTime *= 20;
            else
                pointTime *= 5;

            nCheckedPoint = pointTime;
        }
    }
}

public class AtkCastlePoint_Data : MgrClass
{
    public int nGID;
    public string strGuildTag;
    public string strGuildName;
    public int nPoint;

    public AtkCastlePoint_Data()
    {
        nGID = 0;
        strGuildTag = string.Empty;
        strGuildName = string.Empty;
        nPoint = 0;
    }

    /// <summary>
    /// The wire order puts the name (length 48) before the tag (length 3), unlike the field
    /// declaration order.
    /// </summary>
    public void Load_AtkCastlePoint(DataParser pData)
    {
        nGID = pData.ReadInt32();
        strGuildName = pData.ReadString(48);
        strGuildTag = pData.ReadString(3);
        nPoint = pData.ReadInt32();
    }
}
#endregion
