/*
 * Resource icon that flies from a start point toward an end point at 1500 units per smoothed
 * second, then hides and runs the optional callback. Start_Eff picks the sprite for the resource
 * and scales it to a width of 20.
 */
using UnityEngine;
using UnityEngine.UI;

public class Get_Res : Mgr
{
    [SerializeField]
    Image m_imgRes;

    NoParamDelegate m_pCB;

    Vector3 m_v3End;
    float m_fFixStep;
    bool[] m_bNear;

    public void Start_Eff(EResItem eItem, Vector3 v3Start, Vector3 v3End, NoParamDelegate pCB = null)
    {
        transform.position = v3Start;
        m_v3End = v3End;
        m_pCB = pCB;

        m_fFixStep = 1500;
        m_bNear = new bool[2] { false, false };


        m_imgRes.sprite = m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos(eItem));
        m_imgRes.SetNativeSize();
        // A sprite 40 wide gets a scale of 0.5.
        float fScale = 20 / m_imgRes.rectTransform.sizeDelta.x;
        m_imgRes.rectTransform.localScale = new Vector3(fScale, fScale, 1);
        gameObject.SetActive(true);
    }

    void Update()
    {
        float fSpeed = Time.smoothDeltaTime;

        // Arrival is judged only by reaching the end's height in whole units. An end at or below
        // the start's height therefore ends the flight on the first frame.
        if ((int)transform.position.y >= (int)m_v3End.y)
        {
            gameObject.SetActive(false);

            if (m_pCB != null)
                m_pCB();
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, m_v3End, fSpeed * m_fFixStep);

    }
}
