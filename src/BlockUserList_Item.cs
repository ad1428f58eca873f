/*
 * Lists one blocked user with profile image, name, guild tag and name, power and nation icon, and
 * lets that user be unblocked. Set_Data must run before RemoveBtn, which uses the stored user's
 * UID.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockUserList_Item : Mgr
{
    [SerializeField]
    private SUI m_sUI;
    private Default_User_Data m_pData;

    public void Set_Data(Default_User_Data pInfo)
    {
        m_pData = pInfo;
        Set_UI();
    }

    void Set_UI()
    {
        m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile, null, null, null);
        m_sUI.txtName.text       = m_pData.m_strName;
        m_sUI.txtGuildTag.text   = m_pData.m_strGuildTag;
        m_sUI.txtGuildName.text  = m_pData.m_strGuildName;              
        m_sUI.txtPower.text      = m_pStr.Get_InterMsg(27);
        m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_lPower);
        m_sUI.imgNation.sprite   = m_pRes.Get_Icon(EIcon.NATION, m_pData.m_nNation);
        m_sUI.imgNation.SetNativeSize();
    }

    public void RemoveBtn()
    {
        m_pSnd.PlayEffSound(1);

        // The callback ignores nCode and resets the interface UI for any result.
        m_pUser.Cancel_BlockUser(m_pData.m_lUID, (nCode) =>
        {
            m_pInter.Reset_UI();
        });
    }

    [System.Serializable]
	struct SUI
    {
        public Image imgProfile;

        public Text txtName;
        public Text txtGuildTag;
        public Text txtGuildName;

        public Text txtPower;
        public Text txtPowerValue;

        public Image imgNation;
    }
}
