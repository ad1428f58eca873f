/*
 * Shows one quest row with its description and progress count, and opens the quest detail view on
 * demand. Set_Data stores the quest and renders it.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Quest_List_Item : Mgr
{
    // Field
    [SerializeField]
    private SUI m_sUI;  // UI 관리 자료형

    private Quest_Check m_pQuest;

    // Method
    public void Set_Data(Quest_Check pQuest)
    {
        m_pQuest = pQuest;
        Set_UI();
    }

    private void Set_UI()
    {
        m_sUI.txtInfo.text = m_pQuest.pTData.strInfo;

        long lNow = m_pUser.m_pQuest.Get_Value(m_pQuest);
        // Any state other than IDLE pins progress to the maximum, colours it red and shows the
        // success marker. An idle quest at 4 of 10 reads "4/10" in white.
        if(m_pQuest.eState != EQuestState.IDLE)
        {
            lNow = m_pQuest.pTData.lMaxCnt;
            m_sUI.txtCnt.color = Color.red;
        }
        else
        {
            m_sUI.txtCnt.color = Color.white;
        }

        m_sUI.txtCnt.text = new StringBuilder().AppendFormat("{0}/{1}", m_pUtil.Get_NumUnit(lNow), m_pUtil.Get_NumUnit(m_pQuest.pTData.lMaxCnt)).ToString();
        m_sUI.objSuccess.SetActive(m_pQuest.eState != EQuestState.IDLE);
    }

    #region Btn

    public void DetailBtn()
    {
        // State_Change comes first because m_tfNowInter is read right after to reach the newly
        // opened detail view.
        m_pInter.State_Change(EInterState.Inter_Quest_Detail_Info);
        m_pInter.m_tfNowInter.GetComponent<Inter_Quest_Detail_Info>().Set_Data(m_pQuest);
    }

    #endregion Btn

    [Serializable]
    private struct SUI
    {
        public Text txtInfo;
        public Text txtCnt;
        public GameObject objSuccess;
    }
}
