/*
 * Draws a castle's level and name labels that follow a world transform. Set_Data fills the texts
 * and tints both backgrounds with a palette colour. Each frame, Update decides visibility from the
 * selection flag and the current screen, destroys the label once its target is gone, and moves it
 * to the target plus a gap. Menu_Hide_NoMove sets the selection flag and registers this label with
 * the world canvas. After that, Update keeps the label hidden only while the base screen stays
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class CastleName : Mgr
{
    [System.Serializable]
    struct SUI
    {
        public Image imgLVBG;
        public Image imgNameBG;

        public Text txtLV;
        public Text txtName;
    }
    [SerializeField]
    SUI m_sUI;
    Transform m_tfTarget;
    [SerializeField]
    Vector3 m_v3Gap;
    [SerializeField]
    Sprite[] m_aspLVBG;

    [SerializeField]
    Transform m_tfLv, m_tfName;

    public bool m_isSelected; // 본진 주둔 : 주둔하고 있는 성이 터치되면 잠시 LV NAME 가림
    // (UI 겹침 방지)
    public float m_fLeftGapX = 63;
    /// <summary>
    /// aobjValue holds the level as an int, the name as a string and a palette index as an int, in
    /// that order; the casts fail on any other types.
    /// </summary>
    public void Set_Data(Transform tfTarget, object[] aobjValue)
    {
        m_sUI.txtLV.text = ((int)aobjValue[0]).ToString();
        m_sUI.txtName.text = (string)aobjValue[1];

        int nColor = (int)aobjValue[2];
        // The second background sprite is always used.
        m_sUI.imgLVBG.sprite = m_aspLVBG[1];
        m_sUI.imgLVBG.color = m_pRes.m_acolBG[nColor];
        m_sUI.imgNameBG.color = m_pRes.m_acolBG[nColor];
        m_tfTarget = tfTarget;
    }

    void Update()
    {
        // A selected label stays hidden while the base screen is open. On the first frame another
        // screen is open, it reappears and the selection is dropped.
        if (m_isSelected)
        {
            if (m_pInter.m_eState == EInterState.Inter_BaseInter)
            {
                m_sUI.imgLVBG.gameObject.SetActive(false);
                m_sUI.imgNameBG.gameObject.SetActive(false);
            }
            else // 다른 팝업 창이 열렸을 때 LV, NAME 다시 표시
            {
                m_sUI.imgLVBG.gameObject.SetActive(true);
                m_sUI.imgNameBG.gameObject.SetActive(true);
                m_isSelected = false;
            }
        }
        else if (m_pInter.m_eState == EInterState.Inter_World_Build_Info_Guild || m_pInter.m_eState == EInterState.Inter_Atk_Castle_Info
            || m_pInter.m_eState == EInterState.Inter_Rebel_Info)
        {
            // Unselected labels hide while any of these three info screens is open and show at all
            // other times.
            m_sUI.imgLVBG.gameObject.SetActive(false);
            m_sUI.imgNameBG.gameObject.SetActive(false);
        }
        else
        {
            m_sUI.imgLVBG.gameObject.SetActive(true);
            m_sUI.imgNameBG.gameObject.SetActive(true);
        }

        // Destroy takes effect at the end of the frame, so returning here skips the position
        // update for the missing target.
        if (m_tfTarget == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = m_tfTarget.position + m_v3Gap;

    }

    public void Set_Gap(Vector3 v3Gap)
    {
        m_v3Gap = v3Gap;
    }

    public void Set_BigLv()
    {
        m_sUI.imgLVBG.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    public void Menu_Fixed()
    {
        // Moves the level label left by m_fLeftGapX and keeps y and z, so each call shifts it
        // further.
        m_tfLv.GetComponent<RectTransform>().localPosition = new Vector3
            (m_tfLv.GetComponent<RectTransform>().localPosition.x - m_fLeftGapX, m_tfLv.GetComponent<RectTransform>().localPosition.y, m_tfLv.GetComponent<RectTransform>().localPosition.z);
        m_tfName.transform.localScale = Vector3.one;
    }

    public void Menu_Hide_NoMove(bool isSelected)
    {
        m_isSelected = isSelected;
        if (m_isSelected)
        {
            m_sUI.imgLVBG.gameObject.SetActive(false);
            m_sUI.imgNameBG.gameObject.SetActive(false);
            // Registers this label with the world canvas as the selected one. Unselecting does not
            // clear that reference here.
            m_pMgr.m_pFieldMgr.GetWorldCanvas().m_pSelected_CastleName = this;
        }
        else
        {
            m_sUI.imgLVBG.gameObject.SetActive(true);
            m_sUI.imgNameBG.gameObject.SetActive(true);
        }
    }
}
