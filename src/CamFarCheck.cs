/*
 * Runs in the editor as well as in play, showing m_objHide only while the main camera's height
 * (its orthographic size, or its y position otherwise) is below Camera_Move's hide height for 0.8.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


[ExecuteInEditMode]
//===========================================
public class CamFarCheck : MonoBehaviour
//===========================================
{
    [SerializeField]
    private GameObject m_objHide;
    private Camera_Move m_pCamMove;

    void Update()
    {
        if (m_pCamMove == null)
            m_pCamMove = Camera.main.GetComponent<Camera_Move>();

        if (m_objHide == null)
            return;

        float fH = 0;
        if (Camera.main.orthographic)
            fH = Camera.main.orthographicSize;
        else
            fH = Camera.main.transform.position.y;        

        m_objHide.SetActive(m_pCamMove.Get_HideH(0.8f) > fH); 
    }
}
