/*
 * Shows a ring of action buttons over a selected world-map object or an empty tile, keeps it
 * pinned to that spot on screen, and turns button presses into screens, confirmation popups and
 * server requests. A selection starts in Set_SelectObj or Set_SelectPos. For objects,
 * Check_Click_Info may first load extra data asynchronously and then continues with Select, which
 * builds the buttons through Set_UI, one per-type builder, Set_Menu and Set_Menu_Finish. Update
 * runs every frame while the game object is active: it follows the object, refreshes timers and
 * closes the menu when the object is destroyed or leaves the screen. Select_Menu handles button
 * presses by reading the ESelectMenu stored in each slot, and passes army dispatch to
 * View_BattleCorpsUI or Go_Scout. m_pWorldObj, m_pMyCorps and m_pDetailInfo are shared state that
 * builders and handlers read, so a selection must be fully set up before its buttons are used.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

/// <summary>
/// The m_pMgr, m_pUser, m_pStr, m_pMsg, m_pInter, m_pNet, m_pSnd, m_pRes, m_pTool, m_pUtil and
/// m_pWCObj members used throughout are inherited from Mgr.
/// </summary>
public class Select_ObjMenu : Mgr
{
  //의존 객체
  [HideInInspector]
  public  WorldObj m_pWorldObj;
  //자신 세팅
  [Serializable]
  struct SMenu
  {
    /// <summary>
    /// Select_Menu switches on this value when the slot is pressed; Set_Menu writes it, and NONE
    /// marks a hidden slot.
    /// </summary>
    [HideInInspector]
    public  ESelectMenu eMenu;
    /// <summary>
    /// Shown or hidden by Set_Menu and Set_Menu_Finish; Set_Menu_Finish also moves its
    /// RectTransform to a position from m_av2Menu2Pos.
    /// </summary>
    public  GameObject  objActive;
    public  Image       imgIcon;
    /// <summary>
    /// txtLabel holds the action name; txtCnt is visible only for item-backed actions, where it
    /// shows either the owned count or the price.
    /// </summary>
    public  Text        txtLabel;
    public  Text        txtCnt;
    /// <summary>
    /// Set_Menu turns this on only for GATHER during the tutorial and resets it on every call;
    /// Set_EmperorFlagUI turns it on afterwards for the popup hint.
    /// </summary>
    public  GameObject  objTutoEff;
  };

  /// <summary>
  /// One text line under the buttons; the sInfo array is indexed by (int)EWorldSelectInfo (STATUS,
  /// NAME, POS), and each builder decides which lines are visible.
  /// </summary>
  [Serializable]
  struct SInfo
  {
    public  GameObject  objActive;
    public  Text        txtLabel;
  };

  [Serializable]
  struct SUI
  {
    /// <summary>
    /// Must hold at least MAX_MENU_CNT entries, because Set_Menu_Finish walks all six slots
    /// whatever the button count.
    /// </summary>
    public  SMenu[] sMenu;
    /// <summary>
    /// Needs an entry for every EWorldSelectInfo value used as an index: STATUS, NAME and POS.
    /// </summary>
    public  SInfo[] sInfo;
  };

  /// <summary>
  /// My army tied to the current selection. Set_ResUI sets it when one of my armies is heading to
  /// or gathering on the site, and Set_CorpsUI sets it for my own armies in slots below 10;
  /// otherwise it is null. Update watches its state and rebuilds the menu when the state changes.
  /// </summary>
  private   CorpsData m_pMyCorps;             // 내 부대
  /// <summary>
  /// Filled by Set_ResClickInfo, or by the INFO_RES handler, for big resource sites. Set_ResUI
  /// reads its listArea to decide whether GATHER is offered, so it must be loaded before that
  /// builder runs.
  /// </summary>
  private   WC_Res_Detail m_pDetailInfo;      // 자원부대 정보
  /// <summary>
  /// Last state of m_pMyCorps that the menu was built for; Update compares the live state against
  /// it to trigger a rebuild.
  /// </summary>
  private   ECorpsState m_eCorpsState;        // 부대상태
  /// <summary>
  /// IS_Open reports this panel's active flag. This class only ever turns it off; nothing here
  /// turns it on.
  /// </summary>
  [SerializeField] private  GameObject m_objActive;
  /// <summary>
  /// Driven with the "Open" and "Close" triggers; IS_Open and Set_SelectObj also check whether a
  /// state tagged "Close" is playing.
  /// </summary>
  [SerializeField] private  Animator m_pAni;
  [SerializeField] private  SUI m_sUI;
  /// <summary>
  /// Init overwrites this with GameObject.Find("World_Canvas"), which returns null when no active
  /// object has that name, so the inspector value does not survive Init.
  /// </summary>
  [SerializeField] private GameObject  m_objWorldUI;
  /// <summary>
  /// When true and the selection is an army, Update re-centres the camera on it every frame and the
  /// menu is held at its local origin; Set_NoMoveCam_Target clears it.
  /// </summary>
  private   bool m_bTarget;
  /// <summary>
  /// True while the menu is bound to an object. Update uses it to notice, through Unity's null
  /// comparison, that the object was destroyed, and then closes the menu.
  /// </summary>
  private   bool m_bLinkObj;
  /// <summary>
  /// Number of my army slots checked against a war entry in Set_CorpsUI and in the INFO_CORPS
  /// handler.
  /// </summary>
  private const   int MAX_CORPSCOUNT = 6;
  //선택 정보
  private   Vector3 m_v3SelectPos;
  /// <summary>
  /// Anchored button positions, where the row is the visible button count minus one and the column
  /// is the slot. Row 2 (three buttons) gives (-92,28), (0,114) and (92,28), an arc above the
  /// target. Unused columns stay zero because those slots are hidden.
  /// </summary>
  private   Vector2[,] m_av2Menu2Pos = new Vector2[,]
  {
    {new Vector2(0,114),Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero},
    {new Vector2(-92,28),new Vector2(92,28),Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero},
    {new Vector2(-92,28),new Vector2(0,114),new Vector2(92,28),Vector2.zero,Vector2.zero,Vector2.zero},
    {new Vector2(-92,28),new Vector2(-54,105),new Vector2(54,105),new Vector2(92,28),Vector2.zero,Vector2.zero},
    {new Vector2(-92,28),new Vector2(-64,90),new Vector2(0,114),new Vector2(64,90),new Vector2(92,28),Vector2.zero},
    {new Vector2(-92,28),new Vector2(-75,82),new Vector2(-30,120),new Vector2(30,120),new Vector2(75,82),new Vector2(92,28)},
  };

  /// <summary>
  /// Length of each row of m_av2Menu2Pos and the number of slots Set_Menu_Finish touches; no
  /// builder may add more buttons than this.
  /// </summary>
  private   const   int   MAX_MENU_CNT = 6;
  /// <summary>
  /// Footprint of the selection in tiles: the object's Get_TileSize, or 1 for an empty tile. It is
  /// multiplied by the tile width and height to find the footprint centre.
  /// </summary>
  private   int         m_nTileSize;

  //함수 포인터
  private   NoParamDelegate m_Check_Click_InfoCB;

  //델리게이트
  private   static  NetDelegate                     m_NetStartCB = null;
  private   static  MsgDelegate                     m_MsgCB      = null;

  /// <summary>
  /// Returns the menu to its hidden base state before a new object is shown. It clears pending
  /// triggers, hides the selection grid and deactivates the game object, which also stops Update
  /// until Select turns it back on.
  /// </summary>
  public  void  Init()
  {
    // ResetTrigger is only called once the Animator is initialised.
    if (m_pAni.isInitialized)
    {
      m_pAni.ResetTrigger("Open");
      m_pAni.ResetTrigger("Close");
    }

    m_pWCObj.ViewSelectGrid(false, Vector3.zero);
    gameObject.SetActive(false);
    m_objActive.SetActive(false);
    m_objWorldUI = GameObject.Find("World_Canvas");
  }

  /// <summary>
  /// A menu that is playing its close animation counts as already closed, so a second close request
  /// is ignored; otherwise the visible panel's active flag decides.
  /// </summary>
  public  bool  IS_Open()
  {
    if (m_pAni.isInitialized && m_pUtil.IS_AniPlay_Tag(m_pAni, "Close") == true)
      return  false;

    return  m_objActive.activeSelf;
  }

  /// <summary>
  /// Closing goes through Set_SelectObj(null), so the object's highlight, selected flag and links
  /// are cleared as well.
  /// </summary>
  public  void  MenuOff()
  {
    if (IS_Open() == false)
      return;

    Set_SelectObj(null);
  }

  //카메라 포커스하는 변수 처리
  private void Set_CamPos_Target()
  {
    // Moves the camera to the centre of the footprint. With m_nTileSize 2 and 10-unit tiles, the
    // target is the object's position plus (10, 0, 10). It relies on Set_SelectObj having set
    // m_nTileSize for this object.
    if (m_pWorldObj == null)
      return;

    Camera_Move pCam = Camera.main.transform.GetComponent<Camera_Move>();
    int nHalfX = m_nTileSize * m_pMgr.m_nTileW;
    int nHalfY = m_nTileSize * m_pMgr.m_nTileH;
    pCam.Cam_Pos_Move(m_pWorldObj.transform.position + new Vector3(nHalfX, 0, nHalfY) * 0.5f);
  }

  //유저메뉴 화면 밖 나가면 끄기
  private bool Check_Display_Menu()
  {
    //선택 오픈
    Vector3 v3Pos     = new Vector3(
                          m_pWorldObj.Get_TileX() * m_pMgr.m_nTileW, m_pMgr.m_fWY,
                          m_pWorldObj.Get_TileY() * m_pMgr.m_nTileH);
    // Projects the object's tile corner to screen pixels; the corner is rebuilt from tile
    // coordinates at the world height m_fWY.
    Vector3 v3ScreenPos = Camera.main.WorldToScreenPoint(v3Pos);
    // The footprint width in world units is used as a margin in screen space. With size 2 and
    // 10-unit tiles the margin is 20, so a point at x = -15 still counts as visible (-15 + 20 >=
    // 0) but x = -25 does not. The top edge is tested without a margin. m_pWorldObj must be
    // non-null.
    int   nRange        = m_pWorldObj.Get_TileSize() * m_pMgr.m_nTileW;

    //화면밖 나가버리면 끄기
    if((v3ScreenPos.x + nRange) < 0
      || (v3ScreenPos.x - nRange) > Screen.width
      || (v3ScreenPos.y + nRange) < 0
      || (v3ScreenPos.y) > Screen.height)
    {
      // True means off screen; every caller responds by closing the menu.
      return  true;
    }

    return  false;
  }

  //업데이트
  void  Update()
  {
    //객체 체크
    if (m_bLinkObj == true && m_pWorldObj == null)
      Set_SelectObj(null);

    // m_bSelectedObj is written every frame while an object is held, not once; Set_SelectObj(null)
    // clears it when the menu lets go.
    if (m_pWorldObj != null)
    {
      //선택했는지 체크.
      m_pWorldObj.m_bSelectedObj = true;

      //부대 상태 체크
      if(m_pMyCorps != null
       && m_pMyCorps.m_eState != m_eCorpsState)
      {
        // When my army's state changes, for example a gatherer switching from COLLECT_MOVE to
        // COLLECT, Check_Click_Info reloads the click data and then calls Set_UI, so the buttons
        // match the new state.
        m_eCorpsState = m_pMyCorps.m_eState;
        Check_Click_Info(Set_UI);
      }

      // While following an army, the camera re-centres on it every frame and the menu stays at a
      // fixed position instead of tracking screen coordinates.
      if(m_bTarget == true)
      {
        EWorldObj_Type eType = m_pWorldObj.m_eType;

        if(eType == EWorldObj_Type.CORPS)
        {
          Set_CamPos_Target();
          transform.position = Vector3.zero;
        }
      }

      switch(m_pWorldObj.m_eType)
      {
        //유저메뉴일때만 선택객체 벗어나는지 체크
        case EWorldObj_Type.USER:
        // Static targets close the menu when they scroll off screen. The return skips Set_Position
        // for that frame because the selection has already been cleared.
        case EWorldObj_Type.GUILD:
        case EWorldObj_Type.EXP:
        case EWorldObj_Type.KING:
        case EWorldObj_Type.TOWER:
        case EWorldObj_Type.EMPEROR_FLAG:
        case EWorldObj_Type.REBEL:
          {
            if(Check_Display_Menu() == true)
            {
              MenuOff();
              return;
            }
          }
          break;

        //자원시간갱신트
        case EWorldObj_Type.RES:
          // Resource amounts and army timers change over time, so their status lines are rewritten
          // every frame.
          Set_Res_TimeCheckUI();
          break;

        case EWorldObj_Type.CORPS:
          Set_Corps_TimeCheckUI();
          break;
      }
    }

    // Runs even with no object, which keeps an empty-tile menu over m_v3SelectPos as the camera
    // moves.
    Set_Position();
  }

  /// <summary>
  /// Places the menu over the centre of the footprint in screen space. It uses the object's live
  /// position when there is one and the stored tile corner otherwise; with one tile of 10 units the
  /// point is the corner plus (5, 0, 5). A followed army keeps the menu at its local origin
  /// instead.
  /// </summary>
  private void Set_Position()
  {
    if (m_pWorldObj != null)
      m_v3SelectPos     = m_pWorldObj.transform.position;

    if(m_pWorldObj != null && m_bTarget == true
     && m_pWorldObj.m_eType == EWorldObj_Type.CORPS)
    {
      RectTransform rect;
      rect = gameObject.GetComponent<RectTransform>();
      rect.localPosition = Vector3.zero;
    }
    else
    {
      //선택 오픈
      Vector3 v3ScreenPos = Camera.main.WorldToScreenPoint(m_v3SelectPos +
        new Vector3(m_nTileSize * m_pMgr.m_nTileW, 0, (m_nTileSize * m_pMgr.m_nTileH)) * 0.5f);

      transform.position = v3ScreenPos;
    }
  }

  /// <summary>
  /// Opens the empty-tile menu for a world point. The point is snapped to its tile corner by
  /// integer division: x = 37.5 with 10-unit tiles gives (int)3.75 = 3, so 30, and the camera goes
  /// to the tile centre at 35. The cast truncates toward zero, so negative coordinates snap toward
  /// the origin.
  /// </summary>
  public  void  Set_SelectPos(Vector3 v3WorldPos)
  {
    // An empty selection always covers a single tile, which Set_Position and the camera offset
    // rely on.
    m_nTileSize       = 1;
    //선택 오픈
    Vector3 v3BuildPos     = new Vector3((int)(v3WorldPos.x / m_pMgr.m_nTileW) * m_pMgr.m_nTileW,
                                          v3WorldPos.y,
                                          (int)(v3WorldPos.z / m_pMgr.m_nTileH) * m_pMgr.m_nTileH);

    Camera_Move pCam = Camera.main.transform.GetComponent<Camera_Move>();
    int nHalfX = m_nTileSize * m_pMgr.m_nTileW;
    int nHalfY = m_nTileSize * m_pMgr.m_nTileH;
    pCam.Cam_Pos_Move(v3BuildPos + new Vector3(nHalfX, 0, nHalfY) * 0.5f);

    if(gameObject.activeSelf == false)
      gameObject.SetActive(true);

    // The panel, camera follow, object, army and link are all cleared, so Update and Set_UI take
    // their no-target paths.
    m_objActive.SetActive(false);
    Set_NoMoveCam_Target();
    m_pWorldObj       = null;
    m_pMyCorps = null;
    m_bLinkObj        = false;
    m_v3SelectPos     = v3BuildPos;

    // The grid receives the unsnapped click point, while the menu and camera use the snapped
    // corner stored in m_v3SelectPos.
    m_pWCObj.ViewSelectGrid(
      true,
      v3WorldPos);

    // With m_pWorldObj null, Set_UI builds the empty-tile buttons through Set_NoneTargetUI.
    Set_UI();
    m_pSnd.PlayEffSound(1);
    m_pAni.SetTrigger("Open");
  }

  /// <summary>
  /// Switches the selection to pObj, or closes the menu when pObj is null. When a new object
  /// replaces another, the old one is un-highlighted first, Init hides everything, and
  /// Check_Click_Info decides when the menu reappears, which may be after an asynchronous load.
  /// </summary>
  public  void  Set_SelectObj(WorldObj pObj)
  {
    //확인 이펙트 처리.
    if(m_pWorldObj != null
      && m_pWorldObj.m_eType == EWorldObj_Type.EMPEROR_FLAG
      && m_pUser.m_pDay_PopUp.m_bPopUpEff_On == true)
    {
      // Leaving an emperor flag selection clears the popup-hint flag that Set_EmperorFlagUI reads.
      m_pUser.m_pDay_PopUp.m_bPopUpEff_On = false;
    }

    // The selection grid is hidden on every call, whichever branch follows.
    bool      bActive   = (pObj != null);
    m_pWCObj.ViewSelectGrid(false, Vector3.zero);

    if(bActive == true)
    {
      // Press_Action_Change casts m_pWorldObj, so the old object must be released before the field
      // is overwritten.
      if(m_pWorldObj != null)
        Press_Action_Change(m_pWorldObj.m_eType, false);

      Init();
      m_pWorldObj  = pObj;
      // The tile size must be set before Select runs, because Set_Position and Set_CamPos_Target
      // use it.
      m_nTileSize  = m_pWorldObj.Get_TileSize();
      m_pMyCorps = null;
      // For users and guild buildings Select runs at once. For resources, armies and siege targets
      // it runs when the click data arrives. For siege targets that are not open to attack it
      // never runs, so the menu stays hidden.
      Check_Click_Info(Select);

      // The highlight is applied right after Check_Click_Info, even while the menu is still
      // waiting on a load.
      Press_Action_Change(m_pWorldObj.m_eType, true);
    }
    else
    {
      if(m_pWorldObj != null)
      {
        Press_Action_Change(m_pWorldObj.m_eType, false);

        //선택했는지 체크.
        m_pWorldObj.m_bSelectedObj = false;
      }

      m_pSnd.PlayEffSound(1);
      m_pMyCorps        = null;
      m_pWorldObj       = null;
      m_bLinkObj  = false;

      // Everything above runs even when the menu is already closed, so a null call always clears
      // the selection state.
      if (IS_Open() == false)
        return;

      //선택 닫기
      m_pAni.ResetTrigger("Open");
      if (m_pUtil.IS_AniPlay_Tag(m_pAni, "Close") == true)
        return;

      m_pAni.SetTrigger("Close");
    }
  }

  /// <summary>
  /// Final step of opening for an object: shows the game object, builds the buttons, centres the
  /// camera and starts the open animation. It then turns on camera follow and the object link that
  /// Update relies on, and plays the object's select animation.
  /// </summary>
  private void Select()
  {
    //선택 오픈
    if (gameObject.activeSelf == false)
      gameObject.SetActive(true);

    m_objActive.SetActive(false);
    Set_UI();
    Set_CamPos_Target();
    m_pAni.ResetTrigger("Close");
    m_pAni.SetTrigger("Open");
    m_bTarget   = true;
    m_bLinkObj  = true;

    //임펄스 걸기.
    if(m_pWorldObj != null)
      m_pWorldObj.Start_Ani(EBuild_Ani.Select);
  }

  /// <summary>
  /// Stops the camera from following an army; Set_SelectPos and Set_BookMark call it before doing
  /// their own work.
  /// </summary>
  public  void  Set_NoMoveCam_Target()
  {
    m_bTarget   = false;
  }

  /// <summary>
  /// Hides every slot from nMenuCnt upward, then lays out all six slots using the row for the
  /// visible count. With nMenuCnt 4, slots 4 and 5 are hidden and row 3 gives (-92,28), (-54,105),
  /// (54,105) and (92,28). With zero buttons every slot is hidden and positions are left unchanged.
  /// nMenuCnt must not exceed MAX_MENU_CNT, because the table has six rows.
  /// </summary>
  private void  Set_Menu_Finish(int nMenuCnt)
  {
    for (int i = nMenuCnt; i < MAX_MENU_CNT; ++i)
      Set_Menu(ESelectMenu.NONE, i);

    if (nMenuCnt > 0)
    {
      nMenuCnt -= 1;

      for (int i = 0; i < MAX_MENU_CNT; ++i)
        m_sUI.sMenu[i].objActive.GetComponent<RectTransform>().anchoredPosition = m_av2Menu2Pos[nMenuCnt, i];
    }
  }

  /// <summary>
  /// Updates the position first so the rebuilt menu appears in the right place. Each per-type
  /// builder casts m_pWorldObj to the WorldObj subclass that matches m_eType.
  /// </summary>
  private void  Set_UI()
  {
    Set_Position();

    if(m_pWorldObj != null)
    {
      switch(m_pWorldObj.m_eType)
      {
        case EWorldObj_Type.USER:
          Set_UserUI();
          break;

        case EWorldObj_Type.GUILD:
          Set_GuildUI();
          break;

        case EWorldObj_Type.RES:
          Set_ResUI();
          break;

        case EWorldObj_Type.CORPS:
          Set_CorpsUI();
          break;

        case EWorldObj_Type.EXP:
          Set_ExpUI();
          break;

        case EWorldObj_Type.KING:
          Set_KingUI();
          break;

        case EWorldObj_Type.TOWER:
          Set_TowerUI();
          break;

        case EWorldObj_Type.EMPEROR_FLAG:
          Set_EmperorFlagUI();
          break;

        case EWorldObj_Type.REBEL:
          Set_RebelUI();
          break;
      }
    }
    else
      Set_NoneTargetUI();
  }

  /// <summary>
  /// Castle move is always offered. On the player's own server, random move is added, and for guild
  /// members also the guild flag, area move and guild build. The highest grades therefore see five
  /// buttons.
  /// </summary>
  private void  Set_NoneTargetUI() // 대상 없을때 메뉴
  {
    int         nMenu = 0;
    
    Set_Menu(ESelectMenu.MOVE_CASTLE, nMenu);
    ++nMenu;
    
    // Compares the user's server number with the manager's; the same test gates most actions in
    // the builders below.
    if(m_pUser.m_shServerNo == m_pMgr.m_nServerNo)
    {
      Set_Menu(ESelectMenu.MOVE_CASTLE_RANDOM, nMenu);
      ++nMenu;

      if(m_pUser.m_pGuild.m_eGrade != EGuildMemberGrade.NONE)
      {
        // ELDER and above get the guild flag button.
        switch(m_pUser.m_pGuild.m_eGrade)
        {
          case EGuildMemberGrade.ELDER:
          case EGuildMemberGrade.SUB_MASTER:
          case EGuildMemberGrade.MASTER:
          case EGuildMemberGrade.HEAD_MASTER:
            Set_Menu(ESelectMenu.GUILD_FLAG, nMenu);
            ++nMenu;
            break;
        }

        Set_Menu(ESelectMenu.MOVE_CASTLE_AREA, nMenu);
        ++nMenu;

        // Only SUB_MASTER and above get guild build, so an ELDER sees four buttons and a plain
        // member three.
        switch (m_pUser.m_pGuild.m_eGrade)
        {
          case EGuildMemberGrade.SUB_MASTER:
          case EGuildMemberGrade.MASTER:
          case EGuildMemberGrade.HEAD_MASTER:
            Set_Menu(ESelectMenu.GUILD_BUILD, nMenu);
            ++nMenu;
            break;
        }
      }
    }

    Set_Menu_Finish(nMenu);
    // An empty tile shows no info lines.
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(false);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(false);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(false);
  }

  private void  Set_UserUI()
  {
    WorldObj_User   pUser = (WorldObj_User)m_pWorldObj;
    int         nMenu = 0;

    Set_Menu(ESelectMenu.USER_INFO, nMenu);
    ++nMenu;

    if(pUser.m_pData.lUID == m_pUser.m_lUID) // 내 성일때
    {
      Set_Menu(ESelectMenu.SET_BUFF, nMenu);
      ++nMenu;

      Set_Menu(ESelectMenu.SET_CORP, nMenu);
      ++nMenu;

      Set_Menu(ESelectMenu.GO_DOMESTIC, nMenu);
      ++nMenu;
    }
    else // 일반 유저 정보
    {
      // Requiring m_nIdx > 0 keeps two guildless players, both with index 0, from being treated as
      // guildmates.
      if (m_pUser.m_pGuild.m_nIdx > 0 && pUser.m_pData.nGID == m_pUser.m_pGuild.m_nIdx)  // 같은 길드원이면 메뉴 다르게
      {
        Set_Menu(ESelectMenu.USER_TRANSPORT, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.RALLY_DEF, nMenu);
        ++nMenu;
      }
      else if(m_pMgr.m_nServerNo == m_pUser.m_shServerNo)
      {
        if(m_pUser.m_pGuild.m_strTag.Length > 0)
        {
          Set_Menu(ESelectMenu.RALLY_ATK, nMenu);
          ++nMenu;
        }

        Set_Menu(ESelectMenu.SCOUT, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.ATK, nMenu);
        ++nMenu;
      }

      //사이클 할당.
      if(m_pMgr.m_pAtkCastleInfo.nUID == (int)m_pUser.m_lUID
        && m_pMgr.m_nServerNo == m_pUser.m_shServerNo
        && m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END)
      {
        Set_Menu(ESelectMenu.APPOINT, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.CONFERMENT, nMenu);
        ++nMenu;
      }
    }

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);

    // An empty one-line message hides the status line instead of showing blank text.
    if (pUser.m_pData.strOneLineMsg == String.Empty)
      m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(false);
    else
      m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].txtLabel.text = pUser.m_pData.strOneLineMsg;

    // Builds the name followed by the level in green markup, for example "Name
    // <color=#9FC93C>Lv.12</color>".
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text
      = new StringBuilder().AppendFormat(
            "{0} <color=#9FC93C>Lv.{1}</color>",
            pUser.m_pData.Get_Name(true),
            pUser.m_pData.nLV).ToString();

    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pUser.m_pData.Get_Pos();

  }

  //길드 메뉴 
  private void  Set_GuildUI()
  {
    // Buttons for a guild building. My guild's building gets details, info, one defence action and
    // the defender list, four in all. Another guild's building on my server gets details plus,
    // unless it is a save-army building, attack rally, scout and attack. A foreign building off my
    // server gets no buttons.
    WorldObj_Guild  pGuild = (WorldObj_Guild)m_pWorldObj;
    int         nMenu = 0;

    if (pGuild.m_pData.nGID == m_pUser.m_pGuild.m_nIdx)
    {
      Set_Menu(ESelectMenu.INFO_GUILD_DETAIL, nMenu);
      ++nMenu;

      Set_Menu(ESelectMenu.INFO_GUILD, nMenu);
      ++nMenu;

      // Tool index 37 offers SAVE_ARMY. Otherwise REBEL_DEF is offered only during the LORD_REBEL
      // event, when the siege guild is not mine and the tool index is 30. Every other case gets
      // RALLY_DEF.
      if (pGuild.m_pData.nToolIdx == 37) // 축성
      {
        Set_Menu(ESelectMenu.SAVE_ARMY, nMenu);
        ++nMenu;
      }
      else if(m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState == EAllianceEventState.LORD_REBEL
        && m_pMgr.m_pAtkCastleInfo.nGID != m_pUser.m_pGuild.m_nIdx
        && pGuild.m_pData.nToolIdx == 30) // 반란군 근거지.
      {
        Set_Menu(ESelectMenu.REBEL_DEF, nMenu);
        ++nMenu;
      }
      else
      {
        Set_Menu(ESelectMenu.RALLY_DEF, nMenu);
        ++nMenu;
      }
      
      Set_Menu(ESelectMenu.DEF_CORPS_LIST, nMenu);
      ++nMenu;
    }
    else if(m_pMgr.m_nServerNo == m_pUser.m_shServerNo)
    {
      Set_Menu(ESelectMenu.INFO_GUILD_DETAIL, nMenu);
      ++nMenu;

      if(pGuild.m_pData.pTBuild.eRole != EBuildRole.WORLD_GUILD_SAVE_ARMY) // 타겟이 축성이 아니면
      {
        Set_Menu(ESelectMenu.RALLY_ATK, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.SCOUT, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.ATK, nMenu);
        ++nMenu;
      }
    }

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(false);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text = pGuild.m_pData.Get_Name();
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pGuild.m_pData.Get_Pos();
  }

  //자원 메뉴
  private void  Set_ResUI()
  {
    // Buttons for a resource site. It first looks for one of my armies heading to or gathering on
    // this tile, then picks one of three layouts in nMenuState: 0 for a free or guild-owned site,
    // 1 when my army is already gathering, 2 when others occupy it.
    WorldObj_Res    pRes = (WorldObj_Res)m_pWorldObj;
    m_pMyCorps    = null;
    int       nMenuState = 0;

    //내가 채집중인건지 판별
    for(int i = m_pUser.m_apCorps.Length-1; i > -1; --i)
    {
      // The loop scans from the last army down and overwrites on each match, so the lowest-index
      // match ends up in m_pMyCorps. Its state is stored so Update can detect the switch from
      // COLLECT_MOVE to COLLECT.
      if(m_pUser.m_apCorps[i].m_nTTileX == pRes.m_pData.nTileX
        && m_pUser.m_apCorps[i].m_nTTileY == pRes.m_pData.nTileY)
      {
        switch(m_pUser.m_apCorps[i].m_eState)
        {
          case ECorpsState.COLLECT_MOVE:
          case ECorpsState.COLLECT:
            m_pMyCorps    = m_pUser.m_apCorps[i];
            m_eCorpsState = m_pMyCorps.m_eState;
            break;
        }
      }
    }

    int       nMenu = 0;

    Set_Menu(ESelectMenu.INFO_RES, nMenu);
    ++nMenu;

    //내가 채집중이면 돌아오기
    if (m_pMyCorps != null && m_pMyCorps.m_eState == ECorpsState.COLLECT)
      nMenuState = 1;
    else if (pRes.m_pData.nCorpsCnt > 0)
    {
      // An occupied site defaults to scout and attack. If the site's click-info tag equals my
      // guild's tag, it is treated as free (state 0) instead. An army of mine still in
      // COLLECT_MOVE does not select state 1, so the layout then follows the site's army count.
      nMenuState = 2;

      //채집부대가 없는데 소유중인 자원이면.
      if (m_pUser.m_pGuild.m_eGrade != EGuildMemberGrade.NONE
        && pRes.m_pData.pClick.strTag.Equals(m_pUser.m_pGuild.m_strTag) == true)
      {
        nMenuState = 0;
      }
    }

    switch(nMenuState)
    {
      case 0:
        //사이클 - 리소스 고름
        switch(pRes.m_pData.Get_BuildIdx())
        {
          // Big sites offer GATHER only to guild members whose tag appears in
          // m_pDetailInfo.listArea while resources remain. The break stops at the first match, so
          // GATHER is added only once. Set_ResClickInfo loads m_pDetailInfo for exactly these four
          // site kinds.
          case EBuildName.WORLD_BIG_PRODUCT_FOOD:
          case EBuildName.WORLD_BIG_PRODUCT_WOOD:
          case EBuildName.WORLD_BIG_PRODUCT_STONE:
          case EBuildName.WORLD_BIG_PRODUCT_IRON:
            if (m_pUser.m_pGuild.m_eGrade != EGuildMemberGrade.NONE)
            {
              for(int i = m_pDetailInfo.listArea.Count - 1; i > -1; --i)
              {
                if(m_pDetailInfo.listArea[i].strTag.Equals(m_pUser.m_pGuild.m_strTag) == true
                  && pRes.m_pData.Get_ResCnt() != 0)
                {
                  Set_Menu(ESelectMenu.GATHER, nMenu);
                  ++nMenu;
                  break;
                }
              }
            }
            break;

          default:
            // Ordinary sites offer GATHER only on my own server.
            if(m_pMgr.m_nServerNo == m_pUser.m_shServerNo)
            {
              Set_Menu(ESelectMenu.GATHER, nMenu);
              ++nMenu;
            }
            break;
        }
        break;

      case 1:
        Set_Menu(ESelectMenu.RETURN, nMenu);
        ++nMenu;
        break;

      case 2:
        if(m_pMgr.m_nServerNo == m_pUser.m_shServerNo)
        {
          Set_Menu(ESelectMenu.SCOUT, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.ATK, nMenu);
          ++nMenu;
        }
        break;
    }

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);
    // The status line shows the remaining amount; Set_Res_TimeCheckUI rewrites it every frame.
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].txtLabel.text = pRes.m_pData.Get_ResCnt_ToString();
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text = pRes.m_pData.Get_Name(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pRes.m_pData.Get_Pos();
  }

  //경험치 오브젝트
  private void  Set_ExpUI()
  {
    // Offers at most one button, an attack rally, on my own server. The name comes from
    // build-table entry 39 rather than from the object's data.
    WorldObj_Exp    pExp = m_pWorldObj as WorldObj_Exp;
    int         nMenu = 0;

    if (m_pMgr.m_nServerNo == m_pUser.m_shServerNo)
    {
      Set_Menu(ESelectMenu.RALLY_ATK, nMenu);
      ++nMenu;
    }

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(false);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text = m_pTool.m_apBuild[39].strName;
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pExp.m_pData.Get_Pos();
  }

  /// <summary>
  /// Always a single REBEL_INFO button. The name line uses interface string 857, the same label
  /// Set_BookMark stores for rebels.
  /// </summary>
  private void  Set_RebelUI()
  {
    WorldObj_Rebel pRebel = m_pWorldObj as WorldObj_Rebel;
    int nMenu = 0;

    //정보보기슈.
    Set_Menu(ESelectMenu.REBEL_INFO, nMenu);
    ++nMenu;

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(false);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text = m_pStr.Get_InterMsg(857);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pRebel.m_pData.Get_Pos();
  }

  //왕싸움 메뉴
  private void  Set_KingUI()
  {
    WorldObj_KingTower  pKingTower = m_pWorldObj as WorldObj_KingTower;
    int         nMenu = 0;

    Set_Menu(ESelectMenu.SIEGE_INFO, nMenu);
    ++nMenu;

    if (m_pMgr.m_nServerNo == m_pUser.m_shServerNo)
    {
      if (m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_ING)
      {
        //방어길드면 방어
        if(pKingTower.m_pData.nOGID == m_pUser.m_pGuild.m_nIdx
          && m_pUser.m_pGuild.m_nIdx != 0)
        {
          Set_Menu(ESelectMenu.DEF_CORPS_LIST, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.RALLY_DEF, nMenu);
          ++nMenu;
        }
        else
        {
          Set_Menu(ESelectMenu.RALLY_ATK, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.SCOUT, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.ATK, nMenu);
          ++nMenu;
        }
      }
      else if (m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.ROYALSEAL_ING)
      {
        Set_Menu(ESelectMenu.EMPEROR_LIST, nMenu);
        ++nMenu;
      }
      else
      {
        Set_Menu(ESelectMenu.ATK_CASTLE_USER_GRADE_INFO, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.EMPEROR_LIST, nMenu);
        ++nMenu;
      }
    }
    else
    {
      if (m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END)
      {
        Set_Menu(ESelectMenu.ATK_CASTLE_USER_GRADE_INFO, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.EMPEROR_LIST, nMenu);
        ++nMenu;
      }
      else
      {
        Set_Menu(ESelectMenu.EMPEROR_LIST, nMenu);
        ++nMenu;
      }
    }

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);

    // The status line shows the occupying guild's name, or is hidden when that name is empty.
    if (pKingTower.m_pData.Get_OccupyGuildName().Length > 0)
      m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].txtLabel.text = pKingTower.m_pData.Get_OccupyGuildName();
    else
      m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(false);

    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text = m_pTool.m_apBuild[(int)EBuildName.WORLD_KING].strName;
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pKingTower.m_pData.Get_Pos();
  }

  //타워 메뉴
  private void Set_TowerUI()
  {
    // Uses the same SIEGE_ING rules as the castle, but only on my own server; in every other case
    // SIEGE_INFO is the only button. The name comes from the WORLD_KING_TOWER build entry.
    WorldObj_KingTower pKingTower = m_pWorldObj as WorldObj_KingTower;
    int nMenu = 0;

    Set_Menu(ESelectMenu.SIEGE_INFO, nMenu);
    ++nMenu;

    if (m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_ING
      && m_pMgr.m_nServerNo == m_pUser.m_shServerNo)
    {
      //방어길드면 방어
      if (pKingTower.m_pData.nOGID == m_pUser.m_pGuild.m_nIdx
        && m_pUser.m_pGuild.m_nIdx != 0)
      {
        Set_Menu(ESelectMenu.DEF_CORPS_LIST, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.RALLY_DEF, nMenu);
        ++nMenu;
      }
      else
      {
        Set_Menu(ESelectMenu.RALLY_ATK, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.SCOUT, nMenu);
        ++nMenu;

        Set_Menu(ESelectMenu.ATK, nMenu);
        ++nMenu;
      }
    }

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);

    if (pKingTower.m_pData.Get_OccupyGuildName().Length > 0)
      m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].txtLabel.text = pKingTower.m_pData.Get_OccupyGuildName();
    else
      m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(false);

    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text = m_pTool.m_apBuild[(int)EBuildName.WORLD_KING_TOWER].strName;
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pKingTower.m_pData.Get_Pos();
  }

  //황제기 메뉴
  private void  Set_EmperorFlagUI()
  {
    // On my server EMPEROR_GIFT is offered, preceded by guild details once the siege has ended.
    // GUILD_RANKING is always last, so there are one to three buttons.
    WorldObj_KingTower  pEmperFlag = m_pWorldObj as WorldObj_KingTower;
    int         nMenu = 0;

    if (m_pMgr.m_nServerNo == m_pUser.m_shServerNo)
    {
      if (m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END)
      {
        Set_Menu(ESelectMenu.INFO_GUILD_DETAIL, nMenu);
        ++nMenu;
      }

      Set_Menu(ESelectMenu.EMPEROR_GIFT, nMenu);
      ++nMenu;
    }

    Set_Menu(ESelectMenu.GUILD_RANKING, nMenu);
    ++nMenu;

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(false);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true); 
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);

    // The name shows the siege guild as "[tag]name" in yellow markup, or is blank when no tag is
    // stored.
    if (m_pMgr.m_pAtkCastleInfo.strGuildTag.Length > 0)
    {
      m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text
        = new StringBuilder().AppendFormat(
              "<color=#ffe400>[{0}]{1}</color>",
              m_pMgr.m_pAtkCastleInfo.strGuildTag,
              m_pMgr.m_pAtkCastleInfo.strGuildName).ToString();
    }
    else
      m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text = string.Empty;

    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pEmperFlag.m_pData.Get_Pos();

    //확인 이펙트 처리.
    if (m_pUser.m_pDay_PopUp.m_bPopUpEff_On == true)
    {
      // Must come after the Set_Menu calls, because each of them resets objTutoEff. The slot is
      // chosen from the siege state alone. On my server at SIEGE_END, guild details take slot 0
      // and EMPEROR_GIFT sits in slot 1; in other states on my server EMPEROR_GIFT is in slot 0.
      if (m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END)
        m_sUI.sMenu[1].objTutoEff.SetActive(true);
      else
        m_sUI.sMenu[0].objTutoEff.SetActive(true);
    }
  }

  //자원 시간갱신
  private void Set_Res_TimeCheckUI()
  {
    // Called every frame from Update for resource sites. It applies the same off-screen test
    // Update uses for static targets, and closes the menu without touching the label.
    WorldObj_Res pRes = m_pWorldObj as WorldObj_Res;

    if (Check_Display_Menu() == true)
    {
      MenuOff();
      return;
    }

    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].txtLabel.text = pRes.m_pData.Get_ResCnt_ToString();
  }

  //부대 메뉴
  private void  Set_CorpsUI()
  {
    // Buttons for an army. My own army (nKind 0 and my UID) gets a set chosen by its state. A
    // guild army running a rally that one of my armies has joined gets info, recall and the
    // speed-ups. Any other army gets no buttons.
    if (m_pWorldObj == null)
      return;

    WorldObj_Corps  pCorps = m_pWorldObj as WorldObj_Corps;
    int       nMenu = 0;
    m_pMyCorps      = null;

    //내부대일때
    if (pCorps.m_pData.nKind == 0 // 유저부대
      && pCorps.m_pData.lUID == m_pUser.m_lUID) // 소유주가 나일때
    {
      // Slots below 10 are regular armies in m_apCorps. Slots 10 and up are additional armies that
      // Select_Menu reaches in m_apEtcCorps as m_nPos - 10. Only regular armies are linked as
      // m_pMyCorps.
      if(pCorps.m_pData.m_nPos < 10)
        m_pMyCorps  = m_pUser.m_apCorps[pCorps.m_pData.m_nPos];

      switch(pCorps.m_pData.m_eState)
      {
        // Returning armies get CALL_BACK_3SEC in place of CALL_BACK; moving or returning scouts
        // get only CALL_BACK.
        case ECorpsState.ATK_RETURN: // 돌아오는 전투부대
        case ECorpsState.RALLY_RETURN:
        case ECorpsState.TRANSPORT_RETURN:
        case ECorpsState.CONGRUENCE_DEF_RETURN:
        case ECorpsState.COLLECT_RETURN:
          Set_Menu(ESelectMenu.INFO_CORPS, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.CALL_BACK_3SEC, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.CORPS_SPEED_UP_25, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.CORPS_SPEED_UP_50, nMenu);
          ++nMenu;
          break;

        case ECorpsState.SCOUT_MOVE: // 돌아오는 정찰,수송부대, EtcCorps 부대
        case ECorpsState.SCOUT_RETURN:
          Set_Menu(ESelectMenu.CALL_BACK, nMenu);
          ++nMenu;
          break;

        default:
          Set_Menu(ESelectMenu.INFO_CORPS, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.CALL_BACK, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.CORPS_SPEED_UP_25, nMenu);
          ++nMenu;

          Set_Menu(ESelectMenu.CORPS_SPEED_UP_50, nMenu);
          ++nMenu;
          break;
      }
    }
    else if(pCorps.m_pData.nKind == 0                 // 유저부대
      && pCorps.m_pData.strTag.Equals(m_pUser.m_pGuild.m_strTag) == true)   // 내 길드 소유중일때.
    {
      switch(pCorps.m_pData.m_eState)
      {
        case ECorpsState.RALLY_PLAY:
          //집결 잡은 사람이면 출진/하사하고
          for(int i = m_pUser.m_pGuild.m_listWar.Count - 1; i > -1; --i)
          {
            // The four buttons are added only when the selected army is the attacker of a war
            // entry and one of my army slots is also an attacker in that same entry, so only
            // players who joined the rally see them.
            if(m_pUser.m_pGuild.m_listWar[i].IS_User(pCorps.m_pData.lUID, 
              pCorps.m_pData.m_nPos) == EAtkPos.ATK)
            {
              for(int j = 0; j < MAX_CORPSCOUNT; ++j)
              {
                //내 부대가 집결에 포함때.
                if(m_pUser.m_pGuild.m_listWar[i].IS_User(
                  m_pUser.m_lUID, j) == EAtkPos.ATK)
                {
                  Set_Menu(ESelectMenu.INFO_CORPS, nMenu);
                  ++nMenu;

                  Set_Menu(ESelectMenu.CALL_BACK, nMenu);
                  ++nMenu;

                  Set_Menu(ESelectMenu.CORPS_SPEED_UP_25, nMenu);
                  ++nMenu;

                  Set_Menu(ESelectMenu.CORPS_SPEED_UP_50, nMenu);
                  ++nMenu;
                }
              }
            }
          }
          break;

        //예외처리.
        default:
          break;
      }
    }

    Set_Menu_Finish(nMenu);
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.NAME].objActive.SetActive(true);
    m_sUI.sInfo[(int)EWorldSelectInfo.POS].objActive.SetActive(true);
    // Status shows the remaining time from the army's end timer, formatted by Get_Time and
    // prefixed with the "</T>" tag; Set_Corps_TimeCheckUI rewrites it every frame.
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].txtLabel.text
      = new StringBuilder().AppendFormat("</T>{0}",
           m_pStr.Get_Time(0,pCorps.m_pData.m_pETime.Get_Time(true)) ).ToString();

    m_sUI.sInfo[(int)EWorldSelectInfo.POS].txtLabel.text = pCorps.m_pData.Get_Pos();

    //야만들이면
    if (pCorps.m_pData.nKind == 1)
    {
      // For nKind 1 the name string holds two numbers separated by ':'. With "3:2" the label is
      // entry [3][2] of m_apAIHwangCorps followed by "Lv.3". int.Parse throws on a non-numeric
      // part, and fewer than two parts leave the name label as it was.
      string[] szStr = pCorps.m_pData.Get_Name().Split(':');
      if (szStr.Length >= 2)
      {
        //시간표시.
        m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text
          = new StringBuilder().AppendFormat("<color=#FFB900>{0} Lv.{1}</color>",
                m_pTool.m_apAIHwangCorps[int.Parse(szStr[0])][int.Parse(szStr[1])].strName,
                int.Parse(szStr[0])).ToString();
      }
    }
    else
      m_sUI.sInfo[(int)EWorldSelectInfo.NAME].txtLabel.text = pCorps.m_pData.Get_Name();
  }

  /// <summary>
  /// Per-frame counterpart of the status line in Set_CorpsUI; unlike the resource version, it does
  /// no off-screen check.
  /// </summary>
  private void Set_Corps_TimeCheckUI()
  {
    WorldObj_Corps pCorps = m_pWorldObj as WorldObj_Corps;

    //시간표시.
    m_sUI.sInfo[(int)EWorldSelectInfo.STATUS].txtLabel.text
      = new StringBuilder().AppendFormat("</T>{0}",
           m_pStr.Get_Time(0, pCorps.m_pData.m_pETime.Get_Time(true))).ToString();
  }

  /// <summary>
  /// Fills one slot: stores the action, sets the icon, label and optional count, then normalises
  /// the icon size. NONE hides the slot and returns before any sizing.
  /// </summary>
  private void  Set_Menu(ESelectMenu eMenu, int nPos)
  {
    m_sUI.sMenu[nPos].eMenu   = eMenu;

    //튜토리얼 체크.
    m_sUI.sMenu[nPos].objTutoEff.SetActive(
      (m_pUser.m_pTuto.m_bISTuto == true && eMenu == ESelectMenu.GATHER));

    switch (eMenu)
    {
      case ESelectMenu.NONE:
        m_sUI.sMenu[nPos].objActive.SetActive(false);
        return;

      case ESelectMenu.INFO_RES:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int) ESkillIcon.INFO);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(379);
        break;

      case ESelectMenu.INFO_CORPS:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.INFO);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(379);
        break;

      case ESelectMenu.GATHER:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.CS_GATHER);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(380);
        break;

      case ESelectMenu.ATK:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int) ESkillIcon.CS_ATTACK);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(231);
        break;

      case ESelectMenu.SCOUT:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.SCOUT);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(300);
        break;

      case ESelectMenu.RETURN:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.RETURN);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(388);
        break;

      case ESelectMenu.CALL_BACK:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.RETURN);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(389);
        break;

      // Item-backed action. The bag key is EXPENDABILITYITEM 12, while name, icon and price come
      // from shop entry 163. Without the item, the price is shown centred after the "</AC>" tag;
      // with it, the owned count is shown right-aligned, for example "x 3".
      case ESelectMenu.CALL_BACK_3SEC:
        {
          Bag_Item_Data pBag  = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 12);
          TShopData pShop     = m_pTool.m_apShop[163];
          m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pShop.nIcon);
          m_sUI.sMenu[nPos].txtLabel.text = pShop.strName;
          m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(true);

          // Select_Menu searches the same bag key, so the count shown here matches whether a press
          // uses an owned item or buys one.
          if (pBag == null)
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleCenter;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("</AC> {0}", pShop.nPrice).ToString();
          }
          else
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleRight;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("x {0}", pBag.m_nCnt).ToString();
          }

        }
        break;

      // Speed-up items are looked up under EItemKind.SHOP using the same number as their shop
      // entry, 164 here and 165 below.
      case ESelectMenu.CORPS_SPEED_UP_25:
        {
          Bag_Item_Data pBag  = m_pUser.Search_Item(EItemKind.SHOP, 164);
          TShopData pShop     = m_pTool.m_apShop[164];
          m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.SKILL_IDLE_005);
          m_sUI.sMenu[nPos].txtLabel.text = pShop.strName;
          m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(true);

          if(pBag == null)
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleCenter;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("</AC> {0}", pShop.nPrice).ToString();
          }
          else
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleRight;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("x {0}", pBag.m_nCnt).ToString();
          }
        }
        break;

      case ESelectMenu.CORPS_SPEED_UP_50:
        {
          Bag_Item_Data pBag  = m_pUser.Search_Item(EItemKind.SHOP, 165);
          TShopData pShop     = m_pTool.m_apShop[165];
          m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.SKILL_IDLE_006);
          m_sUI.sMenu[nPos].txtLabel.text = pShop.strName;
          m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(true);

          if(pBag == null)
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleCenter;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("</AC> {0}", pShop.nPrice).ToString();
          }
          else
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleRight;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("x {0}", pBag.m_nCnt).ToString();
          }
        }
        break;

      // Castle-move prices go through CommaValue before display, unlike the army items above.
      case ESelectMenu.MOVE_CASTLE:
        {
          Bag_Item_Data pBag  = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 10);
          TShopData pShop     = m_pTool.m_apShop[159];
          m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pShop.nIcon);
          m_sUI.sMenu[nPos].txtLabel.text = pShop.strName;
          m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(true);

          if(pBag == null)
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleCenter;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(pShop.nPrice)).ToString();
          }
          else
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleRight;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("x {0}", pBag.m_nCnt).ToString();
          }
        }
        break;

      case ESelectMenu.MOVE_CASTLE_AREA:
        {
          Bag_Item_Data pBag  = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 9);
          TShopData pShop     = m_pTool.m_apShop[158];
          m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pShop.nIcon);
          m_sUI.sMenu[nPos].txtLabel.text = pShop.strName;
          m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(true);

          if(pBag == null)
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleCenter;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(pShop.nPrice)).ToString();
          }
          else
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleRight;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("x {0}", pBag.m_nCnt).ToString();
          }
        }
        break;

      case ESelectMenu.MOVE_CASTLE_RANDOM:
        {
          Bag_Item_Data pBag  = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 8);
          TShopData pShop     = m_pTool.m_apShop[157];
          m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pShop.nIcon);
          m_sUI.sMenu[nPos].txtLabel.text = pShop.strName;
          m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(true);

          if(pBag == null)
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleCenter;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(pShop.nPrice)).ToString();
          }
          else
          {
            m_sUI.sMenu[nPos].txtCnt.alignment = TextAnchor.MiddleRight;
            m_sUI.sMenu[nPos].txtCnt.text = new StringBuilder().AppendFormat("x {0}", pBag.m_nCnt).ToString();
          }
        }
        break;

      case ESelectMenu.GUILD_FLAG:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.GUILD_FLAG);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(536);
        break;

      case ESelectMenu.GUILD_BUILD:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.GUILD_BUILD);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(396);
        break;

      case ESelectMenu.USER_INFO:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.SHOP);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(214);
        break;

      case ESelectMenu.SET_BUFF:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.SKILL_IDLE_01);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(141);
        break;

      case ESelectMenu.GO_DOMESTIC:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.GO_HOME);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(57);
        break;

      case ESelectMenu.USER_TRANSPORT:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.TRANS);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(397);
        break;

      case ESelectMenu.RALLY_DEF:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.CONGRUENCE_DEF);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(398);
        break;

      case ESelectMenu.RALLY_ATK:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.CONGRUENCE_ATK);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(399);
        break;

      case ESelectMenu.DEF_CORPS_LIST:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.DEF_ARMIES);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(402);
        break;

      case ESelectMenu.INFO_GUILD:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.INFO);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(379);
        break;

      case ESelectMenu.SAVE_ARMY:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.REZ);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(403);
        break;

      case ESelectMenu.INFO_GUILD_DETAIL:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.SHOP);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(215);
        break;

      case ESelectMenu.ATK_CASTLE_USER_GRADE_INFO:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.KING_USERINFO);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(771);
        break;

      case ESelectMenu.SIEGE_INFO:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.KING_SIEGE_INFO);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(797);
        break;

      case ESelectMenu.EMPEROR_LIST:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.KING_EMP_HISTORY);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(798);
        break;

      case ESelectMenu.EMPEROR_GIFT:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.KING_REQ);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(799);
        break;

      case ESelectMenu.GUILD_RANKING:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.RANK_INFO);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(688);
        break;

      case ESelectMenu.APPOINT:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.KINGSETTING);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(772);
        break;

      case ESelectMenu.CONFERMENT:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.KINGEXPULSION);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(774);
        break;

      case ESelectMenu.SET_CORP:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.SETTING);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(40);
        break;

      case ESelectMenu.REBEL_INFO:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.REBEL_INFO);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(858);
        break;

      case ESelectMenu.REBEL_DEF:
        m_sUI.sMenu[nPos].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)ESkillIcon.CONGRUENCE_DEF);
        m_sUI.sMenu[nPos].txtCnt.gameObject.SetActive(false);
        m_sUI.sMenu[nPos].txtLabel.text = m_pStr.Get_InterMsg(865);
        break;
    }

    // SetNativeSize followed by a scale of 80 over the native size makes every icon 80 by 80
    // units; a 160 by 120 sprite gets a scale of (0.5, 0.667, 1).
    m_sUI.sMenu[nPos].imgIcon.SetNativeSize();
    m_sUI.sMenu[nPos].imgIcon.rectTransform.localScale = new Vector3(80/m_sUI.sMenu[nPos].imgIcon.rectTransform.rect.width,80 / m_sUI.sMenu[nPos].imgIcon.rectTransform.rect.height,1);
    m_sUI.sMenu[nPos].objActive.SetActive(true);
  }

  /// <summary>
  /// Stores pEncCall and runs it once the selection's click data is ready. Users and guild
  /// buildings call Select directly, whatever was passed. Resources, armies and siege targets load
  /// data first, and EXP and REBEL run the callback at once. Because the callback lives in a field,
  /// a newer call replaces it before an older load returns, and that older completion then runs the
  /// newer callback.
  /// </summary>
  private void  Check_Click_Info(NoParamDelegate pEncCall)
  {
    m_Check_Click_InfoCB  = pEncCall;

    switch(m_pWorldObj.m_eType)
    {
      case EWorldObj_Type.USER:
      case EWorldObj_Type.GUILD:
        Select();
        break;

      case EWorldObj_Type.RES:
        Set_ResClickInfo();
        break;

      case EWorldObj_Type.CORPS:
        Set_CorpsClickInfo();
        break;

      case EWorldObj_Type.EXP:
      case EWorldObj_Type.REBEL:
        m_Check_Click_InfoCB();
        break;

      case EWorldObj_Type.KING:
      case EWorldObj_Type.TOWER:
      case EWorldObj_Type.EMPEROR_FLAG:
        // Siege targets need the manager's m_bAtkCastleApply. Without it, only a centre message is
        // shown, and since Set_SelectObj has already run Init, the menu stays hidden.
        if (m_pMgr.m_bAtkCastleApply == true)
          Set_KingTowerClickInfo();
        else
          m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg((int)ItemText.WORLD_CASTLE_26));
        break;
    }

    // The sound plays on every path, including the refused siege case.
    m_pSnd.PlayEffSound(1);
  }

  /// <summary>
  /// Loads click info for the site. Big production sites also load the detail that Set_ResUI reads
  /// for GATHER, and the continuation runs only after both loads. A null detail result keeps
  /// whatever was stored before.
  /// </summary>
  private void  Set_ResClickInfo()
  {
    WorldObj_Res  pRes = m_pWorldObj as WorldObj_Res;
    pRes.m_pData.Load_Click_Info(
      (nCode) => 
      {
        switch(pRes.m_pData.Get_BuildIdx())
        {
          case EBuildName.WORLD_BIG_PRODUCT_FOOD:
          case EBuildName.WORLD_BIG_PRODUCT_WOOD:
          case EBuildName.WORLD_BIG_PRODUCT_STONE:
          case EBuildName.WORLD_BIG_PRODUCT_IRON:
            pRes.m_pData.Load_Detail_Info(
              (objOut) => 
              {
                //자원 상세정보.
                if(objOut != null)
                  m_pDetailInfo = (WC_Res_Detail)objOut;
                m_Check_Click_InfoCB();
              });
            break;

          default:
            m_Check_Click_InfoCB();
            break;
        }
      });
  }

  /// <summary>
  /// Armies load click info and then run the stored continuation; the result code is not checked.
  /// </summary>
  private void  Set_CorpsClickInfo()
  {
    WorldObj_Corps  pCorps = m_pWorldObj as WorldObj_Corps;
    pCorps.m_pData.Load_Click_Info(
      (nCode) => 
      {
        m_Check_Click_InfoCB();
      });
  }

  /// <summary>
  /// Castle, tower and emperor flag load click info and then run the stored continuation; the
  /// result code is not checked.
  /// </summary>
  private void Set_KingTowerClickInfo()
  {
    WorldObj_KingTower pKingTower = m_pWorldObj as WorldObj_KingTower;
    pKingTower.m_pData.Load_Click_Info(
      (nCode) =>
      {
        m_Check_Click_InfoCB();
      });
  }

  /// <summary>
  /// Saves the selection's tile and a label as a bookmark, only on the player's own server. Armies
  /// are not bookmarked; the view jumps to their destination instead.
  /// </summary>
  public  void  Set_BookMark()
  {
    if(m_pUser.m_shServerNo != m_pMgr.m_nServerNo)
    {
      //자신의 게임서버가 아님.
      if (Debug.isDebugBuild)
        Debug.Log("-- 내서버랑 현재서버 다름 --");
      return;
    }

    // Camera follow is turned off first; otherwise Update would keep re-centring on a followed
    // army after the view moves.
    Set_NoMoveCam_Target();

    if(m_pWorldObj != null)
    {
      switch(m_pWorldObj.m_eType)
      {
        case EWorldObj_Type.USER:
          WorldObj_User pUser = (WorldObj_User)m_pWorldObj;
          m_pUser.Set_BookMark(pUser.m_pData.nTileX, pUser.m_pData.nTileY,
            pUser.m_pData.Get_Name(true), m_pMgr.m_nServerNo);
          break;

        case EWorldObj_Type.GUILD:
          WorldObj_Guild pGuild = (WorldObj_Guild)m_pWorldObj;
          m_pUser.Set_BookMark(pGuild.m_pData.nTileX, pGuild.m_pData.nTileY,
            pGuild.m_pData.Get_Name(), m_pMgr.m_nServerNo);
          break;

        case EWorldObj_Type.RES:
          WorldObj_Res pRes = (WorldObj_Res)m_pWorldObj;
          m_pUser.Set_BookMark(pRes.m_pData.nTileX, pRes.m_pData.nTileY,
            pRes.Get_ObjName(), m_pMgr.m_nServerNo);
          break;

        case EWorldObj_Type.CORPS:
          WorldObj_Corps  pCorps = (WorldObj_Corps)m_pWorldObj;
          // ViewDirectPos receives the army's end position, so the view shows where the army is
          // heading rather than where it is.
          m_pWCObj.ViewDirectPos(pCorps.m_pData.Get_EndPos(), 0.0f);
          break;

        case EWorldObj_Type.EXP:
          WorldObj_Exp pExp = (WorldObj_Exp)m_pWorldObj;
          m_pUser.Set_BookMark(pExp.m_pData.nTileX, pExp.m_pData.nTileY,
            m_pTool.m_apBuild[39].strName, m_pMgr.m_nServerNo);
          break;

        case EWorldObj_Type.KING:
          WorldObj_KingTower pKingTower = (WorldObj_KingTower)m_pWorldObj;
          m_pUser.Set_BookMark(pKingTower.m_pData.nTileX, pKingTower.m_pData.nTileY,
            m_pTool.m_apBuild[40].strName, m_pMgr.m_nServerNo);
          break;

        case EWorldObj_Type.TOWER:
          WorldObj_KingTower pKingTower2 = (WorldObj_KingTower)m_pWorldObj;
          m_pUser.Set_BookMark(pKingTower2.m_pData.nTileX, pKingTower2.m_pData.nTileY,
            m_pTool.m_apBuild[41].strName, m_pMgr.m_nServerNo);
          break;

        case EWorldObj_Type.EMPEROR_FLAG:
          WorldObj_KingTower pEmperFlag = (WorldObj_KingTower)m_pWorldObj;
          m_pUser.Set_BookMark(pEmperFlag.m_pData.nTileX, pEmperFlag.m_pData.nTileY,
            m_pStr.Get_InterMsg(800), m_pMgr.m_nServerNo);
          break;

        case EWorldObj_Type.REBEL:
          WorldObj_Rebel pRebelObj = (WorldObj_Rebel)m_pWorldObj;
          m_pUser.Set_BookMark(pRebelObj.m_pData.nTileX, pRebelObj.m_pData.nTileY,
            m_pStr.Get_InterMsg(857), m_pMgr.m_nServerNo);
          break;
      }
    }
    else
    {
      // With no object, the stored tile corner is turned back into tile coordinates, for example
      // 30 / 10 = tile 3, and labelled with interface string 381.
      m_pUser.Set_BookMark((int)(m_v3SelectPos.x / m_pMgr.m_nTileW), (int)(m_v3SelectPos.z / m_pMgr.m_nTileH),
        m_pStr.Get_InterMsg(381), m_pMgr.m_nServerNo);
    }
  }

  /// <summary>
  /// Button handler for slot nNo. Any press clears the daily popup-hint flag, and the tutorial may
  /// veto it. Empty-tile and object selections use separate switches, because the same slot index
  /// holds different actions in each.
  /// </summary>
  public  void  Select_Menu(int nNo)
  {
    if(m_pUser.m_pDay_PopUp.m_bPopUpEff_On == true)
      m_pUser.m_pDay_PopUp.m_bPopUpEff_On = false;

    if (m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MENU, nNo) == false)
      return;

    if(m_pWorldObj == null)
    {
      switch(m_sUI.sMenu[nNo].eMenu)
      {
        case ESelectMenu.MOVE_CASTLE:
          // Set_Build modes -1 and -2 open the build screen at the selected tile for the two
          // castle-move variants.
          Set_Build(-1);
          break;

        case ESelectMenu.MOVE_CASTLE_AREA:
          Set_Build(-2);
          break;

        case ESelectMenu.MOVE_CASTLE_RANDOM:
          {
            // The random move is confirmed first. CastleMove gets flag 1 when no item is owned and
            // 0 when one is, with shop entry 157, which the popup also receives. On result code 0
            // or 1, the view selects the player's castle at its current position.
            Bag_Item_Data pBag  = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 8);
            m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use_2, (int) ItemText.ITEM_12, new object[]
            {
            EItemKind.EXPENDABILITYITEM, 8, 157, (pBag == null)
            },
            (eBtn, objMsg)	=> 
            {
              if(eBtn == EMsgBtn.YES)
              {
                m_pUser.CastleMove((pBag == null) ? 1 : 0, 157, 0, 0,
                (nCode) =>
                {
                  if(nCode == 0 || nCode == 1)
                  {
                  	//내 성으로 이동시키기
                    m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(m_pUser.m_nPosX, m_pUser.m_nPosY, true);
                  }
                });
              }
            });
          }
          break;

        case ESelectMenu.GUILD_FLAG:
          // GUILD_FLAG requires the guild to own a WORLD_GFLAG building; otherwise a message
          // naming that building is shown and nothing opens.
          if(m_pUser.m_pGuild.Search_Build((int)EBuildName.WORLD_GFLAG) == null)
          {
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(
              m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[(int)EBuildName.WORLD_GFLAG].strName).ToString());
            return;
          }
          Set_Build((int)EBuildName.WORLD_G_BUILDING); // 길드 건축
          break;

        case ESelectMenu.GUILD_BUILD:
          // The guild build screen receives the tile coordinates of the stored corner.
          m_pInter.State_Change(EInterState.Inter_Guild_Build);
          m_pInter.m_tfNowInter.GetComponent<Inter_Guild_Build>().Set_Tile((int)(m_v3SelectPos.x / m_pMgr.m_nTileW), (int)(m_v3SelectPos.z / m_pMgr.m_nTileH));
          break;
      }
    }
    else
    {
      // The object's highlight is dropped before any action, including NONE.
      Press_Action_Change(m_pWorldObj.m_eType, false);
      switch(m_sUI.sMenu[nNo].eMenu)
      {
        case ESelectMenu.NONE:
          return;

        case ESelectMenu.INFO_RES:
          {
            WorldObj_Res pRes = m_pWorldObj as WorldObj_Res;
            // INFO_RES always reloads the detail from the site, and opens the info screen only
            // when data comes back.
            pRes.m_pData.Load_Detail_Info(
              (objOut) => 
              {
                //자원 상세정보.
                if(objOut != null)
                {
                  m_pDetailInfo = (WC_Res_Detail)objOut;
                  m_pInter.State_Change(EInterState.Inter_World_Res_Info);
                  m_pInter.m_tfNowInter.GetComponent<Inter_World_Res_Info>().Set_Data(pRes.m_pData, m_pDetailInfo);
                }
              });
          }
          break;

        case ESelectMenu.GATHER:
          {
            m_pSnd.PlayEffSound(1);
            // A site where one of my armies is already gathering or heading refuses a second
            // gather with a message.
            if(m_pMyCorps != null)
            {
              m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(48));
              return;
            }

            WorldObj_Res pRes = m_pWorldObj as WorldObj_Res;

            //자원 체크
            switch(pRes.m_pData.Get_BuildIdx())
            {
              case EBuildName.WORLD_PRODUCT_STONE:
              case EBuildName.WORLD_BIG_PRODUCT_STONE:
                // Stone and iron sites require the player to have unlocked that resource; the
                // message gives the resource name and the unlock value from User_Data.
                if(m_pUser.m_bStoneOpen == false)
                {
                  m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(
                    m_pStr.Get_CenterMsg(85), m_pStr.Get_InterMsg((int)EResName.STONE), User_Data.STONE_OPEN).ToString());
                  return;
                }
                break;

              case EBuildName.WORLD_PRODUCT_IRON:
              case EBuildName.WORLD_BIG_PRODUCT_IRON:
                if(m_pUser.m_bIronOpen == false)
                {
                  m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(
                    m_pStr.Get_CenterMsg(85), m_pStr.Get_InterMsg((int)EResName.IRON), User_Data.IRON_OPEN).ToString());
                  return;
                }
                break;
            }

            switch(pRes.m_pData.Get_BuildIdx())
            {
              case EBuildName.WORLD_BIG_PRODUCT_FOOD:
              case EBuildName.WORLD_BIG_PRODUCT_WOOD:
              case EBuildName.WORLD_BIG_PRODUCT_STONE:
              case EBuildName.WORLD_BIG_PRODUCT_IRON:
                //채굴하려는데, 다른길드가 채굴중이면 총 6개인지 확인
                if(pRes.m_pData.nCorpsCnt > 4)
                {
                  // On big sites, confirmation is asked when more than four armies are already
                  // there, or when more than four would be there once armies heading to the tile
                  // with my guild tag are counted. Example: 3 present plus 2 incoming is 5, so the
                  // second prompt appears.
                  m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int) ItemText.WORLD_ATK_179,
                    null, (eBtn, objMsg) =>
                    {
                      if(eBtn == EMsgBtn.YES)
                        View_BattleCorpsUI(m_sUI.sMenu[nNo].eMenu);
                    });
                  return;
                }
                else if(pRes.m_pData.nCorpsCnt
                  + m_pWCObj.Check_TargetCorps(
                    pRes.m_pData.nTileX, pRes.m_pData.nTileY, m_pUser.m_pGuild.m_strTag, false) > 4)
                {
                  m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int) ItemText.WORLD_ATK_180,
                    null, (eBtn, objMsg) =>
                    {
                      if(eBtn == EMsgBtn.YES)
                        View_BattleCorpsUI(m_sUI.sMenu[nNo].eMenu);
                    });
                  return;
                }
                break;

              default:
                //채굴하려는데, 누군가 채굴중이면 초과 안하는지 확인.
                if(pRes.m_pData.nCorpsCnt > 0)
                {
                  // Ordinary sites prompt when anyone is gathering there, or when any army is
                  // heading to the tile. Each prompt proceeds only on YES. The callbacks read
                  // m_sUI.sMenu[nNo] when answered, so they use whatever action that slot holds at
                  // that moment.
                  m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int) ItemText.WORLD_ATK_181,
                    null, (eBtn, objMsg) =>
                    {
                      if(eBtn == EMsgBtn.YES)
                        View_BattleCorpsUI(m_sUI.sMenu[nNo].eMenu);
                    });
                  return;
                }
                else if(m_pWCObj.Check_TargetCorps(
                  pRes.m_pData.nTileX, pRes.m_pData.nTileY, string.Empty, true) > 0)
                {
                  m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int) ItemText.WORLD_ATK_183,
                    null, (eBtn, objMsg) =>
                    {
                      if(eBtn == EMsgBtn.YES)
                        View_BattleCorpsUI(m_sUI.sMenu[nNo].eMenu);
                    });
                  return;
                }
                break;
            }

            // No conflicts were found, so the army screen opens directly.
            View_BattleCorpsUI(m_sUI.sMenu[nNo].eMenu);
          }
          break;

        case ESelectMenu.ATK:
        case ESelectMenu.USER_TRANSPORT:
        case ESelectMenu.RALLY_DEF:
        case ESelectMenu.RALLY_ATK:
        case ESelectMenu.SAVE_ARMY:
          m_pSnd.PlayEffSound(1);
        	View_BattleCorpsUI(m_sUI.sMenu[nNo].eMenu);
          break;

        case ESelectMenu.SCOUT:
          m_pSnd.PlayEffSound(1);
          // With the attack buff in slot 3 active, confirmation is asked first. The YES path skips
          // the shield check below, but Go_Scout repeats that check for players.
          if(m_pUser.m_apBuff[3].m_pETime.Get_Time(true) > 0) // 공격버프 걸려있을때
          {
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int)ItemText.WORLD_ATK_192, null, 
              (eBtn, objMsg) =>
              {
                if (eBtn == EMsgBtn.YES)
                  Go_Scout();
              });
            return;
          }
          if(m_pWorldObj.m_eType == EWorldObj_Type.USER
            &&(((WorldObj_User)m_pWorldObj).m_pData.pEShild_All_Time.Get_Time(true) > 0 || ((WorldObj_User)m_pWorldObj).m_pData.pEShild_Scout_Time.Get_Time(true) > 0))
          {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(91));
            return;
          }

          Go_Scout();
          break;

        case ESelectMenu.RETURN:
          // m_pMyCorps is read when YES is pressed, not when the button was tapped; the reply
          // closes the menu.
          m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int) ItemText.WORLD_ATK_186, null, (eBtn, objMsg) =>
          {
            if(eBtn == EMsgBtn.YES)
              m_pMyCorps.Return(2, 0, (nCode) => { Set_SelectObj(null); });
          });
          break;

        case ESelectMenu.CALL_BACK:
          {
            // The popup receives the army's slot number, or, for a rally in progress, the army
            // object itself together with the rally-specific popup. YES closes the menu.
            object[]  aObj      = new object[1];
            WorldObj_Corps pCorps = (WorldObj_Corps)m_pWorldObj;
            aObj[0]             = pCorps.m_pData.m_nPos;

            if(pCorps.m_pData.m_eState == ECorpsState.RALLY_PLAY)
            {
              aObj[0] = pCorps;
              m_pMsg.Set_Msg(EMsgPopup.Msg_Rally_Corps_Return_ItemUse, (int)ItemText.WORLD_ATK_177, aObj, 
              	(eBtn, objMsg) =>
              	{
                  if(eBtn == EMsgBtn.YES)
                    Set_SelectObj(null);
                });
            }
            else
            {
              m_pMsg.Set_Msg(EMsgPopup.Msg_Corps_Return_ItemUse, (int)ItemText.WORLD_ATK_177, aObj, 
                (eBtn, objMsg) =>
                {
                  if(eBtn == EMsgBtn.YES)
                    Set_SelectObj(null);
                });
            }
          }
          break;

        case ESelectMenu.INFO_CORPS:
          {
            // The info screen first shows the selected army. For a rally it then switches to the
            // first of my army slots that is an attacker in the war entry where the selected army
            // attacks, scanning that list from its end.
            m_pInter.State_Change(EInterState.Inter_World_Corps_Info);
            WorldObj_Corps pCorps = (WorldObj_Corps)m_pWorldObj;
            m_pInter.m_tfNowInter.GetComponent<Inter_World_Corps_Info>().Set_Data((WorldObj_Corps)m_pWorldObj);

            //집결이면,,
            if(pCorps.m_pData.m_eState == ECorpsState.RALLY_PLAY)
            {
              for(int i = m_pUser.m_pGuild.m_listWar.Count - 1; i > -1; --i)
              {
                if(m_pUser.m_pGuild.m_listWar[i].IS_User(pCorps.m_pData.lUID, 
                  pCorps.m_pData.m_nPos) == EAtkPos.ATK)
                {
                  for(int j = 0; j < MAX_CORPSCOUNT; ++j)
                  {
                    //내부대가 있다면.
                    if(m_pUser.m_pGuild.m_listWar[i].IS_User(
                      m_pUser.m_lUID, j) == EAtkPos.ATK)
                    {
                      m_pInter.m_tfNowInter.GetComponent<Inter_World_Corps_Info>().Set_Data(m_pUser.m_apCorps[j]);
                      break;
                    }
                  }
                  break;
                }
              }
            }
          }
          break;

        case ESelectMenu.CALL_BACK_3SEC:
          m_pSnd.PlayEffSound(1);
          // The 3-second recall needs more than 3 seconds left; m_pMyCorps is set only for my own
          // armies at positions under 10, so support armies are taken from m_apEtcCorps.
          Corps_State_Data pRetCorps = m_pMyCorps;
          if(pRetCorps == null)
            pRetCorps = m_pUser.m_apEtcCorps[((WorldObj_Corps)m_pWorldObj).m_pData.m_nPos - 10];
          // Example: with 2 seconds left the check fails and only a guide message is shown.
          if(pRetCorps.m_pETime.Get_Time(true) < 3)
          {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg((int)ExpressGuide.EXPRESS_GUIDE_82));
            return;
          }
          // As in Set_Menu, a missing bag item means flag 1 (buy) with shop entry 163; either
          // reply closes the menu.
          Bag_Item_Data pBag3Sec  = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 12);
          m_pSnd.PlayEffSound(1);
          if(m_pMyCorps != null)
            m_pMyCorps.Return((pBag3Sec == null) ? 1 : 0, 163, (nCode) => { Set_SelectObj(null); });
          else
            ((Etc_CorpsData)pRetCorps).Return((pBag3Sec == null) ? 1 : 0, 163, (nCode) => { Set_SelectObj(null); });
          break;

        case ESelectMenu.CORPS_SPEED_UP_25:
          {
            m_pSnd.PlayEffSound(1);
            Bag_Item_Data pBag = m_pUser.Search_Item(EItemKind.SHOP, 164);
            WorldObj_Corps pUpCorps = (WorldObj_Corps)m_pWorldObj;

            // Regular slots send the army owner's UID and rebuild the menu on reply. Additional
            // slots (10 and up) send my UID. The 25% reply for additional slots does nothing
            // further, while the 50% one also rebuilds the menu.
            if (pUpCorps.m_pData.m_nPos < 10)
            {
              m_pSnd.PlayEffSound(1);
              m_pUser.m_apCorps[pUpCorps.m_pData.m_nPos].SpeedUP((pBag == null) ? 1 : 0,
                164, pUpCorps.m_pData.lUID, (nCode) => { Set_UI(); });
            }
            else
            {
              m_pSnd.PlayEffSound(1);
              m_pUser.m_apEtcCorps[pUpCorps.m_pData.m_nPos - 10].SpeedUP((pBag == null) ? 1 : 0,
                164, m_pUser.m_lUID, (nCode) => { });
            }
          }
          break;

        case ESelectMenu.CORPS_SPEED_UP_50:
          {
            m_pSnd.PlayEffSound(1);
            Bag_Item_Data pBag = m_pUser.Search_Item(EItemKind.SHOP, 165);
            WorldObj_Corps pUpCorps = (WorldObj_Corps)m_pWorldObj;
            if (pUpCorps.m_pData.m_nPos < 10)
            {
              m_pSnd.PlayEffSound(1);

              m_pUser.m_apCorps[pUpCorps.m_pData.m_nPos].SpeedUP((pBag == null) ? 1 : 0,
                165, pUpCorps.m_pData.lUID, (nCode) => { Set_UI(); });
            }
            else
            {
              m_pSnd.PlayEffSound(1);

              m_pUser.m_apEtcCorps[pUpCorps.m_pData.m_nPos - 10].SpeedUP((pBag == null) ? 1 : 0,
                165, m_pUser.m_lUID, (nCode) => { Set_UI(); });
            }
          }
          break;

        case ESelectMenu.USER_INFO:
          WorldObj_User pInfoUser = (WorldObj_User)m_pWorldObj;
          // A fresh Default_User_Data holding only the UID is filled by the request; the detail
          // screen opens only on code 0.
          Default_User_Data pUserData = new Default_User_Data();
          pUserData.m_lUID = pInfoUser.m_pData.lUID;

          pUserData.Check_UserInfo(0, (nCode) =>
          {
            if (nCode == 0)
            {
              m_pInter.State_Change(EInterState.Inter_UserDetailInfo);
              m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(pUserData);
            }
          });
          break;

        case ESelectMenu.SET_BUFF:
          m_pInter.State_Change(EInterState.Inter_BuffList);
          break;

        case ESelectMenu.GO_DOMESTIC:
          m_pMgr.MainStateChange(EMainState.PLAY, -1, true);
          break;

        case ESelectMenu.DEF_CORPS_LIST:
          m_pInter.State_Change(EInterState.Inter_World_Build_Def_Corps_List);
          // Castle and tower use their nKTID. Any other owner is cast to WorldObj_Guild for nGBID,
          // which matches the builders that offer this button.
          switch(m_pWorldObj.m_eType)
          {
            case EWorldObj_Type.KING:
            case EWorldObj_Type.TOWER:
              m_pInter.m_tfNowInter.GetComponent<Inter_World_Build_Def_Corps_List>().Set_ID(((WorldObj_KingTower)m_pWorldObj).m_pData.nKTID);
              break;

            default:
              m_pInter.m_tfNowInter.GetComponent<Inter_World_Build_Def_Corps_List>().Set_ID(((WorldObj_Guild)m_pWorldObj).m_pData.nGBID);
              break;
          }
          break;

        case ESelectMenu.INFO_GUILD:
          {
            m_pInter.State_Change(EInterState.Inter_World_Build_Info_Guild);
            m_pInter.m_tfNowInter.GetComponent<Inter_World_Build_Info_Guild>().Init((WorldObj_Guild)m_pWorldObj);
          }
          break;

        case ESelectMenu.INFO_GUILD_DETAIL:
          Guild_Data pGuildData = new Guild_Data();
          // For an emperor flag, the guild comes from the siege info, and an id of 0 stops with a
          // message. Otherwise the selected guild building's GID is used.
          if (m_pWorldObj.m_eType == EWorldObj_Type.EMPEROR_FLAG)
          {
            if (m_pMgr.m_pAtkCastleInfo.nGID == 0)
            {
              m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(118));
              return;
            }
            pGuildData.m_nIdx = m_pMgr.m_pAtkCastleInfo.nGID;
          }
          else
          {
            WorldObj_Guild pGuildDetailInfo = (WorldObj_Guild)m_pWorldObj;
            pGuildData.m_nIdx = pGuildDetailInfo.m_pData.nGID;
          }

          // The guild detail screen opens only when the request returns code 0.
          pGuildData.Check_GuildInfo((int)EGuildLevelCNT.INFO, true, (nCode) =>
          {
            if (nCode == 0)
            {
              m_pInter.State_Change(EInterState.Inter_GuildDetailInfo);
              m_pInter.m_tfNowInter.GetComponent<Inter_Guild_DetailInfo>().Set_Guild(pGuildData);
            }
          });
          break;

        case ESelectMenu.ATK_CASTLE_USER_GRADE_INFO:
          m_pInter.State_Change(EInterState.Inter_King_Manage);
          m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().TabChangeBtn(0); //목록보기
          break;

        case ESelectMenu.SIEGE_INFO:
          m_pInter.State_Change(EInterState.Inter_Atk_Castle_Info);
          WorldObj_KingTower pSiegeInfo = (WorldObj_KingTower)m_pWorldObj;
          m_pInter.m_tfNowInter.GetComponent<Inter_Atk_Castle_Info>().Init(pSiegeInfo, pSiegeInfo.m_pData.objLoad.transform.position);
          break;

        case ESelectMenu.EMPEROR_LIST:
          m_pInter.State_Change(EInterState.Inter_King_History);
          break;

        case ESelectMenu.EMPEROR_GIFT:
          // The gift request is sent and the menu closes at once, without waiting for a reply.
          m_pUser.GetEmperorGift();
          MenuOff();
          break;

        case ESelectMenu.GUILD_RANKING:
          m_pInter.State_Change(EInterState.Inter_Ranking);
          m_pInter.m_tfNowInter.GetComponent<Inter_Ranking>().Set_List((int)ERankingType.GUILD, 0);
          break;

        case ESelectMenu.APPOINT:
          m_pInter.State_Change(EInterState.Inter_King_Manage);
          m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().TabChangeBtn(0); //목록보기
          WorldObj_User pAppoint = (WorldObj_User)m_pWorldObj;
          // APPOINT opens the manage screen on tab 0 and CONFERMENT on tab 2; both preselect the
          // chosen player by name.
          m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().Select_User(pAppoint.m_pData.Get_Name(false));
          break;

        case ESelectMenu.CONFERMENT:
          m_pInter.State_Change(EInterState.Inter_King_Manage);
          m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().TabChangeBtn(2); //파면하기
          WorldObj_User pConferment = (WorldObj_User)m_pWorldObj;
          m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().Select_User(pConferment.m_pData.Get_Name(false));
          break;

        case ESelectMenu.SET_CORP:
          m_pInter.State_Change(EInterState.Inter_Corps_List);
          break;

        case ESelectMenu.REBEL_INFO:
          m_pInter.State_Change(EInterState.Inter_Rebel_Info);
          WorldObj_Rebel pRebelInfo = m_pWorldObj as WorldObj_Rebel;
          m_pInter.m_tfNowInter.GetComponent<Inter_Rebel_Info>().Init(pRebelInfo, pRebelInfo.m_pData.objLoad.transform.position);
          break;

        case ESelectMenu.REBEL_DEF:
          m_pSnd.PlayEffSound(1);
          View_BattleCorpsUI(m_sUI.sMenu[nNo].eMenu);
          break;
      }
    }

  }

  /// <summary>
  /// Maps the pressed action and the target type to an ETarToType and opens the army screen for it.
  /// A full army count stops everything first, and some paths end early with a message or a
  /// confirmation popup.
  /// </summary>
  private void View_BattleCorpsUI(ESelectMenu eSelectMenu)
  {
    if(m_pUser.Check_MaxTarToCorps() == true)
    {
      m_pMsg.Set_Msg(EMsgPopup.Msg_CorpsMax, (int)ExpressGuide.EXPRESS_GUIDE_79);
      return;
    }

    // GATHER is the default. It remains for GATHER presses and for ATK on an ordinary resource
    // site; only big sites become SUPER_GATHER_ATK.
    ETarToType eWarType = ETarToType.GATHER;

    //선택메뉴에 따라 어떤 부대 구성할건지 타입지정.
    switch(eSelectMenu)
    {
      case ESelectMenu.ATK:
        switch(m_pWorldObj.m_eType)
        {
          case EWorldObj_Type.RES:
            WorldObj_Res pRes = (WorldObj_Res)m_pWorldObj;
            switch(pRes.m_pData.Get_BuildIdx())
            {
              case EBuildName.WORLD_BIG_PRODUCT_FOOD:
              case EBuildName.WORLD_BIG_PRODUCT_WOOD:
              case EBuildName.WORLD_BIG_PRODUCT_STONE:
              case EBuildName.WORLD_BIG_PRODUCT_IRON:
                eWarType    = ETarToType.SUPER_GATHER_ATK;
                break;
            }
            break;

          case EWorldObj_Type.USER:
            eWarType = ETarToType.USER_ATK;
            // A player with an active full shield cannot be attacked; the rally branch below
            // applies the same test.
            if(((WorldObj_User)m_pWorldObj).m_pData.pEShild_All_Time.Get_Time(true) > 0)
            {
              m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(91));
              return;
            }
            break;

          case EWorldObj_Type.GUILD:
            eWarType = ETarToType.GUILD_BUILD_ATK;
            break;

          case EWorldObj_Type.EXP:
            eWarType = ETarToType.EXPLORE_RALLY_ATK;
            break;

          case EWorldObj_Type.KING:
          case EWorldObj_Type.TOWER:
            // Attacks on the castle or a tower require a guild tag.
            if (m_pUser.m_pGuild.m_strTag.Length == 0)
            {
              m_pMsg.Set_CenterMsg(m_pStr.Get_InterMsg(235));
              return;
            }
            else
              eWarType = ETarToType.ACASTLE_BUILD_ATK;
            break;
        }

        // With the attack buff active, targets other than MONSTER and EXP ask for confirmation
        // first. YES opens the army screen with the third argument true, and that path never
        // reaches the IS_Atk check at the end.
        if(m_pWorldObj.m_eType != EWorldObj_Type.MONSTER && m_pWorldObj.m_eType != EWorldObj_Type.EXP)
        {
          if(m_pUser.m_apBuff[3].m_pETime.Get_Time(true) > 0) // 공격버프 걸려있을때
          {
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int)ItemText.WORLD_ATK_192, null, (eBtn, objMsg) =>
            {
              if (eBtn == EMsgBtn.YES)
              {
                m_pInter.State_Change(EInterState.Inter_Battle_Corps);
                m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(eWarType, m_pWorldObj, true);
              }
            });
            return;
          }
        }
        break;

      // Defence rallies default to USER_CONGRUENCE, with their own types for guild buildings and
      // siege targets; REBEL_DEF shares this mapping.
      case ESelectMenu.RALLY_DEF:
      case ESelectMenu.REBEL_DEF:
        eWarType    = ETarToType.USER_CONGRUENCE;
        switch(m_pWorldObj.m_eType)
        {
          case EWorldObj_Type.GUILD:
            eWarType = ETarToType.GUILD_BUILD_CONGRUENCE;
            break;

          case EWorldObj_Type.KING:
          case EWorldObj_Type.TOWER:
            eWarType = ETarToType.ACASTLE_BUILD_CONGRUENCE;
            break;
        }
        break;

      // Attack rallies on players keep USER_RALLY_ATK after the shield test; guild buildings, EXP
      // and siege targets get their own types.
      case ESelectMenu.RALLY_ATK:
        eWarType    = ETarToType.USER_RALLY_ATK;
        switch(m_pWorldObj.m_eType)
        {
          case EWorldObj_Type.GUILD:
            eWarType = ETarToType.GUILD_BUILD_RALLY_ATK;
            break;

          case EWorldObj_Type.EXP:
            eWarType = ETarToType.EXPLORE_RALLY_ATK;
            break;

          case EWorldObj_Type.USER:
            if(((WorldObj_User)m_pWorldObj).m_pData.pEShild_All_Time.Get_Time(true) > 0)
            {
              m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(91));
              return;
            }
            break;

          case EWorldObj_Type.KING:
          case EWorldObj_Type.TOWER:
            if (m_pUser.m_pGuild.m_strTag.Length == 0)
            {
              m_pMsg.Set_CenterMsg(m_pStr.Get_InterMsg(235));
              return;
            }
            else
              eWarType = ETarToType.ACASTLE_BUILD_RALLY_ATK;
            break;
        }
        if (m_pWorldObj.m_eType != EWorldObj_Type.EXP)
        {
          if (m_pUser.m_apBuff[3].m_pETime.Get_Time(true) > 0) // 공격버프 걸려있을때
          {
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, (int)ItemText.WORLD_ATK_192, null, (eBtn, objMsg) =>
            {
              if (eBtn == EMsgBtn.YES)
              {
                m_pInter.State_Change(EInterState.Inter_Battle_Corps);
                m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(eWarType, m_pWorldObj, true);
              }
            });
            return;
          }
        }
        break;

      case ESelectMenu.USER_TRANSPORT:
        eWarType    = ETarToType.USER_TRANSPORT;
        break;

      case ESelectMenu.SAVE_ARMY:
        eWarType    = ETarToType.GUILD_BUILD_SAVE;
        break;
    }

    //수송이 아니면 출진권 체크.
    if(eWarType != ETarToType.GATHER
      && m_pUser.IS_Atk() == false)
    {
      // Every type except GATHER requires IS_Atk to pass; otherwise only a centre message appears.
      m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(52));
      return;
    }

    m_pInter.State_Change(EInterState.Inter_Battle_Corps);
    // The LORD_REBEL event index is passed only for REBEL_DEF while that event is running.
    if(m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState == EAllianceEventState.LORD_REBEL
      && eSelectMenu == ESelectMenu.REBEL_DEF)
    {
      m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(eWarType, m_pWorldObj, false, EEventIdx.LORD_REBEL);
    }
    else
      m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(eWarType, m_pWorldObj, false);
  }

  /// <summary>
  /// Sends a scout. A player target requires IS_Atk and no active full or scout shield, a siege
  /// target requires a guild tag, and the army cap is checked for every target.
  /// </summary>
  private void  Go_Scout()
  {
    switch(m_pWorldObj.m_eType)
    {
      case EWorldObj_Type.USER:
        if(m_pUser.IS_Atk() == false)
        {
          m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(52));
          return;
        }
        if(((WorldObj_User)m_pWorldObj).m_pData.pEShild_All_Time.Get_Time(true) > 0 || ((WorldObj_User)m_pWorldObj).m_pData.pEShild_Scout_Time.Get_Time(true) > 0)
        {
          m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(91));
          return;
        }
        break;

      case EWorldObj_Type.KING:
      case EWorldObj_Type.TOWER:
        if (m_pUser.m_pGuild.m_strTag.Length == 0)
        {
          m_pMsg.Set_CenterMsg(m_pStr.Get_InterMsg(235));
          return;
        }
        break;
    }

    if(m_pUser.Check_MaxTarToCorps() == true)
    {
      m_pMsg.Set_Msg(EMsgPopup.Msg_CorpsMax, (int)ExpressGuide.EXPRESS_GUIDE_79, null, (eBtn, objMsg) =>
      {
      });
      return;
    }

    object[]  aObj    = new object[3];
    int     nPos    = 0;

    // Takes the first idle additional slot. If none is idle, nPos stays 0 and slot 0 is used.
    for(int i = 0; i < m_pUser.m_apEtcCorps.Length; ++i)
    {
      if(m_pUser.m_apEtcCorps[i].m_eState == ECorpsState.IDLE)
      {
        nPos    = i;
        break;
      }
    }
    // Slots are sent as index + 10, the same numbering Set_CorpsUI and Select_Menu use for
    // additional armies.
    aObj[0]   = nPos + 10;
    aObj[1]   = m_pWorldObj.Get_TileX();
    aObj[2]   = m_pWorldObj.Get_TileY();

    m_pNet.PushCmd(EProtocol.REQ_WAR_TAR_SCOUT_TO, true, aObj, (NetData data, ushort ushOutCode) =>
    {
      // A non-zero reply code shows the base error message and nothing else changes.
      if(ushOutCode != 0)
        m_pNet.Start_ErrorMsg_Base(null);
      else
      {
        m_pSnd.PlayEffSound(7);

        // The reply is parsed into a WC_Corps and copied into the slot chosen before the request;
        // nPos is captured by the lambda.
        WC_Corps  pData = new WC_Corps();
        pData.Data_Load(data.m_pData);
        m_pUser.m_apEtcCorps[nPos].Copy_WCData(pData);

        // The army is added to the map only while the world map is the main state.
        if(m_pMgr.m_eMainState == EMainState.WORLDMAP)
          m_pWCObj.Add_Corps(pData, false);
      
        // An active attack buff has its timer set to the current synced time.
        if (m_pUser.m_apBuff[3].m_pETime.Get_Time(true) > 0)
          m_pUser.m_apBuff[3].m_pETime.Set_Time((int)m_pUtil.GetCurTime_Sync());

        m_pInter.Reset_UI();
      }
      // The menu closes whether the request succeeded or failed.
      Set_SelectObj(null);

    });
  }

  /// <summary>
  /// Non-zero modes open the world build screen at the stored tile: -1 and -2 for castle moves,
  /// positive values for a building index. Zero calls No_MyCastle(false) and hides both grids
  /// instead.
  /// </summary>
  public  void  Set_Build(int nMode)
  {
    if(nMode != 0)
    {
      m_pWCObj.ViewSelectGrid(false, Vector3.zero);
      int   nX  = (int)(m_v3SelectPos.x / m_pMgr.m_nTileW);
      int   nY  = (int)(m_v3SelectPos.z / m_pMgr.m_nTileH);
      m_pInter.State_Change(EInterState.Inter_World_Build);
      m_pInter.m_tfNowInter.GetComponent<Inter_World_Build>().Set_Mode(nMode, nX, nY);
    }
    else
    {
      m_pWCObj.No_MyCastle(false);
      m_pWCObj.ViewGrid(false);
      m_pWCObj.ViewSelectGrid(false, Vector3.zero);
    }
  }

  //이펙트체크
  private void  Press_Action_Change(EWorldObj_Type eType, bool isSelected)
  {
    // Toggles the pressed look on users, guild buildings and resource sites; other types do
    // nothing. It casts m_pWorldObj rather than taking an object argument, so eType must describe
    // the object currently held.
    switch(eType)
    {
      case EWorldObj_Type.USER:
        ((WorldObj_User)m_pWorldObj).Menu_Selected(isSelected);
        break;

      case EWorldObj_Type.GUILD:
        ((WorldObj_Guild)m_pWorldObj).Menu_Selected(isSelected);
        break;

      case EWorldObj_Type.MONSTER:
        break;

      case EWorldObj_Type.RES:
        ((WorldObj_Res)m_pWorldObj).Menu_Selected(isSelected);
        break;
    }
  }
}
