/*
 * Popup offering login choices. It shows a title and a message built from the passed values, shows
 * the first two buttons and hides the other two. SelectBtn forwards the button's number as an
 * ELoginMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Select_SNS : Mgr, IMsgEvent
{
    [SerializeField]
    private SUI m_sUI;

    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public Text txtMsg;

        public GameObject[] aobjBtn;
    }

    public void Set_Active(int nMsgNo, params object[] aobjValue)
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(EInterMsg.IM_651);
        m_sUI.txtMsg.text = m_pStr.Get_PopupMsg(69, aobjValue);

        m_sUI.aobjBtn[0].SetActive(true);
        m_sUI.aobjBtn[1].SetActive(true);
        m_sUI.aobjBtn[2].SetActive(false);
        m_sUI.aobjBtn[3].SetActive(false);

        this.gameObject.SetActive(true);
    }

    public void SelectBtn(int nMode)
    {
        m_pMsg.EtcObj((ELoginMode)nMode);
    }
}
