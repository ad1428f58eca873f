/*
 * Fills one ranking row with the rank number, the user's name and a two-line build count under
 * label 241, all taken from the WC_Flag_Build_User passed to Set_Data.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Guild_Flag_List_Item : Mgr
{
    [Serializable]
    private struct SUI
    {
        public Text txtRank;
        public Text txtUserName;
        public Text txtBuildCnt;
    }
    [SerializeField] private SUI m_sUI;

    public Guild_Flag_List_Item()
    {

    }

    public void Set_Data(int nRank, WC_Flag_Build_User pUser)
    {
        m_sUI.txtRank.text = new StringBuilder().Append(nRank).ToString();
        m_sUI.txtUserName.text = pUser.strName;
        m_sUI.txtBuildCnt.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_InterMsg(241), pUser.nCnt).ToString();
    }
}
