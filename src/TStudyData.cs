/*
 * Loads one research tree. The constructor reads a record count and a group count from the
 * DataParser and builds a TStudyDataValue for each record. It then overwrites each record's name
 * and info with text from a translation file chosen by study kind and user language, read in the
 * same order. Records are sorted by group, then level, and split into a jagged array indexed by
 * group, so m_apData[g][k] is the k-th lowest level of group g. TStudyDataValue checks one level
 * against the user's levels, buildings and resources, and prices it in cash.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MiniJSON;
using System.Text;

public class TStudyData : MgrClass {
    public TStudyDataValue[][] m_apData;
    public EStudyKind m_eStudyKind;

    public TStudyData(EStudyKind eStudyKind, DataParser pData) {
        m_eStudyKind = eStudyKind;
        List<TStudyDataValue> listTemp = new List<TStudyDataValue>();
        // The translation file path is built from the study kind number and the user's language;
        // its first 32-bit value is read and skipped.
        byte[] data = m_pUtil.GetData(new StringBuilder().AppendFormat("dat/Trans/TransStudyData_{0}_{1}", (int)eStudyKind, m_pUser.m_nLanguage).ToString(), ".bytes");
        DataParser pStudyName = new DataParser(data);
        pStudyName.ReadInt32();
        int nCnt = 0, nPos = 0;
        int nValue = pData.ReadInt32();
        int nMax = pData.ReadInt32();
        // One name and one info string are taken from the translation file per record, so that
        // file must list entries in the same order as pData.
        for (int i = 0; i < nValue; ++i) {
            TStudyDataValue pDataValue = new TStudyDataValue(eStudyKind, pData);
            pDataValue.strName = pStudyName.ReadInfoString_Check_Enter();
            pDataValue.strInfo = pStudyName.ReadInfoString_Check_Enter();
            listTemp.Add(pDataValue);
        }
        listTemp.Sort(CompareTo);
        // A group with no records keeps a null slot, and records whose byTwins is negative or not
        // below nMax are left out.
        m_apData = new TStudyDataValue[nMax][];
        for (int twins = 0; twins < nMax; twins++) {
            nCnt = 0;
            for (int i = 0; i < nValue; ++i) {
                if (listTemp[i].byTwins == twins) {
                    nCnt++;
                }
            }
            if (nCnt < 1) continue;
            m_apData[twins] = new TStudyDataValue[nCnt];
            nPos = 0;
            for (int value = 0; value < nValue; value++) {
                if (listTemp[value].byTwins == twins) {
                    m_apData[twins][nPos] = listTemp[value];
                    nPos++;
                }
            }
        }
        listTemp.Clear();
    }

    /// <summary>
    /// Orders by byTwins first, then byLV, e.g. (1,3), (0,2), (0,1) sorts to (0,1), (0,2), (1,3).
    /// </summary>
    int CompareTo(TStudyDataValue pBefor, TStudyDataValue pNext) {
        if (pBefor.byTwins != pNext.byTwins)
            return pBefor.byTwins.CompareTo(pNext.byTwins);
        return pBefor.byLV.CompareTo(pNext.byLV);
    }
}

/// <summary>
/// One level of one research group, read in fixed order, including four prerequisite group and
/// level pairs and four resource prices.
/// </summary>
public class TStudyDataValue : MgrClass {
    public string strName;
    public string strInfo;
    public sbyte byTwins;//쌍번호
    public sbyte byLV;//레벨
    public short shIconNo;//UI 아이템 번호 ImgTreatureItem, ImgUserItem_l, ImgUserItem_m생성할때 인덱스
    public sbyte bySkill;
    public sbyte byValueFlag;
    public int nValue;
    public sbyte byBuildIdx;//선행 빌딩인덱스
    public sbyte byBuildLV;//선행 빌딩 레벨
    public short[] ashPrecedeStudy;
    public sbyte[] abyPrecedeStudyLV;
    public long[] alPrice;
    public int nCash;
    public int nTime;
    public int nPower;
    public EStudyKind m_eStudyKind;

    public TStudyDataValue(EStudyKind eStudyKind, DataParser pData) {
        m_eStudyKind = eStudyKind;
        byTwins = pData.ReadInt8();
        byLV = pData.ReadInt8();
        strName = pData.ReadNameString();
        strInfo = pData.ReadInfoString();
        shIconNo = pData.ReadInt16();
        byBuildIdx = pData.ReadInt8();
        byBuildLV = pData.ReadInt8();
        ashPrecedeStudy = new short[4];
        abyPrecedeStudyLV = new sbyte[4];
        for (int i = 0; i < 4; ++i) {
            ashPrecedeStudy[i] = pData.ReadInt16();
            abyPrecedeStudyLV[i] = pData.ReadInt8();
        }
        bySkill = pData.ReadInt8();
        byValueFlag = pData.ReadInt8();
        nValue = pData.ReadInt32();
        alPrice = new long[4];
        for (int i = 0; i < 4; ++i) {
            alPrice[i] = pData.ReadInt64();
        }
        nCash = pData.ReadInt32();
        nTime = pData.ReadInt32();
        nPower = pData.ReadInt32();
    }

    /// <summary>
    /// Returns true when the next level can be researched: it must not already be reached, the
    /// building level must be met, one prerequisite must be met when it has any, and the first four
    /// resources must be held.
    /// </summary>
    public bool IS_PICKUP() {
        #region 레벨체크
        // byTwins indexes the user's level array for this kind, so a level already at or above
        // byLV is done.
        if (m_pUser.m_abyUserStudyLv[(int)m_eStudyKind][byTwins] >= byLV)
            return false;
        #endregion
        #region 빌딩 체크
        if (m_pUser.Get_PossessBuildLV(byBuildIdx) < byBuildLV)
            return false;
        #endregion
        #region 선행연구 체크
        bool bFlag = false;
        bool bHasPrecede = false;
        for (int i = 0; i < 4; ++i) {
            // Slots with a level below 1 are empty. ashPrecedeStudy holds group numbers that index
            // the same per-kind level array.
            if (abyPrecedeStudyLV[i] < 1) continue;
            bHasPrecede = true;
            if (m_pUser.m_abyUserStudyLv[(int)m_eStudyKind][ashPrecedeStudy[i]] >= abyPrecedeStudyLV[i]) {
                bFlag = true;
                break;
            }
        }
        if (bHasPrecede && bFlag == false) return false;
        #endregion
        #region 자원 체크
        // Price slot i is compared with m_alRes[i], the same index Get_Cash casts to EResItem.
        for (int i = 0; i < 4; ++i) {
            if (m_pUser.m_alRes[i] < alPrice[i])
                return false;
        }
        #endregion
        return true;
    }

    /// <summary>
    /// Flags 0 and 1 show nValue in tenths inside a unit format, e.g. 125 becomes 12.5; other flags
    /// show the whole number.
    /// </summary>
    public string Get_ValueString() {
        if (byValueFlag < 2)
            return new StringBuilder().AppendFormat(m_pStr.Get_Unit(4), m_pUtil.CommaValue((decimal)nValue * 0.1M, 1)).ToString();
        return new StringBuilder().Append(m_pUtil.CommaValue((long)nValue)).ToString();
    }

    /// <summary>
    /// Cash cost is the cash value of the study time plus the cash value of each positive resource
    /// price, all converted by m_pMula.
    /// </summary>
    public int Get_Cash() {
        int nCash;
        nCash = m_pMula.Get_TimeToCash(m_pMula.Get_StudyTime(this));

        for (int i = 0; i < 4; ++i) {
            if (alPrice[i] > 0) {
                nCash += m_pMula.Get_ResToCash((EResItem)i, alPrice[i]);
            }
        }
        return nCash;
    }
}
