/*
 * Runs the world search panel: the user picks a target kind and a level, and SearchBtn asks
 * m_pWCObj to find a match. Set_Search_Type fixes the slider range for the chosen kind. Every path
 * that changes the level (slider, input field, up and down buttons, Set_Value from other panels)
 * goes through Set_Cnt, which clamps the value and mirrors it into the input field. The chosen
 * kind and the last searched level are kept in PlayerPrefs and restored in Set_Active. Searching
 * requires an active VIP buff.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_World_Search : Mgr, IInterEvent
{
    [SerializeField]
    private SUI m_sUI;

    private Camera_Move m_pCamMove;

    /// <summary>
    /// Target kind 0 to 5; 5 is the monster search, which enables the red level warning in Set_Cnt.
    /// </summary>
    public int m_nSelectPos;

    #region DataStruct
    [System.Serializable]
    private struct SUI
    {
        public Image[] aimgPos;
        public Image imgVipBG;
        public Text txtVipLV;
        public Text txtInfo;
        public Text txtMaxLV;

        public Text txtSearch;

        public InputField pInputLV;
        public Slider sliGage;
    }
    #endregion

    public void Set_Active()
    {
        // The saved level is applied after Set_Search_Type sets the range. Set_Cnt then clamps it
        // to the new maxValue.
        m_sUI.sliGage.minValue = 0;
        Set_Search_Type(PlayerPrefs.GetInt("SearchPos", 0));
        Set_Cnt(PlayerPrefs.GetInt("SearchLV", 1));

        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();

        Set_UI();
        gameObject.SetActive(true);
    }

    public void BackCall()
    {
        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();

        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.State_Change(EInterState.Inter_BaseInter, false);
        m_pSnd.PlayEffSound((int)ESND_Eff.D_Button);
    }

    private void Set_UI()
    {
        // Gray when the VIP buff has less than one unit of time left, the same test SearchBtn uses
        // to refuse a search.
        m_sUI.imgVipBG.material = m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) < 1 ? m_pRes.m_matGray : null;
        
        m_sUI.txtInfo.text = m_pStr.Get_CenterMsg(41);

        m_sUI.txtSearch.text = m_pStr.Get_InterMsg(668);
    }

    /// <summary>
    /// Clamps to the range 1 to the slider maximum, then writes the result to both the input text
    /// and the slider.
    /// </summary>
    private void Set_Cnt(int nCnt)
    {
        if (nCnt < 1)
            nCnt = 1;
        if (nCnt > m_sUI.sliGage.maxValue)
            nCnt = (int)m_sUI.sliGage.maxValue;

        m_sUI.pInputLV.text = new StringBuilder().Append(nCnt).ToString();

        m_sUI.sliGage.value = nCnt;

        // Red marks a monster level above the user's kill level plus one. Example: kill level 3
        // and value 5 gives 4 < 5, so the text turns red.
        if (m_nSelectPos == 5)
            m_sUI.pInputLV.textComponent.color = (m_pUser.m_byMonKillLV + 1 < nCnt) ? Color.red : Color.black;
    }

    private void Update()
    {
        // TouchReleased is passed as the release callback; a TouchOther release returns to the
        // base interface.
        m_pCamMove.MouseMoveCheck(null, null, TouchReleased);
    }

    private void TouchReleased(int nTouchState)
    {
        if(nTouchState == (int)ECamTouchState.TouchOther)
        {
            m_pInter.State_Change(EInterState.Inter_BaseInter, false);
            m_pSnd.PlayEffSound((int)ESND_Eff.D_Button);
        }
    }

    public void Set_Search_Type(int nPos)
    {
        PlayerPrefs.SetInt("SearchPos", nPos);
        m_nSelectPos = nPos;
        m_sUI.sliGage.minValue = 1;
        // Each kind's maximum is the last upgrade index of its level 1 building, or the last AI
        // corps index for monsters; any other value leaves the maximum unchanged.
        switch (nPos)
        {
            case 0:
                m_sUI.sliGage.maxValue = m_pTool.m_apBuild[(int)EBuildName.House_Lv1].apUpgrade.Length - 1;
                break;
            case 1:
                m_sUI.sliGage.maxValue = m_pTool.m_apBuild[(int)EBuildName.Mine_Lv1].apUpgrade.Length - 1;
                break;
            case 2:
                m_sUI.sliGage.maxValue = m_pTool.m_apBuild[(int)EBuildName.Timber_Lv1].apUpgrade.Length - 1;
                break;
            case 3:
                m_sUI.sliGage.maxValue = m_pTool.m_apBuild[(int)EBuildName.Farm_Lv1].apUpgrade.Length - 1;
                break;
            case 4:
                m_sUI.sliGage.maxValue = m_pTool.m_apBuild[(int)EBuildName.Wild_Lv1].apUpgrade.Length - 1;
                break;
            case 5:
                m_sUI.sliGage.maxValue = m_pTool.m_apAICorps.Length - 1;
                break;
        }

        // Only the selected kind's icon keeps its own material; the rest turn gray.
        for (int i = m_sUI.aimgPos.Length - 1; i > -1; --i)
        {
            m_sUI.aimgPos[i].material = (i == nPos) ? null : m_pRes.m_matGray;
        }

        m_sUI.txtMaxLV.text = new StringBuilder().AppendFormat("/ {0}", (int)m_sUI.sliGage.maxValue).ToString();

        // Clamps the current level again for the new range, which also refreshes the input text
        // and the warning colour.
        Set_Cnt((int)m_sUI.sliGage.value);
    }

    public void SearchBtn()
    {
        if (m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) < 1)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(41));
            return;
        }

        // The level is saved before the request, whether or not the search then succeeds.
        PlayerPrefs.SetInt("SearchLV", (int)m_sUI.sliGage.value);
        m_pWCObj.Search(m_nSelectPos, (int)m_sUI.sliGage.value, delegate (int nCode)
        {
            if (nCode == (int)ENetErr.Success)
                m_pInter.State_Change(EInterState.Inter_BaseInter, false);
        });
    }

    public void Set_Value(int nValue)
    {
        Set_Cnt(nValue);
    }

    public void VipBtn()
    {
        m_pInter.State_Change(EInterState.Inter_VipState);
    }

    public void SliderChange()
    {
        Set_Cnt((int)m_sUI.sliGage.value);
    }

    public void OnValueChanged_InputField()
    {
        int nValue;
        // Non-numeric input falls back to 1.
        Set_Cnt(int.TryParse(m_sUI.pInputLV.text, out nValue) ? nValue : 1);
    }

    public void Value_ChangeEnd()
    {
        int nValue;
        Set_Cnt(int.TryParse(m_sUI.pInputLV.text, out nValue) ? nValue : 1);
    }

    public void UpBtn()
    {
        // At the maximum, the clamp in Set_Cnt keeps the value where it is.
        Set_Cnt((int)m_sUI.sliGage.value + 1);
    }

    public void DownBtn()
    {
        // At 1, the clamp keeps the value at 1.
        Set_Cnt((int)m_sUI.sliGage.value - 1);
    }
}
