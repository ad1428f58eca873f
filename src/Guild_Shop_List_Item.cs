/*
 * Draws one guild shop row in one of two modes and passes confirmed purchases to the caller. With
 * no Guild_Shop_Item the row is a shop listing priced in guild points, and its button is open only
 * to higher guild grades. With an item, the row shows the held count and is priced against the
 * player's own guild points. BuyBtn repeats the point check, asks for confirmation and then hands
 * this row to the callback, whose public fields tell the caller which entry and which mode were
 * bought.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Guild_Shop_List_Item : Mgr
{
    #region Variable :: UI

    [SerializeField] private SUI m_sUI;

    [System.Serializable] private struct SUI
    {
        public Image  imgIcon;
        public Text   txtCnt;
        public Text   txtName;
        public Text   txtInfo;
        public Button btnBuy;
        public CustomText  ptxtPrice;
    }

    [SerializeField] private Material[] m_amtrBtn;

    #endregion

    #region Varialbe :: Normal 

    [HideInInspector] public int             m_nIdx;
    [HideInInspector] public int             m_nCnt;
    [HideInInspector] public bool            m_bShop;
    private TGuildShopData       m_pShopData;
    [HideInInspector] public Guild_Shop_Item m_pItem;

    private OneParamDelegate     m_BuyCB;

    /// <summary>
    /// Name, info and icon come from the general shop table, reached through the shIdx of the guild
    /// shop entry chosen in Set_Data, so m_pShopData must be set before this is read.
    /// </summary>
    private TShopData m_pTShop { get { return m_pTool.m_apShop[m_pShopData.shIdx]; } }

    #endregion

    public void Set_Data(int nIdx, int nCnt, Guild_Shop_Item pItem, OneParamDelegate pCB)
    {
        m_nIdx = nIdx;
        m_nCnt = nCnt;
        m_pItem = pItem;
        m_BuyCB = pCB;
        // In shop mode nIdx is already an index into m_apGuildShop; in item mode it is a shIdx and
        // a backward search turns it into that index.
        m_bShop = m_pItem == null;        
        if (m_bShop)
        {
            m_pShopData = m_pTool.m_apGuildShop[m_nIdx];
        }
        else
        {
            // Searching from the end means the last entry with a matching shIdx wins; with no
            // match, m_nIdx keeps the passed shIdx and m_pShopData keeps its earlier value.
            for (int i = m_pTool.m_apGuildShop.Length - 1; i > -1; i--)
            {
                if (m_nIdx == m_pTool.m_apGuildShop[i].shIdx)
                {
                    m_nIdx = i;
                    m_pShopData = m_pTool.m_apGuildShop[i];
                    break;
                }
            }
        }

        Set_UI();
    }
    private void Set_UI()
    {
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, m_pTShop.nIcon);
        m_sUI.txtName.text = m_pTShop.strName;
        m_sUI.txtInfo.text = m_pTShop.strInfo;

        StringBuilder sbTmp = new StringBuilder();
        if (m_bShop)
        {
            m_sUI.txtCnt.text = string.Empty;
            sbTmp.Append("</GP> ");
            // Grade values of 4 and up enable buying; lower grades get a disabled, gray button.
            m_sUI.btnBuy.enabled = (int)m_pUser.m_pGuild.m_eGrade > 3;
            m_sUI.btnBuy.GetComponent<Image>().material = m_sUI.btnBuy.enabled ? null : m_pRes.m_matGray;
            // The price turns red when the guild's points fall short, while the button keeps the
            // state the grade gave it.
            if (m_pUser.m_pGuild.m_lPoint < m_pShopData.nPoint)
            {
                sbTmp.AppendFormat("<color=#ff0000>{0}</color>", m_pUtil.CommaValue(m_pShopData.nPoint));
            }
            else
            {
                sbTmp.AppendFormat("{0}", m_pUtil.CommaValue(m_pShopData.nPoint));
            }
        }
        else
        {
            m_sUI.txtCnt.text = new StringBuilder().AppendFormat("x {0}", m_nCnt).ToString();
            sbTmp.Append("</GGP> ");
            m_sUI.btnBuy.enabled = true;
            m_sUI.btnBuy.GetComponent<Image>().material = null;
            if (m_pUser.m_pGuild.m_lMyPoint < m_pShopData.nPoint)
            {
                sbTmp.AppendFormat("<color=#ff0000>{0}</color>", m_pUtil.CommaValue(m_pShopData.nPoint));
            }
            else
            {
                sbTmp.AppendFormat("{0}", m_pUtil.CommaValue(m_pShopData.nPoint));
            }
        }

        m_sUI.ptxtPrice.text = sbTmp.ToString();
    }
    public void BuyBtn()
    {
        m_pSnd.PlayEffSound(1);

        if (m_bShop)
        {
            if (m_pUser.m_pGuild.m_lPoint < m_pShopData.nPoint)
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(31));
                return;
            }
        }
        else
        {
            if (m_pUser.m_pGuild.m_lMyPoint < m_pShopData.nPoint)
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(30));
                return;
            }
        }

        // The confirmation popup receives the shop table row as its one parameter, and only YES
        // reaches the buy callback.
        object[] objValue = new object[1];
        objValue[0]       = (object)m_pTShop;
        m_pMsg.Set_Msg(EMsgPopup.Msg_YES, 42, objValue, (EMsgBtn eBtn, object objMsg) =>
        {
            if (eBtn == EMsgBtn.YES)
                m_BuyCB.Invoke(this);
        });        
    }
}
