/*
 * Shows a value as a fill within its current level and colors the bar by that level. Example: 250
 * with a step of 100 gives level 2, a slider at 50 of 100, and the color entries at index 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class GageColor : Mgr
{
    [SerializeField]
    private Slider m_slider;
    [SerializeField]
    private Image m_imgBG;
    [SerializeField]
    private Image m_imgGage;

    public void Set_Gage(int nValue, int nOverValue)
    {
        int nNowLv = nValue / nOverValue;

        m_slider.minValue = 0;
        m_slider.maxValue = nOverValue;
        m_slider.value = nValue - (nNowLv * nOverValue);
        m_imgGage.color = m_pRes.m_colGage[nNowLv];
        m_imgBG.color = m_pRes.m_colGageBG[nNowLv];
    }
}
