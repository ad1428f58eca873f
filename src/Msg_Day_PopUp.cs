/*
 * Pages through a set of daily banner popups held in m_pUser.m_pDay_PopUp. Set_Active picks the
 * mode, and Set_UI collects the banner indices worth showing into m_listPage. Set_PopUpImgUI shows
 * the banner at m_nCurPage along with the arrows and the page counter. Closing, the arrows and
 * banner clicks all move m_nCurPage within m_listPage or end the popup, and End_Msg resets every
 * banner before closing. Check state and the watched flag are written back to the shared day popup
 * data as pages are closed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Day_PopUp : Mgr, IMsgEvent
{
    #region UI
    [System.Serializable]
    private struct SCheckUI
    {
        public GameObject objCheckBox;
        public GameObject objCheck;
        public Text txtLabel;
    }

    [System.Serializable]
    private struct SPageUI
    {
        public GameObject objArrow_L;
        public GameObject objArrow_R;

        public Text txtPage;
    }

    [System.Serializable]
    private struct SUI // Struct UI
    {
        public SCheckUI sCheckUI;
        public SPageUI sPageUI;

        public Image[] aimgBanner;

        public Text txtEmperor;
    }

    [SerializeField]
    private SUI m_sUI;
    #endregion
    
    /// <summary>
    /// True when the caller passes false as the first value. In that mode the checkbox is hidden,
    /// banners show regardless of their check flag, and CloseBtn saves nothing.
    /// </summary>
    private bool m_isNoCheck_Mode;

    /// <summary>
    /// A banner index into aimgBanner and sInfo, not a position in m_listPage.
    /// </summary>
    private int m_nCurPage;
    /// <summary>
    /// Banner indices still to show, in ascending order. Entries are removed as pages are closed.
    /// </summary>
    private List<int> m_listPage;
    

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_listPage = new List<int>();
        m_listPage.Clear();

        // A null value list means normal mode: the checkbox is shown unticked.
        if (aobjValue != null)
        {
            if ((bool)aobjValue[0] == false)
            {
                m_sUI.sCheckUI.objCheckBox.SetActive(false);
                m_isNoCheck_Mode = true;
            }
        }
        else
        {
            m_sUI.sCheckUI.objCheckBox.SetActive(true);
            m_sUI.sCheckUI.objCheck.SetActive(false);
            m_isNoCheck_Mode = false;
        }

        m_sUI.sCheckUI.txtLabel.text = m_pStr.Get_InterMsg(824);

        Set_UI();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides every banner, then collects the ones to show. In no-check mode a banner only needs a
    /// non-zero lImgIdx. Otherwise it must also be unchecked and have a sprite. aimgBanner and
    /// sInfo must have at least nPopUpCnt entries.
    /// </summary>
    private void Set_UI()
    {
        int count = m_pUser.m_pDay_PopUp.nPopUpCnt;
        for (int i = 0; i < count; i++)
        {
            m_sUI.aimgBanner[i].gameObject.SetActive(false);
            if (i < count)
            {
                if (m_isNoCheck_Mode == true)
                {
                    if (m_pUser.m_pDay_PopUp.sInfo[i].lImgIdx != 0)
                    {
                        m_sUI.aimgBanner[i].sprite = m_pUser.m_pDay_PopUp.sInfo[i].sprBanner;
                        m_listPage.Add(i);
                    }
                }
                else
                {
                    if (m_pUser.m_pDay_PopUp.sInfo[i].lImgIdx != 0 && m_pUser.m_pDay_PopUp.sInfo[i].isCheck == false && m_pUser.m_pDay_PopUp.sInfo[i].sprBanner != null)
                    {
                        m_sUI.aimgBanner[i].sprite = m_pUser.m_pDay_PopUp.sInfo[i].sprBanner;
                        m_listPage.Add(i);
                    }
                }
            }

            // Any banner that has a sprite is set to full white colour.
            if (m_sUI.aimgBanner[i].sprite != null)
            {// 아래의 조건을 다 충족했다면
                m_sUI.aimgBanner[i].color = Color.white; // 하얀 빛으로 돌려준다.
            }
        }

        // 제국이 없다면.
        if (m_pMgr.m_pAtkCastleInfo.strEmperorName.Length == 0 && m_listPage.Contains(4) == true)
        {
            // Banner index 4 is tied to the emperor name. With an empty name it is dropped from
            // the pages and flagged isCheck.
            m_listPage.Remove(4);
            m_pUser.m_pDay_PopUp.sInfo[4].isCheck = true;
        }

        // The first collected banner becomes the current page. With nothing to show, the popup
        // closes at once.
        if (m_listPage.Count > 0)
        {
            m_nCurPage = m_listPage[0];
            Set_PopUpImgUI();
        }
        else
        {
            End_Msg();
        }
    }

    /// <summary>
    /// Shows only the current banner and hides the rest.
    /// </summary>
    private void Set_PopUpImgUI()
    {
        if (m_listPage.Count == 0)
        {
            return;
        }

        int count = m_pUser.m_pDay_PopUp.nPopUpCnt;
        for (int i = 0; i < count; i++)
        {
            if (i == m_nCurPage)
            {
                if (m_sUI.aimgBanner[i].gameObject.activeSelf == false)
                {
                    m_sUI.aimgBanner[i].gameObject.SetActive(true);
                }
            }
            else
            {
                m_sUI.aimgBanner[i].gameObject.SetActive(false);
            }
        }

        // The emperor line appears only on the last banner slot, formatted with the guild tag and
        // the emperor name.
        if (m_nCurPage == m_pUser.m_pDay_PopUp.nPopUpCnt - 1)
        {
            // 제국 정보가 없다면? 다신 안봐도 된다.
            if (m_pMgr.m_pAtkCastleInfo.strEmperorName.Length == 0)
            {
                m_pUser.m_pDay_PopUp.m_isWatched =  true;
                End_Msg();
            }

            if (m_sUI.txtEmperor.gameObject.activeSelf == false)
            {
                m_sUI.txtEmperor.gameObject.SetActive(true);

                m_sUI.txtEmperor.text = new System.Text.StringBuilder().AppendFormat(m_pStr.Get_InterMsg(848),
                        m_pMgr.m_pAtkCastleInfo.strGuildTag, m_pMgr.m_pAtkCastleInfo.strEmperorName).ToString();
            }
        }
        else
        {
            m_sUI.txtEmperor.gameObject.SetActive(false);
        }
        
        // The left arrow is hidden on the first listed page and the right arrow on the last. The
        // counter is 1-based: with pages [0,2,3] and current page 2, it reads 2/3 and both arrows
        // show.
        m_sUI.sPageUI.objArrow_L.SetActive(m_listPage[0] != m_nCurPage);
        m_sUI.sPageUI.objArrow_R.SetActive(m_listPage[m_listPage.Count - 1] != m_nCurPage);
        m_sUI.sPageUI.txtPage.text = new System.Text.StringBuilder().AppendFormat("{0}/{1}", m_listPage.IndexOf(m_nCurPage) + 1, m_listPage.Count).ToString();
    }

    /// <summary>
    /// Removes the current page and moves to the page now at the same list position, or to the
    /// previous one if the removed page was last. With [0,2,3], closing 3 leaves [0,2] and moves to
    /// 2; closing 0 leaves [2,3] and moves to 2. Closing the final page marks the popups watched
    /// and ends.
    /// </summary>
    private void Close_Tab()
    {
        m_pSnd.PlayEffSound(1);
        m_sUI.aimgBanner[m_nCurPage].gameObject.SetActive(false);
        int prev_page = m_listPage.IndexOf(m_nCurPage);
        m_listPage.Remove(m_nCurPage);
        if (m_listPage.Count == 0)
        {
            m_pUser.m_pDay_PopUp.m_isWatched = true;
            End_Msg();
        }
        else
        {
            if (prev_page > m_listPage.Count - 1)
            {
                m_nCurPage = m_listPage[prev_page - 1];
            }
            else
            {
                m_nCurPage = m_listPage[prev_page];
            }
            Set_PopUpImgUI();
        }
    }

    /// <summary>
    /// Marks the current banner checked and saves it before the tab is removed.
    /// </summary>
    public void Check_NoToday()
    {
        m_pUser.m_pDay_PopUp.sInfo[m_nCurPage].isCheck = true;
        m_pUser.m_pDay_PopUp.Save_Data(m_nCurPage);
        Close_Tab();
    }

    /// <summary>
    /// In normal mode, closing without ticking stores the banner as unchecked.
    /// </summary>
    public void CloseBtn()
    {
        if(m_isNoCheck_Mode == false)
        {
            m_pUser.m_pDay_PopUp.sInfo[m_nCurPage].isCheck = false;
            m_pUser.m_pDay_PopUp.Save_Data(m_nCurPage);
        }
        Close_Tab();
    }

    /// <summary>
    /// Runs the banner's action and marks the popups watched. NONE and LINK banners keep the popup
    /// open; every other type closes it.
    /// </summary>
    public void Banner_Click(int nIdx)
    {
        m_pUser.m_pDay_PopUp.PopUp_Action(nIdx, m_nCurPage);
        m_pUser.m_pDay_PopUp.m_isWatched = true;

        if (m_pUser.m_pDay_PopUp.sInfo[m_nCurPage].eType == EPopUpType.NONE)
        {
            return;
        }

        if (m_pUser.m_pDay_PopUp.sInfo[m_nCurPage].eType == EPopUpType.LINK)
        {
            return;
        } 

        End_Msg();
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Moves to the neighbouring page in m_listPage. It must only be called while the matching
    /// arrow is shown, because the first and last pages have no neighbour on that side. Other nDir
    /// values only redraw.
    /// </summary>
    public void ClickArrow(int nDir) // 0 : Left / 1 : Right
    {
        int idx = m_listPage.IndexOf(m_nCurPage);
        switch (nDir)
        {
            case 0:
                m_nCurPage = m_listPage[idx - 1];
                break;
            case 1:
                m_nCurPage = m_listPage[idx + 1];
                break;
        }
        
        Set_PopUpImgUI();
    }

    /// <summary>
    /// Clears the sprites as well as hiding the banners, so sprites from this showing do not carry
    /// over to the next one.
    /// </summary>
    private void End_Msg()
    {
        int count = m_pUser.m_pDay_PopUp.nPopUpCnt;
        for (int i = 0; i < count; i++)
        {
            m_sUI.aimgBanner[i].sprite = null;
            m_sUI.aimgBanner[i].gameObject.SetActive(false);
        }
        m_pMsg.NoBtn();
    }
}
