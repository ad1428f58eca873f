/*
 * Points an edge-of-screen arrow with a tile distance at the user's map position whenever that
 * position is off screen, and hides it otherwise. Start caches the canvas half-diagonal and runs a
 * first pass, and Update reruns Set_Dis only after the main camera moves. Set_Dis takes the point
 * where a ray from the screen centre hits and derives distance and bearing from the user position.
 * Get_ScreenPoint turns that bearing into an anchored position kept inside the canvas.
 */
using System;
using System.Text;
using SimpleJSON;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WorldMap_ViewDis : Mgr
{
    [Serializable]
    struct sDisUI
    {
        public GameObject objActive;
        public Image imgArrow;
        public Text txtDis;
        [HideInInspector] public Vector3 v3Pos;
    }

    [SerializeField] private sDisUI m_sDisUI;

    private float m_fCanvasDis;
    private RectTransform m_rtfMain;

    private void Start()
    {          
        m_rtfMain = gameObject.GetComponent<RectTransform>();

        // Radius used to place the arrow before clamping; e.g. a 1280x720 rect gives half sides
        // (640, 360) and about 734.3.
        m_fCanvasDis = Vector2.Distance(Vector2.zero, new Vector2(m_rtfMain.rect.width * 0.5f, m_rtfMain.rect.height * 0.5f));
        Set_Dis();
    }

    private void Update()
    {
        if(!m_sDisUI.v3Pos.Equals(Camera.main.transform.position))
        {
            Set_Dis();
        }
    }

    private void Set_Dis()
    {
        m_sDisUI.objActive.SetActive(!(m_pUser.m_shServerNo == m_pMgr.m_nServerNo));

        m_sDisUI.v3Pos = Camera.main.transform.position;

        // Tile indices become world space one tile past the index, at height 10; e.g. position (4,
        // 9) gives (50, 10, 100).
        Vector3 v3OrgPos = new Vector3((m_pUser.m_nPosX + 1) * 10.0f, 10.0f, (m_pUser.m_nPosY + 1)  * 10.0f);
        Vector3 v3Scr = Camera.main.WorldToScreenPoint(v3OrgPos);

        if (v3Scr.x < 0 || v3Scr.x > Screen.width || v3Scr.y < 0 || v3Scr.y > Screen.height)
        {
            Vector3 center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);

            RaycastHit sHit;
            // With no hit within the far clip plane, text and arrow keep their last values, yet
            // the arrow is still shown below.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(center), out sHit, Camera.main.farClipPlane))
            {
                int nDis = (int)(Vector3.Distance(v3OrgPos, sHit.point) / m_pMgr.m_nTileW);
                m_sDisUI.txtDis.text = new StringBuilder(string.Empty).Append(nDis).ToString();
                sHit.point -= v3OrgPos;
                Quaternion v3Angle = Quaternion.LookRotation(sHit.point.normalized);
                // The look yaw from the user position toward the hit is negated, offset by camera
                // yaw and shifted half a turn to become the UI z-rotation.
                float fAng = v3Angle.eulerAngles.y * -1.0f -
                             Camera.main.transform.rotation.eulerAngles.y - 180.0f;

                // Strips whole turns, then lifts negatives into [0, 360); e.g. -450 gives nLoop
                // -360, then -90, then 270.
                int nLoop = ((int)(fAng / 360)) * 360;
                fAng -= nLoop;
                if(fAng < 0.0f)
                {
                    fAng += 360.0f;
                }

                float fReverse = 0;

                // Inside (90, 270) the text is turned half a turn so it stays readable while the
                // arrow rotates; exactly 270 keeps rotation 0.
                if(fAng > 90.0f && fAng < 270.0f)
                {
                    fReverse = -180;
                }

                m_sDisUI.txtDis.rectTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, fReverse);
                m_sDisUI.imgArrow.rectTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, fAng);
                m_sDisUI.imgArrow.rectTransform.anchoredPosition = Get_ScreenPoint((fAng * (Mathf.PI / 180)));
            }

            if(m_sDisUI.objActive.activeSelf == false)
            {
                m_sDisUI.objActive.SetActive(true);
            }
        }
        else
        {
            if(m_sDisUI.objActive.activeSelf)
            {
                m_sDisUI.objActive.SetActive(false);
            }
        }
    }

    private Vector2 Get_ScreenPoint(float fAngle)
    {
        // The negated radius puts the point opposite the angle, around this rect's anchored
        // position; angle 0 lands on the left.
        float fX = Mathf.Cos(fAngle) * -m_fCanvasDis + m_rtfMain.anchoredPosition.x;
        float fY = Mathf.Sin(fAngle) * -m_fCanvasDis + m_rtfMain.anchoredPosition.y;

        //화살표 너비, 높이
        float fArrowW = m_sDisUI.imgArrow.rectTransform.rect.width * 0.5f;
        float fArrowH = m_sDisUI.imgArrow.rectTransform.rect.height * 0.5f;

        //좌측면
        float fLX = m_rtfMain.rect.x + fArrowW;
        //우측면
        float fRX = m_rtfMain.rect.x + m_rtfMain.rect.width - fArrowW;
        //바닥면
        float fBY = m_rtfMain.rect.y + fArrowH;
        //윗면
        float fUY = m_rtfMain.rect.y + m_rtfMain.rect.height - fArrowH;

        // Edges are inset by half the arrow size so it stays visible; e.g. rect x -640, width 1280
        // and arrow width 40 give -620 and 620. An overshooting X is clamped and Y redone along
        // the bearing with tan, then Y is handled the same way with X taken from the complementary
        // angle.
        if(fX < fLX || fX > fRX)
        {
            if(fX < fLX)
            {
                fX = fLX;
            }
            else if(fX > fRX)
            {
                fX = fRX;
            }
            fY = Mathf.Tan(fAngle) * fX;
        }

        if (fY < fBY || fY > fUY)
        {
            if (fY < fBY)
            {
                fY = fBY;
            }
            else if (fY > fUY)
            {
                fY = fUY;
            }
            fX = Mathf.Tan((90.0f * (Mathf.PI / 180)) - fAngle) * fY;
        }

        return new Vector2(fX, fY);
    }
}
