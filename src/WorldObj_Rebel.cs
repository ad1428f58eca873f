/*
 * Marks a rebel map object, plays its flag animator's Idle state at start when one is assigned,
 * and links itself to its WC_Rebel record.
 */
using UnityEngine;

public class WorldObj_Rebel : WorldObj
{    
    public WC_Rebel     m_pData = null;
    public Animator     m_pAnimFlag;

    void Awake()
    {
        m_eType = EWorldObj_Type.REBEL;
    }

    void Start()
    {
        if (m_pAnimFlag != null)
        {
            m_pAnimFlag.Play("Idle");
        }
    }

    public void Set_Data(WC_Rebel pRebel)
    {
        m_pData         = pRebel;
        m_pData.objLoad = this.gameObject;
    }
}
