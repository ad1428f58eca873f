/*
 * Fills one row of the invite list with a user's server, name and level, or with placeholder
 * messages when there is no user.
 */
using UnityEngine;
using UnityEngine.UI;

public class Invite_FriendList_Item : Mgr
{
    [SerializeField] private SUI m_sUI;

    public void Set_Data(Invite_User pUser)
    {
        if(pUser == null)
        {
            m_sUI.txtServer.text = m_pStr.Get_InterMsg(456);
            m_sUI.txtName.text = m_pStr.Get_InterMsg(457);
            m_sUI.txtLV.text = m_pStr.Get_InterMsg(38);
        }
        else
        {
            m_sUI.txtServer.text = pUser.shServerNo.ToString();
            // A non-empty tag is added in brackets before the name, so tag AB and name Foo give
            // "[AB]Foo".
            m_sUI.txtName.text = (pUser.strTag.Length > 0) ? string.Format("[{0}]{1}", pUser.strTag, pUser.strName) : pUser.strName;
            m_sUI.txtLV.text = pUser.byLV.ToString();
        }
    }

    [System.Serializable]
    private struct SUI
    {
        public Text txtServer;
        public Text txtName;
        public Text txtLV;
    }
}
