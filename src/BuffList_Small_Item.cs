/*
 * Shows a buff as a small icon. Set_Data picks the icon from the shop table, and FixedUpdate
 * removes the icon at expiry and tints it red near the end. A press shows the buff description as
 * a one-line message just above the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffList_Small_Item : Mgr
{
    [System.Serializable]
    private struct SUI
    {
        public Image imgIcon;
    }
    [SerializeField]
    private SUI m_sUI;
    private int m_nBuffIdx;

    public void Set_Data(int nBuffIdx)
    {
        m_nBuffIdx = nBuffIdx;
        int i, nIcon = 0;
        for (i = m_pTool.m_apShop.Length - 1; i > -1; i--)
        {
            if (m_pTool.m_apShop[i].eKind != EItemKind.BUFF) continue;
            if (m_pTool.m_apShop[i].nGetIdx != nBuffIdx) continue;

            nIcon = m_pTool.m_apShop[i].nIcon;
            break;
        }
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, nIcon);
    }

    private void Check_Time()
    {
        long lTime = m_pUser.m_apBuff[m_nBuffIdx].m_pETime.Get_Time(true);
        if (lTime < 1)
        {
            if (gameObject.activeSelf)
            {
                Object.Destroy(gameObject);
            }
            return;
        }

        // Below 300 the icon turns red, and nothing here sets the color back.
        if (lTime < 300) 
        {
            m_sUI.imgIcon.color = Color.red;
        }
    }

    private void FixedUpdate()
    {
        Check_Time();
    }

    public void OnInfoDownEvent()
    {
        // Example: position.y 500, rect.y -40 and height 80 give fY 540, the rect's top for a
        // centered pivot, so the message sits at 530; x is the screen width divided by 1.75.
        float fX = Screen.width / 1.75f;
        float fY = m_sUI.imgIcon.rectTransform.position.y +
            m_sUI.imgIcon.rectTransform.rect.y + 
            m_sUI.imgIcon.rectTransform.rect.height;

        TBuffInfoString pInfoString = m_pTool.m_apBuffInfoString[m_nBuffIdx];
        m_pMsg.Set_OneLineInfo(pInfoString.strInfo,
            new Vector3(fX, fY - 10, 0));
    }


}
