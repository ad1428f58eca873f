/*
 * Shows one member row in a chat room invite list, with profile image, name, power and a login or
 * join-time line, and tracks whether the row is selected. Set_Data stores the user and flags and
 * draws the row, and Update rewrites the time line every frame. Rows marked as invited hide the
 * check object, are forced selected and ignore clicks. Other rows toggle their selection and pass
 * the user to the list's callback.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ChatRoom_Invite_Member_List_Item : Mgr
{
    [SerializeField]
    private SUI					m_sUI;

    private Default_User_Data	m_pData;
    private bool				m_bInvite;

    private OneParamDelegate	m_pSelectCB;
    public  bool				m_bSelect;

    [System.Serializable]
    private struct SUI
    {
        public Image				imgProfile;
        public Text					txtName;
        public Text					txtPower;
        public Text					txtPowerValue;
        public Text					txtTime;
        public Image				imgBg;
        public GameObject			objCheck;
    }

    public void Set_Data( Default_User_Data pUser, bool bInvite, bool bSelect, OneParamDelegate pSelectCB )
    {
        m_pData		= pUser;
        m_bSelect	= bSelect;
        m_bInvite	= bInvite;
        m_pSelectCB = pSelectCB;
        Set_UI();
    }

    private void Update()
    {
        Set_Time();
    }

    private void Set_UI()
    {
        m_pRes.Set_ProFileImg( m_pData.m_lImgIdx, false, m_sUI.imgProfile );
        m_sUI.txtName.text			= m_pData.m_strName;
        m_sUI.txtPower.text			= new StringBuilder().AppendFormat( m_pStr.Get_InterMsg( 27 ) ).ToString();
        m_sUI.txtPowerValue.text	= new StringBuilder().AppendFormat( m_pUtil.CommaValue( m_pData.m_lPower ) ).ToString();
        m_sUI.txtTime.text			= string.Empty;

        // Invited rows hide the check object and are always shown as selected, whatever bSelect
        // was.
        m_sUI.objCheck.SetActive( !m_bInvite );
        if( m_bInvite == true )
        {
            m_bSelect = true;
        }

        Set_CheckBox();
    }

    private void Set_CheckBox()
    {
        // Selection is shown only by whether the background image is active.
        m_sUI.imgBg.gameObject.SetActive( m_bSelect );
    }

    // 가입 시간 체크
    private void Set_Time()
    {
        // Logged-in users get a green status line. Otherwise, Get_Time(true) values above 604800
        // are shown in red and smaller ones without colour.
        if( m_pData.m_bLogin == true )
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat( "{0}\n<color=#00FF00>{1}</color>", m_pStr.Get_InterMsg( 54 ), m_pStr.Get_InterMsg( 240 ) ).ToString();
        }
        else if( m_pData.m_pJoinTime.Get_Time( true ) > 604800 )
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat( "{0}\n<color=#FF0000>{1}</color>", m_pStr.Get_InterMsg( 54 ), m_pStr.Get_Time( m_pData.m_pJoinTime, 3 ) ).ToString();
        }
        else
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat( "{0}\n{1}", m_pStr.Get_InterMsg( 54 ), m_pStr.Get_Time( m_pData.m_pJoinTime, 3 ) ).ToString();
        }
    }

    // 클릭
    public void Set_Select()
    {
        if( m_bInvite == true )
        {
            return;
        }
        // Toggles the selection, then reports this row's user through m_pSelectCB, which must have
        // been set by Set_Data.
        Select( !m_bSelect );
        m_pSelectCB.Invoke( m_pData );
    }

    public void Select( bool bSelect )
    {
        m_bSelect = bSelect;
        Set_CheckBox();
    }
}
