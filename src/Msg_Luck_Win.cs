/*
 * Lists the items won, under a caller-supplied title in a scroll view. Set_Active takes the title
 * and a Post_Item list from the arguments. Set_List builds one prefab row per item and stacks the
 * rows downward. Only then does the popup become visible.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Luck_Win : Mgr, IMsgEvent {
	[SerializeField]
	SUI m_sUI;
	
	private List<Post_Item> m_listItem;
	
	[System.Serializable]
	private struct SUI {
		public Text txtTitle;
		public ScrollRect pScroll;
		public RectTransform rtfList;
		public RectTransform rtfPrefab;
		public Text txtClickInfo;
	}
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		m_sUI.txtTitle.text = (string)aobjValue[0];
		// Slot 1 must be a List<Post_Item>; its Count decides how many rows Set_List builds.
		m_listItem = (List<Post_Item>)aobjValue[1];
		m_sUI.txtClickInfo.text = m_pStr.Get_InterMsg(763);
		
		Set_List();

		gameObject.SetActive(true);
	}
	
	private void Set_List() {
		int nCnt = m_listItem.Count;
		m_pUtil.Load_Prefab_List(nCnt, m_sUI.rtfList, m_sUI.rtfPrefab);
		// Each row is placed at vecPos, then vecPos moves down by this vector. Row 0 starts at y =
		// 2, row 1 one step lower, and so on.
		Vector3 vecIconSizeY = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nCnt, 2, 2);
		Vector3 vecPos = new Vector3(0.0f, 2.0f, 0.0f);
		
		for(int i=0; i<nCnt; i++) {
			RectTransform rtfMine = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();
			rtfMine.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rtfMine.anchoredPosition = vecPos;
			rtfMine.localScale = Vector3.one;
			rtfMine.GetComponent<ItemPack_List_Item>().Set_Data(m_listItem[i].m_eKind, m_listItem[i].m_nIdx, m_listItem[i].m_nSubValue, m_listItem[i].m_nCnt);
			
			vecPos -= vecIconSizeY;
		}
	}
}
