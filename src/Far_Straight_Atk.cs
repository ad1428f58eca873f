/*
 * Projectile effect that moves in a straight line to a destination at 100 units per smoothed
 * second, then optionally starts a hit effect and hides. Start_Eff deactivates the object, places
 * it and stops its child particles. Enabling the object later restarts them in OnEnable.
 * Set_HitEff has to come after Start_Eff, because Start_Eff clears it.
 */
using UnityEngine;

public class Far_Straight_Atk : Mgr
{
    // 목적지
    Vector3 m_v3End;
    ParticleSystem[] m_ptclArr;

    EWarEffKind m_eHitEff;

    void OnEnable()
    {
        if (m_ptclArr == null)
        {
            m_ptclArr = GetComponentsInChildren<ParticleSystem>();
        }

        for (int i = 0; i < m_ptclArr.Length; ++i)
        {
            m_ptclArr[i].Stop();
            m_ptclArr[i].Clear();
            m_ptclArr[i].Play();
        }
    }

    void Update()
    {
        // Position before this frame's step, passed to the hit effect as its start point.
        Vector3 v3Start = transform.position;
        transform.position = Vector3.MoveTowards(transform.position, m_v3End, Time.smoothDeltaTime * 100);
        transform.LookAt(m_v3End);

        // MoveTowards returns the target exactly once the remaining distance fits in one step, so
        // this exact comparison is eventually met.
        if (transform.position.Equals(m_v3End))
        {
            if (m_eHitEff != EWarEffKind.NONE)
            {
                m_pWar.Start_Eff(m_eHitEff, v3Start, m_v3End, null, 0, transform.localScale.x, Color.white);
            }
            End();
        }
    }

    public void Start_Eff(Vector3 v3Start, Vector3 v3Dest)
    {
        gameObject.SetActive(false);
        m_eHitEff = EWarEffKind.NONE;

        transform.position = v3Start;
        transform.LookAt(m_v3End);
        m_v3End = v3Dest;

        if (m_ptclArr == null)
        {
            m_ptclArr = GetComponentsInChildren<ParticleSystem>();
        }

        for (int i = 0; i < m_ptclArr.Length; ++i)
        {
            ParticleSystem.MainModule evtM = m_ptclArr[i].main;
            // Play on awake is turned off, and OnEnable starts the particles explicitly instead.
            evtM.playOnAwake = false;
            m_ptclArr[i].Stop();
            m_ptclArr[i].Clear();
        }
    }

    public void Set_HitEff(EWarEffKind eEff)
    {
        m_eHitEff = eEff;
    }

    public void End()
    {
        gameObject.SetActive(false);
    }
}
