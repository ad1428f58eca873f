/*
 * Lists the VIP skills that change between level m_nLV and the next level, one VipSkillList_Item
 * per skill. Skills newly gained at the next level come first, then skills held at both levels.
 * Rows are stacked downward by prefab height. Scrolling is on only when the list is taller than
 * the scroll view; Check_Scrool restores that state after Stop_Scrool turns it off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class VipSkillInfo : Mgr 
{
	[SerializeField]
	private RectTransform m_rtfList;

	[SerializeField]
	private RectTransform m_rtfPanel;

	[SerializeField]
	private RectTransform m_rtfPrefab;




	
	private int m_nLV;

	[SerializeField]
	private ScrollRect m_pScroll;
	private bool m_bScrool;






	TVipData m_pTNowVip
	{
		get { return m_pTool.m_apVip[m_nLV]; 	}
	}

	/// <summary>
	/// Reads m_apVip at m_nLV + 1, so m_nLV must be below the last index.
	/// </summary>
	TVipData m_pTNextVip
	{
		get { return m_pTool.m_apVip[m_nLV + 1]; 	}
	}
	


	public void Set_Data(int nLV)
	{
		m_nLV = nLV;
		m_pScroll = GetComponent<ScrollRect>();
		
		Set_List();
	}





	void Set_List()
	{
		// The length comes from the next level's array, so the current level's array must be at
		// least as long.
		int nLength = m_pTNextVip.anSkillValue.Length;


		// Int증감 저장
		List<int> listAdd = new List<int>();

		// 신규 획득
		for(int i = 0; i < nLength; ++i)
		{
			if(m_pTNowVip.anSkillValue[i] == 0 && m_pTNextVip.anSkillValue[i] > 0)
			{
				listAdd.Add(i);
			}
		}

		// 기존스킬 증강
		for(int i = 0; i < nLength; ++i)
		{
			if(m_pTNowVip.anSkillValue[i] > 0 && m_pTNextVip.anSkillValue[i] > 0)
			{
				listAdd.Add(i);
			}
		}

		int nListMaxCnt = listAdd.Count;


		m_pUtil.Load_Prefab_List(nListMaxCnt, m_rtfList, m_rtfPrefab);

		Vector3 vItemPos = new Vector3(0f, m_rtfPrefab.sizeDelta.y, 0f);
		m_rtfPanel.sizeDelta = m_rtfList.sizeDelta = new Vector2(0f, vItemPos.y * nListMaxCnt);
		
		Vector3 vPos = new Vector3(0f, 0f, 0f);
		// m_bScrool keeps this result for Check_Scrool. For example, 6 rows of height 80 total
		// 480, which against a 400-high view turns scrolling on.
		m_bScrool = m_pScroll.enabled = m_rtfList.sizeDelta.y > m_pScroll.GetComponent<RectTransform>().rect.height;
		for(int i = 0; i < nListMaxCnt; ++i)
		{
			RectTransform rtfTmp = m_rtfList.GetChild(i).GetComponent<RectTransform>();
			rtfTmp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rtfTmp.anchoredPosition = vPos;
			rtfTmp.localScale = Vector3.one;

			VipSkillList_Item comTmp = rtfTmp.GetComponent<VipSkillList_Item>();
			comTmp.Init(listAdd[i], m_nLV);

			// Each row is placed one prefab height below the previous one, starting at y = 0.
			vPos += -vItemPos;
		}
	}

	public void Check_Scrool()
	{
		m_pScroll.enabled = m_bScrool;
	}

	public void Stop_Scrool()
	{
		m_pScroll.enabled = false;
	}
}
