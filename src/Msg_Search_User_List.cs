/*
 * Popup listing users. Set_Active stores the list and Set_List_User lays out one row per user.
 * Choosing a row hands that user's data to the shared message handler through EtcObj.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class Msg_Search_User_List : Mgr, IMsgEvent
{
    [SerializeField]
    public ScrollRect m_pScroll;
    [SerializeField]
    public RectTransform m_rtfList;
    [SerializeField]
    public RectTransform m_rtfPrefab;

    private List<Default_User_Data> m_listUser;
    private Default_User_Data m_pSeletedUser;
    
    public void Set_Active(int nMsgNo, params object[] aobjValue)
    {
        m_listUser = (List<Default_User_Data>)aobjValue[0];

        Set_List_User();

        this.gameObject.SetActive(true);
    }
    
    // 유저 리스트
    private void Set_List_User()
    {
        int i;
        int nCnt = m_listUser.Count;                // 리스트의 항목 갯수
        Check_ChildCnt(nCnt);                        // 리스트 갯수 확인후 아이템 프리팹 자식으로 생성

        Vector3 vecMove = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nCnt, 10, 10, false, true);     // 항목 갯수, (좌우, 상하) 간격 주면 됨.
        // Rows start at x 10, each next one at the previous position plus the step Set_List_Size
        // returns.
        Vector3 vecPos = new Vector3(10.0f, 0f, 0f);

        for (i = 0; i < nCnt; ++i)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(i).GetComponent<RectTransform>();

            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecPos;
            rtfTemp.localScale = Vector3.one;

            // Select_User is each row's callback, so a tap forwards the user at once without
            // waiting for Yes.
            rtfTemp.GetComponent<UserList_Simple_Item>().Set_Data(m_listUser[i], EUserList_Item_Info.POWER, Select_User);      //자식으로 생성된 리스트 항목 데이터 매핑

            vecPos += vecMove;
        }
    }

    public void Select_User(object objItem)
    {
        // The last chosen user is kept in m_pSeletedUser.
        m_pSeletedUser = (Default_User_Data)objItem;
        m_pMsg.EtcObj(m_pSeletedUser);
    }

    // 리스트 항목 갯수 확인
    private void Check_ChildCnt(int nListCnt)
    {
        m_pUtil.Load_Prefab_List(nListCnt, m_rtfList, m_rtfPrefab);
    }

    #region MSG_INTERFACE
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
    #endregion
}
