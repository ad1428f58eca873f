/*
 * Popup whose message text is rebuilt every frame from a Sync_Time argument. Set_Active stores the
 * message number and arguments, Update calls Set_Time each frame, and the Yes and No buttons
 * forward to the message manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_SyncYes : Mgr, IMsgEvent {
    [SerializeField] private CustomText m_pTxtMsg;
    private int m_nMsgNo;
    private object[] m_aobjValue;
    private Sync_Time m_pSTime;
    private string m_strMsg;

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_nMsgNo = nMsgNo;
        m_aobjValue = aobjValue;

        // Message 94 reads only the Sync_Time; every other number also expects a string at index
        // 1.
        switch (m_nMsgNo)
        {
            case 94:
                m_pSTime = (Sync_Time)m_aobjValue[0];
                break;
            default:
                m_pSTime = (Sync_Time)m_aobjValue[0];
                m_strMsg = (string)m_aobjValue[1];
                break;
        }

        m_pTxtMsg.text = m_pStr.Get_PopupMsg(m_nMsgNo, m_aobjValue);
        gameObject.SetActive(true);
    }

    void Update()
    {
        Set_Time();
    }

    public void Set_Time()
    {
        switch (m_nMsgNo)
        {
            case 94:
                m_pTxtMsg.text = m_pStr.Get_PopupMsg(m_nMsgNo, m_aobjValue);
                break;
            default:
                // A positive Get_Time(true) is displayed as zero; otherwise its negation is shown,
                // e.g. -45 is formatted as Get_Time(0, 45).
                if (((Sync_Time)m_aobjValue[0]).Get_Time(true) > 0)
                {
                    m_pTxtMsg.text = new StringBuilder().AppendFormat("{0}\n\n {1} : {2}"
                        , m_strMsg
                        , m_pStr.Get_InterMsg(197)
                        , m_pStr.Get_Time(0, 0)).ToString();
                }
                else
                {
                    m_pTxtMsg.text = new StringBuilder().AppendFormat("{0}\n\n {1} : {2}"
                        , m_strMsg
                        , m_pStr.Get_InterMsg(197)
                        , m_pStr.Get_Time(0, -((Sync_Time)m_aobjValue[0]).Get_Time(true))).ToString();
                }
                break;
        }
    }

    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
}
