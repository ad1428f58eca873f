/*
 * A commander card that can be filled in two ways: from an owned General, which also clears the
 * selection mark, or from a table index, level and upgrade count. Set_UI fills the icon, the lock,
 * stats, stars, the experience bar and the name. It takes the stats from m_pGen when that is set,
 * and otherwise computes them from the index and level. Set_StateInfo labels what the commander is
 * assigned to. Other public methods override that label, hide the stats or swap the illustration.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenCard : Mgr
{
	[SerializeField] SUI						m_sUI;

	//=======================
	[HideInInspector] public General			m_pGen;
	[HideInInspector] public int				m_nIdx;
	[HideInInspector] public int				m_nLV;

	private OneParamDelegate					m_SelectCB;

	public int									m_nScoutLV;
	public bool									m_bViewInfo;
	public bool									m_bViewLock;

	[HideInInspector] public int                m_nUpCnt;
	//=======================

	//=======================
	public TGeneralData m_pTGen
	{
		get
		{
			return m_pTool.m_apGen[m_nIdx];
		}
	}
	//=======================

	//=====================
	public void Set_GanData
	(
		General pGen,
		bool bStateInfo = false,
		OneParamDelegate pCB = null
	)
	{
		m_pGen		= pGen;
		// This overload leaves nScoutLV at its default of 28, so an owned commander always shows
		// full info.
		Set_GanData(m_pGen.m_nIdx, m_pGen.m_nLV, m_pGen.m_byUpCnt, bStateInfo, pCB);
		View_SelectMake(false);
	}

	public void Set_GanData
	(
		int nIdx,
	   int nLV,
	   int nUpCnt,
		bool bStateInfo = false,
		OneParamDelegate pCB = null,
		int nScoutLV = 28,
		bool bViewLock = true,
		bool bLoadStandardImg = true
	)
	{
		m_nIdx		= nIdx;
		m_nLV		= nLV;
        m_nUpCnt    = nUpCnt;
        // Info is shown only at scout level 28 or higher; at 27 the stats and level read "???",
        // and the stars and experience bar are hidden.
        m_bViewInfo = (28 <= nScoutLV);
		m_bViewLock = bViewLock;
		Set_UI(bLoadStandardImg);

		m_SelectCB	= pCB;

		Set_StateInfo(bStateInfo);
	}

	void Set_UI( bool bLoadStandardImg = true)
	{
		if( bLoadStandardImg )
			m_sUI.pIconImg.Set_IconImg(EIconImgType.GEN, m_nIdx);

        if (null != m_sUI.objLock)
			m_sUI.objLock.SetActive(m_bViewLock && (2) == m_pTGen.shAcquire);
		if (null != m_sUI.objSelect)
            m_sUI.objSelect.GetComponent<Image>().sprite    = m_pRes.Get_GenCard(0);

		float fPer = 1.0f;
		if (m_bViewInfo)
		{
			// Without a General, the stats come from the formulas, the stars come from grade + 1,
			// and the experience bar is hidden.
			if (null == m_pGen)
			{
				if (0 < m_sUI.atxtStat.Length)
				{
					m_sUI.atxtStat[0].text = m_pMula.Get_GenStat(0, m_nIdx, m_nLV).ToString();
					m_sUI.atxtStat[1].text = m_pMula.Get_GenStat(1, m_nIdx, m_nLV).ToString();
					m_sUI.atxtStat[2].text = m_pMula.Get_GenStat(2, m_nIdx, m_nLV).ToString();
				}

				m_pTGen.Set_StarUI(m_sUI.tfStar, (int)m_pTGen.eGrade + 1, false);

				m_sUI.sliExp.gameObject.SetActive(false);
			}
			else
			{
				if (0 < m_sUI.atxtStat.Length)
				{
					m_sUI.atxtStat[0].text = m_pGen.Get_Stat(0).ToString();
					m_sUI.atxtStat[1].text = m_pGen.Get_Stat(1).ToString();
					m_sUI.atxtStat[2].text = m_pGen.Get_Stat(2).ToString();
				}
				m_sUI.sliExp.gameObject.SetActive(true);
				if (false == m_pGen.IS_Max())
				{
					// Decimal division gives the bar fraction, e.g. 150 / 600 = 0.25; at the
					// maximum level fPer stays 1.0, so the bar shows full.
					fPer = (float)((decimal)m_pGen.m_nExp / (decimal)m_pGen.m_nMaxExp);
				}

				m_pGen.Set_StarUI(m_sUI.tfStar);
			}

			m_sUI.txtLV.text = m_nLV.ToString();
		}
		else
		{
			if (0 < m_sUI.atxtStat.Length)
				m_sUI.atxtStat[0].text = m_sUI.atxtStat[1].text = m_sUI.atxtStat[2].text = "???";

			m_sUI.sliExp.gameObject.SetActive(false);
			m_sUI.tfStar.gameObject.SetActive(false);
			
			m_sUI.txtLV.text = "???";
		}

		m_sUI.sliExp.value		= fPer;
		m_sUI.txtName.text		= m_pTGen.strName;
	}

	void Set_StateInfo(bool bView)
	{
		if(null != m_pGen)
		{
			// For an IDLE commander the label is forced off even when the caller asked for it.
			if(EGenState.IDLE == m_pGen.m_eState)
			{
				// Commanders in the IDLE state never show a status label.
				bView = false;
			}
		}

		m_sUI.sState.objActive.SetActive(bView);
		if(true == bView)
		{
			switch(m_pGen.m_eState)
			{
				case EGenState.BUILD :
					// Builds are searched from the end for one assigned to this commander's UID.
					// If none matches, the previous label text stays.
					for(int i = m_pUser.m_listBuild.Count - 1; i > -1; i --)
					{
						if(m_pUser.m_listBuild[i].m_lGenUID == m_pGen.m_lUID)
						{
							m_sUI.sState.txtState.text = m_pUser.m_listBuild[i].m_pTData.strName;
							break;
						}
					}
				break;

				case EGenState.MARKET :
					m_sUI.sState.txtState.text = m_pStr.Get_InterMsg(10);
				break;

				case EGenState.CORPS0 :
				case EGenState.CORPS1 :
				case EGenState.CORPS2 :
				case EGenState.CORPS3 :
				case EGenState.CORPS4 :
				case EGenState.CORPS5 :
				case EGenState.CORPS6 :
				case EGenState.CORPS7 :
				{
					// CORPS states map to corps slots by subtracting 10, e.g. a state value of 13
					// reads m_apCorps[3].
					int nIdx = (int)m_pGen.m_eState - 10;
					m_sUI.sState.txtState.text = m_pUser.m_apCorps[nIdx].Get_Name();
				}
				break;
			}
		}
	}

	public void Close_StateInfo()
	{
		m_sUI.sState.objActive.SetActive(false);
	}

	public void Add_StateInfo
	(
		string		strInfo
	)
	{
		m_sUI.sState.objActive.SetActive(true);
		m_sUI.sState.txtState.text = strInfo;
	}

	public void Select_Btn()
	{
		if (null != m_SelectCB)
		{
			// The callback receives m_pGen, which is null for a card filled from a table index.
			m_SelectCB(m_pGen);
		}
	}

	public void View_SelectMake(bool bView)
	{
		if (null != m_sUI.objSelect)
		{
			// The mark's color is set before every toggle, including when the mark is hidden.
			m_sUI.objSelect.GetComponent<SelectMark_Ani>().Set_Color(0.6f, Color.red);
			m_sUI.objSelect.SetActive(bView);
		}
	}

	public void SetStatHide()
	{
		// This assumes the card has at least three stat texts.
		for (int i = 0; i < 3; ++i)
			m_sUI.atxtStat[i].text = "?";

		m_sUI.txtLV.text = "?";
	}

	public void SetGenIllust(Sprite sprGen)
	{
		m_sUI.pIconImg.SetIconImg1(sprGen);
	}
	//=====================

	//=====================
	[System.Serializable]
	struct SStateInfo
	{
		public GameObject			objActive;
		public Text					txtState;
	}

	[System.Serializable]
	struct SUI
	{
		public IconImg				pIconImg;
		public Text[]				atxtStat;
		public Text					txtLV;
		public Transform			tfStar;
		public Slider				sliExp;
		public Text					txtName;
		public GameObject			objSelect;
		public GameObject			objLock;
		public SStateInfo			sState;
	}
	//=====================
}
