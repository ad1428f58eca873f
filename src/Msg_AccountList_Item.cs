/*
 * Shows one account entry with its name, optional tag, building level and server number, and
 * highlights the entry that matches the logged-in user on the same server. Pressing join on any
 * other entry passes that account to the message system's EtcObj handler.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

using System;

public class Msg_AccountList_Item : Mgr
{
    [Serializable] struct SUI
    {
        public Image imgBG;
        public Text txtName;
        public Text txtBuildLV;
        public Image imgServerBG;
        public Text txtServerNo;
        public Sprite[] asprServer;
    }

    [SerializeField] SUI m_sUI;

    AccountUserInfo m_pAccUser;

    public void Set_Data(AccountUserInfo pUser)
    {
        m_pAccUser = pUser;
        // The highlight needs both UID and server number to match. asprServer must hold at least
        // two sprites: index 1 for the current entry and index 0 for the rest.
        if (m_pUser.m_lUID == pUser.m_lUID && m_pUser.m_shServerNo == pUser.m_shServerNo)
        {
            m_sUI.imgServerBG.sprite = m_sUI.asprServer[1];
            m_sUI.imgBG.color = new Color(0, 1f, 1f, 1f);
            m_sUI.txtName.color = Color.yellow;
            m_sUI.txtBuildLV.color = Color.yellow;
            m_sUI.txtServerNo.color = Color.yellow;
        }
        else
        {
            m_sUI.imgServerBG.sprite = m_sUI.asprServer[0];
            m_sUI.imgBG.color = Color.white;
            m_sUI.txtName.color = Color.white;
            m_sUI.txtBuildLV.color = Color.white;
            m_sUI.txtServerNo.color = Color.white;
        }

        if (pUser.m_strTag.Length > 0)
        {
            m_sUI.txtName.text = new StringBuilder().AppendFormat("[{0}]{1}", pUser.m_strTag, pUser.m_strName).ToString();
        }
        else
        {
            m_sUI.txtName.text = new StringBuilder().AppendFormat("{0}", pUser.m_strName).ToString();
        }

        m_sUI.txtBuildLV.text = new StringBuilder().AppendFormat("LV. {0}", pUser.m_byBuildLV).ToString();
        m_sUI.txtServerNo.text = pUser.m_shServerNo.ToString();
    }

    public void JoinBtn()
    {
        // Joining the account already in use does nothing, using the same UID and server test as
        // Set_Data. Set_Data must have run first so that m_pAccUser is set.
        if (m_pUser.m_lUID == m_pAccUser.m_lUID && m_pUser.m_shServerNo == m_pAccUser.m_shServerNo)
        {
            return;
        }

        m_pMsg.EtcObj(m_pAccUser);
    }
}
