/*
 * Drives the user active-skill popup. Set_UI fills one slot per skill position with an icon, name
 * and remaining time. The icon is grayed when that skill's study level is below 1. Update calls
 * Set_TimeUI every frame to refresh the timers and, while the info panel is open, the label on its
 * button. Select_Skill stores m_nSelectPos and opens the info panel. StudyBtn then either sends
 * the user to the study list or uses the skill through an async callback.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_User_Skill : Mgr, IMsgEvent
{
  [System.Serializable]
  private struct SInfo
  {
    public GameObject objActive;
    public Text txtName;
    public Text txtInfo;
    public CustomText ptxtBtnLabel;
  }

  [System.Serializable]
  private struct SSkill
  {
    public Image imgIcon;
    public Image imgOutLine;
    public Text txtLabel;
    public Text txtTime;
  }

  [System.Serializable]
  private struct SUI
  {
    public SSkill[] asSkill;
    public SInfo sInfo;
  }
  [SerializeField] private SUI m_sUI;

  /// <summary>
  /// Skill position that the info panel and StudyBtn act on. Only Select_Skill sets it.
  /// </summary>
  [HideInInspector] public int m_nSelectPos;

  public void Set_Active(int nMsgNo, object[] aobjValue)
  {
    Set_UI();

    gameObject.SetActive(true);
  }

  private void Update()
  {
    Set_TimeUI();
  }

  private void Set_UI()
  {
    Set_StudyInfo_UI(false);

    for (int i = m_sUI.asSkill.Length - 1; i > -1; i--)
    {
      TStudyDataValue pValue = m_pTool.Get_PosToActiveData(i);

      m_sUI.asSkill[i].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pValue.shIconNo);
      // The study level is looked up by the position's active kind and active number.
      m_sUI.asSkill[i].imgIcon.material = m_pUser.m_abyUserStudyLv[(int)m_pTool.m_aeActiveKind[i]][m_pTool.m_anActiveNo[i]] < 1 ? m_pRes.m_matGray
                                                                                                                                  : null;

      m_sUI.asSkill[i].txtLabel.text = pValue.strName;

      int nActiveSkill = m_pTool.Get_ActiveToNo(m_pTool.Get_PosToActiveSkill(i));
      // A time below 1 counts as ready, so the slot shows no text.
      long lValue = m_pUser.m_apActiveSkill[nActiveSkill].pETime.Get_Time(true);
      // Set_UI formats with HMSC, but Set_TimeUI rewrites the text with HMS on every Update.
      m_sUI.asSkill[i].txtTime.text = lValue < 1 ? string.Empty : m_pStr.Get_Time(EStrTime.HMSC, lValue);
    }
  }

  /// <summary>
  /// Passing false hides the panel and resets every outline to white. Passing true fills the panel
  /// for m_nSelectPos and outlines that slot in green.
  /// </summary>
  private void Set_StudyInfo_UI(bool bActive)
  {
    m_sUI.sInfo.objActive.SetActive(bActive);

    if (bActive)
    {
      TStudyDataValue pValue = m_pTool.Get_PosToActiveData(m_nSelectPos);

      m_sUI.sInfo.txtName.text = pValue.strName;
      m_sUI.sInfo.txtInfo.text = pValue.strInfo;

      if (m_pUser.m_abyUserStudyLv[(int)m_pTool.m_aeActiveKind[m_nSelectPos]][m_pTool.m_anActiveNo[m_nSelectPos]] > 0)
      {
        int nActiveSkill = m_pTool.Get_ActiveToNo(m_pTool.Get_PosToActiveSkill(m_nSelectPos));
        long lValue = m_pUser.m_apActiveSkill[nActiveSkill].pETime.Get_Time(true);
        // A ready skill shows message 378. One still counting down shows its remaining time after
        // the "</T>" prefix.
        m_sUI.sInfo.ptxtBtnLabel.text = lValue < 1 ? m_pStr.Get_InterMsg(378)
                                                   : new StringBuilder().AppendFormat("</T>{0}", m_pStr.Get_Time(EStrTime.HMS, lValue)).ToString();
      }
      else
      {
        m_sUI.sInfo.ptxtBtnLabel.text = m_pStr.Get_InterMsg(348);
      }

      for (int i = m_sUI.asSkill.Length - 1; i > -1; i--)
      {
        m_sUI.asSkill[i].imgOutLine.color = m_nSelectPos == i ? Color.green : Color.white;
      }
    }
    else
    {
      for (int i = m_sUI.asSkill.Length - 1; i > -1; i--)
      {
        m_sUI.asSkill[i].imgOutLine.color = Color.white;
      }
    }
  }

  private void Set_TimeUI()
  {
    for (int i = m_sUI.asSkill.Length - 1; i > -1; i--)
    {
      int nActiveSkill = m_pTool.Get_ActiveToNo(m_pTool.Get_PosToActiveSkill(i));
      long lValue = m_pUser.m_apActiveSkill[nActiveSkill].pETime.Get_Time(true);
      m_sUI.asSkill[i].txtTime.text = lValue < 1 ? string.Empty : m_pStr.Get_Time(EStrTime.HMS, lValue);
    }

    // The button label is refreshed only while the panel is visible and the selected skill has
    // been studied.
    if (m_sUI.sInfo.objActive.activeSelf && m_pUser.m_abyUserStudyLv[(int)m_pTool.m_aeActiveKind[m_nSelectPos]][m_pTool.m_anActiveNo[m_nSelectPos]] > 0)
    {
      int nActiveSkill = m_pTool.Get_ActiveToNo(m_pTool.Get_PosToActiveSkill(m_nSelectPos));
      long lValue = m_pUser.m_apActiveSkill[nActiveSkill].pETime.Get_Time(true);
      m_sUI.sInfo.ptxtBtnLabel.text = lValue < 1 ? m_pStr.Get_InterMsg(378)
                                                 : new StringBuilder().AppendFormat("</T>{0}", m_pStr.Get_Time(EStrTime.HMS, lValue)).ToString();
    }
  }

  public void Select_Skill(int nNo)
  {
    m_pSnd.PlayEffSound(1);

    m_nSelectPos = nNo;
    Set_StudyInfo_UI(true);
  }

  public void StudyBtn()
  {
    // An unstudied skill switches the interface to the study list for that skill's kind, then
    // closes this popup.
    if (m_pUser.m_abyUserStudyLv[(int)m_pTool.m_aeActiveKind[m_nSelectPos]][m_pTool.m_anActiveNo[m_nSelectPos]] < 1)
    {
      m_pInter.State_Change(EInterState.Inter_UserStudyList, false);
      m_pInter.m_tfNowInter.GetComponent<Inter_UserStudyList>().View_StudyList((int)m_pTool.m_aeActiveKind[m_nSelectPos]);
      m_pMsg.NoBtn();
      return;
    }

    TStudyDataValue pTStudy = m_pTool.Get_PosToActiveData(m_nSelectPos);
    int nUser = m_pTool.Get_PosToActiveSkill(m_nSelectPos);

    int nActiveIdx = m_pTool.Get_ActiveToNo(nUser);

    // Does nothing while the cooldown is still running.
    if (m_pUser.m_apActiveSkill[nActiveIdx].pETime.Get_Time(true) > 0)
    {
      return;
    }

    m_pSnd.PlayEffSound(1);
    // The popup closes only when the callback gets code 0. pTStudy is captured to name the skill
    // in the center message.
    m_pUser.Use_UserSkill(nUser, (nCode) =>
    {
      if (nCode == 0)
      {
        m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(65), pTStudy.strName).ToString());
        m_pMsg.NoBtn();
      }
    });
  }

  public void StudyInfo_CloseBtn()
  {
    m_pSnd.PlayEffSound(1);
    Set_StudyInfo_UI(false);
  }

  public void CloseBtn()
  {
    m_pMsg.NoBtn();
  }
}
