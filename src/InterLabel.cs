/*
 * Each time the object is enabled, fills the attached Text with interface message number nNo.
 */
using UnityEngine;
using UnityEngine.UI;

//=================================================
public class InterLabel :  Mgr
//=================================================
{
    [SerializeField]
    private int nNo;
    void OnEnable()
    {
        GetComponent<Text>().text = m_pStr.Get_InterMsg(nNo);
    }
}
