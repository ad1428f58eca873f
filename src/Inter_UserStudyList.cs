/*
 * Shows the user's skill point total and two tabs. Each tab index, cast to EStudyKind, names a
 * prefab that Start_Load_Study loads asynchronously from Resources into the scroll list.
 * m_eStudyKind records which kind is currently built, so Set_UI starts a load only when the
 * selected tab differs and otherwise just refreshes the existing rows. Set_Active resets it to
 * NONE before showing tab 0.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Text;

public class Inter_UserStudyList : Mgr, IInterEvent
{
    //===============================================
    // Developer Functions
    //===============================================
    public void Set_Active()
    {
        m_eStudyKind = EStudyKind.NONE;
        // Active first: the prefab's load runs as a coroutine, which an inactive object can't start.
        gameObject.SetActive(true);
        View_StudyList(0);
    }
    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }
    public void UI_Reset()
    {
        Set_UI();
    }
    //===============================================
    // Custom Structs
    //===============================================
    [System.Serializable]
    private struct SBtnUI
    {
        public Image imgBG;
        public Text txtLabel;
    }
    //===============================================
    // Variables
    //===============================================
    [SerializeField]
    private UITItle m_pTitle;
    [SerializeField]
    private Text m_txtLV;
    [SerializeField]
    private SBtnUI[] m_asTab;
    [SerializeField]
    private Sprite[] m_aspBtnBg;

    [SerializeField]
    private Transform m_tfStudyList;

    /// <summary>
    /// Selected tab index, 0 or 1 as Set_UI uses it.
    /// </summary>
    private int m_nListPos;
    private EStudyKind m_eStudyKind;

    //===============================================
    // UI Databinding
    //===============================================
    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(217)); //내 기술들.
        
        // Marks the selected tab with sprite 1 raised 5 units and the other with sprite 0 at 0;
        // both arrays need at least two entries.
        for (int i = 0; i < 2; i++) {
            m_asTab[i].imgBG.sprite = m_aspBtnBg[m_nListPos == i ? 1 : 0];
            m_asTab[i].imgBG.rectTransform.anchoredPosition = new Vector2(m_asTab[i].imgBG.rectTransform.anchoredPosition.x, m_nListPos == i ? 5 : 0);
            m_asTab[i].txtLabel.text = m_pStr.Get_InterMsg(31 + i);
        }

        if (m_eStudyKind != (EStudyKind)m_nListPos) {
            StartCoroutine(Start_Load_Study());
        }else {
            // Rows are reached through child 0 and then its child 2, relying on the loaded
            // prefab's layout. Each row gets null data, the current kind and its index.
            Transform tfIconList = m_tfStudyList.GetChild(0).GetChild(2);
            for (int i = tfIconList.childCount - 1; i > -1; i--) {
                Study_List_Item pItem = tfIconList.GetChild(i).GetComponent<Study_List_Item>();
                pItem.Set_Data(null, m_eStudyKind, i);
            }
        }

        // The closing line shows the skill point total as label : value.
        m_txtLV.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(459), m_pUser.m_nSkillPoint).ToString();
    }

    //===============================================
    // Button Link
    //===============================================
    public void View_StudyList(int nPos)
    {
        m_nListPos = nPos;

        Set_UI();
    }
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    //===============================================
    // Method
    //===============================================
    private IEnumerator Start_Load_Study()
    {
        // The kind is read from the tab when the coroutine runs and compared again. The connect
        // indicator stays on for the whole load.
        EStudyKind eKind = (EStudyKind)m_nListPos;

        if (m_eStudyKind != eKind) {
            m_pMsg.Start_Connect(true);

            //1. 프레팹 로드 시키고
            var request = Resources.LoadAsync("UI/Inter/Prefabs/Study_" + (int)eKind);
            // Yields one frame at a time until the asynchronous load completes.
            while (request.isDone == false) {
                yield return 0;
            }

            // Old lists are destroyed before the new one is added; Destroy takes effect at the end
            // of the frame.
            if(m_tfStudyList.childCount > 0) {
                for (int i = m_tfStudyList.childCount-1; i > -1; i--) {
                    Destroy(m_tfStudyList.GetChild(i).gameObject);
                }
            }

            // Instantiate 및 초기화
            GameObject objTemp = m_pUtil.Instantiate_Prefab(m_tfStudyList, request.asset) as GameObject;
            objTemp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            // ScrollRect에 넣어준다
            m_tfStudyList.GetComponent<ScrollRect>().content = objTemp.GetComponent<RectTransform>();
            Transform tfIconList = objTemp.transform.GetChild(2);
            
            for (int i = tfIconList.childCount-1; i > -1; i--) {
                Study_List_Item pItem = tfIconList.GetChild(i).GetComponent<Study_List_Item>();
                pItem.Set_Data(null,  eKind,  i);
            }

            // The kind is recorded only after the rows are filled, so until then Set_UI still sees
            // the old kind.
            m_eStudyKind = eKind;

            m_pMsg.Start_Connect(false);
        }
    }
}
