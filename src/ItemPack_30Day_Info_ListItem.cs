/*
 * Icon cell for one item of a pack that shows its icon and count and, when pressed, a one-line
 * tooltip with the item's shop name. OnPointerDown shows the tooltip only when the press lands
 * inside the icon's rectangle. The public OnDownEvent builds the same tooltip without that test.
 * Both place the tooltip at the cell's top-left corner.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemPack_30Day_Info_ListItem : Mgr, IPointerDownHandler
{
    [SerializeField]
    private SUI m_sUI;

    TPack_Item m_pItem;

    public void Set_Data(TPack_Item pItem)
    {
        m_pItem = pItem;

        m_sUI.imgIcon.sprite = m_pRes.Get_ItemKindIcon(EItemKind.SHOP, m_pItem.m_nIdx);
        m_sUI.imgIcon.SetNativeSize();

        m_sUI.txtCnt.text = new StringBuilder().AppendFormat("x{0}", m_pItem.m_nCnt).ToString();
    }

    public void OnDownEvent()
    {
        RectTransform pRect = GetComponent<RectTransform>();

        // rect.x is the left edge relative to the pivot, and rect.y plus height is the top edge.
        // With a centered pivot and a 100 by 40 rect, this gives x = position.x - 50 and y =
        // position.y - 20 + 40 = position.y + 20.
        float fX = pRect.position.x + pRect.rect.x;
        float fY = pRect.position.y + pRect.rect.y + pRect.rect.height;
        Vector3 v2Pos = new Vector3(fX, fY);

        StringBuilder sb = new StringBuilder().Append(m_pItem.m_pTShop.strName);
        // The count suffix is added only above 1, for example "Name x 3".
        if (1 < m_pItem.m_nCnt)
        {
            sb.AppendFormat(" x {0}", m_pItem.m_nCnt);
        }

        m_pMsg.Set_OneLineInfo(sb.ToString(), v2Pos);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 localCursor;

        // Converts the screen press into the icon's local space with the camera that registered
        // the press, so Contains can test against the icon's own rect.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_sUI.imgIcon.rectTransform, eventData.position, eventData.pressEventCamera, out localCursor);
        if (m_sUI.imgIcon.rectTransform.rect.Contains(localCursor))
        {
            RectTransform pRect = GetComponent<RectTransform>();

            float fX = pRect.position.x + pRect.rect.x;
            float fY = pRect.position.y + pRect.rect.y + pRect.rect.height;
            Vector3 v2Pos = new Vector3(fX, fY);

            StringBuilder sb = new StringBuilder().Append(m_pItem.m_pTShop.strName);
            if (1 < m_pItem.m_nCnt)
            {
                sb.AppendFormat(" x {0}", m_pItem.m_nCnt);
            }

            m_pMsg.Set_OneLineInfo(sb.ToString(), v2Pos);
        }
    }
    
    [System.Serializable]
    private struct SUI
    {
        public Image imgIcon;
        public Text txtCnt;
    }
}
