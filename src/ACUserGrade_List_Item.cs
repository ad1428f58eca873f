/*
 * Shows one castle grade slot in a list: the grade title and outline, plus the holder's profile,
 * name and guild tag, or a placeholder when the slot has no holder. Set_Data must run first,
 * because Set_UI and the per-frame Set_Time read the stored grade data. The detail button opens a
 * grant popup and sends the picked user to the server. The reply updates that user, the grade
 * timers and this slot, and the result grade goes back through the callback given to Set_Data.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ACUserGrade_List_Item : Mgr
{
    [SerializeField]
    private SUI m_sUI;

    private Default_User_Data   m_pData;
    private TAtkCastleGradeData m_pGradeData;

    private bool m_isKing;

    private OneParamDelegate m_SelectCB;

    public void Set_Data(Default_User_Data pUser, TAtkCastleGradeData pGradeData, bool isKing, OneParamDelegate pCB = null)
    {
        m_pData        = pUser;
        m_pGradeData   = pGradeData;
        m_isKing       = isKing;
        m_SelectCB     = pCB;

        Set_UI();
    }
    
    void Update()
    {
        Set_Time();
    }

    void Set_UI()
    {
        m_sUI.txtTitle.text = m_pGradeData.strName;
        m_sUI.ptxtTime.text = string.Empty;
        m_pRes.Set_ProFileOutLineImg(m_sUI.imgProfileOutline, m_pGradeData.eGrade, false);
        if (m_pData != null)
        {
            m_sUI.imgProfile.gameObject.SetActive(true);
            m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile, null, null, null);
            m_sUI.txtName.text = m_pData.m_strName;
            // Only a non-empty tag is wrapped in brackets, e.g. "ABC" becomes "[ABC]"; an empty
            // tag stays empty.
            if (m_pData.m_strGuildTag.Length > 0)
            {
                m_sUI.txtTag.text = new StringBuilder().AppendFormat("[{0}]", m_pData.m_strGuildTag).ToString();
            }
            else
            {
                m_sUI.txtTag.text = m_pData.m_strGuildTag;
            }
        }
        else
        {
            m_sUI.imgProfile.gameObject.SetActive(false);
            m_sUI.txtName.text = m_pStr.Get_InterMsg(794);
            m_sUI.txtTag.text = string.Empty;
        }
    }

    void Set_Time()
    {
        // Time text appears only for the king, and only once the grade timer reads zero or less;
        // in every other case it is cleared each frame.
        if (m_isKing == false || m_pGradeData.m_pEtime.Get_Time(true) > 0)
        {
            m_sUI.ptxtTime.text = string.Empty;
            return;
        }

        // The timer reading is negated so the formatter gets a non-negative count, e.g. a reading
        // of -30 is passed as 30.
        m_sUI.ptxtTime.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(0, -m_pGradeData.m_pEtime.Get_Time(true))).ToString();
    }

    public void DetailInfoBtn()
    {
        // Popup arguments are a leading 0, the user selected in the king management interface,
        // this grade, its current holder and the king flag.
        object[] pData = new object[5];
        pData[0] = 0;
        pData[1] = m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().m_pSelectedUser;
        pData[2] = m_pGradeData;
        pData[3] = m_pData;
        pData[4] = m_isKing;

        m_pMsg.Set_Msg(EMsgPopup.Msg_King_Give, Msg_Type.Base, pData, (eBtn, objMsg) =>
        {
            if (eBtn == EMsgBtn.ETC_OBJ)
            {
                // A negative timer blocks the grant with a notice before any request is sent.
                if (m_pGradeData.m_pEtime.Get_Time(true) < 0)
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(108)).ToString());
                    return;
                }
                
                // No user was picked in the popup, so a notice is shown and MAX is reported as the
                // result grade.
                if (objMsg == null) 
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(109)).ToString());
                    CompleteCB(EAtkCastleUserGrade.MAX);
                    return;
                }

                object[] pData2 = new object[2];
                pData2[0] = ((Default_User_Data)objMsg).m_lUID;
                pData2[1] = (int)m_pGradeData.eGrade;

                m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_GRADE_SET, true, pData2, (data, ushOutCode) =>
                {
                    if (ushOutCode != (ushort)0)
                    {
                        m_pNet.Start_ErrorMsg_Base();
                        return;
                    }

                    // The reply is read in sequence: result grade byte, then the user's grade,
                    // UID, image index, name (48), guild tag (3) and remaining time.
                    EAtkCastleUserGrade AtkCstl = (EAtkCastleUserGrade)data.m_pData.ReadInt8();
                    Default_User_Data pUserData = (Default_User_Data)objMsg;
                    pUserData.m_eAtkCastleUserGrade = (EAtkCastleUserGrade)data.m_pData.ReadInt8();
                    pUserData.m_lUID                = data.m_pData.ReadInt32();
                    pUserData.m_lImgIdx             = data.m_pData.ReadInt64();
                    pUserData.m_strName             = data.m_pData.ReadString(48);
                    pUserData.m_strGuildTag         = data.m_pData.ReadString(3);
                    int nReaminTime                 = data.m_pData.ReadInt32();

                    // The same remaining time is set on this slot's grade and on the grade entry
                    // indexed by the local user's own grade.
                    m_pGradeData.m_pEtime.Set_Time(nReaminTime);
                    m_pTool.m_apAtkCastleGrade[(int)m_pUser.m_eAtkCastleUserGrade].m_pEtime.Set_Time(nReaminTime);
                    m_pData = pUserData;

                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(110), pUserData.m_strName, m_pGradeData.strName).ToString());
                    CompleteCB(AtkCstl);
                });
            }
        });
    }

    public void CompleteCB(EAtkCastleUserGrade eACGrade)
    {
        m_SelectCB(eACGrade);
    }

    [System.Serializable]
    struct SUI
    {
        public Text     txtTitle;
        public Image    imgProfileOutline;
        public Image    imgProfile;
        public CustomText ptxtTime;

        public Text     txtTag;
        public Text     txtName;
    }
}
