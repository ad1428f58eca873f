/*
 * Fills one row of a guild contribution ranking from a user record, a display mode and a rank.
 * Set_Data stores all three and then Set_UI draws the row. DetailInfoBtn later reuses the stored
 * user to open that user's detail panel once the user info check succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guild_Give_Rank_List_Item : Mgr
{
    #region Variable :: UI

    [SerializeField] private SUI m_sUI;
    [SerializeField] private Sprite[] m_aspRankBG;

    [System.Serializable] private struct SUI
    {
        public Image imgRankBG;
        public Text txtRank;
        public Image imgProfile;
        public Text txtName;
        public Text txtGive;
        public Text txtGiveValue;
    }

    #endregion

    #region Variable :: Normal

    private Default_User_Data m_pData;
    private int m_nMode;
    private int m_nRank;

    #endregion

    public void Set_Data(Default_User_Data pUser, int nMode, int nRank)
    {
        m_pData = pUser;
        m_nMode = nMode;
        m_nRank = nRank;

        Set_UI();
    }
    private void Set_UI()
    {
        // Ranks are 1-based: ranks 1 to 5 pick backgrounds 0 to 4 and show no number, while rank 6
        // and beyond share background 5 and print the rank, so rank 12 gives index 5 and the text
        // "12".
        int nBGCnt = m_nRank < 6 ? m_nRank - 1 : 5;
        m_sUI.imgRankBG.sprite = m_aspRankBG[nBGCnt];

        m_sUI.txtRank.text = nBGCnt < 5 ? string.Empty : m_pUtil.CommaValue(m_nRank);
        m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);
        m_sUI.txtName.text = m_pData.m_strName;

        long lPoint = m_pData.m_nGive_Point_Day;
        // Mode 1 shows weekly points, mode 2 all-time points, and any other mode keeps the daily
        // value.
        switch (m_nMode)
        {
            case 1: lPoint = m_pData.m_nGive_Point_Week; break;
            case 2: lPoint = m_pData.m_lGive_Point_All;  break;
        }

        m_sUI.txtGive.text = m_pStr.Get_InterMsg(271);
        m_sUI.txtGiveValue.text = m_pUtil.CommaValue(lPoint).ToString();
    }
    public void DetailInfoBtn()
    {
        //정보 가져오고. 나서 다시 Set_User();
        m_pData.Check_UserInfo(0, (int nCode) =>
        {
            if (nCode != 0)
                return;

            // State_Change runs first, and the detail panel is then found on m_tfNowInter and
            // given the stored user.
            m_pInter.State_Change(EInterState.Inter_UserDetailInfo);
            m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(m_pData);
        });
    }
}
