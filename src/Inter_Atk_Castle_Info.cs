/*
 * Shows a description panel for a king or tower world object and moves the main camera to frame
 * it. Init saves the camera's position and orthographic size, picks a vertical offset and view
 * height from the object type, and asks Camera_Move to frame that point against a screen anchor.
 * It then fills the title and text from the object's build data. CloseBtn restores the saved
 * camera values before leaving, so Init must run before the panel is used or closed.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using LOOM;
using LOOM.Network;

public class Inter_Atk_Castle_Info : Mgr, IInterEvent
{	
	[Serializable]
	struct SInfoUI
	{
		public ScrollRect 	pScroll;
		public Text 		txtInfo;
	}

	[Serializable]
	struct SUI
	{
		public SInfoUI 		sInfo;
		public UITItle		pTitle;
	}

	[SerializeField]
		SUI			 		m_sUI;
	[SerializeField]
		RectTransform		m_rtfBuildViewPos;

		Vector3				m_vOri_CamPos;
		float 				m_fOri_CamHeight;
		/// <summary>
		/// Set by Init; Set_UI reads its build table index, so every rebuild assumes Init ran
		/// first.
		/// </summary>
		WorldObj_KingTower	m_pObj;

	//=========================================================
	// Interface Function
	//=========================================================
	public 	void	Set_Active()	{}

	public 	void	BackCall()
	{
		Set_UI();

		gameObject.SetActive( true );
	}

	public 	void	UI_Reset()
	{
		Set_UI();
	}

	// NextCommandBtn
	public void		CloseBtn()
	{
		( Camera.main.transform ).position 		= m_vOri_CamPos;
		Camera.main.orthographicSize = m_fOri_CamHeight;
		m_pInter.Back_StateChange();	
	}

	public void 	Init( WorldObj_KingTower pObj,Vector3 vKingTowerPos )
	{
		m_pObj = pObj;
		m_vOri_CamPos 			= Camera.main.transform.position;//Camera 위치 저장.
		m_fOri_CamHeight 				= Camera.main.orthographicSize;
		float cHeight 	= 20;

		#region Set Position.
		// KING raises the target by 25 with view height 25, and TOWER raises it by 15 with height
		// 20. Any other type logs and keeps the given point with the default height 20.
		switch(m_pObj.m_eType)
		{
		case EWorldObj_Type.KING:
			vKingTowerPos = new Vector3( vKingTowerPos.x, vKingTowerPos.y + 25, vKingTowerPos.z );
			cHeight = 25;
			break;
		case EWorldObj_Type.TOWER:
			vKingTowerPos = new Vector3( vKingTowerPos.x, vKingTowerPos.y + 15, vKingTowerPos.z );
			cHeight = 20;
			break;
		default:
			Debug.Log("Init Error"); 
			break;
		}
		#endregion
		Camera.main.transform.GetComponent<Camera_Move>().Cam_Move_ViewPort(m_rtfBuildViewPos.position , vKingTowerPos,cHeight);
		Set_UI();
		gameObject.SetActive (true);
	}

	void Set_UI()
	{
		TBuildData pBuildData = m_pTool.m_apBuild[ m_pObj.m_pData.nToolIdx ];
		m_sUI.pTitle.Set_Title( pBuildData.strName );
		m_sUI.sInfo.txtInfo.text = pBuildData.strInfo;
		Set_Info();
	}

	/// <summary>
	/// Scrolling is enabled only when the text's preferred height exceeds the mask; otherwise
	/// scrolling and its scrollbar are turned off and the text keeps the mask height. Example: mask
	/// 300 and text 450 give a 450-high scrollable text.
	/// </summary>
	void Set_Info()
	{
		m_sUI.sInfo.txtInfo.SetNativeSize();

		RectTransform pRtfMask = m_sUI.sInfo.pScroll.GetComponent< RectTransform >();

		float fHeight = pRtfMask.rect.height;
		if( fHeight < m_sUI.sInfo.txtInfo.preferredHeight )
		{
			fHeight = m_sUI.sInfo.txtInfo.preferredHeight;
			m_sUI.sInfo.pScroll.enabled = true;
		}
		else
		{
			m_sUI.sInfo.pScroll.enabled = false;
			m_pUtil.Set_Active_Scrollbar( m_sUI.sInfo.pScroll, false );
		}

		m_sUI.sInfo.txtInfo.rectTransform.sizeDelta = new Vector2( 0, fHeight );
		m_sUI.sInfo.txtInfo.rectTransform.anchoredPosition = Vector2.zero;
	}
}
