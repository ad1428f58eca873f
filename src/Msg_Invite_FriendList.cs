/*
 * Shows the list of users that can be invited, passed as a List of Invite_User in the first value.
 * With at least one user it spawns one item per user, sizes the scroll list, and stacks the items
 * downward. With none it shows the empty-state text instead. Yes and No go to the popup manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Invite_FriendList : Mgr, IMsgEvent
{
    #region UI
    [SerializeField]
    private Text                    m_txtTitle;

    [SerializeField]
    private Invite_FriendList_Item  m_pLabel;
    [SerializeField]
    private GameObject[]            m_aobjActive;
    [SerializeField]
    private Text                    m_txtNone;

    [SerializeField]
    private ScrollRect              m_pScroll;
    [SerializeField]
    private RectTransform           m_rtfList;
    [SerializeField]
    private RectTransform           m_rtfPrefab;
    #endregion
    

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_txtTitle.text = m_pStr.Get_InterMsg(447);

        // 샘플 기본 라벨.
        m_pLabel.Set_Data(null);

        List<Invite_User> list_user = (List<Invite_User>)aobjValue[0];

        int i;
        int l_count = list_user.Count;

        // m_aobjActive[0] is the empty-state group and m_aobjActive[1] the list group; exactly one
        // of them is shown.
        if (l_count > 0)
        {
            m_aobjActive[0].SetActive(false);
            m_aobjActive[1].SetActive(true);

            // 리스트 프리팹 로딩
            m_pUtil.Load_Prefab_List(l_count, m_rtfList, m_rtfPrefab);

            // 리스트 사이즈 설정.
            Vector3 v3Size = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, l_count, 10, 10, false, true);

            RectTransform rtf_child;
            // Items are placed from y 0 downward. Each step is the row height that Set_List_Size
            // returned, so the spacing matches the sized list.
            float f_cy = 0;
            for (i = 0; i < l_count; i++)
            {
                rtf_child = m_rtfList.GetChild(i).GetComponent<RectTransform>();
                // Scale is reset to 1 so every spawned item has the same size whatever scale it
                // was created with.
                rtf_child.localScale = Vector2.one;
                rtf_child.anchoredPosition = new Vector2(0, f_cy);

                Invite_FriendList_Item item_label = rtf_child.GetComponent<Invite_FriendList_Item>();
                // Item i shows list_user[i], so the child order must match the list.
                item_label.Set_Data(list_user[i]);

                f_cy -= v3Size.y;
            }
        }
        else
        {
            m_txtNone.text = new System.Text.StringBuilder().AppendFormat(m_pStr.Get_InterMsg(819)).ToString();

            m_aobjActive[0].SetActive(true);
            m_aobjActive[1].SetActive(false);
        }

        gameObject.SetActive(true);
    }

    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
}
