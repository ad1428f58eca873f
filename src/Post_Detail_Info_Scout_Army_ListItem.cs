/*
 * Shows the scouted troops of a report: a title, a total troop count and, at higher scout levels,
 * one row per troop. It then resizes itself to fit and returns that height. The scout level sets
 * the detail. Above 15 the counts are exact, otherwise they are ranges from
 * m_pMula.Set_ValueSection, and at 9 or below the per-troop rows are removed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;




public class Post_Detail_Info_Scout_Army_ListItem : Mgr
{
    [System.Serializable] private struct SUI
    {
        public Text         txtTitle;
        public Text         txtTotal;
        public Text         txtTotalValue;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
    [SerializeField] private SUI m_sUI;




    public float Set_Data( int nScoutLV, List<Post_Scout_Troop> plistArmy )
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg( 351 );
        m_sUI.txtTotal.text = new StringBuilder().AppendFormat( "{0} : ", m_pStr.Get_InterMsg( 387 ) ).ToString();

        long    lSum        = 0;
        int     i;
        float   fHeight     = 94f;

        // The total adds every troop's m_lCnt in a long, and an empty list gives 0.
        for( i = plistArmy.Count - 1; i > -1; i -- )
        {
            lSum    += plistArmy[i].m_lCnt;
        }


        // Set_ValueSection fills this pair with the low and high ends, shown as "x{low}~{high}".
        // The same array is reused for the total and for each row.
        long[]  alRange = new long[2];

        if( nScoutLV > 15 )
            m_sUI.txtTotalValue.text    = m_pUtil.Get_NumUnit( lSum );
        else
        {
            m_pMula.Set_ValueSection( alRange, lSum );
            m_sUI.txtTotalValue.text    = new StringBuilder().AppendFormat( "x{0}~{1}", m_pUtil.Get_NumUnit( alRange[0] ), m_pUtil.Get_NumUnit( alRange[1] ) ).ToString();
        }



        if( nScoutLV > 9 )
        {
            int len = plistArmy.Count;

            m_pUtil.Load_Prefab_List( len, m_sUI.rtfList, m_sUI.rtfPrefab );

            if( nScoutLV > 15 )
            {
                for( i = 0; i < len; i ++ )
                {
                    RectTransform               rt      = m_sUI.rtfList.GetChild( i ).GetComponent<RectTransform>();
                    rt.name     = new StringBuilder().AppendFormat( "Item_{0}", i ).ToString();
                    rt.localScale   = Vector3.one;

                    Post_Detail_Info_List_Item  pListItem= rt.GetComponent<Post_Detail_Info_List_Item>();

                    // The icon index is 29 plus the army type's numeric value, and the name comes
                    // from the army table at [army type][level].
                    Sprite  sprIcon = m_pRes.Get_Icon( EIcon.NORMAL, 29 + (int)plistArmy[i].m_eArmy );
                    long    lCnt    = plistArmy[i].m_lCnt;

                    pListItem.Set_Data( sprIcon, new StringBuilder().AppendFormat( "{0} Lv.{1}", m_pTool.m_apArmy[(int)plistArmy[i].m_eArmy][plistArmy[i].m_byLV].strName, plistArmy[i].m_byLV ).ToString(), new StringBuilder().AppendFormat( "x{0}", m_pUtil.CommaValue( lCnt ) ).ToString() );
                }
            }
            else
            {
                for( i = 0; i < len; i ++ )
                {
                    RectTransform               rt      = m_sUI.rtfList.GetChild( i ).GetComponent<RectTransform>();
                    rt.name     = new StringBuilder().AppendFormat( "Item_{0}", i ).ToString();
                    rt.localScale   = Vector3.one;

                    Post_Detail_Info_List_Item  pListItem= rt.GetComponent<Post_Detail_Info_List_Item>();

                    // Levels 10 to 15 show each row's count as a range rather than the exact
                    // number.
                    m_pMula.Set_ValueSection( alRange, plistArmy[i].m_lCnt );

                    Sprite  sprIcon = m_pRes.Get_Icon( EIcon.NORMAL, 29 + (int)plistArmy[i].m_eArmy );

                    pListItem.Set_Data( sprIcon, new StringBuilder().AppendFormat( "{0} Lv.{1}", m_pTool.m_apArmy[(int)plistArmy[i].m_eArmy][plistArmy[i].m_byLV].strName, plistArmy[i].m_byLV ).ToString(), new StringBuilder().AppendFormat( "x{0}~{1}", m_pUtil.Get_NumUnit( alRange[0] ), m_pUtil.Get_NumUnit( alRange[1] ) ).ToString() );
                }
            }

            // Rows sit four per line, 70 high. The height grows by 10 plus (70 * len) / 4 in
            // integer division, plus one more 70 when len is not a multiple of 4. For len 5: 350 /
            // 4 = 87, + 10 = 97, + 70 = 167, which with the base 94 gives 261.
            if( len > 0 )
            {
                fHeight += 10 + ((70 * len) / 4);

                if( (len % 4) > 0 )
                    fHeight += 70;
            }
        }
        else
        {
            for( i = m_sUI.rtfList.childCount - 1; i > -1; i -- )
                Destroy( m_sUI.rtfList.GetChild( i ).gameObject );
        }

        RectTransform   rtfThis     = GetComponent<RectTransform>();
        rtfThis.sizeDelta   = new Vector2( rtfThis.sizeDelta.x, fHeight );

        return fHeight;
    }
}
