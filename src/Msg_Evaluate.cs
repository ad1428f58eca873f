/*
 * Shows popup message 73 with the caller's values. Yes sends REQ_USER_EVALUATE and confirms the
 * popup only inside the reply callback; No closes it at once.
 */
using UnityEngine;

public class Msg_Evaluate : Mgr, IMsgEvent
{
    #region UI
    [SerializeField]
    private CustomText m_pTxtMsg;
    #endregion

    object[] m_aobjValue;
    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_aobjValue = aobjValue;
        m_pTxtMsg.text = m_pStr.Get_PopupMsg(73, m_aobjValue);
        gameObject.SetActive(true);
    }

    public void YesBtn()
    {
        m_pNet.PushCmd(EProtocol.REQ_USER_EVALUATE, true, null, (NetData data, ushort ushOutCode) =>
        {
            m_pMsg.YesBtn();
        });
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
}
