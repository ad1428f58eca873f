/*
 * Floating name plate that follows a world building, tinting its background from a colour table
 * and showing an event HP gauge. Set_Data fills it once; Update then keeps it above the target,
 * hides the name while certain info interactions are open, destroys itself when the target is gone
 * and calls Set_HpGage, which ticks HP down locally while the HWANG_REBEL event runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;

public class Guild_Build_Name : Mgr
{
    [System.Serializable]
    private struct SName
    {
        public Transform tfName;
        public Image imgBg;
        public Text txtLV;
    }

    [System.Serializable]
    private struct SHp
    {
        public GameObject objActive;
        public Image imgGage;
        public Text txtValue;
    }
    [SerializeField]
    private SName m_sName;

    [SerializeField]
    private SHp m_sHP;

    private Transform m_tfTarget;
    private Vector3 m_v3Gap;

    private const int MAX_HP = 12000;
    private const int SEC_HPLOSS_TIME = 1;
    private const int DEAL_HP_PER_SEC = 24;

    private int nEventHP = -1;
    private EMapObjState eState = EMapObjState.IDLE;
    private float fHpTimer = 0f;

    public bool m_isSelected;
    /// <summary>
    /// Expects four slots: a string, an int colour index into m_pRes.m_acolBG, and nullable HP and
    /// state. A null state keeps eState from the previous call, while a null HP resets it to -1,
    /// hiding the gauge. Example: HP 6000 fills half the bar and shows 50%; the cast truncates, so
    /// 11999 shows 99%.
    /// </summary>
    public void Set_Data(Transform tfTarget, System.Object[] aobjValue)
    {
        //. 0. 텍스트, 1. 이미지 인덱스, 2. 이벤트 HP, 3. 상태
        m_sName.txtLV.text = (string)aobjValue[0];
        int nIdx = (int)aobjValue[1];

        nEventHP = -1;

        if (aobjValue[2] != null)
            nEventHP = (int)aobjValue[2];

        if (aobjValue[3] != null)
            eState = (EMapObjState)aobjValue[3];

        m_sName.imgBg.color = m_pRes.m_acolBG[nIdx];

        m_tfTarget = tfTarget;
        m_v3Gap = new Vector3(0f, 5f, 0f);

        if (nEventHP > 0)
        {
            //. 정수 국경 HP 표시 비율
            float hpRate = nEventHP / (float)MAX_HP;
            m_sHP.imgGage.fillAmount = hpRate;

            m_sHP.txtValue.text = new StringBuilder().AppendFormat("{0}%", (int)(hpRate*100)).ToString();
            m_sHP.objActive.SetActive(true);
        }
        else
            m_sHP.objActive.SetActive(false);
    }
    /// <summary>
    /// While selected, the name stays hidden only during Inter_BaseInter; the first frame in any
    /// other state shows it and ends the selection. Unselected, it is hidden during the three info
    /// states.
    /// </summary>
    void Update()
    {
        if (m_isSelected)
        {
            if (m_pInter.m_eState == EInterState.Inter_BaseInter)
                m_sName.tfName.gameObject.SetActive(false);
            else
            {
                m_sName.tfName.gameObject.SetActive(true);
                m_isSelected = false;
            }
        }
        else
        {
            if (m_pInter.m_eState == EInterState.Inter_World_Build_Info_Guild 
                || m_pInter.m_eState == EInterState.Inter_Atk_Castle_Info 
                || m_pInter.m_eState == EInterState.Inter_Rebel_Info)
                m_sName.tfName.gameObject.SetActive(false);
            else
                m_sName.tfName.gameObject.SetActive(true);
        }

        // Destroys the plate once its target is gone; otherwise it follows the target 5 units up.
        if (m_tfTarget == null)
        {
            Destroy(gameObject, 0);
            return;
        }
        else
        {
            transform.position = m_tfTarget.position + m_v3Gap;
        }

        Set_HpGage();
    }

    /// <summary>
    /// Registers this plate as the selected one on the world canvas so Update keeps its name hidden
    /// until interaction leaves Inter_BaseInter.
    /// </summary>
    public void Menu_Hide_NoMove(bool isSelected)
    {
        m_isSelected = isSelected;

        m_sName.tfName.gameObject.SetActive(!m_isSelected);

        m_pMgr.m_pFieldMgr.GetWorldCanvas().m_pSelected_Guild_Build_Name = this;
    }
    /// <summary>
    /// Outside HWANG_REBEL the gauge is only hidden. In GAGE state HP falls 24 for each full second
    /// of frame time, the leftover fraction carried to the next tick; a full 12000 empties in 500
    /// seconds. At 0 or below the gauge hides and stays hidden while the value keeps falling.
    /// Outside GAGE the gauge stays as Set_Data drew it.
    /// </summary>
    public void Set_HpGage()
    {
        if(m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState != EAllianceEventState.HWANG_REBEL)
        {
            if(m_sHP.objActive.activeSelf == true)
                m_sHP.objActive.SetActive(false);

            return;
        }

        if (eState == EMapObjState.GAGE)
        {
            fHpTimer += Time.deltaTime;

            if (fHpTimer >= SEC_HPLOSS_TIME)
            {
                //. DEAL_HP_PER_SEC 만큼 HP 감소
                nEventHP -= DEAL_HP_PER_SEC;
                fHpTimer -= SEC_HPLOSS_TIME;

                if (nEventHP <= 0)
                {
                    if (m_sHP.objActive.activeSelf == true)
                        m_sHP.objActive.SetActive(false);

                    return;
                }
                else
                {
                    if (m_sHP.objActive.activeSelf == false)
                        m_sHP.objActive.SetActive(true);
                }

                //. 정수 국경 HP 표시 비율
                float hpRatio = nEventHP / (float)MAX_HP;
                m_sHP.imgGage.fillAmount = hpRatio;

                m_sHP.txtValue.text = new StringBuilder().AppendFormat("{0}%", (int)(hpRatio * 100)).ToString();
            }
        }
    }
}
