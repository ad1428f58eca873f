/*
 * Fills one row of a guild list from a Guild_Data and handles its two buttons. Set_Data stores the
 * guild, and Set_UI writes the tag, mark, names, member count, power and nation. Set_UI shows the
 * set-up button only for a guild that is neither the player's own nor already in the player's
 * friendship list. DetailInfoBtn opens the guild detail panel once the guild info check returns 0.
 * SetUPBtn opens a popup for picking a relationship grade, sends the choice to the server and
 * updates the friendship list on success.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GuildList_Item : Mgr
{
    [Serializable]
    private struct SUI
    {
        public Image imgMarkBG;
        public Image imgMark;
        public RectTransform rtfEff;
        public Text txtGuildTag;
        public Text txtGuildName;
        public Text txtGrade;
        public Text txtName;
        public CustomText ptxtPopulation;
        public CustomText ptxtPower;
        public Image imgNation;
        public GameObject objBtn;
    }
    [SerializeField] private SUI m_sUI;
    private Guild_Data m_pData;

    public GuildList_Item()
    {

    }

    public void Set_Data(Guild_Data pGuild)
    {
        m_pData = pGuild;

        Set_UI();
    }
    /// <summary>
    /// Must run after m_pData is set, because every value written here is read from it. The mark is
    /// drawn only when the row's prefab has imgMarkBG assigned, so rows without a mark slot skip
    /// it. Population reads as member count over maximum, for example "12/30".
    /// </summary>
    private void Set_UI()
    {
        // Tag
        m_sUI.txtGuildTag.text = new StringBuilder()
            .AppendFormat("[{0}]", m_pData.m_strTag).ToString();

        // Mark
        if (m_sUI.imgMarkBG != null)
            m_pRes.Set_ProFileImg(m_pData.m_lMark, true, m_sUI.imgMarkBG, m_sUI.imgMark, m_sUI.rtfEff);

        // Guild Name
        m_sUI.txtGuildName.text = m_pData.m_strName;
        // Grade
        m_sUI.txtGrade.text = m_pStr.Get_GuildGradeName(EGuildMemberGrade.HEAD_MASTER);
        // Guild Master Name
        m_sUI.txtName.text = m_pData.m_strHMName;
        // Population
        m_sUI.ptxtPopulation.text = new StringBuilder()
            .AppendFormat("<size=20></POP></size> {0}/{1}", m_pData.m_nMemberCnt, m_pData.m_nMaxMemberCnt).ToString();
        // Power
        m_sUI.ptxtPower.text = new StringBuilder()
            .AppendFormat("<size=20></POW></size> {0}", m_pUtil.CommaValue(m_pData.m_lPower)).ToString();
        // Nation
        m_sUI.imgNation.sprite = m_pRes.Get_Icon(EIcon.NATION, m_pData.m_nNation);
        m_sUI.imgNation.SetNativeSize();

        if (m_sUI.objBtn != null)
        {
            // Starts true only for another guild; for the player's own guild the button stays
            // hidden and the friendship scan is skipped.
            bool bActive = (m_pUser.m_pGuild.m_nIdx != m_pData.m_nIdx);

            if (bActive)
            {
                // Scans the friendship list from the end and stops at the first entry with the
                // same guild index; a match hides the button.
                for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; --i)
                {
                    if(m_pUser.m_pGuild.m_listFriendship[i].m_nIdx == m_pData.m_nIdx)
                    {
                        bActive = false;
                        break;
                    }
                }
            }

            m_sUI.objBtn.SetActive(bActive);
        }
    }

    #region ##### Button Fuction #####

    public void DetailInfoBtn()
    {
        // A code of 0 switches to the guild detail state and passes this guild to the
        // Inter_Guild_DetailInfo on the current interface transform; any other code leaves the
        // view as it is.
        m_pData.Check_GuildInfo(0, true, (int nCode) =>
        {
            if(nCode == 0)
            {
                m_pInter.State_Change(EInterState.Inter_GuildDetailInfo, false);

                m_pInter.m_tfNowInter.GetComponent<Inter_Guild_DetailInfo>().Set_Guild(m_pData);
            }
        });
    }

    public void SetUPBtn()
    {
        // Click Sound
        m_pSnd.PlayEffSound(1);

        // Same friendship-list scan as Set_UI: a guild already present gets center message 37 and
        // no popup opens.
        for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; --i)
        {
            if (m_pUser.m_pGuild.m_listFriendship[i].m_nIdx == m_pData.m_nIdx)
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(37));
                return;
            }
        }

        m_pMsg.Set_Msg(EMsgPopup.Msg_Set_Friendship_Guild, 0, 
            new object[] { m_pData }, (EMsgBtn eBtn, object objMsg) =>
        {
            // Only the ETC_OBJ button goes on; the chosen grade is read from the popup object
            // passed back.
            if (eBtn == EMsgBtn.ETC_OBJ)
            {
                EFriendshipGrade eGrade = ((Msg_Set_Friendship_Guild)objMsg).m_eFriendship;

                m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_RELATIONSHIP_SET, true,
                    new object[] { eGrade , m_pData.m_nIdx }, (NetData data, ushort ushOutCode) =>
                {
                    // A non-zero out code shows the generic error and leaves m_pData and the
                    // friendship list unchanged.
                    if (ushOutCode != 0)
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                        return;
                    }

                    // Relation info from the reply is loaded before the guild is added to the
                    // friendship list, so the stored entry carries the new relation. ALLIANCE gets
                    // message 93; any other grade gets message 94 filled with that grade's name.
                    m_pData.Load_RelationInfo(data.m_pData);

                    m_pUser.m_pGuild.Add_FriendshipGuild(m_pData);

                    if (eGrade == EFriendshipGrade.ALLIANCE)
                        m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(93));
                    else
                        m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(94), m_pStr.Get_FriendshipGradeName(eGrade)).ToString());

                    // Name labels on the world map are refreshed for this guild only while the
                    // world map is the main state.
                    if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                        m_pWCObj.TarGuildAndUserNameReset(m_pData.m_nIdx);
                });
            }
        });
    }
    #endregion ##### Button Fuction #####
}
