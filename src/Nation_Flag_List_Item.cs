/*
 * One selectable entry in a nation or language list. In language-only mode it hides the flag and
 * shows a text label; otherwise it shows the nation's flag icon. Pressing the entry passes this
 * item to the callback given in Set_Data.
 */
using UnityEngine;
using UnityEngine.UI;

public class Nation_Flag_List_Item : Mgr
{
    [SerializeField] Image m_imgFlag;
    [SerializeField] Image m_imgBG;
    [SerializeField] GameObject m_objEff;
    [SerializeField] Text m_txtLangValue;

    public int m_nLanguage;
    public int m_nNation;
    bool m_bOnlyLanguage;

    /// <summary>
    /// Set only by Set_Data, so SelectBtn needs Set_Data to have run with a callback.
    /// </summary>
    OneParamDelegate m_pSelectCB;

    public void Set_Data(int nNation, OneParamDelegate pCB, bool bSpriteOFF = false)
    {
        m_nNation = nNation;
        m_pSelectCB = pCB;
        m_bOnlyLanguage = bSpriteOFF;

        if (m_bOnlyLanguage)
        {
            m_imgFlag.enabled = false;
            // Only the six listed codes set a label; any other code leaves the text unchanged, but
            // the label is still shown.
            switch (m_nNation)
            {
                case 192: m_txtLangValue.text = "한국어"; break;
                case 221: m_txtLangValue.text = "English"; break;
                case 104: m_txtLangValue.text = "日本語"; break;
                case 45: m_txtLangValue.text = "中国语\n(简体)"; break;
                case 204: m_txtLangValue.text = "中国语\n(繁体)"; break;
                case 173: m_txtLangValue.text = "русский"; break;
            }

            m_txtLangValue.gameObject.SetActive(true);
        }
        else
        {
            m_imgFlag.sprite = m_pRes.Get_Icon(EIcon.NATION, m_nNation);
        }
    }

    public void Set_BG(bool bSelect)
    {
        // Selecting an entry shows the effect object in language mode, or turns the background red
        // in flag mode. Deselecting hides the effect or turns the background white.
        if (m_bOnlyLanguage)
        {
            m_objEff.SetActive(bSelect);
        }
        else
        {
            if (bSelect)
            {
                m_imgBG.color = Color.red;
            }
            else
            {
                m_imgBG.color = Color.white;
            }
        }
    }

    // Button
    public void SelectBtn()
    {
        m_pSelectCB.Invoke(this);
    }
}
