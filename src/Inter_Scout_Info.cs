/*
 * Lists the groups held by the user's alarm object, one Scout_Info_List_Item row per group, and
 * offers a button that turns the alarm off and closes the screen. Set_List rebuilds the rows from
 * m_listGroup on activation, on return and on reset, then sets the title and the button label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_Scout_Info : Mgr, IInterEvent
{
    [SerializeField] private UITItle m_pTitle = default;
    [SerializeField] private ScrollRect m_pScroll = default;
    [SerializeField] private RectTransform m_rtfList = default;
    [SerializeField] private RectTransform m_rtfPrefab = default;
    [SerializeField] private Text m_txtAlarmBtn = default;

    public void Set_Active()
    {
        Set_List();
        gameObject.SetActive(true);
    }
    public void BackCall()
    {
        Set_List();
        gameObject.SetActive(true);
    }
    public void UI_Reset() => Set_List();
    public void CloseBtn() => m_pInter.Back_StateChange();
    public void AlarmStopBtn()
    {
        // The alarm is turned off first; the screen then closes by the same path as the close
        // button.
        m_pUser.m_pAlarm.Alarm_Off();
        CloseBtn();
    }

    private void Set_List()
    {
        int nListCnt = m_pUser.m_pAlarm.m_listGroup.Count;
        m_pUtil.Load_Prefab_List(nListCnt, m_rtfList, m_rtfPrefab);
        Vector3 vecDefHeight = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nListCnt, 9, 9, false);
        Vector3 vecListPos = new Vector3(9f, 0, 0);

        for (int i = 0; i < nListCnt; i++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecListPos;
            rtfTemp.localScale = Vector3.one;

            // Each row gets its group plus the group's first listAtkID entry, so every group
            // listed needs at least one entry.
            rtfTemp.GetComponent<Scout_Info_List_Item>().Set_Data(m_pUser.m_pAlarm.m_listGroup[i], m_pUser.m_pAlarm.m_listGroup[i].listAtkID[0]);
            vecListPos += vecDefHeight;
        }

        Set_UI();
    }

    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(193));
        m_txtAlarmBtn.text = m_pStr.Get_InterMsg(745);
    }
}
