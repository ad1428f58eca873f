/*
 * Tutorial marker that tracks a world transform in screen coordinates, or sits at a fixed position
 * when no transform is given.
 */
using UnityEngine;

public class TutoEff : Mgr
{
    private Transform m_tfTarget;
    private Vector3 m_v3Gap;

    public void Start_Eff(object[] aobjValue)
    {
        if (aobjValue != null)
        {
            m_tfTarget = (Transform)aobjValue[0];
            m_v3Gap = (Vector3)aobjValue[1];

            // Without a target the offset is used as the position itself, and Update leaves it
            // there.
            if (m_tfTarget == null)
            {
               
                transform.position = m_v3Gap;
            }
        }
        else
            m_tfTarget = null;

        gameObject.SetActive(true);
    }

    void Awake()
    {
    }

    void Update()
    {
        if (m_tfTarget != null)
        {
            transform.position = Camera.main.WorldToScreenPoint(m_tfTarget.position + m_v3Gap);
        }
    }
}
