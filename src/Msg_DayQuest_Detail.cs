/*
 * Shows the detail popup for one daily quest. Set_Active reads a Quest_Check from the first value
 * and derives completed rounds and points from its counter. It clamps both to the quest's caps and
 * marks the quest cleared once rounds reach the cap. It then picks the OK label and icon layout.
 * m_bClear and m_pQuest stay set after Set_Active, and OKBtn reads them to choose between simply
 * closing and first triggering the quest's follow-up action.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_DayQuest_Detail : Mgr, IMsgEvent
{
    #region UI
    [System.Serializable]
    private struct SUI // Struct UI
    {
        public CustomText txtTitle;
        public CustomText txtDetail;
        public CustomText txtOKBtn;
        public Image imgIcon;
        public Image imgIconOutline;
    }

    [SerializeField]
    private SUI m_sUI;
    #endregion


    /// <summary>
    /// Set only by Set_Active; when true, OKBtn just closes the popup.
    /// </summary>
    private bool m_bClear;
    private Quest_Check m_pQuest;


    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        {
            // The caller must pass the Quest_Check as the first value; the cast throws on any
            // other type.
            m_pQuest = (Quest_Check)aobjValue[0];
            m_bClear = false;

            // shQIdx is the number of rounds and lMaxCnt is the points per round. With shQIdx 3
            // and lMaxCnt 10 the caps are 3 rounds and 30 points.
            int max_cnt = m_pQuest.pTData.shQIdx;
            int max_point = m_pQuest.pTData.shQIdx * (int)m_pQuest.pTData.lMaxCnt;

            // Integer division counts only finished rounds: nCnt 25 with lMaxCnt 10 gives 2.
            long real_cnt = m_pQuest.nCnt / (int)m_pQuest.pTData.lMaxCnt;
            int d_point = (int)m_pQuest.pTData.lMaxCnt;
            int real_point = m_pQuest.nCnt;

            // Reaching the round cap clears the quest. With nCnt 35, real_cnt is 3, which equals
            // max_cnt 3, so it is clamped and m_bClear is set.
            if ((int)real_cnt >= max_cnt)
            {
                real_cnt = max_cnt;
                m_bClear = true;
            }

            {
                // Stops the point line showing more than the cap, e.g. 35 becomes 30.
                if (real_point > max_point)
                    real_point = max_point;
            }
            string strMsg = string.Empty;
            // Each step appends one labelled line to the previous text, giving three lines: rounds
            // done/total, points per round, and points done/total.
            strMsg = new System.Text.StringBuilder().AppendFormat(strMsg + m_pStr.Get_InterMsg(759) + " : {0} / {1}\n", (int)real_cnt, max_cnt).ToString();
            strMsg = new System.Text.StringBuilder().AppendFormat(strMsg + m_pStr.Get_InterMsg(760) + " : {0}\n", d_point).ToString();
            strMsg = new System.Text.StringBuilder().AppendFormat(strMsg + m_pStr.Get_InterMsg(761) + " : {0} / {1}", real_point, max_point).ToString();

            m_sUI.txtDetail.text = strMsg;
            m_sUI.txtTitle.text = m_pQuest.pTData.strName;

            // The OK label depends on whether the quest is cleared, since OKBtn acts differently
            // in the two cases.
            if (m_bClear)
            {
                m_sUI.txtOKBtn.text = m_pStr.Get_InterMsg(426);
            }
            else
            {
                m_sUI.txtOKBtn.text = m_pStr.Get_InterMsg(97);
            }

            SetIconImg();
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A missing icon hides the icon and returns early, without touching the outline.
    /// PRODUCT_ARMY_ACC gets a 95x95 icon and no outline. Every other kind gets 75x75, and only
    /// GATHER_RES_ACC also hides the outline; other kinds leave the outline as it was.
    /// </summary>
    void SetIconImg()
    {
        Sprite quest_img = m_pQuest.GetIconImg();
        if (quest_img == null)
        {
            m_sUI.imgIcon.gameObject.SetActive(false);
            return;
        }
        m_sUI.imgIcon.gameObject.SetActive(true);
        m_sUI.imgIcon.sprite = quest_img;

        if(m_pQuest.pTData.eKind == EQuestKind.PRODUCT_ARMY_ACC)
        {
            m_sUI.imgIcon.rectTransform.sizeDelta = new Vector2(95.0f, 95.0f);
            m_sUI.imgIconOutline.gameObject.SetActive(false);
            return;
        }
        m_sUI.imgIcon.rectTransform.sizeDelta = new Vector2(75.0f, 75.0f);
        if (m_pQuest.pTData.eKind != EQuestKind.GATHER_RES_ACC)
            return;
        m_sUI.imgIconOutline.gameObject.SetActive(false);
    }

    /// <summary>
    /// A cleared quest only closes. A BUILD quest runs Back_StateChange before the close. Other
    /// kinds run the quest's NextAction first.
    /// </summary>
    public void OKBtn()
    {
        if (m_bClear)
        {
            m_pMsg.NoBtn();
            return;
        }

        bool isDayAttend = false;
        if (m_pQuest.pTData.eKind == EQuestKind.BUILD)
        {
            m_pInter.Back_StateChange();
        }
        else
        {
            m_pQuest.NextAction();

            if (m_pQuest.pTData.eKind == EQuestKind.DAY_ATTEND)
            {
                isDayAttend = true;
            }
        }

        m_pMsg.NoBtn();
        // For DAY_ATTEND the popup is closed first, then the state is stepped back and the day
        // reward popup is opened.
        if (isDayAttend)
        {
            m_pInter.Back_StateChange();
            m_pUser.m_pDayReward.View_Pop(true);
        }
    }

    public void YesBtn()
    {
    }
}
