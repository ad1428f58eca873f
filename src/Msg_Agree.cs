/*
 * Shows the two terms-of-use agreements, each with a tick button. Ticking both confirms the popup,
 * while any other toggle reports the change in a dated centre message.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Agree : Mgr, IMsgEvent {
  [System.Serializable]
  private struct SAgree {
    public Text          txtTitle;   // 이용약관 제목
    public RectTransform rtfPanal;
    public Text[]        atxtMsg;    // 이용약관 내용
    public Image         imgBtn;     // 동의 버튼
    public bool          bAgree;     // 동의 여부
  }

  /* UI */
  [SerializeField]
  private SAgree[] m_asAgree;
  [SerializeField]
  private Sprite[] m_asprBtn;
  [SerializeField]
  private Text m_txtMainTitle;

  public void Set_Active(int nMsgNo, object[] aobjValue) {
    m_pTool.SetAgreeData();
    // Both ticks start cleared every time the popup opens.
    for (int i = 0; i < 2; ++i) {
      m_asAgree[i].bAgree = false;
    }

    Set_UI();

    gameObject.SetActive(true);
  }

  private void Set_UI() {
    m_txtMainTitle.text = m_pApp.m_strProductName;

    for (int i = 0; i < 2; ++i) {
      // m_astrAgree holds four title and body entries. Panel i takes its title from entry i and
      // its two paragraphs from entries i and i+2; for example, panel 1 uses entries 1 and 3.
      m_asAgree[i].txtTitle.text = m_pTool.m_astrAgree[i][0];

      float m_fTemp = 0.0f;

      for (int j = 0; j < 2; j++) {
        m_asAgree[i].atxtMsg[j].text = m_pTool.m_astrAgree[j * 2 + i][1];
        m_asAgree[i].atxtMsg[j].SetNativeSize();
        m_asAgree[i].atxtMsg[j].rectTransform.sizeDelta = new Vector2(m_asAgree[i].atxtMsg[j].rectTransform.sizeDelta.x, m_asAgree[i].atxtMsg[j].preferredHeight);
        // Paragraphs stack downward: each starts at the sum of the heights above it, and the panel
        // is then sized to the total.
        m_asAgree[i].atxtMsg[j].rectTransform.anchoredPosition = new Vector2(0.0f, -m_fTemp);
        m_fTemp += m_asAgree[i].atxtMsg[j].preferredHeight;
      }

      m_asAgree[i].rtfPanal.sizeDelta = new Vector2(m_asAgree[i].rtfPanal.sizeDelta.x, m_fTemp);
      m_asAgree[i].rtfPanal.anchoredPosition = Vector2.zero;

      Set_BtnUI(i);
    }
  }

  private void Set_BtnUI(int nPos) {
    m_asAgree[nPos].imgBtn.sprite = m_asprBtn[m_asAgree[nPos].bAgree ? 1 : 0];
  }

  public void AgreeBtn(int nPos) {
    m_asAgree[nPos].bAgree = !m_asAgree[nPos].bAgree;

    bool bSucc = true;
    for (int i = 0; i < 2; ++i) {
      if (m_asAgree[i].bAgree) {
        continue;
      }

      bSucc = false;
      break;
    }

    // With both ticked, the popup is confirmed at once and the button sprite is not refreshed.
    if (bSucc) {
      m_pMsg.YesBtn();
      return;
    }

    StringBuilder sbDesc = new StringBuilder();
    // Builds a notice of the form [label] year.month.day followed by the agreement title, then
    // centre text 21 when now agreed or 22 when withdrawn; month and day are not zero-padded.
    sbDesc.AppendFormat(
      "[{0}] {1}.{2}.{3} {4}{5}",
      m_pStr.Get_InterMsg(204),
      System.DateTime.Now.Year,
      System.DateTime.Now.Month,
      System.DateTime.Now.Day,
      m_pTool.m_astrAgree[nPos][0],
      m_pStr.Get_CenterMsg(21 + (m_asAgree[nPos].bAgree ? 0 : 1))
    );
    m_pMsg.Set_CenterMsg(sbDesc.ToString());

    Set_BtnUI(nPos);
  }
}
