/*
 * Shows a guild's tag, name, nation, head master, member count and power, with three
 * friendship-grade buttons. Set_Active stores the guild and fills the UI. A button press records
 * the chosen grade and passes this popup object to m_pMsg.EtcObj, so the receiver reads
 * m_eFriendship from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Set_Friendship_Guild : Mgr, IMsgEvent
{
    [SerializeField]    private SUI             m_sUI;

    [System.Serializable] private struct SUI
    {
        public Text                             txtTitle;
        public Text                             txtName;
        public Image                            imgNation;
        public Text                             txtHeadMasterLabel;
        public Text                             txtHeadMasterName;
        public Text                             ptxtMemberCnt;
        public Text                             ptxtPower;
        public Text[]                           atxtBtnLabel;
    }

    private Guild_Data                          m_pGuild;
    [HideInInspector]
    public EFriendshipGrade                     m_eFriendship;

    public void /*IMsgEvent.*/Set_Active (int nMsgNo, object[] aobjValue)
    {
        // aobjValue[0] must be a Guild_Data, or the cast throws. The field is read by Set_UI only.
        m_pGuild = (Guild_Data)aobjValue[0];

        Set_UI ();
        gameObject.SetActive (true);
    }

    private void Set_UI ()
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg (279);
        m_sUI.txtName.text = $"[{m_pGuild.m_strTag}]{m_pGuild.m_strName}";
        // The width is taken from the text's preferredWidth, which is the measured text width.
        m_sUI.txtName.rectTransform.sizeDelta = new Vector2 (m_sUI.txtName.preferredWidth, m_sUI.txtName.rectTransform.sizeDelta.y);
        m_sUI.imgNation.sprite = m_pRes.Get_Icon (EIcon.NATION, m_pGuild.m_nNation);
        // Resizes the image to the sprite's own pixel size, so nation icons of different sizes
        // keep their proportions.
        m_sUI.imgNation.SetNativeSize ();
        m_sUI.txtHeadMasterLabel.text = m_pStr.Get_GuildGradeName (EGuildMemberGrade.HEAD_MASTER);
        m_sUI.txtHeadMasterName.text = m_pGuild.m_strHMName;
        // Shows current members over the guild's maximum, for example "12/30".
        m_sUI.ptxtMemberCnt.text = string.Format ("<size=20></POP></size> {0}/{1}", m_pGuild.m_nMemberCnt, m_pGuild.Guild_MaxMamberCnt ());
        m_sUI.ptxtPower.text = string.Format ("<size=20></POW></size> {0}", m_pUtil.CommaValue (m_pGuild.m_lPower));

        // The buttons are labelled ALLIANCE, FRIENDSHIP and ENEMY, in that order.
        m_sUI.atxtBtnLabel[0].text = m_pStr.Get_FriendshipGradeName (EFriendshipGrade.ALLIANCE);
        m_sUI.atxtBtnLabel[1].text = m_pStr.Get_FriendshipGradeName (EFriendshipGrade.FRIENDSHIP);
        m_sUI.atxtBtnLabel[2].text = m_pStr.Get_FriendshipGradeName (EFriendshipGrade.ENEMY);
    }

    public void Select_FriendshipBtn (int nFriendship)
    {
        // The int is cast straight to EFriendshipGrade, so each button must pass the enum value,
        // not its position. For example, button 0 must pass ALLIANCE's value.
        m_eFriendship = (EFriendshipGrade)nFriendship;

        m_pMsg.EtcObj (this);
    }
}
