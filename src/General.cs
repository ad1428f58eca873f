/// <summary>
/// Orders lists of generals and models one general's state. GenListSort.ListSort stores the sort
/// mode and direction in static fields that CompareTo then reads, so every comparison in one Sort
/// call shares them. General is filled by DataLoad from the server stream and derives stats, power,
/// skills and level caps from the m_pMula formulas, the m_pTool tables and the equipped treasure
/// found through m_pUser. Its request methods store the caller's callback in a field and push a
/// command through m_pNet; on failure they resync with Sync_GenInfo before the callback runs.
/// Add_Exp changes level and experience, while Check_OverExp and VirtualLvUp only simulate that
/// change.
/// </summary>
public class GenListSort
{
  /// <summary>
  /// Zero sorts the primary key descending; any other value flips it to ascending through the sign
  /// factor in CompareTo.
  /// </summary>
  static int m_nOrder;
  static ESortMode m_eSort;

  // CompareTo
  static int CompareTo( General pBefore, General pNext )
  {
    // With m_nOrder 0 the factor is 1, and pNext.CompareTo(pBefore) puts larger keys first: for
    // levels 5 and 3, 3.CompareTo(5) is -1, so level 5 sorts ahead. Only terms multiplied by
    // nOrder follow the direction; the name and index tie-breaks stay ascending.
    int nOrder = m_nOrder == 0 ? 1 : -1;

    TGeneralData pBeforeGen = pBefore.m_pTGen;
    TGeneralData pNextGen = pNext.m_pTGen;

    switch( m_eSort )
    {
      case ESortMode.GRADE:
        // Grade is the primary key here; equal grades fall back to ascending name, then ascending
        // table index, then experience and level in the chosen direction.
        if( pNextGen.eGrade != pBeforeGen.eGrade ) return pNextGen.eGrade.CompareTo( pBeforeGen.eGrade ) * nOrder;
        if( pNextGen.strName != pBeforeGen.strName ) return pBeforeGen.strName.CompareTo( pNextGen.strName );
        if( pNext.m_nIdx != pBefore.m_nIdx ) return pBefore.m_nIdx.CompareTo( pNext.m_nIdx );
        if(pNext.m_nExp != pBefore.m_nExp) return pNext.m_nExp.CompareTo(pBefore.m_nExp) * nOrder;
        return pNext.m_nLV.CompareTo( pBefore.m_nLV ) * nOrder;

      case ESortMode.LEVEL:
        if(pNext.m_nLV != pBefore.m_nLV) return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;
        if(pNextGen.strName != pBeforeGen.strName) return pBeforeGen.strName.CompareTo(pNextGen.strName);
        if(pNext.m_nExp != pBefore.m_nExp) return pNext.m_nExp.CompareTo(pBefore.m_nExp) * nOrder;
        // This grade term is not multiplied by nOrder, so among equal level, name and experience
        // the higher grade always comes first.
        if( pNextGen.eGrade != pBeforeGen.eGrade ) return pNextGen.eGrade.CompareTo(pBeforeGen.eGrade);

        return pBefore.m_nIdx.CompareTo( pNext.m_nIdx );

      case ESortMode.STRENGTH:
        // Get_Stat includes beads and the equipped treasure, and it is recomputed on every
        // comparison; LEADERSHIP and INTELLECT repeat this pattern with stats 1 and 2.
        int nNext = pNext.Get_Stat( 0 );
        int nBefore = pBefore.Get_Stat( 0 );
        if (nNext != nBefore) return nNext.CompareTo(nBefore) * nOrder;
        if(pNextGen.strName != pBeforeGen.strName) return pBeforeGen.strName.CompareTo(pNextGen.strName);
        // In the stat, CP, weight and speed modes, the grade tie-break ignores nOrder and puts
        // higher grades first.
        if (pNextGen.eGrade != pBeforeGen.eGrade) return pNextGen.eGrade.CompareTo(pBeforeGen.eGrade);
        if(pBefore.m_nIdx != pNext.m_nIdx) return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);

        if (pNext.m_nExp != pBefore.m_nExp) return pNext.m_nExp.CompareTo(pBefore.m_nExp) * nOrder;
        return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;

      case ESortMode.LEADERSHIP:
        nNext = pNext.Get_Stat( 1 );
        nBefore = pBefore.Get_Stat( 1 );
        if (nNext != nBefore) return nNext.CompareTo(nBefore) * nOrder;
        if(pNextGen.strName != pBeforeGen.strName) return pBeforeGen.strName.CompareTo(pNextGen.strName);
        if (pNextGen.eGrade != pBeforeGen.eGrade) return pNextGen.eGrade.CompareTo(pBeforeGen.eGrade);
        if(pBefore.m_nIdx != pNext.m_nIdx) return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);

        if (pNext.m_nExp != pBefore.m_nExp) return pNext.m_nExp.CompareTo(pBefore.m_nExp) * nOrder;
        return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;

      case ESortMode.INTELLECT:
        nNext = pNext.Get_Stat( 2 );
        nBefore = pBefore.Get_Stat( 2 );
        if (nNext != nBefore) return nNext.CompareTo(nBefore) * nOrder;
        if(pNextGen.strName != pBeforeGen.strName) return pBeforeGen.strName.CompareTo(pNextGen.strName);
        if (pNextGen.eGrade != pBeforeGen.eGrade) return pNextGen.eGrade.CompareTo(pBeforeGen.eGrade);
        if(pBefore.m_nIdx != pNext.m_nIdx) return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);

        if (pNext.m_nExp != pBefore.m_nExp) return pNext.m_nExp.CompareTo(pBefore.m_nExp) * nOrder;
        return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;

      case ESortMode.CP:
        if( pNextGen.shCP != pBeforeGen.shCP ) return pNextGen.shCP.CompareTo( pBeforeGen.shCP ) * nOrder;
        if(pNextGen.strName != pBeforeGen.strName) return pBeforeGen.strName.CompareTo(pNextGen.strName);
        if(pNextGen.eGrade != pBeforeGen.eGrade) return pNextGen.eGrade.CompareTo(pBeforeGen.eGrade);
        if(pBefore.m_nIdx != pNext.m_nIdx) return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);

        if (pNext.m_nExp != pBefore.m_nExp) return pNext.m_nExp.CompareTo(pBefore.m_nExp) * nOrder;
        return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;

      case ESortMode.WEIGHT:
        if(pNextGen.shWeight != pBeforeGen.shWeight) return pNextGen.shWeight.CompareTo(pBeforeGen.shWeight) * nOrder;
        if(pNextGen.strName != pBeforeGen.strName) return pBeforeGen.strName.CompareTo(pNextGen.strName);
        if(pNextGen.eGrade != pBeforeGen.eGrade) return pNextGen.eGrade.CompareTo(pBeforeGen.eGrade);
        if(pBefore.m_nIdx != pNext.m_nIdx) return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);

        if (pNext.m_nExp != pBefore.m_nExp) return pNext.m_nExp.CompareTo(pBefore.m_nExp) * nOrder;
        return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;

      case ESortMode.MOVE_SPEED:
        if(pNextGen.shSpeed != pBeforeGen.shSpeed) return pNextGen.shSpeed.CompareTo(pBeforeGen.shSpeed) * nOrder;
        if(pNextGen.strName != pBeforeGen.strName) return pBeforeGen.strName.CompareTo(pNextGen.strName);
        if(pNextGen.eGrade != pBeforeGen.eGrade) return pNextGen.eGrade.CompareTo(pBeforeGen.eGrade);
        if(pBefore.m_nIdx != pNext.m_nIdx) return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);

        if (pNext.m_nExp != pBefore.m_nExp) return pNext.m_nExp.CompareTo(pBefore.m_nExp) * nOrder;
        return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;
    }

    // A mode without a case makes every pair compare equal; List.Sort is not stable, so the
    // existing order is not guaranteed to be kept.
    return 0;
  }

  // ListSort
  public static void ListSort( System.Collections.Generic.List<General> pList, ESortMode eSort, int nOrder )
  {
    // Both statics must be set before Sort runs, because CompareTo has no other way to receive the
    // mode and direction.
    m_eSort = eSort;
    m_nOrder = nOrder;
    pList.Sort( CompareTo ); 
  }

}

/// <summary>
/// One general owned by the user, identified by m_lUID; m_nIdx selects its row in the m_pTool
/// general table, and that row's skill index selects its skill.
/// </summary>
public class General : MgrClass
{
  public long m_lUID;
  /// <summary>
  /// UID of the equipped treasure, resolved with m_pUser.Search_Tr; when no treasure matches, the
  /// stat and skill lookups treat the general as having none.
  /// </summary>
  public long m_lTrUID;
  public int m_nIdx;
  public int m_nLV = 1;
  public int m_nExp = 1;
  /// <summary>
  /// Bead bonuses stored as three rows of five, one row per stat index 0 to 2; Get_Stat adds all
  /// five values of a row.
  /// </summary>
  public sbyte[][] m_abyBead;
  /// <summary>
  /// Limit-up count, read from the stream as an 8-bit value; it is passed to GetMaxLV and
  /// Get_YellowCnt, and adds 50 per step in Get_Power_CorpsView.
  /// </summary>
  public int m_byUpCnt;
  public EGenState m_eState;
  public EMarketState m_eMarketState;
  public Sync_Time m_pMarketETime;
  public int m_nPrice;

  /// <summary>
  /// Callbacks are read from these fields when the reply arrives, so a second call of the same
  /// method before that reply redirects the first reply to the newer callback.
  /// </summary>
  NetDelegate pSync_GenInfoCB;
  NetDelegate pSet_BeadCB;
  NetDelegate pSet_TrCB;
  NetDelegate pSet_Limit_UpCB;
  NetDelegate pSet_ExpCB;

  internal UnityEngine.Transform tfStarList;


  /// <summary>
  /// Experience needed to leave the current level; it is recomputed on every read from the current
  /// grade and m_nLV, which Add_Exp relies on as it raises the level.
  /// </summary>
  public int m_nMaxExp { get { return m_pMula.Get_GenMaxExp(m_pTGen.eGrade, m_nLV); } }
  public TGeneralData m_pTGen { get { return m_pTool.m_apGen[m_nIdx]; } }
  public TSkillData m_pTSkill { get { return m_pTool.m_apSkill[m_pTGen.shSkill]; } }

  // 생성자
  public General()
  {
    m_eState = EGenState.IDLE;
    m_pMarketETime = new Sync_Time(false);

    m_abyBead = new sbyte[3][];

    // Allocates three rows of five so that DataLoad, CopyTo and Set_AddStat can index
    // [stat][position] without null checks.
    for (int i = m_abyBead.Length - 1; i > -1; i--)
    {
      m_abyBead[i] = new sbyte[5];
    }
  }

  // CopyTo
  public void CopyTo( General pGen )
  {
    // Copies identity, level, limit-up count and beads from pGen into this instance; m_nExp,
    // m_eState and the market fields keep their current values.
    m_lUID = pGen.m_lUID;
    m_lTrUID = pGen.m_lTrUID;
    m_nIdx = pGen.m_nIdx;
    m_nLV = pGen.m_nLV;
    m_byUpCnt = pGen.m_byUpCnt;

    for (int i = m_abyBead.Length - 1; i > -1; i--)
    {
      for (int j = 4; j > -1; j--)
      {
        m_abyBead[i][j] = pGen.m_abyBead[i][j];
      }
    }
  }
  // Load_Data
  public void DataLoad( DataParser pData )
  {
    // Field order and widths must match the server stream: two 64-bit UIDs, 32-bit experience,
    // 16-bit level and index, an 8-bit limit-up count, fifteen 8-bit beads row by row, then an
    // 8-bit state.
    m_lUID = pData.ReadInt64();
    m_lTrUID = pData.ReadInt64();
    m_nExp = pData.ReadInt32();
    m_nLV = pData.ReadInt16();
    m_nIdx = pData.ReadInt16();
    m_byUpCnt = pData.ReadInt8();

    for (int i = 0; i < 5; i++)
    {
      m_abyBead[0][i] = pData.ReadInt8();
    }
    for (int i = 0; i < 5; i++)
    {
      m_abyBead[1][i] = pData.ReadInt8();
    }
    for (int i = 0; i < 5; i++)
    {
      m_abyBead[2][i] = pData.ReadInt8();
    }

    m_eState = (EGenState) pData.ReadInt8();
  }

  // Get_Stat
  public int Get_Stat(int eStat)
  {
    // eStat must be 0, 1 or 2 because it indexes the three bead rows; the result is the formula
    // base at the current level, plus all five beads, plus the treasure bonus.
    int nValue = m_pMula.Get_GenStat (eStat, m_nIdx, m_nLV);

    for (int i = m_abyBead[eStat].Length - 1; i > -1; i--)
    {
      nValue += m_abyBead[eStat][i];
    }

    return nValue + Get_AddStat(eStat);
  }

  // Get_AddStat
  public int Get_AddStat( int eStat )
  {
    int nValue = 0;

    // Returns 0 when m_lTrUID matches no treasure.
    Treasure pTr = m_pUser.Search_Tr( m_lTrUID );
    if( pTr != null ) nValue += pTr.Get_Stat( eStat, 0 );
    return nValue;
  }

  // Get_TotStat
  public int Get_TotStat()
  {
    return Get_Stat( 0 ) + Get_Stat( 1 ) + Get_Stat( 2 );
  }

  // Get_Power
  public int Get_Power()
  {
    // Takes the grade enum value, adds one and multiplies by 20, so grade value 0 gives 20 and
    // value 2 gives 60.
    return ((int) m_pTGen.eGrade + 1) * 20;
  }

  // Get_Power_CorpsView
  public int Get_Power_CorpsView(int nTroopPower)
  {
    int nPower = ((int) m_pTGen.eGrade + 1) * 20;
    // The multiplier is counted in thousandths with integer math. For example, troop power 500,
    // total stat 300, grade value 1 and limit-up count 2 give 1000 + 200 + 40 + 100 = 1340, then
    // 500 * 1340 / 1000 = 670.
    return nTroopPower * (1000 + Get_TotStat() * 2 / 3 + nPower + m_byUpCnt * 50) / 1000;
  }

  // Check_Skill
  public TSkillData Check_Skill( int eKind, out int nOutValue )
  {
    // Compares the general's own skill with the equipped treasure's skill; each counts only when
    // its byKind equals eKind, and each is valued at its owner's level.
    Treasure pTr = m_pUser.Search_Tr( m_lTrUID );
    TSkillData pTSkill = pTr != null && pTr.m_pTSkill != null ? pTr.m_pTSkill : null;
    int nValue0 = 0;
    int nValue1 = 0;

    nOutValue = 0;
    if( m_pTSkill != null )
    {
      if( m_pTSkill.byKind == eKind ) nValue0 = m_pMula.Get_Skill_Value( m_nLV, m_pTSkill );
    }

    if( pTSkill != null )
    {
      if( pTSkill.byKind == eKind ) nValue1 = m_pMula.Get_Skill_Value( pTr.m_nLV, pTSkill );
    }

    // When neither skill matches, or both are valued 0, nOutValue stays 0 and null is returned.
    if( nValue0 == 0 && nValue1 == 0 ) return null;
    nOutValue = nValue0 > nValue1 ? nValue0 : nValue1;
    // Ties go to the treasure skill: an own value of 10 and a treasure value of 10 return the
    // treasure's TSkillData with nOutValue 10.
    return nValue0 > nValue1 ? m_pTSkill : pTSkill;
  }

  // Get_SkillInfo
  public string Get_SkillInfo( int nPos )
  {
    // Position 1 describes the treasure skill at the treasure's level; any other position
    // describes the general's own skill.
    if( nPos == 1 )
    {
      Treasure pTr = m_pUser.Search_Tr( m_lTrUID );
      if( pTr != null && pTr.m_pTSkill != null ) return pTr.m_pTSkill.Get_Info( pTr.m_nLV );
      else return string.Empty;
    }

    // A table skill index below 1 means the general has no own skill, so an empty string is
    // returned before m_pTSkill is read.
    if( m_pTGen.shSkill < 1 ) return string.Empty;
    return m_pTSkill.Get_Info( m_nLV );
  }

  // Get_SkillName
  public string Get_SkillName(int nPos = 0)
  {
    if (nPos == 1)
    {
      Treasure pTr = m_pUser.Search_Tr(m_lTrUID);
      // Message 136 from m_pStr is the fallback text when there is no treasure or no own skill.
      if (pTr == null) return m_pStr.Get_InterMsg(136);
      else return pTr.Get_SkillName();
    }

    if (m_pTSkill == null) return m_pStr.Get_InterMsg(136);
    return m_pTSkill.strName;
  }

  // IS_Max
  public bool IS_Max()
  {
    // The cap depends on m_byUpCnt through GetMaxLV, so equality is checked against the current
    // count.
    if (m_nLV == GetMaxLV())
      return true;

    return false;
  }

  // IS_OverLimt
  public bool IS_OverLimt()
  {
    if (!IS_Max())
    {
      return false;
    }

    // Being at the cap is not enough on its own: the count must also differ from the grade value,
    // which Get_GenMaxOverLimit also returns.
    if( m_byUpCnt == (int)m_pTGen.eGrade )
      return false;

    return true;
  }

  // GetMaxLV
  public int GetMaxLV()
  {
    return m_pMula.Get_GenMaxLV( m_nIdx, m_byUpCnt );
  }

  // Get_YellowCnt
  public int Get_YellowCnt()
  {
    return m_pMula.Get_GenYellowCnt( m_nIdx, m_nLV, m_byUpCnt );
  }

  // Get_GenMaxAddStet
  public int Get_GenMaxAddStet()
  {
    return  (int)m_pTGen.eGrade + 1;
  }

  // Get_GenMaxOverLimit
  public int Get_GenMaxOverLimit()
  {
    return (int)m_pTGen.eGrade;
  }

  // Check_NomalAddStat
  bool Check_NomalAddStat( EGeneralStat eStat, int nPosition )
  {
    int i, j;
    // Scans the first Get_YellowCnt positions of all three rows and returns true at the first zero
    // bead; a count above 5 would index past the row length and throw.
    int nYellowCnt = Get_GenNowMaxAddStet();

    for (i = 0; i < 3; i++)
    {
      for (j = 0; j < nYellowCnt; j++)
      {
        if (m_abyBead[i][j] == 0)
        {
          return true;
        }
      }

    }
    return false;
  }

  // Get_NowMaxAddStet
  public int Get_GenNowMaxAddStet()
  {
    return Get_YellowCnt();
  }

  // Set_AddStat
  public void Set_AddStat(int eStat, int nPosition, sbyte byValue)
  {
    // Changes only the local bead grid, while Set_Bead goes through the server; eStat must be 0 to
    // 2 and nPosition 0 to 4.
    m_abyBead[ eStat][ nPosition] = byValue;
  }

  // Add_Exp
  public void Add_Exp( int nExp )
  {
    // At the cap the whole gain is dropped and m_nExp is left unchanged.
    if (m_nLV == GetMaxLV())
      return;

    m_nExp += nExp;
    // Each pass subtracts the current level's requirement and raises the level by one. With
    // requirements of 100 at level 1 and 150 at level 2, starting from 50 experience and adding
    // 220 ends at level 3 with 20 left over. Reaching the cap sets the remainder to zero.
    while (m_nExp >= m_nMaxExp)
    {
      m_nExp -= m_nMaxExp;
      ++m_nLV;
      if (m_nLV == GetMaxLV())
      {
        m_nExp = 0;
        break;
      }
    }
  }

  // Check_OverExp
  public bool Check_OverExp( int nExp )
  {
    // Simulates Add_Exp without changing any field; returns true when the general is already
    // capped or when nExp would carry it to the cap.
    if (m_nLV == GetMaxLV())
    {
      return true;
    }
    int nValue = m_nExp + nExp;
    int nMaxExp = m_nMaxExp;
    int nLv = m_nLV;

    while (nValue >= nMaxExp)
    {
      nValue -= nMaxExp;
      nLv += 1;

      nMaxExp = m_pMula.Get_GenMaxExp(m_pTGen.eGrade, nLv);
      if (nLv == GetMaxLV())
      {
        // For example, level 9 under a cap of 10, with 80 of 100 experience and nExp 30, reaches
        // level 10 and returns true; if the loop reaches the cap while nExp is zero or less, it
        // breaks and returns false.
        if (nExp > 0) return true;
        break;
      }
    }

    return false;
  }

  // VirtualLvUp
  public void VirtualLvUp( System.Collections.Generic.List<General> pList, int[] anOut )
  {
    // anOut needs at least 11 slots: predicted level, experience within that level, that level's
    // requirement, total gained experience, the three stats, and four resource prices.
    UtilClass.Initialize( anOut );

    int nTotalExp = 0;
    int[] anResPrice = new int[4] { 0, 0, 0, 0 };

    for (int i = pList.Count - 1; i > -1; i--)
    {
      nTotalExp += m_pMula.Get_AddGenExp( this, pList[i] );
      // pList is walked from its last element, and prices are charged on the running total. If
      // that walk adds 50 and then 100 experience, each of the four resource kinds gets the price
      // for 50 plus the price for 150.
      for( int j = 0; j < 4; j++ ) anResPrice[ j] += m_pMula.Get_AddGenExpPrice( (EResItem)j, nTotalExp );
    }
    
    anOut[ 0] = m_nLV;
    anOut[ 1] = m_nExp + nTotalExp;
    anOut[ 2] = m_nMaxExp;
    anOut[ 3] = nTotalExp;

    // Levels up the same way as Add_Exp, but on the copies in anOut and bounded by GetMaxLV, so an
    // already capped general skips the loop.
    while (anOut[ 0] < GetMaxLV() && anOut[ 1] >= anOut[ 2])
    {
      anOut[ 1] -= anOut[ 2];
      anOut[ 0]++;

      anOut[ 2] = m_pMula.Get_GenMaxExp(m_pTGen.eGrade, anOut[ 0]);

      if (anOut[ 0] == GetMaxLV())
      {
        anOut[ 1] = 0;
        break;
      }
    }

    // Caps the reported experience at the requirement; this matters when the general was already
    // capped and the gained experience would exceed it.
    if (anOut[ 1] >= anOut[ 2])
      anOut[ 1] = anOut[ 2];

    for (int i = 0; i < 3; i++)
    {
      // Stats stay at the current level; Inter_Gen_LvUp.Set_UI shows the level-up gain as (+n).
      int nValue = m_pMula.Get_GenStat(i, m_nIdx, m_nLV);
      // Together with the bead loop, this equals Get_Stat(i) at the current level.
      nValue += Get_AddStat(i);

      for (int j = m_abyBead[i].Length - 1; j > -1; j--)
      {
        nValue += m_abyBead[i][j];
      }

      anOut[ 4 + i] = nValue;
    }

    for (int i = 0; i < 4; i++)
    {
      // Prices go to slots 7 to 10 in EResItem order 0 to 3.
      anOut[ 7 + i] = anResPrice[ i];
    }
  }

  // Sync_GenInfo
  public void Sync_GenInfo(NetDelegate pCB)
  {
    pSync_GenInfoCB = pCB;

    System.Object[] aobjSendData = new System.Object[1];
    aobjSendData[0] = m_lUID;

    m_pNet.PushCmd( EProtocol.REQ_GEN_INFO_FROM_UID, true, aobjSendData,
      delegate(NetData data, ushort ushOutCode)
      {
        // The reply is parsed with DataLoad only on success, but the stored callback receives the
        // result code either way.
        if (ushOutCode == (ushort)ERROR_CODE.NONE)
        {
          DataLoad(data.m_pData);
        }

        pSync_GenInfoCB(ushOutCode);
      }
    );
  }

  // Set_Bead
  public void Set_Bead(int nStat, int nPos, int nItem, NetDelegate pCB)
  {
    pSet_BeadCB = pCB;

    System.Object[] aobjSendData = new System.Object[4];
    aobjSendData[0] = m_lUID;
    aobjSendData[1] = nStat;
    aobjSendData[2] = nPos;
    aobjSendData[3] = nItem;

    m_pNet.PushCmd( EProtocol.REQ_GEN_BEAD, true, aobjSendData,
      delegate(NetData data, ushort ushOutCode)
      {
        if (ushOutCode == (ushort)ERROR_CODE.NONE)
        {
          // Sync_BagItemCnt must read its part of the reply first, because the new bead value
          // follows it in the same stream.
          m_pUser.Sync_BagItemCnt(data.m_pData);
          m_abyBead[nStat][nPos] = data.m_pData.ReadInt8();
          m_pSnd.PlayEffSound( EFF_SND.BEAD_GRADE );

          pSet_BeadCB(ushOutCode);
        }
        else
        {
          System.Object[] aobjMsgData = new System.Object[1];
          aobjMsgData[0] = nItem;

          m_pMsg.Set_Msg(EMsgPopup.Msg_BuyBead, 0, aobjMsgData,
            delegate(EMsgBtn eBtn, System.Object objMsg)
            {
              Msg_BuyBead pMsg = ((UnityEngine.GameObject)objMsg).GetComponent<Msg_BuyBead>();
            }
          );
          // After the buy-bead popup for nItem, the general is reloaded and pSet_BeadCB receives
          // the reload's result code rather than the bead failure code.
          Sync_GenInfo(pSet_BeadCB);
        }
      }
    );
  }

  // Set_Tr
  public void Set_Tr(long lTrUID, NetDelegate pCB)
  {
    pSet_TrCB = pCB;

    System.Object[] aobjSendData = new System.Object[4];
    aobjSendData[0] = m_lUID;
    aobjSendData[1] = lTrUID;

    m_pNet.PushCmd( EProtocol.REQ_GEN_EQUIP, true, aobjSendData,
      delegate(NetData data, ushort ushOutCode)
      {
        if (ushOutCode == (ushort)ERROR_CODE.NONE)
        {
          // The new treasure UID is stored only after the server accepts it, and user-wide skill
          // values are recalculated before the callback runs.
          m_lTrUID = lTrUID;
          m_pUser.Calc_BuildSkillValue();
          pSet_TrCB(ushOutCode);
        }
        else
        {
          m_pNet.Start_ErrorMsg_Base(null);
          // Resyncing reloads the server's record of the general and passes the resync's code to
          // the callback; Set_Limit_Up and Set_Exp recover the same way.
          Sync_GenInfo(pSet_TrCB);
        }
      }
    );
  }

  // Set_Limit_Up
  public void Set_Limit_Up(long lUseGenUID, NetDelegate pCB)
  {
    pSet_Limit_UpCB = pCB;

    System.Object[] aobjSendData = new System.Object[4];
    aobjSendData[0] = m_lUID;
    aobjSendData[1] = lUseGenUID;

    m_pNet.PushCmd( EProtocol.REQ_GEN_LIMIT_UP, true, aobjSendData,
      delegate(NetData data, ushort ushOutCode)
      {
        if (ushOutCode == (ushort)ERROR_CODE.NONE)
        {
          // The server returns the new limit-up count, and the general whose UID was sent is
          // removed from the user's list.
          m_byUpCnt = data.m_pData.ReadInt8();
          m_pUser.Remove_Gen( lUseGenUID);
          pSet_Limit_UpCB(ushOutCode);
        }
        else
        {
          m_pNet.Start_ErrorMsg_Base(null);
          Sync_GenInfo(pSet_Limit_UpCB);
        }
      }
    );
  }

  // Set_Exp
  public void Set_Exp( System.Collections.Generic.List<General> aUseGen, NetDelegate pCB)
  {
    pSet_ExpCB = pCB;

    System.Object[] aobjSendData = new System.Object[2];
    aobjSendData[0] = m_lUID;
    aobjSendData[1] = aUseGen;

    m_pNet.PushCmd( EProtocol.REQ_GEN_EXP_UP, true, aobjSendData,
      delegate(NetData data, ushort ushOutCode)
      {
        if (ushOutCode == (ushort)ERROR_CODE.NONE)
        {
          // The reply carries the full general record, so DataLoad replaces level, experience and
          // beads instead of Add_Exp applying the change locally.
          DataLoad(data.m_pData);

          pSet_ExpCB(ushOutCode);

          // Both quest trackers advance by 1 for each successful request, after the caller's
          // callback has run.
          m_pUser.m_pQuest.Check_Quest(EQuestKind.GEN_EXP, 0, 0, 1);
          m_pUser.m_pDayQuest.Check_Quest(EQuestKind.GEN_EXP, 0, 0, 1);

        }
        else
        {
          m_pNet.Start_ErrorMsg_Base(null);
          Sync_GenInfo(pSet_ExpCB);
        }
      }
    );
  }

  // Set_StarUI
  public void Set_StarUI( UnityEngine.Transform tfStarList, bool bGray = true)
  {
    // The parameter hides the tfStarList field; the table data draws the stars using
    // Get_YellowCnt.
    m_pTGen.Set_StarUI(tfStarList, Get_YellowCnt(), bGray);
  }
}
