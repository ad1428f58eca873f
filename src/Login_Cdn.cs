/*
 * Asks the player to confirm a download and, if accepted, starts the network download. Its
 * progress is shown on a slider and a percentage label. When the reported progress equals its
 * maximum, the callback given to SetActive runs. A refusal leaves the panel waiting until
 * clickRestart asks again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Login_Cdn : Mgr
{
    [SerializeField] private Slider m_sldGage;
    [SerializeField] private Text m_txtState;
    [SerializeField] private GameObject m_objActiveLoading;

    private bool    m_bWait;

    private NoParamDelegate m_pEndCB;

    public void SetActive(NoParamDelegate pEndCB)
    {
        m_pEndCB = pEndCB;
        SetUI();
    }

    /// <summary>
    /// Progress handler passed to StartDown. For example, 3 of 4 gives a slider at 3 with a maximum
    /// of 4 and a label showing 75.0%.
    /// </summary>
    private void responscall(uint unNow, uint unMax)
    {
        m_sldGage.value = unNow;
        m_sldGage.maxValue = unMax;
        m_sldGage.minValue = 0;

        float   fPer = (float)unNow / (float)unMax * 100.0f;
        m_txtState.text = new System.Text.StringBuilder().AppendFormat("{0} ", m_pStr.Get_InterMsg(656)) + string.Format("({0:F1}%)", fPer);

        if (unNow == unMax)
        {
            m_pEndCB();
        }
    }

    public void SetUI()
    {
        m_bWait = false;

        m_sldGage.value = 0;
        m_sldGage.maxValue = 1;
        m_sldGage.minValue = 0;
        m_txtState.text = string.Empty;
        m_objActiveLoading.SetActive(true);

        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 71, null, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                m_pNet.StartDown(responscall);
            }
            else
            {
                m_txtState.text = new System.Text.StringBuilder().AppendFormat("{0} ", m_pStr.Get_InterMsg(763)) + string.Format("({0:F1}%)", 0);
                m_objActiveLoading.SetActive(false);
                // Only a refusal sets this flag, so clickRestart does nothing while a download is
                // offered or running.
                m_bWait = true;
            }
        });
    }

    public void clickRestart()
    {
        if (m_bWait)
        {
            m_bWait = false;
            SetUI();
        }
    }
}
