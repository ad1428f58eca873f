/*
 * Shows a user's researched bonuses as 24 rows, six stats for each of four unit types, each row a
 * green "+ value" text. Two parallel arrays drive it: m_aeValueList says which stat each row
 * shows, and m_anStudyValuePos says where that stat sits in the incoming study array, whose layout
 * EStudyScout defines. Get_Value formats the raw number and Get_Unit picks its suffix. Both switch
 * on the same four count stats and must be kept in step.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// 열람 유저 연구 정보.

public class EStudyScout
{
    /// <summary>
    /// These are indexes into the study array: six blocks of four, one block per stat kind, each
    /// block ordered near army, cavalry, archer, wizard. For example, ARCHER_FAR_DEF is block 3
    /// times 4 plus 2, which is 14.
    /// </summary>
    public const int NEAR_ARMY_NEAR_ATK         = 0;
    public const int CAVALRY_NEAR_ATK           = 1;
    public const int ARCHER_NEAR_ATK            = 2;
    public const int WIZARD_NEAR_ATK            = 3;

    public const int NEAR_ARMY_FAR_ATK          = 4;
    public const int CAVALRY_FAR_ATK            = 5;
    public const int ARCHER_FAR_ATK             = 6;
    public const int WIZARD_FAR_ATK             = 7;

    public const int NEAR_ARMY_NEAR_DEF         = 8;
    public const int CAVALRY_NEAR_DEF           = 9;
    public const int ARCHER_NEAR_DEF            = 10;
    public const int WIZARD_NEAR_DEF            = 11;

    public const int NEAR_ARMY_FAR_DEF          = 12;
    public const int CAVALRY_FAR_DEF            = 13;
    public const int ARCHER_FAR_DEF             = 14;
    public const int WIZARD_FAR_DEF             = 15;

    public const int NEAR_ARMY_HP               = 16;
    public const int CAVALRY_HP                 = 17;
    public const int ARCHER_HP                  = 18;
    public const int WIZARD_HP                  = 19;

    public const int NEAR_ARMY_TROOP_CNT_MAX    = 20;
    public const int CAVALRY_TROOP_CNT_MAX      = 21;
    public const int ARCHER_TROOP_CNT_MAX       = 22;
    public const int WIZARD_TROOP_CNT_MAX       = 23;

    /// <summary>
    /// This is the length of the study array these indexes expect.
    /// </summary>
    public const int MAX                        = 24;
}

public class Post_Detail_Info_Scout_Study_ListItem : Mgr
{
    #region VARIABLES
    [SerializeField] Transform  m_tfList;
    [SerializeField] Text 		m_txtTitle;

    /// <summary>
    /// Sets the row order on screen: for each unit type, count limit, HP, then near and far attack
    /// and defense. Entry n must describe the same stat as entry n of m_anStudyValuePos.
    /// </summary>
    EUserValue[]	m_aeValueList	= { 
                                        // 부대 유닛 주둔량 추가.
                                        EUserValue.NEAR_ARMY_CNT_MAX,		EUserValue.NEAR_ARMY_HP,
                                        EUserValue.NEAR_ARMY_NEAR_ATK,		EUserValue.NEAR_ARMY_NEAR_DEF,
                                        EUserValue.NEAR_ARMY_FAR_ATK,		EUserValue.NEAR_ARMY_FAR_DEF,
                                        EUserValue.CAVALRY_CNT_MAX,			EUserValue.CAVALRY_HP,
                                        EUserValue.CAVALRY_NEAR_ATK,		EUserValue.CAVALRY_NEAR_DEF,
                                        EUserValue.CAVALRY_FAR_ATK,			EUserValue.CAVALRY_FAR_DEF,
                                        EUserValue.ARCHER_CNT_MAX,			EUserValue.ARCHER_HP,
                                        EUserValue.ARCHER_NEAR_ATK,			EUserValue.ARCHER_NEAR_DEF, 
                                        EUserValue.ARCHER_FAR_ATK,			EUserValue.ARCHER_FAR_DEF,
                                        EUserValue.WIZARD_CNT_MAX,			EUserValue.WIZARD_HP,
                                        EUserValue.WIZARD_NEAR_ATK,			EUserValue.WIZARD_NEAR_DEF, 
                                        EUserValue.WIZARD_FAR_ATK,			EUserValue.WIZARD_FAR_DEF	};
    /// <summary>
    /// Parallel to m_aeValueList. Changing the order or length of one without the other shows a
    /// value under the wrong stat.
    /// </summary>
    int[]			m_anStudyValuePos = { 
                                        EStudyScout.NEAR_ARMY_TROOP_CNT_MAX,		EStudyScout.NEAR_ARMY_HP,
                                        EStudyScout.NEAR_ARMY_NEAR_ATK,			EStudyScout.NEAR_ARMY_NEAR_DEF,
                                        EStudyScout.NEAR_ARMY_FAR_ATK,			EStudyScout.NEAR_ARMY_FAR_DEF,
                                        EStudyScout.CAVALRY_TROOP_CNT_MAX,		EStudyScout.CAVALRY_HP,
                                        EStudyScout.CAVALRY_NEAR_ATK,			EStudyScout.CAVALRY_NEAR_DEF,
                                        EStudyScout.CAVALRY_FAR_ATK,			EStudyScout.CAVALRY_FAR_DEF,
                                        EStudyScout.ARCHER_TROOP_CNT_MAX,		EStudyScout.ARCHER_HP,
                                        EStudyScout.ARCHER_NEAR_ATK,			EStudyScout.ARCHER_NEAR_DEF,
                                        EStudyScout.ARCHER_FAR_ATK,			EStudyScout.ARCHER_FAR_DEF,
                                        EStudyScout.WIZARD_TROOP_CNT_MAX,		EStudyScout.WIZARD_HP,
                                        EStudyScout.WIZARD_NEAR_ATK,			EStudyScout.WIZARD_NEAR_DEF,
                                        EStudyScout.WIZARD_FAR_ATK,			EStudyScout.WIZARD_FAR_DEF };
    #endregion

    #region FUNCTION
    /// <summary>
    /// anStudy needs at least EStudyScout.MAX entries, because index 23 is looked up. m_tfList
    /// needs at least as many children as m_aeValueList has entries, each with a
    /// UserGameInfoList_Item component.
    /// </summary>
    public void Set_Data(int[] anStudy)
    {
        for (int nI = 0, nLength = m_aeValueList.Length; nI < nLength; nI++)
        {
            UserGameInfoList_Item pItem = m_tfList.GetChild(nI).GetComponent<UserGameInfoList_Item>();

            // For row 0 the stat is NEAR_ARMY_CNT_MAX and its value comes from anStudy[20]. The
            // third argument is passed as null.
            pItem.Set_Data(m_aeValueList[nI],
                           new StringBuilder().AppendFormat("<color=#00ff00> + {0}</color>",
                                                            Get_Value(m_aeValueList[nI], anStudy[m_anStudyValuePos[nI]])).ToString(),
                           null);
        }

        // The title joins two message texts with a space.
        m_txtTitle.text = new StringBuilder().AppendFormat("{0} {1}",
                                                           m_pStr.Get_InterMsg(151),
                                                           m_pStr.Get_InterMsg(748)).ToString();
    }

    /// <summary>
    /// Count-limit stats get no suffix and every other stat gets "%". This list must match the one
    /// in Get_Value.
    /// </summary>
    string Get_Unit(EUserValue eValue)
    {
        switch (eValue)
        {
            // 수량이 들어가는 수치는 "%" 표시 없음.
        case EUserValue.NEAR_ARMY_CNT_MAX:
        case EUserValue.CAVALRY_CNT_MAX:
        case EUserValue.ARCHER_CNT_MAX:
        case EUserValue.WIZARD_CNT_MAX:
            return string.Empty;
        }

        return "%";
    }

    /// <summary>
    /// Count limits are printed as whole numbers with commas, so 1500 goes through CommaValue with
    /// no suffix. Every other stat is multiplied by 0.1 and formatted with one decimal place: a raw
    /// 125 becomes 12.5 and then gets "%" appended.
    /// </summary>
    string Get_Value(EUserValue eValue, int nValue)
    {
        StringBuilder pSb = new StringBuilder();

        switch (eValue)
        {
            // 수량이 들어가는 수치는 "%" 표시 없음. 정수로 변경.
        case EUserValue.NEAR_ARMY_CNT_MAX:
        case EUserValue.CAVALRY_CNT_MAX:
        case EUserValue.ARCHER_CNT_MAX:
        case EUserValue.WIZARD_CNT_MAX:
            pSb.Append(m_pUtil.CommaValue(nValue));
            break;

        default:
            pSb.Append(m_pUtil.CommaValue(nValue * 0.1m, 1));
            break;
        }

        return pSb.Append(Get_Unit(eValue)).ToString();
    }
    #endregion
}
