/*
 * Fills a horizontal list panel with item entries, either from a mode-dependent item source or
 * from a plain item list. Both Set_Data overloads follow the same order. They set the title, have
 * m_pUtil.Load_Prefab_List provide the rows, size the list container from the grid cell width and
 * the row count, and then pass each row's kind, index and formatted count to its
 * Post_Detail_Info_List_Item. Scrolling and the scroll bar are switched on only when the rows are
 * wider than the scroll view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;




public class Post_Detail_Info_AI_Res_ListItem : Mgr
{
    [System.Serializable] private struct SUI
    {
        public Text         txtTitle;
        public ScrollRect   pScroll;
        public GameObject   objScrollBar;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
    [SerializeField] private SUI m_sUI;




    /// <summary>
    /// nMode 0 shows the item list of m_pTool.m_apAIKillData[nLV] and ignores apItem. Any other
    /// mode shows a pair of entries from apItem, so apItem needs at least 2 * nMode elements.
    /// </summary>
    public void Set_Data( int nMode, Post_Item[] apItem, int nLV )
    {
        m_sUI.txtTitle.text     = m_pStr.Get_InterMsg( 320 + nMode );

        int     i;
        int     nLen = (nMode == 0 ? m_pTool.m_apAIKillData[nLV].listItem.Count : 2);

        m_pUtil.Load_Prefab_List( nLen, m_sUI.rtfList, m_sUI.rtfPrefab );

        RectTransform   rt          = m_sUI.pScroll.GetComponent<RectTransform>();
        GridLayoutGroup cglGroup    = m_sUI.rtfList.GetComponent<GridLayoutGroup>();
        float   fTmp        = 0f;

        cglGroup.enabled    = false;

        // The width needed is (cell width + spacing) per row, so 3 rows of 100 with spacing 10
        // need 330. If that fits in the scroll view, the container takes the view's width instead
        // and scrolling is turned off.
        fTmp    = cglGroup.cellSize.x + cglGroup.spacing.x;

        fTmp    *= nLen;

        if( fTmp <= rt.rect.width )
        {
            fTmp    = rt.rect.width;

            m_sUI.pScroll.enabled   = false;
            m_sUI.objScrollBar.SetActive( false );
        }
        else
        {
            m_sUI.pScroll.enabled   = true;
            m_sUI.objScrollBar.SetActive( true );
        }

        m_sUI.rtfList.sizeDelta = new Vector2( fTmp, m_sUI.rtfList.sizeDelta.y );
        m_sUI.rtfList.anchoredPosition  = Vector3.zero;

        cglGroup.enabled    = true;

        if( 0 == nMode )
        {
            List<TPack_Item>    plistItem  = m_pTool.m_apAIKillData[nLV].listItem;

            for( i = 0; i < nLen; i ++ )
            {
                rt          = m_sUI.rtfList.GetChild( i ).GetComponent<RectTransform>();
                rt.name     = new StringBuilder().AppendFormat( "Item_{0}", i ).ToString();

                Post_Detail_Info_List_Item  pListItem = rt.GetComponent<Post_Detail_Info_List_Item>();
                TPack_Item                  pTItem    = plistItem[i];

                // Rows from the kill data are always shown as shop items, with the count written
                // as "x" plus its comma-formatted value.
                pListItem.Set_Data( EItemKind.SHOP, pTItem.m_nIdx, 0, new StringBuilder().Append( "x" ).Append( m_pUtil.CommaValue( pTItem.m_nCnt ) ).ToString() );
            }
        }
        else
        {
            // Mode 1 starts at apItem[0] and mode 2 at apItem[2]. nTmp then steps once per row, so
            // each mode reads two consecutive entries.
            int         nTmp    = (nMode - 1) * nLen;

            for( i = 0; i < nLen; i ++ )
            {
                rt          = m_sUI.rtfList.GetChild( i ).GetComponent<RectTransform>();
                rt.localScale   = Vector3.one;

                // An entry of kind NONE keeps its row but hides it, and the hidden row is still
                // filled below.
                if( apItem[nTmp].m_eKind == EItemKind.NONE )
                    rt.gameObject.SetActive( false );
                else
                    rt.gameObject.SetActive( true );

                Post_Detail_Info_List_Item  pListItem = rt.GetComponent<Post_Detail_Info_List_Item>();
                Post_Item                   pItem     = apItem[nTmp];

                pListItem.Set_Data( pItem.m_eKind, pItem.m_nIdx, 0, new StringBuilder().Append( "x" ).Append( m_pUtil.CommaValue( pItem.m_nCnt ) ).ToString() );

                nTmp    ++;
            }
        }
    }




    /// <summary>
    /// Shows every entry of listItem under title message 321, using each entry's own kind, index
    /// and count.
    /// </summary>
    public void Set_Data( List<Post_Item> listItem )
    {
        m_sUI.txtTitle.text     = m_pStr.Get_InterMsg( 321 );

        int     i;
        int     nLen = listItem.Count;

        m_pUtil.Load_Prefab_List( nLen, m_sUI.rtfList, m_sUI.rtfPrefab );

        RectTransform   rt          = m_sUI.pScroll.GetComponent<RectTransform>();
        GridLayoutGroup cglGroup    = m_sUI.rtfList.GetComponent<GridLayoutGroup>();
        float   fTmp        = 0f;

        cglGroup.enabled    = false;

        fTmp    = cglGroup.cellSize.x + cglGroup.spacing.x;

        fTmp    *= nLen;

        if( fTmp <= rt.rect.width )
        {
            fTmp    = rt.rect.width;

            m_sUI.pScroll.enabled   = false;
            m_sUI.objScrollBar.SetActive( false );
        }
        else
        {
            m_sUI.pScroll.enabled   = true;
            m_sUI.objScrollBar.SetActive( true );
        }

        m_sUI.rtfList.sizeDelta = new Vector2( fTmp, m_sUI.rtfList.sizeDelta.y );
        m_sUI.rtfList.anchoredPosition  = Vector3.zero;

        cglGroup.enabled    = true;

        Post_Detail_Info_List_Item  pListItem   = null;

        for( i = 0; i < nLen; i ++ )
        {
            rt          = m_sUI.rtfList.GetChild( i ).GetComponent<RectTransform>();
            rt.name     = new StringBuilder().AppendFormat( "Item_{0}", i ).ToString();
            rt.localScale   = Vector3.one;

            pListItem   = rt.GetComponent<Post_Detail_Info_List_Item>();

            pListItem.Set_Data( listItem[i].m_eKind, listItem[i].m_nIdx, 0, new StringBuilder().Append( "x" ).Append( m_pUtil.CommaValue( listItem[i].m_nCnt ) ).ToString() );
        }
    }
}
