/*
 * Shows a castle-grade popup with the grade's name, description and profile outline. It also shows
 * the previous holder's picture, name and guild tag, or a placeholder name when there is no
 * previous holder. Users with the EMPEROR grade get detail and give buttons, while everyone else
 * gets a single detail button. Update reruns Set_UI every frame while the popup is active. Yes
 * hands the user data from slot 1 to the message manager. The extra button closes the popup and
 * may open the previous holder's detail screen.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_King_Give : Mgr, IMsgEvent
{
	[System.Serializable]
	private struct SBtnUI
	{
		public GameObject objBtn;
		public Text txtLabel;
	}

	[System.Serializable]
	private struct SUI
	{
		public Text txtTitle;
		public Image imgProfileOutline;
		public Image imgProfile;
		public CustomText pTxtMsg;
		public Text txtTag;
		public Text txtName;
		public SBtnUI sBtnUIDetail;
		public SBtnUI sBtnUIGive;
		public SBtnUI sBtnUIDetail_Only;
	}

	[SerializeField]
	private Msg_King_Give.SUI m_sUI;

	private int m_nMsgNo;

	private object[] m_aobjValue;

	private int m_nIdx;

	private string m_strInfo;

	private string m_strTagName;

	private long m_lUID;

	private bool m_isKing;

	private Default_User_Data m_pUserData;

	private Default_User_Data m_pPrevUserData;

	private TAtkCastleGradeData m_pACgradeData;

	public void Set_Active(int nMsgNo, object[] aobjValue)
	{
		this.m_nMsgNo = nMsgNo;
		this.m_aobjValue = aobjValue;
		// Slots 1 to 4 must hold user data, grade data, the previous holder (null when there is
		// none) and a bool. Slot 0 is not read here, but the whole array still goes to
		// Get_PopupMsg.
		this.m_pUserData = (Default_User_Data)aobjValue[1];
		this.m_pACgradeData = (TAtkCastleGradeData)aobjValue[2];
		this.m_pPrevUserData = (Default_User_Data)aobjValue[3];
		this.m_isKing = (bool)aobjValue[4];
		this.Set_UI();
		if (this.m_pUser.m_eAtkCastleUserGrade == EAtkCastleUserGrade.EMPEROR)
		{
			this.m_sUI.sBtnUIDetail.objBtn.SetActive(true);
			this.m_sUI.sBtnUIGive.objBtn.SetActive(true);
			this.m_sUI.sBtnUIDetail_Only.objBtn.SetActive(false);
		}
		else
		{
			this.m_sUI.sBtnUIDetail.objBtn.SetActive(false);
			this.m_sUI.sBtnUIGive.objBtn.SetActive(false);
			this.m_sUI.sBtnUIDetail_Only.objBtn.SetActive(true);
		}
		this.m_sUI.pTxtMsg.text = this.m_pStr.Get_PopupMsg(this.m_nMsgNo, this.m_aobjValue);
		this.m_sUI.sBtnUIGive.txtLabel.text = this.m_pStr.Get_InterMsg(795);
		this.m_sUI.sBtnUIDetail.txtLabel.text = this.m_pStr.Get_InterMsg(214);
		this.m_sUI.sBtnUIDetail_Only.txtLabel.text = this.m_pStr.Get_InterMsg(214);
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs once per frame while active, so any change to the referenced grade or holder data
	/// appears on the next frame.
	/// </summary>
	private void Update()
	{
		this.Set_UI();
	}

	private void Set_UI()
	{
		this.m_sUI.pTxtMsg.text = this.m_pACgradeData.strInfo;
		this.m_sUI.txtTitle.text = this.m_pACgradeData.strName;
		this.m_pRes.Set_ProFileOutLineImg(this.m_sUI.imgProfileOutline, this.m_pACgradeData.eGrade, false);
		if (this.m_pPrevUserData != null)
		{
			this.m_sUI.imgProfile.gameObject.SetActive(true);
			this.m_pRes.Set_ProFileImg(this.m_pPrevUserData.m_lImgIdx, false, this.m_sUI.imgProfile, null, null, null);
			this.m_sUI.txtName.text = this.m_pPrevUserData.m_strName;
			// Brackets are added only around a non-empty guild tag, so a player without a guild
			// never shows a bare "[]".
			if (this.m_pPrevUserData.m_strGuildTag.Length > 0)
			{
				this.m_sUI.txtTag.text = new StringBuilder().AppendFormat("[{0}]", this.m_pPrevUserData.m_strGuildTag).ToString();
			}
			else
			{
				this.m_sUI.txtTag.text = this.m_pPrevUserData.m_strGuildTag;
			}
		}
		else
		{
			// With no previous holder, there is nobody to look up, so the detail-only button is
			// hidden and the name shows a placeholder.
			this.m_sUI.sBtnUIDetail_Only.objBtn.SetActive(false);
			this.m_sUI.imgProfile.gameObject.SetActive(false);
			this.m_sUI.txtName.text = this.m_pStr.Get_InterMsg(794);
			this.m_sUI.txtTag.text = string.Empty;
		}
	}

	public void EtcBtn()
	{
		// Closes the popup first. The detail screen opens only if the user info check later
		// reports code 0; any other code leaves just the popup closed.
		this.m_pMsg.NoBtn();
		if (this.m_pPrevUserData != null)
		{
			this.m_pPrevUserData.Check_UserInfo(0, delegate(int nCode)
			{
				if (nCode == 0)
				{
					// The state change runs before m_tfNowInter is read, so the detail component
					// is looked up on whatever that transform holds after the change.
					this.m_pInter.State_Change(EInterState.Inter_UserDetailInfo_Guild, false);
					this.m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(this.m_pPrevUserData);
				}
			});
		}
	}

	public void YesBtn()
	{
		this.m_pMsg.EtcObj(this.m_pUserData);
	}

	public void NoBtn()
	{
		this.m_pMsg.NoBtn();
	}
}
