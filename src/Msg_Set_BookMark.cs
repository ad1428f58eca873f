/*
 * Shows a popup for saving a map bookmark. It shows the place and its coordinates, takes a name,
 * and offers three friendship-grade buttons. Set_Active fills the labels, clears the input and
 * selects grade 0. Set_Grade highlights the chosen button and stores its grade. After the yes
 * button, callers can read the result through Get_Grade and Get_Info.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Set_BookMark : Mgr, IMsgEvent
{
    [SerializeField] private SUI m_sUI;

    [System.Serializable] private struct SBtn
    {
        public Image imgIcon;
        public Image imgBg;
        public Text txtLabel;
    }

    [System.Serializable] private struct SUI
    {
        public Text                             txtTitle;

        public Text                             txtPosition;
        public Text                             txtPositionValue;

        public Text                             txtInputLabel;
        public SBtn[]                           asBtn;
        public InputField                       pInput;

        /// <summary>
        /// Overwritten by every Set_Grade call, including the reset to 0 in Set_Active.
        /// </summary>
        public EFriendshipGrade                 eSelectGrade;
    }
    /// <summary>
    /// 메시지 창 셋엑티브 호출 함수
    /// </summary>
    /// <param name="nMsgNo"></param>
    /// <param name="aobjValue">
    /// 0 : 북마크 X 좌표
    /// 1 : 북마크 Y 좌표
    /// 2 : 북마크 장소 이름
    /// </param>
    public void Set_Active (int nMsgNo, object[] aobjValue)
    {
        m_sUI.txtTitle.text = new StringBuilder ().AppendFormat ("{0}({1})", m_pStr.Get_InterMsg (203), (string) aobjValue[2]).ToString ();
        m_sUI.txtPosition.text = m_pStr.Get_InterMsg (202);
        // The coordinates are unboxed as int, so aobjValue[0] and [1] must be boxed ints exactly.
        // A long or float throws.
        m_sUI.txtPositionValue.text = new StringBuilder ().AppendFormat ("X:{0},Y:{1}", (int) aobjValue[0], (int) aobjValue[1]).ToString ();
        m_sUI.txtInputLabel.text = m_pStr.Get_InterMsg (382);
        m_sUI.pInput.text = string.Empty;
        Set_Grade (0);
        gameObject.SetActive (true);
    }

    public void Set_Grade (int nPos)
    {
        m_sUI.asBtn[0].imgIcon.sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 287);
        m_sUI.asBtn[1].imgIcon.sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 281);
        m_sUI.asBtn[2].imgIcon.sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 291);

        // The button position is cast straight to the grade, so button i stands for
        // EFriendshipGrade i and the button order must match the enum.
        m_sUI.eSelectGrade = (EFriendshipGrade)nPos;

        for (int i = m_sUI.asBtn.Length - 1; i > -1; --i)
        {
            // The selected button gets a null material, which is the default look. Every other
            // button is greyed.
            m_sUI.asBtn[i].imgIcon.material = i == nPos ? null : m_pRes.m_matGray;
            m_sUI.asBtn[i].imgBg.material = i == nPos ? null : m_pRes.m_matGray;
            m_sUI.asBtn[i].txtLabel.text = m_pStr.Get_FriendshipGradeName ((EFriendshipGrade)i);
        }
    }

    public EFriendshipGrade Get_Grade ()
    {
        return m_sUI.eSelectGrade;
    }

    public string Get_Info ()
    {
        return m_sUI.pInput.text;
    }

    public void YesBtn ()
    {
        m_pMsg.YesBtn ();
    }

    public void NoBtn ()
    {
        m_pMsg.NoBtn ();
    }
}
