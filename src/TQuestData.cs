/*
 * Holds one quest record read field by field from a DataParser in a fixed order: name and info
 * text, quest index, tab, tip number, kind, two kind-specific values, a maximum count, experience
 * and rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MiniJSON;

public class TQuestData : MgrClass {
    public string strName;
    public string strInfo;
    public string strTipSTalk;
    public string strETalk;
    public short shQIdx;//퀘스트 인덱스
    public sbyte byTabNo;//퀘스트 Type, Table
    public short shTipNo;
    public EQuestKind eKind;//퀘스트 종류
    public short[] ashValue = new short[2];//종류에 따른 인덱스, 등급
    public long lMaxCnt;//못깨면 완료처리
    public int nExp;
    public List<QuestReward> apReward = new List<QuestReward>();

    public TQuestData(DataParser pData) {
        strName = pData.ReadNameString();
        strInfo = pData.ReadInfoString();
        shQIdx = pData.ReadInt16();
        byTabNo = pData.ReadInt8();
        shTipNo = pData.ReadInt16();
        eKind = (EQuestKind)pData.ReadInt8();
        for (int i = 0; i < 2; ++i) {
            ashValue[i] = pData.ReadInt16();
        }
        lMaxCnt = pData.ReadInt64();
        nExp = pData.ReadInt32();
        // Exactly four reward records are always read so the parser stays aligned, but only those
        // whose kind is not NONE and whose count is at least 1 are kept.
        for (int i = 0; i < 4; ++i) {
            QuestReward pRwd = new QuestReward(pData);
            if (pRwd.eKind == EItemKind.NONE || pRwd.nCnt < 1)
                continue;
            apReward.Add(pRwd);
        }
    }

    /// <summary>
    /// Product of quest index and tip number, e.g. index 5 and tip 3 give 15.
    /// </summary>
    public int Get_DayPoint() {
        return (shQIdx * shTipNo);
    }
}
