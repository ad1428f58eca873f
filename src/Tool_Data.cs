/*
 * Loads the game's static tables from count-prefixed binary files fetched through m_pUtil.GetData
 * and keeps them in public arrays, and it also updates shop state from server responses. Each Set*
 * method builds one table: it reads an Int32 count and then passes the same DataParser to one
 * record constructor after another. Each Load_* method later writes names and descriptions for the
 * current language onto records that already exist, so a table's Set* method must run before its
 * Load_* method. Language_Change reruns the text loaders together. Sync_ShopInfo and
 * View_BatanPackageInfo send shop requests; their callbacks reset and re-mark flags, discounts and
 * extra items on m_apShop entries at the indices the server sends, then reinitialize purchasing.
 */
using System;

/// <summary>
/// Array fields without an initializer stay null until their loader runs and finds its file. When a
/// file is missing, the loader leaves whatever the field already held.
/// </summary>
public class Tool_Data : MgrClass
{
    public TBuildData[] m_apBuild;
    public TFormationData[] m_apFormation;
    public TQuestData[] m_apQuest;
    public TQuestData[] m_apDayQuest;
    public TQuestData[] m_apDayReward;

    /// <summary>
    /// Discount version read from the last REQ_SHOP_INFO response. Sync_ShopInfo sends it back for
    /// non-zero modes, and it stays 0 until a response sets it.
    /// </summary>
    int m_nShopDisVer;
    public TShopData[] m_apShop;

    /// <summary>
    /// Filled by SetShopData with the shop indices that match its filter, starting at slot 5. Slots
    /// 0 to 4 keep the default value 0.
    /// </summary>
    public int[] m_anLuckNoItemIdx;         // 행운 상자 제거 인덱스
    /// <summary>
    /// Jagged table with one row per group. A row stays null when its group count in the file is
    /// zero or less.
    /// </summary>
    public TAIData[][] m_apAICorps;
    public TAIData[][] m_apAIHwangCorps;    // 황건적 이벤트 AI부대
    public TAIData[][] m_apEventAICorps;    // 특별 이벤트 AI부대

    public TUserLvData[] m_asUserLV;
    public TGeneralData[] m_apGen;
    public TSkillData[] m_apSkill;
    public TTreasureData[] m_apTr;
    /// <summary>
    /// The outer index is the army kind (0 to ARMY_TYPECNT - 1), and each row holds that kind's
    /// records.
    /// </summary>
    public TArmyData[][] m_apArmy;

    public TGenMaxLevelData[] m_apGenMaxLv;

    public long[] m_alEtcValue;

    public TVipData[] m_apVip;

    public long[] m_alGenExp;
    public TBuildLimitCntData[] m_apBuildLimitCnt;

    public TGuildShopData[] m_apGuildShop;
    public TPortShopData[] m_apPortShop;
    public TAIKillData[] m_apAIKillData;

    public TStudyData[] m_apStudy;

    /// <summary>
    /// Parallel to m_anActiveNo. Position nPos pairs a study kind with an entry number, and
    /// Get_PosToActiveData reads both arrays at the same position, so both must keep the same
    /// length (seven here).
    /// </summary>
    public EStudyKind[] m_aeActiveKind = new EStudyKind[] { EStudyKind.USER_DOMESTIC, EStudyKind.USER_DOMESTIC, EStudyKind.USER_DOMESTIC, EStudyKind.USER_WAR, EStudyKind.USER_WAR, EStudyKind.USER_WAR, EStudyKind.USER_WAR };
    public int[] m_anActiveNo = new int[] { 2, 15, 24, 2, 35, 46, 47 };

    public TEventRewardData[][] m_apEventReward;
    public TEventRewardData[][] m_apInviteReward;
    public TAtkCastleGradeData[] m_apAtkCastleGrade;

    /// <summary>
    /// Callback for the latest Sync_ShopInfo call. A second call made before the first response
    /// arrives replaces it, and a response invokes whichever callback is stored when it arrives.
    /// </summary>
    NetDelegate m_Sync_ShopInfoCB;


    /// <summary>
    /// Block grid indexed [x, y]. LoadBlock fills it, and it holds all zeros until then.
    /// </summary>
    public sbyte[,] m_abyBlock = new sbyte[1200, 1200];
    /// <summary>
    /// Reads 1200 × 1200 = 1,440,000 signed bytes. Because y is the outer loop, the file is stored
    /// row by row: consecutive bytes go to consecutive x within one y. A missing file leaves the
    /// grid unchanged.
    /// </summary>
    public void LoadBlock()
    {
        byte[] btMsg = m_pUtil.GetData("dat/block", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);

            for (int y = 0; y < 1200; ++y)
            {
                for (int x = 0; x < 1200; ++x)
                    m_abyBlock[x, y] = data.ReadInt8();
            }

            // 성 부근
            for (int y = 594; y < 606; ++y)
            {
                // After the file is read, x and y from 594 through 605 (12 × 12 = 144 cells around
                // the map center at 600) are forced to 0, whatever the file held there.
                for (int x = 594; x < 606; ++x)
                    m_abyBlock[x, y] = 0;
            }
        }
    }

    /// <summary>
    /// Loads the build table and then the build limit table. SetBuildLimitCntData runs even when
    /// the BuildData file is missing.
    /// </summary>
    public void SetBuildData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/BuildData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            // Records are read one after another from the same parser, so each constructor must
            // consume exactly its own bytes; otherwise every later record is misaligned.
            n32Num = data.ReadInt32();

            m_apBuild = new TBuildData[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_apBuild[i] = new TBuildData(data);
        }

        SetBuildLimitCntData();		// 시설 레벨의 제한 개수
    }

    public void SetFormationData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/FormationData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            // Each formation constructor also receives its position i in the table.
            m_apFormation = new TFormationData[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_apFormation[i] = new TFormationData(i, data);
        }
    }

    /// <summary>
    /// Reads three files in sequence (daily quests, daily quest rewards, quests) and reuses data
    /// and n32Num for each. The reward file is parsed with the same TQuestData record layout.
    /// </summary>
    public void SetQuestData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/DayQuestData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apDayQuest = new TQuestData[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_apDayQuest[i] = new TQuestData(data);
        }

        btMsg = m_pUtil.GetData("dat/DayQuestRewardData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apDayReward = new TQuestData[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_apDayReward[i] = new TQuestData(data);
        }

        btMsg = m_pUtil.GetData("dat/QuestData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apQuest = new TQuestData[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_apQuest[i] = new TQuestData(data);
        }
    }

    public void SetShopData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/ShopData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apShop = new TShopData[n32Num];

            // Shop entries receive their own index i along with the parser.
            for (i = 0; i < n32Num; ++i)
                m_apShop[i] = new TShopData(i, data);
        }

        // Uses two passes with the same filter. The first pass counts matches to size
        // m_anLuckNoItemIdx, and the second pass fills it. The two conditions must stay identical,
        // or the fill runs past the end or leaves trailing zeros.
        int cnt = 0;

        // This pass needs m_apShop to exist, either from this file or from an earlier call. An
        // entry matches when its price type is MONEY or MONEY_AND_CASHPOINT, when it is an item
        // pack, or when its index is 186, 187, 214, 215 or 250 to 254.
        for (i = 0; i < m_apShop.Length; ++i)
        {
            if (m_apShop[i].ePriceType == EPriceType.MONEY ||
                m_apShop[i].ePriceType == EPriceType.MONEY_AND_CASHPOINT ||
                m_apShop[i].bIS_ItemPack == true ||
                i == 186 || i == 187 || i == 214 || i == 215 ||
                (i >= 250 && i <= 254))
                ++cnt;
        }

        // Filling starts at slot 5 in an array of cnt + 5. For example, with 20 matches the array
        // length is 25: slots 0 to 4 stay 0, and the matches occupy 5 to 24 in index order.
        int pos = 5;
        m_anLuckNoItemIdx = new int[cnt + 5];
        for (i = 0; i < m_apShop.Length; ++i)
        {
            if (m_apShop[i].ePriceType == EPriceType.MONEY ||
                m_apShop[i].ePriceType == EPriceType.MONEY_AND_CASHPOINT ||
                m_apShop[i].bIS_ItemPack == true ||
                i == 186 || i == 187 || i == 214 || i == 215 ||
                (i >= 250 && i <= 254))
            {
                m_anLuckNoItemIdx[pos++] = i;
            }
        }
    }

    /// <summary>
    /// Mode 0 asks for the full shop state and sends version 0. Any other mode sends the stored
    /// m_nShopDisVer. The response is parsed in the callback below, and the stored callback runs
    /// afterwards.
    /// </summary>
    public void Sync_ShopInfo(int nMode, NetDelegate pCB)
    {
        m_Sync_ShopInfoCB = pCB;
        object[] aSendData = new object[2];

        aSendData[0] = nMode;
        aSendData[1] = nMode == 0 ? 0 : m_nShopDisVer;

        m_pNet.PushCmd(EProtocol.REQ_SHOP_INFO, true, aSendData, new NetResponscall((NetData data, ushort ushOutCode) =>
        {
            // Out code 0 carries a typed update, and out code 1 carries only discounts and extra
            // items. Other codes parse nothing, but the stored callback still runs at the end.
            switch (ushOutCode)
            {
                case 0:
                    {
                        // Only nType 0 triggers the full rebuild below. Any other nType reads
                        // nothing further, but purchasing is still reinitialized.
                        int nType = data.m_pData.ReadInt8();
                        int nCount, nIdx, i;

                        if (nType == 0)
                        {
                            // 초기화
                            for (i = m_apShop.Length - 1; i > -1; --i)
                            {
                                // Resets every entry: discount data, extra-item data, and the
                                // domestic and best badges are cleared. Item packs and
                                // MONEY-priced entries are hidden until a later list shows them
                                // again; other entries keep their bView.
                                m_apShop[i].pDisInfo = null;
                                m_apShop[i].pMoreItem = null;
                                m_apShop[i].bIS_DomesticIcon = false;
                                m_apShop[i].bIS_BestItem = false;

                                if (m_apShop[i].bIS_ItemPack == true || m_apShop[i].ePriceType == EPriceType.MONEY)
                                    m_apShop[i].bView = false;
                            }

                            // Product list: each record is an Int16 shop index followed by a
                            // 36-character product id, and each listed entry becomes visible.
                            nCount = data.m_pData.ReadInt16();
                            for (i = 0; i < nCount; ++i)
                            {
                                short shIdx = data.m_pData.ReadInt16();

                                m_apShop[shIdx].pProduct.strPid = data.m_pData.ReadString(36);
                                m_apShop[(int)shIdx].bView = true;
                            }

                            // 패키지 버프 시간 설정
                            int nTime = data.m_pData.ReadInt32();
                            // Two Int32 values give the start and end time of m_apBuff[0], and a
                            // boolean then sets its m_bUse.
                            m_pUser.m_apBuff[0].Set_StartTime(nTime);

                            nTime = data.m_pData.ReadInt32();
                            m_pUser.m_apBuff[0].Set_EndTime(nTime);
                            m_pUser.m_apBuff[0].m_bUse = data.m_pData.ReadBoolean();

                            // 추가 비캐시 아이템
                            nCount = data.m_pData.ReadInt16();
                            // Each record is an Int16 shop index and an Int32 value, which becomes
                            // a new TMoreItemData on that entry.
                            for (i = 0; i < nCount; ++i)
                            {
                                nIdx = data.m_pData.ReadInt16();

                                int nIndex = data.m_pData.ReadInt32();
                                m_apShop[nIdx].pMoreItem = new TMoreItemData(nIndex);
                            }

                            // 국내 아이템
                            nCount = data.m_pData.ReadInt16();
                            // Marks listed entries with the domestic icon. The reset above cleared
                            // all of them first.
                            for (i = 0; i < nCount; ++i)
                            {
                                nIdx = data.m_pData.ReadInt16();

                                m_apShop[nIdx].bIS_DomesticIcon = true;
                            }

                            // 뱃지
                            nCount = data.m_pData.ReadInt16();
                            // A second visibility list. Together with the product list above,
                            // either one can reveal an entry hidden by the reset.
                            for (i = 0; i < nCount; ++i)
                            {
                                nIdx = data.m_pData.ReadInt16();

                                m_apShop[nIdx].bView = true;
                            }

                            // BEST
                            nCount = data.m_pData.ReadInt16();
                            // Sets the best flag on the listed entries.
                            for (i = 0; i < nCount; ++i)
                            {
                                nIdx = data.m_pData.ReadInt16();

                                m_apShop[nIdx].bIS_BestItem = true;
                            }

                            // Stored so that the next non-zero mode request sends this version.
                            m_nShopDisVer = data.m_pData.ReadInt32();

                            nCount = data.m_pData.ReadInt16();
                            for (i = 0; i < nCount; ++i)
                            {
                                nIdx = data.m_pData.ReadInt16();

                                // Discount records update an existing pDisInfo in place and create
                                // a new one otherwise. After the reset, the first record for an
                                // index always creates a new object; a repeated index reloads the
                                // same object.
                                if (m_apShop[nIdx].pDisInfo == null)
                                    m_apShop[nIdx].pDisInfo = new TItemDisInfo(data.m_pData);
                                else
                                    m_apShop[nIdx].pDisInfo.DataLoad(data.m_pData);
                            }

                            nCount = data.m_pData.ReadInt16();
                            for (i = 0; i < nCount; ++i)
                            {
                                nIdx = data.m_pData.ReadInt16();

                                // Extra-item records reuse a TMoreItemData created by the earlier
                                // list, or create one with 0. Load_Data then reads the record, so
                                // one index can appear in both lists.
                                if (m_apShop[nIdx].pMoreItem == null)
                                {
                                    m_apShop[nIdx].pMoreItem = new TMoreItemData(0);
                                }

                                m_apShop[nIdx].pMoreItem.Load_Data(data.m_pData);
                            }

                            // 길드 물품 
                            nCount = data.m_pData.ReadInt16();
                            for (i = 0; i < nCount; ++i)
                            {
                                nIdx = data.m_pData.ReadInt16();
                                // The reset loop does not touch bIS_GuildReward, so flags set by
                                // earlier responses remain set alongside these.
                                m_apShop[nIdx].bIS_GuildReward = true;
                            }
                        }

                        // Runs after any out code 0 response, whether or not nType was 0.
                        m_pStore.InitializePurchasing();		// 초기화시점
                    }
                    break;

                case 1:
                    {
                        // nType is read to keep the read position in step but is not used. There
                        // is no reset in this branch, so entries missing from these lists keep
                        // their earlier discounts and extra items.
                        int nType = data.m_pData.ReadInt8();
                        int nCount;
                        m_nShopDisVer = data.m_pData.ReadInt32();

                        nCount = data.m_pData.ReadInt16();
                        int nIdx;
                        for (int i = 0; i < nCount; ++i)
                        {
                            nIdx = data.m_pData.ReadInt16();

                            if (m_apShop[nIdx].pDisInfo == null)
                                m_apShop[nIdx].pDisInfo = new TItemDisInfo(data.m_pData);
                            else
                                m_apShop[nIdx].pDisInfo.DataLoad(data.m_pData);
                        }

                        nCount = data.m_pData.ReadInt16();
                        for (int i = 0; i < nCount; ++i)
                        {
                            nIdx = data.m_pData.ReadInt16();

                            if (m_apShop[nIdx].pMoreItem == null)
                            {
                                m_apShop[nIdx].pMoreItem = new TMoreItemData(0);
                            }
                            m_apShop[nIdx].pMoreItem.Load_Data(data.m_pData);
                        }

                        m_pStore.InitializePurchasing();		// 초기화시점
                    }
                    break;
            }

            // Runs for every out code, after parsing, with the callback stored by the latest
            // Sync_ShopInfo call.
            m_Sync_ShopInfoCB.Invoke(ushOutCode);
        }));
    }

    /// <summary>
    /// Requests the package state with no payload. Only out code 0 is handled; any other code
    /// changes nothing and opens no popup.
    /// </summary>
    public void View_BatanPackageInfo()
    {
        m_pNet.PushCmd(EProtocol.REQ_SHOP_BATANG, true, null, new NetResponscall((NetData data, ushort ushOutCode) =>
        {
            switch (ushOutCode)
            {
                case 0:
                    {
                        int i, nCount, nIdx;
                        // This reset clears only the domestic and best badges and hides item
                        // packs. Discounts, extra items and the visibility of MONEY-priced entries
                        // are left as they were.
                        for (i = m_apShop.Length - 1; i > -1; --i)
                        {
                            m_apShop[i].bIS_DomesticIcon = false;
                            m_apShop[i].bIS_BestItem = false;

                            if (m_apShop[i].bIS_ItemPack == true)
                                m_apShop[i].bView = false;
                        }

                        // Three Int16 index lists follow in fixed order: domestic icons, then
                        // visible entries, then best items.
                        nCount = data.m_pData.ReadInt16();
                        for (i = 0; i < nCount; ++i)
                        {
                            nIdx = data.m_pData.ReadInt16();

                            m_apShop[nIdx].bIS_DomesticIcon = true;
                        }

                        nCount = data.m_pData.ReadInt16();
                        for (i = 0; i < nCount; ++i)
                        {
                            nIdx = data.m_pData.ReadInt16();

                            m_apShop[nIdx].bView = true;
                        }

                        nCount = data.m_pData.ReadInt16();
                        for (i = 0; i < nCount; ++i)
                        {
                            nIdx = data.m_pData.ReadInt16();

                            m_apShop[nIdx].bIS_BestItem = true;
                        }

                        m_pStore.InitializePurchasing();            // 초기화시점
                        // Opens the package list popup. An ETC_OBJ press carries a shop index
                        // boxed as an object, which is unboxed to int and used to buy 1 unit
                        // through m_pTool.m_apShop with an empty result callback. Other buttons do
                        // nothing.
                        m_pMsg.Set_Msg(EMsgPopup.Msg_ItemPack_List, 0, null, (EMsgBtn eBtn, object objMsg) =>
                        {
                            if (eBtn == EMsgBtn.ETC_OBJ)
                            {
                                int nIdx2 = (int)objMsg;

                                m_pTool.m_apShop[nIdx2].BuyItem(1, (int nCode) =>       // 아이템
                                {
                                }, true);
                            }
                        });

                        break;
                    }
            }
        }));
    }

    /// <summary>
    /// File layout: an Int32 group count, then for each group an Int16 record count followed by
    /// that many records. Load_AICorpsString walks the rows in this same order, skipping null rows.
    /// </summary>
    public void SetAICorps()
    {
        int i, j, sDataCnt, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/AICorpsData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apAICorps = new TAIData[n32Num][];

            for (i = 0; i < n32Num; ++i)
            {
                sDataCnt = data.ReadInt16();
                if (sDataCnt > 0)
                {
                    m_apAICorps[i] = new TAIData[sDataCnt];
                    for (j = 0; j < sDataCnt; ++j)
                        m_apAICorps[i][j] = new TAIData(data);
                }
            }
        }
    }

    /// <summary>
    /// Same group layout as SetAICorps, read from the AIHwangCorpsData file.
    /// </summary>
    public void SetAIHwangCorps()
    {
        int i, j, sDataCnt, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/AIHwangCorpsData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apAIHwangCorps = new TAIData[n32Num][];

            for (i = 0; i < n32Num; ++i)
            {
                sDataCnt = data.ReadInt16();
                if (sDataCnt > 0)
                {
                    m_apAIHwangCorps[i] = new TAIData[sDataCnt];
                    for (j = 0; j < sDataCnt; ++j)
                        m_apAIHwangCorps[i][j] = new TAIData(data);
                }
            }
        }
    }

    /// <summary>
    /// Same group layout as SetAICorps, read from the AIEventCorpsData file.
    /// </summary>
    public void SetEventAICorps()
    {
        int i, j, sDataCnt, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/AIEventCorpsData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apEventAICorps = new TAIData[n32Num][];

            for (i = 0; i < n32Num; ++i)
            {
                sDataCnt = data.ReadInt16();
                if (sDataCnt > 0)
                {
                    m_apEventAICorps[i] = new TAIData[sDataCnt];
                    for (j = 0; j < sDataCnt; ++j)
                        m_apEventAICorps[i][j] = new TAIData(data);
                }
            }
        }
    }

    /// <summary>
    /// Allocates one slot per EEventKind. STAGE and FINAL come from their own files and stay null
    /// when those files are missing.
    /// </summary>
    public void SetEventData()
    {
        m_apEventReward = new TEventRewardData[(int)EEventKind.Count][];

        int i, cnt;
        byte[] btMsg = m_pUtil.GetData("dat/EventStageRewardData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            cnt = data.ReadInt32();

            m_apEventReward[(int)EEventKind.STAGE] = new TEventRewardData[cnt];

            for (i = 0; i < cnt; ++i)
                m_apEventReward[(int)EEventKind.STAGE][i] = new TEventRewardData(data);
        }

        btMsg = m_pUtil.GetData("dat/EventFinalRewardData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            cnt = data.ReadInt32();

            m_apEventReward[(int)EEventKind.FINAL] = new TEventRewardData[cnt];

            for (i = 0; i < cnt; ++i)
                m_apEventReward[(int)EEventKind.FINAL][i] = new TEventRewardData(data);
        }

        // Every slot from POINT_1 up to Count - 1 reads a numbered file whose suffix is i -
        // POINT_1, so POINT_1 reads _0, the next kind reads _1, and so on. A missing file sets
        // that slot to null.
        for (i = (int)EEventKind.POINT_1; i < (int)EEventKind.Count; ++i)
        {
            btMsg = m_pUtil.GetData(new System.Text.StringBuilder(string.Empty).AppendFormat("dat/EventPointRewardData_{0}", (i - (int)EEventKind.POINT_1)).ToString(), ".bytes");
            if (btMsg != null)
            {
                DataParser data = new DataParser(btMsg);
                cnt = data.ReadInt32();

                m_apEventReward[i] = new TEventRewardData[cnt];

                for (int j = 0; j < cnt; ++j)
                    m_apEventReward[i][j] = new TEventRewardData(data);
            }
            else
                m_apEventReward[i] = null;
        }
    }

    /// <summary>
    /// Builds two slots from InviteReward_0 and InviteReward_1. A slot is null when its file is
    /// missing.
    /// </summary>
    public void SetInviteData()
    {
        m_apInviteReward = new TEventRewardData[2][];

        for (int i = 0; i < 2; ++i)
        {
            byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder(string.Empty).Append("dat/InviteReward_").Append(i).ToString(), ".bytes");
            if (btMsg != null)
            {
                DataParser data = new DataParser(btMsg);

                int nCount = data.ReadInt32();

                m_apInviteReward[i] = new TEventRewardData[nCount];
                for (int j = 0; j < nCount; ++j)
                    m_apInviteReward[i][j] = new TEventRewardData(data);
            }
            else
                m_apInviteReward[i] = null;
        }
    }

    public void SetUserLvData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/UserLvData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_asUserLV = new TUserLvData[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_asUserLV[i] = new TUserLvData(data);
        }
    }

    public void SetGenData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/GenData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apGen = new TGeneralData[n32Num];

            // General records also receive their table index i.
            for (i = 0; i < n32Num; ++i)
                m_apGen[i] = new TGeneralData(i, data);
        }
    }

    public void SetSkillData()
    {
        byte[] btMsg = m_pUtil.GetData("dat/SkillData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);

            int nCnt = data.ReadInt32();

            m_apSkill = new TSkillData[nCnt];

            for (int i = 0; i < nCnt; ++i)
                m_apSkill[i] = new TSkillData(data);
        }
    }

    public void SetTreasureData()
    {
        byte[] btMsg = m_pUtil.GetData("dat/TreasureData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);

            int nCnt = data.ReadInt32();

            m_apTr = new TTreasureData[nCnt];

            // Treasure records also receive their table index i.
            for (int i = 0; i < nCnt; ++i)
                m_apTr[i] = new TTreasureData(i, data);
        }
    }

    /// <summary>
    /// Loads one table per army kind k from "dat/{k}_ArmyData"; for example, kind 2 reads
    /// dat/2_ArmyData. A missing file leaves that kind's row null.
    /// </summary>
    public void SetArmyData()
    {
        m_apArmy = new TArmyData[(int)EArmyKind.ARMY_TYPECNT][];
        for (int k = 0; k < (int)EArmyKind.ARMY_TYPECNT; ++k)
        {
            int i, cnt;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty).AppendFormat("dat/{0}_ArmyData", k);
            byte[] btMsg = m_pUtil.GetData(sb.ToString(), ".bytes");
            if (btMsg != null)
            {
                DataParser data = new DataParser(btMsg);
                cnt = data.ReadInt32();

                m_apArmy[k] = new TArmyData[cnt];

                TArmyData[] apArmy = m_apArmy[k];

                for (i = 0; i < cnt; ++i)
                    apArmy[i] = new TArmyData(data);
            }
        }
    }

    /// <summary>
    /// Loads the grade max-level table through the same count-then-records layout.
    /// </summary>
    public void SetGradeMaxLevelData()
    {
        int i, nCnt;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/GengrademaxlvData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nCnt = data.ReadInt32();

            m_apGenMaxLv = new TGenMaxLevelData[nCnt];

            for (i = 0; i < nCnt; ++i)
                m_apGenMaxLv[i] = new TGenMaxLevelData(data);
        }
    }

    /// <summary>
    /// Holds raw Int64 values with no record type, so readers use them by position.
    /// </summary>
    public void SetEtcvalueData()
    {
        int i, nCnt;
        byte[] btMsg = m_pUtil.GetData("dat/EtcvalueData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            nCnt = data.ReadInt32();

            m_alEtcValue = new long[nCnt];

            for (i = 0; i < nCnt; ++i)
                m_alEtcValue[i] = data.ReadInt64();
        }
    }

    public void SetVipData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData("dat/VipData", ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apVip = new TVipData[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_apVip[i] = new TVipData(data);
        }
    }

    /// <summary>
    /// Holds one Int64 per entry, read by position like m_alEtcValue.
    /// </summary>
    public void SetGenExpData()
    {
        int i, nCnt;
        byte[] btMsg = m_pUtil.GetData("dat/GenExp", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            nCnt = data.ReadInt32();

            m_alGenExp = new long[nCnt];

            for (i = 0; i < nCnt; ++i)
                m_alGenExp[i] = data.ReadInt64();
        }
    }

    /// <summary>
    /// Also called from SetBuildData.
    /// </summary>
    public void SetBuildLimitCntData()
    {
        int i, nCnt;
        byte[] btMsg = m_pUtil.GetData("dat/BuildLimitCntData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            nCnt = data.ReadInt32();

            m_apBuildLimitCnt = new TBuildLimitCntData[nCnt];

            for (i = 0; i < nCnt; ++i)
                m_apBuildLimitCnt[i] = new TBuildLimitCntData(data);
        }
    }

    /// <summary>
    /// Loads the guild shop table with the same count-then-records layout.
    /// </summary>
    public void SetGuildShopData()
    {
        int i, nCnt;
        byte[] btMsg = m_pUtil.GetData("dat/GuildShopData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            nCnt = data.ReadInt32();

            m_apGuildShop = new TGuildShopData[nCnt];

            for (i = 0; i < nCnt; ++i)
                m_apGuildShop[i] = new TGuildShopData(data);
        }
    }

    public void SetPortShopData()
    {
        int i, nCnt;
        byte[] btMsg = m_pUtil.GetData("dat/PortShopData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            nCnt = data.ReadInt32();

            m_apPortShop = new TPortShopData[nCnt];

            for (i = 0; i < nCnt; ++i)
                m_apPortShop[i] = new TPortShopData(data);
        }
    }

    public void SetAiKillData()
    {
        int i, nCnt;
        byte[] btMsg = m_pUtil.GetData("dat/AIFirstKillRewardData", ".bytes");
        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            nCnt = data.ReadInt32();

            m_apAIKillData = new TAIKillData[nCnt];

            for (i = 0; i < nCnt; ++i)
                m_apAIKillData[i] = new TAIKillData(data);
        }
    }

    /// <summary>
    /// Replaces the whole array on every call, including when called from Language_Change. Unlike
    /// the other loaders, it builds the parser without checking btMsg, so it relies on each
    /// StudyData_{i} file from 0 to MAX - 1 being present.
    /// </summary>
    public void SetStudyData()
    {
        m_apStudy = new TStudyData[(int)EStudyKind.MAX];
        for (int i = 0; i < (int)EStudyKind.MAX; ++i)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty).AppendFormat("dat/StudyData_{0}", i);
            byte[] btMsg = m_pUtil.GetData(sb.ToString(), ".bytes");
            DataParser data = new DataParser(btMsg);
            m_apStudy[i] = new TStudyData((EStudyKind)i, data);
        }
    }

    public void SetAtkCastleGradeData()
    {
        int cnt;

        // Counts the grades from EACG_0 through EACGG_17 inclusive. Entries are created from
        // (EAtkCastleUserGrade)i starting at 0, so slot i holds the grade whose value is i.
        cnt = (int)EAtkCastleUserGrade.EACGG_17 - (int)EAtkCastleUserGrade.EACG_0 + 1;
        m_apAtkCastleGrade = new TAtkCastleGradeData[cnt];

        for (int i = 0; i < m_apAtkCastleGrade.Length; ++i)
        {
            m_apAtkCastleGrade[i] = new TAtkCastleGradeData((EAtkCastleUserGrade)i);
        }
    }

    /// <summary>
    /// Looks up the kind and entry number stored at nPos, then returns value [0] of that study
    /// entry. For example, nPos 4 reads USER_WAR entry 35. There is no range check: nPos must be 0
    /// to 6, and the study tables must contain those entries.
    /// </summary>
    public TStudyDataValue Get_PosToActiveData(int nPos)
    {
        return m_apStudy[(int)m_aeActiveKind[nPos]].m_apData[m_anActiveNo[nPos]][0];
    }

    public int Get_PosToActiveSkill(int nPos)
    {
        return Get_PosToActiveData(nPos).bySkill;
    }

    /// <summary>
    /// Converts a skill enum value to a zero-based number by subtracting SKILL_0; for example,
    /// SKILL_0 + 5 gives 5. No range check is done.
    /// </summary>
    public int Get_ActiveToNo(int eSkill)
    {
        eSkill -= (int)ESkill.SKILL_0;
        return eSkill;
    }

    /// <summary>
    /// Reloads all language text for m_pUser.m_nLanguage: string lists first, then the rebuilt
    /// study tables, then text written onto existing tables. The Load_* steps index into arrays
    /// loaded earlier, so the Set* loaders must already have run.
    /// </summary>
    public void Language_Change()
    {
        Load_StringList(m_pUser.m_nLanguage);

        SetStudyData();
        SetBuffInfoStringData();
        Load_GenString();
        SetTowerSkillData();
        Load_BuildString();
        Load_FormationString();
        Load_QuestString();
        Load_AICorpsString();
        Load_SkillString();
        Load_TreasureString();
        Load_ArmyString(); 
        Load_ShopString();
        Load_AtkCastleGradeString();
    }

    /// <summary>
    /// Three string tables loaded by Load_StringList for one language at a time.
    /// </summary>
    public string[] m_astrStringList;
    public string[] m_astrCenMsgList;
    public string[] m_astrMsgPopList;

    /// 언어에 맞는 문자열 리스트 파일 로드
    public void Load_StringList(int nLanguage)
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/StringList_{0}", nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_astrStringList = new string[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_astrStringList[i] = data.ReadInfoString_Check_Enter();
        }

        btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/CenMsg_{0}", nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_astrCenMsgList = new string[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_astrCenMsgList[i] = data.ReadInfoString_Check_Enter();
        }

        btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/MsgPop_{0}", nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_astrMsgPopList = new string[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_astrMsgPopList[i] = data.ReadInfoString_Check_Enter();
        }
    }

    public TBuffInfoString[] m_apBuffInfoString;
    /// <summary>
    /// Reads buff info records for the current user language. A missing file keeps the previous
    /// table.
    /// </summary>
    public void SetBuffInfoStringData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/BuffInfo_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_apBuffInfoString = new TBuffInfoString[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_apBuffInfoString[i] = new TBuffInfoString(data);
        }
    }

    public string[] m_astrTowerSkill;
    /// <summary>
    /// Reads tower skill strings for the current user language as a plain count-prefixed string
    /// list.
    /// </summary>
    public void SetTowerSkillData()
    {
        int i, n32Num;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TowerSkill_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            n32Num = data.ReadInt32();

            m_astrTowerSkill = new string[n32Num];

            for (i = 0; i < n32Num; ++i)
                m_astrTowerSkill[i] = data.ReadInfoString_Check_Enter();
        }
    }

    /// <summary>
    /// Writes a name and then an info string onto shop entries 0 to nC - 1. m_apShop must already
    /// hold at least nC entries.
    /// </summary>
    public void Load_ShopString()
    {
        int nC;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransShopData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apShop[i].strName = data.ReadInfoString_Check_Enter();
                m_apShop[i].strInfo = data.ReadInfoString_Check_Enter();
            }
        }
    }

    /// <summary>
    /// Writes only a name onto each of the first nC general entries.
    /// </summary>
    public void Load_GenString()
    {
        int nC;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransGenData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apGen[i].strName = data.ReadInfoString_Check_Enter();
            }
        }
    }

    /// <summary>
    /// Writes a name and an info string onto each grade entry. SetAtkCastleGradeData must have run
    /// first.
    /// </summary>
    public void Load_AtkCastleGradeString()
    {
        int nC;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransAtkCastleData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apAtkCastleGrade[i].strName = data.ReadInfoString_Check_Enter();
                m_apAtkCastleGrade[i].strInfo = data.ReadInfoString_Check_Enter();
            }
        }
    }

    public string[] m_astrAtkCastleGradeList;

    public void Load_FormationString()
    {
        int nC;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransFormationData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apFormation[i].strName = data.ReadInfoString_Check_Enter();
                // Rewrites the {0}, {1} and {2} placeholders as {0:N1}, {1:N1} and {2:N1}, so
                // later string.Format calls print one decimal with the culture's group separator;
                // for example, 3 prints as "3.0" and 1234.5 prints as "1,234.5" in en-US.
                m_apFormation[i].strInfo = data.ReadInfoString_Check_Enter().Replace("{0}", "{0:N1}").Replace("{1}", "{1:N1}").Replace("{2}", "{2:N1}");
            }
        }
    }

    public void Load_BuildString()
    {
        int nC;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransBuildData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apBuild[i].strName = data.ReadInfoString_Check_Enter();
                m_apBuild[i].strInfo = data.ReadInfoString_Check_Enter();
            }
        }
    }

    /// <summary>
    /// The daily quest file supplies two strings per entry. The quest file below supplies four
    /// strings per entry, in the order name, info, tip talk, end talk.
    /// </summary>
    public void Load_QuestString()
    {
        int nC;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransDayQuestData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apDayQuest[i].strName = data.ReadInfoString_Check_Enter();
                m_apDayQuest[i].strInfo = data.ReadInfoString_Check_Enter();
            }
        }

        btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransQuestData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apQuest[i].strName = data.ReadInfoString_Check_Enter();
                m_apQuest[i].strInfo = data.ReadInfoString_Check_Enter();
                m_apQuest[i].strTipSTalk = data.ReadInfoString_Check_Enter();
                m_apQuest[i].strETalk = data.ReadInfoString_Check_Enter();
            }
        }
    }

    /// <summary>
    /// Reads three text files in the order regular, event, Hwang. nC is read only to move past the
    /// header; the loops follow the array shapes, so the strings must appear in the same group and
    /// row order the Set* loaders produced. Null rows consume no strings.
    /// </summary>
    public void Load_AICorpsString()
    {
        int nC, i;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransAICorpsData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int j = 0; j < m_apAICorps.Length; ++j)
            {
                for (i = 0; m_apAICorps[j] != null && i < m_apAICorps[j].Length; ++i)
                {
                    m_apAICorps[j][i].strName = data.ReadInfoString_Check_Enter();
                    m_apAICorps[j][i].strInfo = data.ReadInfoString_Check_Enter();
                }
            }
        }

        btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransAIEventCorpsData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int j = 0; j < m_apEventAICorps.Length; ++j)
            {
                for (i = 0; m_apEventAICorps[j] != null && i < m_apEventAICorps[j].Length; ++i)
                {
                    m_apEventAICorps[j][i].strName = data.ReadInfoString_Check_Enter();
                    m_apEventAICorps[j][i].strInfo = data.ReadInfoString_Check_Enter();
                }
            }
        }

        btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransAIHwangCorpsData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int j = 0; j < m_apAIHwangCorps.Length; ++j)
            {
                for (i = 0; m_apAIHwangCorps[j] != null && i < m_apAIHwangCorps[j].Length; ++i)
                {
                    m_apAIHwangCorps[j][i].strName = data.ReadInfoString_Check_Enter();
                    m_apAIHwangCorps[j][i].strInfo = data.ReadInfoString_Check_Enter();
                }
            }
        }
    }

    /// <summary>
    /// Reads three strings per skill: name, info and talk.
    /// </summary>
    public void Load_SkillString()
    {
        int nC;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransSkillData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apSkill[i].strName = data.ReadInfoString_Check_Enter();
                m_apSkill[i].strInfo = data.ReadInfoString_Check_Enter();
                m_apSkill[i].strTalk = data.ReadInfoString_Check_Enter();
            }
        }
    }

    /// <summary>
    /// Writes only a name onto each of the first nC treasure entries.
    /// </summary>
    public void Load_TreasureString()
    {
        int nC;
        DataParser data;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().AppendFormat("dat/Trans/TransTreasureData_{0}", m_pUser.m_nLanguage).ToString(), ".bytes");
        if (btMsg != null)
        {
            data = new DataParser(btMsg);
            nC = data.ReadInt32();

            for (int i = 0; i < nC; ++i)
            {
                m_apTr[i].strName = data.ReadInfoString_Check_Enter();
            }
        }
    }

    /// <summary>
    /// Starts at ARMY_INFTY rather than 0 and reads "dat/Trans/{k}_TransArmyData_{language}" for
    /// each kind up to ARMY_TYPECNT - 1, writing one name per record.
    /// </summary>
    public void Load_ArmyString()
    {
        for (int k = (int)EArmyKind.ARMY_INFTY; k < (int)EArmyKind.ARMY_TYPECNT; ++k)
        {
            int i, cnt;
            byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder(string.Empty).AppendFormat("dat/Trans/{0}_TransArmyData_{1}", k, m_pUser.m_nLanguage).ToString(), ".bytes");
            if (btMsg != null)
            {
                DataParser data = new DataParser(btMsg);
                cnt = data.ReadInt32();

                for (i = 0; i < cnt; ++i)
                    m_apArmy[k][i].strName = data.ReadInfoString_Check_Enter();
            }
        }
    }

    public string[][] m_astrAgree;
    /// <summary>
    /// Each entry is a pair: [0] holds the text read by ReadNameString, and [1] holds the text read
    /// by ReadInfoString.
    /// </summary>
    public void SetAgreeData()
    {
        int i, cnt;
        byte[] btMsg = m_pUtil.GetData(new System.Text.StringBuilder().Append("dat/Trans/Agree_").Append(m_pUser.m_nLanguage).ToString(), ".bytes");

        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);

            cnt = data.ReadInt32();

            m_astrAgree = new string[cnt][];
            for (i = 0; i < cnt; ++i)
            {
                m_astrAgree[i] = new string[2];
                m_astrAgree[i][0] = data.ReadNameString();
                m_astrAgree[i][1] = data.ReadInfoString();
            }
        }
    }

    /// 랜덤한 Tip 데이터 리턴
    public string Get_TipString(int nLanguage)
    {
        byte[] btMsg = m_pUtil.GetData(
            new System.Text.StringBuilder().AppendFormat("dat/Trans/Tip_{0}", nLanguage).ToString(),
            ".bytes");

        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            int cnt = data.ReadInt32();
            // The tip file is reopened on every call. The method skips tipIndex entries and
            // returns the next one; for example, with 10 tips and tipIndex 3 it skips entries 0 to
            // 2 and returns entry 3. A missing file returns string.Empty.
            int tipIndex = m_pUtil.GetRandomM(0, cnt-1);
            for(int i = 0; i < tipIndex; ++i)
            {
                data.ReadInfoString();              // 앞에 있는 팁 데이터는 버린다.
            }

            return data.ReadInfoString_Check_Enter();
        }

        return string.Empty;
    }

    /// 상황에 맞는 PopUp 데이터 리턴
    public string Get_PopUpString(int nLanguage, EPopUpType eType)
    {
        byte[] btMsg = m_pUtil.GetData(
            new System.Text.StringBuilder().AppendFormat("dat/Trans/PopUp_{0}", nLanguage).ToString(),
            ".bytes");
        int cnt;

        if (btMsg != null)
        {
            DataParser data = new DataParser(btMsg);
            cnt = data.ReadInt32();

            // cnt only moves the read position past the header. The numeric value of eType selects
            // the entry; for example, a value of 3 skips three strings and returns the fourth.
            for (int i = 0; i < (int)eType; ++i)
                data.ReadInfoString();              // 앞에 있는 팁 데이터는 버린다.

            return data.ReadInfoString_Check_Enter();
        }

        return string.Empty;
    }
}
