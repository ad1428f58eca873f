/*
 * Shows one army-making price requirement: the item icon, the user's held amount against the
 * needed amount, and a check mark when the need is met.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class MakeArmyPriceList_Item : Mgr
{
	[System.Serializable] struct SUI
	{
		public Image imgIcon;
		public Text txtValue;
		public GameObject objCheck;
	}

    [SerializeField] SUI m_sUI;
 
    public void Set_Data(EItemKind eKind, int nIdx, int nSubValue, int nCnt)
    {
        m_sUI.imgIcon.sprite = m_pRes.Get_ItemKindIcon(eKind, nIdx);
        m_sUI.imgIcon.SetNativeSize();
        // Scales the icon so its native height becomes 25 units; e.g. a sprite 50 high gets a
        // scale of 0.5.
        float fRate = 25f / m_sUI.imgIcon.rectTransform.sizeDelta.y;
        m_sUI.imgIcon.rectTransform.localScale = new Vector3(fRate, fRate, fRate);

        long lUserItemCnt = m_pUser.Get_ItemCnt(eKind, nIdx, nSubValue);

        m_sUI.txtValue.text = new StringBuilder().AppendFormat
            ("{0} / {1}", 
            m_pUtil.CommaValue(lUserItemCnt), 
            m_pUtil.CommaValue(nCnt)).ToString();

        // Holding less than needed gives red text and hides the check, e.g. 30 / 50; an equal or
        // larger amount gives white text and shows the check.
        m_sUI.txtValue.color = nCnt > lUserItemCnt ? Color.red : Color.white;

        m_sUI.objCheck.SetActive(nCnt <= lUserItemCnt);


    }
}
