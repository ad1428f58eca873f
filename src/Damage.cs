/*
 * Floating number that appears over a world point, drifts upward and hides after three seconds.
 * Start_Damage measures the parent canvas, formats and colours the number, sizes the text by its
 * magnitude and places it. Update raises the world point by 2.5 units per second and projects it
 * again each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Damage : Mgr
{
    [SerializeField]
    Text m_txtNum;

    float m_CanvasW;
    float m_nCanvasH;
    Vector3 m_v3Pos;
    float m_fPlayTime;

    private void Update()
    {
        float fDT = Time.deltaTime;
        m_v3Pos.y += 2.5f * fDT;
        SetPosition(m_v3Pos);

        m_fPlayTime -= fDT;
        if(m_fPlayTime <= 0)
        {
            End();
        }
    }

    /// <summary>
    /// 데미지 UI 위치
    /// </summary>
    /// <param name="nNum">숫자</param>
    /// <param name="v3WorldPos">시작 위치</param>
    /// <param name="color">숫자 색</param>
    public void Start_Damage(int nNum, Vector3 v3WorldPos, Color color)
    {
        RectTransform rectT = transform.parent.GetComponent<RectTransform>();
        m_CanvasW = rectT.rect.width;
        m_nCanvasH = rectT.rect.height;

        m_txtNum.text = m_pUtil.CommaValue(nNum);

        // Positive numbers get a leading plus sign.
        if (nNum > 0) m_txtNum.text = new System.Text.StringBuilder().AppendFormat("+{0}", m_txtNum.text).ToString();

        m_txtNum.color = color;
        m_v3Pos = v3WorldPos;
        float fSize = 0.5f;
        // Bigger damage (negative nNum) grows the text: -10000 adds 0.35 to the 0.5 base, capped
        // at +1. A positive number adds nothing.
        float fAdd = 0.000035f * -nNum;
        if (fAdd > 1.0f) fAdd = 1.0f;
        else if (fAdd < 0.0f) fAdd = 0.0f;

        fSize += fAdd;

        transform.localScale = new Vector3(fSize, fSize, fSize);
        SetPosition(v3WorldPos);

        // Lifetime in seconds, counted down by Update. End only deactivates the object, so it can
        // be started again.
        m_fPlayTime = 3;
    }

    public void SetPosition(Vector3 v3WorldPos)
    {
        // Without a main camera, the position is left unchanged.
        if (Camera.main == null) return;
        // Viewport coordinates run from 0 to 1 starting at the bottom-left. Scaling by canvas size
        // and subtracting half of it centres them on the parent's origin, so viewport (0.5,0.5)
        // lands at (0,0).
        Vector2 vPos = (Vector2)Camera.main.WorldToViewportPoint(v3WorldPos);

        transform.localPosition = new Vector3(vPos.x * m_CanvasW, vPos.y * m_nCanvasH, 0)
            - new Vector3(m_CanvasW * 0.5f, m_nCanvasH * 0.5f, 0);
    }

    public void End()
    {
        gameObject.SetActive(false);
    }
}
