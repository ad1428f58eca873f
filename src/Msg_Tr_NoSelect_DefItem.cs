/*
 * Warning popup with four texts taken from popup messages 20, 21, 22 and 19, and a checkbox bound
 * to option state 2 of the shared manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Tr_NoSelect_DefItem : Mgr, IMsgEvent
{
    [SerializeField] private Text m_txtTitle;
    [SerializeField] private Text m_txtWarning;
    [SerializeField] private Text m_txtInfo;
    [SerializeField] private Text m_txtCheck;
    [SerializeField] private GameObject m_objCheckMark;
    [SerializeField] private Image m_imgCheckBg;

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_txtTitle.text = m_pStr.Get_PopupMsg(20, aobjValue);
        m_txtWarning.text = m_pStr.Get_PopupMsg(21, aobjValue);
        m_txtCheck.text = m_pStr.Get_PopupMsg(22, aobjValue);
        m_txtInfo.text = m_pStr.Get_PopupMsg(19, aobjValue);
        Set_CheckUI();
        gameObject.SetActive(true);
    }

    void Set_CheckUI()
    {
        // The mark shows on a yellow background while option 2 is false; true gives a white
        // background and no mark.
        m_objCheckMark.SetActive(!m_pMgr.m_abOptionState[2]);
        if (!m_pMgr.m_abOptionState[2])
        {
            m_imgCheckBg.color = Color.yellow;
        }
        else
        {
            m_imgCheckBg.color = Color.white;
        }
    }

    /// <summary>
    /// Flips the option stored in m_pMgr, not a local copy, then redraws the checkbox.
    /// </summary>
    public void CheckDefItemBtn()
    {
        m_pMgr.m_abOptionState[2] = !m_pMgr.m_abOptionState[2];
        Set_CheckUI();
    }

    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    public void EtcBtn()
    {
        m_pMsg.EtcBtn();
    }
}
