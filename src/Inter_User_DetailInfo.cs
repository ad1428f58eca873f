/*
 * Shows another player's profile card and handles the block, report, guild and one-to-one chat
 * actions for that player. Set_User stores the player and calls Set_UI, which fills every label
 * and then runs Set_BlockUI. BackCall and UI_Reset redraw from that stored player, so Set_User has
 * to have run first. Block and unblock redraw only the block buttons from their network callbacks.
 * The guild and chat buttons change the screen state and then hand data to the screen that opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;

public class Inter_User_DetailInfo : Mgr, IInterEvent
{
    [SerializeField]
    private SUI m_sUI = default(SUI);

    [Serializable]
    private struct SInfoUI
    {
        public Text txtLabel;
        public Text txtValue;
    }

    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public Image imgProfileOutline;
        public Image imgProfile;

        public Text[] txtInfoTitleName;

        public Image imgAtkCastleGrade;
        public Text txtAtkCastleGrade;
        public Text txtName;
        public Text txtGuildTag;
        public Text txtGuildName;

        public SInfoUI sPower;
        public SInfoUI sGrade;
        public SInfoUI sMainBuildLV;
        public SInfoUI sUserLV;

        public SInfoUI sPowerRank;
        public SInfoUI sMainBuildLVRank;
        public SInfoUI sUserLVRank;

        public Text txtBtnBlock;
        public Text txtBtnBlockCancel;
        public Text txtBtnGuild;
        public Text txtBtnChat;
        public Text txtBtnReport;

        public GameObject[] objBlockBtn;
        public GameObject objChatBtn;
        public GameObject objGuildBtn;
        public GameObject objReportBtn;

        public Image imgChatBtnBG;
    }

    /// <summary>
    /// The player being shown. Only Set_User sets it, and every method below reads it.
    /// </summary>
    private Default_User_Data m_pData = null;

    public void Set_Active()
    {
    }

    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    public void Set_User(Default_User_Data pUser)
    {
        m_pData = pUser;
        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(214));

        m_pRes.Set_ProFileOutLineImg(m_sUI.imgProfileOutline, m_pData.m_eAtkCastleUserGrade, false);
        m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);

        m_sUI.txtName.text = m_pData.m_strName;

        // The grade icon follows the manager-wide flag, while the grade text follows the player's
        // own grade. Grade 0 gives empty text and is never used as an index into the grade table.
        m_sUI.imgAtkCastleGrade.gameObject.SetActive(m_pMgr.m_bAtkCastleApply);
        if (m_pData.m_eAtkCastleUserGrade == 0)
        {
            m_sUI.txtAtkCastleGrade.text = string.Empty;
        }
        else
        {
            m_sUI.txtAtkCastleGrade.text = m_pTool.m_apAtkCastleGrade[(int)m_pData.m_eAtkCastleUserGrade].strName;
        }

        // A non-empty tag is wrapped in brackets, so "ABC" becomes "[ABC]". An empty tag is copied
        // as is and leaves the label blank. The tag must not be null.
        if (m_pData.m_strGuildTag.Length > 0)
        {
            m_sUI.txtGuildTag.text = new StringBuilder().AppendFormat("[{0}]", m_pData.m_strGuildTag).ToString();
        }
        else
        {
            m_sUI.txtGuildTag.text = m_pData.m_strGuildTag;
        }

        m_sUI.txtGuildName.text = m_pData.m_strGuildName;

        m_sUI.txtInfoTitleName[0].text = m_pStr.Get_InterMsg(214);
        m_sUI.txtInfoTitleName[1].text = m_pStr.Get_InterMsg(90);

        m_sUI.sPower.txtLabel.text = m_pStr.Get_InterMsg(27);
        m_sUI.sPower.txtValue.text = m_pUtil.CommaValue(m_pData.m_lPower);

        m_sUI.sGrade.txtLabel.text = m_pStr.Get_InterMsg(37);
        m_sUI.sGrade.txtValue.text = m_pStr.Get_GuildGradeName(m_pData.m_eGrade);

        m_sUI.sMainBuildLV.txtLabel.text = m_pStr.Get_InterMsg(38);
        m_sUI.sMainBuildLV.txtValue.text = new StringBuilder().Append(m_pData.m_nBuildLV).ToString();

        m_sUI.sUserLV.txtLabel.text = m_pStr.Get_InterMsg(28);
        m_sUI.sUserLV.txtValue.text = new StringBuilder().Append(m_pData.m_nLV).ToString();

        m_sUI.sPowerRank.txtLabel.text = m_pStr.Get_RankName(0);
        m_sUI.sPowerRank.txtValue.text = new StringBuilder().Append(m_pData.m_nPowerRank).ToString();

        m_sUI.sMainBuildLVRank.txtLabel.text = m_pStr.Get_RankName(2);
        m_sUI.sMainBuildLVRank.txtValue.text = new StringBuilder().Append(m_pData.m_nMainBuildRank).ToString();

        m_sUI.sUserLVRank.txtLabel.text = m_pStr.Get_RankName(3);
        m_sUI.sUserLVRank.txtValue.text = new StringBuilder().Append(m_pData.m_nLVRank).ToString();

        m_sUI.txtBtnBlock.text = m_pStr.Get_InterMsg(729);
        m_sUI.txtBtnBlockCancel.text = m_pStr.Get_InterMsg(730);
        m_sUI.txtBtnGuild.text = m_pStr.Get_InterMsg(88);
        m_sUI.txtBtnChat.text = m_pStr.Get_InterMsg(694);
        m_sUI.txtBtnReport.text = m_pStr.Get_InterMsg(842);

        // Your own profile grays the chat button, and Chat() also returns early in that case.
        m_sUI.imgChatBtnBG.material = (m_pUser.m_lUID == m_pData.m_lUID) ? m_pRes.m_matGray : null;
        // The block buttons are set before the server check so that the check can hide them again.
        Set_BlockUI();

        // For a player whose server number differs from the local user's, this hides chat, guild,
        // report and both block buttons, overriding Set_BlockUI.
        if (m_pMgr.m_nServerNo != m_pUser.m_shServerNo)
        {
            m_sUI.objChatBtn.SetActive(false);
            m_sUI.objGuildBtn.SetActive(false);
            m_sUI.objReportBtn.SetActive(false);
            // block은 해제, 등록 둘다 없다
            m_sUI.objBlockBtn[0].SetActive(false);
            m_sUI.objBlockBtn[1].SetActive(false);
        }
    }

    /// <summary>
    /// Shows at most one block button: index 1 for an already blocked player, index 0 otherwise.
    /// For yourself it shows neither and also hides report, which is the only case that touches the
    /// report button.
    /// </summary>
    private void Set_BlockUI()
    {
        if (m_pData.m_lUID == m_pUser.m_lUID)
        {
            m_sUI.objBlockBtn[0].SetActive(false);
            m_sUI.objBlockBtn[1].SetActive(false);
            m_sUI.objReportBtn.SetActive(false);
        }
        else if (m_pData.IS_Block())
        {
            m_sUI.objBlockBtn[0].SetActive(false);
            m_sUI.objBlockBtn[1].SetActive(true);
        }
        else
        {
            m_sUI.objBlockBtn[0].SetActive(true);
            m_sUI.objBlockBtn[1].SetActive(false);
        }
    }

    public void BlockBtn()
    {
        m_pSnd.PlayEffSound(1);
        // The callback redraws the block buttons whatever code comes back.
        m_pUser.Add_BlockUser(m_pData, new NetDelegate((nCode) =>
        {
            Set_BlockUI();
        }));
    }

    public void BlockCanCelBtn()
    {
        m_pSnd.PlayEffSound(1);
        m_pUser.Cancel_BlockUser(m_pData.m_lUID, new NetDelegate((nCode) =>
        {
            Set_BlockUI();
        }));
    }

    public void ReportBtn()
    {
        m_pSnd.PlayEffSound(1);
        // Only the popup button that returns an object sends a report, with objMsg cast to int
        // next to the player's UID. A non-zero out code shows the base error message, and success
        // does nothing more.
        m_pMsg.Set_Msg(EMsgPopup.Msg_Report_User, 93, null, (eBtn, objMsg) =>
        {
            if (eBtn == EMsgBtn.ETC_OBJ)
            {
                m_pNet.PushCmd(EProtocol.REQ_CHAT_REPORT, true, new object[] { m_pData.m_lUID, (int)objMsg }, (data, ushOutCode) =>
                {
                    if (ushOutCode != 0) { m_pNet.Start_ErrorMsg_Base(); return; }
                });
            }
        });
    }

    public void GuildInfoBtn()
    {
        // A zero guild grade stops here with a center message and does no guild lookup.
        if (m_pData.m_eGrade == 0)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(2));
            return;
        }

        // A Guild_Data holding only the index is filled by Check_GuildInfo. On code 0 the state
        // changes first, because m_tfNowInter then points at the guild screen that receives it.
        // Other codes keep the current screen.
        Guild_Data pGuild = new Guild_Data();
        pGuild.m_nIdx = m_pData.m_nGuildIdx;
        pGuild.Check_GuildInfo(0, true, (nCode) =>
        {
            if (nCode == 0)
            {
                m_pInter.State_Change(EInterState.Inter_GuildDetailInfo);
                m_pInter.m_tfNowInter.GetComponent<Inter_Guild_DetailInfo>().Set_Guild(pGuild);
            }
        });
    }

    public void Chat()
    {
        if(m_pUser.m_lUID == m_pData.m_lUID)
        {
            // 자기 자신과 대화는 대화목록에 들어가지는 않지만 혹시모를 버그 방지로 나가도록
            return;
        }

        // A player in the local block list cannot be chatted with. The scan stops at the first
        // match and shows a center message.
        for (int i = m_pUser.m_listBlockUser.Count - 1; i > -1; --i)
        {
            if (m_pUser.m_listBlockUser[i].m_lUID == m_pData.m_lUID)
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(96));
                return;
            }
        }

        Post_Chatting_Group pChatGroup = null;

        // A one-to-one group is reused when any of its messages carries the player's UID. Group
        // chats are skipped.
        for (int i = m_pUser.m_pPost.m_listChatGroup.Count - 1; i > -1; --i)
        {
            pChatGroup = m_pUser.m_pPost.m_listChatGroup[i];

            if (pChatGroup.m_eType == EPostMsgGroupType.ONE)
            {
                for (int j = pChatGroup.m_listChat.Count - 1; j > -1; --j)
                {
                    if (pChatGroup.m_listChat[j].m_lUID == m_pData.m_lUID)
                    {
                        m_pInter.State_Change(EInterState.Inter_Post_Chatting);
                        m_pInter.m_tfNowInter.GetComponent<Inter_Post_Chatting>().Set_ChatGroup(pChatGroup);
                        return;
                    }
                }
            }
        }

        // With no match, a new one-to-one group is built holding the local user and then this
        // player.
        pChatGroup = new Post_Chatting_Group();
        pChatGroup.m_eType = EPostMsgGroupType.ONE;
        pChatGroup.m_listUser.Add(m_pUser);
        pChatGroup.m_listUser.Add(m_pData);

        m_pInter.State_Change(EInterState.Inter_Post_Chatting);
        m_pInter.m_tfNowInter.GetComponent<Inter_Post_Chatting>().Set_ChatGroup(pChatGroup);
    }

    public void OnGradeDownEvent()
    {
        if (m_pData.m_eAtkCastleUserGrade == 0)
            return;

        // The point is offset by the label's local rect: x = position.x - rect.x and y =
        // position.y + rect.y + 3 × height. A centered label 100 wide and 20 high at (0, 0) has
        // rect.x -50 and rect.y -10, which gives (50, 50).
        float nXPos = m_sUI.txtAtkCastleGrade.rectTransform.position.x - m_sUI.txtAtkCastleGrade.rectTransform.rect.x;
        float nYPos = m_sUI.txtAtkCastleGrade.rectTransform.position.y + m_sUI.txtAtkCastleGrade.rectTransform.rect.y + m_sUI.txtAtkCastleGrade.rectTransform.rect.height * 3.0f;

        m_pMsg.Set_OneLineInfo(m_pTool.m_apAtkCastleGrade[(int)m_pData.m_eAtkCastleUserGrade].strInfo, new Vector3(nXPos, nYPos));
    }
}
