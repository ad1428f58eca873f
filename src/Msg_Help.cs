/*
 * Shows the help text selected by the EHelpInfo in the first value, then resizes the text box to
 * fit and centres it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Help : Mgr, IMsgEvent
{
    #region UI
    [SerializeField]
    private CustomText m_pTxtMsg;
    #endregion

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        EHelpInfo eHelp = (EHelpInfo)aobjValue[0];
        m_pTxtMsg.text = m_pStr.Get_HelpMsg(eHelp, aobjValue);

        // Only the height changes: the width is kept and the height becomes the text's preferred
        // height, so long help text is not cut off.
        m_pTxtMsg.rectTransform.sizeDelta = new Vector2(m_pTxtMsg.rectTransform.sizeDelta.x, m_pTxtMsg.preferredHeight);
        m_pTxtMsg.rectTransform.anchoredPosition = Vector2.zero;

        gameObject.SetActive(true);
    }
}
