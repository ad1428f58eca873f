/*
 * Moves a squad of four army sprites along a list of path points and then on to an end position,
 * switching each sprite's walking animation to match its heading. Set_Data spawns and places the
 * squad. Update moves each member on its own and destroys it when it arrives. Once no children
 * remain, Update reports back through Set_Army and destroys this object.
 */
using System.Text;
using UnityEngine;

public class MakeArmyMove : Mgr
{
    private Vector3[] m_av3Point;
    private Vector3 m_v3EndPos;

    private GameObject[] m_aobjArmy;
    private int[] m_anPointIdx;
    private Vector3[] m_av3Gap;

    private EArmyType m_eArmy;

    private float m_fSpeed = 0;

    /// <summary>
    /// aV3Point needs at least two points, because members start at the first point and face the
    /// second. The member offsets form a 2x2 block; in x and z they are (-5, -0.09), (-2, -0.09),
    /// (-5, -3.09) and (-2, -3.09).
    /// </summary>
    public void Set_Data(EArmyType eArmy, int nLV, int nCnt, Vector3[] aV3Point, Vector3 v3EndPos)
    {
        m_eArmy = eArmy;
        m_av3Point = aV3Point;
        m_v3EndPos = new Vector3(v3EndPos.x, 5.5f, v3EndPos.z); //요새가 땅과 너무 멀어 보정

        int nImgIdx = m_pTool.m_apArmy[(int)eArmy][nLV].byImgIdx;
        
        const int nMaxArmy = 4;

        // Cavalry move at 10 units per second, and every other army type at 7.
        m_fSpeed = (eArmy == EArmyType.CAVALRY ? 10 : 7);

        m_anPointIdx = new int[nMaxArmy];
        m_av3Gap = new Vector3[nMaxArmy];
        m_aobjArmy = new GameObject[nMaxArmy];

        float fGapX = 3;
        float fGapY = 3;
        float fStartGapX = -5;
        float fStartGapY = -0.09f;

        string strRes = new StringBuilder().AppendFormat("2D/char/Army_{0}", nImgIdx).ToString();

        for (int i = 0; i < nMaxArmy; ++i)
        {
            m_aobjArmy[i] = m_pUtil.LoadPrefab(strRes, true);
            m_aobjArmy[i].transform.SetParent(transform);

            m_av3Gap[i] = new Vector3(fStartGapX, 0, fStartGapY);

            m_aobjArmy[i].transform.position = m_av3Point[0] + m_av3Gap[i];

            m_aobjArmy[i].transform.localScale = new Vector3(15, 15, 15);

            m_aobjArmy[i].transform.LookAt(m_av3Point[1]);
            Set_Angle(m_aobjArmy[i]);

            fStartGapX += fGapX;
            if ((i + 1) % 2 == 0)
            {
                fStartGapX = -5;
                fStartGapY -= fGapY;
            }
        }
    }

    private void Set_Angle(GameObject objArmy)
    {
        // 0 ~ 360
        float fAngleY = objArmy.transform.localEulerAngles.y;

        if (fAngleY < 0)
            fAngleY = 360 - fAngleY;

        int nDir = 0;//상, 우, 하,좌 0~3
        // Heading buckets: above 45 up to 135 gives 1, above 135 up to 225 gives 2, above 225 up
        // to 315 gives 3, and anything else, such as 10 or 330, gives 0.
        if (fAngleY > 45 && fAngleY <= 135)
        {
            nDir = 1;
        }
        else if (fAngleY > 135 && fAngleY <= 225)
        {
            nDir = 2;
        }
        else if (fAngleY > 225 && fAngleY <= 315)
        {
            nDir = 3;
        }

        string strAnim = new StringBuilder().AppendFormat("Move_{0}", nDir).ToString();

        Animator CurAnim = objArmy.GetComponent<Animator>();
        // The playback time is saved and restored around the trigger so that the new direction
        // continues the walk cycle from the same point.
        double CurTime = CurAnim.GetTime();

        CurAnim.SetTrigger(strAnim);

        CurAnim.SetTime(CurTime);
    }

    private void Update()
    {
        if (m_anPointIdx == null)
        {
            return;
        }

        float fTime = Time.deltaTime;
        int nMax = m_av3Point.Length;

        for (int i = m_anPointIdx.Length - 1; i > -1; --i)
        {
            //목적지 까지 이동했으면
            if(m_anPointIdx[i] >= nMax + 1)
            {
                continue;
            }

            // An index equal to nMax means the leg to the end position. Each member's fixed offset
            // is added so the block keeps its shape along the path.
            Vector3 tarPos = (m_anPointIdx[i] == nMax ? m_v3EndPos : m_av3Point[m_anPointIdx[i]]) + m_av3Gap[i];

            Vector3 sourcePos = m_aobjArmy[i].transform.position;

            m_aobjArmy[i].transform.position = Vector3.MoveTowards(m_aobjArmy[i].transform.position, tarPos, m_fSpeed * fTime);

            float fDist = Vector3.Distance(sourcePos, m_aobjArmy[i].transform.position);

            if (Vector3.Distance(m_aobjArmy[i].transform.position, tarPos) < 0.01f)
            {
                ++m_anPointIdx[i];

                //꼭지점 넘어가면
                if (m_anPointIdx[i] >= nMax + 1)
                {
                    Destroy(m_aobjArmy[i]);
                }
                else
                {
                    // Distance left over after reaching the point this frame is spent on the next
                    // leg, so speed stays even at corners. For example, speed 7 and a 0.1 s frame
                    // give a 0.7 step; if only 0.3 was needed, the remaining 0.4 is moved toward
                    // the next target.
                    float fOverDist = (m_fSpeed * fTime) - fDist;

                    tarPos = (m_anPointIdx[i] == nMax ? m_v3EndPos : m_av3Point[m_anPointIdx[i]]) + m_av3Gap[i];
                    m_aobjArmy[i].transform.position = Vector3.MoveTowards(m_aobjArmy[i].transform.position, tarPos, fOverDist);

                    m_aobjArmy[i].transform.LookAt(tarPos);

                    Set_Angle(m_aobjArmy[i]);
                }
            }
        }

        // Destroy takes effect at the end of the frame, so this check sees the child count drop on
        // the frame after the last member arrives.
        if (transform.childCount < 1)
        {
            m_pPlay.Set_Army(m_eArmy);
            Destroy(gameObject);
        }
    }
}
