/*
 * Shows the fire object while the user's defence state is EDef.ON and the fog object while it is
 * EDef.OFF, and hides both for any other state. The state is polled from Update every frame.
 */
using UnityEngine;

public class Castle_FireMgr : Mgr
{
    [SerializeField]
    private GameObject m_objFire;
    [SerializeField]
    private GameObject m_objFog;

    private void Start()
    {
        // Both objects start hidden, so the first Check_State only has to switch on what the
        // current state calls for.
        m_objFire.SetActive(false);
        m_objFog.SetActive(false);

        Check_State();
    }

    void Update()
    {
        Check_State();
    }

    private void Check_State()
    {
        switch (m_pUser.m_pDef.Get_State())
        {
            case (int)EDef.ON: //방어중
                // The activeSelf checks skip SetActive when nothing would change, since this runs
                // every frame.
                if (m_objFire.activeSelf == false)
                {
                    m_objFire.SetActive(true);
                }

                if (m_objFog.activeSelf == true)
                {
                    m_objFog.SetActive(false);
                }
                break;

            case (int)EDef.OFF: //평화          
                if (m_objFire.activeSelf == true)
                {
                    m_objFire.SetActive(false);
                }

                if (m_objFog.activeSelf == false)
                {
                    m_objFog.SetActive(true);
                }
                break;

            default:
                
                if (m_objFire.activeSelf == true)
                {
                    m_objFire.SetActive(false);
                }

                if (m_objFog.activeSelf == true)
                {
                    m_objFog.SetActive(false);
                }
                break;
        }
    }
}
