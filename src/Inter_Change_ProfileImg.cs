/*
 * Shows a picker of base profile images and a second option that opens a gallery, and sends the
 * chosen base image index to the server. Set_Active seeds the selection from the user's stored
 * image index, and Set_UI then rebuilds the image grid, the button labels and the focus marker.
 * Select_Img keeps m_nSelectPos and the marker position in step. Normal_Change later sends that
 * value, and only a successful reply writes it back to the user and leaves the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using GlobalDefine;

public class Inter_Change_ProfileImg : Mgr, IInterEvent
{
	#region System variable
	[SerializeField] SUI m_sUI;

	int		m_nSelectPos;
	#endregion

	#region System function
	#endregion

	#region User function
	public void					Set_Active(){
		// A stored index of 100 or more counts as no base image, and -1 hides the focus marker;
		// for example, 3 selects child 3 and 150 gives -1.
		m_nSelectPos = ( m_pUser.m_lImgIdx < 100 ) ? ( int )m_pUser.m_lImgIdx : -1;
		Set_UI();

		gameObject.SetActive( true );
	}
	public void					BackCall(){
		Set_UI();
		gameObject.SetActive( true );
	}
	public void					UI_Reset(){
		Set_UI();
	}
	public void					CloseBtn(){
		m_pInter.Back_StateChange();
	}

	void						Set_UI(){
		m_sUI.pTitle.Set_Title( m_pStr.Get_InterMsg( 689 ) );

		for ( int i = m_sUI.tfBaseImgList.childCount-1; -1 < i; --i ){
			Image imgProfile = m_sUI.tfBaseImgList.GetChild( i ).GetChild( 0 ).GetComponent<Image>();
			// Child positions start at 0 but icon ids start at 1, so child 0 shows icon 1 and
			// child 5 shows icon 6.
			imgProfile.sprite = m_pRes.Get_Icon( EIcon.USER_PROFILE, i+1 );
		}

		m_sUI.asBtn[ 0 ].txtName.text = m_pStr.Get_InterMsg( 690 );
		m_sUI.asBtn[ 1 ].txtName.text = m_pStr.Get_InterMsg( 691 );
		// If the player holds this item, the second button shows its icon and "name xcount";
		// otherwise the icon is hidden and the label shows the price of a fixed shop entry, drawn
		// at a larger scale.
		Bag_Item_Data pItem = m_pUser.Search_Item( EItemKind.EXPENDABILITYITEM, 7 );
		TShopData pGoods;
		if ( pItem != null ){
			pGoods = pItem.m_pShop;

			m_sUI.asBtn[ 1 ].imgIcon.enabled = true;
			m_sUI.asBtn[ 1 ].imgIcon.sprite = m_pRes.Get_Icon( EIcon.SHOP_USERSKILL, pGoods.nIcon );
			m_sUI.asBtn[ 1 ].txtLabel.text = new System.Text.StringBuilder().AppendFormat( "{0} x{1}", pGoods.strName, pItem.m_nCnt ).ToString();
			m_sUI.asBtn[ 1 ].txtLabel.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1f);
		}
		else{
			pGoods = m_pTool.m_apShop[ 161 ];

			m_sUI.asBtn[ 1 ].imgIcon.enabled = false;
			m_sUI.asBtn[ 1 ].txtLabel.text = pGoods.Get_Price( 1 );
			m_sUI.asBtn[ 1 ].txtLabel.rectTransform.localScale = new Vector3(2.5f, 2.5f, 1f);
		}

		// Re-applies the current selection so the marker lines up with the rebuilt grid.
		Select_Img( m_nSelectPos );
	}
	public void					Select_Img(int nPos){
		// Any value outside 0 to 99, including -1, hides the marker but is still stored as the
		// selection.
		if ( nPos < 0 || 99 < nPos ){
			m_sUI.tfFocus.gameObject.SetActive( false );
		}
		else{
			m_sUI.tfFocus.gameObject.SetActive( true );
			m_sUI.tfFocus.position = m_sUI.tfBaseImgList.GetChild( nPos ).GetChild( 0 ).position;
		}
		m_nSelectPos = nPos;
	}
	public void					Normal_Change(){
		object[]	aobjData = new object[ 1 ];
		// Narrowed to sbyte, which holds -1 and every index from 0 to 99 unchanged.
		aobjData[ 0 ] = ( sbyte )m_nSelectPos;

		m_pNet.PushCmd( EProtocol.REQ_USER_ICON_SET, true, aobjData, ( NetData data, ushort ushOutCode ) => {
			switch ( ushOutCode ){
			case (ushort)EResultLabel.SUCCESS :
				// The local index changes only on success, so a failed request keeps the previous
				// image.
				m_pUser.m_lImgIdx = m_nSelectPos;

				CloseBtn();
				break;
			default :{
				m_pNet.Start_ErrorMsg_Base( null );
				break;
				}
			}
		});
	}
	public void					Photo_Change(){
		// State_Change must run first so that m_tfNowInter refers to the gallery before Set_Mode
		// is called on it.
		m_pInter.State_Change( EInterState.Inter_Gallery_list, false );
		( m_pInter.m_tfNowInter.GetComponent<Inter_Gallery_list>() ).Set_Mode( 0 );
	}
	#endregion

    #region Editor Struct
	[System.Serializable] struct SBtnUI {
		public Image		imgIcon;
		public Text			txtLabel;
		public Text			txtName;
	}
    [System.Serializable] struct SUI {
		public UITItle		pTitle;
		public SBtnUI[]		asBtn;
		public Transform	tfBaseImgList;	/* tfFocus 는 tfBaseImgList 의 프로필 이미지 Transform 을 참조로 위치한다	*/
		public Transform	tfFocus;
	}
	#endregion
}
