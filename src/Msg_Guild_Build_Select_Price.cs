/*
 * Shows a price choice for building the guild structure named by the first value. That value must
 * be a boxed int, since it is unboxed to int before the enum cast. Each button label shows the
 * price of option 0 or option 1 and turns red when that cost exceeds what the user holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Guild_Build_Select_Price : Mgr, IMsgEvent
{
    #region UI
    [SerializeField]
    private CustomText m_pTxtMsg;
    [SerializeField]
    private CustomText m_pBtn1Label;
    [SerializeField]
    private CustomText m_pBtn2Label;
    #endregion


    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);

        EBuildName eName = (EBuildName)(int)aobjValue[0];

        int         nCash = m_pMula.Get_Guild_Build_Price(eName, 0);

        m_pBtn1Label.text = new System.Text.StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(nCash)).ToString();
        // Option 0 is compared with the user's total cash.
        m_pBtn1Label.color = nCash > m_pUser.Get_TotalCash() ? Color.red : Color.white;

        int         nOil = m_pMula.Get_Guild_Build_Price(eName, 1);
        m_pBtn2Label.text = new System.Text.StringBuilder().AppendFormat("</GP> {0}", m_pMula.Get_Guild_Build_Price(eName, 1)).ToString();
        // Option 1 is compared with the guild's point balance.
        m_pBtn2Label.color = (nOil > m_pUser.m_pGuild.m_lPoint) ? Color.red : Color.white;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hands the pressed button's position to the popup manager as the result.
    /// </summary>
    public void SelectBtn(int nPos)
    {
        m_pMsg.EtcObj(nPos);
    }
}
