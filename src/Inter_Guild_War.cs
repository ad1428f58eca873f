/*
 * Shows the guild war list. Opening or returning activates the window, sets the title and calls
 * Load_War_Data with index 0; its callback builds one row per entry of m_listWar. Each row gets
 * Reset_WarData, which reloads with that row's index and then redraws the title and list.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_War : Mgr, IInterEvent
{
	[Serializable]
	private struct SUI
	{
		public UITItle pTitle;
		
		public ScrollRect pScroll;

		public RectTransform rtfList;

		public RectTransform rtfPrefab;
	}

	[SerializeField]
	private SUI m_sUI;

    public void Set_Active()
    {
        base.gameObject.SetActive( true );

		this.Set_UI();

		// The callback ignores nCode, so the list is built from m_listWar whatever the result.
		m_pUser.m_pGuild.Load_War_Data( 0, delegate( int nCode )
		{
			this.Set_List();
		} );
    }
    
	public void BackCall()
	{
        base.gameObject.SetActive(true);
        
		this.Set_UI();
        
		m_pUser.m_pGuild.Load_War_Data( 0, delegate( int nCode )
		{
			this.Set_List();
		} );
	}

    public void UI_Reset()
    {
		this.Set_UI();
		this.Set_List();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

	private void Set_UI()
	{
        m_sUI.pTitle.Set_Title( m_pStr.Get_InterMsg( 222 ) );
	}

	private void Set_List()
	{
		int nCount = m_pUser.m_pGuild.m_listWar.Count;
		m_pUtil.Load_Prefab_List( nCount, m_sUI.rtfList, m_sUI.rtfPrefab );
        Vector3 delta = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nCount, 10, 10);
        // The first row's x is half the prefab width plus 9, so a prefab 200 wide starts at 109.
        Vector3 v3Next = new Vector3( m_sUI.rtfPrefab.sizeDelta.x * 0.5f + 9.0f, 0.0f, 0.0f );

		for( int i = 0; i < nCount; ++i )
		{
			RectTransform rect = m_sUI.rtfList.GetChild( i ).GetComponent<RectTransform>();
			rect.name = new StringBuilder(string.Empty).AppendFormat( "Item_{0}", i ).ToString();
			rect.anchoredPosition = v3Next;
			rect.localScale = Vector3.one;
			rect.GetComponent<Guild_War_List_Item>().Set_GuildWarData( m_pUser.m_pGuild.m_listWar[ i ], this.Reset_WarData );
			v3Next += delta;
		}
    }
    
    /// <summary>
    /// objIdx must be a boxed int; any other type makes the cast throw InvalidCastException.
    /// </summary>
    public void Reset_WarData( object objIdx )
    {
        int nIdx = (int)objIdx;
		m_pUser.m_pGuild.Load_War_Data( nIdx, delegate( int nCode )
		{
			this.UI_Reset();
		} );
    }
}
