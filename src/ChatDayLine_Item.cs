/*
 * Shows a chat date separator by formatting a localized message with the given month and day.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ChatDayLine_Item : Mgr
{
    [SerializeField]
    private Text				m_txtDay;

    public void Set_Day( int nMonth, int nDay )
    {
        m_txtDay.text = new System.Text.StringBuilder().AppendFormat( m_pStr.Get_InterMsg( 26 ), nMonth, nDay ).ToString();
    }
}
