/*
 * Fills a scrolling popup list with one item per AccountUserInfo; aobjValue[0] must be a
 * List<AccountUserInfo>.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;



public class Msg_AccountList : Mgr, IMsgEvent {
  [System.Serializable]
  private struct SUI {
    public Text txtTitle;
    public ScrollRect pScroll;
    public RectTransform rtfList;
    public RectTransform rtfPrefab;
  }

  [SerializeField]
  private SUI m_sUI;
  private List<AccountUserInfo> m_listItem;

  public void Set_Active(int nMsgNo, object[] aobjValue) {
    m_sUI.txtTitle.text = m_pStr.Get_InterMsg(655);

    m_listItem = (List<AccountUserInfo>)aobjValue[0];

    Set_List();
    gameObject.SetActive(true);
  }

  private void Set_List() {
    int nI;
    int nCount = m_listItem.Count;
    // Item objects are created as children of rtfList and the list is sized for nCount rows; the
    // returned vector is the step between rows.
    m_pUtil.Load_Prefab_List(nCount, m_sUI.rtfList, m_sUI.rtfPrefab);
    Vector3 v3LGap = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nCount, 10, 20, false, true);

    // Rows are placed from the top down: row i sits at -10 minus i times the step and is named
    // Item_i.
    Vector3 v3Pos = new Vector3(0.0f, -10.0f, 0.0f);
    for (nI = 0; nI < nCount; nI++) {
      RectTransform rtfItem = m_sUI.rtfList.GetChild(nI).GetComponent<RectTransform>();
      rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nI).ToString();
      rtfItem.anchoredPosition = v3Pos;
      rtfItem.localScale = Vector3.one;
      rtfItem.GetComponent<Msg_AccountList_Item>().Set_Data(m_listItem[nI]);

      v3Pos -= v3LGap;
    }
  }
}
