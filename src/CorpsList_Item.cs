/*
 * Shows one corps in a list with its name, a state icon and a selection highlight. Set_Data stores
 * the corps and callback, clears the highlight and draws the row. SelectBtn passes the corps to
 * the callback only when one was given. The highlight exists only as the row image's colour, and
 * Update reads that colour back every frame to pick which of the two arrow images to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class CorpsList_Item : Mgr
{
    [SerializeField]
    private SUI					m_sUI;

    public CorpsData			m_pCorps;
    private OneParamDelegate	m_bSelectCB;

    [System.Serializable]
    private struct SUI
    {
        public Text					txtCorpsName;
        public Image				imgStateIcon;
        public Image[]				imgArrow;
    }

    public void Set_Data( CorpsData pCorps, OneParamDelegate bCB = null )
    {
        m_pCorps		= pCorps;
        m_bSelectCB		= bCB;
        View_SelectMake( false );
        Set_UI();
    }

    private void Set_UI()
    {
        // Unset or idle corps show no icon, defending corps show icon 82, and every other state
        // shows icon 81.
        switch( m_pCorps.m_eState )
        {
            case ECorpsState.NONE:
            case ECorpsState.IDLE:
                m_sUI.imgStateIcon.gameObject.SetActive( false );
                break;

            case ECorpsState.DEF:
                m_sUI.imgStateIcon.gameObject.SetActive( true );
                m_sUI.imgStateIcon.sprite = m_pRes.Get_Icon( EIcon.NORMAL, 82 );
                m_sUI.imgStateIcon.SetNativeSize();
                break;

            default:
                m_sUI.imgStateIcon.gameObject.SetActive( true );
                m_sUI.imgStateIcon.sprite = m_pRes.Get_Icon( EIcon.NORMAL, 81 );
                m_sUI.imgStateIcon.SetNativeSize();
                break;
        }

        m_sUI.txtCorpsName.text		= m_pCorps.Get_Name();

        // Corps for which IS_CorpSetting is false are drawn with the gray material.
        GetComponent<Image>().material		= ( m_pCorps.IS_CorpSetting() == true ) ? null : m_pRes.m_matGray;
    }

    public void View_SelectMake( bool bSelect )
    {
        GetComponent<Image>().color		= ( bSelect == true ) ? new Color ( 163f/255f, 123f/255f, 1f, 1f ) : Color.white;
    }

    public void SelectBtn()
    {
        if ( m_bSelectCB != null )
        {
            m_bSelectCB.Invoke( m_pCorps );
        }
    }

    private void Update()
    {
        // Compares against the exact highlight colour set in View_SelectMake; imgArrow needs at
        // least two entries.
        if( GetComponent<Image>().color == new Color( 163f / 255f, 123f / 255f, 1f, 1f ) )
        {
            m_sUI.imgArrow[0].gameObject.SetActive( true );
            m_sUI.imgArrow[1].gameObject.SetActive( false );
        }
        else
        {
            m_sUI.imgArrow[0].gameObject.SetActive( false );
            m_sUI.imgArrow[1].gameObject.SetActive( true );
        }
    }
}
