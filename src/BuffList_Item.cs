/*
 * Shows one active buff as a list row. Set_Data stores the buff index and fills in the icon, name
 * and description. Update then rewrites the remaining-time text every frame through Set_Time, and
 * the row's button opens the item list for that buff.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class BuffList_Item : Mgr
{
    [System.Serializable]
    private struct SUI
    {
        public Image imgIcon;
        public Text txtName;
        public Text txtInfo;
        public Text txtTime;
    }
    [SerializeField]
    private SUI m_sUI;

    private int m_nBuffIdx;

    public void Set_Data(int nBuffIdx)
    {
        m_nBuffIdx = nBuffIdx;
        TBuffInfoString pInfoString = m_pTool.m_apBuffInfoString[nBuffIdx];

        int i;
        int nIcon = 0;
        // Scans the shop from the last entry down and stops at the first BUFF entry whose nGetIdx
        // matches, so later entries win; with no match the icon index stays 0.
        for (i = m_pTool.m_apShop.Length - 1; i > -1; i--)
        {
            if (m_pTool.m_apShop[i].eKind != EItemKind.BUFF) continue;
            if (m_pTool.m_apShop[i].nGetIdx != nBuffIdx) continue;

            nIcon = m_pTool.m_apShop[i].nIcon;
            break;
        }
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, nIcon);
        m_sUI.txtName.text = pInfoString.strName;
        m_sUI.txtInfo.text = pInfoString.strInfo;
        Set_Time();
    }

    private void Set_Time()
    {
        long lTime = m_pUser.m_apBuff[m_nBuffIdx].m_pETime.Get_Time(true);
        // Below 1 the row shows interface message 758 in red and returns before the text object is
        // activated.
        if (lTime < 1)
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat(
                "<color=#FF0000>{0}</Color>", m_pStr.Get_InterMsg(758)).ToString();
            return;
        }

        if (!m_sUI.txtTime.gameObject.activeSelf) m_sUI.txtTime.gameObject.SetActive(true);

        // Under 3600 the time is wrapped in a red color tag, otherwise it is shown uncolored.
        if (lTime < 3600)
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat(
                "</T> <color=#FF0000>{0}</Color>", 
                m_pStr.Get_Time(0, lTime)).ToString();
        }
        else
        {
            m_sUI.txtTime.text = new StringBuilder().AppendFormat(
                "</T> {0}", 
                m_pStr.Get_Time(0, lTime)).ToString();
        }
    }

    private void Update()
    {
        Set_Time();
    }

    public void View_BuffItemListBtn()
    {
        m_pInter.State_Change(EInterState.Inter_ItemList, false);

        m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.BUFF, m_nBuffIdx, 0L);
    }
}
