/*
 * Shows the rebel information panel over the world view. Init stores the rebel object, saves the
 * main camera's position and orthographic size, moves the camera toward the rebel through
 * Camera_Move and fills the panel. CloseBtn restores the saved camera values before going back.
 * Set_UI writes the title and description, then Set_Info sizes the text and decides whether it
 * scrolls.
 */
using UnityEngine;
using UnityEngine.UI;

// *************************************************
//
// *************************************************
public class Inter_Rebel_Info : Mgr, IInterEvent
{
    [SerializeField] private SUI m_sUI;
    [SerializeField] private RectTransform m_rtfBuildViewPos;
    /// <summary>
    /// Saved by Init and restored by CloseBtn; BackCall and UI_Reset leave them untouched.
    /// </summary>
    private Vector3 m_vOri_CamPos;
    private float m_fOri_CamHeight;
    //
    private WorldObj_Rebel m_pObj;
    //============================================================
    //
    //============================================================
    #region ==================== [ UI ] ====================
    //
    [System.Serializable]
    private struct SInfoUI
    {
        public ScrollRect pScroll;
        public Text txtInfo;
    }
    //
    [System.Serializable]
    private struct SUI
    {
        public SInfoUI sInfo;
        public UITItle pTitle;
    }
    #endregion
    //============================================================
    //
    //============================================================
    #region ==================== [ 일반 ] ====================
    /// <summary>
    /// 화면 활성화
    /// </summary>
    public void Set_Active()
    {

    }
    /// <summary>
    /// 뒤로가기 화면 활성화
    /// </summary>
    public void BackCall()
    {
        Set_UI();
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// UI 재구성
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
        Camera.main.transform.position = m_vOri_CamPos;
        Camera.main.orthographicSize = m_fOri_CamHeight;

        m_pInter.Back_StateChange();
    }
    #endregion
    public void Init(WorldObj_Rebel pObj, Vector3 vRebelPos)
    {
        m_pObj = pObj;

        m_vOri_CamPos = Camera.main.transform.position;
        m_fOri_CamHeight = Camera.main.orthographicSize;

        float fZoom = 20.0f;
        // The target is raised by the zoom amount on y and the same 20 is passed as the zoom; e.g.
        // a rebel at (10, 0, 5) gives a target of (10, 20, 5).
        vRebelPos = new Vector3(vRebelPos.x, vRebelPos.y + fZoom, vRebelPos.z);
        Camera.main.transform.GetComponent<Camera_Move>().Cam_Move_ViewPort(m_rtfBuildViewPos.position, vRebelPos, fZoom);

        Set_UI();
        this.gameObject.SetActive(true);
    }
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(858));                   //반란군

        m_sUI.sInfo.txtInfo.text = m_pStr.Get_InterMsg(859); //반란군 설명
        Set_Info();
    }
    private void Set_Info()
    {
        m_sUI.sInfo.txtInfo.SetNativeSize();

        RectTransform rtfParent = m_sUI.sInfo.pScroll.GetComponent<RectTransform>();
        float fHeight = rtfParent.rect.height;

        // The text keeps the viewport height when it fits; when its preferred height is larger it
        // takes that height and scrolling is turned on, otherwise scrolling and its scrollbar are
        // turned off. E.g. a 300-high viewport and 450-high text give a 450-high text box that
        // scrolls.
        if (fHeight < m_sUI.sInfo.txtInfo.preferredHeight)
        {
            fHeight = m_sUI.sInfo.txtInfo.preferredHeight;
            m_sUI.sInfo.pScroll.enabled = true;
        }
        else
        {
            m_sUI.sInfo.pScroll.enabled = false;
            m_pUtil.Set_Active_Scrollbar(m_sUI.sInfo.pScroll, false);
        }
        // A zero width delta and zero anchored position keep the text on its anchors, so only its
        // height changes.
        m_sUI.sInfo.txtInfo.rectTransform.sizeDelta = new Vector2(0.0f, fHeight);
        m_sUI.sInfo.txtInfo.rectTransform.anchoredPosition = Vector2.zero;
    }
}
