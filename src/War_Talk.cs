/*
 * Speech box pinned to a world point: it re-projects the point to screen space every frame and
 * hides itself when its timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class War_Talk : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_rtfBox;

    [SerializeField]
    private Text m_txtTalk;

    private Vector3 m_v3WoldPos;
    private float m_fTime;

    public void Start_TalkBox(Vector3 v3Pos, string strTalk, float fTime, float fScale)
    {
        m_txtTalk.text = strTalk;
        m_fTime = fTime;
        m_v3WoldPos = v3Pos;

        // A scale of 0 means the default 0.7.
        if(fScale == 0)
            fScale = 0.7f;

        m_rtfBox.localScale = new Vector3(fScale, fScale, 1.0f);

        SetPosition();
        gameObject.SetActive(true);
    }

    public void SetPosition()
    {
        m_rtfBox.position = Camera.main.WorldToScreenPoint(m_v3WoldPos);
    }

    void Update()
    {
        SetPosition();

        // Counts down in frame time; an fTime of 0 or less hides the box on the first Update.
        m_fTime -= Time.deltaTime;

        if (m_fTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
