/*
 * Projectile trail effect that flies along a parabola from a start to a destination point, then
 * waits for its trail to fade before deactivating itself. Start_Eff sets the launch velocities and
 * activates the object; Update advances the flight and then the fade.
 */
using UnityEngine;

public class TailRange : Mgr
{
    Vector3 m_v3StartPos;

    private Vector3 m_v3DestPos;
    private float m_fVX;
    private float m_fVY;
    private float m_fVZ;
    private float m_fDelayTime;
    private bool m_bStart;
    private bool m_bStartSub;
    [SerializeField]
    private TrailRenderer m_pTrail;

    private float RANGE_GRAVITY = 13;
	
    void Update ()
    {
        float time = Time.deltaTime;

        if (m_bStart)
        {
            m_fDelayTime += time;

            float xpos = m_v3StartPos.x + (m_fVX * m_fDelayTime);
            float ypos = m_v3StartPos.y + (m_fVY * m_fDelayTime) - 2.5f * RANGE_GRAVITY * m_fDelayTime * m_fDelayTime;
            float zpos = m_v3StartPos.z + (m_fVZ * m_fDelayTime);

            transform.position = new Vector3(xpos, ypos, zpos);

            // Landing switches to the fade phase, reusing m_fDelayTime as a countdown of the
            // trail's lifetime so the trail finishes before the object is hidden.
            if (transform.position.y < 0.1f)
            {
                m_bStart = false;
                m_bStartSub = true;
                m_fDelayTime = m_pTrail.time;
            }
        }
        else if (m_bStartSub)
        {
            m_fDelayTime -= time;
            if (m_fDelayTime <= 0)
            {
                EndEff();
            }
        }
    }

    public void Start_Eff(Vector3 v3Start, Vector3 v3Dest)
    {
        m_bStart = true;
        m_bStartSub = false;

        m_fDelayTime = 0.0f;

        m_v3StartPos = v3Start;
        m_v3DestPos = v3Dest;

        transform.position = m_v3StartPos;

        m_fVX = (m_v3DestPos.x - m_v3StartPos.x) / 1f;
        // Tuned for a one-second flight: horizontal speed covers the distance in 1 time unit, and
        // with both ends at height 0, vy is 32.5 so y = 32.5t - 32.5t² returns to 0 at t = 1.
        m_fVY = (m_v3DestPos.y - m_v3StartPos.y + 5 * RANGE_GRAVITY) / 2f;
        m_fVZ = (m_v3DestPos.z - m_v3StartPos.z) / 1f;

        // Clears old trail points so no streak is drawn from the previous position.
        m_pTrail.Clear();

        gameObject.SetActive(true);
    }

    public void EndEff()
    {
        gameObject.SetActive(false);
    }
}
