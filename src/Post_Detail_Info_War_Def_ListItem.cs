/*
 * Fills a defense panel with the burn time, capped by what the defense value can last, and with
 * the defense value itself when the scout level allows it.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Post_Detail_Info_War_Def_ListItem : Mgr
{
    #region VARIABLES

    [SerializeField] SUI m_sUI;

    #endregion

    #region FUNCTION

    [System.Serializable]
    private struct STextInfo
    {
        public Text				txtTitle;
        public Text				txtInfo;
    }

    [System.Serializable]
    private struct SUI
    {
        public STextInfo		sFire;				// 화공 정보.
        public STextInfo		sDef;				// 수비력 정보.
    }

    public void Set_Data(int nTime, int nDef, int nDefMax, int nScoutLv)
    {
        m_sUI.sFire.txtTitle.text	= m_pStr.Get_InterMsg(314);
        // The burn time is shown whatever the scout level, after capping by Calc_MaxFireTime.
        m_sUI.sFire.txtInfo.text	= new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, Calc_MaxFireTime(nTime, nDef))).ToString();

        m_sUI.sDef.txtInfo.color	= Color.red;
        m_sUI.sDef.txtTitle.text	= m_pStr.Get_InterMsg(118);
        // Level 3 and up shows "current/max" followed by a fixed drain text. Lower levels show
        // "???".
        if (nScoutLv > 2)
        {
            m_sUI.sDef.txtInfo.text = new StringBuilder().AppendFormat("{0}/{1} (-120/h)",
                                                                       nDef,
                                                                       nDefMax).ToString();
        }
        else
        {
            m_sUI.sDef.txtInfo.text = new StringBuilder().AppendFormat("???").ToString();
        }

        m_sUI.sDef.txtInfo.color	= Color.yellow;
    }

    /// <summary>
    /// nDef * 3600 / 120 works out to nDef * 30. With nDef 10 the cap is 300, so an nTime of 500
    /// returns 300 and an nTime of 200 returns 200.
    /// </summary>
    public int Calc_MaxFireTime(int nTime, int nDef)
    {
        // 수비력 소모 = 시간당 120
        // 최대 연소 가능 시간 수비력 x 3600 / 120

        int nMaxFireTime = (nDef * 3600) / 120;

        if(nTime > nMaxFireTime)
            nTime = nMaxFireTime;

        return nTime;
    }

    #endregion
}
