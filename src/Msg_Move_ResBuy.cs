using UnityEngine;

/// <summary>
/// Asks whether to go and buy what is short: popup message nMsgNo (6) with the name of the short
/// resource or of the cash in aobjValue[0]. Yes goes where the caller's delegate leads (the
/// resource or cash shop), No closes.
/// </summary>
public class Msg_Move_ResBuy : Mgr, IMsgEvent
{
	[SerializeField]
	private CustomText	m_pTxtMsg;

	public void Set_Active(int nMsgNo, object[] aobjValue)
	{
		m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);

		gameObject.SetActive(true);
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
