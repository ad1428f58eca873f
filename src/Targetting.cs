/*
 * Homing projectile effect: each frame it recomputes its arc from the start point to the target's
 * current position, so a moving target is followed. Effect time runs at twice frame time, and
 * after landing it waits out its trail before deactivating.
 */
using UnityEngine;

public class Targetting : MonoBehaviour
{
    Transform m_tfTarget;
    Vector3 m_v3StartPos;

    private float m_fVX;
    private float m_fVY;
    private float m_fVZ;
    private float m_fDelayTime;
    private bool m_bStart;
    private bool m_bStartSub;

    [SerializeField]
    private TrailRenderer m_cTrail;
    private float RANGE_GRAVITY = 13;

    void Update()
    {
        float time = Time.deltaTime * 2;

        if (m_bStart)
        {
            m_fDelayTime += time;

            // With both ends at height 0, vy is 39 and y = 39t - 39t² lands at t = 1, half a real
            // second at double speed. The target must stay valid during flight because its
            // position is read every frame.
            m_fVX = (m_tfTarget.position.x - m_v3StartPos.x);
            m_fVY = (m_tfTarget.position.y - m_v3StartPos.y + 3 * RANGE_GRAVITY);
            m_fVZ = (m_tfTarget.position.z - m_v3StartPos.z);


            float xpos = m_v3StartPos.x + (m_fVX * m_fDelayTime);
            float ypos = m_v3StartPos.y + (m_fVY * m_fDelayTime) - 3f * RANGE_GRAVITY * m_fDelayTime * m_fDelayTime;
            float zpos = m_v3StartPos.z + (m_fVZ * m_fDelayTime);

            transform.position = new Vector3(xpos, ypos, zpos);

            if (transform.position.y < 0.2f)
            {
                m_bStart = false;
                m_bStartSub = true;
                // Doubled to match the doubled clock, so the fade lasts the trail's own time in
                // real seconds.
                m_fDelayTime = m_cTrail.time * 2;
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

    public void Start_Eff(Vector3 v3Start, Transform tfTarget)
    {
        m_bStart = true;
        m_bStartSub = false;

        m_fDelayTime = 0.0f;

        m_v3StartPos = v3Start;

        m_tfTarget = tfTarget;

        transform.position = m_v3StartPos;

        m_cTrail.Clear();
        gameObject.SetActive(true);
    }

    public void EndEff()
    {
        gameObject.SetActive(false);
    }
}
