/*
 * Level label floating at a fixed offset over a monster, destroying itself when the monster goes
 * away. Set_Data expects an int level in slot 0, but each frame Update overwrites it with the
 * level of the first WorldObj_Mon found on the target or its parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterLV : MonoBehaviour
{
    private Transform m_tfTarget;
    [SerializeField]
    private Vector3 m_v3Gap;
    [SerializeField]
    private Text m_txtLV;
    private WorldObj_Mon[] m_tempMon;

    public void Set_Data(Transform tfTarget, object[] aobjValue)
    {
        //. 0 LV
        m_txtLV.text = ((int)aobjValue[0]).ToString();
        m_tfTarget = tfTarget;
    }

    void Update()
    {
        if (m_tfTarget == null)
        {
            Destroy(gameObject, 0);
            return;
        }

        m_tempMon = m_tfTarget.GetComponentsInParent<WorldObj_Mon>();
        if (m_tempMon != null && m_tempMon.Length > 0)
        {
            m_txtLV.text = m_tempMon[0].m_pData.nLV.ToString();
        }

        transform.position = m_tfTarget.position + m_v3Gap;
    }
}
