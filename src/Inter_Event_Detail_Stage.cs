/*
 * Shows a stage event's details: a title with stage progress, a point gauge with reward markers,
 * the event description, and stage and final rank reward panels. Set_Data stores the EventMng, and
 * Set_UI builds the four sections in turn. BackCall and UI_Reset repeat this for the stored event.
 * Update rewrites the time text every frame, so the remaining time stays current while the panel
 * is active. The final rank parts appear only for events with at least five stages, and the outer
 * panel's height follows them. View_Reward_List opens a popup with a whole reward row from the
 * tool's event reward table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine.UI;

public class Inter_Event_Detail_Stage : Mgr, IInterEvent
{
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        /// <summary>
        /// The outer panel, whose height Set_FinalRank_UI grows or shrinks by the height of the
        /// final reward block.
        /// </summary>
        public RectTransform rtfPanal;
        public SReward sReward;
        public SInfo sInfo;
        public SRankReward sStageReward;
        public SRankReward sFinalReward;
    }
    [System.Serializable]
    private struct SReward
    {
        public Text txtTitle;
        public Text txtTime;
        public Text txtTimeValue;
        public Text txtRewardInfo;
        public Text txtFinalRank;
        public Text txtStageRank;
        public Slider sliGage;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
    [System.Serializable]
    private struct SInfo
    {
        public Text txtTitle;
        public RectTransform rtfMask;
        public Text txtInfo;
    }
    [System.Serializable]
    private struct SRankReward
    {
        public GameObject objActive;
        public Text txtTitle;
        public Text txtInfo;
        public Text txtRank;
        public RectTransform rtfPanal;
        public Text txtBtnLabel;
    }



    #region Variable
    [SerializeField]
    private SUI m_sUI;
    /// <summary>
    /// Set_Data must set this before Set_UI, Update or View_Reward_List read it.
    /// </summary>
    private EventMng m_pEvent = null; 
    #endregion

    #region Base
    public void Set_Active()
    {
        
    }
    #endregion

    #region BackCall
    public void BackCall()
    {
        Set_UI();

        gameObject.SetActive(true);
    }
    #endregion

    #region UI_Reset
    public void UI_Reset()
    {
        Set_UI();
    } 
    #endregion

    #region CloseBtn
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    #endregion

    #region Set_Data
    public void Set_Data(EventMng pEvent)
    {
        m_pEvent = pEvent;

        Set_UI();

        gameObject.SetActive(true);
    }
    #endregion

    #region Set_UI
    private void Set_UI()
    {
        // Shows the stage progress in the title. For example, now 3 of max 7 gives "<label>(3/7)".
        m_sUI.pTitle.Set_Title(new StringBuilder().AppendFormat("{0}({1}/{2})", m_pStr.Get_InterMsg(433), m_pEvent.shNowStage, m_pEvent.shMaxStage).ToString());
        
        Set_Reward_UI();
        Set_Info_UI();
        Set_StageRank_UI();
        Set_FinalRank_UI();
    }
    private void Set_Reward_UI()
    {
        int i;
        List<TEventRewardData> aList = new List<TEventRewardData>();

        TEventRewardData[] apBase = m_pTool.m_apEventReward[(int)m_pEvent.shToolIdx];
        int nLen = apBase.Length;

        // Only rewards whose nStartRank equals the user's level are kept. nMax starts at 1, so
        // placing the markers never divides by zero.
        int nLV = m_pEvent.pUserData.byLV;
        int nMax = 1;

        for (i = 0; i < nLen; ++i)
        {
            // Entries with a zero point threshold or no reward items are skipped.
            if(apBase[i].nNeedPoint == 0)
            {
                continue;
            }
            if(apBase[i].apReward.Count < 1)
            {
                continue;
            }

            if(apBase[i].nStartRank == nLV)
            {
                aList.Add(apBase[i]);

                if(nMax < apBase[i].nNeedPoint)
                {
                    nMax = apBase[i].nNeedPoint;
                }
            }
        }

        nLen = aList.Count;
        // Sorted ascending by threshold, so the last entry holds the highest one, which the gauge
        // uses as its maximum.
        aList.Sort(CompareTo);
        m_pUtil.Load_Prefab_List(nLen, m_sUI.sReward.rtfList, m_sUI.sReward.rtfPrefab);

        float fX = m_sUI.sReward.rtfList.rect.width;

        for (i = 0; i < nLen; ++i)
        {
            // Reads the children by index, so it relies on Load_Prefab_List having left at least
            // nLen children under rtfList.
            RectTransform rtf = m_sUI.sReward.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            // Each marker is placed along the list width in proportion to its threshold. For
            // example, width 600, threshold 50 and nMax 200 give x = 150, and the highest
            // threshold sits at x = 600.
            rtf.anchoredPosition = new Vector2(fX * aList[i].nNeedPoint / nMax, 0);
            rtf.localScale = Vector3.one;
            rtf.GetComponent<Day_Quest_Reward>().Set_EventReward(aList[i], m_pEvent.pUserData.nPoint);
        }

        
        m_sUI.sReward.sliGage.minValue = 0;
        // With one reward or none, the gauge maximum is 1, so any positive point total shows a
        // full bar. With more rewards, the maximum is the highest threshold.
        if (nLen > 1)
        {
            m_sUI.sReward.sliGage.maxValue = aList[nLen - 1].nNeedPoint;
        }
        else
        {
            m_sUI.sReward.sliGage.maxValue = 1;
        }
        m_sUI.sReward.sliGage.value = m_pEvent.pUserData.nPoint;

        Set_Time();

        // With fewer than five stages, the final rank line is hidden by disabling its parent Image
        // and clearing the text.
        if (m_pEvent.shMaxStage < 5)
        {
            m_sUI.sReward.txtFinalRank.GetComponentInParent<Image>().enabled = false;
            m_sUI.sReward.txtFinalRank.text = string.Empty;
        }
        else
        {
            m_sUI.sReward.txtFinalRank.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(431), m_pEvent.pUserData.nFinalRank).ToString();
        }
        m_sUI.sReward.txtStageRank.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(90), m_pEvent.pUserData.nStageRank).ToString();
        m_sUI.sReward.txtRewardInfo.text = m_pStr.Get_InterMsg(432);
        m_sUI.sReward.txtTitle.text = m_pEvent.strTitle;
    }
    private void Set_Info_UI()
    {
        m_sUI.sInfo.txtTitle.text = m_pStr.Get_InterMsg(434);
        m_sUI.sInfo.txtInfo.text = m_pEvent.strDetail;

        float fHieght = m_sUI.sInfo.txtInfo.preferredHeight;
        if (fHieght < m_sUI.sInfo.rtfMask.rect.height)
        {
            fHieght = m_sUI.sInfo.rtfMask.rect.height;
        }
        m_sUI.sInfo.txtInfo.rectTransform.sizeDelta = new Vector2(m_sUI.sInfo.txtInfo.rectTransform.sizeDelta.x, fHieght);
    }
    private void Set_StageRank_UI()
    {
        m_sUI.sStageReward.txtTitle.text = m_pStr.Get_InterMsg(436);
        m_sUI.sStageReward.txtInfo.text = m_pStr.Get_InterMsg(435);
        // The rank label is a unit format string filled with 1.
        m_sUI.sStageReward.txtRank.text = new StringBuilder().AppendFormat(m_pStr.Get_Unit(1), 1).ToString();

        int nLen = m_sUI.sStageReward.rtfPanal.childCount;
        // The stage rank panel always uses entry 0 of reward row 0, whichever row the event itself
        // uses.
        int nRewardCnt = m_pTool.m_apEventReward[0][0].apReward.Count;

        for (int i = 0; i < nLen; ++i)
        {
            Post_Detail_Info_List_Item p = m_sUI.sStageReward.rtfPanal.GetChild(i).GetComponent<Post_Detail_Info_List_Item>();

            // One child is shown per reward item. Extra children are hidden, and items beyond the
            // child count are not shown.
            if(i < nRewardCnt)
            {
                p.gameObject.SetActive(true);
                p.Set_Data(m_pTool.m_apEventReward[0][0].apReward[i].m_eKind, m_pTool.m_apEventReward[0][0].apReward[i].m_nIdx, m_pTool.m_apEventReward[0][0].apReward[i].m_nSubValue, new StringBuilder().AppendFormat("x{0}", m_pTool.m_apEventReward[0][0].apReward[i].m_nCnt).ToString());
            }
            else
            {
                p.gameObject.SetActive(false);
            }
        }

        m_sUI.sStageReward.txtBtnLabel.text = m_pStr.Get_InterMsg(438);
    }
    private void Set_FinalRank_UI()
    {
        if (m_pEvent.shMaxStage < 5)
        {
            // The panel shrinks by the final reward block's height only when the block is hidden
            // here, so calling Set_UI again through BackCall or UI_Reset leaves it as it is.
            if (m_sUI.sFinalReward.objActive.activeSelf)
            {
                m_sUI.sFinalReward.objActive.SetActive(false);
                m_sUI.rtfPanal.sizeDelta = new Vector2(m_sUI.rtfPanal.sizeDelta.x, m_sUI.rtfPanal.sizeDelta.y - m_sUI.sFinalReward.objActive.GetComponent<RectTransform>().sizeDelta.y);
            }
        }
        else
        {
            // Mirrors the hide branch: the panel grows by the block's height only when the block
            // is being shown again, so repeated calls leave the height unchanged.
            if (!m_sUI.sFinalReward.objActive.activeSelf)
            {
                m_sUI.sFinalReward.objActive.SetActive(true);
                m_sUI.rtfPanal.sizeDelta = new Vector2(m_sUI.rtfPanal.sizeDelta.x, m_sUI.rtfPanal.sizeDelta.y + m_sUI.sFinalReward.objActive.GetComponent<RectTransform>().sizeDelta.y);
            }
            m_sUI.sFinalReward.txtTitle.text = m_pStr.Get_InterMsg(437);
            m_sUI.sFinalReward.txtInfo.text = m_pStr.Get_InterMsg(435);
            m_sUI.sFinalReward.txtRank.text = new StringBuilder().AppendFormat(m_pStr.Get_Unit(1), 1).ToString();

            int nLen = m_sUI.sFinalReward.rtfPanal.childCount;
            // The final rank panel uses entry 0 of reward row 1, in the same way the stage panel
            // uses row 0.
            int nRewardCnt = m_pTool.m_apEventReward[1][0].apReward.Count;

            for (int i = 0; i < nLen; ++i)
            {
                Post_Detail_Info_List_Item p = m_sUI.sFinalReward.rtfPanal.GetChild(i).GetComponent<Post_Detail_Info_List_Item>();

                if (i < nRewardCnt)
                {
                    p.gameObject.SetActive(true);
                    p.Set_Data(m_pTool.m_apEventReward[1][0].apReward[i].m_eKind, m_pTool.m_apEventReward[1][0].apReward[i].m_nIdx, m_pTool.m_apEventReward[1][0].apReward[i].m_nSubValue, new StringBuilder().AppendFormat("x{0}", m_pTool.m_apEventReward[1][0].apReward[i].m_nCnt).ToString());
                }
                else
                {
                    p.gameObject.SetActive(false);
                }
            }

            m_sUI.sFinalReward.txtBtnLabel.text = m_pStr.Get_InterMsg(438);
        }
    }
    private void Set_Time()
    {
        // A negative start time shows the date range. Otherwise, message 197 is followed by the
        // time remaining until the end time.
        if (m_pEvent.pSTime.Get_Time() < 0)
        {
            int nYear1, nMonth1, nDay1, nYear2, nMonth2, nDay2, nHour, nMin, nSec;
            m_pEvent.pSTime.Get_Day(out nYear1, out nMonth1, out nDay1, out nHour, out nMin, out nSec);
            m_pEvent.pETime.Get_Day(out nYear2, out nMonth2, out nDay2, out nHour, out nMin, out nSec);
            m_sUI.sReward.txtTime.text = new StringBuilder().AppendFormat("{0}. {1}. {2} ~ {3}. {4}. {5}", nYear1, nMonth1, nDay1, nYear2, nMonth2, nDay2).ToString();
        }
        else
        {
            m_sUI.sReward.txtTime.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(197), m_pStr.Get_Time(0, m_pEvent.pETime.Get_Time())).ToString();
        }

        // Appends the points line to the text set just above. Because the text is reassigned
        // first, the per-frame calls from Update never pile up repeated lines.
        m_sUI.sReward.txtTime.text = new StringBuilder().AppendFormat("{0}\n{1} {2}", m_sUI.sReward.txtTime.text, m_pEvent.pUserData.nPoint, m_pStr.Get_InterMsg(749)).ToString();
    }
    #endregion

    #region CompareTo
    /// <summary>
    /// Orders by nNeedPoint ascending, for List.Sort in Set_Reward_UI.
    /// </summary>
    private int CompareTo(TEventRewardData pBefor, TEventRewardData pNext)
    {
        return pBefor.nNeedPoint.CompareTo(pNext.nNeedPoint);
    } 
    #endregion

    #region Update
    /// <summary>
    /// Runs every frame while the object is active, to keep the time text current.
    /// </summary>
    private void Update()
    {
        Set_Time();
    }
    #endregion

    #region View_Reward_List
    public void View_Reward_List(int nPos)
    {
        // nPos 0 selects the stage rank title (436) and reward row 0. Any other value uses the
        // final rank title (437) and row nPos, which is row 1 for the final panel.
        m_pMsg.Set_Msg(EMsgPopup.Msg_Stage_Event_Rank_Reward, 0, new object[] { m_pStr.Get_InterMsg(nPos == 0 ? 436 : 437), m_pTool.m_apEventReward[nPos] });
    }
    #endregion
}
