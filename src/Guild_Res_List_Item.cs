/*
 * Shows one resource tile in the guild list: its name, level and resource amount, how many of 5
 * corps slots are taken, an icon chosen by gather kind, the rounded-down distance from the player,
 * its tile coordinates, and whether one of the player's own corps is heading to it or gathering
 * from it. Set_UI reads all of this once from the stored WC_Res and from the player's position and
 * corps array.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Guild_Res_List_Item : Mgr
{
    #region Variable :: UI

    [SerializeField] private SUI   m_sUI;

    [System.Serializable] private struct SUI
    {
        public Text  txtName;
        public Image imgIcon;
        public Text  txtUserCnt;
        public Text  txtInfo;
        public Text  txtDis;
        public Text  txtPos;
        public Text  txtIsCollect;
    }

    #endregion

    #region Variable :: Normal

    private WC_Res m_pWCRes;

    #endregion

    public void Set_Data(WC_Res pRes)
    {
        m_pWCRes = pRes;
        Set_UI();
    }
    private void Set_UI()
    {
        m_sUI.txtName.text = m_pWCRes.pTBuild.strName;
        // The corps count is always shown against a fixed cap of 5, the same cap that later marks
        // the tile as full.
        m_sUI.txtUserCnt.text = new StringBuilder().AppendFormat("{0}/{1}", m_pWCRes.nCorpsCnt, 5).ToString();

        StringBuilder sbTmp = new StringBuilder();
        // A gather kind outside these four cases leaves the icon sprite as it was and gives the
        // amount no prefix.
        switch (m_pWCRes.eResKind)
        {
            case EGatherKind.SUPER_FOOD:
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.GUILD_BUILDING, 5);
                sbTmp.Append("</F>");
                break;
            case EGatherKind.SUPER_WOOD:
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.GUILD_BUILDING, 6);
                sbTmp.Append("</W>");
                break;
            case EGatherKind.SUPER_STONE:
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.GUILD_BUILDING, 7);
                sbTmp.Append("</S>");
                break;
            case EGatherKind.SUPER_IRON:
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.GUILD_BUILDING, 8);
                sbTmp.Append("</I>");
                break;
        }
        m_sUI.imgIcon.SetNativeSize();
        sbTmp.Append(m_pUtil.CommaValue(m_pWCRes.nResCnt));
        m_sUI.txtInfo.text = new StringBuilder().AppendFormat("Lv.{0}\n\n{1}", m_pWCRes.nLV, sbTmp.ToString()).ToString();
        // Straight-line distance in tiles, truncated toward zero: a player at (10,10) and a tile
        // at (13,14) give 5.
        int nDis = (int)Vector2.Distance(new Vector2(m_pUser.m_nPosX, m_pUser.m_nPosY), new Vector2(m_pWCRes.nTileX, m_pWCRes.nTileY));
        m_sUI.txtDis.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(243), nDis).ToString();
        m_sUI.txtPos.text = new StringBuilder().AppendFormat("[{0}:{1}]", m_pWCRes.nTileX, m_pWCRes.nTileY).ToString();
        // A full tile turns the info text, the count text and the count's first child image red.
        if (m_pWCRes.nCorpsCnt == 5)
        {
            m_sUI.txtInfo.color = Color.red;
            m_sUI.txtUserCnt.color = Color.red;
            m_sUI.txtUserCnt.gameObject.transform.GetChild(0).GetComponent<Image>().color = Color.red;
        }
        int nCorpsCnt = (int)m_pTool.m_alEtcValue[EEtcValue.IDLE_CORPS_CNT_MAX];
        // Scans the first IDLE_CORPS_CNT_MAX corps. The first corps aimed at this tile decides the
        // label, and moving and gathering states get different messages.
        for (int i = 0; i < nCorpsCnt; i++)
        {
            if (m_pUser.m_apCorps[i].m_eState == ECorpsState.COLLECT_MOVE &&
                m_pUser.m_apCorps[i].m_nTTileX == m_pWCRes.nTileX &&
                m_pUser.m_apCorps[i].m_nTTileY == m_pWCRes.nTileY)
            {
                m_sUI.txtIsCollect.text = m_pStr.Get_InterMsg(483);
                m_sUI.txtIsCollect.gameObject.SetActive(true);
                break;
            }
            if (m_pUser.m_apCorps[i].m_eState == ECorpsState.COLLECT &&
                m_pUser.m_apCorps[i].m_nTTileX == m_pWCRes.nTileX &&
                m_pUser.m_apCorps[i].m_nTTileY == m_pWCRes.nTileY)
            {
                m_sUI.txtIsCollect.text = m_pStr.Get_InterMsg(484);
                m_sUI.txtIsCollect.gameObject.SetActive(true);
                // Green marks a tile the player is already gathering from, but only when the tile
                // is not full, so the red set above is kept.
                if (m_pWCRes.nCorpsCnt != 5)
                {
                    m_sUI.txtInfo.color = Color.green;
                    m_sUI.txtUserCnt.color = Color.green;
                    m_sUI.txtUserCnt.gameObject.transform.GetChild(0).GetComponent<Image>().color = Color.green;
                }
                break;
            }
        }
    }
}
