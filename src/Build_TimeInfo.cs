/*
 * Shows a progress panel over a building tile while a job runs, with an icon, a caption and a fill
 * bar that shows remaining time. Start_Eff binds the tile and runs Set_UI once, building the icon
 * and caption from the building's state and role. Update then recomputes progress from the job's
 * start and end times every frame. It also keeps the panel following the tile on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Build_TimeInfo : Mgr
{
    [System.Serializable]
    struct SUI
    {
        public Image    imgIcon;
        public Image    imgGage;
        public Text     txtTime;
        public Text     txtInfo;
    }

    [SerializeField]
    SUI     m_sUI;
    TileInfo m_pTile;
    Vector3 m_v3End;
    Build_Info m_pBuild {  get { return m_pTile.m_pBuild; } }

    public void Start_Eff(TileInfo pInfo)
    {
        m_pTile        = pInfo;

        Set_UI();
        gameObject.SetActive(true);
    }

    void Set_UI()
    {
        // The caption is built from a data name, a bracketed number and a localized message looked
        // up by id.
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
        switch (m_pBuild.m_eState)
        {
            case EBuildState.PLAY:
                switch (m_pBuild.m_pTData.eRole)
                {
                    case EBuildRole.MAKE_ARMY:
                        m_sUI.imgIcon.sprite    = m_pRes.Get_Icon(EIcon.NORMAL, 29 + m_pTile.m_pBuild.m_nValue1);
                        // The army name is looked up by type, then by unit index, and the bracket
                        // shows m_nValue3.
                        strBuilder.Append(m_pTool.m_apArmy[m_pTile.m_pBuild.m_nValue1][m_pTile.m_pBuild.m_nValue2].strName);
                        strBuilder.AppendFormat("({0}) ", m_pTile.m_pBuild.m_nValue3);
                        strBuilder.Append(m_pStr.Get_InterMsg(157));
                        break;

                    case EBuildRole.STUDY:
                        // Here m_nValue2 is the target level, so the data row is m_nValue2 - 1
                        // while the caption shows the level itself: level 3 reads row 2 and shows
                        // LV.3.
                        TStudyDataValue pData   = m_pTool.m_apStudy[m_pTile.m_pBuild.m_nValue1].m_apData[m_pTile.m_pBuild.m_nValue3][m_pTile.m_pBuild.m_nValue2 -1];
                        m_sUI.imgIcon.sprite    = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pData.shIconNo);
                        strBuilder.Append(pData.strName);
                        strBuilder.AppendFormat("(LV.{0}) ", m_pTile.m_pBuild.m_nValue2);
                        strBuilder.Append(m_pStr.Get_InterMsg(156));
                        break;

                    case EBuildRole.CURE_INJURY:
                        m_sUI.imgIcon.sprite    = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 371);
                        strBuilder.Append(m_pStr.Get_InterMsg(111));
                        break;
                }
                break;

            case EBuildState.UPGRADE:
                m_sUI.imgIcon.sprite    = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 362);
                strBuilder.Append(m_pBuild.m_pTData.strName);
                // Upgrades show the next level. Level 0 uses a different message from every other
                // level.
                strBuilder.AppendFormat("(LV.{0}) ", m_pBuild.m_nLV + 1);
                if (m_pBuild.m_nLV == 0)
                {
                    strBuilder.Append(m_pStr.Get_InterMsg(94));
                }
                else
                {
                    strBuilder.Append(m_pStr.Get_InterMsg(95));
                }
                break;

            case EBuildState.REMOVE:
                m_sUI.imgIcon.sprite    = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 356);
                strBuilder.Append(m_pBuild.m_pTData.strName);
                strBuilder.Append(m_pStr.Get_InterMsg(205));
                break;
        }

        // The icon is fitted to a width of 80 units: a 160-wide sprite gets a scale of 0.5.
        m_sUI.imgIcon.SetNativeSize();
        float fScale = 80 / m_sUI.imgIcon.rectTransform.rect.width;
        m_sUI.imgIcon.rectTransform.localScale = new Vector3(
            fScale, fScale, 1);

        m_sUI.txtInfo.text      = strBuilder.ToString();
        // The (5,0,5) offset is subtracted from the tile before converting to screen pixels.
        // Update repeats the same placement.
        transform.position      = Camera.main.WorldToScreenPoint(m_pTile.transform.position - new Vector3(5, 0, 5));
    }

    void Update()
    {
        // Total duration, measured in the units of m_nTime.
        long lTotTime   = m_pBuild.m_pETime.m_nTime - m_pBuild.m_pSTime.m_nTime;
        float fRate     = 1.0f;
        // With less than one unit of total time, the bar stays full and the time text is not
        // touched.
        if(lTotTime < 1)
        {
        }
        else
        {
            // Start-based Get_Time is the elapsed part of the fraction, and end-based Get_Time
            // feeds the remaining-time text.
            long lTime      = m_pBuild.m_pSTime.Get_Time(true);
            m_sUI.txtTime.text = m_pStr.Get_Time(0, m_pBuild.m_pETime.Get_Time(true));
            // Decimal division keeps precision on large values: 30 of 120 gives 0.25.
            fRate           = (float)((decimal)lTime / (decimal)lTotTime);
        }
        
        // Values above 1 are clamped, so an overrun job shows a full bar.
        m_sUI.imgGage.fillAmount    = fRate > 1.0f ? 1.0f : fRate;
        
        transform.position      = Camera.main.WorldToScreenPoint(m_pTile.transform.position - new Vector3(5, 0, 5));
    }
}
