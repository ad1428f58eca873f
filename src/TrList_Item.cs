using System.Text;
using UnityEngine;
using UnityEngine.UI;

//==========================================================
// <T>보유 보물 리스트 아이템</T>
//==========================================================
public class TrList_Item : Mgr
{
	[System.Serializable]
	struct SUI
	{
		public Text txtNone;			//보물을 등록 할 수 있을 때 나타나는 텍스트
		public Image imgIcon;			//보물 아이콘
		public Image imgNameBG;			//보물이 장착된 장수의 정보 변화
		public Text txtName;			//보물 이름
		public GameObject objSelect;	//보물 선택 표시
		public GameObject objSkillCheck;//보물 스킬 보유 체크
		public RectTransform rtfInfoRect;//보물 정보 팝업
	}
	[SerializeField]
	SUI m_sUI = new SUI();

	public Treasure m_pTr;		//보물 데이터
	OneParamDelegate m_bSelectCB;	//선택 버튼 눌렀을 때 호출 함수
	Vector3 m_v3Point;			//팝업 생성 지점
	bool m_bInfoCheck;			//팝업 생성 여부 체크

	#region Public Function
	//========================================
	/// <summary>UI 생성</summary>
	/// <param name="pTr">표시할 보물</param>
	/// <param name="bCB">선택버튼을 눌렀을 때 호출 함수</param>
	public void Set_Data(Treasure pTr, OneParamDelegate bCB = null)
	{
		m_pTr		= pTr;
		m_bSelectCB	= bCB;

		View_SelectMake(false);
		Set_UI();

		m_bInfoCheck= false;
	}
	#endregion

	#region UI Function
	void Set_UI()
	{
		//보물 정보가 없을 경우
		if(m_pTr == null)
		{
			//빈공간 보물 설치 버튼 체크하여 텍스트 변경
			if(null != m_sUI.txtNone)
			{
				m_sUI.txtNone.gameObject.SetActive(true);
				// An empty slot shows message 140 in the treasure-set state and message 137 in
				// every other state.
				if(m_pInter.m_eState == EInterState.Inter_Tr_Set)
				{
					m_sUI.txtNone.text		= m_pStr.Get_InterMsg(140);
				}
				else
				{
					m_sUI.txtNone.text	= m_pStr.Get_InterMsg(137);
				}
			}
			m_sUI.imgIcon.gameObject.SetActive(false);
			m_sUI.objSkillCheck.gameObject.SetActive(false);
			m_sUI.txtName.text			= string.Empty;
		}
		else
		{
			if(null != m_sUI.txtNone)
			{
				m_sUI.txtNone.gameObject.SetActive(false);
			}
			m_sUI.imgIcon.gameObject.SetActive(true);
			m_sUI.imgIcon.sprite		= m_pRes.Get_Icon(EIcon.TR, m_pTr.m_pTTr.shIcon);
			m_sUI.imgIcon.SetNativeSize();

			m_sUI.objSkillCheck.gameObject.SetActive((m_pTr.m_nSkill > 0));
			m_sUI.txtName.text			= m_pTr.Get_Name(0);
		}
	}
	//========================================
	/// <summary>보물 선택 표시 보여줄지 체크</summary>
	/// <param name="bView">표시 여부</param>
	public void View_SelectMake(bool bView)
	{
		//선택 표시 유무 설정
		if(null != m_sUI.objSelect)
		{
			//선택표시는 0.6초의 애니메이션으로 깜박이도록 설정
			m_sUI.objSelect.GetComponent<SelectMark_Ani>().Set_Color(0.6f, Color.red);
			m_sUI.objSelect.SetActive(bView);
		}
	}
	//========================================
	/// <summary>선택 버튼을 눌렀을 때 호출 함수</summary>
	public void SelectBtn() {
		if(m_bSelectCB != null)
		{
			m_bSelectCB(m_pTr);
		}
	}
	//========================================
	void Update()
	{
		int iCount	= Input.touchCount;
		if (iCount > 0)
		{
			// Only the first touch is looked at. A touch anywhere on screen reaches every list
			// item, and each item filters by its own rect in TouchPress.
			switch (Input.GetTouch(0).phase)
			{
				case TouchPhase.Began:
					TouchPress();
				break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					TouchMove();
				break;
				case TouchPhase.Ended:
					TouchReleased();
				break;
			}
		}
	}
	//========================================
	/// <summary>터치 했을 때 유격값을 검색하여 터치를 취소 시킴</summary>
	public void TouchMove()
	{
		if (m_bInfoCheck)
		{
			// Moving more than 10 pixels on either axis from the press point counts as a drag,
			// such as a scroll, and closes the popup.
			if ((m_v3Point.x + 10 < Input.mousePosition.x) ||
				(m_v3Point.x - 10 > Input.mousePosition.x) ||
				(m_v3Point.y + 10 < Input.mousePosition.y) ||
				(m_v3Point.y - 10 > Input.mousePosition.y))
			{
				TouchReleased();
			}
		}
	}
	//========================================
	/// <summary>터치를 떼면 팝업 창을 삭제</summary>
	void TouchReleased()
	{
		m_pMsg.OneLineClose();
		m_bInfoCheck				= false;
	}
	//========================================
	/// <summary>터치를 누른 시점에서 팝업이 보일 체크</summary>
	public void TouchPress()
	{
		if(null == m_sUI.rtfInfoRect)
		{
			return;
		}

		if (!RectTransformUtility.RectangleContainsScreenPoint(m_sUI.rtfInfoRect, Input.mousePosition))
			return;

		// This flag is set even for an empty slot, so a drag or release on an empty slot still
		// calls OneLineClose.
		m_bInfoCheck				= true;
		m_v3Point					= Input.mousePosition;
		// The popup is anchored at the top-left corner of the info rect, in world space.
		float fPosx					= m_sUI.rtfInfoRect.position.x + m_sUI.rtfInfoRect.rect.x;
		float fPosY					= m_sUI.rtfInfoRect.position.y + m_sUI.rtfInfoRect.rect.y + m_sUI.rtfInfoRect.rect.height;

		if(null != m_pTr)
		{
			StringBuilder strInfo	= new StringBuilder();
			strInfo.Append("<size=15>");
			// Messages 23 to 25 are the labels for stats 0 to 2. The same mapping is used by
			// Tr_Manage_List_Item.
			for(int i = 0; i < 3; ++i)
			{
				strInfo.Append(m_pStr.Get_InterMsg(23 + i));
				strInfo.Append(" : ");
				strInfo.Append(m_pTr.Get_Stat(i));
				strInfo.Append("\n");
			}
			strInfo.Append("</size>");
			
			strInfo.Append(m_pStr.Get_InterMsg(139));
			strInfo.Append("<size=12>\n");
			strInfo.Append("</size>");
			if(null != m_pTr.m_pTSkill)
			{
				strInfo.Append(m_pTr.m_pTSkill.Get_Info(m_pTr.m_nLV));
			}
			else
			{
				strInfo.Append(m_pStr.Get_InterMsg(136));
			}

			m_pMsg.Set_OneLineInfo(strInfo.ToString(), new Vector3(fPosx, fPosY, 0));
		}
	}
	//========================================
	/// <summary>보물 스텟 상승 수치 검색</summary>
	/// <param name="eStat">검색할 스텟</param>
	/// <param name="nBStat">비교 수치</param>
	public void StatCheck(int eStat, int nBStat)
	{
		int nStat	= m_pTr.Get_Stat(eStat);
		// The name background turns reddish when this treasure's stat is below nBStat, bluish when
		// it is above, and white when they are equal.
		m_sUI.imgNameBG.color	= nStat < nBStat ? new Color(1f, 0.38431372549019607843137254901961f, 0.38823529411764705882352941176471f) : nStat > nBStat ? new Color(0.38431372549019607843137254901961f, 0.4f, 1f) : Color.white;
	}
	//========================================
	/// <summary>보물 미육성 텍스트 삭제</summary>
	public void Delete_TrNoneText()
	{
		// This assumes txtNone is assigned. Set_UI treats txtNone as optional, but this method
		// does not check it.
		m_sUI.txtNone.text	= m_pStr.Get_InterMsg(136);
	}
	#endregion
}
