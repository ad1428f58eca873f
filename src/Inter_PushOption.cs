/*
 * Shows an on/off pair for each push option backed by m_pMgr.m_abPushState, and records the values
 * seen on opening so Is_Update_PushOption can report whether anything changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inter_PushOption : Mgr, IInterEvent
{
    #region inspector
    [System.Serializable]
    private struct SUI
    {
        public GameObject aobjOnBtn;
        public GameObject aobjOffBtn;

        public Text txtName;
        public Text txtInfo;

        public bool bStartValue;
    }

    [SerializeField]
    private SUI[] m_asUI;
    [SerializeField]
    private UITItle m_pTitle;
    #endregion

    public void Set_Active()
    {
        // The snapshot is taken only here, not in BackCall, so changes made before visiting a
        // child screen still count.
        for (int i = 0; i < (int)EPush.END_OPTION; ++i)
            m_asUI[i].bStartValue = m_pMgr.m_abPushState[i];

        Set_UI();
        gameObject.SetActive(true);
    }

    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg((int)EInterMsg.Push_Setting));
        // Indexes m_abPushState by UI slot, so that array must be at least as long as m_asUI.
        for (int i= m_asUI.Length-1; i > -1; --i)
        {
            m_asUI[i].txtName.text = m_pStr.Get_InterMsg((int)EInterMsg.Push_Header01 + i);
            m_asUI[i].txtInfo.text = m_pStr.Get_InterMsg((int)EInterMsg.Push_Info01 + i);

            m_asUI[i].aobjOnBtn.SetActive(m_pMgr.m_abPushState[i]);
            m_asUI[i].aobjOffBtn.SetActive(!m_pMgr.m_abPushState[i]);
        }
    }

    public void OnBtn(int nPos)
    {
        m_pSnd.PlayEffSound((int)SND.GUI_BTN_OK);
        m_pMgr.m_abPushState[nPos] = true;

        Set_UI();
    }
    public void OffBtn(int nPos)
    {
        m_pSnd.PlayEffSound((int)SND.GUI_BTN_OK);
        m_pMgr.m_abPushState[nPos] = false;

        Set_UI();
    }

    /// <summary>
    /// Compares the snapshot to the current state; turning an option on and then back off returns
    /// false.
    /// </summary>
    public bool Is_Update_PushOption()
    {
        for (int i = 0; i < (int)EPush.END_OPTION; ++i)
            if (m_asUI[i].bStartValue != m_pMgr.m_abPushState[i])
                return true;

        return false;
    }
}
