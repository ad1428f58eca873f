/*
 * Shows the seven daily login rewards from m_pUser.m_pDayReward. Days already counted are grayed
 * and one day is highlighted. The user can claim today's reward once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_DayJoinReward : Mgr, IMsgEvent
{
    [SerializeField] SUI m_sUI;

    [SerializeField] Sprite[] m_aspBg;

    [System.Serializable]
    struct SBtn
    {
        public Image imgBg;
        public Text txtLabel;
    }
    [System.Serializable]
    struct SReward
    {
        public GameObject objEffect;
        public Image imgIcon;
        public Text txtLabel;
        public Text txtCnt;
    }
    [System.Serializable]
    struct SUI
    {
        public Text txtTitle;
        public SReward[] asReward;
        public SBtn sBtn;
    }
    
    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(365);

        // The highlighted slot is m_byCnt, or the one before it once today's reward is taken. With
        // m_byCnt 3 and nothing claimed, slot 3 (labelled 4) glows and slots 0 to 2 are gray. Once
        // claimed, slot 2 glows instead.
        int n = m_pUser.m_pDayReward.m_byCnt;

        if (true == m_pUser.m_pDayReward.m_bGet) n--;

        // Fixed at seven, so asReward and m_apItem need at least seven entries.
        for (int i = 0; i < 7; i++)
        {
            m_sUI.asReward[i].imgIcon.sprite = m_pRes.Get_ItemKindIcon(m_pUser.m_pDayReward.m_apItem[i].m_eItemKind, m_pUser.m_pDayReward.m_apItem[i].m_nIdx);
            m_sUI.asReward[i].imgIcon.SetNativeSize();
            m_sUI.asReward[i].imgIcon.material = i < m_pUser.m_pDayReward.m_byCnt ? m_pRes.m_matGray : null;
            m_sUI.asReward[i].txtCnt.text = new StringBuilder().AppendFormat("x{0}", m_pUtil.CommaValue(m_pUser.m_pDayReward.m_apItem[i].m_nCnt)).ToString();
            m_sUI.asReward[i].txtLabel.text = new StringBuilder().AppendFormat("{0}{1}", i + 1, m_pStr.Get_InterMsg(366)).ToString();
            m_sUI.asReward[i].objEffect.SetActive(i == n ? true : false);
        }

        // After claiming, the button is gray and its Button component disabled, so Get_RewardBtn
        // cannot run again from it.
        m_sUI.sBtn.imgBg.material = m_pUser.m_pDayReward.m_bGet ? m_pRes.m_matGray : null;
        m_sUI.sBtn.imgBg.GetComponent<Button>().enabled = !m_pUser.m_pDayReward.m_bGet;
        m_sUI.sBtn.txtLabel.text = m_pStr.Get_InterMsg(341);
        gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Anchors the tooltip at the icon's top-left corner: rect.x gives the left edge, and rect.y +
    /// height gives the top edge, both relative to the pivot. The count is appended only when it is
    /// above 1.
    /// </summary>
    public void InfoBtn(int nPos)
    {
        float fX = m_sUI.asReward[nPos].imgIcon.rectTransform.position.x + m_sUI.asReward[nPos].imgIcon.rectTransform.rect.x;
        float fY = m_sUI.asReward[nPos].imgIcon.rectTransform.position.y + m_sUI.asReward[nPos].imgIcon.rectTransform.rect.y + m_sUI.asReward[nPos].imgIcon.rectTransform.rect.height;
        StringBuilder strBd = new StringBuilder().Append(m_pUser.m_pDayReward.m_apItem[nPos].m_pShop.strName);
        if(m_pUser.m_pDayReward.m_apItem[nPos].m_nCnt > 1)
        {
            strBd.AppendFormat(" x {0}", m_pUser.m_pDayReward.m_apItem[nPos].m_nCnt);
        }
        m_pMsg.Set_OneLineInfo(strBd.ToString(), new Vector3(fX, fY));
    }

    public void Get_RewardBtn()
    {
        // Only code 0 plays sound 2 and closes the popup; other codes leave it open.
        m_pUser.m_pDayReward.Get_Item((nCode) =>
        {
            if (0 == nCode)
            {
                m_pSnd.PlayEffSound(2);
                m_pMsg.NoBtn();
            }
        });
    }
}
