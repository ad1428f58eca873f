/*
 * Drives the minimap panel. On activation it points the camera at the world start tile and asks
 * m_pMMap to load positions. Set_UI rebuilds the title, the labels, the toggle sprites and the
 * marker list, once right away and again in the load callback. Set_UI reads the shared m_bMember
 * flag and m_pMMap's area flags, and the toggle buttons update them. In Update, a touch release
 * turns the touched point into a clamped tile and calls Set_WorldView. The move-position popup
 * moves the camera to the entered coordinates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_Sub_Minimap : Mgr, IInterEvent
{
    /// <summary>
    /// Each button's background is m_asBtnBg[1] when its toggle is on and m_asBtnBg[0] when it is
    /// off.
    /// </summary>
    [Serializable]
    private struct SBtn
    {
        public Image imgBG;
        public Text txtLabel;
    }

    [Serializable]
    private struct SCamMoveUI
    {
        public Text txtCamPos;
        [HideInInspector] public Vector3 v3CamPos;
    }

    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public SBtn[] asBtn;
        public Text[] atxtObjLabel;
        public Transform tfObjList;
        public Transform tfObjPrefab;

        public MinimapObj pPos;
    }

    [SerializeField] private SUI m_sUI;
    [SerializeField] private Sprite[] m_asBtnBg;
    /// <summary>
    /// Indexed by marker kind: 0 for the current view, 4 for the build entry with index 30, and
    /// each member's shIdx otherwise, so every shIdx must be within the array.
    /// </summary>
    [SerializeField] private Color[] m_acolObj;
    [SerializeField] private SCamMoveUI m_pCamUI;

    private Camera_Move m_pCamMove;
    /// <summary>
    /// Tracks whether the member list object is active; only View_Member writes it.
    /// </summary>
    private bool m_bMember;

    public void Set_Active()
    {
        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
        // The world start position is divided by the tile size, giving tile coordinates; for
        // example, X 5000 with a tile width of 10 gives 500.
        m_pCamMove.Cam_Move_ViewPort(new Vector3(Screen.width, Screen.height, 0f) * 0.5f,
            new Vector3(m_pMgr.m_fWorldInitPosX / m_pMgr.m_nTileW, 300f, m_pMgr.m_fWorldInitPosZ / m_pMgr.m_nTileH), 100f);

        m_pCamMove.Check_CamPosition();

        // When loading ends, the guild area is re-shown from its stored state and the list is
        // rebuilt, reusing the member flag current at that time.
        m_pMMap.Load_Pos(delegate (int nCode)
        {
            m_pMMap.View_GuildArea(m_pMMap.is_GuildArea());
            Set_UI();

            View_Member(m_bMember);
        });

        // Until the load callback runs, the resource area is hidden, the guild area is shown and
        // members are visible.
        m_pMMap.View_ResArea(false);
        m_pMMap.View_GuildArea(true);        

        Set_UI();

        View_Member(true);

        gameObject.SetActive(true);
    }

    public void BackCall()
    {
        // Coming back from another state resets camera movement without moving the camera to the
        // start tile.
        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
        m_pCamMove.Init_Move();        

        Set_UI();

        gameObject.SetActive(true);
    }

    public void UI_Reset() { Set_UI(); }
    public void CloseBtn() { m_pInter.Back_StateChange(); }

    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(635), m_pMgr.m_nServerNo).ToString());

        m_sUI.atxtObjLabel[0].text = m_pStr.Get_InterMsg(639);
        m_sUI.atxtObjLabel[1].text = m_pStr.Get_InterMsg(530);
        m_sUI.atxtObjLabel[2].text = m_pStr.Get_InterMsg(43);
        m_sUI.atxtObjLabel[3].text = m_pStr.Get_InterMsg(640);
        m_sUI.atxtObjLabel[4].text = m_pTool.m_apBuild[30].strName;
        m_sUI.atxtObjLabel[5].text = m_pStr.Get_InterMsg(641);

        m_sUI.asBtn[0].txtLabel.text = m_pStr.Get_InterMsg(636);
        m_sUI.asBtn[0].imgBG.sprite = m_asBtnBg[m_bMember ? 1 : 0];
        m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(637);
        m_sUI.asBtn[1].imgBG.sprite = m_asBtnBg[m_pMMap.is_GuildArea() ? 1 : 0];
        m_sUI.asBtn[2].txtLabel.text = m_pStr.Get_InterMsg(638);
        m_sUI.asBtn[2].imgBG.sprite = m_asBtnBg[m_pMMap.is_ResArea() ? 1 : 0];

        MinimapObj pObj;
        int nLen = m_pMMap.m_listMember.Count;
        MiniMapPosition pMyPos = null;
        // The build list is searched from the end, so the last entry with index 30 wins, and it
        // reserves one extra list slot.
        for (int i = m_pMMap.m_listBuild.Count - 1; i > -1; i--)
        {
            if (m_pMMap.m_listBuild[i].shIdx == 30)
            {
                pMyPos = m_pMMap.m_listBuild[i];

                nLen++;
                break;
            }
        }

        if (m_pUser.m_shServerNo == m_pMgr.m_nServerNo) // 다른 서버 보기는 현재 위치만 출력한다.
        {
            // The child count made here must cover every GetChild index used below.
            m_pUtil.Load_Prefab_List(nLen,
                m_sUI.tfObjList.GetComponent<RectTransform>(),
                m_sUI.tfObjPrefab.GetComponent<RectTransform>());

            // Slot order is the build entry first, then members in list order, then the view
            // entry. For example, with the build entry plus members A(2), view(0) and B(3): slot 0
            // is the build entry, 1 is A, 2 is B and 3 is the view.
            int nIdx = 0;

            if (pMyPos != null)
            {
                pObj = m_sUI.tfObjList.GetChild(nIdx).GetComponent<MinimapObj>();
                pObj.Set_Tile(pMyPos.shPosX, pMyPos.shPosY, m_acolObj[4], false);

                nIdx++;
            }

            nLen = m_pMMap.m_listMember.Count;
            MiniMapPosition pPos = null;
            for (int i = 0; i < nLen; i++)
            {
                MiniMapPosition pList = m_pMMap.m_listMember[i];
                if (pList.shIdx == 0)
                {
                    // If several members have index 0, only the last is kept.
                    pPos = pList;
                    continue;
                }

                pObj = m_sUI.tfObjList.GetChild(nIdx).GetComponent<MinimapObj>();
                pObj.Set_Tile(pList.shPosX, pList.shPosY, m_acolObj[pList.shIdx], false);

                nIdx++;
            }

            // 현재 시야를 맨 뒤로 보냅니다.
            if (pPos != null)
            {
                pObj = m_sUI.tfObjList.GetChild(nIdx).GetComponent<MinimapObj>();
                pObj.Set_Tile(pPos.shPosX, pPos.shPosY, m_acolObj[0], true);
            }            
        }

        // The cast applies before the division, so this is integer division: 5057 over a tile
        // width of 10 gives tile 505. This runs even when viewing another server.
        m_sUI.pPos.Set_Tile((int)m_pMgr.m_fWorldInitPosX / m_pMgr.m_nTileW, (int)m_pMgr.m_fWorldInitPosZ / m_pMgr.m_nTileH, Color.white, true);
    }
    
    public void View_Member(bool bView)
    {
        // The button sprite is not changed here; Set_UI and View_MemberPos set it.
        m_bMember = bView;
        m_sUI.tfObjList.gameObject.SetActive(m_bMember);
    }

    public void View_MemberPos()
    {
        m_pSnd.PlayEffSound(1);

        View_Member(!m_bMember);

        m_sUI.asBtn[0].imgBG.sprite = m_asBtnBg[m_bMember ? 1 : 0];
    }
    
    public void View_GuildArea()
    {
        m_pSnd.PlayEffSound(1);

        // The toggle and the sprite both re-read the state from m_pMMap, so they stay in
        // agreement.
        m_pMMap.View_GuildArea(!m_pMMap.is_GuildArea());

        m_sUI.asBtn[1].imgBG.sprite = m_asBtnBg[m_pMMap.is_GuildArea() ? 1 : 0];
    }

    public void View_ResPos()
    {
        m_pSnd.PlayEffSound(1);

        m_pMMap.View_ResArea(!m_pMMap.is_ResArea());

        m_sUI.asBtn[2].imgBG.sprite = m_asBtnBg[m_pMMap.is_ResArea() ? 1 : 0];
    }

    void Update()
    {
        if (m_pMsg.IS_Loading()) return;

        // Fetched lazily in case Update runs before Set_Active or BackCall has set it.
        if (m_pCamMove == null) m_pCamMove = Camera.main.GetComponent<Camera_Move>();
        m_pCamMove.MouseMoveCheck(null, null, TouchReleased, true);

        m_pCamUI.txtCamPos.text = new StringBuilder().AppendFormat("X : {0}, Y : {1}",
            (int)Camera.main.transform.position.x, (int)Camera.main.transform.position.z).ToString();
    }

    void TouchReleased(int nTouchState)
    {
        // Only touch state 1 moves the view; other states are ignored.
        if (nTouchState == 1)
        {
            Vector3 v3Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            int i = (int)v3Pos.x;
            // Both axes are clamped to 0..1200 before they are used as tile indices.
            if (i < 0) i = 0; else if (i > 1200) i = 1200;

            int j = (int)v3Pos.z;
            if (j < 0) j = 0; else if (j > 1200) j = 1200;

            // A tile becomes its world-space centre: tile 10 with a width of 20 gives 10*20+10 =
            // 210.
            m_pMgr.Set_WorldView(m_pMgr.m_nServerNo, (i * m_pMgr.m_nTileW) + m_pMgr.m_nTileW * 0.5f, (j * m_pMgr.m_nTileH) + m_pMgr.m_nTileH * 0.5f);
        }        
    }

    public void MiniMap_MovePosBtn()
    {
        m_pCamUI.txtCamPos.text = new StringBuilder().AppendFormat("X : {0}, Y : {1}",
           (int)Camera.main.transform.position.x, (int)Camera.main.transform.position.z).ToString();

        // The camera's current X and Z are passed to the popup as its starting values.
        m_pMsg.Set_Msg(EMsgPopup.Msg_WorldMap_MovePos, 0, new object[] { (int)Camera.main.transform.position.x, (int)Camera.main.transform.position.z },
        delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                Msg_WorldMap_MovePos pPos = ((GameObject)objMsg).GetComponent<Msg_WorldMap_MovePos>();

                int nX = pPos.GetX(), nY = pPos.GetY();
                // The popup's Y value is used as the camera's Z, and the camera keeps its current
                // height.
                m_pCamMove.Cam_Pos_Move(new Vector3(nX, Camera.main.transform.position.y, nY));
            }
        });
    }
}
