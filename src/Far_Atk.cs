/*
 * Projectile effect that flies in an arc from a start point to a target in one second, then
 * lingers before hiding. Start_Eff resets state and solves the launch speeds. Update advances an
 * elapsed clock and places and orients the object on the parabola. When the object drops below a
 * height of 0.1, Update starts the optional hit effect and switches to a countdown of
 * m_fEndDelayTime, after which EndEff deactivates it. Start_Eff leaves the object inactive, so
 * activating it is up to the caller.
 */
using UnityEngine;

public class Far_Atk : Mgr
{
    Vector3 m_v3StartPos;
    Vector3 m_v3DestPos;
    float m_fVX;
    float m_fVY;
    float m_fVZ;
    float m_fDelayTime;

    bool m_bStart;
    bool m_bStartSub;
    [SerializeField]
    float m_fEndDelayTime;

    Vector3 m_v3BaseScale;
    float m_fScale;

    EWarEffKind m_eHitEff;

    /// <summary>
    /// Gravity enters as 2.5 times this value times t squared, which is a 32.5-unit drop after one
    /// second.
    /// </summary>
    float RANGE_GRAVITY = 13;

    void Awake()
    {
        m_fScale = 1;
        m_v3BaseScale = transform.localScale;
    }

    void Update()
    {
        float fDT = Time.deltaTime;

        if (m_bStart)
        {
            m_fDelayTime += fDT;

            float fX = m_v3StartPos.x + m_fVX * m_fDelayTime;
            float fY = m_v3StartPos.y + m_fVY * m_fDelayTime - 2.5f * RANGE_GRAVITY * m_fDelayTime * m_fDelayTime;
            float fZ = m_v3StartPos.z + m_fVZ * m_fDelayTime;

            // The previous position is kept so the hit effect receives the final approach segment.
            Vector3 v3Original = transform.position;
            Vector3 v3New = new Vector3(fX, fY, fZ);
            transform.LookAt(v3New);
            transform.position = v3New;

            // Landing is judged by height alone. A target higher than 0.1 is reached at t=1, but
            // the flight continues along the arc until it falls below 0.1.
            if (transform.position.y < 0.1f)
            {
                m_bStart = false;
                m_bStartSub = true;
                m_fDelayTime = m_fEndDelayTime;

                if (m_eHitEff != EWarEffKind.NONE)
                {
                    m_pWar.Start_Eff(m_eHitEff, v3Original, v3New, null, 0, m_fScale, Color.white);
                }
            }
        }
        else if (m_bStartSub)
        {
            m_fDelayTime -= fDT;

            if (m_fDelayTime <= 0f)
            {
                EndEff();
            }
        }
    }

    public void Start_Eff(Vector3 v3Start, Vector3 v3Dest, float fScale)
    {
        gameObject.SetActive(false);
        m_eHitEff = EWarEffKind.NONE;

        m_bStart = true;
        m_bStartSub = false;
        m_fDelayTime = 0;

        m_v3StartPos = v3Start;
        m_v3DestPos = v3Dest;
        transform.position = m_v3StartPos;
        // Horizontal speeds equal the distances because the flight lasts one second: a 20-unit x
        // gap gives a speed of 20.
        m_fVX = (m_v3DestPos.x - m_v3StartPos.x) / 1f;
        // Vertical speed chosen so y(1) = start + VY - 32.5 equals dest.y: VY = dy + 32.5 with
        // gravity 13.
        m_fVY = m_v3DestPos.y - m_v3StartPos.y + 2.5f * RANGE_GRAVITY;
        m_fVZ = (m_v3DestPos.z - m_v3StartPos.z) / 1f;

        // A scale of 0 keeps the current size, which may be a scale left over from an earlier
        // call.
        if (fScale != 0)
        {
            Set_Size(fScale);
        }
    }

    /// <summary>
    /// Scales the transform from the size captured in Awake and forces every child particle system
    /// to that constant size over its lifetime.
    /// </summary>
    private void Set_Size(float fScale)
    {
        m_fScale = fScale;
        transform.localScale    = m_v3BaseScale * fScale;

        var pPtc = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pPtc.Length; i++)
        {
            var sizeOverLifetime    = pPtc[i].sizeOverLifetime;
            sizeOverLifetime.enabled    = true; 
            sizeOverLifetime.size       = new ParticleSystem.MinMaxCurve(fScale, fScale);
         }
    }
        
    public void EndEff()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Must be called after Start_Eff, because Start_Eff clears the hit effect.
    /// </summary>
    public void Set_HitEff(EWarEffKind eEff)
    {
        m_eHitEff = eEff;
    }
}
