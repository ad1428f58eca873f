/*
 * Shows a popup that lists the items from a level-up. Set_Active sets the title and message and
 * takes a List<Post_Item> from the first argument. Set_List then instantiates one prefab per entry
 * and stacks the entries vertically. Each entry's kind, index, sub-value and count go to its
 * ItemPack_List_Item.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_UserLvUP : Mgr, IMsgEvent
{
  [System.Serializable]
  private struct SUI
  {
    public Text txtTitle;
    public Text txtMsg;
    public ScrollRect pScroll;
    public RectTransform rtfList;
    public RectTransform rtfPrefab;
  }
  [SerializeField] private SUI m_sUI;

  List<Post_Item> m_listItem;

  public void Set_Active(int nMsgNo, object[] aobjValue)
  {
    m_sUI.txtTitle.text = m_pStr.Get_InterMsg(657);
    m_sUI.txtMsg.text = m_pStr.Get_InterMsg(658);

    m_listItem = (List<Post_Item>)aobjValue[0];

    Set_List();

    gameObject.SetActive(true);
  }

  private void Set_List()
  {
    int nItem = m_listItem.Count;
    m_pUtil.Load_Prefab_List(nItem, m_sUI.rtfList, m_sUI.rtfPrefab);
    // Set_List_Size sizes the list for nItem rows and returns the step between rows.
    Vector3 vDisY = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nItem, 2, 2, false, true);
    // Rows start 2 units down from the top and move down one step each.
    Vector3 vAnc = new Vector3(0f, 2f, 0f);
    for (int i = 0; i < nItem; i++)
    {
      RectTransform rtf = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();
      rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
      rtf.anchoredPosition = vAnc;
      rtf.localScale = Vector3.one;

      rtf.GetComponent<ItemPack_List_Item>().Set_Data(m_listItem[i].m_eKind,
                                                      m_listItem[i].m_nIdx,
                                                      m_listItem[i].m_nSubValue,
                                                      m_listItem[i].m_nCnt);

      vAnc -= vDisY;
    }
  }
}
