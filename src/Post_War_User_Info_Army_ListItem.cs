/*
 * Fills one army row of a post-war user report with an icon chosen by army type, the level, and
 * kill, survivor, injury and death figures. Labels are always set. The numbers appear only when
 * the scout level passed in is above 7; otherwise every value reads "???".
 */
using UnityEngine;
using UnityEngine.UI;

public class Post_War_User_Info_Army_ListItem : Mgr
{
    // Field
    [SerializeField] private SUI m_sUI;

    #region Set

    public void Set_Data(Post_WarArmyInfo pArmy, int nScoutLv)
    {
        // The icon index is 29 offset by the army enum value, so consecutive army types pick
        // consecutive icons.
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, (int)(29 + pArmy.m_eArmy));
        m_sUI.imgIcon.SetNativeSize();

        m_sUI.sKill.txtLabel.text = m_pStr.Get_InterMsg(58);
        m_sUI.sServival.txtLabel.text = m_pStr.Get_InterMsg(319);
        m_sUI.sInjury.txtLabel.text = m_pStr.Get_InterMsg(318);
        m_sUI.sDie.txtLabel.text = m_pStr.Get_InterMsg(317);

        if (nScoutLv > 7)
        {
            m_sUI.txtLV.text = $"{pArmy.m_byLV}";
            m_sUI.sKill.txtValue.text = m_pUtil.CommaValue(pArmy.m_nKill);
            // Survivors are derived rather than stored: 1,000 troops with 120 injured and 30 dead
            // show 850.
            m_sUI.sServival.txtValue.text = m_pUtil.CommaValue(pArmy.m_nCnt - pArmy.m_nInjury - pArmy.m_nDie);
            m_sUI.sInjury.txtValue.text = m_pUtil.CommaValue(pArmy.m_nInjury);
            m_sUI.sDie.txtValue.text = m_pUtil.CommaValue(pArmy.m_nDie);
        }
        else
        {
            m_sUI.txtLV.text = "???";
            m_sUI.sKill.txtValue.text = "???";
            m_sUI.sServival.txtValue.text = "???";
            m_sUI.sInjury.txtValue.text = "???";
            m_sUI.sDie.txtValue.text = "???";
        }
    }

    #endregion Set

    [System.Serializable]
    private struct SInfo
    {
        public Text txtLabel;
        public Text txtValue;
    }

    [System.Serializable]
    private struct SUI
    {
        public Image imgIcon;
        public Text txtLV;
        public SInfo sKill;
        public SInfo sServival;
        public SInfo sInjury;
        public SInfo sDie;
    }
}
