/*
 * Holds an explore record for a static map object and links that record back to this GameObject.
 */
using UnityEngine;

public class WorldObj_Exp : WorldObj
{
    public WC_Explore m_pData;

    private void Awake()
    {
        gameObject.isStatic = true;

        m_eType = EWorldObj_Type.EXP;
    }

    public void Set_Data(WC_Explore pRes)
    {
        m_pData         = pRes;
        m_pData.objLoad = gameObject;
    }
}
