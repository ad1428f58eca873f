/*
 * Shows a centred message that grows in, waits and shrinks away, then hides itself; Update runs a
 * three-step state machine in nMode, and Set_Active restarts it from the first step.
 */
using UnityEngine;
using UnityEngine.UI;



public class CenMsg : Mgr {
  /* UI */
  [SerializeField]
  private Text m_txtMsg;

  /* DATA */
  private float fTime;
  private int nMode;
  private Vector3 m_v3Start = new Vector3(0.0f, 1.0f, 0.0f);
  private Vector3 m_v3End = new Vector3(1.0f, 1.0f, 0.0f);

  public void Set_Active(string strMsg) {
    m_txtMsg.text = strMsg;
    // Starts flat on X so the grow step opens the message horizontally.
    transform.localScale = m_v3Start;

    nMode = 0;
    gameObject.SetActive(true);
  }

  /** 메시지 진행 상태 **/
  private void Update() {
    switch (nMode) {
      case 0:
        // At 10 units per second the X scale goes from 0 to 1 in about 0.1 s; MoveTowards lands
        // exactly on the target, so the equality test below is reached.
        transform.localScale = Vector3.MoveTowards(transform.localScale, m_v3End, Time.deltaTime * 10.0f);
        if (transform.localScale == m_v3End) {
          nMode = 1;
          fTime = 1.5f;
        }
        break;

      case 1:
        fTime -= Time.deltaTime;
        if (fTime < 0.0f) {
          nMode = 2;
        }
        break;

      case 2:
        transform.localScale = Vector3.MoveTowards(transform.localScale, m_v3Start, Time.deltaTime * 10.0f);
        if (transform.localScale == m_v3Start) {
          gameObject.SetActive(false);
        }
        break;
    }
  }
}
