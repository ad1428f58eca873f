/*
 * Shows one shop product, indexed into m_pTool.m_apShop. It displays the name, a best-item flag, a
 * discount badge with matching price buttons, and a scrolling list of the items in the pack.
 * Set_Active stores the index and builds the UI. YesBtn returns that index through m_pMsg.EtcObj.
 * Set_List clones one row prefab per pack entry and stacks the rows downwards with 5-unit gaps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_Special_ItemPack_Item_List : Mgr, IMsgEvent
{
    [SerializeField] private SUI m_sUI;

    [System.Serializable] private struct SBtnUI
    {
        public GameObject[] aObjActive;
        public Text[] atxtPrice;
        public Text txtDisPrice;
    }

    /// <summary>
    /// 할인 정보 UI 구조체
    /// </summary>
    [System.Serializable] private struct SDisInfo
    {
        public GameObject objActive;
        public Text txtRate;
    }

    [System.Serializable] private struct SUI
    {
        public Text txtName;
        public Text txtInfo;
        public Text txtBannerTitle;
        public Text txtBannerInfo;
        public GameObject objBest;

        public SDisInfo sDis;
        public SBtnUI sBtn;
    }
    [SerializeField] private RectTransform m_rtfList;
    [SerializeField] private RectTransform m_rtfListPrefab;
    private int m_nIdx;
    /// <summary>
    /// Re-read from the shop array on every access, so m_nIdx must be a valid index into m_apShop.
    /// </summary>
    private TShopData m_pTShop { get { return m_pTool.m_apShop[m_nIdx]; } }

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_nIdx = (int)aobjValue[0];
        
        Set_UI();

        gameObject.SetActive(true);
    }

    public void YesBtn()
    {
        m_pMsg.EtcObj(m_nIdx);
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }

    private void Set_UI()
    {
        #region Info

        m_sUI.txtName.text = m_pTShop.strName;
        m_sUI.txtInfo.text = m_pStr.Get_InterMsg(704);
        m_sUI.txtBannerTitle.text = m_pStr.Get_InterMsg(705);
        m_sUI.txtBannerInfo.text = m_pStr.Get_InterMsg(706);

        m_sUI.objBest.SetActive(m_pTShop.bIS_BestItem);

        #endregion

        #region Discount

        // A discounted product shows button set 0 with both the normal and the discounted price.
        // Otherwise button set 1 shows the normal price only, and the badge is hidden.
        if (m_pTShop.IS_DisItem())
        {
            // 할인 이미지 출력
            m_sUI.sDis.objActive.SetActive(true);
            m_sUI.sDis.txtRate.text = new StringBuilder(string.Empty).AppendFormat("{0}%", m_pTShop.pDisInfo.nRate).ToString();

            // 그에 맞는 버튼 출력
            m_sUI.sBtn.aObjActive[0].SetActive(true);
            m_sUI.sBtn.aObjActive[1].SetActive(false);

            m_sUI.sBtn.atxtPrice[0].text = new StringBuilder(string.Empty).Append(m_pTShop.pProduct.strPrice).ToString();
            m_sUI.sBtn.txtDisPrice.text = new StringBuilder(string.Empty).Append(m_pTShop.pDisInfo.pProduct.strPrice).ToString();
        }
        else
        {
            m_sUI.sDis.objActive.SetActive(false);

            m_sUI.sBtn.aObjActive[0].SetActive(false);
            m_sUI.sBtn.aObjActive[1].SetActive(true);

            m_sUI.sBtn.atxtPrice[1].text = new StringBuilder(string.Empty).Append(m_pTShop.pProduct.strPrice).ToString();
        }
        #endregion

        #region List

        Set_List();

        #endregion
    }

    /// <summary>
    /// 상품에 속한 아이템 리스트 보여줌
    /// </summary>
    private void Set_List()
    {
        int nAll = m_pTShop.listPack.Count;
        // The loop below calls GetChild(i) for every entry, so this call must leave at least nAll
        // children under m_rtfList.
        m_pUtil.Load_Prefab_List(nAll, m_rtfList, m_rtfListPrefab);
        
        // The row stride is the prefab height plus a 5-unit gap.
        Vector3 v3SizeOne = new Vector3(0f, m_rtfListPrefab.sizeDelta.y + 5f, 0f);

        // The content height is nAll strides plus 5. For example, with a prefab 100 high and 3
        // items, the stride is 105, the rows sit at -5, -110 and -215, and the height is 320.
        m_rtfList.sizeDelta = new Vector2(0f, v3SizeOne.y * nAll + 5f);
        // Resets the scroll position to the top on every rebuild.
        m_rtfList.anchoredPosition = Vector2.zero;
        
        RectTransform rtfChild;
        Vector3 v3Pos = new Vector3(0f, -5f, 0f);
        for (int i = 0; i < nAll; i++)
        {
            rtfChild = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfChild.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfChild.anchoredPosition = v3Pos;
            rtfChild.localScale = Vector3.one;

            rtfChild.GetComponent<ItemPack_List_Item>().Set_Data(m_pTShop.listPack[i].m_nIdx, m_pTShop.listPack[i].m_nCnt);

            v3Pos -= v3SizeOne;
        }
    }

    /// <summary>
    /// Opens the URL held in UtilClass.COUPON_MALL_URL in the platform's browser.
    /// </summary>
    public void LinkBtn() => Application.OpenURL(UtilClass.COUPON_MALL_URL);
}
