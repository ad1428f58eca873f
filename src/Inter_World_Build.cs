/*
 * Runs the interactive placement of a building on the world tile map, either moving the user's own
 * castle (modes -1 and -2) or placing a guild building (other non-zero modes, used as an index
 * into m_apBuild). Set_Mode spawns a preview object at a tile and fills a two-entry menu. While
 * the preview exists, Update feeds mouse input through Camera_Move to TouchPress, TouchMove and
 * TouchReleased. Those handlers drag the preview tile by tile, pan the camera near screen edges,
 * and keep the menu over the preview. OKBtn validates the chosen tile and sends the castle move or
 * guild build request. A success code, or CloseBtn, leads to Close, which removes the preview and
 * returns to the base interface.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_World_Build : Mgr, IInterEvent
{
	/// <summary>
	/// Preview object being placed; null means nothing is being placed, which also stops Update.
	/// </summary>
	private Transform m_tfBuild;
	private Camera_Move m_pCamMove;
	[SerializeField]
	private Transform m_tfMenu;
	[SerializeField]
	private Inter_World_Build.SMenu[] m_apMenu;
	[SerializeField]
	private Text m_txtName;
	[SerializeField]
	private Sprite m_sprBuild;
	/// <summary>
	/// 0 closes at once, -1 and -2 are castle moves, other values are EBuildName values for guild
	/// buildings.
	/// </summary>
	private int m_nMode;
	private int m_nTileX;
	private int m_nTileY;
	/// <summary>
	/// Footprint in tiles, used to centre the menu over the preview.
	/// </summary>
	private int m_nSize;
	/// <summary>
	/// The castle removed from the world while its preview is shown, kept so CloseBtn can put it
	/// back.
	/// </summary>
	private WC_UserCastle m_pUserCastle;
	/// <summary>
	/// True while the current press started on the preview, so drags move the building.
	/// </summary>
	private bool m_bSelect;

	public void Set_Active()
	{
		this.m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
		base.gameObject.SetActive(true);
	}

	public void BackCall()
	{
		this.m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
		base.gameObject.SetActive(true);
	}

	public void UI_Reset()
	{
	}

	/// <summary>
	/// Close runs first, then in castle modes the removed castle is re-added, or tiles are reloaded
	/// when none was found.
	/// </summary>
	public void CloseBtn()
	{
		this.Close();
		switch (this.m_nMode)
		{
		case -2:
		case -1:
			if (this.m_pUserCastle != null)
			{
				this.m_pWCObj.Add_UserCastle(this.m_pUserCastle);
			}
			else
			{
				this.m_pWCObj.Check_LoadTile(true);
			}
			break;
		}
	}

	public void Set_Mode(int nMode, int nTileX, int nTileY)
	{
		this.m_nMode = nMode;
		this.m_nTileX = nTileX;
		this.m_nTileY = nTileY;
		this.m_pUserCastle = null;
		this.m_bSelect = false;
		// Destroys any preview left from an earlier Set_Mode before the new mode is set up.
		if (this.m_tfBuild != null)
		{
			UnityEngine.Object.Destroy(this.m_tfBuild.gameObject, 0f);
			this.m_tfBuild = null;
		}
		if (nMode == 0)
		{
			this.CloseBtn();
			return;
		}
		this.Load_Build();
		this.Set_UI();
	}

	private void Set_UI()
	{
		int nMode = this.m_nMode;
		if (nMode != -2)
		{
			if (nMode != -1)
			{
				this.m_apMenu[0].imgIcon.sprite = this.m_sprBuild;
				this.m_apMenu[0].txtCnt.gameObject.SetActive(false);
				this.m_apMenu[0].txtLabel.text = this.m_pStr.Get_InterMsg(94);
				this.m_txtName.text = this.m_pTool.m_apBuild[this.m_nMode].strName;
			}
			else
			{
				// If the user owns the item, menu entry 0 shows its count, otherwise the price of
				// shop entry 159; mode -2 below does the same with item 9 and shop entry 158.
				Bag_Item_Data bag_Item_Data = this.m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 10);
				TShopData shopData = this.m_pTool.m_apShop[159];
				this.m_txtName.text = shopData.strName;
				this.m_apMenu[0].imgIcon.sprite = this.m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, shopData.nIcon);
				this.m_apMenu[0].txtLabel.text = shopData.strName;
				this.m_apMenu[0].txtCnt.gameObject.SetActive(true);
				if (bag_Item_Data == null)
				{
					this.m_apMenu[0].txtCnt.alignment = TextAnchor.MiddleCenter;
					this.m_apMenu[0].txtCnt.text = new StringBuilder().AppendFormat("</AC> {0}", this.m_pUtil.CommaValue((long)shopData.nPrice)).ToString();
				}
				else
				{
					this.m_apMenu[0].txtCnt.alignment = TextAnchor.MiddleRight;
					this.m_apMenu[0].txtCnt.text = new StringBuilder().AppendFormat("x {0}", bag_Item_Data.m_nCnt).ToString();
				}
			}
		}
		else
		{
			Bag_Item_Data bag_Item_Data2 = this.m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 9);
			TShopData shopData2 = this.m_pTool.m_apShop[158];
			this.m_txtName.text = shopData2.strName;
			this.m_apMenu[0].imgIcon.sprite = this.m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, shopData2.nIcon);
			this.m_apMenu[0].txtLabel.text = shopData2.strName;
			this.m_apMenu[0].txtCnt.gameObject.SetActive(true);
			if (bag_Item_Data2 == null)
			{
				this.m_apMenu[0].txtCnt.alignment = TextAnchor.MiddleCenter;
				this.m_apMenu[0].txtCnt.text = new StringBuilder().AppendFormat("</AC> {0}", this.m_pUtil.CommaValue((long)shopData2.nPrice)).ToString();
			}
			else
			{
				this.m_apMenu[0].txtCnt.alignment = TextAnchor.MiddleRight;
				this.m_apMenu[0].txtCnt.text = new StringBuilder().AppendFormat("x {0}", bag_Item_Data2.m_nCnt).ToString();
			}
		}
		// Scale makes the larger side of the icon rect 69 units, e.g. a 138-wide rect gives 0.5.
		float d = 69f / Mathf.Max(this.m_apMenu[0].imgIcon.rectTransform.rect.width, this.m_apMenu[0].imgIcon.rectTransform.rect.height);
		this.m_apMenu[0].imgIcon.SetNativeSize();
		this.m_apMenu[0].imgIcon.rectTransform.localScale = new Vector3(d, d, 1f);
		this.m_apMenu[1].txtLabel.text = this.m_pStr.Get_InterMsg(277);
		this.m_apMenu[1].txtCnt.gameObject.SetActive(false);
		d = 69f / Mathf.Max(this.m_apMenu[1].imgIcon.rectTransform.rect.width, this.m_apMenu[1].imgIcon.rectTransform.rect.height);
		this.m_apMenu[1].imgIcon.SetNativeSize();
		this.m_apMenu[1].imgIcon.rectTransform.localScale = new Vector3(d, d, 1f);
	}

	private void Load_Build()
	{
		GameObject gameObject;
		switch (this.m_nMode)
		{
		case -2:
		case -1:
			// The current castle object is saved, then taken off the map and hidden, so only the
			// preview is shown.
			this.m_pUserCastle = this.m_pWCObj.Search_UserCastle(this.m_pUser.m_lUID);
			this.m_pWCObj.RemoveUserCastle(this.m_pUser.m_lUID);
			this.m_pWCObj.No_MyCastle(true);
			gameObject = this.m_pWCObj.Load_User_Build_Obj(-1);
			this.m_tfBuild = gameObject.transform;
			gameObject.transform.position = new Vector3((float)(this.m_nTileX * this.m_pMgr.m_nTileW), this.m_pMgr.m_fWY, (float)(this.m_nTileY * this.m_pMgr.m_nTileH));
			// The second argument is true only in mode -2.
			gameObject.GetComponent<WorldObj_User>().Move(true, this.m_nMode == -2);
			this.m_nSize = 2;
			break;
		default:
			this.m_pWCObj.No_MyCastle(false);
			gameObject = this.m_pWCObj.Load_Guild_Build_Obj(this.m_nMode);
			this.m_tfBuild = gameObject.transform;
			gameObject.transform.position = new Vector3((float)(this.m_nTileX * this.m_pMgr.m_nTileW), this.m_pMgr.m_fWY, (float)(this.m_nTileY * this.m_pMgr.m_nTileH));
			gameObject.GetComponent<WorldObj_Guild>().Build(true, this.m_nMode, this.m_pUser.m_pGuild.m_lMark);
			this.m_nSize = 2;
			break;
		}
		this.m_pWCObj.ViewGrid(true);
	}

	private void Set_BuildPos()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Intersects the mouse ray with the world plane y = m_fWY, e.g. origin height 50 above the
		// plane and direction y -0.5 give a distance of 100 along the ray.
		float fHeight = ray.origin.y - this.m_pMgr.m_fWY;
		Vector3 vHit = ray.origin + ray.direction * (-fHeight / ray.direction.y);
		// The int cast truncates, and the result is clamped to tiles 0 to 1199 on both axes.
		this.m_nTileX = (int)(vHit.x / (float)this.m_pMgr.m_nTileW);
		this.m_nTileY = (int)(vHit.z / (float)this.m_pMgr.m_nTileH);
		if (this.m_nTileX < 0)
		{
			this.m_nTileX = 0;
		}
		else if (this.m_nTileX > 1199)
		{
			this.m_nTileX = 1199;
		}
		if (this.m_nTileY < 0)
		{
			this.m_nTileY = 0;
		}
		else if (this.m_nTileY > 1199)
		{
			this.m_nTileY = 1199;
		}
		this.m_tfBuild.position = new Vector3((float)(this.m_nTileX * this.m_pMgr.m_nTileW), this.m_pMgr.m_fWY, (float)(this.m_nTileY * this.m_pMgr.m_nTileH));
		// The outer quarter of the screen on each side is a pan zone.
		float fEdgeW = (float)Screen.width * 0.25f;
		float fEdgeH = (float)Screen.height * 0.25f;
		Vector3 mousePosition = Input.mousePosition;
		if (mousePosition.x < fEdgeW || mousePosition.x > (float)Screen.width - fEdgeW || mousePosition.y < fEdgeH || mousePosition.y > (float)Screen.height - fEdgeH)
		{
			float fMoveX = 0f;
			float fMoveZ = 0f;
			if (mousePosition.x < fEdgeW || mousePosition.x > (float)Screen.width - fEdgeW)
			{
				float fRateX = 1f;
				if (mousePosition.x < fEdgeW)
				{
					// Rate runs from -1 at the left or bottom border to 0 at the inner zone edge,
					// and from 0 to 1 on the right or top, e.g. width 1000 and x 125 give -0.5, so
					// fMoveX is minus one tile width.
					fRateX = mousePosition.x / fEdgeW - 1f;
				}
				else
				{
					fRateX = 1f - ((float)Screen.width - mousePosition.x) / fEdgeW;
				}
				fMoveX = (float)this.m_pMgr.m_nTileW * fRateX * 2f;
			}
			if (mousePosition.y < fEdgeH || mousePosition.y > (float)Screen.height - fEdgeH)
			{
				float fRateY = 1f;
				if (mousePosition.y < fEdgeH)
				{
					fRateY = mousePosition.y / fEdgeH - 1f;
				}
				else
				{
					fRateY = 1f - ((float)Screen.height - mousePosition.y) / fEdgeH;
				}
				fMoveZ = (float)this.m_pMgr.m_nTileH * fRateY * 2f;
				fMoveX = (mousePosition.x - (float)Screen.width * 0.5f) * 0.05f;
			}
			// Rotates the screen-space pan by the camera yaw so it moves along world axes.
			float fYaw = Camera.main.transform.eulerAngles.y * 0.017453292f;
			float fSin = Mathf.Sin(fYaw);
			float fCos = Mathf.Cos(fYaw);
			// Pan speed falls as frame time rises, floored at 0.1, e.g. 0.016 seconds gives 0.284.
			float fSpeed = 0.3f - Time.smoothDeltaTime;
			if (fSpeed < 0.1f)
			{
				fSpeed = 0.1f;
			}
			this.m_pCamMove.Set_Move((fMoveX * fCos + fMoveZ * fSin) * fSpeed, (fMoveZ * fCos - fMoveX * fSin) * fSpeed);
		}
	}

	private void Update()
	{
		if (this.m_tfBuild == null)
		{
			return;
		}
		// The last argument tells Camera_Move whether the preview is not grabbed.
		this.m_pCamMove.MouseMoveCheck(new NoParamDelegate(this.TouchPress), new NoParamDelegate(this.TouchMove), new NetDelegate(this.TouchReleased), !this.m_bSelect);
		// Anchors the menu at the screen position of the preview's centre, half the footprint from
		// its corner tile.
		this.m_tfMenu.transform.position = Camera.main.WorldToScreenPoint(this.m_tfBuild.position + new Vector3((float)(this.m_nSize * this.m_pMgr.m_nTileW), 0f, (float)(this.m_nSize * this.m_pMgr.m_nTileH)) * 0.5f);
	}

	private void TouchPress()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Every collider along the ray is checked, so the preview is found even behind other
		// objects.
		RaycastHit[] asHit = Physics.RaycastAll(ray, Camera.main.farClipPlane);
		this.m_bSelect = false;
		if (asHit != null && asHit.Length > 0)
		{
			for (int i = 0; i < asHit.Length; i++)
			{
				if (this.m_tfBuild == asHit[i].transform)
				{
					this.m_bSelect = true;
					break;
				}
			}
		}
	}

	private void TouchMove()
	{
		if (this.m_bSelect)
		{
			this.Set_BuildPos();
		}
	}

	private void TouchReleased(int nTouchState)
	{
		// State 1 also places the preview at the release point, even without a drag.
		if (nTouchState == 1)
		{
			this.Set_BuildPos();
		}
		this.m_bSelect = false;
	}

	public void OKBtn()
	{
		int nMode = this.m_nMode;
		if (nMode != -2)
		{
			if (nMode != -1)
			{
				if (this.m_tfBuild.GetComponent<WorldObj>().IS_Block())
				{
					return;
				}
				// Only the main and add-size guild buildings ask for a price choice; others build
				// with price type 0.
				EBuildName ebuildName = (EBuildName)this.m_nMode;
				if (ebuildName != EBuildName.WORLD_GUILD_MAIN && ebuildName != EBuildName.WORLD_GUILD_ADD_SIZE)
				{
					this.Build(0);
					return;
				}
				this.m_pMsg.Set_Msg(EMsgPopup.Msg_Guild_Build_SelectPrice, 52, new object[]
				{
					this.m_nMode,
					this.m_nTileX,
					this.m_nTileY
				}, delegate(EMsgBtn eBtn, object objMsg)
				{
					if (eBtn == EMsgBtn.ETC_OBJ)
					{
						// The popup result is flipped, e.g. 0 becomes price type 1.
						this.Build(1 - (int)objMsg);
					}
				});
			}
			else
			{
				// Moving onto the castle's current tile is rejected.
				if (this.m_nTileX == this.m_pUser.m_nPosX && this.m_nTileY == this.m_pUser.m_nPosY)
				{
					this.m_pMsg.Set_CenterMsg(this.m_pStr.Get_CenterMsg(51));
					return;
				}
				if (this.m_pUser.m_shServerNo != this.m_pMgr.m_nServerNo)
				{
					// On a different server, the move is refused once the user's building level
					// for kind 1 reaches the configured limit; otherwise it needs a yes/no
					// confirm.
					if (this.m_pTool.m_alEtcValue[47] <= this.m_pUser.Get_PossessBuildLV(1))
					{
						this.m_pMsg.Set_CenterMsg(this.m_pStr.Get_CenterMsg(50));
						return;
					}
					this.m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 50, null, delegate(EMsgBtn eBtn, object objMsg)
					{
						if (eBtn == EMsgBtn.YES)
						{
							this.Move_Castle();
						}
					});
					return;
				}
				else
				{
					this.Move_Castle();
				}
			}
		}
		else
		{
			if (this.m_nTileX == this.m_pUser.m_nPosX && this.m_nTileY == this.m_pUser.m_nPosY)
			{
				this.m_pMsg.Set_CenterMsg(this.m_pStr.Get_CenterMsg(51));
				return;
			}
			// Mode -2 requires the same server and a target inside the guild's area.
			if (this.m_pUser.m_shServerNo != this.m_pMgr.m_nServerNo)
			{
				this.m_pMsg.Set_CenterMsg(this.m_pStr.Get_CenterMsg(53));
				return;
			}
			if (!this.m_pWCObj.IS_GuildArea(this.m_nTileX, this.m_nTileY, this.m_nTileX + 2, this.m_nTileY + 2, 1))
			{
				this.m_pMsg.Set_CenterMsg(this.m_pStr.Get_CenterMsg(53));
				return;
			}
			this.Move_Castle_Area();
		}
	}

	private void Move_Castle()
	{
		// The checked span runs from the tile to tile + 2 on both axes.
		if (this.m_pWCObj.IS_BuildBlock(this.m_nTileX, this.m_nTileY, this.m_nTileX + 2, this.m_nTileY + 2))
		{
			this.m_pMsg.Set_CenterMsg(this.m_pStr.Get_CenterMsg(6));
			return;
		}
		Bag_Item_Data pBag = this.m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 10);
		// The popup gets the item kind, item id, shop entry, whether the item is missing, and the
		// target tile.
		this.m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use_2, 77, new object[]
		{
			EItemKind.EXPENDABILITYITEM,
			10,
			159,
			pBag == null,
			this.m_nTileX,
			this.m_nTileY
		}, delegate(EMsgBtn eBtn, object objMsg)
		{
			if (eBtn == EMsgBtn.YES)
			{
				// Price type 1 when the user lacks item 10, otherwise 0; result codes 0 and 1 end
				// placement, and code 2 calls MoveServer.
				this.m_pUser.CastleMove((pBag == null) ? 1 : 0, 159, this.m_nTileX, this.m_nTileY, delegate(int nCode)
				{
					if (nCode == 0 || nCode == 1)
					{
						this.Close();
						this.m_pWCObj.Check_LoadTile(true);
					}
					if (nCode == 2)
					{
						this.m_pUser.MoveServer();
					}
				});
			}
		});
	}

	private void Move_Castle_Area()
	{
		// Unlike Move_Castle, a blocked target returns with no message.
		if (this.m_pWCObj.IS_BuildBlock(this.m_nTileX, this.m_nTileY, this.m_nTileX + 2, this.m_nTileY + 2))
		{
			return;
		}
		Bag_Item_Data pBag = this.m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 9);
		this.m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use_2, 76, new object[]
		{
			EItemKind.EXPENDABILITYITEM,
			9,
			158,
			pBag == null,
			this.m_nTileX,
			this.m_nTileY
		}, delegate(EMsgBtn eBtn, object objMsg)
		{
			if (eBtn == EMsgBtn.YES)
			{
				this.m_pUser.CastleMove((pBag == null) ? 1 : 0, 158, this.m_nTileX, this.m_nTileY, delegate(int nCode)
				{
					if (nCode == 0 || nCode == 1)
					{
						this.Close();
						this.m_pWCObj.Check_LoadTile(true);
					}
					if (nCode == 2)
					{
						this.m_pUser.MoveServer();
					}
				});
			}
		});
	}

	private void Build(int nPriceType)
	{
		EBuildName ebuildName = (EBuildName)this.m_nMode;
		// Add-size buildings are refused once the guild's flag count reaches its maximum.
		if (ebuildName == EBuildName.WORLD_GUILD_ADD_SIZE && this.m_pUser.m_pGuild.Get_FlagCnt() >= this.m_pUser.m_pGuild.Get_FlagMax())
		{
			this.m_pMsg.Set_CenterMsg(this.m_pStr.Get_CenterMsg(54));
		}
		else
		{
			this.m_pUser.m_pGuild.Build_Create(nPriceType, this.m_nMode, this.m_nTileX, this.m_nTileY, delegate(int nCode)
			{
				if (nCode == 0)
				{
					this.Close();
					this.m_pWCObj.Check_LoadTile(true);
				}
			});
		}
	}

	/// <summary>
	/// Shared end of placement: the preview goes, the castle and grid are restored, and the base
	/// interface opens.
	/// </summary>
	private void Close()
	{
		if (this.m_tfBuild != null)
		{
			UnityEngine.Object.Destroy(this.m_tfBuild.gameObject, 0f);
			this.m_tfBuild = null;
		}
		this.m_pWCObj.No_MyCastle(false);
		this.m_pWCObj.ViewGrid(false);
		this.m_pInter.State_Change(EInterState.Inter_BaseInter, false);
		this.m_pSnd.PlayEffSound(1);
	}

	[Serializable]
	private struct SMenu
	{
		public Image imgIcon;

		public Text txtCnt;

		public Text txtLabel;
	}
}
