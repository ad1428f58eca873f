/*
 * Compact pack-item cell that shows icon, name and "X count" and can report a selection. The first
 * Set_Data overload stores the pack data, an index and an optional callback, and switches a
 * highlight effect. Select_Item passes the stored index to that callback. The second overload only
 * fills the display and leaves the stored callback and index as they were.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ItemPack_Small_ListItem : Mgr
{
    [SerializeField]
    private SUI m_sUI;

    private OneParamDelegate m_SelectCB = null;
    private TPack_Item m_pData = null;
    private int m_nRoyalGiftIdx = 0;

    public void Set_Data(TPack_Item pData, bool isEffect = false, int nRoyalGiftIdx = 0, OneParamDelegate pCB = null)
    {
        // Switched off first so a reused cell does not keep an earlier highlight.
        m_sUI.objEffect.SetActive(false);
        if (isEffect == true)
        {
            m_sUI.objEffect.SetActive(true);
        }

        m_SelectCB = pCB;
        m_pData = pData;
        m_nRoyalGiftIdx = nRoyalGiftIdx;

        m_sUI.pIcon.Set_IconImg(EIconImgType.SHOP, pData.m_nIdx, string.Empty, 0.9f);
        m_sUI.txtName.text = m_pTool.m_apShop[m_pData.m_nIdx].strName;
        m_sUI.txtCnt.text = new StringBuilder(string.Empty).AppendFormat("X {0}", m_pData.m_nCnt).ToString();
    }

    public void Set_Data(EItemKind eKind, int nIdx, int nSubValue, long lCnt)
    {
        m_sUI.pIcon.Set_IconImg(m_sUI.pIcon.Get_IconType(eKind), nIdx, string.Empty, 0.9f);
        m_sUI.txtName.text = m_pStr.Get_BagItemName(eKind, nIdx, nSubValue);
        // The count is written raw here, unlike ItemPack_List_Item, which adds thousands
        // separators.
        m_sUI.txtCnt.text = new StringBuilder(string.Empty).AppendFormat("X {0}", lCnt).ToString();
    }

    public void Select_Item ()
    {
        // Without a callback the selection is ignored.
        if (m_SelectCB != null)
        {
            m_SelectCB(m_nRoyalGiftIdx);
        }
    }

    [System.Serializable]
    private struct SUI
    {
        public GameObject objEffect;
        public IconImg pIcon;
        public Text txtCnt;
        public Text txtName;
    }
}
