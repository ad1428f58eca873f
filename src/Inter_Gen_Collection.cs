/*
 * Shows the general collection screen: it sets the title and info text, then on the next frame
 * rebuilds the collection list and lays its cards out in a centred grid inside the scroll view.
 * Activation, returning and reset all run the same Set_UI refresh, and a connecting indicator is
 * shown around the rebuild.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Gen_Collection : Mgr , IInterEvent
{
	[System.Serializable]
	private struct SUI
	{
		public UITItle pTitle;
		public Text txtInfo;
		public ScrollRect pScroll;
		public RectTransform rtfList;
		public RectTransform rtfPrefab;
	}

	[SerializeField]
	private SUI m_sUI;

	public void Set_Active()
	{
		Set_UI();
		gameObject.SetActive(true);
	}

	public void BackCall()
	{
		Set_UI();
		gameObject.SetActive(true);
	}

	public void UI_Reset()
	{
		Set_UI();
	}

	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	private void Set_UI()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(442));
		m_sUI.txtInfo.text = m_pStr.Get_InterMsg(443);
		StartCoroutine(Loading_GenList());
	}

	IEnumerator Loading_GenList()
	{
		m_pMsg.Start_Connect(true);
		// Waiting one frame lets the connecting indicator appear before the list is built.
		yield return null;

		Set_List();

		m_pMsg.Start_Connect(false);
	}

	private void Set_List()
	{
		m_pUser.m_pCollection.Load_Gen_Collection();

		int nTotal = m_pUser.m_pCollection.m_listGen.Count;
		m_pUtil.Load_Prefab_List(nTotal, m_sUI.rtfList, m_sUI.rtfPrefab);

		RectTransform rtfScrollMask = m_sUI.pScroll.GetComponent<RectTransform>();

		float fUseAddHeight = 10.0f;	// 간격
		float fUseHeight = m_sUI.rtfPrefab.sizeDelta.y * 0.8f + fUseAddHeight;

		float fUseAddWidth = 30.0f;	// 간격
		float fUseWidth = m_sUI.rtfPrefab.sizeDelta.x * 0.8f + fUseAddWidth;

		// Cards are scaled to 0.8 with gaps of 30 across and 10 down. For example, a 200-wide
		// prefab takes 190, so an 800-wide mask holds 4 per row and each row starts at (800 - 760
		// + 30) / 2 = 35.
		int nLineCount = (int)(rtfScrollMask.rect.width / fUseWidth);

		int nRow = nTotal / nLineCount;
		// Rows round up, so 10 cards at 4 per row need 3 rows.
		if (nTotal % nLineCount != 0) ++nRow;
		m_sUI.rtfList.sizeDelta = new Vector2(rtfScrollMask.rect.width, nRow * fUseHeight);

		int nPos = 0;
		float fOriginX = 0.0f;
		float fX = 0.0f;
		float fY = 0.0f;
		fX = fOriginX = (rtfScrollMask.rect.width - (fUseWidth * nLineCount) + fUseAddWidth) * 0.5f;

		for (int y = 0; y < nRow; ++y)
		{
			fX = fOriginX;

			for (int x = 0; x < nLineCount; ++x)
			{
				if (nPos >= nTotal) break;

				Gen_Collection_Item item = m_pUser.m_pCollection.m_listGen[nPos];

				RectTransform cardRTF = m_sUI.rtfList.GetChild(nPos).GetComponent<RectTransform>();
				cardRTF.localScale = new Vector3(0.8f, 0.8f, 1.0f);
				cardRTF.anchoredPosition = new Vector2(fX, fY);

				Collection_Gen_List_Item listItem = cardRTF.GetComponent<Collection_Gen_List_Item>();
				listItem.Set_Data(item.pTGen, item.bGet, true);

				fX += fUseWidth;
				++nPos;
			}

			if (nPos >= nTotal) break;

			fY -= fUseHeight;
		}

		m_sUI.pScroll.verticalNormalizedPosition = 1.0f;
	}
}
