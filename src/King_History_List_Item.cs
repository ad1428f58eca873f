/*
 * Row of the king history list showing the generation title, profile image, guild tag in square
 * brackets and name from one King_History_Data record. Set_Data stores the record and draws it at
 * once.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class King_History_List_Item : Mgr
{
    [SerializeField]
    private SUI m_sUI;

    private King_History_Data m_pData;
    private bool m_bMyGuild;

    public void Set_Data(King_History_Data pUser)
    {
        m_pData = pUser;

        Set_UI();
    }

    private void Set_UI()
    {
        // The generation number is inserted into the format string from message 815.
        m_sUI.txtTitle.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(815), m_pData.m_nGeneration).ToString();

        m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);

        m_sUI.txtTag.text = new StringBuilder().AppendFormat("[{0}]", m_pData.m_strTag).ToString();
        m_sUI.txtName.text = m_pData.m_strName;
    }

    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public Image imgProfile;
        public Text txtTag;
        public Text txtName;
    }
}
