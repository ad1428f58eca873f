/*
 * Shows one guild member row and runs the management flows for that member. Set_UI fills the
 * profile, name, power and last-login text, and shows the manage button only for other members of
 * lower grade. ManageBtn opens a member-manage popup whose chosen option leads to Transter, Manage
 * or KickOut. Each of these asks for confirmation, performs the guild action and resets the
 * interface; cancelling reopens ManageBtn, so the user returns to the option list. DetailInfoBtn
 * loads the member's info, then switches to the detail interface.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class My_Guild_Member_List_Item : Mgr
{
	[System.Serializable] struct SUI
	{
		public Image imgProfile;
		public Text txtName;
		public Text txtPower;
		public Text txtPowerValue;
		public Text txtLastJoinTime;
		public GameObject objBtn;
	}

    [SerializeField] SUI m_sUI;

    Default_User_Data m_pData;

    public void Set_Data(Default_User_Data pUser)
    {
        m_pData = pUser;
        Set_UI();
    }

    void Set_UI()
    {
        m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);
        m_sUI.txtName.text = m_pData.m_strName;
        m_sUI.txtPower.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(27)).ToString();
        m_sUI.txtPowerValue.text = new StringBuilder().AppendFormat(m_pUtil.CommaValue(m_pData.m_lPower)).ToString();

        // An online member shows a green status line. Otherwise the last join time is shown, in
        // red when Get_Time returns more than 604800 (7 * 60 * 60 * 24) and in the default color
        // when it does not.
        if(m_pData.m_bLogin)
        {
            m_sUI.txtLastJoinTime.text = new StringBuilder().AppendFormat("{0}\n<color=#00FF00>{1}</color>", m_pStr.Get_InterMsg(54), m_pStr.Get_InterMsg(240)).ToString();
        }
        else if(m_pData.m_pJoinTime.Get_Time() > 7 * 60 * 60 * 24)
        {
            m_sUI.txtLastJoinTime.text = new StringBuilder().AppendFormat("{0}\n<color=#FF0000>{1}</color>", m_pStr.Get_InterMsg(54), m_pStr.Get_Time(m_pData.m_pJoinTime, 3)).ToString();
        }
        else
        {
            m_sUI.txtLastJoinTime.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_InterMsg(54), m_pStr.Get_Time(m_pData.m_pJoinTime, 3)).ToString();
        }

        // The manage button appears only for someone other than the user whose grade value is
        // below the user's own guild grade. ManageBtn keeps its own self check because the cancel
        // paths also call it.
        m_sUI.objBtn.SetActive(m_pData.m_lUID != m_pUser.m_lUID && m_pData.m_eGrade < m_pUser.m_pGuild.m_eGrade);

        m_sUI.objBtn.transform.GetChild(0).GetComponent<Text>().text = m_pStr.Get_InterMsg(244);
    }

    // Buttons
    public void ManageBtn()
    {
        if (m_pData.m_lUID == m_pUser.m_lUID)
        {
            return;
        }

        object[] aTemp = new object[1];
        aTemp[0] = m_pData;

        m_pMsg.Set_Msg(EMsgPopup.Msg_Guild_Member_Manage, 0, aTemp, delegate(EMsgBtn eBtn, object objMsg)
        {
            if(eBtn == EMsgBtn.ETC_OBJ)
            {
                Msg_Guild_Member_Manage pMsg = objMsg as Msg_Guild_Member_Manage;
                // The popup reports the chosen option through m_nSelectPos; a value other than 0,
                // 1 or 2 does nothing.
                switch(pMsg.m_nSelectPos)
                {
                    case 0: // 이장 교체
                        Transter();
                        break;
                    case 1: // 직급 설정
                        Manage();
                        break;
                    case 2: // 강퇴하기
                        KickOut();
                        break;
                }
            }
        });
    }

    void Transter()
    {
        // The confirmation receives the whole member data. YES hands the member to the guild's
        // Transter and resets the interface whatever code comes back; any other button returns to
        // the manage popup.
        object[] aTemp = new object[1];
        aTemp[0] = m_pData;

        m_pMsg.Set_Msg(EMsgPopup.Msg_YES, 33, aTemp, delegate(EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // 이장 교체.
                m_pUser.m_pGuild.Transter(m_pData, delegate (int nCode)
                {
                    m_pInter.Reset_UI();
                });
            }
            else
            {
                ManageBtn();
            }
        });
    }

    void Manage()
    {
        object[] objTemp = new object[1];
        objTemp[0] = m_pData;

        m_pMsg.Set_Msg(EMsgPopup.Msg_Guild_Grade_Manage, 33, objTemp, delegate(EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // 직급 설정.
                EGuildMemberGrade eGrade = (objMsg as GameObject).GetComponent<Msg_Guild_Grade_Manage>().m_eGrade;

                objTemp = new object[1];

                objTemp[0] = eGrade;

                m_pMsg.Set_Msg(EMsgPopup.Msg_YES, 35, objTemp, delegate(EMsgBtn eBtn2, object objMsg2)
                {
                    if(eBtn2 == EMsgBtn.YES)
                    {
                        // The grade change goes through the member data itself, while transfer and
                        // kick-out go through the user's guild. The interface resets whatever
                        // nCode is.
                        m_pData.GradeChange(eGrade, delegate (int nCode)
                        {
                            m_pInter.Reset_UI();
                        });
                    }
                    else
                    {
                        ManageBtn();
                    }
                });
            }
            else
            {
                ManageBtn();
            }
        });
    }

    void KickOut()
    {
        object[] objTemp = new object[1];
        // The kick-out confirmation receives only the member's name, not the whole member data.
        objTemp[0] = m_pData.m_strName;

        m_pMsg.Set_Msg(EMsgPopup.Msg_YES, 34, objTemp, delegate(EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // 강퇴하기.
                m_pUser.m_pGuild.KickOut(m_pData, delegate (int nCode)
                {
                    m_pInter.Reset_UI();
                });
            }
            else
            {
                ManageBtn();
            }
        });
    }

    public void DetailInfoBtn()
    {
        // The detail interface opens only when the info check returns OK. State_Change comes
        // first, so that m_tfNowInter holds the detail interface when Set_User is called. Any
        // other code leaves the screen unchanged.
        m_pData.Check_UserInfo(0, delegate (int nCode)
        {
            if (nCode == (int)ENetErrCode.OK)
            {
                m_pInter.State_Change(EInterState.Inter_UserDetailInfo_Guild);
                m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(m_pData);
            }
        });
    }
}
