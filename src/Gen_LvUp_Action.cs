using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-up animation of the general training screen: an effect on every material slot that was
/// used, then an effect on the trained general with the experience gained and, when the level
/// rose, the level-up effect with the old and new level.
/// </summary>
public class Gen_LvUp_Action : Mgr
{
	/// <summary>
	/// One effect per material slot, in slot order.
	/// </summary>
	[SerializeField]
	private GameObject[]	m_aobjSlotEff;
	[SerializeField]
	private GameObject		m_objGenEff;
	[SerializeField]
	private Text			m_txtExp;
	[SerializeField]
	private GameObject		m_objLvUpEff;
	[SerializeField]
	private Text			m_txtLvUp;
	/// <summary>
	/// Seconds from the slot effects to the general's effect, and to the end of the animation.
	/// </summary>
	[SerializeField]
	private float			m_fGenTime = 0.5f;
	[SerializeField]
	private float			m_fEndTime = 2.0f;

	private float			m_fTime;
	private bool			m_bPlay;
	private bool			m_bGenEff;
	private bool			m_bLvUp;

	/// <summary>
	/// Stops the animation and hides every effect.
	/// </summary>
	public void Init()
	{
		m_bPlay = false;
		m_bGenEff = false;

		if (m_aobjSlotEff != null)
		{
			for (int i = m_aobjSlotEff.Length - 1; i > -1; i--)
			{
				m_aobjSlotEff[i].SetActive(false);
			}
		}
		Set_Active(m_objGenEff, false);
		Set_Active(m_objLvUpEff, false);
		if (m_txtExp != null) m_txtExp.gameObject.SetActive(false);
		if (m_txtLvUp != null) m_txtLvUp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays the animation for nCnt materials used from apSlot, on pGen that was at level nPrevLv
	/// with nPrevExp experience before training.
	/// </summary>
	public void Action(Select_Gen_List_Item[] apSlot, int nCnt, int nPrevLv, int nPrevExp, General pGen)
	{
		Init();

		for (int i = 0; i < nCnt && m_aobjSlotEff != null && i < m_aobjSlotEff.Length && i < apSlot.Length; i++)
		{
			m_aobjSlotEff[i].transform.position = apSlot[i].transform.position;
			m_aobjSlotEff[i].SetActive(true);
		}

		// Experience gained: the rest of the old level, the full levels passed, and what the new
		// level holds now.
		long lExp = pGen.m_nExp - nPrevExp;
		if (pGen.m_nLV > nPrevLv)
		{
			lExp = pGen.m_nExp;
			for (int nLV = nPrevLv; nLV < pGen.m_nLV; nLV++)
			{
				lExp += m_pMula.Get_GenMaxExp(pGen.m_pTGen.eGrade, nLV);
			}
			lExp -= nPrevExp;
		}

		if (m_txtExp != null)
		{
			m_txtExp.text = string.Format("+{0}", m_pUtil.CommaValue(lExp));
		}
		if (m_txtLvUp != null)
		{
			m_txtLvUp.text = string.Format("Lv.{0} > Lv.{1}", nPrevLv, pGen.m_nLV);
		}

		m_bLvUp = pGen.m_nLV > nPrevLv;
		m_fTime = 0.0f;
		m_bPlay = true;
	}

	void Update()
	{
		if (!m_bPlay)
		{
			return;
		}

		m_fTime += Time.deltaTime;

		if (!m_bGenEff && m_fTime >= m_fGenTime)
		{
			m_bGenEff = true;
			Set_Active(m_objGenEff, true);
			if (m_txtExp != null) m_txtExp.gameObject.SetActive(true);
			if (m_bLvUp)
			{
				Set_Active(m_objLvUpEff, true);
				if (m_txtLvUp != null) m_txtLvUp.gameObject.SetActive(true);
			}
		}

		if (m_fTime >= m_fEndTime)
		{
			Init();
		}
	}

	private void Set_Active(GameObject obj, bool bActive)
	{
		if (obj != null)
		{
			obj.SetActive(bActive);
		}
	}
}
