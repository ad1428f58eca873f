/*
 * Popup listing reward items. Set_Active takes a title, a claim flag and a list of Post_Item,
 * grays the button when the flag is set, and Set_List builds one row per item. Yes and No pass
 * straight to the shared message handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class Msg_Reward_Item_Get : Mgr, IMsgEvent
{
    [SerializeField]
    private SUI m_sUI;
    private List<Post_Item> m_listItem;

    public void Set_Active(int nMsgNo, params object[] aobjValue)
    {
        m_sUI.txtTitle.text = (string)aobjValue[0];
        bool isClaim = (bool)aobjValue[1];
        m_listItem = (List<Post_Item>)aobjValue[2];

        // True applies the gray material; false clears any material.
        m_sUI.imgBtn.material = isClaim ? m_pRes.m_matGray : null;
        m_sUI.txtLabel.text = m_pStr.Get_InterMsg(EInterMsg.IM_341);
        Set_List();


        this.gameObject.SetActive(true);
    }

    private void Set_List()
    {
        int i;
        int nCnt = m_listItem.Count;

        // Rows must exist before GetChild(i) reads them; each row starts 2 units down and the next
        // moves down by the step Set_List_Size returns.
        m_pUtil.Load_Prefab_List(nCnt, m_sUI.rtfList, m_sUI.rtfPrefab);

        Vector3 vecMove = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nCnt, 2, 2, false, true);
        Vector3 vecPos = new Vector3(0, 2, 0);

        for (i = 0; i < nCnt; ++i)
        {
            RectTransform rtfTemp = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();

            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecPos;
            rtfTemp.localScale = Vector3.one;

            rtfTemp.GetComponent<ItemPack_List_Item>().Set_Data(m_listItem[i].m_eKind, m_listItem[i].m_nIdx, m_listItem[i].m_nSubValue, m_listItem[i].m_nCnt);

            vecPos -= vecMove;
        }
    }

    // YES 공통 버튼
    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    // NO 공통 버튼
    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }

    // SUI 구조체

    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
        public Image imgBtn;
        public Text txtLabel;
    };
}
