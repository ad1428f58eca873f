using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One-line chat preview on the city and world screens: the newest message of the channel last
/// chosen in the chat screen (PlayerPrefs "ChatViewPos": 0 all, 1 guild). A tap opens the chat
/// screen.
/// </summary>
public class Last_ChatData : Mgr
{
	[SerializeField]
	private Text		m_txtName;
	[SerializeField]
	private Text		m_txtMsg;

	private int			m_nChatPos;
	private Chat_Data	m_pShowChat;

	/// <summary>
	/// Re-reads the chosen channel and shows its newest message.
	/// </summary>
	public void Change_ChatPos()
	{
		m_nChatPos = PlayerPrefs.GetInt("ChatViewPos", 0);
		m_pShowChat = null;
		Set_UI();
	}

	public void ChatBtn()
	{
		m_pInter.State_Change(EInterState.Inter_Chatting, false);
	}

	void OnEnable()
	{
		Change_ChatPos();
	}

	void Update()
	{
		// Messages arrive at any time, so the newest one is compared every frame.
		if (Get_LastChat() != m_pShowChat)
		{
			Set_UI();
		}
	}

	private void Set_UI()
	{
		m_pShowChat = Get_LastChat();

		if (m_pShowChat == null)
		{
			m_txtName.text = string.Empty;
			m_txtMsg.text = string.Empty;
			return;
		}

		m_txtName.text = m_pShowChat.m_apUser[0].m_strName;
		m_txtMsg.text = m_pUtil.Get_ColorCodeChange(m_pShowChat.Get_Msg());
	}

	private Chat_Data Get_LastChat()
	{
		System.Collections.Generic.List<Chat_Data> listChat = (m_nChatPos == 1) ? m_pUser.m_listChat_Guild : m_pUser.m_listChat_All;
		if (listChat == null || listChat.Count == 0)
		{
			return null;
		}
		// Message ids grow with time, so the highest id is the newest message.
		Chat_Data pLast = listChat[0];
		for (int i = listChat.Count - 1; i > 0; i--)
		{
			if (listChat[i].m_nIdx > pLast.m_nIdx)
			{
				pLast = listChat[i];
			}
		}
		return pLast;
	}
}
