/*
 * Shows a troop count label that follows a world transform and can switch to a gauge. Set_Data
 * writes the count, hides the level background when the third value is true, and hides the gauge.
 * Update destroys the label once its target is gone and otherwise keeps it at the target plus the
 * gap.
 */
using UnityEngine;
using UnityEngine.UI;

public class CorpsCnt : Mgr
{
    [System.Serializable]
    struct SUI
    {
        public Image imgLVBG;
        public Image imgGage;
        public Text txtCnt;
    }

    [SerializeField]
    SUI m_sUI;
    Transform m_tfTarget;
    [SerializeField]
    Vector3 m_v3Gap;
    [SerializeField]
    Transform m_tfGageBar;
    [SerializeField]
    Sprite[] m_aspLVBG;


    /// <summary>
    /// Each unit fills a fifth of the gauge, so 5 fills it completely and 3 gives 0.6.
    /// </summary>
    const float MAX_LENGTH_DIVIDE = 0.2f;

    public void Set_Data(Transform tfTarget, object[] aobjValue)
    {
        int cnt = (int)aobjValue[0];
        m_sUI.txtCnt.text = cnt.ToString();

        // aobjValue[2] must be a bool, and the second slot is not read.
        bool isLessZero = (bool)aobjValue[2];
        if (isLessZero)
        {
            m_sUI.imgLVBG.gameObject.SetActive(false);
        }
        else
        {
            
        }
        
        m_tfTarget = tfTarget;

        m_tfGageBar.gameObject.SetActive(false);
    }

    private void Update()
    {
  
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

    /// <summary>
    /// Swaps the count view for the gauge, which is filled from the count text parsed back to an
    /// int.
    /// </summary>
    public void Set_Gage()
    {
        m_tfGageBar.gameObject.SetActive(true);
        m_sUI.imgLVBG.enabled = false;
        Set_Gage(int.Parse(m_sUI.txtCnt.text));
    }

    public void Set_Gage(int nUseCnt)
    {
        m_sUI.imgGage.fillAmount = nUseCnt * MAX_LENGTH_DIVIDE;
    }

}
