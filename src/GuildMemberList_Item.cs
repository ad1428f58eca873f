/*
 * Shows one guild member's profile image, name and power, plus a status line that is refreshed
 * every frame for members of the player's own guild. Set_Data stores the member and computes
 * m_bMyGuild once. Update then calls Set_Time, which shows either an online label or the time
 * since m_pJoinTime.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GuildMemberList_Item : Mgr
{
    [Serializable]
    private struct SUI
    {
        public Image imgProfile;
        public Text txtName;
        public Text txtPower;
        public Text txtPowerValue;
        public Text txtTime;
    }
    [SerializeField] private SUI m_sUI;
    private Default_User_Data m_pData;
    private bool m_bMyGuild;

    public GuildMemberList_Item()
    {

    }

    public void Set_Data(Default_User_Data pUser)
    {
        m_pData = pUser;

        Set_UI();
    }

    /// <summary>
    /// Before Set_Data runs, m_bMyGuild is false, so Set_Time returns at once without reading
    /// m_pData.
    /// </summary>
    void Update()
    {
        Set_Time();
    }

    private void Set_UI()
    {
        m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);
        m_sUI.txtName.text = m_pData.m_strName;
        m_sUI.txtPower.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(27)).ToString();
        m_sUI.txtPowerValue.text = new StringBuilder()
            .AppendFormat(m_pUtil.CommaValue(m_pData.m_lPower)).ToString();

        // Cleared here so that a row Set_Time never fills (a member outside the player's guild)
        // shows no stale text.
        m_sUI.txtTime.text = string.Empty;

        m_bMyGuild = m_pData.m_nGuildIdx.Equals(m_pUser.m_pGuild.m_nIdx);
    }

    private void Set_Time()
    {
        // Also skips while the player's guild tag is empty.
        if (m_bMyGuild == false || m_pUser.m_pGuild.m_strTag == string.Empty)
            return;

        // A logged-in member gets label 54 with label 240 in green. Otherwise the time from
        // m_pJoinTime is shown: in red once Get_Time(true) exceeds 604800, and uncoloured up to
        // that value.
        if (m_pData.m_bLogin)
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat("{0}\n<color=#00FF00>{1}</color>",
                m_pStr.Get_InterMsg(54), m_pStr.Get_InterMsg(240)).ToString();
        }
        else if (m_pData.m_pJoinTime.Get_Time(true) > 604800)
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat("{0}\n<color=#FF0000>{1}</color>",
                m_pStr.Get_InterMsg(54), m_pStr.Get_Time(m_pData.m_pJoinTime, 3)).ToString();
        }
        else
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat("{0}\n{1}",
                m_pStr.Get_InterMsg(54), m_pStr.Get_Time(m_pData.m_pJoinTime, 3)).ToString();
        }
    }

    public void DetailInfoBtn()
    {
        m_pData.Check_UserInfo(0, (int nCode) =>
        {
            if (nCode == 0)
            {
                m_pInter.State_Change(EInterState.Inter_UserDetailInfo_Guild, false);

                m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(m_pData);
            }
        });
    }
}
