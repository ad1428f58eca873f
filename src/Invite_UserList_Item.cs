/*
 * Shows one user's row in an alliance invite list, with profile image, name, power, nation icon
 * and an invite button that is disabled and grayed once the user's UID is in the invite list.
 * Set_Data stores the user and the caller's list object, which is not copied, so UIDs added here
 * are visible to the code that passed it in. Pressing invite sends the UID to the server; on
 * result codes 0, 1 or 2 the UID is added to the list and Set_UI runs again, which disables the
 * button. The detail button opens the user detail screen when the user-info check returns 0.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Invite_UserList_Item : Mgr
{
    [SerializeField]
    private SUI m_sUI;

    private Default_User_Data m_pData;

    /// <summary>
    /// UIDs that already have an invite; IS_Invite reads it and InviteBtn appends to it.
    /// </summary>
    private List<int> m_listInvite;

    public void Set_Data(Default_User_Data pUser, List<int> plistInvite)
    {
        m_pData = pUser;
        m_listInvite = plistInvite;

        Set_UI();
    }

    private void Set_UI()
    {
        m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);

        m_sUI.txtName.text = m_pData.m_strName;

        m_sUI.txtPower.text = m_pStr.Get_InterMsg(27);
        m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_lPower).ToString();

        m_sUI.imgNation.sprite = m_pRes.Get_Icon(EIcon.NATION, m_pData.m_nNation);
        m_sUI.imgNation.SetNativeSize();

        // The button is enabled only while this user's UID is absent from m_listInvite; the next
        // lines show the disabled state with the gray material.
        m_sUI.btnInvite.enabled = IS_Invite();

        Image pImg = m_sUI.btnInvite.GetComponent<Image>();
        pImg.material = m_sUI.btnInvite.enabled == true ? null : m_pRes.m_matGray;

        m_sUI.txtLabel.text = m_pStr.Get_InterMsg(249);
    }

    private bool IS_Invite()
    {
        // Scans from the end and stops at the first match; an empty list returns true, so the
        // button is enabled.
        for (int a = m_listInvite.Count - 1; a > -1; --a)
        {
            if (m_listInvite[a] == m_pData.m_lUID)
                return false;
        }

        return true;
    }

    public void InviteBtn()
    {
        m_pSnd.PlayEffSound(1);

        object[] objValue = new object[1];
        objValue[0] = m_pData.m_lUID;

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_INVITE_SEND, true, objValue, (NetData data, ushort ushOutCode) =>
        {
            // Codes 0, 1 and 2 all record the UID and redraw, so the button turns off; only the
            // message differs. Any other code shows the generic network error and leaves the list
            // unchanged, so the user can be invited again.
            switch(ushOutCode)
            {
                case 0:
                    m_listInvite.Add((int)m_pData.m_lUID);
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(88), m_pData.m_strName).ToString());
                    Set_UI();
                break;

                case 1:
                    m_listInvite.Add((int)m_pData.m_lUID);
                    Set_UI();
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(34));
                break;

                case 2:
                    m_listInvite.Add((int)m_pData.m_lUID);
                    Set_UI();
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(35));
                break;

                default:
                    m_pNet.Start_ErrorMsg_Base();
                break;
            }
        });
    }

    public void DetailInfoBtn()
    {
        m_pData.Check_UserInfo(0, (int nCode) =>
        {
            // State_Change runs first, then the detail component is taken from m_tfNowInter and
            // given this user.
            if (nCode == 0)
            {
                m_pInter.State_Change(EInterState.Inter_UserDetailInfo);
                m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(m_pData);
            }
        });
    }

    [System.Serializable]
    private struct SUI
    {
        public Image imgProfile;
        public Text txtName;
        public Text txtPower;
        public Text txtPowerValue;
        public Image imgNation;
        public Button btnInvite;
        public Text txtLabel;
    }
}
