/*
 * Scrolls queued system messages right to left across a mask, one at a time. Set_Msg queues a
 * message and starts it if nothing is shown. Set_UI takes the head of the queue, or hides the
 * object when the queue is empty. Update moves the text and starts the next message once the text
 * has fully left on the left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SystemMsg : Mgr
{
  [SerializeField] private RectTransform m_rtfMask;
  [SerializeField] private Text m_txtMsg;
  /// <summary>
  /// Holds only pending messages, because Set_UI removes each one as it starts.
  /// </summary>
  private List<string> m_listMsg = new List<string>();

  /// <summary>
  /// Scroll speed in units per second.
  /// </summary>
  private float m_fDis;

  public void Set_Msg(string strMsg)
  {
    m_listMsg.Add(strMsg);

    if (!gameObject.activeSelf)
    {
      Set_UI();
    }
  }

  public void Clear_Msg()
  {
    m_listMsg.Clear();
    Set_UI();
  }

  private void Set_UI()
  {
    if (m_listMsg.Count < 1)
    {
      gameObject.SetActive(false);
      return;
    }

    m_txtMsg.text = m_listMsg[0];
    m_txtMsg.rectTransform.sizeDelta = new Vector2(m_txtMsg.preferredWidth, m_txtMsg.rectTransform.rect.height);
    // Starts just past the mask's right edge.
    m_txtMsg.rectTransform.anchoredPosition = new Vector2(m_rtfMask.rect.width, 0f);

    // Sets the speed so each pass takes about 15 seconds whatever the length: a 600-wide mask and
    // 300-wide text give a distance of 900 and a speed of 60.
    m_fDis = Vector2.Distance(m_txtMsg.rectTransform.anchoredPosition, new Vector2(-m_txtMsg.rectTransform.sizeDelta.x, 0f)) / 15f;

    m_listMsg.RemoveAt(0);

    if (!gameObject.activeSelf)
    {
      gameObject.SetActive(true);
    }
  }

  private void Update()
  {
    m_txtMsg.rectTransform.anchoredPosition = Vector2.MoveTowards(m_txtMsg.rectTransform.anchoredPosition, new Vector2(-m_txtMsg.rectTransform.sizeDelta.x, 0f), Time.smoothDeltaTime * m_fDis);
    if (m_txtMsg.rectTransform.anchoredPosition.x <= -m_txtMsg.rectTransform.sizeDelta.x)
    {
      Set_UI();
    }
  }
}
