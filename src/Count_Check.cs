/*
 * Shows a count badge that hides itself for zero or empty values and widens its text to fit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Count_Check : MonoBehaviour
{
    [SerializeField]
    Text						m_txtValue;

    public void Set_Value( int nValue )
    {
        if( nCnt == nValue )
        {
            return;
        }

        // Zero hides the badge and stops; any other value shows it and writes the number.
        gameObject.SetActive( nValue != 0 );

        if( gameObject.activeSelf == false )
        {
            return;
        }

        m_txtValue.text = new StringBuilder().Append( nValue ).ToString();
        Set_UI();
    }

    public void Set_Value( string strValue )
    {
        // An empty string or "0" hides the badge; any other text is shown as given.
        gameObject.SetActive( strValue != string.Empty && strValue != "0" );

        if( gameObject.activeSelf == false )
        {
            return;
        }

        m_txtValue.text = strValue;
        Set_UI();
    }

    public void Set_FontColor( Color col )
    {
        m_txtValue.color = col;
    }

    void Set_UI()
    {
        // The text width follows its preferred width, while its height stays unchanged.
        m_txtValue.rectTransform.sizeDelta = new Vector2( m_txtValue.preferredWidth, m_txtValue.rectTransform.sizeDelta.y );
        RectTransform rect = GetComponent<RectTransform>();
    }

    int nCnt		= -1;
}
