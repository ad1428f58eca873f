/*
 * Lets the player pick a building on a tile and move it to another tile of the same position type,
 * using touch raycasts from the main camera. Set_Active and BackCall fetch the camera mover, and
 * Update then polls it every frame with TouchReleased as its release callback. A first release on
 * a tile that holds a Build_Controller stores that tile and controller. A second release on
 * another tile asks for confirmation, checks for the relocation item or whether it can be bought,
 * and sends the move request. On a successful reply the two tiles swap their buildings and the
 * interface closes, saving the camera position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inter_Build_Move : Mgr, IInterEvent
{
    #region SerializeField

    /// <summary>
    /// 이동 안내 Text
    /// </summary>
    [SerializeField]
    private Text m_txtInfo;

    #endregion

    #region Private

    /// <summary>
    /// 카메라 움직이는 컴포넌트
    /// </summary>
    private Camera_Move m_pCamMove;

    /// <summary>
    /// 선택한 타일정보 저장
    /// </summary>
    private TileInfo m_pSelectTile;

    /// <summary>
    /// 선택한 타일의 건물의 BController
    /// </summary>
    private Build_Controller m_pBController;

    #endregion

    #region Public

    /// <summary>
    /// 인터페이스 활성화 시
    /// </summary>
    public void Set_Active()
    {
        // Clearing the selection makes a fresh opening start at the pick-a-building step, whereas
        // BackCall keeps any selection it finds.
        m_pSelectTile = null;
        // Update calls into m_pCamMove every frame, so it has to be set before the object is
        // activated at the end of this method.
        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
        // Puts the camera back where Save_InitCamPos left it when this interface was last closed.
        Camera.main.transform.position = m_pInter.m_v3DInitCamPos;
        Set_UI();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 인터페이스 뒤로가기 시
    /// </summary>
    public void BackCall()
    {
        // The mover is fetched again because Update depends on it; unlike Set_Active, the camera
        // position and the selection are left as they are.
        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
        Set_UI();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 언어 변경
    /// </summary>
    public void UI_Reset()
    {
        Set_UI();
    }

    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void CloseBtn()
    {
        // Saving first lets the next Set_Active restore the camera to where the player left it.
        Save_InitCamPos();
        m_pInter.State_Change(EInterState.Inter_BaseInter, false);
    }

    #endregion

    #region Private

    /// <summary>
    /// UI 정보 설정
    /// </summary>
    private void Set_UI()
    {
        m_txtInfo.text = m_pStr.Get_InterMsg(41);
    }

    /// <summary>
    /// 인터페이스 변경 전, 현재 카메라 위치 저장
    /// </summary>
    private void Save_InitCamPos()
    {
        m_pInter.m_v3DInitCamPos = Camera.main.transform.position;
    }

    private void Update()
    {
        // Only the release callback is supplied; the two null arguments leave the other touch
        // hooks empty, and the true flag is passed as it stands.
        m_pCamMove.MouseMoveCheck(null, null, TouchReleased, true);
    }

    /// <summary>
    /// 터치 다 땠을 시, 건물 선택, 이동
    /// </summary>
    private void TouchReleased(int nTouchState)
    {
        // Only release state 1 triggers picking; any other state is ignored.
        if (nTouchState == 1)
        {
            Ray _RayPos = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit _pHit;
            // The ray reaches as far as the far clip plane; a miss cancels any selection.
            if (Physics.Raycast(_RayPos, out _pHit, Camera.main.farClipPlane))
            {
                Transform _tfHit = _pHit.transform;
                Transform _tfPrev = _pHit.transform;
                TileInfo _pTile = _tfHit.GetComponent<TileInfo>();
                Build_Controller _pController = _tfPrev.GetComponent<Build_Controller>();
                // _tfHit climbs toward the root looking for a TileInfo, while _tfPrev trails one
                // step behind so that each transform passed on the way is checked for a
                // Build_Controller, and the first one found is kept. For a hit on a mesh under a
                // building under a tile, the building is checked on the second pass, once _tfHit
                // has reached the tile.
                while (_pTile == null)
                {
                    _tfPrev = _tfHit;
                    _tfHit = _tfHit.parent;
                    // Reaching the root without a TileInfo leaves _pTile null, which is handled
                    // below as a cancel.
                    if (_tfHit == null) break;
                    _pTile = _tfHit.GetComponent<TileInfo>();
                    if (_pController == null) _pController = _tfPrev.GetComponent<Build_Controller>();
                }

                // When the ray hit the tile itself, no child was passed on the way up, so the
                // tile's children are searched from the last one back and the first
                // Build_Controller found is used.
                if (_pController == null && _pTile != null && _pTile.transform.childCount > 0)
                {
                    for (int i = _pTile.transform.childCount - 1; i > -1; i--)
                    {
                        _pController = _pTile.transform.GetChild(i).GetComponent<Build_Controller>();
                        if (_pController != null) break;
                    }
                }

                if (_pTile == null) 
                {
                    Cancel_Tile();
                }
                else 
                {
                    // Once a building is selected, any tile that is hit is treated as the
                    // destination rather than as a new selection.
                    if (m_pSelectTile != null)
                    {
                        Move_Tile(_pTile);
                    }
                    else
                    {
                        //건물이 있을 때, 위치 확인 & 건물 있는 곳에만 이동중 생성
                        Select_Tile(_pTile, _pController);
                    }
                }
            }
            else
            {
                Cancel_Tile();
            }
        }
    }

    /// <summary>
    /// 터치 타일 선택
    /// </summary>
    private void Select_Tile(TileInfo pTile, Build_Controller pController)
    {
        if (pTile == null) return;
        // Tiles whose position is WALL can never be the source of a move.
        if (pTile.m_ePos == EBuildPosition.WALL) return;

        if (pController != null)
        {
            m_pSelectTile = pTile;
            m_pBController = pController;
            m_pBController.Start_Ani(EBuild_Ani.MoveSelect);
        }
        else
        {
            // A tile without a building cancels the selection, which also returns the previously
            // selected controller to its Move animation.
            Cancel_Tile();
        }
    }

    /// <summary>
    /// 재터치 / 취소
    /// </summary>
    private void Cancel_Tile()
    {
        // The controller reference is kept after the selection is cleared, so a later cancel plays
        // the Move animation on it again.
        m_pSelectTile = null;
        if (m_pBController != null)
        {
            m_pBController.Start_Ani(EBuild_Ani.Move);
        }
    }

    /// <summary>
    /// 이동
    /// </summary>
    private void Move_Tile(TileInfo pTile)
    {
        // The destination must share m_ePos with the source; otherwise a centre message is shown
        // and the selection is kept, so another destination can be tried.
        if (m_pSelectTile.m_ePos != pTile.m_ePos)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(6));
            return;
        }

        // Tapping the selected tile again deselects it.
        if (m_pSelectTile == pTile)
        {
            Cancel_Tile();
            return;
        }

        TShopData _pTShop = null;
        // Scans the shop table from the end and stops at the entry of kind EXPENDABILITYITEM with
        // get index 5, the same kind and index that is looked up in the bag below, so that its
        // price can be checked and named.
        for (int i = m_pTool.m_apShop.Length - 1; i > -1; i--)
        {
            _pTShop = m_pTool.m_apShop[i];
            if (m_pTool.m_apShop[i].eKind == EItemKind.EXPENDABILITYITEM && m_pTool.m_apShop[i].nGetIdx == 5) break;
        }

        // Nothing changes until the player answers YES; the callback runs later, so the selected
        // tile is read only when Move runs.
        m_pMsg.Set_Msg(EMsgPopup.Msg_Move_Build, 7, null, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                //건물 이전권을 소지했는지 확인
                Bag_Item_Data _pItemData = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 5);
                // An owned item leads to mode 0; without one, the code checks whether the item can
                // be bought.
                if (_pItemData == null)
                {
                    //구매 가능한지
                    if (_pTShop.Check_BuyPrice() == false)
                    {
                        // When the price cannot be paid, the player is offered a jump to the
                        // resource list or the cash list, depending on the price's resource type;
                        // any other type does nothing.
                        m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, new object[] { _pTShop.Get_PriceName() }, delegate (EMsgBtn eBtn2, object objMsg2)
                        {
                            if (eBtn2 == EMsgBtn.YES)
                            {
                                EResItem _eType = _pTShop.Get_PriceResType();
                                switch (_eType)
                                {
                                    case EResItem.FOOD:
                                    case EResItem.WOOD:
                                    case EResItem.STONE:
                                    case EResItem.IRON:
                                        m_pInter.State_Change(EInterState.Inter_Res_ItemList, false);
                                        // m_tfNowInter is read right after State_Change, and the
                                        // resource enum value is cast to an int for the list's tab
                                        // button.
                                        m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().List_ChangeBtn((int)_eType);
                                        break;

                                    case EResItem.REVERT_CASHPOINT:
                                    case EResItem.CASHPOINT:
                                        m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
                                        break;
                                }
                            }
                        });
                    }
                    else
                    {
                        // Mode 1 is used only when the purchase check passed.
                        Move(1, pTile);
                    }
                }
                else
                {
                    Move(0, pTile);
                }
            }
        });
    }

    /// <summary>
    /// 이동신청
    /// </summary>
    /// <param name="nMode">0 : 건물이전권, 1: 완드(구매 가능할 때만)</param>
    private void Move(int nMode, TileInfo pTile)
    {
        // Sends the mode, the source tile position and the destination position. A nonzero out
        // code shows the base error message and leaves both tiles unchanged.
        m_pNet.PushCmd(EProtocol.REQ_BUILD_INFO_CHANGE, true, new object[] { nMode, m_pSelectTile.m_nPos, pTile.m_nPos }, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }

            // The reply is read in a fixed order: a flag choosing between a cash update and a bag
            // item update, then two Int16 build slot values. Reading in any other order would
            // misparse everything after it.
            bool bType = data.m_pData.ReadBoolean();
            if (bType)
            {
                m_pUser.Load_Cash(data.m_pData);
            }
            else
            {
                m_pUser.Set_Bag_Item_Data(data.m_pData);
            }

            m_pUser.m_anBuildSlot[0] = data.m_pData.ReadInt16();
            m_pUser.m_anBuildSlot[1] = data.m_pData.ReadInt16();

            // Swaps the Build_Info objects between the tiles, so a move onto an occupied tile of
            // the same position type exchanges the two buildings, and an empty destination leaves
            // the source tile holding null.
            Build_Info _pFormer = m_pSelectTile.m_pBuild;
            Build_Info _pBefore = pTile.m_pBuild;

            m_pSelectTile.Set_Build(_pBefore);
            pTile.Set_Build(_pFormer);

            // Each building's m_nTileIdx is pointed at its new tile; the null check covers an
            // empty destination.
            if (_pBefore != null) _pBefore.m_nTileIdx = m_pSelectTile.m_nPos;
            _pFormer.m_nTileIdx = pTile.m_nPos;

            // The selection is cleared before CloseBtn saves the camera and returns to the base
            // interface.
            m_pSelectTile = null;
            CloseBtn();
        });
    }

    #endregion
}
