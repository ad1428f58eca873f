/*
 * Shows a player castle on the world map from its WC_UserCastle data. Set_Data binds the data,
 * resets placement through Move and builds the name label. Update then polls the data each frame
 * to drive the fire, fight and shield effects. Move and View_Area switch the object between static
 * display and a moving state with a visible area marker.
 */
using UnityEngine;

public class WorldObj_User : WorldObj 
{
	public WC_UserCastle m_pData;
	
	[SerializeField]
	Transform m_tfBuild;
	
	[SerializeField]
	GameObject m_objArea;
	[SerializeField]
	GameObject m_objShild_All;
	[SerializeField]
	GameObject m_objShild_Scout;
	[SerializeField]
	GameObject[] m_aobjFire;
	
	private Transform m_tfLvEff = null;

	public void LvEff_SetActive(bool bV)
	{		
		if(m_tfLvEff != null)
			m_tfLvEff.gameObject.SetActive(bV);		
	}
	
	public void LvEff_Destroy()
	{
		if(m_tfLvEff != null)
			Destroy(m_tfLvEff.gameObject,0);
	}
	
	public void Menu_Selected(bool bV)
	{					
		if(m_tfLvEff != null)
  		  m_tfLvEff.GetComponent<CastleName>().Menu_Hide_NoMove(bV);
	}

	private void Awake()
	{
		m_eType = EWorldObj_Type.USER;
		
		// Fire slots 0 and 1 are read here and in Set_Fire, so an assigned array needs at least
		// two entries.
		if(m_aobjFire!=null)
		{
			m_aobjFire[0].SetActive(false);
			m_aobjFire[1].SetActive(false);
		}

		if(m_objShild_All != null)
		    m_objShild_All.SetActive(false);
		if(m_objShild_Scout != null)
		    m_objShild_Scout.SetActive(false);
	}
	
	public void Set_Data(WC_UserCastle pUser) 
	{
		m_pData = pUser;
		
		m_pData.objLoad = this.gameObject;
		
		Move(false,false);
		
		if(m_tfLvEff != null)
		    m_tfLvEff.gameObject.SetActive(true);

		NameReset();
		
		m_eobjState = EMapObjState.MAX;
		
		//이펙트 처리
		Check_FightEffAni();
	}
	
	public void Move(bool bMove, bool bMyArea)
	{
		gameObject.isStatic=m_tfBuild.gameObject.isStatic=!bMove;
		m_objFightEff.SetActive(false);
		
		View_Area(bMove,bMyArea);
	}
	
	public void NameReset()
	{
		// Label values are level, name and relation code; a tag X with name Y gives [X]Y. The code
		// is 7 for the user's own castle and 1, 2, 4, 5 or 6 from the guild relation. Without a
		// guild it stays 0.
		object[] aValue = {m_pData.nLV,m_pData.strName,0};
		
		if(m_pData.strTag.Length > 0)
			aValue[1] = string.Format("[{0}]{1}", m_pData.strTag, m_pData.strName);
		
		if(m_pUser.m_lUID == m_pData.lUID)
			aValue[2]=7;
		else if(m_pData.nGID>0)
		{
			switch(m_pUser.m_pGuild.Get_FriendShipNo(m_pData.nGID))
			{
			case EFriendshipGrade.FRIENDSHIP:
					aValue[2] = 1;
				break;
			case EFriendshipGrade.ENEMY:
					aValue[2] = 4;
				break;
			case EFriendshipGrade.ALLIANCE:
					aValue[2] = 2;
				break;
			case EFriendshipGrade.MYGUILD:
					aValue[2] = 5;
				break;
			default:
				aValue[2] = 6;
				break;
			}
		}
		
		if(m_tfLvEff != null)
			m_tfLvEff.GetComponent<CastleName>().Set_Data(transform,aValue);
		else
			m_tfLvEff = m_pWCObj.StartEff(EWorldEff.CASTLE_NAME, transform, aValue, EWorldObj_Type.USER);
	}
	
	void View_Area(bool bView, bool bMyArea)
	{
		Area_Block_Ani aAreaAni=m_objArea.GetComponent<Area_Block_Ani>();
		
		aAreaAni.Set_Build(this);
		
		m_nSAGapZ= m_nSAGapX=m_nSGapZ=m_nSGapX=0;
		m_nEAGapZ= m_nEAGapX=m_nEGapZ=m_nEGapX=2;
		m_bAreaBuild = bMyArea;
		m_bGuildAreaCheck = false;
		m_nToolIdx= 0;
		m_objArea.SetActive(bView);
		// Shields are hidden here; the next Update shows them again from their timers.
		m_objShild_All.SetActive(false);
		m_objShild_Scout.SetActive(false);
	}
	
	void Update()
	{
		if(m_pData == null) return;
		
		Set_State();
		Set_Fire();
		
		Check_FightEffAni();
		
        if(m_pData.eState == EMapObjState.EVENT)
		{
			Set_RebelShield();
		}
        else
		{
		    Set_Shield();
		}
	}
	
	void Set_State()
	{
		if(m_eobjState == m_pData.eState)
			return;
		
		m_eobjState = m_pData.eState;
	}
	
	void Set_Fire()
	{
		if(m_pData == null || m_aobjFire == null || m_aobjFire.Length <1 ) return;
		
		
		// Slot 0 is on while the end timer still reports time. Slot 1 is also on while the start
		// timer reads below twice the end-minus-start span, for example 120 for times 100 and 160.
		bool bFire = m_pData.pETime.Get_Time(true) > 0;
		
		int nEndMaxTime = (m_pData.pETime.m_nTime-m_pData.pSTime.m_nTime)*2;
		
		bool bStar = bFire ||  m_pData.pSTime.Get_Time(true) < nEndMaxTime;
		
		m_aobjFire[0].SetActive(bFire);
		m_aobjFire[1].SetActive(bStar);
	}
	
	/// <summary>
	/// In the EVENT state the full shield is tinted green on its particles and child mesh every
	/// frame.
	/// </summary>
	void Set_RebelShield()
	{
		m_objShild_All.SetActive(true);
		
		Color aColor = Color.green;
		m_objShild_All.GetComponent<ParticleSystem>().startColor = aColor;
		m_objShild_All.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].SetColor("_TintColor", aColor);
		m_objShild_All.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = aColor;
	}
	
	/// <summary>
	/// The scout shield is updated only while the full shield is off, so under a full shield it
	/// keeps its last state. The activeSelf checks avoid repeated SetActive calls.
	/// </summary>
	void Set_Shield()
	{
		if(m_pData.pEShild_All_Time.Get_Time(true)>0)
		{
			if(!m_objShild_All.activeSelf)
			   m_objShild_All.SetActive(true);
		}
		else
		{
			if(m_objShild_All.activeSelf)
			    m_objShild_All.SetActive(false);
			
			if(m_pData.pEShild_Scout_Time.Get_Time(true) > 0)
			{
				if(!m_objShild_Scout.activeSelf)
				    m_objShild_Scout.SetActive(true);
			}
			else if(m_objShild_Scout.activeSelf)
			{
				m_objShild_Scout.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Sets the fight effect every frame from the state that Set_State copied: on during ATK and
	/// ATK_IDLE.
	/// </summary>
	void Check_FightEffAni()
	{
		switch(m_eobjState)
		{
			case EMapObjState.ATK:
			case EMapObjState.ATK_IDLE:
				m_objFightEff.SetActive(true);
				break;
			default:
				m_objFightEff.SetActive(false);
				break;
		}
	}
}
