/*
 * Fills this object's Image by the ratio of two values read from the user, experience over max
 * experience. Each Update recomputes only when ChangeCheck sees a difference from the cached pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class GageValue : Mgr
{
    private Image m_imgValue;

    public EGageValueType m_eType = EGageValueType.USER_EXP;

    [HideInInspector]
    public long m_lValue1 = -1;
    [HideInInspector]
    public long m_lValue2 = -1;

    private void OnEnable()
    {
        m_imgValue = GetComponent<Image>();

        // Resetting the cache to −1 makes the first Update refresh, unless the user's values are
        // also −1.
        m_lValue2 = m_lValue1 = -1;
    }

    private void Update()
    {
        if (m_pUser == null)
        {
            return;
        }

        ValueSet();
    }

    bool ChangeCheck()
    {
        switch (m_eType)
        {
            case EGageValueType.USER_EXP:

                if (m_pUser.m_lExp != m_lValue1)
                {
                    return true;
                }

                if (m_pUser.m_lMaxExp != m_lValue2)
                {
                    return true;
                }

                break;
        }

        return false;
    }

    private void ValueSet()
    {
        if (ChangeCheck() == false)
        {
            return;
        }

        switch (m_eType)
        {
            case EGageValueType.USER_EXP:

                m_lValue1 = m_pUser.m_lExp;
                m_lValue2 = m_pUser.m_lMaxExp;

                break;
        }

        // 0으로 처리
        if (m_lValue2 < 1)
        {
            // A max below 1 fills the bar completely instead of dividing.
            m_imgValue.fillAmount = 1f;
        }
        else
        {
            // Decimal division keeps precision for large longs before the cast to float. Example:
            // 150 of 600 gives 0.25.
            m_imgValue.fillAmount = (float)((decimal)m_lValue1 / m_lValue2);
        }
    }
}
