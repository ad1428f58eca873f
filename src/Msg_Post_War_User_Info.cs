/*
 * Lists the users of one side of a war in a popup. Set_Active reads the attack side, that side's
 * guild info and, for a guild other than the player's, an int handed to each list item. It sets a
 * blue or red title, creates one item per user, stacks the items downward by the height each one
 * reports, and sizes the list to their sum.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Post_War_User_Info : Mgr, IMsgEvent
{
	[Serializable]
	private struct SUI
	{
		public Image imgBG;

		public Text txtTitle;

		public RectTransform rtfList;

		public RectTransform rtfPrefab;
	}

	[SerializeField]
	private Msg_Post_War_User_Info.SUI m_sUI;

	[SerializeField]
	private Sprite[] m_asprTitleBG;

	public void Set_Active(int nMsgNo, object[] aobjValue)
	{
		EAtkPos eAtkPos = (EAtkPos)aobjValue[0];
		Post_WarGuildInfo item = (Post_WarGuildInfo)aobjValue[1];
		this.m_sUI.txtTitle.text = this.m_pStr.Get_InterMsg(0x160 + (int)eAtkPos);
		// MY_FIGHT selects blue and title background 0; every other side gets red and background
		// 1.
		this.m_sUI.imgBG.color = ((eAtkPos != EAtkPos.MY_FIGHT) ? Color.red : Color.blue);
		this.m_sUI.imgBG.sprite = ((eAtkPos != EAtkPos.MY_FIGHT) ? this.m_asprTitleBG[1] : this.m_asprTitleBG[0]);
		float fListH = 0f;
		int count = item.m_listUser.Count;
		this.m_pUtil.Load_Prefab_List(count, this.m_sUI.rtfList, this.m_sUI.rtfPrefab);
		float fPosY = 0f;
		for (int i = 0; i < count; i++)
		{
			RectTransform rectTrans = this.m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();
			rectTrans.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rectTrans.localScale = Vector3.one;
			rectTrans.anchoredPosition = new Vector2(0f, fPosY);
			float fItemH;
			// For the player's own guild the value 30 is passed and aobjValue[2] is not read, so
			// that case needs only two arguments.
			if (this.checkMyPos(item))
			{
				fItemH = rectTrans.GetComponent<Post_War_User_Info_ListItem>().Set_Data(item.m_strTag, 30, item.m_listUser[i]);
			}
			else
			{
				fItemH = rectTrans.GetComponent<Post_War_User_Info_ListItem>().Set_Data(item.m_strTag, (int)aobjValue[2], item.m_listUser[i]);
			}
			// Example: item heights 40 and 60 place the items at y 0 and -40 and make the list 100
			// tall.
			fPosY -= fItemH;
			fListH += fItemH;
		}
		this.m_sUI.rtfList.sizeDelta = new Vector2(this.m_sUI.rtfList.sizeDelta.x, fListH);
	}

	public void YesBtn()
	{
		this.m_pMsg.YesBtn();
	}

	public void NoBtn()
	{
		this.m_pMsg.NoBtn();
	}

	/// <summary>
	/// True when the guild's tag equals the player's guild tag; false when either the guild or
	/// m_pUser is null.
	/// </summary>
	public bool checkMyPos(Post_WarGuildInfo pGuild)
	{
		return pGuild != null && this.m_pUser != null && pGuild.m_strTag == this.m_pUser.m_pGuild.m_strTag;
	}
}
