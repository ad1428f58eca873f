/*
 * Renders one row of the guild ranking: rank badge, guild mark, tag and name, one chosen
 * statistic, and the head master's name. DetailInfoBtn loads the guild's details and, on success,
 * opens the guild detail view.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class RankGuildList_Item : Mgr
{
    // Field
    [SerializeField]
    private SUI m_sUI;  // UI 관리 자료형
    [SerializeField]
    private Sprite[] m_aspRankBG;

    private Guild_Data m_pData;
    private EUserList_Item_Info m_eInfo;
    private int m_nRank;

    // Method
    public void Set_Data(Guild_Data pGuild, EUserList_Item_Info eInfo, int nRank)
    {
        m_pData = pGuild;
        m_eInfo = eInfo;
        m_nRank = nRank;

        Set_UI();
    }

    private void Set_UI()
    {
        // Ranks 1 to 5 each pick their own background (indices 0 to 4) and show no number. Rank 6
        // and up share index 5 and print the rank, so rank 12 shows "12". m_aspRankBG needs six
        // sprites, and ranks below 1 would give a negative index.
        int nID = (m_nRank < 6) ? m_nRank - 1 : 5;

        m_sUI.imgRankBG.sprite = m_aspRankBG[nID];
        m_sUI.txtRank.text = (nID >= 5) ? m_pUtil.CommaValue(m_nRank) : string.Empty;

        m_pRes.Set_ProFileImg(m_pData.m_lMark, true, m_sUI.imgMarkBG, m_sUI.imgMark, m_sUI.rtfMarkEff);

        if (m_pData.m_strTag.Length > 0)
            m_sUI.txtGuildTag.text = new StringBuilder().AppendFormat("[{0}]", m_pData.m_strTag).ToString();
        else
            m_sUI.txtGuildTag.text = string.Empty;

        m_sUI.txtGuildName.text = m_pData.m_strName;

        // Picks which statistic fills txtPower, with the caption on the first line and the value
        // on the second. Any unlisted kind leaves the text as it was.
        switch (m_eInfo)
        {
            case EUserList_Item_Info.POWER:
                m_sUI.txtPower.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_InterMsg(27), m_pUtil.CommaValue(m_pData.m_lPower)).ToString();
                break;
            case EUserList_Item_Info.ENEMY_USER:
                m_sUI.txtPower.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_InterMsg(58), m_pUtil.CommaValue(m_pData.m_lKillCnt)).ToString();
                break;
            case EUserList_Item_Info.SIZE:
                m_sUI.txtPower.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_InterMsg(45), m_pUtil.CommaValue(m_pData.m_nSize)).ToString();
                break;
        }

        m_sUI.txtGrade.text = m_pStr.Get_GuildGradeName(EGuildMemberGrade.HEAD_MASTER);
        m_sUI.txtName.text = m_pData.m_strHMName;
    }

    public void DetailInfoBtn()
    {
        // Does nothing unless the player's server number equals the manager's current server
        // number.
        if(m_pUser.m_shServerNo != m_pMgr.m_nServerNo)
        {
            return;
        }
        // Opens the detail view only when the fetch reports ENetError.NONE; any other code leaves
        // the screen unchanged.
        m_pData.Check_GuildInfo(0, true, (nCode =>
        {
            if (nCode == (int)ENetError.NONE)
            {
                m_pInter.State_Change(EInterState.Inter_GuildDetailInfo);
                m_pInter.m_tfNowInter.GetComponent<Inter_Guild_DetailInfo>().Set_Guild(m_pData);
            }
        }));
    }

    [System.Serializable]
    private struct SUI
    {
        public Image imgRankBG;
        public Text txtRank;
        public Image imgMarkBG;
        public Image imgMark;
        public RectTransform rtfMarkEff;
        public Text txtGuildTag;
        public Text txtGuildName;
        public Text txtPower;
        public Text txtGrade;
        public Text txtName;
    }
}
