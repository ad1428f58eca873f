/*
 * Warns that a bead is needed and offers a route to the shop. aobjValue[0] is the bead index,
 * which picks the text and icon and is passed on to the shop list.
 */
using UnityEngine;
using UnityEngine.UI;

//비석 구매 경고 메시지
public class Msg_BuyBead : Mgr, IMsgEvent {


  [System.Serializable]
  private struct SUI {
    public CustomText txtInfo;
    public Image imgIcon;
  }
  [SerializeField]
  private SUI m_sUI;

  private int m_nBeadIdx;

  public void Set_Active(int nMsgNo, object[] aobjValue) {
    // The generic popup text stays only for indices other than 0, 1 and 2.
    m_sUI.txtInfo.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);

    m_nBeadIdx = (int)aobjValue[0];
    switch (m_nBeadIdx) {
      case 0:
        m_sUI.txtInfo.text = m_pStr.Get_InterMsg(740);
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 253);
        break;
      case 1:
        m_sUI.txtInfo.text = m_pStr.Get_InterMsg(741);
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 257);
        break;
      case 2:
        m_sUI.txtInfo.text = m_pStr.Get_InterMsg(742);
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 261);
        break;
    }

    gameObject.SetActive(true);
  }

  //상점으로 이동
  public void OKBtn() {
    // The state change comes first so that m_tfNowInter is the bag panel when its shop buff list
    // is opened; the popup is closed afterwards.
    m_pInter.State_Change(EInterState.Inter_Bag);
    m_pInter.m_tfNowInter.GetComponent<Inter_Bag>().Set_ActiveItemList(EBagTab.SHOP, EBagSub.BUFF, -1, m_nBeadIdx);
    m_pMsg.NoBtn();
  }
  public void YesBtn() {
  
  }
}
