/*
 * Shows one guild help request. The requesting member's profile and name are looked up by the
 * request's user id in the guild member list, an info line is built from the request, and progress
 * is shown as a slider plus a count.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Guild_Help_List_Item : Mgr
{
    #region Variable :: UI

    [SerializeField] private SUI m_sUI;

    [System.Serializable] private struct SUI
    {
        public Image imgProfile;
        public Text txtName;
        public Text txtInfo;
        public Text txtInfoValue;
        public Slider sliCnt;
        public Text txtCnt;
    }

    #endregion

    #region Variable :: Normal

    private Guild_Help m_pHelp;

    #endregion

    public void Set_Data(Guild_Help pHelp)
    {
        m_pHelp = pHelp;
        Set_UI();
    }
    private void Set_UI()
    {
        var pUser = m_pUser.m_pGuild.Search_User(m_pHelp.lUID);
        
        m_pRes.Set_ProFileImg(pUser.m_lImgIdx, false, m_sUI.imgProfile);
        m_sUI.txtName.text = pUser.m_strName;
        m_sUI.txtInfo.text = m_pStr.Get_Guild_HelpInfo(m_pHelp);

        // The slider runs from 0 to nMaxCnt with nCnt as its value, so a request at 3 of 5 fills
        // three fifths and reads "3/5".
        m_sUI.sliCnt.minValue = 0;
        m_sUI.sliCnt.maxValue = m_pHelp.nMaxCnt;
        m_sUI.sliCnt.value = m_pHelp.nCnt;
        m_sUI.txtCnt.text = new StringBuilder().AppendFormat("{0}/{1}", m_pHelp.nCnt, m_pHelp.nMaxCnt).ToString();
    }
}
