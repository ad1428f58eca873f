/*
 * Shows one pending guild application and lets the viewer accept, reject or inspect the applicant.
 * OKBtn and CancelBtn both go through Verify, with mode 0 or 1. On a successful server reply,
 * Verify adds an accepted user to the guild roster and hands the user to the callback given in
 * Set_Data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Guild_Application_List_Item : Mgr
{
    [Serializable]
    private struct SUI
    {
        public Image imgProfile;
        public Text txtName;
        public Text txtPower;
        public Text txtPowerValue;
        public Image imgNation;
    }
    [SerializeField] private SUI m_sUI;
    private Default_User_Data m_pData;
    /// <summary>
    /// Set by Set_Data and invoked with the applicant only after a successful verify reply.
    /// </summary>
    private OneParamDelegate m_pCB;

    public Guild_Application_List_Item()
    {

    }

    public void Set_Data(Default_User_Data pUser, OneParamDelegate pCB)
    {
        m_pData = pUser;
        m_pCB = pCB;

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
    }

    public void OKBtn()
    {
        Verify(0);
    }

    public void CancelBtn()
    {
        Verify(1);
    }

    public void DetailInfoBtn()
    {
        m_pData.Check_UserInfo(0, (int nCode) =>
        {
            if (nCode == 0)
            {
                m_pInter.State_Change(EInterState.Inter_UserDetailInfo, false);

                m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(m_pData);
            }
        });
    }

    private void Verify(int nMode)
    {
        // Click Sound
        m_pSnd.PlayEffSound(1);

        // The request carries the mode first and the applicant's UID second.
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_MEMBER_VERIFY, true, new object[] { nMode, m_pData.m_lUID }, (NetData data, ushort ushOutCode) =>
        {
            // On a non-zero out code the generic error is shown and the callback is not invoked.
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }

            // Only an accepted user is added through User_Add once the server returns code 0.
            if (nMode == 0)
                m_pUser.m_pGuild.User_Add(m_pData);

            // Runs for both accept and reject, with no callback.
            m_pData.Check_UserInfo(0, null);

            m_pCB.Invoke(m_pData);
        });
    }
}
