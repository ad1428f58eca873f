/*
 * Popup for choosing how many lord corps to use, from 1 up to nLordCorpsCount. The slider, text
 * box and up/down buttons all write through m_nCnt, whose setter clamps the value and mirrors it
 * back. EtcBtn passes the chosen count to the message handler.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Select_LordRebel_Count : Mgr, IMsgEvent
{
    [System.Serializable]
    public struct SInfo
    {
        public CustomText ptxtInfo;
        public Slider sliCnt;
        public InputField pInput;
    }

    [System.Serializable]
    public struct SUI
    {
        public Text txtName;
        public Text txtBtnUse;

        public SInfo sSelectCnt;
    }

    public SUI m_sUI;

    private int m_nValue;
    /// <summary>
    /// The lower bound is applied first, so the slider's maxValue has the final say.
    /// </summary>
    public int m_nCnt
    {
        get => m_nValue;
        set
        {
            m_nValue = value;
            if (m_nValue < 1)
                m_nValue = 1;
            if (m_nValue > m_sUI.sSelectCnt.sliCnt.maxValue)
                m_nValue = (int)m_sUI.sSelectCnt.sliCnt.maxValue;

            // 사용가능한 전술포 카운터가 최소 0으로 주어지기 때문에 선택제한을 걸지 않는다면 슬라이더에 min, maxValue가 같아 에러를 발생시킴
            if (m_pMgr.m_pAllianceEventInfo.m_pLordRebelStateData.nLordCorpsCount > 1)
            {
                m_sUI.sSelectCnt.sliCnt.value = m_nValue;
                m_sUI.sSelectCnt.pInput.text = new StringBuilder(string.Empty).Append(m_nValue).ToString();
            }
        }
    }

    public int Get_UseMaxCnt()
    {
        return m_pMgr.m_pAllianceEventInfo.m_pLordRebelStateData.nLordCorpsCount;
    }

    public void Set_Active(int nMsgNo, params object[] aobjValue)
    {
        // maxValue is set before m_nCnt is assigned, since the setter clamps against it.
        m_sUI.sSelectCnt.sliCnt.maxValue = m_pMgr.m_pAllianceEventInfo.m_pLordRebelStateData.nLordCorpsCount;
        m_sUI.sSelectCnt.sliCnt.minValue = 1;

        m_nCnt = 1;

        Set_UI();

        this.gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.txtName.text = m_pStr.Get_InterMsg(EInterMsg.IM_879);

        if (m_sUI.sSelectCnt.pInput.placeholder != null)
        {
            m_sUI.sSelectCnt.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.CNT);
        }

        m_sUI.sSelectCnt.ptxtInfo.text = m_pStr.Get_InterMsg(EInterMsg.IM_873);
        m_sUI.txtBtnUse.text = m_pStr.Get_InterMsg(EInterMsg.IM_874);
    }

    #region MSG_INTERFACE
    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }

    public void EtcBtn()
    {
        // Sends the clamped count as the result.
        m_pMsg.EtcObj(m_nCnt);
    }
    #endregion

    public void OnValueChanged_Slider()
    {
        m_nCnt = (int)m_sUI.sSelectCnt.sliCnt.value;
    }

    public void OnValueChanged_InputField()
    {
        // Runs on every keystroke. An empty or non-numeric field is left until editing ends.
        int nCnt;
        if (int.TryParse(m_sUI.sSelectCnt.pInput.text, out nCnt))
            m_nCnt = nCnt;
    }

    /// <summary>
    /// A failed parse leaves 0, which the setter raises to 1; an empty box becomes 1.
    /// </summary>
    public void Value_ChangeEnd()
    {
        int nCnt;
        int.TryParse(m_sUI.sSelectCnt.pInput.text, out nCnt);
        m_nCnt = nCnt;
    }

    /// <summary>
    /// Both buttons go through the setter, so steps past either limit are undone.
    /// </summary>
    public void UpBtn() => m_nCnt++;

    public void DownBtn() => m_nCnt--;
}
