/*
 * Row showing an item icon, name and count with thousands separators. The first overload fills it
 * from a shop index, taking the name from the shop table; the second uses an item kind, index and
 * sub value, taking the name from the string table. Both scale the icon by the same factor.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ItemPack_List_Item : Mgr
{
    [SerializeField]
    private SUI m_sUI;

    public void Set_Data(int nIdx, long lCnt)
    {
        m_sUI.pIcon.Set_IconImg(EIconImgType.SHOP, nIdx, string.Empty, 0.2173913f);
        m_sUI.txtName.text = m_pTool.m_apShop[nIdx].strName;
        m_sUI.txtCnt.text = new StringBuilder(string.Empty).AppendFormat("X {0}", m_pUtil.CommaValue(lCnt)).ToString();
    }

    public void Set_Data(EItemKind eKind, int nIdx, int nSubValue, long lCnt)
    {
        // The icon component itself maps the item kind to its icon type.
        m_sUI.pIcon.Set_IconImg(m_sUI.pIcon.Get_IconType(eKind), nIdx, string.Empty, 0.2173913f);
        m_sUI.txtName.text = m_pStr.Get_BagItemName(eKind, nIdx, nSubValue);
        m_sUI.txtCnt.text = new StringBuilder(string.Empty).AppendFormat("X {0}", m_pUtil.CommaValue(lCnt)).ToString();
    }

    [System.Serializable]
    private struct SUI
    {
        public IconImg pIcon;
        public Text txtName;
        public Text txtCnt;
    }
}
