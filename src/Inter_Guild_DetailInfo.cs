/*
 * Shows the details of one guild, given as Guild_Data, and offers a single action button whose
 * meaning depends on the player's own guild state. Set_Guild stores the data and draws it, while
 * Set_Active does nothing. Set_Guild must therefore be called before any redraw or update, because
 * Set_UI, Update and both buttons read m_pData. JoinBtn either sets a relationship with the shown
 * guild, when the player already has a guild, or requests to join it. Update picks the button
 * caption each frame or hides the button.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_DetailInfo : Mgr, IInterEvent
{
    [SerializeField] SUI m_sUI;
    [System.Serializable]
    struct SUI
    {
        public UITItle pTitle;
        public Image imgMark;
        public Image imgSubMark;
        public RectTransform rtfMarkEff;
        public Text txtName;
        public SInfoUI sHeadMaster;
        public SInfoUI sPower;
        public SInfoUI sMemberCnt;
        public SInfoUI sPowerRank;
        public SInfoUI sSize;
        public Text txtNationLabel;
        public Image imgNationIcon;
        public SInfoUI sLanguage;
        public Text txtNotice;
    }
    [System.Serializable]
    struct SInfoUI
    {
        public Text txtLabel;
        public Text txtValue;
    }
    /// <summary>
    /// The guild shown on this screen; it stays null until Set_Guild is called.
    /// </summary>
    Guild_Data m_pData;
    [SerializeField] GameObject m_objGuildJoin;
    [SerializeField] CustomText m_txtGuildJoin;

    public void Set_Active() { }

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

    public void Set_Guild(Guild_Data pGuild)
    {
        m_pData = pGuild;
        Set_UI();
        gameObject.SetActive(true);
    }

    void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(215));
        m_pRes.Set_ProFileImg(m_pData.m_lMark, true, m_sUI.imgMark, m_sUI.imgSubMark, m_sUI.rtfMarkEff);
        m_sUI.txtName.text = new StringBuilder().AppendFormat("{0}\n[{1}]", m_pData.m_strName, m_pData.m_strTag).ToString();
        m_sUI.sHeadMaster.txtLabel.text = m_pStr.Get_GuildGradeName(EGuildMemberGrade.HEAD_MASTER);
        m_sUI.sHeadMaster.txtValue.text = m_pData.m_strHMName;
        m_sUI.sPower.txtLabel.text = m_pStr.Get_InterMsg(27);
        m_sUI.sPower.txtValue.text = m_pUtil.CommaValue(m_pData.m_lPower);
        m_sUI.sMemberCnt.txtLabel.text = m_pStr.Get_InterMsg(43);
        m_sUI.sMemberCnt.txtValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pData.m_nMemberCnt, m_pData.m_nMaxMemberCnt).ToString();
        m_sUI.sPowerRank.txtLabel.text = m_pStr.Get_RankName(0);
        m_sUI.sPowerRank.txtValue.text = new StringBuilder().AppendFormat("{0}", m_pData.m_nPowerRank).ToString();
        m_sUI.sSize.txtLabel.text = m_pStr.Get_InterMsg(45);
        m_sUI.sSize.txtValue.text = new StringBuilder().AppendFormat("{0}", m_pData.m_nSize).ToString();
        m_sUI.txtNationLabel.text = m_pStr.Get_InterMsg(46);
        m_sUI.imgNationIcon.sprite = m_pRes.Get_Icon(EIcon.NATION, m_pData.m_nNation);
        // Resizes the nation icon to the size of its sprite.
        m_sUI.imgNationIcon.SetNativeSize();
        m_sUI.txtNotice.text = m_pData.m_strNotice;
    }

    public void JoinBtn()
    {
        m_pSnd.PlayEffSound(1);
        // Any grade above NONE means the player is already in a guild, so the button sets a
        // relationship instead of joining.
        if (m_pUser.m_pGuild.m_eGrade > EGuildMemberGrade.NONE)
        {
            // If the guild is already in the friendship list, matched by index, the request stops
            // with center message 37.
            for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; i--)
            {
                if (m_pUser.m_pGuild.m_listFriendship[i].m_nIdx == m_pData.m_nIdx)
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(37));
                    return;
                }
            }
            m_pMsg.Set_Msg(EMsgPopup.Msg_Set_Friendship_Guild, 0, new object[] { m_pData }, delegate (EMsgBtn eBtn, object objMsg) {
                // Only the ETC_OBJ result goes on; the popup instance supplies the chosen grade.
                if (eBtn == EMsgBtn.ETC_OBJ)
                {
                    EFriendshipGrade eGrade = ((Msg_Set_Friendship_Guild)objMsg).m_eFriendship;
                    m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_RELATIONSHIP_SET, true, new object[] { eGrade, m_pData.m_nIdx }, delegate (NetData data, ushort ushOutCode) 
                    {
                        // Any nonzero out code shows the generic error and leaves local data
                        // unchanged.
                        if (ushOutCode != 0)
                        {
                            m_pNet.Start_ErrorMsg_Base();
                            return;
                        }
                        // The reply's relation data is loaded into m_pData before that guild is
                        // added to the player's friendship list.
                        m_pData.Load_RelationInfo(data.m_pData);
                        m_pUser.m_pGuild.Add_FriendshipGuild(m_pData);
                        // Alliance has its own message; other grades use message 94 with the grade
                        // name filled in.
                        if (eGrade == EFriendshipGrade.ALLIANCE)
                        {
                            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(93));
                        }
                        else
                        {
                            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(94),
                                        m_pStr.Get_FriendshipGradeName(eGrade)).ToString());
                        }
                        // Name labels for that guild are refreshed only when the world map is the
                        // active main state.
                        if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                        {
                            m_pWCObj.TarGuildAndUserNameReset(m_pData.m_nIdx);
                        }
                    });
                }
            });
        }
        else
        {
            m_pUser.Guild_Join(0, m_pData.m_nIdx, new NetDelegate(delegate (int nCode)
            {
                // Nonzero codes show nothing here.
                if (nCode == 0)
                {
                    // A positive guild index after a successful request means the player is now a
                    // member. Guild info is then reloaded and synced, the ChatViewPos preference
                    // is set to 1, and the screen switches to the base interface.
                    if (m_pUser.m_pGuild.m_nIdx > 0)
                    {
                        m_pUser.m_pGuild.Check_GuildInfo(0, true, delegate (int nCode2)
                        {
                            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat("[{0}]{1} {2}", m_pData.m_strTag, m_pData.m_strName, m_pStr.Get_CenterMsg(32)).ToString());
                            m_pUser.m_pGuild.Sync_GuildData();
                            PlayerPrefs.SetInt("ChatViewPos", 1);
                            m_pInter.State_Change(EInterState.Inter_BaseInter);
                        });
                    }
                    else
                    {
                        // If the index is still 0 after success, the player is not a member yet,
                        // and center message 3 is shown with the guild's tag and name.
                        m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat("[{0}]{1} {2}", m_pData.m_strTag, m_pData.m_strName, m_pStr.Get_CenterMsg(3)).ToString());
                    }
                }
            }));
        }
    }

    public void MemberInfo()
    {
        // Both branches pass the same data. Only the target state differs, chosen by whether the
        // shown guild's index matches the player's own.
        if (m_pData.m_nIdx == m_pUser.m_pGuild.m_nIdx)
        {
            m_pInter.State_Change(EInterState.Inter_My_GuildMemberInfo);
            m_pInter.m_tfNowInter.GetComponent<Inter_Guild_MemberInfo>().Set_Guild(m_pData);
        }
        else
        {
            m_pInter.State_Change(EInterState.Inter_GuildMemberInfo);
            m_pInter.m_tfNowInter.GetComponent<Inter_Guild_MemberInfo>().Set_Guild(m_pData);
        }
    }

    void Update()
    {
        // Shows caption 744 for players with no guild. For guild members the button is hidden when
        // the shown guild has the same name as theirs or their grade is below MASTER; otherwise it
        // shows caption 279.
        if (m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE)
        {
            m_txtGuildJoin.text = m_pStr.Get_InterMsg(744);
        }
        else if (m_pData.m_strName == m_pUser.m_pGuild.m_strName || m_pUser.m_pGuild.m_eGrade < EGuildMemberGrade.MASTER)
        {
            m_objGuildJoin.SetActive(false);
        }
        else
        {
            m_txtGuildJoin.text = m_pStr.Get_InterMsg(279);
        }
    }
}
