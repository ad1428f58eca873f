using UnityEngine;

/// <summary>
/// Side list of the world screen with the player's corps that are out of the castle. A row tap
/// centres the world view on the tile the corps is heading for (or holding).
/// </summary>
public class WorldCorpsListCheck : Mgr
{
	[SerializeField]
	private RectTransform	m_rtfList;
	[SerializeField]
	private RectTransform	m_rtfPrefab;
	/// <summary>
	/// Hidden while no corps is out.
	/// </summary>
	[SerializeField]
	private GameObject		m_objActive;

	private int				m_nOutCnt = -1;

	public void Set_List()
	{
		int nCnt = 0;
		for (int i = 0; i < m_pUser.m_apCorps.Length; i++)
		{
			if (IS_Out(m_pUser.m_apCorps[i])) nCnt++;
		}

		m_nOutCnt = nCnt;
		m_pUtil.Load_Prefab_List(nCnt, m_rtfList, m_rtfPrefab);

		// Rows run downwards one prefab height apart.
		Vector2 v2Pos = Vector2.zero;
		int nRow = 0;
		for (int i = 0; i < m_pUser.m_apCorps.Length; i++)
		{
			CorpsData pCorps = m_pUser.m_apCorps[i];
			if (!IS_Out(pCorps)) continue;

			RectTransform rtfItem = m_rtfList.GetChild(nRow).GetComponent<RectTransform>();
			rtfItem.anchoredPosition = v2Pos;
			rtfItem.localScale = Vector3.one;
			rtfItem.GetComponent<CorpsList_Item>().Set_Data(pCorps, Select_Corps);

			v2Pos -= new Vector2(0.0f, m_rtfPrefab.sizeDelta.y);
			nRow++;
		}

		m_rtfList.sizeDelta = new Vector2(m_rtfList.sizeDelta.x, m_rtfPrefab.sizeDelta.y * nCnt);

		if (m_objActive != null)
		{
			m_objActive.SetActive(nCnt > 0);
		}
	}

	void Update()
	{
		// Corps leave and come back while the screen is open.
		int nCnt = 0;
		for (int i = 0; i < m_pUser.m_apCorps.Length; i++)
		{
			if (IS_Out(m_pUser.m_apCorps[i])) nCnt++;
		}

		if (nCnt != m_nOutCnt)
		{
			Set_List();
		}
	}

	private void Select_Corps(object objCorps)
	{
		CorpsData pCorps = (CorpsData)objCorps;
		m_pSnd.PlayEffSound(1);
		m_pWCObj.ViewDirectPos(new Vector3(pCorps.m_nTTileX * m_pMgr.m_nTileW + m_pMgr.m_nTileW * 0.5f, 0.0f, pCorps.m_nTTileY * m_pMgr.m_nTileH + m_pMgr.m_nTileH * 0.5f));
	}

	private bool IS_Out(CorpsData pCorps)
	{
		return pCorps.m_eState != ECorpsState.NONE && pCorps.m_eState != ECorpsState.IDLE;
	}
}
