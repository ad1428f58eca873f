/*
 * Lists the guild's open help requests and offers a button to help with all of them at once.
 * Set_List first drops finished or expired requests from the guild's shared help list, then lays
 * out one item per remaining request. Every entry point reloads the list from the server through
 * Load_List, which redraws on code 0. Set_Active also draws from the data already held before that
 * reload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Help : Mgr, IInterEvent
{
    [SerializeField] UITItle        m_pTitle;
    [SerializeField] Text           m_txtBtnLabel;
    [SerializeField] ScrollRect     m_pScroll;
    [SerializeField] RectTransform  m_rtfList;
    [SerializeField] RectTransform  m_rtfPrefab;

    //===============================================================================
    // Interface Func
    //===============================================================================
    public void                     Set_Active()
    {
        Set_List();
        Load_List();
        gameObject.SetActive(true);
    }
    public void                     BackCall()
    {
        Load_List();
        gameObject.SetActive(true);
    }
    public void                     UI_Reset()
    {
        Load_List();
    }
    public void                     CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    //-------------------------------------------------------------------------------
    // Main Func
    //-------------------------------------------------------------------------------
    void                            Set_List()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(224)); // 길드 도움 요청
        m_txtBtnLabel.text = m_pStr.Get_InterMsg(670); // 신청 

        // Walks backward so Remove does not shift entries that are still to be checked. A request
        // is removed when its count reaches its maximum or its end time has less than one second
        // left. This edits m_pGuild.m_listHelp itself, not a copy.
        for (int i = m_pUser.m_pGuild.m_listHelp.Count - 1; i > -1; --i)
        {
            Guild_Help pHelp = m_pUser.m_pGuild.m_listHelp[i];
            if (pHelp.nCnt == pHelp.nMaxCnt || pHelp.pETime.Get_Time(true) < 1)
            {
                m_pUser.m_pGuild.m_listHelp.Remove(pHelp);
            }
        }

        int nMax = m_pUser.m_pGuild.m_listHelp.Count;
        m_pUtil.Load_Prefab_List(nMax, m_rtfList, m_rtfPrefab);

        Vector3 vecGab = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nMax, 9, 9, false, true);
        // Items start at x 9 and step by the vector Set_List_Size returns.
        Vector3 vecPos = new Vector3(9, 0, 0);
        for (int i = 0; i < nMax; ++i)
        {
            RectTransform rtf = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtf.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtf.anchoredPosition = vecPos;
            rtf.localScale = Vector3.one;
            rtf.GetComponent<Guild_Help_List_Item>().Set_Data(m_pUser.m_pGuild.m_listHelp[i]);
            vecPos += vecGab;
        }
    }
    void                            Load_List()
    {
        m_pUser.m_pGuild.Load_HelpList((nCode) =>
        {
            if (nCode == 0)
            {
                Set_List();
            }
        });
    }


    //-------------------------------------------------------------------------------
    // Net Func
    //-------------------------------------------------------------------------------
    #region HELP_ALL
    public void                     HelpBtn()
    {
        // The click sound plays even when there is nothing to help. HelpAll is called only for a
        // non-empty list, and a NONE result returns to the previous screen.
        m_pSnd.PlayEffSound(1);

        if (m_pUser.m_pGuild.m_listHelp.Count > 0)
        {
            m_pUser.m_pGuild.HelpAll((nCode) =>
            {
                if(nCode == (int)EOutCode.NONE)
                    m_pInter.Back_StateChange();
            });
        }
    }
    #endregion
}
