/*
 * Shows one row of the rebel event ranking with a rank badge, the member's name and a
 * comma-formatted score.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rebel_Rank_Info_ListItem : Mgr
{
    // Field
    [SerializeField]
    private SUI m_sUI;
    [SerializeField]
    private Sprite[] m_aspRankBG;

    private EventGuildUser_Data m_pData;

    private int m_nRank;

    // Method
    public void Set_Data(EventGuildUser_Data pData, int nRank)
    {
        m_pData = pData;

        m_nRank = nRank;

        Set_UI();
    }

    #region Set

    // ----------------------------------------------------
    private void Set_UI()
    {
        // Ranks 1 to 5 get sprites 0 to 4 and no number. From rank 6 on, rows use sprite 5 and
        // show the number, e.g. "6".
        int nID = (m_nRank < 6) ? m_nRank - 1 : 5;

        m_sUI.imgRankBG.sprite = m_aspRankBG[nID];
        m_sUI.txtRank.text = (nID >= 5) ? m_pUtil.CommaValue(m_nRank) : string.Empty;

        m_sUI.txtName.text = m_pData.strName;
        m_sUI.txtScore.text = m_pUtil.CommaValue(m_pData.nScore);
    }
    #endregion Set

    [System.Serializable]
    private struct SUI
    {
        public Image imgRankBG;
        public Text txtRank;
        public Text txtName;
        public Text txtScore;
    }
}
