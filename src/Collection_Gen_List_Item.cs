/*
 * Shows one general in a collection grid: an owned general appears as a card, an unowned one only
 * by name. Set_Data switches between these two sub-views. Clicking an owned entry opens its
 * illustration, and clicking an unowned one shows a centre message. SetGenIllust passes a sprite
 * straight to the card.
 */
using UnityEngine;
using UnityEngine.UI;

public class Collection_Gen_List_Item : Mgr
{
    [SerializeField]
    private SUI						m_sUI;

    private TGeneralData			m_pTGen;
    private bool					m_bGet;

    [System.Serializable]
    private struct SNone
    {
        public GameObject				objActive;
        public Text						txtName;
    }

    [System.Serializable]
    private struct SActive
    {
        public GameObject				objActive;
        public GenCard					pGen;
    }

    [System.Serializable]
    private struct SUI
    {
        public SNone					sNone;
        public SActive					sActive;
    }

    public void Set_Data( TGeneralData pTGen, bool bGet, bool bLoadStandardImg = true )
    {
        m_pTGen	= pTGen;
        m_bGet	= bGet;

        if ( bGet == true )
        {
            m_sUI.sNone.objActive.SetActive			( false );
            m_sUI.sActive.objActive.SetActive		( true );
            m_sUI.sActive.pGen.Set_GanData			( pTGen.nTIdx, 1, 5, false, null, 100, false, bLoadStandardImg );
        }
        else
        {
            m_sUI.sNone.objActive.SetActive			( true );
            m_sUI.sActive.objActive.SetActive		( false );
            m_sUI.sNone.txtName.text				= pTGen.strName;
        }
    }

    public void SelectObj()
    {
        // m_bGet comes from the most recent Set_Data call, so the click matches the view being
        // shown.
        if( m_bGet == false )
        {
            m_pMsg.Set_CenterMsg( m_pStr.Get_PopupMsg( 60 ) );
            return;
        }
        m_pMsg.Start_Illust( m_pTGen.nTIdx );
    }

    public void SetGenIllust( Sprite sprGen )
    {
        m_sUI.sActive.pGen.SetGenIllust( sprGen );
    }
}
