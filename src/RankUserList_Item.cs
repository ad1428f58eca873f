/*
 * Renders one row of the user ranking: rank badge, profile picture with an outline set by
 * castle-attack grade, name, guild tag and name, one chosen statistic and a nation flag.
 * DetailInfoBtn fetches the user's details and opens the user detail view when the fetch succeeds.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class RankUserList_Item : Mgr
{
    // Field
    [SerializeField]
    private SUI m_sUI;
    [SerializeField]
    private Sprite[] m_aspRankBG;

    private Default_User_Data m_pData;
    private EUserList_Item_Info m_eInfo;
    private int m_nRank;

    // Method
    public void Set_Data(Default_User_Data pUser, EUserList_Item_Info eInfo, int nRank)
    {
        m_pData = pUser;
        m_eInfo = eInfo;
        m_nRank = nRank;

        Set_UI();
    }

    private void Set_UI()
    {
        // This uses the same badge rule as the other ranking rows. Ranks 1 to 5 use sprites 0 to 4
        // with no number, and later ranks use sprite 5 and show the number, so rank 7 shows "7".
        int nID = (m_nRank < 6) ? m_nRank - 1 : 5;

        m_sUI.imgRankBG.sprite = m_aspRankBG[nID];
        m_sUI.txtRank.text = (nID >= 5) ? m_pUtil.CommaValue(m_nRank) : string.Empty;

        m_pRes.Set_ProFileOutLineImg(m_sUI.imgProfileOutline, m_pData.m_eAtkCastleUserGrade, false);
        m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);

        m_sUI.txtName.text = m_pData.m_strName;
        // A non-empty guild tag is bracketed, e.g. "[TAG]"; an empty tag clears the field.
        if (m_pData.m_strGuildTag.Length > 0)
            m_sUI.txtGuildTag.text = new StringBuilder().AppendFormat("[{0}]", m_pData.m_strGuildTag).ToString();
        else
            m_sUI.txtGuildTag.text = string.Empty;
        m_sUI.txtGuildName.text = m_pData.m_strGuildName;
        // Four statistics can be shown, each as a caption plus a comma-formatted value. Any other
        // kind leaves both texts untouched.
        switch (m_eInfo)
        {
            case EUserList_Item_Info.POWER:
                m_sUI.txtPower.text = m_pStr.Get_InterMsg(27);
                m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_lPower).ToString();
                break;
            case EUserList_Item_Info.ENEMY_USER:
                m_sUI.txtPower.text = m_pStr.Get_InterMsg(58);
                m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_lKillCnt).ToString();
                break;
            case EUserList_Item_Info.MAIN_BUILD_LV:
                m_sUI.txtPower.text = m_pStr.Get_InterMsg(38);
                m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_nBuildLV).ToString();
                break;
            case EUserList_Item_Info.USER_LV:
                m_sUI.txtPower.text = m_pStr.Get_InterMsg(28);
                m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_nLV).ToString();
                break;
        }
        m_sUI.imgNation.sprite = m_pRes.Get_Icon(EIcon.NATION, m_pData.m_nNation);
        // SetNativeSize resizes the image to match the chosen flag sprite.
        m_sUI.imgNation.SetNativeSize();
    }

    public void DetailInfoBtn()
    {
        // The detail view opens only after the callback reports ENetError.NONE, and it is given
        // the same m_pData object.
        m_pData.Check_UserInfo(0, nCode =>
        {
            if(nCode == (int)ENetError.NONE)
            {
                m_pInter.State_Change(EInterState.Inter_UserDetailInfo);
                m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(m_pData);
            }
        });
    }

    [System.Serializable]
    private struct SUI
    {
        public Image imgRankBG;
        public Text txtRank;
        public Image imgProfileOutline;
        public Image imgProfile;
        public Text txtName;
        public Text txtGuildTag;
        public Text txtGuildName;
        public Text txtPower;
        public Text txtPowerValue;
        public Image imgNation;
    }
}
