/*
 * Models one building on one tile on the client. It decodes the building's server record, answers
 * questions about its timers and whether it can be upgraded, and sends the network requests that
 * act on it: upgrade, remove, finish, speed up, recruit, heal, research, ask for guild help and
 * assign a general. Each request method stores its caller's callback in its own field and sends a
 * command through m_pNet.PushCmd. Its reply handler then reads the response with DataParser in a
 * fixed field order, updates this object's state and Sync_Time pair, and refreshes user-wide
 * values (resources, bag counts, the two build slots, skill values, power) before calling the
 * stored callback. Table-backed properties index m_pTool by m_lImgIdx and m_nLV, so those two
 * values must be loaded before any of those properties is read.
 */
using System.Text;
using UnityEngine;



/// <summary>
/// m_lImgIdx selects this building's TBuildData row, and m_nLV selects the upgrade row inside it.
/// DataLoad and CopyTo set both values.
/// </summary>
public class Build_Info : Char_BasicInfo
{
    /// <summary>
    /// UID of the general placed in this building, with 0 meaning none. Gen_Set looks up the
    /// previous general by this value to set it IDLE before storing the new one, and Gen_Cancel
    /// resets it to 0.
    /// </summary>
    public long         m_lGenUID = 0;
    /// <summary>
    /// Index into m_pPlay.m_atfTile and the key sent with almost every request. It is also the
    /// value written into, and searched for in, the user's m_anBuildSlot entries.
    /// </summary>
    public int          m_nTileIdx = 0;
    /// <summary>
    /// Start timer. IS_PlayEnd reads it through Get_Time(false) and compares the result with a
    /// table value times 1000 for producing buildings, and Product_End resets it from the server
    /// reply.
    /// </summary>
    public Sync_Time    m_pSTime   = new Sync_Time(true);
    /// <summary>
    /// End timer. Its Get_Time() value is compared with zero, with free-time thresholds and with
    /// item speed-up totals, and Get_Cash converts it to a cash price.
    /// </summary>
    public Sync_Time    m_pETime   = new Sync_Time(false);
    /// <summary>
    /// Several checks compare this field by enum order (for example m_eState &lt; UPGRADE in
    /// IS_CallHelp), so the order of EBuildState values matters here.
    /// </summary>
    public EBuildState   m_eState   = EBuildState.IDLE;
    /// <summary>
    /// The three value fields change meaning by role. For MAKE_ARMY they hold army type, army level
    /// and count. For STUDY, m_nValue1 is the study kind, m_nValue3 the twin index and m_nValue2
    /// the target level. For PRODUCT, m_nValue3 is the last collected amount.
    /// </summary>
    public int          m_nValue1  = 0;
    public int          m_nValue2  = 0;
    public int          m_nValue3  = 0;
    /// <summary>
    /// Start methods set this to -1 and IS_CallHelp allows a help request only while it is
    /// negative. CallHelp replaces it with the server count, Set_StateCancel sets it to 0, and
    /// AutoState_Change sets it to 0 in PLAY and -1 otherwise.
    /// </summary>
    public int          m_nHelpCnt    = 0;
    public int          m_nHelpMaxCnt = 0;
    //==============================================================================
    //==============================================================================
    public TileInfo           m_pTile
    {
        get
        {
            // Callers in any other main state get null. BuildEnd checks m_eMainState before it
            // touches the tile.
            if (m_pMgr.m_eMainState != EMainState.PLAY)
                return null;

            // Looks up the TileInfo component on the tile transform again on every read. Nothing
            // is cached.
            return m_pPlay.m_atfTile[m_nTileIdx].GetComponent<TileInfo>();
        }
    }
    /// <summary>
    /// Static table row for this building kind. It holds the role, name and the upgrade rows used
    /// by the properties below.
    /// </summary>
    public TBuildData         m_pTData    { get { return m_pTool.m_apBuild[m_lImgIdx]; } }
    public TBuildUpgradeData  m_pTNValue
    {
        get
        {
            // Returns null for kinds with no upgrade table. Otherwise returns the row for the
            // current level, which IS_Build_Upgrade also reads as m_pTUp.
            if (m_pTData.apUpgrade == null) return null;
            return m_pTData.apUpgrade[m_nLV];
        }
    }
    public TBuildUpgradeData  m_pTUValue
    {
        get
        {
            // Returns null at the last upgrade row. With 10 rows, level 9 gives null and level 8
            // gives row 9. UpgradeEnd uses this row, minus the current one, to compute the defence
            // change.
            if(m_pTData.apUpgrade == null || m_pTData.apUpgrade.Length - 1 == m_nLV) return null;

            return m_pTool.m_apBuild[m_lImgIdx].apUpgrade[m_nLV + 1];
        }
    }
    public TBuildUpgradeData  m_pTUp
    {
        get
        {
            // Same index as m_pTNValue. IS_Build_Upgrade and Set_Upgrade read the prerequisites,
            // resource prices and item price for the next upgrade from the row at the current
            // level.
            if(m_pTData.apUpgrade == null) return null;

            return m_pTool.m_apBuild[m_lImgIdx].apUpgrade[m_nLV];
        }
    }
    //==============================================================================
    //==============================================================================
    public void   DataLoad(DataParser pData)
    {
        // Record layout: tile int16, kind int16, level int8, general UID int64, start int32, end
        // int32, value1 int8, value2 int8, value3 int32, help count int16, help max int16, state
        // int8. Callers keep reading the same parser after this, so every width must match the
        // server exactly.
        m_nTileIdx  = (int)pData.ReadInt16();
        m_lImgIdx   = (int)pData.ReadInt16();
        m_nLV       = (int)pData.ReadInt8();
        m_lGenUID   = pData.ReadInt64();
        int nTemp = 0;
        nTemp = pData.ReadInt32();         m_pSTime.Set_Time(nTemp);
        nTemp = pData.ReadInt32();         m_pETime.Set_Time(nTemp);

        m_nValue1   = (int)pData.ReadInt8();
        m_nValue2   = (int)pData.ReadInt8();
        m_nValue3   = pData.ReadInt32();
        m_nHelpCnt      = (int)pData.ReadInt16();
        m_nHelpMaxCnt   = (int)pData.ReadInt16();
        m_eState   = (EBuildState)pData.ReadInt8();

        // The role switch runs after the reads because m_pTData depends on the m_lImgIdx value
        // just loaded.
        switch (m_pTData.eRole)
        {
            case EBuildRole.MAIN:
            {
                if (m_pMgr.m_eMainState == EMainState.PLAY)
                {
                    // Loading the main building makes the play scene re-run its block-open check.
                    // This happens only while the game is in PLAY.
                    m_pPlay.Block_OpenCheck();
                }
            } break;
            case EBuildRole.PRODUCT: // 생산량이 60분 마다 누적
            {
                // A producing building loaded in NONE is moved to PLAY. IS_PlayEnd's PRODUCT
                // branch then applies to it.
                if (m_eState == EBuildState.NONE)
                    m_eState = EBuildState.PLAY;
            } break;
            case EBuildRole.CASTLE_GATE:
            {
                // Loading a gate building resets the user's defence maximum so it matches the
                // level just read.
                m_pUser.m_pDef.ResetMaxValue();
            } break;
        }
    }
    /// <summary>
    /// Reads a shorter reply than DataLoad. Two int16 values are skipped where DataLoad reads tile
    /// and kind, then start, end and state are read. Level, values, general and help counts are
    /// left unchanged.
    /// </summary>
    public void   Load_BuildTimeState(DataParser pData)
    {
        // Discarded, because this object already holds its tile and kind.
        pData.ReadInt16();
        pData.ReadInt16();
        int nTemp = 0;
        nTemp = pData.ReadInt32();         m_pSTime.Set_Time(nTemp);
        nTemp = pData.ReadInt32();         m_pETime.Set_Time(nTemp);
        m_eState   = (EBuildState)pData.ReadInt8();

        // Repeats DataLoad's role handling except the main-building block check.
        switch (m_pTData.eRole)
        {
            case EBuildRole.PRODUCT: // 생산량이 60분 마다 누적
            {
                if (m_eState == EBuildState.NONE)
                    m_eState = EBuildState.PLAY;
            } break;
            case EBuildRole.CASTLE_GATE:
            {
                m_pUser.m_pDef.ResetMaxValue();
            } break;
        }
    }

    /// <summary>
    /// Copies from pData into this object. It copies only tile, kind, both raw timer values, level
    /// and state. The general UID, the value fields and the help counts stay as they were.
    /// </summary>
    public void   CopyTo(Build_Info pData)
    {
        m_nTileIdx  = pData.m_nTileIdx;
        m_lImgIdx   = pData.m_lImgIdx;
        // Passes the raw m_nTime through Set_Time, so the copy is rebuilt from the same stored
        // number rather than from a recomputed remaining time.
        m_pSTime.Set_Time(pData.m_pSTime.m_nTime);
        m_pETime.Set_Time(pData.m_pETime.m_nTime);
        m_nLV       = pData.m_nLV;
        m_eState    = pData.m_eState;
        // Runs after m_lImgIdx is copied so m_pTData points at the source building's kind.
        switch (m_pTData.eRole)
        {
            case EBuildRole.PRODUCT: // 생산량이 60분 마다 누적
            {
                if (m_eState == EBuildState.NONE)
                    m_eState = EBuildState.PLAY;
            } break;
            case EBuildRole.CASTLE_GATE:
            {
                m_pUser.m_pDef.ResetMaxValue();
            } break;
        }
    }

    public bool   IS_PlayEnd()
    {
        // An empty building never reports its work as finished.
        if (m_eState == EBuildState.NONE)
            return false;

        long lTemp = m_pETime.Get_Time();        
        
        // Upgrades and removals count as done once the remaining time falls inside the free build
        // window. For example, with a free time of 300 and 250 remaining this returns true, so
        // Complete can be offered.
        if (m_eState == EBuildState.UPGRADE  || m_eState == EBuildState.REMOVE)
            return lTemp <= m_pMula.Get_Free_Build_Time() || lTemp == 0.0;

        // Only the PRODUCT branch uses this start-timer value.
        long lTemp2 = m_pSTime.Get_Time(false);
        switch (m_pTData.eRole)
        {
            case EBuildRole.PRODUCT:
            {
                // Producing buildings finish when the start-timer value reaches table value 17
                // times 1000. A table value of 3600 gives a threshold of 3,600,000.
                return (lTemp2 >= m_pTool.m_alEtcValue[17] * 1000);
            }
            case EBuildRole.STUDY:
            {
                // Research uses its own free-time window in the same way as upgrades.
                return lTemp <= m_pMula.Get_Free_Study_Time() || lTemp == 0.0;
            }
        }        

        // Every other role and state finishes only when the end timer reads exactly 0.
        return lTemp == 0.0;
    }

    public bool   IS_CallHelp()
    {
        // Help needs guild membership.
        if(m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE)
                return false;

        // Relies on enum order, so states ordered before UPGRADE (such as IDLE and NONE) cannot
        // ask for help.
        if (m_eState < EBuildState.UPGRADE)
            return false;

        // Work that is already done is completed rather than helped.
        if (IS_PlayEnd() == true)
            return false;

        if (m_eState == EBuildState.PLAY)
        {
            // Production and recruiting in PLAY never take help. Research and healing in PLAY fall
            // through to the counter check.
            switch (m_pTData.eRole)
            {
                case EBuildRole.PRODUCT:
                case EBuildRole.MAKE_ARMY:
                {
                    return false;
                } 
            }
        }

        // True only while the help counter is negative, which is the -1 that start methods write.
        return m_nHelpCnt < 0;
    }


    // 건물 업그레이드 관련 ===========================================================================
    public int	    IS_Build_Upgrade(bool isCash = false)
    {
        // Kinds with no upgrade table stop here with -2, before m_pTData.apUpgrade is indexed.
        if (m_pTUp == null)         return -2;      // 업그레이드 할수있는 건설물이 아님.

        TBuildData      pData = m_pTData;
        int             nLV   = m_nLV + 1;
        // The next level must exist. With 10 rows, level 9 gives nLV 10, which is not less than
        // 10, so this returns -2.
        if (pData.apUpgrade.Length <= nLV)           return -2;      // 업그레이드 할수있는 건설물이 아님.

        TBuildUpgradeData pData2 = m_pTUp;

        // The upgrade time is multiplied by 1000 as a long before it is passed to Get_BuildSlot.
        // The result is computed in both modes, so a cash call that passes every check still
        // returns the slot result, even a negative one.
        int nTemp = m_pMula.Get_Build_UpgrageTime(this);
        int nSlot   = m_pUser.Get_BuildSlot(nTemp * 1000L);

        if (isCash == false)
        {
            // 빌드 슬롯 증설
            if (nSlot <= -1)    return nSlot;

            // 앞쪽 건물 조건
            for (int i = 0; i < 2; i++)
            {
                // A kind index of 0 means that prerequisite is unused. Otherwise the owned
                // building of that kind must have reached abyBuildLV[i]. If only the second
                // requirement fails, the result is -4.
                if (pData2.abyBuildIdx[i] > 0)
                {
                    int nBuildLV = m_pUser.Get_PossessBuildLV(pData2.abyBuildIdx[i]);
                    if (nBuildLV < pData2.abyBuildLV[i])     return -3 - i;   // 앞쪽에 건물 칸 X
                }
            }

            // 자원
            for (int i = 0; i < 4; i++)
            {
                // Resources are checked in index order and the first shortage decides the code. If
                // resource 2 is short and resource 3 is also short, the result is -7.
                if (pData2.alPriceRes[i] > m_pUser.m_alRes[i])     return -5 - i;   // 사료 부족
            }

            // 아이템
            if (pData2.eIPriceItemKind != EItemKind.NONE && pData2.nPriceItemCnt > 0)
            {
                // Checked only when the row names an item kind and a positive count. A missing bag
                // entry and a short count both give -9.
                Bag_Item_Data   pBagData = m_pUser.Search_Item(pData2.eIPriceItemKind, pData2.shPriceItemIdx);
                if (pBagData == null || pBagData.m_nCnt < pData2.nPriceItemCnt)  return -9;  // 둔화 촉진제 부족
            }

        }
        else
        {
            // Cash mode repeats the level, prerequisite, resource and item checks without the slot
            // check. The codes are identical, so Upgrade_Cash can read them the same way.
            TBuildData  pTempData = m_pTData;
            int         nTempLV   = m_nLV + 1;
            if (pTempData.apUpgrade.Length <= nTempLV)          return -2;      // 업그레이드 할수있는 건설물이 아님.           
            
            TBuildUpgradeData pTempData2 = m_pTUp;

            // 앞쪽 건물 조건
            for (int i = 0; i < 2; i++)
            {
                if (pTempData2.abyBuildIdx[i] > 0)
                {
                    int nBuildLV = m_pUser.Get_PossessBuildLV(pTempData2.abyBuildIdx[i]);
                    if (nBuildLV < pTempData2.abyBuildLV[i])     return -3 - i;   // 앞쪽에 건물 칸 X
                }
            }

            // 자원
            for (int i = 0; i < 4; i++)
            {
                if (pTempData2.alPriceRes[i] > m_pUser.m_alRes[i])     return -5 - i;   // 사료 부족
            }

            // 아이템
            if (pTempData2.eIPriceItemKind != EItemKind.NONE && pTempData2.nPriceItemCnt > 0)
            {
                Bag_Item_Data   pBagData = m_pUser.Search_Item(pTempData2.eIPriceItemKind, pTempData2.shPriceItemIdx);
                if (pBagData == null || pBagData.m_nCnt < pTempData2.nPriceItemCnt)  return -9;  // 둔화 촉진제 부족
            }
        }

        // In the non-cash path, reaching this line means nSlot is 0 or more. Set_Upgrade uses it
        // as an m_anBuildSlot index.
        return nSlot;
    }
    public void     UpgradeEnd()
    {
        // Frees every build slot entry holding this tile, not only the first one found.
        for (int i = m_pUser.m_anBuildSlot.Length - 1; i > -1 ; i--)
        {
            if (m_pUser.m_anBuildSlot[i] == m_nTileIdx)
                m_pUser.m_anBuildSlot[i] = -1;
        }
        
        m_eState = EBuildState.IDLE;

        // Taken before m_nLV++ because both properties index by m_nLV. After the increment the
        // same expression would compare the following pair of rows. Current anValue[0] 100 and
        // next 150 give 50.
        int nTempDef = m_pTUValue.anValue[0] - m_pTNValue.anValue[0];
        m_nLV++;
        
        switch (m_pTData.eRole)
        {
            case EBuildRole.PRODUCT: // 생산량이 60분 마다 누적
            {
                // A producing building returns to PLAY instead of IDLE.
                m_eState = EBuildState.PLAY;
                // The new start time is the current synced time minus the end timer's run-out
                // overtime. With now 10000 and overtime 40, start is 9960. End is then start plus
                // table value 18, as Product_End also computes it.
                m_pSTime.Set_Time((int)m_pUtil.GetCurTime_Sync() - (int)m_pETime.Get_RunOut_OverTime_Sec());
                m_pETime.Set_Time(m_pSTime.m_nTime + (int)m_pTool.m_alEtcValue[18]);
            } break;
            case EBuildRole.CASTLE_GATE:
            {
                m_pUser.m_pDef.ResetMaxValue();
                // The defence change is applied after the maximum is reset so that it builds on
                // the new base.
                m_pUser.m_pDef.Calc_DefValue(nTempDef);
            } break;
        }
        // Building skills are recomputed before power, which may depend on them.
        m_pUser.Calc_BuildSkillValue();
        m_pUser.Calc_UserPower();
    }

    public void     RemoveEnd()
    {
        for (int i = m_pUser.m_anBuildSlot.Length - 1; i > -1; i--)
        {
            if (m_pUser.m_anBuildSlot[i] == m_nTileIdx)
                m_pUser.m_anBuildSlot[i] = -1;
        }

        // Refunds half of each resource price from the row below the current level: a price of
        // 1000 returns 500. The row index m_nLV - 1 requires a level of at least 1.
        for (int i = 0; i < (int)EResItem.MAX; i++)
        {
            m_pUser.Calc_ResItem( (EResItem)i, m_pTData.apUpgrade[m_nLV - 1].alPriceRes[i] >> 1 );
        }
        
        // NONE marks the tile as empty. IS_PlayEnd and AutoState_Change ignore it afterwards.
        m_eState = EBuildState.NONE;
        m_pUser.Calc_BuildSkillValue();
        m_pUser.Calc_UserPower();
    }

    public void Set_Upgrade(NetDelegate cb = null)
    {
        // Stored before the checks, but it is only invoked from the network reply. A local refusal
        // shows a message without calling cb.
        m_pSet_UpgradeCB = cb;

        // Runs in non-cash mode, so slot, prerequisite, resource and item checks all apply.
        int  nIsBuild = IS_Build_Upgrade();
        if (nIsBuild < 0)
        {
            System.Text.StringBuilder   sbTemp = new System.Text.StringBuilder();
            // Error codes are negated to match eUpgradeErr. For example, -5 becomes 5, which is
            // FEED_COST.
            nIsBuild *= -1;
            switch (nIsBuild)
            {
                // 비프강화제
                case (int)eUpgradeErr.ITEM_UPGRADE: //"건축촉진제 부족", // 1
                {
                    // 건축 촉진제
                    if (m_pUser.m_anBuildSlot[1] < 0)// 구매
                    {
                        // When build slot 1 is free (negative), a yes/no popup offers the item
                        // named by shop entry 166. YES opens the BUFF item list, and the method
                        // returns before the generic center message.
                        sbTemp.AppendFormat("<Color=#FFFF00>{0}</Color>", m_pTool.m_apShop[166].strName);
                        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 56, new object[] { sbTemp.ToString() }, delegate (EMsgBtn eBtn, object objMsg)
                        {
                            if (eBtn == EMsgBtn.YES)
                            {
                                m_pInter.State_Change(EInterState.Inter_ItemList);
                                m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.BUFF, 1, 0);
                            }
                        });
                        return;
                    }
                    else // 건축 촉진제 부족
                    {
                        // Otherwise only a center message is prepared.
                        sbTemp.AppendFormat("{0}",m_pStr.Get_CenterMsg(ECenterStr_1._7));                                
                    }
                }break;
                // 임시 건물
                case (int)eUpgradeErr.BUILD_SLOT:     //"건축 슬롯이 부족합니다.\n[%d]업그레이드
                    {
                        // The center string is formatted with the name of building kind 1.
                        sbTemp.AppendFormat( m_pStr.Get_CenterMsg(ECenterStr_1._8), m_pTool.m_apBuild[1].strName);
                    }break;
                // 이래쪽으로 업그레이드한 건물 레벨 부족 (두개중 하나라도 신학 조건 만족하면 건설 가능)
                case (int)eUpgradeErr.BUILD_LV_1:      //"건물 레벨 부족", // 3
                case (int)eUpgradeErr.BUILD_LV_2:      //"건물 레벨 부족", // 4
                {
                    // Maps codes 3 and 4 to prerequisite index 0 and 1 so the missing building's
                    // name can be shown.
                    nIsBuild -= (int)eUpgradeErr.BUILD_LV_1;
                    sbTemp.AppendFormat( "[{0}]{1}", m_pTool.m_apBuild[m_pTUp.abyBuildIdx[nIsBuild]].strName, m_pStr.Get_CenterMsg(ECenterStr_1._5));
                }break;
                // 각 리소스 부족할때
                case (int)eUpgradeErr.FEED_COST:        //"사료 부족" // 5
                case (int)eUpgradeErr.ORE_COST:         //"광물 부족"   // 6
                case (int)eUpgradeErr.WOOD_COST:        //"목재 부족"   // 7
                case (int)eUpgradeErr.IRON_COST:        //"철강 부족"   // 8
                {
                    // Maps codes 5 to 8 to resource index 0 to 3. Code 7 becomes index 2 and shows
                    // Get_InterMsg(3).
                    nIsBuild -= (int)eUpgradeErr.FEED_COST;

                    object[] aobjTemp = new object[1] { m_pStr.Get_InterMsg(1 + nIsBuild) };
                    m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn, object objMsg)
                    {
                        if (eBtn == EMsgBtn.YES)
                        {
                            m_pInter.State_Change(EInterState.Inter_Res_ItemList);

                            // The shortfall is computed when YES is pressed, using the adjusted
                            // nIsBuild captured by the lambda. A price of 500 against 320 owned
                            // opens the list asking for 180.
                            long lTemp = m_pTUp.alPriceRes[nIsBuild] - m_pUser.m_alRes[nIsBuild];
                            m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().Set_ItemList(nIsBuild, lTemp);
                            m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().List_ChangeBtn(nIsBuild);
                        }
                    });
                    // Returns so the empty center message below is not shown for resource
                    // shortages.
                    return;
                }
                // 아이템 부족.
                case (int)eUpgradeErr.ITEM_COST:        //"[%s(광산시뮬레이터) 유물]이 부족합니다.", // 9
                {
                    // The item name is taken from the kind and index on m_pTUp, the row that
                    // IS_Build_Upgrade checked.
                    object[] aobjTemp = new object[1] { m_pStr.Get_BagItemName(m_pTUp.eIPriceItemKind, m_pTUp.shPriceItemIdx) };
                    m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn, object objMsg)
                    {
                        if (eBtn == EMsgBtn.YES)
                        {
                            // lTemp is the full price when the item is absent from the bag, the
                            // missing part when the stack is short, and 0 otherwise.
                            long    lTemp = 0;
                            Bag_Item_Data   pBagData = m_pUser.Search_Item(m_pTUp.eIPriceItemKind, m_pTUp.shPriceItemIdx);
                            if(pBagData == null )                   lTemp = m_pTUp.nPriceItemCnt;
                            else if(pBagData.m_nCnt < m_pTUp.nPriceItemCnt) lTemp = m_pTUp.nPriceItemCnt - pBagData.m_nCnt;

                            m_pInter.State_Change(EInterState.Inter_ItemList);
                            m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(m_pTUp.eIPriceItemKind, m_pTUp.shPriceItemIdx, lTemp);
                        }
                    });
                } break;
            }
            
            // Shown for every case that did not return early.
            m_pMsg.Set_CenterMsg(sbTemp.ToString());               
        }
        else
        {
            // nIsBuild is 0 or more here and is the slot index this upgrade will occupy.
            object[]    aobjTemp = new object[2] {m_nTileIdx, (int)m_lImgIdx };
            m_pNet.PushCmd(EProtocol.REQ_BUILD_CONSTRUCT, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
            {
                if (ushOutCode != (ushort)eNetResult.OK)
                {
                    m_pNet.Start_ErrorMsg_Base(null);
                }
                else
                {
                    m_pSnd.PlayEffSound((int)SND_EFF_TYPE.BUILD_START);
                    // Reply order: time state, then the user's resources, bag counts and the two
                    // slot values. The slot entry is written first and then both slots are
                    // overwritten from the reply.
                    Load_BuildTimeState(data.m_pData);
                    m_pUser.m_anBuildSlot[nIsBuild] = m_nTileIdx;

                    m_pUser.Load_Res(data.m_pData);
                    m_pUser.Sync_BagItemCnt(data.m_pData);

                    m_pUser.m_anBuildSlot[0] = (int)data.m_pData.ReadInt16();
                    m_pUser.m_anBuildSlot[1] = (int)data.m_pData.ReadInt16();

                    // -1 makes the new upgrade eligible for CallHelp.
                    m_nHelpCnt = -1;
                }
                // Called on both success and failure with the server code.
                if (m_pSet_UpgradeCB != null)   m_pSet_UpgradeCB(ushOutCode);
            });
        }
    }
    public void Set_UpgradeComplate(NetDelegate cb = null)
    {
        // The callback field is shared by the OK, 999 and error paths below.
        m_Set_UpgradeComplateCB = cb;
        object[]    aobjTemp = new object[1] { m_nTileIdx };
        m_pNet.PushCmd(EProtocol.REQ_BUILD_COMPLETE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            switch(ushOutCode)
            {
                case (ushort)eNetResult.OK:
                {
                    // Success reply: full building record, resources, bag counts, a skipped int64
                    // and the two build slots, read in that order.
                    DataLoad(data.m_pData);
                    m_pUser.Load_Res(data.m_pData);
                    m_pUser.Sync_BagItemCnt(data.m_pData);
                    m_pUser.Calc_UserPower();

                    data.m_pData.ReadInt64();                    
                    m_pUser.m_anBuildSlot[0] = (int)data.m_pData.ReadInt16();
                    m_pUser.m_anBuildSlot[1] = (int)data.m_pData.ReadInt16();

                    // The caller's callback runs before building skills and power are recomputed
                    // at the end of this branch.
                    m_nHelpCnt = -1;
                    if (m_Set_UpgradeComplateCB != null)    m_Set_UpgradeComplateCB(ushOutCode);

                    m_pUser.Calc_BuildSkillValue();
                    m_pUser.Calc_UserPower();
                } break;
                // For server code 999, the client frees its own slot entries and resynchronises
                // step by step. The caller is told OK after the chain ends, whatever the inner
                // codes were.
                case 999:
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (m_pUser.m_anBuildSlot[i] == m_nTileIdx)
                            m_pUser.m_anBuildSlot[i] = -1;
                    }

                    if(m_eState == EBuildState.REMOVE)
                    {
                        // Removal: resources, then bag list, then the local RemoveEnd refund and a
                        // tile UI refresh.
                        m_pUser.Sync_ResCnt( delegate ( int nCode2 )
                        {
                            m_pUser.Sync_BagList( delegate (int nCode3 )
                            {
                                RemoveEnd();
                                m_pTile.Set_UI();
                                if (m_Set_UpgradeComplateCB != null) m_Set_UpgradeComplateCB((int)eNetResult.OK);
                            });
                        });
                    }
                    else
                    {
                        // Other states: the building record is re-read first, then resources and
                        // bag, then skills and power are recomputed.
                        Sync_BuildInfo(delegate ( int nCode )
                        {
                            m_pUser.Sync_ResCnt( delegate ( int nCode2 )
                            {
                                m_pUser.Sync_BagList( delegate (int nCode3 )
                                {
                                    m_pUser.Calc_BuildSkillValue();
                                    m_pUser.Calc_UserPower();
                                    if (m_Set_UpgradeComplateCB != null) m_Set_UpgradeComplateCB((int)eNetResult.OK);
                                });
                            });
                        });
                    }
                }break;

                default:
                {
                    // Any other code shows the generic error and passes the code through.
                    m_pNet.Start_ErrorMsg_Base(null);
                    if (m_Set_UpgradeComplateCB != null)    m_Set_UpgradeComplateCB(ushOutCode);
                } break;
            }
        });
    }

    public void Build_Accelerate(int nMode, NetDelegate pCB = null)
    {
        // Mode 0 buys the upgrade outright, mode 1 finishes a running upgrade with cash, and mode
        // 2 opens the item popup. Mode 2 ignores pCB and other modes do nothing.
        switch (nMode)
        {
            case 0: Upgrade_Cash(pCB);                                          break; // 캐쉬
            case 1: Build_SpeedUp_Cash(pCB);                                    break; // 캐쉬
            case 2: Build_SpeedUp();                                            break; // 촉진제
        }
    }
    private void  Load_Accelerate(DataParser pData)
    {
        // The type byte echoes the first request argument: 0 from Upgrade_Cash, 1 from
        // Build_SpeedUp_Cash and 2 from SetUse_Build_SpeedUpItem.
        int nType = pData.ReadInt8();

        DataLoad(pData);
        // After items, the build ends only if less than one unit of time remains. A cash reply
        // always ends it.
        if (nType == 2)
        {
            m_pUser.Sync_BagItemCnt(pData);
            if (m_pETime.Get_Time() < 1)
            {
                BuildEnd();
            }
        }
        else
        {
            m_pUser.Load_Cash(pData);
            BuildEnd();
        }

        m_pUser.Calc_BuildSkillValue();
        m_pUser.Calc_UserPower();

        // Skipped int64. The slot pair follows only for types 1 and 2.
        pData.ReadInt64();
        if (nType != 0)
        {
            m_pUser.m_anBuildSlot[0] = (int)pData.ReadInt16();
            m_pUser.m_anBuildSlot[1] = (int)pData.ReadInt16();
        }
    }
    public void   BuildEnd()
    {
        // Finishing level 1 of the four listed kinds re-runs the tutorial auto-check. Finishing
        // level 5 of kind 1 triggers the general evaluation instead.
        if (m_nLV == 1)
        {
            switch ((EBuildName)m_lImgIdx)
            {
                case EBuildName.GEN_MANAGE:
                case EBuildName.GEN_TRADE:
                case EBuildName.TR_MANAGE:
                case EBuildName.EMBASSY:
                {
                    m_pUser.m_pTuto.AutoCheck_Tuto();
                } break;
            }
        }
        else if (m_nLV == 5 && m_lImgIdx == 1)
        {
            // 장군 감정이
            m_pUser.Check_Evaluate();
        }

        // Build quests advance only from these states. REMOVE and IDLE do not count.
        if(m_eState == EBuildState.NONE || m_eState == EBuildState.UPGRADE || m_eState == EBuildState.PLAY)
        {
            m_pUser.m_pQuest.Check_Quest(EQuestKind.BUILD, (int)m_lImgIdx, 0, m_nLV);
            m_pUser.m_pDayQuest.Check_Quest(EQuestKind.BUILD, 0, 0, 1);
        }

        switch(m_pTData.eRole)
        {
            case EBuildRole.PRODUCT:
            {
                // Resource index produced by this building, taken from the current row's first
                // value.
                int nResIdx = m_pTNValue.anValue[0];

                long lResCnt = 0;

                // Sums the per-row amount anValue[1] of every user producing building with the
                // same resource index, this one included if it is in the list. Three such
                // buildings with 100, 150 and 200 give 450 for the quest check.
                for (int i = m_pUser.m_listBuild.Count - 1; i > -1; i--)
                {
                    if (m_pUser.m_listBuild[i].m_pTData.eRole == m_pTData.eRole &&
                        m_pTNValue.anValue[0] == m_pUser.m_listBuild[i].m_pTNValue.anValue[0])
                    {
                        lResCnt += m_pUser.m_listBuild[i].m_pTNValue.anValue[1];
                    }
                }

                m_pUser.m_pQuest.Check_Quest(EQuestKind.PRODUCT_RES_ONCE, nResIdx, 0, lResCnt);
            } break;
        }

        // Tile UI, base interface and sound are touched only during play. Kind 1 plays BUILD_END
        // and every other kind plays BUILD_SPEEDUP.
        if (m_pMgr.m_eMainState == EMainState.PLAY)
        {
            m_pTile.Set_UI();
            if (m_pInter.m_eState == EInterState.Inter_BaseInter) m_pInter.Reset_UI();
            m_pSnd.PlayEffSound(m_lImgIdx == 1 ? (int)SND_EFF_TYPE.BUILD_END : (int)SND_EFF_TYPE.BUILD_SPEEDUP);
        }
    }

    private void Upgrade_Cash(NetDelegate pCB)
    {
        m_Upgrade_CashCB = pCB;
        // Short cash offers the cash shop and reports 65535 at once, without a request.
        if (m_pUser.Get_TotalCash() < m_pTUp.Get_PriceCash())
        {
            object[] aobjTemp = new object[1] { m_pStr.Get_InterMsg(5) };
            
            m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn, object objMsg2)
            {
                if (eBtn == EMsgBtn.YES)
                {
                    m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                }
            });

            if (m_Upgrade_CashCB != null)   m_Upgrade_CashCB(65535);
            return;
        }

        // Type 0 with tile and kind. The server both starts and finishes the upgrade.
        object[] aobjTemp2 = new object[3] { 0, m_nTileIdx, (int)m_lImgIdx };
        m_pNet.PushCmd(EProtocol.REQ_BUILD_ACCELERATE, true, aobjTemp2, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                // On failure, re-runs the cash-mode checks to explain a prerequisite failure (-3
                // or -4) with a center message. Other codes show nothing here.
                int nIsBuild = IS_Build_Upgrade(true);
                if( nIsBuild == -3 || nIsBuild == -4)
                {
                    int nArrIdx = nIsBuild == -3 ? 0 : 1;
                    System.Text.StringBuilder   sbTemp = new System.Text.StringBuilder();
                    sbTemp.AppendFormat("[{0}]{1}", m_pTool.m_apBuild[m_pTUp.abyBuildIdx[nArrIdx]].strName, m_pStr.Get_CenterMsg(ECenterStr_1._5));
                    m_pMsg.Set_CenterMsg(sbTemp.ToString());  
                }
            }
            else
            {
                // Sound plays before the reply is applied.
                m_pSnd.PlayEffSound((int)SND_EFF_TYPE.BUILD_START);
                Load_Accelerate(data.m_pData);
            }
            if (m_Upgrade_CashCB != null)   m_Upgrade_CashCB(ushOutCode);
        });
    }
    private void Build_SpeedUp_Cash(NetDelegate pCB = null)
    {
        m_Build_SpeedUp_CashCB = pCB;
        // The callback is stored even when the state check returns. A building not in UPGRADE
        // leaves the call silent.
        if (m_eState != EBuildState.UPGRADE)   return;

        object[] aobjTemp = new object[2];
        // Level 0 shows only the name. Level 2 shows "Name(Lv.3)", the level being built.
        if (m_nLV == 0) aobjTemp[0] = m_pTData.strName;
        else            aobjTemp[0] = new StringBuilder().AppendFormat("{0}(Lv.{1})", m_pTData.strName, m_nLV + 1).ToString();

        // The free build window is not charged. If the full time costs 50 and the free window 20,
        // the price is 30. When the result is 0 or less, the price becomes the cash for one unit
        // of time.
        int nCash = Get_Cash() - m_pMula.Get_TimeToCash(m_pMula.Get_Free_Build_Time());
        if (nCash <= 0)     nCash = m_pMula.Get_TimeToCash(1);

        int nMsgKind = (int)EMsgKind.Msg_Speed_Up_Build_Cash_Free;
        aobjTemp[1] = nCash;
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int)nMsgKind, aobjTemp, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // 캐쉬 체크
                if (m_pUser.Get_TotalCash() < nCash)
                {
                    aobjTemp = new object[1] { m_pStr.Get_InterMsg(5) };
                    
                    m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn2, object objMsg2)
                    {
                        if (eBtn2 == EMsgBtn.YES)
                        {
                            m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                        }
                    });
                    return;
                }

                // Type 1 with only the tile. The server finishes the running timer.
                object[] aobjTemp2 = new object[2] {1, m_nTileIdx};
                m_pNet.PushCmd(EProtocol.REQ_BUILD_ACCELERATE, true, aobjTemp2, delegate (NetData data, ushort ushOutCode)
                {
                    if (ushOutCode != (ushort)eNetResult.OK)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                    }
                    else
                    {
                        Load_Accelerate(data.m_pData);
                    }
                    if (m_Build_SpeedUp_CashCB != null) m_Build_SpeedUp_CashCB(ushOutCode);
                });
            }
        });
    }
    private void Build_SpeedUp()
    {
        object[]    aobjTemp = new object[1];
        // The popup receives this building and calls back Build_SpeedUpItemMsgCB. Remove, recruit,
        // heal and research also reach it through mode 2.
        aobjTemp[0] = this;
        m_pMsg.Set_Msg(EMsgPopup.Msg_Speed_Up_Build, 0, aobjTemp, Build_SpeedUpItemMsgCB);
    }
    private void  Build_SpeedUpItemMsgCB(EMsgBtn eBtn, object objMsg)
    {
        if (eBtn == EMsgBtn.YES)
        {
            Msg_Speed_Up_Build      pMsg = ((GameObject)objMsg).GetComponent<Msg_Speed_Up_Build>();
            // A zero count from the popup means nothing was chosen.
            if(pMsg.m_nCnt == 0)            return;

            long    lTime = m_pETime.Get_Time();
            // Total speed-up time is the item's shop nCnt times the chosen count. For example, 5
            // items of 600 give 3000.
            int     nTotalTime = pMsg.m_pSelectItem.m_pBag.m_pShop.nCnt * pMsg.m_nCnt;
            // If the items give more time than remains, a confirmation is asked first. NO reopens
            // the item popup.
            if (lTime < nTotalTime)
            {
                m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int)EMsgKind.Msg_Speed_Item_Msg_4, null, delegate (EMsgBtn eBtn2, object objMsg2)
                {
                    if (eBtn2 == EMsgBtn.YES)
                    {
                        // After a successful use, the popup reopens only while time is left that
                        // still matters.
                        SetUse_Build_SpeedUpItem(pMsg.m_pSelectItem.m_pBag, pMsg.m_nCnt, delegate ( int nCode )
                        {
                            if (nCode != (ushort)eNetResult.OK)             return;
                            if (m_pETime.Get_Time() <= 0)                   return;
                            // Upgrades and removals stop reopening once inside the free build
                            // window. Research in PLAY stops when 360 or less remains, so 400
                            // remaining reopens and 350 does not.
                            if (m_eState == EBuildState.UPGRADE || m_eState == EBuildState.REMOVE)
                            {
                                if(m_pETime.Get_Time() - m_pMula.Get_Free_Build_Time() <= 0)  return;
                            }
                            else if (m_pTData.eRole == EBuildRole.STUDY && m_eState == EBuildState.PLAY &&
                                     m_pETime.Get_Time() - 360 <= 0)  return;

                            object[] aobjTemp2 = new object[1] { this };
                            m_pMsg.Set_Msg(EMsgPopup.Msg_Speed_Up_Build, 0, aobjTemp2, Build_SpeedUpItemMsgCB);
                        });
                    }
                    else
                    {
                        object[] aobjTemp2 = new object[1] { this };
                        m_pMsg.Set_Msg(EMsgPopup.Msg_Speed_Up_Build, 0, aobjTemp2, Build_SpeedUpItemMsgCB);
                    }
                });
            }
            else
            {
                SetUse_Build_SpeedUpItem(pMsg.m_pSelectItem.m_pBag, pMsg.m_nCnt, delegate ( int nCode )
                {
                    if (nCode != (ushort)eNetResult.OK)         return;
                    if (m_pETime.Get_Time() <= 0)               return;
                    if (m_eState == EBuildState.UPGRADE || m_eState == EBuildState.REMOVE)
                    {
                        if(m_pETime.Get_Time() - m_pMula.Get_Free_Build_Time() <= 0)  return;
                    }
                    else if (m_pTData.eRole == EBuildRole.STUDY && m_eState == EBuildState.PLAY &&
                             m_pETime.Get_Time() - 360 <= 0)  return;

                    object[] aobjTemp2 = new object[1] { this };
                    m_pMsg.Set_Msg(EMsgPopup.Msg_Speed_Up_Build, 0, aobjTemp2, Build_SpeedUpItemMsgCB);
                });

            }
        }
        else if(eBtn == EMsgBtn.ETC)
        {
            // The ETC button switches to the cash speed-up for the current work. It goes through
            // the tile's building with mode 1 and a null callback.
            switch(m_pTile.m_pBuild.m_eState)
            {
                case EBuildState.UPGRADE:
                {
                    m_pTile.m_pBuild.Build_Accelerate(1, null);
                }break;
                case EBuildState.REMOVE:
                {
                    m_pTile.m_pBuild.Build_Accelerate_Remove(1, null);
                }break;
                case EBuildState.PLAY:
                {
                    switch( m_pTile.m_pBuild.m_pTData.eRole)
                    {
                        case EBuildRole.MAKE_ARMY:
                        {
                            m_pTile.m_pBuild.Build_MakeArmy_Accelerate(1, (NetDelegate)null);
                        }break;
                        case EBuildRole.CURE_INJURY:
                        {
                            m_pTile.m_pBuild.Build_Cure_Accelerate(1, (NetDelegate)null);
                        }break;
                        case EBuildRole.STUDY:
                        {
                            m_pTile.m_pBuild.Build_Study_Accelerate(1, (NetDelegate)null);
                        }break;
                    }
                }break;
            }
        }
        else if(eBtn == EMsgBtn.ETC_OBJ)
        {
            // ETC_OBJ confirms and then opens the bag on the shop BUFF tab.
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int)EMsgKind.Msg_Speed_Item_BtnEvent_ETC, null, delegate (EMsgBtn eBtn2, object objMsg2)
            {
                if (eBtn2 == EMsgBtn.YES)
                {
                    m_pInter.State_Change(EInterState.Inter_Bag);
                    m_pInter.m_tfNowInter.GetComponent<Inter_Bag>().Set_ActiveItemList( EBagTab.SHOP, EBagSub.BUFF, -1, -1);
                }
            });
        }
    }
    private void  SetUse_Build_SpeedUpItem(Bag_Item_Data pBag, int nCnt, NetDelegate pCB)
    {
        // Invoked without a null check in every reply below. Build_SpeedUpItemMsgCB always passes
        // a lambda.
        SetUse_Build_SpeedUpItemCB = pCB;

        object[]      aobjTemp = new object[4];
        aobjTemp[0] = 2;
        aobjTemp[1] = m_nTileIdx;
        // Expendable items are sent as their index plus 30000, so index 12 is sent as 30012. Other
        // kinds are sent as-is.
        aobjTemp[2] = (pBag.m_eItemKind == EItemKind.EXPENDABILITYITEM) ? pBag.m_nIdx + 30000 : pBag.m_nIdx;
        aobjTemp[3] = nCnt;

        // The protocol and reply loader are chosen by state and, in PLAY, by role. Any other
        // combination sends nothing and never calls pCB.
        switch (m_eState)
        {
            case EBuildState.UPGRADE:
            {
                m_pNet.PushCmd(EProtocol.REQ_BUILD_ACCELERATE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
                {
                    if (ushOutCode != (ushort)eNetResult.OK)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                    }
                    else
                    {
                        Load_Accelerate(data.m_pData);
                    }
                    SetUse_Build_SpeedUpItemCB(ushOutCode);
                });
            } break;
            case EBuildState.REMOVE:
            {
                // Removals use the delete-accelerate command and its own loader, which reads a
                // different reply layout.
                m_pNet.PushCmd(EProtocol.REQ_BUILD_DEL_ACCEL, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
                {
                    if (ushOutCode != (ushort)eNetResult.OK)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                    }
                    else
                    {
                        Load_Remove_Accelerate(data.m_pData);
                    }
                    SetUse_Build_SpeedUpItemCB(ushOutCode);
                });
            } break;
            case EBuildState.PLAY:
            {
                switch (m_pTData.eRole)
                {
                    case EBuildRole.MAKE_ARMY:
                    {
                        m_pNet.PushCmd(EProtocol.REQ_BUILD_RECRUIT_ACCELERATE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
                        {
                            if (ushOutCode != (ushort)eNetResult.OK)
                            {
                                m_pNet.Start_ErrorMsg_Base(null);
                            }
                            else
                            {
                                Load_Make_Army_Accelerate(data.m_pData);
                            }
                            SetUse_Build_SpeedUpItemCB(ushOutCode);
                        });
                    } break;
                    case EBuildRole.CURE_INJURY:
                    {
                        m_pNet.PushCmd(EProtocol.REQ_BUILD_HEAL_ACCELERATE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
                        {
                            if (ushOutCode != (ushort)eNetResult.OK)
                            {
                                m_pNet.Start_ErrorMsg_Base(null);
                            }
                            else
                            {
                                Load_Cure_Accelerate(data.m_pData);
                            }
                            SetUse_Build_SpeedUpItemCB(ushOutCode);
                        });
                    } break;
                    case EBuildRole.STUDY:
                    {
                        m_pNet.PushCmd(EProtocol.REQ_RESEARCH_ACCELERATE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
                        {
                            if (ushOutCode != (ushort)eNetResult.OK)
                            {
                                m_pNet.Start_ErrorMsg_Base(null);
                            }
                            else
                            {
                                Load_Study_Accelerate(data.m_pData);
                            }
                            SetUse_Build_SpeedUpItemCB(ushOutCode);
                        });
                    } break;
                }
            } break;
        }
    }

    public void   Set_Remove(NetDelegate cb = null)
    {
        m_Set_RemoveCB = cb;
        object[] aobjTemp = new object[1] {m_nTileIdx};
        // Starts removal. The reply holds a time state and then the two build slots.
        m_pNet.PushCmd(EProtocol.REQ_BUILD_DEL, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                m_pSnd.PlayEffSound((int)SND_EFF_TYPE.BUILD_REMOVE);
                Load_BuildTimeState(data.m_pData);
                m_pUser.m_anBuildSlot[0] = (int)data.m_pData.ReadInt16();
                m_pUser.m_anBuildSlot[1] = (int)data.m_pData.ReadInt16();

                // -1 lets the removal ask for guild help.
                m_nHelpCnt = -1;
            }
            if (m_Set_RemoveCB != null) m_Set_RemoveCB(ushOutCode);
        });
    }
    public void Build_Accelerate_Remove(int nMode, NetDelegate pCB = null)
    {
        // No outright-buy mode exists for removal. Mode 2 shares the item popup.
        switch (nMode)
        {
            case 1: Remove_SpeedUp_Cash(pCB);                                   break; // 캐쉬
            case 2: Build_SpeedUp();                                            break; // 촉진제
        }
    }
    private void  Load_Remove_Accelerate(DataParser pData)
    {
        // The type byte is 1 for cash and 2 for items. The reply order is type, building record,
        // resources and bag counts.
        int     nType = pData.ReadInt8();

        DataLoad(pData);

        m_pUser.Load_Res(pData);
        m_pUser.Sync_BagItemCnt(pData);
        
        // Items add a second bag-count block and cash adds a cash block, matching the reply
        // layout.
        if (nType == 2)                 m_pUser.Sync_BagItemCnt(pData);
        else                            m_pUser.Load_Cash(pData);
        m_pUser.Calc_UserPower();

        pData.ReadInt64();
        // Slots follow a skipped int64 only for types other than 0.
        if (nType != 0)
        {
            m_pUser.m_anBuildSlot[0] = (int)pData.ReadInt16();
            m_pUser.m_anBuildSlot[1] = (int)pData.ReadInt16();
        }
    }
    private void Remove_SpeedUp_Cash(NetDelegate pCB = null)
    {
        m_Remove_SpeedUp_Cash = pCB;
        // The callback is stored first. If the state is not REMOVE the method returns without
        // calling it.
        if (m_eState != EBuildState.REMOVE)             return;

        object[] aobjTemp = new object[2] { new StringBuilder().AppendFormat("{0}(Lv.{1})", m_pTData.strName, m_nLV + 1).ToString(), null };

        // Removal is charged for the full remaining time, with no free-window discount.
        int nCash = Get_Cash();                                                            
        int nMsgKind = (int)EMsgKind.Msg_Remove_Now_Use_Cash;                 

        aobjTemp[1] = nCash;
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, nMsgKind, aobjTemp, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // 캐쉬 체크
                if (m_pUser.Get_TotalCash() < nCash)
                {
                    aobjTemp = new object[1] { m_pStr.Get_InterMsg(5) };
                    
                    m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn2, object objMsg2)
                    {
                        if (eBtn2 == EMsgBtn.YES)
                        {
                            m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                        }
                    });
                    return;
                }

                object[] aobjTemp2 = new object[2] {1, m_nTileIdx};
                m_pNet.PushCmd(EProtocol.REQ_BUILD_DEL_ACCEL, true, aobjTemp2, delegate (NetData data, ushort ushOutCode)
                {
                    if (ushOutCode != (ushort)eNetResult.OK)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                    }
                    else
                    {
                        Load_Remove_Accelerate(data.m_pData);
                    }

                    if (m_Remove_SpeedUp_Cash != null)  m_Remove_SpeedUp_Cash(ushOutCode);
                });
            }
        });
    }
    public void   Complete(NetDelegate cb = null)
    {
        // A pending completion blocks new ones. m_pCompleteCB acts as the busy flag until a reply
        // handler sets it to null.
        if(m_pCompleteCB != null)   
            return;

        // Only UPGRADE and PLAY continue.
        switch(m_eState)
        {
            case EBuildState.UPGRADE:
            case EBuildState.PLAY:          break;

            default:    
                return;
        }

        // An empty delegate replaces a null cb, so the non-null field marks the busy state and the
        // handlers can call it directly.
        m_pCompleteCB = cb ?? (NetDelegate)delegate { };

        switch(m_eState)
        {
            case EBuildState.UPGRADE:
            case EBuildState.REMOVE:
            {
                Set_UpgradeComplate(delegate (int nCode)
                {
                    // m_pCompleteCB is called without a null check; Complete stores an empty
                    // delegate when cb is null.
                    m_pCompleteCB(nCode);
                    m_pCompleteCB = null;    
                });
            } break;

            case EBuildState.PLAY:
            {
                // The PLAY completion request depends on role. Each of the four targets calls and
                // clears m_pCompleteCB in its reply.
                switch(m_pTData.eRole)
                {
                    case EBuildRole.MAKE_ARMY   :   Make_Army_Get();   break;
                    case EBuildRole.STUDY       :   Study_FreeEnd();   break;
                    case EBuildRole.CURE_INJURY :   Cure_End();        break;
                    case EBuildRole.PRODUCT     :   Product_End();      break;
                }
            } break;
        } 
    }

    public void Product_End()
    {
        object[] aobjTemp = new object[1] { m_nTileIdx };
        // Collects the stored output. The reply carries the resource type (int8), the amount
        // (int32) and the new start time (int32).
        m_pNet.PushCmd(EProtocol.REQ_BUILD_RESOURCE_GET, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                EResItem resType = (EResItem)data.m_pData.ReadInt8();
                int val = data.m_pData.ReadInt32();

                m_pUser.m_pQuest.Check_Quest(EQuestKind.PRODUCT_RES_ACC, (int)resType, 0, val);
                m_pUser.m_pDayQuest.Check_Quest(EQuestKind.PRODUCT_RES_ACC, (int)resType, 0, val);

                int Time = data.m_pData.ReadInt32();
                // Restarts the production cycle from the server time, with the end set to start
                // plus table value 18, as UpgradeEnd does.
                m_pSTime.Set_Time(Time);
                m_pETime.Set_Time(Time + (int)m_pTool.m_alEtcValue[18]);
                m_eState = EBuildState.PLAY;

                m_nValue3 = val;
                // The resource total is increased locally by the collected amount, with no
                // separate resource sync.
                m_pUser.m_alRes[(int)resType] += val;
            }
            m_pCompleteCB(ushOutCode);
            m_pCompleteCB = null;
        });
    }
    //====
    public void Make_Army(EArmyType eArmy, int nLV, int nCnt, NetDelegate pCB)
    {

        // Invoked without a null check in the reply, so callers must pass a callback.
        m_Make_ArmyCB = pCB;
        // The last argument flags a step-4 START tutorial recruit for the server.
        object[] aobjTemp = new object[5] { m_nTileIdx, eArmy, nLV, nCnt, (m_pUser.m_pTuto.m_bISTuto == true && m_pUser.m_pTuto.m_eKind ==  ETutoKind.START && m_pUser.m_pTuto.m_ashTuto[0] == 4)  };
        m_pNet.PushCmd(EProtocol.REQ_BUILD_RECRUIT, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {

                // Reply order: building record, which stores the army type, level and count in
                // m_nValue1 to m_nValue3, then resources.
                DataLoad(data.m_pData);
                m_pUser.Load_Res(data.m_pData);
                

                m_nHelpCnt = -1;
                m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_NET, 0);
            }

            m_Make_ArmyCB(ushOutCode);
        });

    }
    //====
    public void Build_MakeArmy_Accelerate(int nMode, NetDelegate pCB = null)
    {
        // Mode 0 needs explicit army parameters and is ignored here. Other modes reuse the stored
        // army type, level and count.
        if (nMode == 0)         return;

        Build_MakeArmy_Accelerate(nMode, (EArmyType)m_nValue1, m_nValue2, m_nValue3, pCB);
    }
    //===
    public void Build_MakeArmy_Accelerate(int nMode, EArmyType eArmy, int nLV, int nCnt, NetDelegate pCB = null)
    {

        switch (nMode)
        {
            // Mode 0 buys the recruits outright, mode 1 finishes the running recruit with cash,
            // and mode 2 opens the item popup. Only mode 0 uses pCB.
            case 0: Make_Army_Cash(eArmy, nLV, nCnt, pCB);      break; // 캐쉬
            case 1: Make_Army_SpeedUp_Cash();                   break; // 캐쉬
            case 2: Build_SpeedUp();                            break; // 촉진제
        }
    }
    private void Load_Make_Army_Accelerate(DataParser pData)
    {
        int     nType = pData.ReadInt8();

        switch (nType)
        {
            // Type 0 (outright buy): cash, then army type, level and the new total, which replaces
            // the user's count, then a skipped int64.
            case 0:
            {
                m_pUser.Load_Cash(pData);

                EArmyType   eArmy = (EArmyType)pData.ReadInt8();
                int         nLV   = (int)pData.ReadInt8();

                m_pUser.m_apArmyCnt[(int)eArmy][nLV].m_lTotalCnt = pData.ReadInt64();

                m_pUser.Calc_UserPower();

                pData.ReadInt64();
            } break;
            case 1:
            {
                m_pUser.Load_Cash(pData);
                // Type 1 reads and discards an int32 and sets the end timer to the current synced
                // time.
                int nTemp = pData.ReadInt32();
                m_pETime.Set_Time((int)m_pUtil.GetCurTime_Sync());    
            } break;
            case 2:
            {
                // Type 2 (items): bag counts, then the new end time from the reply.
                m_pUser.Sync_BagItemCnt(pData);
                int nTemp = pData.ReadInt32();
                m_pETime.Set_Time(nTemp);
            } break;
        }
    }
    // 캐쉬로 병력 경기
    private void Make_Army_Cash(EArmyType eArmy, int nLV, int nCnt, NetDelegate pCB)
    {
        m_Make_Army_CashCB = pCB;
        // Type 0 with army type, level and count. The server recruits them at once.
        object[]    aobjTemp = new object[5] { 0, m_nTileIdx, eArmy, nLV, nCnt };
        m_pNet.PushCmd(EProtocol.REQ_BUILD_RECRUIT_ACCELERATE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                m_pSnd.PlayEffSound((int)SND_EFF_TYPE.RECRUIT_END);
                Load_Make_Army_Accelerate(data.m_pData);

                // The accumulated-army quest is checked for level 0 and for the exact level. The
                // daily quest is checked for level 0 only.
                m_pUser.m_pQuest.Check_Quest(EQuestKind.PRODUCT_ARMY_ACC, (int)eArmy, 0, nCnt);
                m_pUser.m_pQuest.Check_Quest(EQuestKind.PRODUCT_ARMY_ACC, (int)eArmy, nLV, nCnt);
                m_pUser.m_pDayQuest.Check_Quest(EQuestKind.PRODUCT_ARMY_ACC, (int)eArmy, 0, nCnt);




                m_pPlay.Start_ArmyMove(m_nTileIdx, eArmy, nLV, nCnt);
                
            }
            if (m_Make_Army_CashCB != null)     m_Make_Army_CashCB(ushOutCode);
        });
    }
    // 캐쉬로 병력 가속
    private void Make_Army_SpeedUp_Cash()
    {
        // Only a recruit in PLAY can be finished, and this mode takes no callback.
        if (m_eState != EBuildState.PLAY)       return;

        // The popup label comes from the army table at [m_nValue1][m_nValue2], the type and level
        // being recruited.
        object[] aobjTemp = new object[2] { m_pTool.m_apArmy[m_nValue1][m_nValue2].strName, null };

        int nCash = Get_Cash();
        int nMsgKind = (int)EMsgKind.Msg_Army_Speed_Up;

        aobjTemp[1] = nCash;
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, nMsgKind, aobjTemp, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // 캐쉬 체크
                if (m_pUser.Get_TotalCash() < nCash)
                {
                    aobjTemp = new object[1] { m_pStr.Get_InterMsg(5) };

                    m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn2, object objMsg2)
                    {
                        if (eBtn2 == EMsgBtn.YES)
                        {
                            m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                        }
                    });
                    return;
                }

                object[] aobjTemp2 = new object[2] { 1, m_nTileIdx };
                m_pNet.PushCmd(EProtocol.REQ_BUILD_RECRUIT_ACCELERATE, true, aobjTemp2, delegate (NetData data, ushort ushOutCode)
                {
                    if (ushOutCode != (ushort)eNetResult.OK)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                    }
                    else
                    {
                        Load_Make_Army_Accelerate(data.m_pData);
                    }
                });
            }
        });
    }
    public void Make_Army_Get()
    {
        // Reached through Complete, which has already set m_pCompleteCB for the reply to call.
        object[] aobjTemp = new object[1] { m_nTileIdx };
        m_pNet.PushCmd(EProtocol.REQ_BUILD_RECRUIT_GET, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                m_pSnd.PlayEffSound((int)SND_EFF_TYPE.RECRUIT_END);
                EArmyType eArmy = (EArmyType)data.m_pData.ReadInt8();
                int nLV = (int)data.m_pData.ReadInt8();

                // The reply gives the new total, which replaces the local count rather than being
                // added to it.
                m_pUser.m_apArmyCnt[(int)eArmy][nLV].m_lTotalCnt = data.m_pData.ReadInt64();
                
                m_pUser.Calc_UserPower();

                data.m_pData.ReadInt64();

                m_eState = EBuildState.IDLE;

                // Quests use the stored recruit values because the reply carries no count.
                m_pUser.m_pQuest.Check_Quest(EQuestKind.PRODUCT_ARMY_ACC, m_nValue1, 0, m_nValue3);
                m_pUser.m_pQuest.Check_Quest(EQuestKind.PRODUCT_ARMY_ACC, m_nValue1, m_nValue2, m_nValue3);
                m_pUser.m_pDayQuest.Check_Quest(EQuestKind.PRODUCT_ARMY_ACC, m_nValue1, 0, m_nValue3);
                m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_NET, 1);
                m_pPlay.Start_ArmyMove(m_nTileIdx, eArmy, nLV, m_nValue3);
            }
            m_pCompleteCB(ushOutCode);
            m_pCompleteCB = null;
        });
    }

    public void Cure_Injury_Start(int[][] anArmyCnt, NetDelegate pCB)
    {
        m_Cure_Injury_StartCB = pCB;

        // anArmyCnt[type][level] holds the count to heal. Level 0 is never read. Costs are summed
        // per resource over every positive entry.
        int[]   anTotalCost = new int[(int)EResItem.MAX];
        int     nTimeCnt = 0;
        int     nCureCnt = 0;
        for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
        {
            EArmyType eArmy = (EArmyType)i;
            for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
            {
                if (anArmyCnt[i][j] > 0)
                {
                    nTimeCnt += m_pMula.Get_Cure_Injury_Time(this, eArmy, j, anArmyCnt[i][j]);
                    nCureCnt++;

                    for (int k = 0; k < (int)EResItem.MAX; k++)
                    {
                        anTotalCost[k] += m_pMula.Get_Cure_Injury_Price(eArmy, j, anArmyCnt[i][j], (EResItem)k);   
                    }
                }
            }
        }
        // Resources are checked in index order. The first shortage opens the resource shop for
        // that index, reports 65535 and sends nothing.
        for(int i = 0 ; i < (int)EResItem.MAX ; i++)
        {
            if (m_pUser.m_alRes[i] < anTotalCost[i])
            {
                object[] aobjTemp = new object[1] { m_pStr.Get_InterMsg(1 + i) };
                m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        m_pInter.State_Change(EInterState.Inter_Res_ItemList);
                        m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().List_ChangeBtn(i);
                    }
                });
                m_Cure_Injury_StartCB(65535);
                return;
            }
        }

        // Layout: tile, entry count, then one type, level, count triple per positive entry. Two
        // entries give 2 + 6 = 8 elements.
        object[] aobjTemp2 = new object[2 + nCureCnt * 3];
        aobjTemp2[0] = m_nTileIdx;
        aobjTemp2[1] = nCureCnt;
        int nCnt = 2;
        for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
        {
            EArmyType eArmy = (EArmyType)i;
            for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
            {
                if (anArmyCnt[i][j] > 0)
                {
                    aobjTemp2[nCnt++] = eArmy;
                    aobjTemp2[nCnt++] = j;
                    aobjTemp2[nCnt++] = anArmyCnt[i][j];
                }
            }
        }

        m_pNet.PushCmd(EProtocol.REQ_BUILD_HEAL, true, aobjTemp2, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // Reply order: time state, then resources.
                Load_BuildTimeState(data.m_pData);

                m_pUser.Load_Res(data.m_pData);

                for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
                {
                    for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
                    {
                        if (anArmyCnt[i][j] > 0)
                        {
                            // On success, the requested counts move from injured to being cured.
                            // Cure_End later adds them to the totals.
                            m_pUser.m_apArmyCnt[i][j].m_nInjury -= anArmyCnt[i][j];
                            m_pUser.m_apArmyCnt[i][j].m_nCure += anArmyCnt[i][j];
                        }
                    }
                }
                m_nHelpCnt = -1;
            }
            m_Cure_Injury_StartCB(ushOutCode);
        });
    }
    private void Load_Cure_Accelerate(DataParser pData)
    {
        // Type 0 (outright heal): cash, power, a skipped int64. Cure_Cash updates the counts
        // itself.
        int     nType = pData.ReadInt8();

        switch (nType)
        {
            case 0:
            {
                m_pUser.Load_Cash(pData);
                m_pUser.Calc_UserPower();

                pData.ReadInt64();
            } break;
            case 1:
            {
                m_pUser.Load_Cash(pData);
                int nTemp = pData.ReadInt32();
                // Type 1 reads the end time from the reply and then replaces it with the current
                // synced time.
                m_pETime.Set_Time(nTemp);
                m_pETime.Set_Time((int)m_pUtil.GetCurTime_Sync());
            } break;
            case 2:
            {
                m_pUser.Sync_BagItemCnt(pData);
                int nTemp = pData.ReadInt32();
                m_pETime.Set_Time(nTemp);
            } break;
        }
    }

    public void Build_Cure_Accelerate(int nMode, NetDelegate pCB = null)
    {
        // Forwards a null army array and drops pCB. Modes 1 and 2 need neither.
        Build_Cure_Accelerate(nMode, null, (NetDelegate)null);
    }

    public void Build_Cure_Accelerate(int nMode, int[][] anArmyCnt,  NetDelegate pCB = null)
    {
        switch (nMode)
        {
            // Mode 0 heals the given counts outright, mode 1 finishes the running heal with cash,
            // and mode 2 opens the item popup.
            case 0: Cure_Cash(anArmyCnt, pCB);                                  break; // 캐쉬
            case 1: Cure_SpeedUp_Cash();                                        break; // 캐쉬
            case 2: Build_SpeedUp();                                            break; // 촉진제
        }
    }
    private void Cure_Cash(int[][] anArmyCnt, NetDelegate pCB)
    {
        m_Cure_Cash_CashCB = pCB;
        int nCureCnt = 0;
        // First pass counts positive entries to size the request. Second pass fills the triples
        // after the leading type 0, tile and count.
        for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
        {
            for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
            {
                if (anArmyCnt[i][j] > 0)
                    nCureCnt++;
            }
        }

        object[]    aobjTemp = new object[3 + nCureCnt * 3];
        aobjTemp[0] = 0;
        aobjTemp[1] = m_nTileIdx;
        aobjTemp[2] = nCureCnt;
        int nCnt = 3;
        for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
        {
            EArmyType eArmy = (EArmyType)i;
            for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
            {
                if (anArmyCnt[i][j] > 0)
                {
                    aobjTemp[nCnt++] = eArmy;
                    aobjTemp[nCnt++] = j;
                    aobjTemp[nCnt++] = anArmyCnt[i][j];
                }
            }
        }

        m_pNet.PushCmd(EProtocol.REQ_BUILD_HEAL_ACCELERATE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                bool    bInjury = false;
                long    lCnt = 0;
                for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
                {
                    for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
                    {
                        if (anArmyCnt[i][j] > 0)
                        {
                            // Counts healed outright go straight to the totals and leave the
                            // injured pool. With 50 injured and 30 healed, 20 remain, so m_bInjury
                            // stays true.
                            m_pUser.m_apArmyCnt[i][j].m_lTotalCnt += anArmyCnt[i][j];
                            m_pUser.m_apArmyCnt[i][j].m_nInjury -= anArmyCnt[i][j];
                            lCnt += anArmyCnt[i][j];
                            if (m_pUser.m_apArmyCnt[i][j].m_nInjury > 0)
                                bInjury = true;
                        }
                    }
                }
                // The m_bInjury flag is based only on the entries healed here, and it is set
                // before the reply is read.
                m_pSnd.PlayEffSound((int)SND_EFF_TYPE.RECRUIT_END);
                m_pUser.m_bInjury = bInjury;
                Load_Cure_Accelerate(data.m_pData);
                
                m_pUser.m_pQuest.Check_Quest(EQuestKind.CURE_ARMY, 0, 0, lCnt);
                m_pUser.m_pDayQuest.Check_Quest(EQuestKind.CURE_ARMY, 0, 0, lCnt);
            }
            if (m_Cure_Cash_CashCB != null) m_Cure_Cash_CashCB(ushOutCode);
        });
    }
    private void Cure_SpeedUp_Cash()
    {
        // Only a running heal in PLAY can be finished.
        if (m_eState != EBuildState.PLAY)       return;

        object[] aobjTemp = new object[2];
        if (m_nLV == 0) aobjTemp[0] = m_pTData.strName;
        else            aobjTemp[0] = new StringBuilder().AppendFormat("{0}(Lv.{1})", m_pTData.strName, m_nLV + 1).ToString();

        // Healing is charged for the full remaining time.
        int nCash = Get_Cash();
        int nMsgKind = (int)EMsgKind.Msg_Cure_Now_Use_Cash;

        aobjTemp[1] = nCash;
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, nMsgKind, aobjTemp, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // 캐쉬 체크
                if (m_pUser.Get_TotalCash() < nCash)
                {
                    aobjTemp = new object[1] { m_pStr.Get_InterMsg(5) };

                    m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn2, object objMsg2)
                    {
                        if (eBtn2 == EMsgBtn.YES)
                        {
                            m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                        }
                    });
                    return;
                }
                object[] aobjTemp2 = new object[2] { 1, m_nTileIdx };
                m_pNet.PushCmd(EProtocol.REQ_BUILD_HEAL_ACCELERATE, true, aobjTemp2, delegate (NetData data, ushort ushOutCode)
                {
                    if (ushOutCode != (ushort)eNetResult.OK)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                    }
                    else
                    {
                        Load_Cure_Accelerate(data.m_pData);
                    }
                });
            }
        });
    }

    private void Cure_End()
    {
        object[]    aobjTemp = new object[1] { m_nTileIdx };
        // Reached through Complete. On success every army type and level moves its whole cure pool
        // into its total.
        m_pNet.PushCmd(EProtocol.REQ_BUILD_HEAL_GET, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                m_pSnd.PlayEffSound((int)SND_EFF_TYPE.RECRUIT_END);
                m_eState = EBuildState.IDLE;
                // Start and end are both set to now, so the finished heal holds no remaining time.
                m_pSTime.Set_Time((int)m_pUtil.GetCurTime_Sync());
                m_pETime.Set_Time(m_pSTime.m_nTime);
                long    lTotalCnt = 0;
                bool    bInjury = false;
                for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
                {
                    for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
                    {
                        m_pUser.m_apArmyCnt[i][j].m_lTotalCnt += m_pUser.m_apArmyCnt[i][j].m_nCure;
                        lTotalCnt += m_pUser.m_apArmyCnt[i][j].m_nCure;
                        m_pUser.m_apArmyCnt[i][j].m_nCure = 0;

                        // m_bInjury is recomputed over all army types and levels, so any injured
                        // soldiers left keep it true.
                        if(m_pUser.m_apArmyCnt[i][j].m_nInjury > 0)
                        {
                            bInjury = true;
                        }
                    }
                }
                m_pUser.m_bInjury = bInjury;

                m_pUser.Calc_UserPower();

                data.m_pData.ReadInt64();

                m_pUser.m_pQuest.Check_Quest(EQuestKind.CURE_ARMY, 0, 0, lTotalCnt);
                m_pUser.m_pDayQuest.Check_Quest(EQuestKind.CURE_ARMY, 0, 0, lTotalCnt);
            }
            m_pCompleteCB(ushOutCode);
            m_pCompleteCB = null;
        });
    }

    public void Study_Start(EStudyKind eKind, int nTwins)
    {
        object[]    aobjTemp = new object[4];
        aobjTemp[0] = eKind;
        aobjTemp[1] = nTwins;
        // The requested level is the user's current level for this kind and twin plus 1. Level 2
        // asks for 3.
        aobjTemp[2] = m_pUser.m_abyUserStudyLv[(int)eKind][nTwins] + 1;
        aobjTemp[3] = m_nTileIdx;

        m_pNet.PushCmd(EProtocol.REQ_RESEARCH_SET, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // Read before the record, and DataLoad then overwrites m_nValue1 from the record.
                m_nValue1 = (int)data.m_pData.ReadInt8();


                DataLoad(data.m_pData);
                m_pUser.Load_Res(data.m_pData);
                

                m_pUser.m_pTuto.Click_Check(ETuto_Check.STUDY, 4);
                
                // The announcement uses the first data row of the studied kind and twin.
                m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(ECenterStr_1._64), m_pTool.m_apStudy[(int)eKind].m_apData[nTwins][0].strName).ToString());                                        
                
                if(m_pInter.m_eState == EInterState.Inter_BuildStudyList)
                {
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                }

                m_nHelpCnt = -1;
            }
        });
    }
    private void  Load_Study_Accelerate(DataParser pData)
    {
        // Type 0 or 1 (cash) loads cash and type 2 (items) loads bag counts. All three then carry
        // kind, twin, level and a skipped int64.
        int     nType = pData.ReadInt8();

        switch (nType)
        {
            case 0:
            case 1:
            {
                m_pUser.Load_Cash(pData);
            } break;
            case 2:
            {
                m_pUser.Sync_BagItemCnt(pData);
            } break;
        }
        EStudyKind  eKind   = (EStudyKind)pData.ReadInt8();
        int         nTwins  = (int)pData.ReadInt8();
        int         nStudyLV  = (int)pData.ReadInt8();
        pData.ReadInt64();

        switch (nType)
        {
            case 0:
            case 1:
            {        
                
                // Cash results apply the new study level and quests at once. Type 1 also ends the
                // building's work and sets the end time to 0.
                m_pUser.m_abyUserStudyLv[(int)eKind][nTwins] = (sbyte)nStudyLV;
                
                m_pUser.m_pQuest.Check_Quest(EQuestKind.STUDY, (int)eKind, nTwins, nStudyLV);
                m_pUser.m_pDayQuest.Check_Quest(EQuestKind.STUDY, 0, 0, 1);

                

                if (nType == 1)
                {
                    m_eState = EBuildState.IDLE;
                    m_pETime.Set_Time(0);
                    
                }
            } break;
            case 2:
            {
                // Items only shorten the timer. The new end time follows in the reply.
                int nTime = pData.ReadInt32();
                m_pETime.Set_Time(nTime);
            } break;
        }
        m_pUser.Calc_StudySkillValue();
        m_pUser.Calc_UserPower();
    }
    public void Build_Study_Accelerate(int nMode, NetDelegate pCB = null)
    {
        // Uses the stored kind (m_nValue1) and twin index (m_nValue3).
        Build_Study_Accelerate(nMode, (EStudyKind)m_nValue1, m_nValue3, pCB);
    }
    public void Build_Study_Accelerate(int nMode, EStudyKind eKind, int nTwins, NetDelegate pCB = null)
    {
        switch (nMode)
        {
            // Mode 0 buys the study outright, mode 1 finishes running research with cash, and mode
            // 2 opens the item popup.
            case 0: Study_Cash(eKind, nTwins, pCB);                             break; // 캐쉬
            case 1: Study_SpeedUp_Cash(pCB);                                    break; // 캐쉬
            case 2: Build_SpeedUp();                                            break; // 촉진제
        }
    }
    public void Study_FreeEnd()
    {
        object[]    aobjTemp = new object[1] { m_nTileIdx };
        m_pNet.PushCmd(EProtocol.REQ_RESEARCH_COMPLETE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // The reply's kind, twin and level are read to advance the parser. Study_End
                // applies the stored values instead.
                EStudyKind  eKind  = (EStudyKind)data.m_pData.ReadInt8();
                int         nTwins = (int)data.m_pData.ReadInt8();
                int         nStudyLV = (int)data.m_pData.ReadInt8();
                m_pUser.Calc_StudySkillValue();

                data.m_pData.ReadInt64();
                Study_End();
            }
            m_pCompleteCB(ushOutCode);
            m_pCompleteCB = null;
        });
    }
    private void Study_Cash(EStudyKind eKind, int nTwins, NetDelegate pCB)
    {
        m_Study_CashCB = pCB;
        object[]    aobjTemp = new object[5];
        aobjTemp[0] = 0;
        aobjTemp[1] = m_nTileIdx;
        aobjTemp[2] = eKind;
        aobjTemp[3] = nTwins;
        // The next level, computed the same way as in Study_Start.
        aobjTemp[4] = m_pUser.m_abyUserStudyLv[(int)eKind][nTwins] + 1 ;
        m_pNet.PushCmd(EProtocol.REQ_RESEARCH_ACCELERATE, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // Tutorial step 5 is recorded before the reply is applied.
                m_pUser.m_pTuto.Click_Check(ETuto_Check.STUDY, 5);
                Load_Study_Accelerate(data.m_pData);
            }
            if (m_Study_CashCB != null) m_Study_CashCB(ushOutCode);
        });
    }
    private void Study_SpeedUp_Cash(NetDelegate pCB = null)
    {
        m_Study_SpeedUp_CashCB = pCB;
        // The callback is stored first. A building not in PLAY returns without calling it.
        if (m_eState != EBuildState.PLAY) return;

        // Label from the study table at [kind m_nValue1][twin m_nValue3][level m_nValue2].
        object[] aobjTemp = new object[2] {m_pTool.m_apStudy[m_nValue1].m_apData[m_nValue3][m_nValue2].strName, null};
        // The price leaves out the cash value of 300 units of time. For example, 40 minus 10 gives
        // 30. When the result is 0 or less, the price becomes 1.
        int nCash = Get_Cash() - m_pMula.Get_TimeToCash(300);
        if (nCash <= 0) nCash = 1;

        int nMsgKind = (int)EMsgKind.Msg_Study_Speed_Up;

        aobjTemp[1] = nCash;
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, nMsgKind, aobjTemp, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // 캐쉬 체크
                if (m_pUser.Get_TotalCash() < nCash)
                {
                    aobjTemp = new object[1] { m_pStr.Get_InterMsg(5) };

                    m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjTemp, delegate (EMsgBtn eBtn2, object objMsg2)
                    {
                        if (eBtn2 == EMsgBtn.YES)
                        {
                            m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                        }
                    });
                    return;
                }

                object[] aobjTemp2 = new object[2] { 1, m_nTileIdx };
                m_pNet.PushCmd(EProtocol.REQ_RESEARCH_ACCELERATE, true, aobjTemp2, delegate (NetData data, ushort ushOutCode)
                {
                    if (ushOutCode != (ushort)eNetResult.OK)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                    }
                    else
                    {
                        Load_Study_Accelerate(data.m_pData);
                    }
                    // Study skills are recomputed whether or not the request succeeded.
                    m_pUser.Calc_StudySkillValue();
                    if (m_Study_SpeedUp_CashCB != null) m_Study_SpeedUp_CashCB(ushOutCode);
                });
            }
        });
    }

    private void Study_End()
    {
        // Start and end are both set to the current synced time.
        m_eState = EBuildState.IDLE;
        m_pSTime.Set_Time((int)m_pUtil.GetCurTime_Sync());
        m_pETime.Set_Time(m_pSTime.m_nTime);

        // Writes the target level m_nValue2 into the user's table at [kind m_nValue1][twin
        // m_nValue3].
        m_pUser.m_abyUserStudyLv[m_nValue1][m_nValue3] = (sbyte)m_nValue2;
        

        m_pUser.m_pQuest.Check_Quest(EQuestKind.STUDY, m_nValue1, m_nValue3, m_nValue2);
        m_pUser.m_pDayQuest.Check_Quest(EQuestKind.STUDY, 0, 0, 1);
        
        m_pUser.Calc_StudySkillValue();
        m_pUser.Calc_UserPower();
    }

    /// <summary>
    /// Per-row amount anValue[1] times table value 17, divided by 3600 with integer division. For
    /// example, 120 times 7200 divided by 3600 gives 240.
    /// </summary>
    public int   Get_ProductMaxCnt() { return (int)((m_pTNValue.anValue[1] * m_pTool.m_alEtcValue[17]) / 3600); }
    // ===
    public void   AutoState_Change()
    {
        // 업그레이드 종료시.
        switch(m_eState)
        {
            case EBuildState.UPGRADE:
            {
                UpgradeEnd();       // 업그레이드 종료.
            }break;
            case EBuildState.PLAY:
            {
                switch(m_pTData.eRole)
                {
                    case EBuildRole.STUDY:          Study_End();        break;
                }
            } break;
        }

        // The help counter follows the resulting state. A producing building that finishes an
        // upgrade lands in PLAY and gets 0, while other finished upgrades are IDLE and get -1.
        if(m_eState == EBuildState.PLAY)        m_nHelpCnt = 0;
        else                                    m_nHelpCnt = -1;
    }
    /// <summary>
    /// Cash price of the whole remaining end-timer time. The speed-up methods subtract free windows
    /// from it or use it as-is.
    /// </summary>
    public int    Get_Cash()                    { return m_pMula.Get_TimeToCash(m_pETime.Get_Time()); }
   

    /// <summary>
    /// Each request method stores its caller's callback in its own field. A second call of the same
    /// method before the reply arrives replaces the first callback.
    /// </summary>
    private NetDelegate m_pSet_UpgradeCB;
    private NetDelegate m_Set_UpgradeComplateCB;
    private NetDelegate m_Upgrade_CashCB;
    private NetDelegate m_Build_SpeedUp_CashCB;
    private NetDelegate SetUse_Build_SpeedUpItemCB;
    private NetDelegate m_Set_RemoveCB;
    private NetDelegate m_Remove_SpeedUp_Cash;
    /// <summary>
    /// Also the busy flag for Complete. Product_End, Make_Army_Get, Cure_End and Study_FreeEnd call
    /// it without a null check and then clear it.
    /// </summary>
    private NetDelegate m_pCompleteCB;
    private NetDelegate m_Make_ArmyCB;
    private NetDelegate m_Make_Army_CashCB;
    private NetDelegate m_Cure_Injury_StartCB;
    private NetDelegate m_Cure_Cash_CashCB;
    private NetDelegate m_Study_CashCB;
    private NetDelegate m_Study_SpeedUp_CashCB;
    private NetDelegate m_pCallHelpCB;
    private NetDelegate m_Set_StateCancelCB;
    private NetDelegate m_Sync_BuildInfoCB;
    private NetDelegate m_Gen_CancelCB;
    private NetDelegate m_Gen_SetCB;

    public  void    CallHelp(NetDelegate cb = null)
    {
        // Returns silently, without calling cb, when IS_CallHelp refuses.
        if (IS_CallHelp() == false)       return;

        m_pCallHelpCB = cb;
        object[]    aobjTemp = new object[1] { m_nTileIdx };
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_HELP, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // The server returns the new help count and maximum. Writing them replaces the -1
                // that made this request allowed.
                m_nHelpCnt      = (int)data.m_pData.ReadInt16();
                m_nHelpMaxCnt   = (int)data.m_pData.ReadInt16();
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(ECenterStr_1._62));                
            }

            if (m_pCallHelpCB != null)
            {
                // Cleared after the call so a later CallHelp starts without a leftover callback.
                m_pCallHelpCB(ushOutCode);
                m_pCallHelpCB = null;
            }
        });
    }

    public  void    Set_StateCancel(NetDelegate cb = null)
    {
        m_Set_StateCancelCB = cb;
        object[] aobjTemp = new object[] { m_nTileIdx };

        m_pNet.PushCmd(EProtocol.REQ_BUILD_CANCEL, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {        
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // Reply order: building record, resources, bag counts, then the two build slots.
                DataLoad(data.m_pData);
                m_pUser.Load_Res(data.m_pData);
                m_pUser.Sync_BagItemCnt(data.m_pData);

                m_pUser.m_anBuildSlot[0] = (int)data.m_pData.ReadInt16();
                m_pUser.m_anBuildSlot[1] = (int)data.m_pData.ReadInt16();

                // 0 rather than -1, so IS_CallHelp refuses help after a cancel.
                m_nHelpCnt = 0;
            }
            if (m_Set_StateCancelCB != null)    m_Set_StateCancelCB(ushOutCode);
        });
    }
    // 에러가 났을시 임시로 동기화.
    public void     Sync_BuildInfo(NetDelegate pCB)
    {
        // Invoked without a null check in the reply. The 999 branch of Set_UpgradeComplate passes
        // a lambda.
        m_Sync_BuildInfoCB = pCB;

        object[] aobjTemp = new object[1] { m_nTileIdx };
        m_pNet.PushCmd(EProtocol.REQ_BUILD_LIST, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // The tile index leads the reply, before the full record that DataLoad reads,
                // which starts with its own tile index.
                data.m_pData.ReadInt16(); // m_nTileIdx

                DataLoad(data.m_pData);
            }
            m_Sync_BuildInfoCB(ushOutCode);
        });
    }

    public  void    Gen_Cancel(NetDelegate pCB)
    {
        m_Gen_CancelCB = pCB;

        object[]    aobjTemp = new object[1] {m_nTileIdx};
        m_pNet.PushCmd(EProtocol.REQ_GEN_OUT, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // Both values are skipped. The general's state and this building's UID are reset
                // locally.
                data.m_pData.ReadInt64();
                data.m_pData.ReadInt32();
                // The currently stored UID is used for the lookup, so a building with no general
                // (UID 0) depends on Search_Gen's result for 0.
                General pGen = m_pUser.Search_Gen(m_lGenUID);
                pGen.m_eState = EGenState.IDLE;
                m_lGenUID = 0;
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(ECenterStr_1._9));
                m_pUser.Calc_BuildSkillValue();
                m_pUser.Calc_UserPower();
            }
            m_Gen_CancelCB(ushOutCode);
        });
    }

    public  void    Gen_Set(long lGenUID, NetDelegate pCB)
    {
        m_Gen_SetCB = pCB;

        object[]    aobjTemp = new object[2] {m_nTileIdx, lGenUID};
        m_pNet.PushCmd(EProtocol.REQ_GEN_SET, true, aobjTemp, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != (ushort)eNetResult.OK)
            {
                m_pNet.Start_ErrorMsg_Base(null);
            }
            else
            {
                // The reply's three leading values are skipped.
                data.m_pData.ReadInt64();                
                data.m_pData.ReadInt64();
                data.m_pData.ReadInt32();

                // The previous general, if one is found, goes back to IDLE before the new one is
                // marked BUILD.
                General pGen = m_pUser.Search_Gen(m_lGenUID);
                if(pGen != null)    pGen.m_eState = EGenState.IDLE;

                pGen = m_pUser.Search_Gen(lGenUID);
                pGen.m_eState = EGenState.BUILD;
                // Stored after both state changes, so the lookup above still used the old UID.
                m_lGenUID = lGenUID;
                m_pUser.Calc_BuildSkillValue();
                m_pUser.Calc_UserPower();
            }
            m_Gen_SetCB(ushOutCode);
        });
    }

}
