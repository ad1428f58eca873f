/*
 * Shows the options screen and writes each toggle straight into m_pMgr.m_abOptionState, redrawing
 * the matching on and off button pair after every change. Indices 0 to 3 hold background sound,
 * effect sound, popup and order, and indices 4 to 6 hold the three graphic levels, while auto
 * sleep is kept in PlayerPrefs instead. Set_Active snapshots the flags into bStartValue so
 * Is_Update_Option can later report whether the first four changed. Graphic changes go through a
 * yes or no popup before being applied with Set_Option, and tutorial checks can block closing and
 * graphic selection.
 */
using UnityEngine;
using UnityEngine.UI;


public class Inter_Option : Mgr, IInterEvent
{
    #region Struct
    [System.Serializable] private struct SUI
    {
        public UITItle pTitle;

        /// <summary>
        /// Section labels; Set_UI fills them by index with a fixed message id for indices 3 and 4
        /// and 47 + i otherwise.
        /// </summary>
        public Text[] atxtName;

        public SBtnUI sSoundBGBtn;
        public SBtnUI sSoundEffBtn;
        public SBtnUI sPopupBtn;
        public SBtnUI sOrderBtn;

        public SBtnUI sAutoSleepBtn;

        public SBtnUI sGraphicHighBtn;
        public SBtnUI sGraphicMiddleBtn;
        public SBtnUI sGraphicLowBtn;

        public GameObject objTutoEff_CloseBtn;
        public GameObject objTutoEff_GraphicBtn;
    }
    [System.Serializable] private struct SBtnUI
    {
        public Text txtInfo;
        /// <summary>
        /// Element 0 is shown when the option is on and element 1 when it is off.
        /// </summary>
        public GameObject[] aobjBtn;

        /// <summary>
        /// Snapshot taken in Set_Active, compared by Is_Update_Option; the graphic and auto sleep
        /// entries are stored but not compared there.
        /// </summary>
        public bool bStartValue;
    }
    #endregion


    [SerializeField] private SUI m_sUI;


    #region Public Method
    public void Set_Active()
    {
        m_sUI.sSoundBGBtn.bStartValue = m_pMgr.m_abOptionState[0];
        m_sUI.sSoundEffBtn.bStartValue = m_pMgr.m_abOptionState[1];
        m_sUI.sPopupBtn.bStartValue = m_pMgr.m_abOptionState[2];
        m_sUI.sOrderBtn.bStartValue = m_pMgr.m_abOptionState[3];

        m_sUI.sGraphicHighBtn.bStartValue = m_pMgr.m_abOptionState[4];
        m_sUI.sGraphicMiddleBtn.bStartValue = m_pMgr.m_abOptionState[5];
        m_sUI.sGraphicLowBtn.bStartValue = m_pMgr.m_abOptionState[6];

        Set_UI();

        // Both tutorial effect objects follow the tutorial flag and are set only on activation,
        // not in BackCall.
        m_sUI.objTutoEff_CloseBtn.SetActive(m_pUser.m_pTuto.m_bISTuto);
        m_sUI.objTutoEff_GraphicBtn.SetActive(m_pUser.m_pTuto.m_bISTuto);
        gameObject.SetActive(true);
    }
    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }
    public void UI_Reset() { Set_UI(); }

    public void CloseBtn()
    {
        // A false tutorial check blocks closing entirely.
        if(m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 3, true) == false)
        {
            return;
        }

        // During the tutorial the screen jumps to the base interface instead of returning to the
        // previous state.
        if (m_pUser.m_pTuto.m_bISTuto == true)
        {
            m_pInter.State_Change(EInterState.Inter_BaseInter, false);

            return;
        }

        m_pInter.Back_StateChange();
    }
    #endregion

    #region Core Method
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(216));
        for (int i = m_sUI.atxtName.Length - 1; i >= 0; --i)
        {
            // For example i = 2 uses message 49, while i = 3 and i = 4 use their own ids.
            if (i == 3)
            {
                m_sUI.atxtName[i].text = m_pStr.Get_InterMsg(343);
            }
            else if(i == 4)
            {
                m_sUI.atxtName[i].text = m_pStr.Get_InterMsg(723); //GRAPHIC
            }
            else
            {
                m_sUI.atxtName[i].text = m_pStr.Get_InterMsg(47 + i);
            }
        }

        m_sUI.sSoundBGBtn.txtInfo.text = m_pStr.Get_InterMsg(50);
        m_sUI.sSoundEffBtn.txtInfo.text = m_pStr.Get_InterMsg(51);
        m_sUI.sPopupBtn.txtInfo.text = m_pStr.Get_InterMsg(52);
        m_sUI.sOrderBtn.txtInfo.text = m_pStr.Get_InterMsg(53);
        m_sUI.sAutoSleepBtn.txtInfo.text = m_pStr.Get_InterMsg(693);

        m_sUI.sGraphicHighBtn.txtInfo.text = m_pStr.Get_InterMsg(724);
        m_sUI.sGraphicMiddleBtn.txtInfo.text = m_pStr.Get_InterMsg(725);
        m_sUI.sGraphicLowBtn.txtInfo.text = m_pStr.Get_InterMsg(726);

        SoundBtnUI();
        PopUpBtnUI();
        OrderBtnUI();
        AutoSleepBtnUI();
        GraphicBtnUI();
    }
    private void SoundBtnUI()
    {
        m_sUI.sSoundBGBtn.aobjBtn[0].SetActive(m_pMgr.m_abOptionState[0]);
        m_sUI.sSoundBGBtn.aobjBtn[1].SetActive(!m_pMgr.m_abOptionState[0]);
        m_sUI.sSoundEffBtn.aobjBtn[0].SetActive(m_pMgr.m_abOptionState[1]);
        m_sUI.sSoundEffBtn.aobjBtn[1].SetActive(!m_pMgr.m_abOptionState[1]);
    }
    private void PopUpBtnUI()
    {
        m_sUI.sPopupBtn.aobjBtn[0].SetActive(m_pMgr.m_abOptionState[2]);
        m_sUI.sPopupBtn.aobjBtn[1].SetActive(!m_pMgr.m_abOptionState[2]);
    }
    private void OrderBtnUI()
    {
        m_sUI.sOrderBtn.aobjBtn[0].SetActive(m_pMgr.m_abOptionState[3]);
        m_sUI.sOrderBtn.aobjBtn[1].SetActive(!m_pMgr.m_abOptionState[3]);
    }
    private void AutoSleepBtnUI()
    {
        // Defaults to 1 when the key was never written, so auto sleep counts as on for a new
        // install.
        int nState = PlayerPrefs.GetInt($"AutoSleep", 1);
        m_sUI.sAutoSleepBtn.aobjBtn[0].SetActive(nState == 1);
        m_sUI.sAutoSleepBtn.aobjBtn[1].SetActive(!(nState == 1));
    }
    private void GraphicBtnUI()
    {
        m_sUI.sGraphicHighBtn.aobjBtn[0].SetActive(m_pMgr.m_abOptionState[4]);
        m_sUI.sGraphicHighBtn.aobjBtn[1].SetActive(!m_pMgr.m_abOptionState[4]);
        m_sUI.sGraphicMiddleBtn.aobjBtn[0].SetActive(m_pMgr.m_abOptionState[5]);
        m_sUI.sGraphicMiddleBtn.aobjBtn[1].SetActive(!m_pMgr.m_abOptionState[5]);
        m_sUI.sGraphicLowBtn.aobjBtn[0].SetActive(m_pMgr.m_abOptionState[6]);
        m_sUI.sGraphicLowBtn.aobjBtn[1].SetActive(!m_pMgr.m_abOptionState[6]);
    }

    /// <summary>
    /// Sound On/Off
    /// </summary>
    public void Sound_On(int nPos)
    {
        m_pMgr.m_abOptionState[nPos] = true;
        if(nPos == 0)
        {
            m_pSnd.SetBgState(true);
        }
        else
        {
            m_pSnd.SetEffState(true);
        }

        m_pSnd.PlayEffSound(1);
        
        SoundBtnUI();
    }
    public void Sound_Off(int nPos)
    {
        m_pMgr.m_abOptionState[nPos] = false;
        if (nPos == 0)
        {
            m_pSnd.SetBgState(false);
        }
        else
        {
            m_pSnd.SetEffState(false);
        }

        m_pSnd.PlayEffSound(1);

        SoundBtnUI();
    }

    /// <summary>
    /// PopUp On/Off
    /// </summary>
    public void Popup_On()
    {
        m_pSnd.PlayEffSound(1);

        m_pMgr.m_abOptionState[2] = true;
        PopUpBtnUI();
    }
    public void Popup_Off()
    {
        m_pSnd.PlayEffSound(1);

        m_pMgr.m_abOptionState[2] = false;
        PopUpBtnUI();
    }
    /// <summary>
    /// Order On/Off
    /// </summary>
    public void Order_On()
    {
        m_pSnd.PlayEffSound(1);

        m_pMgr.m_abOptionState[3] = true;
        OrderBtnUI();
    }
    public void Order_Off()
    {
        m_pSnd.PlayEffSound(1);

        m_pMgr.m_abOptionState[3] = false;
        OrderBtnUI();
    }
    public void Graphic_On(int nPos)
    {
        if (m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION, 1, true) == false)
        {
            return;
        }

        // Holds the last index among 4 to 6 whose flag is set; it stays 0 if none of them is set.
        int nPrevSelected = 0;
        for(int i = 4; i <= 6; ++i)
        {
            if (m_pMgr.m_abOptionState[i])
            {
                nPrevSelected = i;
            }

            // Checked after each step, so choosing the level that is already on returns before the
            // popup; e.g. with flag 5 set and nPos 5, the check at i = 5 returns.
            if (nPos == nPrevSelected)
            {
                return;
            }
        }

        // The callback captures nPos and nPrevSelected; YES moves the flag and applies it through
        // Set_Option(true), and any other answer restores the previous level and redraws.
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 82, null, (eBtn, objMsg) =>
        {
            switch (eBtn)
            {
                case EMsgBtn.YES:
                    m_pMgr.m_abOptionState[nPrevSelected] = false;
                    m_pMgr.m_abOptionState[nPos] = true;
                    m_pMgr.Set_Option(true);
                    break;

                default:
                    m_pMgr.m_abOptionState[nPrevSelected] = true;
                    m_pMgr.m_abOptionState[nPos] = false;
                    GraphicBtnUI();
                    return;
            }
        });
        // Redraws from whatever the flags hold once Set_Msg returns.
        GraphicBtnUI();
    }


    public bool Is_Update_Option()
    {
        // True when any of background sound, effect sound, popup or order differs from its
        // snapshot.
        return !((m_sUI.sSoundBGBtn.bStartValue == m_pMgr.m_abOptionState[0] && m_sUI.sSoundEffBtn.bStartValue == m_pMgr.m_abOptionState[1])
                && m_sUI.sPopupBtn.bStartValue == m_pMgr.m_abOptionState[2] && m_sUI.sOrderBtn.bStartValue == m_pMgr.m_abOptionState[3]);
    }

    /// <summary>
    /// Auto screen sleep On/Off
    /// </summary>
    public void AutoSleep_On()
    {
        m_pSnd.PlayEffSound(1);

        // On stores 1 and passes false to Set_AutoScreenSleep, and Off stores 0 and passes true.
        PlayerPrefs.SetInt($"AutoSleep", 1);
        m_pUtil.Set_AutoScreenSleep(false);

        AutoSleepBtnUI();
    }
    public void AutoSleep_Off()
    {
        m_pSnd.PlayEffSound(1);

        PlayerPrefs.SetInt($"AutoSleep", 0);
        m_pUtil.Set_AutoScreenSleep(true);

        AutoSleepBtnUI();
    }
    #endregion
}
