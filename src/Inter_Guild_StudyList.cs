/*
 * Shows guild studies over two pages. A page index maps to an EStudyKind by adding GUILD_DOMESTIC.
 * Set_UI redraws the page buttons, the priority study line and the total level, then calls
 * Set_List to build one row per study of the shown kind. When the guild's priority study belongs
 * to the shown page, its row is placed first and marked. Set_Active, BackCall, UI_Reset and page
 * clicks all go through View_StudyList, so each of them plays the click sound.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_StudyList : Mgr, IInterEvent
{
    [Serializable]
    private struct SBtnUI
    {
        public Image imgBtn;
        public Text txtLabel;
    }

    [SerializeField]
    private UITItle m_pTitle;
    
    [SerializeField]
    private Text m_txtTotalLV;

    [SerializeField]
    private Text m_txtPriorityStudy;

    [SerializeField]
	private Material[] m_amtrBtnBg;

    [SerializeField]
    private SBtnUI[] m_asBtnUI;

    [SerializeField]
    private ScrollRect m_pScroll;

    [SerializeField]
    private RectTransform m_rtfList;

    [SerializeField]
    private RectTransform m_rtfPrefab;

    /// <summary>
    /// Page index, 0 or 1. It is kept between openings unless a priority kind overrides it in
    /// Set_Active.
    /// </summary>
    private int m_nListPos;
    
    /// <summary>
    /// Copied from the guild in Set_UI so that Set_List uses the same values the header line
    /// showed.
    /// </summary>
    private EStudyKind m_ePriorityKind;
    private int m_nPriorityTwins;
    
    public void Set_Active()
    {
        // Opens on the page of the priority kind; page index is the kind minus GUILD_DOMESTIC, so
        // GUILD_DOMESTIC is page 0.
        if( m_pUser.m_pGuild.m_ePriorityKind != EStudyKind.NONE )
            m_nListPos = (int)( m_pUser.m_pGuild.m_ePriorityKind - (int)EStudyKind.GUILD_DOMESTIC );
        this.View_StudyList( m_nListPos );
        
        base.gameObject.SetActive( true );
    }
    
	public void BackCall()
	{
        this.View_StudyList( m_nListPos );
        base.gameObject.SetActive(true);
	}
    
    public void UI_Reset()
    {
        this.View_StudyList( m_nListPos );
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    /// <summary>
    /// bScroollReset is passed on to Set_List, which scrolls to the top when it is true.
    /// </summary>
    public void Set_UI( bool bScroollReset = false )
    {
        m_pTitle.Set_Title( m_pStr.Get_InterMsg( 223 ) );
        for( int i = 0; i < 2; ++i )
        {
			m_asBtnUI[ i ].imgBtn.material = m_amtrBtnBg[ m_nListPos == i ? 1 : 0 ];
			m_asBtnUI[ i ].imgBtn.rectTransform.anchoredPosition = new Vector2( m_asBtnUI[ i ].imgBtn.rectTransform.anchoredPosition.x, m_nListPos == i ? 5.0f : 0.0f );
            m_asBtnUI[ i ].txtLabel.text = m_pStr.Get_InterMsg( 31 + i );
        }

        m_ePriorityKind = m_pUser.m_pGuild.m_ePriorityKind;
        m_nPriorityTwins = m_pUser.m_pGuild.m_nPriorityTwins;
        if( m_ePriorityKind != EStudyKind.NONE )
        {
            // The priority study is looked up by page index and twins index, and its current level
            // nLV then picks the name from the tool table. For example, kind GUILD_DOMESTIC+1 with
            // twins 3 reads m_apGuildStudy[1][3].
            GuildStudyData pData = m_pUser.m_pGuild.m_apGuildStudy[ (int)(m_ePriorityKind - (int)EStudyKind.GUILD_DOMESTIC) ][ m_nPriorityTwins ];
            TStudyDataValue pValue = m_pTool.m_apStudy[ (int)m_ePriorityKind ].m_apData[ m_nPriorityTwins ][ pData.nLV ];
            m_txtPriorityStudy.text = new StringBuilder().AppendFormat( "{0} : <color=#00FF00>{1}</color>", m_pStr.Get_InterMsg( 816 ), pValue.strName ).ToString();
        }
        else
        {
            // With no priority set, message 136 is shown in red.
            m_txtPriorityStudy.text = new StringBuilder().AppendFormat( "{0} : <color=#FF0000>{1}</color>", m_pStr.Get_InterMsg( 816 ), m_pStr.Get_InterMsg( 136 ) ).ToString();
        }
        m_txtTotalLV.text = new StringBuilder().AppendFormat( "{0} : {1}", m_pStr.Get_InterMsg( 234 ), m_pUser.m_pGuild.Get_TotalStudyLV() ).ToString();
        this.Set_List( bScroollReset );
    }

    private void Set_List( bool bScroollReset = false )
    {
        EStudyKind ePage = (EStudyKind)(m_nListPos + (int)EStudyKind.GUILD_DOMESTIC);
        TStudyData pData = m_pTool.m_apStudy[ (int)ePage ];

		int nCount = pData.m_apData.Length;
		m_pUtil.Load_Prefab_List( nCount, m_rtfList, m_rtfPrefab );
        Vector3 delta = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nCount, 10, 10);
        // Rows start at (10, -60) and go down the list by subtracting delta.
        Vector3 v3Next = new Vector3( 10.0f, -60.0f, 0.0f );
        
        if( m_ePriorityKind != EStudyKind.NONE && ePage == m_ePriorityKind ) 
        {
            // n counts child slots used, apart from the study index i, so the priority row takes
            // child 0. For example, with 4 studies and priority 2, children 0–3 show studies 2, 0,
            // 1, 3, and each name keeps its study index.
            int n = 0;
            // If m_nPriorityTwins is outside 0..nCount-1, no row is marked and the second loop
            // fills every child in order.
            for( int i = 0; i < nCount; ++i ) 
            {
                if( m_nPriorityTwins == i )
                {
                    RectTransform rect = m_rtfList.GetChild( n ).GetComponent<RectTransform>();
                    rect.name = new StringBuilder(string.Empty).AppendFormat( "Item_{0}", i ).ToString();
                    rect.anchoredPosition = v3Next;
                    rect.localScale = Vector3.one;
                    rect.GetComponent<Guild_Study_List_Item>().Set_Data( ePage, i, true );
                    ++n; 
                    v3Next -= delta;
                    break;
                }
            }

            for( int i = 0; i < nCount; ++i ) 
            {
                if( m_nPriorityTwins == i ) continue;

                RectTransform rect = m_rtfList.GetChild( n ).GetComponent<RectTransform>();
                rect.name = new StringBuilder(string.Empty).AppendFormat( "Item_{0}", i ).ToString();
                rect.anchoredPosition = v3Next;
                rect.localScale = Vector3.one;
    			rect.GetComponent<Guild_Study_List_Item>().Set_Data( ePage, i, false );
                ++n;
                v3Next -= delta;
            }
        }
        else
        {
            for( int i = 0; i < nCount; ++i )
            {
			    RectTransform rect = m_rtfList.GetChild( i ).GetComponent<RectTransform>();
			    rect.name = new StringBuilder(string.Empty).AppendFormat( "Item_{0}", i ).ToString();
			    rect.anchoredPosition = v3Next;
			    rect.localScale = Vector3.one;
    			rect.GetComponent<Guild_Study_List_Item>().Set_Data( ePage, i, false );
			    v3Next -= delta;
            }
        }

        // A verticalNormalizedPosition of 1 is the top of the ScrollRect.
        if( bScroollReset ) m_pScroll.verticalNormalizedPosition = 1.0f;
    }

    /// <summary>
    /// Plays the click sound on every call, including the refresh paths.
    /// </summary>
    public void View_StudyList( int nPos )
    {
        m_pSnd.PlayEffSound(1);
        m_nListPos = nPos;
        this.Set_UI();
    }
    
    /// <summary>
    /// Plays the click sound and switches to the cash item list state.
    /// </summary>
    public void View_CashITemList()
    {
        m_pSnd.PlayEffSound(1);
        m_pInter.State_Change( EInterState.Inter_Cash_ItemList );
    }
}
