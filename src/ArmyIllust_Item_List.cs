using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unit illustration that scales between 0.8 and 1 to mark selection.
/// </summary>
public class ArmyIllust_Item_List : Mgr
{
    [SerializeField]
    private Image m_imgIllust;

    private bool m_bAni;

    private Vector3 m_v3End;

    private Vector3 m_v3Min = new Vector3(0.8f, 0.8f, 1);
    private Vector3 m_v3Max = new Vector3(1, 1, 1);

    /// <summary>
    /// Each new image starts unselected and snaps to the small scale.
    /// </summary>
    public void Set_Img(int nimgNo)
    {
        m_imgIllust.sprite = m_pRes.Get_ArmyIllust(nimgNo);
        m_imgIllust.SetNativeSize();
        Set_Select(false, true);
    }

    void Update()
    {
        if (m_bAni)
        {
            // Time.smoothDeltaTime as max step means 0.8 to 1 takes about 0.2 seconds.
            m_imgIllust.rectTransform.localScale = Vector3.MoveTowards(m_imgIllust.rectTransform.localScale, m_v3End, Time.smoothDeltaTime);

            if (m_imgIllust.rectTransform.localScale == m_v3End)
                m_bAni = false;
        }
    }

    /// <summary>
    /// Note the start and end scales are the opposite of the selection; m_bAni is always set, and
    /// bDirectScale jumps to the end scale at once, so the animation stops on the next frame.
    /// </summary>
    public void Set_Select(bool bSelect, bool bDirectScale, bool bGray = false)
    {
        m_bAni = true;

        m_imgIllust.rectTransform.localScale = bSelect ? m_v3Min : m_v3Max;
        m_v3End = bSelect ? m_v3Max : m_v3Min;

        // Unselected is always gray; bGray only matters when selected.
        m_imgIllust.material = (bSelect) ? null : m_pRes.m_matGray;

        if (m_imgIllust.material != m_pRes.m_matGray)
            m_imgIllust.material = bGray ? m_pRes.m_matGray : null;
        
        if (bDirectScale)
            m_imgIllust.rectTransform.localScale = m_v3End;
    }
}
