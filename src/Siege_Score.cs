/*
 * Shows a siege score panel whose contents follow the attacking castle state. Point_Check
 * refreshes it every SCORE_UPDATE_SEC through InvokeRepeating. SIEGE_END shows a fixed label and
 * position, SIEGE_ING shows up to three alliance ranks from apACPointList, and ROYALSEAL_ING shows
 * the holding guild and its coordinates. Any other state shows "-" and hides the rest. A slider
 * sets one alpha for all texts and images, saved in PlayerPrefs under "ScoreAlpha".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

//==================================================================================
//  < Siege_Score > 
//  공성전 연합플레이어 점수
//==================================================================================
public class Siege_Score : Mgr
{
	//==============================================================================
	//< SUI >
	//==============================================================================
	[System.Serializable] private struct SRankUI
	{
		public Text txtLabel;
		public Text txtName;
		public Text txtValue;
	};

	[System.Serializable] private struct SSealUI
	{
		public Text txtName;
		public Text txtPos;
	};
	
	[System.Serializable] private struct SUI
	{
		public Text txtTitle;
		public SRankUI[] asRank;
		public SSealUI sSeal;
		public Slider sliAlpha;
		public Image[] aimgAlpha;
	};
	
	[SerializeField] private SUI			m_sUI;

	//==============================================================================
	//< private Variable >
	//==============================================================================
	private const int SCORE_UPDATE_SEC = 1;

	
	//==============================================================================
	//< private Method >
	//==============================================================================
	void Start () 
	{
		// The lower bound of 50/255 (about 0.2) keeps the panel from fading out completely.
		m_sUI.sliAlpha.minValue = 50f / 255f;
		m_sUI.sliAlpha.maxValue = 1f;

		// The default of 205/255 (about 0.8) applies only when no alpha has been saved yet.
		Set_Alpha( PlayerPrefs.GetFloat( "ScoreAlpha" , 205f/255f ) );

		// A zero delay fills the panel on the first frame instead of after one interval.
		InvokeRepeating ("Point_Check", 0f, SCORE_UPDATE_SEC);
	}

	private void Set_UI()
	{
		switch( m_pMgr.m_pAtkCastleInfo.eAtkCastleState )
		{
			case EAtkCastleState.SIEGE_END:
			{
				Set_SiegeStandUI();
				break;
			}
			
			case EAtkCastleState.SIEGE_ING:
			{
				Set_SiegeUI();
				break;
			}
			
			case EAtkCastleState.ROYALSEAL_ING:
			{
				Set_SealUI();
				break;
			}
			
			default:
			{
				m_sUI.txtTitle.text = "-";

				// Every branch walks indices 0 to 2, so asRank must hold at least three entries.
				for( int i=0; i<3; i++ )
				{
					m_sUI.asRank[i].txtLabel.gameObject.SetActive( false );
				}

				m_sUI.sSeal.txtName.gameObject.SetActive( false );
				m_sUI.sSeal.txtPos.gameObject.SetActive( false );

				break;
			}
		}
	}

	private void Set_SiegeStandUI()
	{
		m_sUI.txtTitle.text = m_pStr.Get_InterMsg(801);

		for( int i=0; i<3; i++ )
		{
			m_sUI.asRank[i].txtLabel.gameObject.SetActive( false );
		}

		m_sUI.sSeal.txtName.gameObject.SetActive( true );
		// During the tutorial the position line is hidden, but the name stays visible.
		if( !m_pUser.m_pTuto.m_bISTuto )
			m_sUI.sSeal.txtPos.gameObject.SetActive( true );
		else
			m_sUI.sSeal.txtPos.gameObject.SetActive( false );
		m_sUI.sSeal.txtName.text = m_pStr.Get_InterMsg(804);	// 용병부대
		m_sUI.sSeal.txtPos.text = "[598:598]";
	}

	private void Set_SiegeUI()
	{
		m_sUI.txtTitle.text = m_pStr.Get_InterMsg(802);

		for( int i=0; i<3; i++ )
		{
			m_sUI.asRank[i].txtLabel.gameObject.SetActive( false );
		}

		// At most three ranks are shown. For example, with 5 entries only the first three rows are
		// filled, and with 1 entry rows 2 and 3 stay hidden from the loop above.
		int nListCnt = m_pMgr.m_pAtkCastleInfo.apACPointList.Count;
		if( nListCnt > 3 ) nListCnt = 3;
		for( int i=0; i<nListCnt; i++ )
		{
			m_sUI.asRank[i].txtLabel.gameObject.SetActive( true );		// 갯수에 따른 순위 라벨 on
			// Each row name reads "[TAG]GuildName", followed by the alliance's point total.
			m_sUI.asRank[i].txtName.text
				= new StringBuilder().AppendFormat( "[{0}]{1}", m_pMgr.m_pAtkCastleInfo.apACPointList[i].strGuildTag, m_pMgr.m_pAtkCastleInfo.apACPointList[i].strGuildName).ToString();	// 연합 이름
			m_sUI.asRank[i].txtValue.text = m_pMgr.m_pAtkCastleInfo.apACPointList[i].nPoint.ToString();		// 연합 점수			
		}

		m_sUI.sSeal.txtName.gameObject.SetActive( false );
		m_sUI.sSeal.txtPos.gameObject.SetActive( false );
	}

	private void Set_SealUI()
	{
		m_sUI.txtTitle.text = m_pStr.Get_InterMsg(803);

		for( int i=0; i<3; i++ )
		{
			m_sUI.asRank[i].txtLabel.gameObject.SetActive( false );
		}
		m_sUI.sSeal.txtName.gameObject.SetActive( true );
		// As in the stand screen, the seal position is hidden in the tutorial.
		if( !m_pUser.m_pTuto.m_bISTuto )
			m_sUI.sSeal.txtPos.gameObject.SetActive( true );
		else
			m_sUI.sSeal.txtPos.gameObject.SetActive( false );
		m_sUI.sSeal.txtName.text = new StringBuilder().AppendFormat( "[{0}]{1}", m_pMgr.m_pAtkCastleInfo.strGuildTag, m_pMgr.m_pAtkCastleInfo.strGuildName).ToString();
		// For example, a castle at 120, 45 shows as "[120:45]".
		m_sUI.sSeal.txtPos.text = new StringBuilder().AppendFormat( "[{0}:{1}]", m_pMgr.m_pAtkCastleInfo.nPosX, m_pMgr.m_pAtkCastleInfo.nPosY).ToString();
	}
	
	// 점수변경 시 호출
	public void Point_Check( )
	{

		if( m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_ING )
		{
			// The point sync is requested only during SIEGE_ING, but the UI is rebuilt on every
			// tick in every state.
			m_pMgr.m_pAtkCastleInfo.Set_PointSync();	// 예약하고 일정 간격 후에 서버에 순위정보 요청한다.
		}

		Set_UI();
	} 

	public void OnValueChanged()
	{
		// Reads the slider's current value and applies it through Set_Alpha, which saves it.
		Set_Alpha( m_sUI.sliAlpha.value );
	}

	private void Set_Alpha( float fAlpha ) 
	{
		// Every change is saved immediately, so the next Start restores it.
		PlayerPrefs.SetFloat ("ScoreAlpha", fAlpha);
		m_sUI.sliAlpha.value = fAlpha;
		
		
		m_sUI.txtTitle.color = new Color (m_sUI.txtTitle.color.r, m_sUI.txtTitle.color.g, m_sUI.txtTitle.color.b, fAlpha);
		
		// Images at index 3 and above get 0.2 more alpha than the rest, e.g. 0.6 gives 0.8.
		for (int i = m_sUI.aimgAlpha.Length - 1; i > -1; --i)
		{
			if( i < 3 ){
				m_sUI.aimgAlpha[i].color = new Color (m_sUI.aimgAlpha[i].color.r, m_sUI.aimgAlpha[i].color.g, m_sUI.aimgAlpha[i].color.b, fAlpha);
			}else{
				m_sUI.aimgAlpha[i].color = new Color (m_sUI.aimgAlpha[i].color.r, m_sUI.aimgAlpha[i].color.g, m_sUI.aimgAlpha[i].color.b, fAlpha + 0.2f);
			}
		}
		
		// Rank rows are faded even while hidden, so they appear at the current alpha when shown.
		for( int i=0; i<3; i++ )
		{
			m_sUI.asRank[i].txtLabel.color = new Color ( m_sUI.asRank[i].txtLabel.color.r, m_sUI.asRank[i].txtLabel.color.g, m_sUI.asRank[i].txtLabel.color.b, fAlpha);
			m_sUI.asRank[i].txtName.color = new Color (m_sUI.asRank[i].txtName.color.r, m_sUI.asRank[i].txtName.color.g, m_sUI.asRank[i].txtName.color.b, fAlpha);
			m_sUI.asRank[i].txtValue.color = new Color (m_sUI.asRank[i].txtValue.color.r, m_sUI.asRank[i].txtValue.color.g, m_sUI.asRank[i].txtValue.color.b, fAlpha);
		}

		m_sUI.sSeal.txtName.color = new Color (m_sUI.sSeal.txtName.color.r, m_sUI.sSeal.txtName.color.g, m_sUI.sSeal.txtName.color.b, fAlpha);
		m_sUI.sSeal.txtPos.color = new Color (m_sUI.sSeal.txtPos.color.r, m_sUI.sSeal.txtPos.color.g, m_sUI.sSeal.txtPos.color.b, fAlpha);
	}	
}
