/*
 * Guild creation form with name, tag and notice inputs and the cash cost. Set_UI resets labels,
 * limits and contents on every show. CreateBtn checks total cash against CREATE_GUILD_CASH before
 * asking the guild object to create, then switches screens on an OK reply.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Inter_CreateGuild : Mgr, IInterEvent
{
    [Serializable]
    private struct SInput
    {
        public Text txtLabel;
        public InputField pInput;
    }
    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public SInput sName;
        public SInput sTag;
        public SInput sNotice;

        public CustomText pCashValue;
        public Text pBtnCreateTxt;
    }

    [SerializeField] private SUI m_sUI;



    public void Set_Active()
    {
        Set_UI();
        this.gameObject.SetActive(true);
    }

    public void BackCall()
    {
        Set_UI();
        this.gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }



    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }



    /// <summary>
    /// Every show, including a return via BackCall, empties all three inputs, so text typed before
    /// leaving is lost.
    /// </summary>
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(EInterMsg.CreateGuild));

        m_sUI.sName.txtLabel.text = m_pStr.Get_InterMsg(EInterMsg.AllianceName);
        m_sUI.sName.pInput.text = string.Empty;
        // Limits are 15 characters for the name, 3 for the tag and 50 for the notice, enforced by
        // the input fields as the user types.
        m_sUI.sName.pInput.characterLimit = 15;
        m_sUI.sName.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.GUILD_NAME);
        
        m_sUI.sTag.txtLabel.text = m_pStr.Get_InterMsg(EInterMsg.AllianceTag);
        m_sUI.sTag.pInput.text = string.Empty;
        m_sUI.sTag.pInput.characterLimit = 3;
        m_sUI.sTag.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.GUILD_TAG);
        
        m_sUI.sNotice.txtLabel.text = m_pStr.Get_InterMsg(EInterMsg.Notice);
        m_sUI.sNotice.pInput.text = string.Empty;
        m_sUI.sNotice.pInput.characterLimit = 50;
        m_sUI.sNotice.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.GUILD_NOTICE);

        // With a cost setting of 500, the text reads "</AC> x 500".
        m_sUI.pCashValue.text = $"{"</AC> x "}{m_pTool.m_alEtcValue[(int)EEtcValue.CREATE_GUILD_CASH]}";
        m_sUI.pBtnCreateTxt.text = m_pStr.Get_InterMsg(EInterMsg.CreateGuild);
    }

    public void CreateBtn()
    {
        // When cash is short, a popup offers the cash shop and YES opens it; no create request is
        // sent.
        if (m_pUser.Get_TotalCash() < m_pTool.m_alEtcValue[(int)EEtcValue.CREATE_GUILD_CASH])
        {
            m_pMsg.Set_Msg
            (
                EMsgPopup.Msg_Move_ResBuy,
                (int)EMsg_Money_Lack_Buy.NO_CASH,
                new object[] { m_pStr.Get_InterMsg(EInterMsg.CashBuy) },
                (eBtn2, objMsg2) =>
                {
                    if (eBtn2 == EMsgBtn.YES)
                        m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                }
            );
            return;
        }

        // Inputs are passed as typed, with no length or empty check here.
        m_pUser.m_pGuild.Create(m_sUI.sName.pInput.text, m_sUI.sTag.pInput.text, m_sUI.sNotice.pInput.text, (nCode) =>
        {
            //===========================================================
            //Success
            if (nCode == (int)ECommon_ErrorCode.OK)
            {
                // Goes to the base screen first and then opens the guild screen.
                m_pInter.State_Change(EInterState.Inter_BaseInter);

                m_pInter.State_Change(EInterState.Inter_Guild);
            }
        });
    }
}
