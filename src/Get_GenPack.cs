using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace QuarolorUtil
{
	/// <summary>
	/// Card-pack opening (prefabs UI/Inter/Prefabs/Get_GenPack for 10 cards and Get_GenPack_5 for 5),
	/// shown in MsgPopup's centre layer. The cards turn up one after another; the close button comes
	/// when all are shown and removes the centre layer.
	/// </summary>
	public class Get_GenPack : Mgr
	{
		[SerializeField] private GenCard[]		m_apCard;
		[SerializeField] private GameObject		m_objCloseBtn;
		[SerializeField] private float			m_fCardDelay = 0.2f;

		private List<General>	m_listGen;

		public void Start_GenPackAni(List<General> pList)
		{
			m_listGen = pList;

			for (int i = 0; i < m_apCard.Length; ++i)
			{
				m_apCard[i].gameObject.SetActive(false);
			}

			if (m_objCloseBtn != null)
				m_objCloseBtn.SetActive(false);

			gameObject.SetActive(true);

			StartCoroutine(Open_Card());
		}

		IEnumerator Open_Card()
		{
			// Slots past the number of generals stay hidden.
			int nCnt = Mathf.Min(m_apCard.Length, m_listGen.Count);
			for (int i = 0; i < nCnt; ++i)
			{
				yield return new WaitForSeconds(m_fCardDelay);

				m_apCard[i].gameObject.SetActive(true);
				m_apCard[i].Set_GanData(m_listGen[i]);
				m_pSnd.PlayEffSound(1);
			}

			if (m_objCloseBtn != null)
				m_objCloseBtn.SetActive(true);
		}

		public void CloseBtn()
		{
			m_pMsg.Destroy_CenterInter();
		}
	}
}
