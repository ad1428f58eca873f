/*
 * Fills one list row with an icon, a name and a value text, either from an item kind and index or
 * from a sprite and strings passed in directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;




public class Post_Detail_Info_List_Item : Mgr
{
    [System.Serializable] private struct SUI
    {
        public IconImg  pIcon;
        public Text     txtName;
        public Text     txtValue;
    }
    [SerializeField] private SUI m_sUI;




    public void Set_Data( EItemKind eKind, int nIdx, int nLV, string strValue )
    {
        m_sUI.pIcon.Set_IconImg( eKind, nIdx, 1f );

        switch( eKind )
        {
            case EItemKind.ARMY:
                // Army rows build their name from the army table entry at [nIdx][nLV] followed by
                // the level, so nLV 0 gives "Name Lv.0".
                m_sUI.txtName.text  = new StringBuilder().AppendFormat( "{0} Lv.{1}", m_pTool.m_apArmy[nIdx][nLV].strName, nLV ).ToString();
                break;
            default:
                m_sUI.txtName.text  = m_pStr.Get_BagItemName( eKind, nIdx, nLV );
                break;
        }

        m_sUI.txtValue.text = strValue;
    }




    public void Set_Data( Sprite spIcon, string strName, string strValue )
    {
        m_sUI.pIcon.Set_IconImg( spIcon, 1f );
        m_sUI.txtName.text  = strName;
        m_sUI.txtValue.text = strValue;
    }
}
