/*
 * Shows one guild history entry as its message plus its time in parentheses; the time is the
 * entry's start time converted by Get_Time(true) and then formatted by the string table with mode
 * 2.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Guild_History_List_Item : Mgr
{
    #region Variable :: UI

    [SerializeField] private sUI m_sUI;

    [System.Serializable] private struct sUI
    {
        public Text txtTime;
        public Text txtInfo;
    }

    #endregion

    #region Variable :: Normal

    private Guild_History_Data m_pData;

    #endregion

    public void Set_Data(Guild_History_Data pData)
    {
        m_pData = pData;
        Set_UI();
    }

    private void Set_UI()
    {
        m_sUI.txtTime.text = new StringBuilder().AppendFormat("({0})", m_pStr.Get_Time(2, m_pData.pSTime.Get_Time(true))).ToString();
        m_sUI.txtInfo.text = m_pData.Get_Msg();
    }
}
