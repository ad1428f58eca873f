/*
 * Shows one cash-point shop entry and lets the player buy it. Set_Data stores the shop index,
 * builds a four-slot effect payload and fills the row through Set_UI. The m_pTShop property reads
 * the shop table entry on each access. BuyItemBtn refuses the purchase when owned cash points plus
 * the amount would pass the configured cap. Otherwise it asks the shop entry to buy one unit and,
 * on result code 0, plays the gain effect with the final amount and resets the interface.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cash_ItemList_Item : Mgr
{
    [SerializeField]
    private SUI					m_sUI;

    private int					m_nShopIdx		= 0;
    /// <summary>
    /// Payload handed to Start_Eff: gain position, a zero, the amount and the colour. Slot 2 is
    /// overwritten with the bonus-inclusive amount after a successful buy.
    /// </summary>
    private object[]			m_aEffValue;

    [System.Serializable]
    private struct SDisUI
    {
        public GameObject			objActive;
        public Text					txtPrice;
        public Text					txtDisPrice;
    }

    [System.Serializable]
    private struct SUI
    {
        public GameObject			objBest;
        public Image				imgIcon;
        public Text					txtCnt;
        public Text					txtMoreCnt;
        public Text					txtInfo;
        public Text					txtInfoItem;
        public Text					txtInfoGuild;
        public Text					txtPrice;
    }

    private TShopData m_pTShop
    {
        get { return m_pTool.m_apShop[m_nShopIdx]; }
    }

    public void Set_Data( int nShopIdx, Color colGet, Vector3 v3GetPos )
    {
        m_nShopIdx = nShopIdx;
        m_aEffValue	= new object[4];
        m_aEffValue[0] = v3GetPos;
        m_aEffValue[1] = 0;
        m_aEffValue[2] = m_pTShop.nCnt;
        m_aEffValue[3] = colGet;

        Set_UI();
    }

    private void Set_UI()
    {
        m_sUI.objBest.SetActive( m_pTShop.bIS_BestItem );
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon( EIcon.SHOP_USERSKILL, m_pTShop.nIcon );
        m_sUI.txtCnt.text = new System.Text.StringBuilder().Append( m_pTShop.nCnt ).ToString();
        m_sUI.txtPrice.gameObject.SetActive( true );
        m_sUI.txtPrice.text	= m_pTShop.pProduct.strPrice;
        m_sUI.txtMoreCnt.text = string.Empty;

        // The bonus branch is checked first, so an item with both a bonus and a discount keeps its
        // price visible and only shows the bonus count.
        if( m_pTShop.IS_MoreItem() )
        {
            m_sUI.txtMoreCnt.text = new System.Text.StringBuilder().AppendFormat( "+{0}", m_pTShop.pMoreItem.nCnt ).ToString() ;
        }
        else if( m_pTShop.IS_DisItem() )
        {
            m_sUI.txtPrice.gameObject.SetActive( false );
        }

        m_sUI.txtInfo.text			= m_pTShop.Get_Info();

        // Parses the count just written to txtCnt. Counts above 10000 add the name of shop entry
        // 249 as an extra line; smaller counts clear that line.
        if( float.Parse( m_sUI.txtCnt.text ) > 10000f )
        {
            m_sUI.txtInfoItem.text = new System.Text.StringBuilder().AppendFormat( "+ {0}", m_pTool.m_apShop[249].strName ).ToString();
        }
        else
        {
            m_sUI.txtInfoItem.text = string.Empty;
        }

        m_sUI.txtInfoGuild.text		= ( m_pTShop.bIS_GuildReward ) ? new System.Text.StringBuilder().AppendFormat( "+ {0}", m_pStr.Get_InterMsg( 768 ) ).ToString() : string.Empty;
    }

    public void BuyItemBtn()
    {
        // The amount checked against the cap is the base count plus any bonus count, e.g. 500 + 50
        // = 550. The sum is kept in a long.
        long lCnt = m_pTShop.nCnt;

        if( m_pTShop.IS_MoreItem()	== true )
        {
            lCnt += m_pTShop.pMoreItem.nCnt;
        }

        if( m_pUser.m_alRes[(int)EResItem.CASHPOINT] + lCnt > m_pTool.m_alEtcValue[EEtcValue.CASHPOINT_MAX] )
        {
            m_pMsg.Set_CenterMsg( new System.Text.StringBuilder().AppendFormat( m_pStr.Get_CenterMsg( 26 ), m_pTool.m_alEtcValue[EEtcValue.CASHPOINT_MAX] ).ToString() );
            return;
        }

        // The same bonus-inclusive total is captured by the callback and shown in the effect. Any
        // non-zero result code leaves the UI unchanged.
        m_pTShop.BuyItem( 1, ( int nCode ) =>
        {
            if( nCode == 0 )
            {
                m_aEffValue[2]	= lCnt;
                m_pInter.m_pUpEffMgr.Start_Eff( EInter_EffType.Get_Cnt, m_aEffValue, null );
                m_pInter.Reset_UI();
            }
        }, false );
    }
}
