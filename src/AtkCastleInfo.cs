/*
 * Holds one castle's siege state on the client: the owning guild, map position, siege and royal
 * seal times, and live per-guild point and gathering lists. Load_AtkCastleInfo reads the header
 * fields from a DataParser in a fixed order and repositions or hides the royal seal and shield on
 * the world map. While a siege is running it also requests the point ranking, whose reply refills
 * both lists. Set_PointInit then adds each site's checked points to its guild, and Set_PointSync
 * adds points for elapsed minutes and re-sorts. Copy duplicates the header fields but not the two
 * lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

//===============================================
public class AtkCastleInfo : MgrClass      // 공성 전 성 정보
//===============================================
{
    public EAtkCastleState eAtkCastleState;
    public int nUID;                    // 성 번호
    public int nGID;                    // 성 점령 길드
    public long lFlagID;                // 길드 마크
    public string strGuildTag;          // 성 점령 길드 태그
    public string strGuildName;         // 성 점령 길드 이름
    public string strEmperorName;       // 성 점령 길드 길드장 이름

    public int nPosX, nPosY;

    /// <summary>
    /// Packed decimal value that Set_SiegeTime decodes into pNext_Siege_STime, so both are
    /// reassigned together.
    /// </summary>
    public int nNext_Siege_STime;       // 개최 예정시간
    public Sync_Time pNext_Siege_STime; // 개최 예정시간
    public Sync_Time pSiege_STime;      // 개최 시작 시간
    public Sync_Time pSiege_ETime;      // 개최 종료 시간
    public Sync_Time pRoyalSeal_STime;  // 왕정인 

    
    public List<AtkCastlePoint_Data> apACPointList;         // 공성 포인트 리스트
    public List<AtkCastlBuild_Data>  apACBuildList;         // 공성 채취 리스트

    /// <summary>
    /// strEmperorName and the map position are not set here, so strEmperorName stays null until
    /// Copy or Load_AtkCastleInfo assigns it.
    /// </summary>
    public AtkCastleInfo()
    {
        nUID = 0;
        nGID = 0;
        lFlagID = 0;
        strGuildTag = string.Empty;
        strGuildName = string.Empty;

        pNext_Siege_STime = new Sync_Time(true);
        pSiege_STime = new Sync_Time(true);
        pSiege_ETime = new Sync_Time(true);
        pRoyalSeal_STime = new Sync_Time(true);
        eAtkCastleState = EAtkCastleState.IDLE;
        apACPointList = new List<AtkCastlePoint_Data>();
        apACBuildList = new List<AtkCastlBuild_Data>();
    }

    // 전체 복사
    public void Copy(AtkCastleInfo pInfo)
    {
        nUID         = pInfo.nUID;
        nGID         = pInfo.nGID;
        lFlagID      = pInfo.lFlagID;
        strGuildTag  = pInfo.strGuildTag;
        strGuildName = pInfo.strGuildName;
        strEmperorName = pInfo.strEmperorName;
        nPosX        = pInfo.nPosX;
        nPosY        = pInfo.nPosY;
        nNext_Siege_STime = pInfo.nNext_Siege_STime;
        // Rebuilt from the packed value instead of taking pInfo's object, so this instance gets
        // its own newly created Sync_Time.
        pNext_Siege_STime = Set_SiegeTime(nNext_Siege_STime);
        pSiege_STime = pInfo.pSiege_STime;
        pSiege_ETime = pInfo.pSiege_ETime;
        pRoyalSeal_STime = pInfo.pRoyalSeal_STime;             
        eAtkCastleState = pInfo.eAtkCastleState;
    }

    // 요청 정보
    public void Load_AtkCastleInfo(DataParser pData)
    {
        // 개최 예상시간
        nNext_Siege_STime = pData.ReadInt32();
        pNext_Siege_STime = Set_SiegeTime(nNext_Siege_STime);

        // Each read advances the parser, so the order of reads must match the packet layout
        // exactly; moving one read shifts every later field.
        int nTime = pData.ReadInt32();
        pSiege_STime.Set_Time(nTime);

        nTime = pData.ReadInt32();
        pSiege_ETime.Set_Time(nTime);

        nGID = pData.ReadInt32();
        lFlagID = pData.ReadInt64(); 
        // Strings are read at fixed lengths, 3 for the tag and 48 for the names.
        strGuildTag  = pData.ReadString(3);

        strGuildName = pData.ReadString(48);
        nTime = pData.ReadInt32();        
        pRoyalSeal_STime.Set_Time(nTime);
               
        // 성 번호
        nUID = pData.ReadInt32();    
        eAtkCastleState = (EAtkCastleState)pData.ReadInt8(); 

        // The position block is present only from server version 10005; with older servers nothing
        // is read here and nPosX/nPosY keep their previous values.
        if(m_pNet.m_nServerVer >= 10005)
        {
            nPosX = pData.ReadInt16();
            nPosY = pData.ReadInt16();
            // While the royal seal is in progress on the world map, the seal and shield are
            // repositioned; in any other state the shield object is switched off instead. Both
            // objects are null-checked because they may not exist.
            if(eAtkCastleState == EAtkCastleState.ROYALSEAL_ING )
            {
                if(m_pMgr.m_eMainState == EMainState.WORLDMAP)
                {
                    if(m_pMgr.m_pRoyal_Seal != null)
                    {
                        m_pMgr.m_pRoyal_Seal.Set_Seal_Pos();
                    }
                    if(m_pMgr.m_pRoyal_Shield != null)
                    {
                        m_pMgr.m_pRoyal_Shield.Set_Shield_Pos();
                    }
                }
            }
            if(eAtkCastleState != EAtkCastleState.ROYALSEAL_ING )
            {
                if(m_pMgr.m_eMainState == EMainState.WORLDMAP)
                {
                    if(m_pMgr.m_pRoyal_Shield != null)
                    {
                        m_pMgr.m_pRoyal_Shield.Set_Shield_Obj(false);
                    }
                }
            }
        }
                

        // Read after the optional position block, so it lands correctly whichever server version
        // sent the packet.
        strEmperorName = pData.ReadString(48);

        // 요청
        if (eAtkCastleState == EAtkCastleState.SIEGE_ING)
            m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_POINT_RANK,true,null,
                (NetData data, ushort ushOutCode) =>
                {
                    // A nonzero out code shows the base error and returns before the lists are
                    // touched, so they keep their previous contents.
                    if (ushOutCode != 0)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                        return;
                    }

                    // Both lists are cleared first so that repeated ranking replies replace the
                    // data rather than accumulate it.
                    apACPointList.Clear();
                    apACBuildList.Clear();

                    int iCnt = 0;
                    // Each list is preceded by a 16-bit count; a count of zero leaves that list
                    // empty.
                    iCnt = data.m_pData.ReadInt16();
                    for (int i = 0; i < iCnt; ++i)
                    {
                        AtkCastlePoint_Data pData2 = new AtkCastlePoint_Data();
                        pData2.Load_AtkCastlePoint(data.m_pData);
                        apACPointList.Add(pData2);
                    }

                    apACPointList.Sort(PointList_CompareTo);


                    iCnt = data.m_pData.ReadInt16();
                    for (int i = 0; i < iCnt; ++i)
                    {
                        AtkCastlBuild_Data pData2 = new AtkCastlBuild_Data();
                        pData2.Load_AtkCastleBuild(data.m_pData);
                        apACBuildList.Add(pData2);
                    }

                    // Set_PointInit adds nCheckedPoint to nPoint, so it must run only once per
                    // fresh list; calling it again would add the same points twice.
                    Set_PointInit();
                    Set_PointSync();
                });
    }

    /// <summary>
    /// The packed value is decimal: the last two digits are minutes, the two before them the day,
    /// the two before those the month, and the rest the year. For example, 1020304 gives year 1,
    /// month 2, day 3, minute 4. Zero or negative input skips the conversion and sets time 0, and
    /// the long result is cast to int.
    /// </summary>
    private Sync_Time Set_SiegeTime(int nTime)
    {
        Sync_Time pTime = new Sync_Time(true);
        int nYear = 0, nMon = 0, nDay = 0, nMin = 0;
        long lTime = 0;

        if (nTime > 0)
        {
            nYear = nTime / 1000000;
            nMon = ((nTime % 1000000) / 10000);
            nDay = ((nTime % 10000) / 100);
            nMin = (nTime % 100);
            lTime = m_pUtil.GetDateToUTC(0, nYear, nMon, nDay, nMin, 0, 0);
        }

        pTime.Set_Time((int)lTime);

        return pTime;
    }
    //--------------------------------------------------------
    public void Set_PointInit()
    {
        // Build entries with nGID 0 have no owning guild and are skipped; each remaining entry
        // adds its points to every point entry of the same guild.
        for (int i = 0; i < apACBuildList.Count; ++i)
        {
            if (apACBuildList[i].nGID == 0)
                continue;

            for (int j = 0; j < apACPointList.Count; ++j)
            {
                if (apACBuildList[i].nGID == apACPointList[j].nGID)
                {
                    apACPointList[j].nPoint += apACBuildList[i].nCheckedPoint;
                }
            }
        }
    }
    //--------------------------------------------------------
    public void Set_PointSync()
    {
        for (int i = 0; i < apACBuildList.Count; ++i)
        {
            if (apACBuildList[i].nGID == 0)
                continue;

            // Whole minutes between the build's current time and the last checked time, truncated
            // by integer division; for example, 150 seconds gives 2 minutes.
            int nMin = (int)(apACBuildList[i].pSTime.Get_Time(true) - apACBuildList[i].lCheckedTime) / 60;
            if (nMin > 0)
            {
                // The checked time jumps to the full current time, so leftover seconds (30 in the
                // example above) are dropped rather than carried over.
                apACBuildList[i].lCheckedTime = apACBuildList[i].pSTime.Get_Time(true);

                // Tool index 40 earns 20 points per minute and any other tool earns 5, so 2
                // minutes on tool 40 adds 40 points.
                if (apACBuildList[i].shToolIdx == 40)
                    nMin *= 20;
                else
                    nMin *= 5;

                for (int j = 0; j < apACPointList.Count; ++j)
                {
                    if (apACBuildList[i].nGID == apACPointList[j].nGID)
                    {
                        apACPointList[j].nPoint += nMin;
                    }
                }
            }
        }

        apACPointList.Sort(PointList_CompareTo);
    }
    //--------------------------------------------------------
    public int PointList_CompareTo(AtkCastlePoint_Data pBefor, AtkCastlePoint_Data pNext)
    {
        if (pNext.nPoint == pBefor.nPoint)
            return pNext.nGID.CompareTo(pBefor.nGID);

        return pNext.nPoint.CompareTo(pBefor.nPoint);
    }
    //--------------------------------------------------------
}
