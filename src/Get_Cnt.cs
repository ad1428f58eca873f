/*
 * Floating count text that rises 20 units from a start point at 10 units per second and hides when
 * it arrives. Both Start_Eff overloads set the position, target and colour and then activate the
 * object. The numeric overload adds a plus sign to zero and to positive values.
 */
using UnityEngine;
using UnityEngine.UI;

public class Get_Cnt : Mgr
{
    Vector3 m_v3End;


    [SerializeField]
    Text m_txtCnt;


    public void Start_Eff (Vector3 v3Start, long lCnt, Color color)
    {
        transform.position  = v3Start;
        m_v3End             = v3Start + new Vector3(0, 20, 0);
    
        if(lCnt < 0) m_txtCnt.text = new System.Text.StringBuilder(string.Empty).Append(lCnt).ToString();
        else m_txtCnt.text = new System.Text.StringBuilder(string.Empty).AppendFormat("+{0}", lCnt).ToString();
        m_txtCnt.color      = color;

        gameObject.SetActive(true);
    }

    public void Start_Eff(Vector3 v3Start, string strValue, Color color)
    {
        transform.position = v3Start;
        m_v3End = v3Start + new Vector3(0, 20, 0);

        m_txtCnt.text = strValue;
        m_txtCnt.color = color;

        gameObject.SetActive(true);
    }

    void Update()
    {
        float fSpeed    = Time.deltaTime * 10;

        // Heights are compared after truncation to ints, so 119.6 against 120 keeps moving while
        // 120.2 stops.
        if((int)transform.position.y >= (int)m_v3End.y)
        {
            gameObject.SetActive(false);
            return;
        }
        transform.position  = Vector3.MoveTowards(transform.position, m_v3End, fSpeed);
    }
}
