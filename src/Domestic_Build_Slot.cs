/*
 * Drives one build slot's display each frame from the user's build slot entry at m_nPos. An
 * occupied slot shows the build's remaining time, turns on the click effect once that time falls
 * below the free-build threshold, keeps the animator in Upgrade and hides m_objEff. An empty slot
 * shows m_objEff: slot 0 hides the timer and goes Idle. Slot 1 shows the PROMOTION_1 buff
 * countdown and stays Idle while the buff has time left, and otherwise hides the timer and
 * switches to None. When empty, other positions change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Domestic_Build_Slot : Mgr
{
    [SerializeField]
    private Animator m_pAni = null;
    [SerializeField]
    private GameObject m_objEff = null;
    [SerializeField]
    private GameObject m_objClickEff = null;
    [SerializeField]
    private int m_nPos = 0;
    [SerializeField]
    private Text m_txtTime = null;

    private void Update()
    {
        // A value of −1 or below marks an empty slot; any other value is looked up as a tile
        // build.
        if (m_pUser.m_anBuildSlot[m_nPos] > -1)
        {
            if (m_txtTime.gameObject.activeSelf == false)
            {
                m_txtTime.gameObject.SetActive(true);
            }

            Build_Info pInfo = m_pUser.Get_TileBuildInfo(m_pUser.m_anBuildSlot[m_nPos]);
            if (pInfo != null)
            {
                m_txtTime.text = m_pStr.Get_Time(ETime.HMS, pInfo.m_pETime.Get_Time(true));

                // The click effect is only switched on here; it goes off when an Idle trigger
                // fires for an empty slot.
                if (
                   m_objClickEff.activeSelf == false &&
                   m_pMula.Get_Free_Build_Time() > pInfo.m_pETime.Get_Time(true))
                {
                    m_objClickEff.SetActive(true);
                }
            }

            // A trigger is set only when the animator is initialized and its current state lacks
            // the tag, so it isn't fired again on every frame.
            if (m_pAni.isInitialized)
            {
                if (m_pUtil.IS_AniPlay_Tag(m_pAni, "Upgrade") == false)
                {
                    m_pAni.SetTrigger("Upgrade");
                }
            }

            m_pUtil.IS_AniPlay_Tag(m_pAni, "Upgrade");
            m_objEff.SetActive(false);
        }
        else
        {
            switch (m_nPos)
            {
                case 0:

                    if (m_txtTime.gameObject.activeSelf)
                    {
                        m_txtTime.gameObject.SetActive(false);
                    }

                    if (m_pAni.isInitialized)
                    {
                        if (m_pUtil.IS_AniPlay_Tag(m_pAni, "Idle") == false)
                        {
                            m_pAni.SetTrigger("Idle");
                            m_objClickEff.SetActive(false);
                        }
                    }

                    m_objEff.SetActive(true);

                    break;

                case 1:

                    // Slot 1's countdown comes from the PROMOTION_1 buff, not from a build.
                    if (m_pUser.m_apBuff[(int)EBuffType.PROMOTION_1].m_pETime.Get_Time(true) > 0)
                    {
                        if (m_txtTime.gameObject.activeSelf == false)
                        {
                            m_txtTime.gameObject.SetActive(true);
                        }

                        m_txtTime.text = m_pStr.Get_Time(ETime.HMS, m_pUser.m_apBuff[(int)EBuffType.PROMOTION_1].m_pETime.Get_Time(true));

                        if (m_pAni.isInitialized)
                        {
                            if (m_pUtil.IS_AniPlay_Tag(m_pAni, "Idle") == false)
                            {
                                m_pAni.SetTrigger("Idle");
                                m_objClickEff.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (m_txtTime.gameObject.activeSelf)
                        {
                            m_txtTime.gameObject.SetActive(false);
                        }

                        if (m_pAni.isInitialized)
                        {
                            if (m_pUtil.IS_AniPlay_Tag(m_pAni, "None") == false)
                            {
                                m_pAni.SetTrigger("None");
                            }
                        }
                    }

                    m_objEff.SetActive(true);

                    break;
            }
        }
    }
}
