/*
 * Shows a resource tile on the world map and keeps its floating labels in step with its WC_Res
 * data. Set_Data binds the data and forces the next Update to rebuild everything. Each frame
 * Update rebuilds the level/name label and the corps count label when the count changes or the
 * data asks for it, and it toggles the fight effect when the state changes. It also adjusts label
 * offsets for big producers. Labels are created once through m_pWCObj.StartEff and reused
 * afterwards.
 */
using UnityEngine;

public class WorldObj_Res : WorldObj
{
	public WC_Res m_pData;
	
	private Transform	m_tfLvEff = null;
	private Transform	m_tfCnt = null;
	
	private int m_nCheckCnt = 0;
	private bool m_bSelected = false;
	
	public void LvEff_SetActive(bool bV)
	{		
		if(m_tfLvEff != null)
		    m_tfLvEff.gameObject.SetActive(bV);		
		if(m_tfCnt != null)
		    m_tfCnt.gameObject.SetActive(bV);
	}
	
	public void LvEff_Destroy()
	{
		if(m_tfLvEff != null)
			Destroy(m_tfLvEff.gameObject,0);
		if(m_tfCnt != null)
			Destroy(m_tfCnt.gameObject,0);
	}
	
	public void Menu_Selected(bool bV)
	{					
		m_bSelected = bV;
		
		if(m_tfLvEff != null)
  		  m_tfLvEff.GetComponent<CastleName>().Menu_Hide_NoMove(bV);
	}

	private void Awake()
    {
		m_eType = EWorldObj_Type.RES;
	}
	
	public void Set_Data(WC_Res pRes)
    {
		m_pData = pRes;
		
		m_pData.objLoad = this.gameObject;
		
		// Together with bReObjEff, this makes the next EffCheck rebuild the labels.
		m_nCheckCnt = -1;
		
		if(m_tfLvEff != null)
		   m_tfLvEff.gameObject.SetActive(true);
		m_pData.bReObjEff = true;
		
		
		// MAX is set so that Check_FightEffAni below applies the effect for the current state.
		m_eobjState = EMapObjState.MAX;
		
		//이펙트 처리
		Check_FightEffAni();
		
		// Only kinds ordered at or after SUPER_FOOD swap material; a COOL state shows the gray
		// material. Comparing by name avoids reassigning the same material every call.
		if(m_pData.eResKind >= EGatherKind.SUPER_FOOD )
		{
			SpriteRenderer aSpr = transform.GetChild(0).GetComponent<SpriteRenderer>();

			if(m_pData.eState== EMapObjState.COOL )
			{
				if( !aSpr.material.name.Equals( m_pRes.m_matGray.name ) )
					aSpr.material = m_pRes.m_matGray;
			}
			else
			{
				if( !aSpr.material.name.Equals( m_pRes.m_matSprite.name ) )
					aSpr.material = m_pRes.m_matSprite;
			}
		}
	}
	
	/// <summary>
	/// Skips the rebuild unless the corps count changed or a refresh was requested. The label
	/// values are level, building name and a relation code: 0 with no corps, 7 when one of the
	/// user's collecting corps targets this tile, otherwise 1, 2, 4, 5 or 6 from the guild
	/// relation.
	/// </summary>
	void EffCheck()
	{
		if(m_nCheckCnt == m_pData.nCorpsCnt && !m_pData.bReObjEff)
			return;
		
		m_nCheckCnt = m_pData.nCorpsCnt;
		m_pData.bReObjEff=false;
		
	
		object[] aValue = {m_pData.nLV, m_pData.pTBuild.strName, 0};
		
		int nFriendShip = 0;
		
		if(m_pData.nCorpsCnt >0)
		{
			for(int i=m_pUser.m_apCorps.Length-1; i>-1;--i)
			{
				if(m_pUser.m_apCorps[i].m_eState == ECorpsState.COLLECT
				   && m_pUser.m_apCorps[i].m_nTTileX == m_pData.nTileX
				   && m_pUser.m_apCorps[i].m_nTTileY == m_pData.nTileY
				   ) 
				{
					nFriendShip = 7;
					break;
				}
			}
		
			if( nFriendShip == 0)
			{
				switch(m_pUser.m_pGuild.Get_FriendShipNo(m_pData.nGID))
				{
				case EFriendshipGrade.FRIENDSHIP:
					nFriendShip = 1;
					break;
				case EFriendshipGrade.ENEMY:
					nFriendShip = 4;
					break;
				case EFriendshipGrade.ALLIANCE:
					nFriendShip = 2;
					break;
				case EFriendshipGrade.MYGUILD:
					nFriendShip = 5;
					break;
				default:
					nFriendShip = 6;
					break;
				}
			}
		}
		
		aValue[2] = nFriendShip;
		
		if(m_tfLvEff != null)
		{
			m_tfLvEff.gameObject.SetActive(true);
			CastleName aNameObj=m_tfLvEff.GetComponent<CastleName>();
			aNameObj.Set_Data(transform,aValue);
		}
		else
		{
			m_tfLvEff = m_pWCObj.StartEff(EWorldEff.CASTLE_NAME, transform, aValue, EWorldObj_Type.RES);
		}
		CastleName aReSprite = this.m_tfLvEff.GetComponent<CastleName>();
		
		// An existing count label is shown and updated only for the four big producer kinds and
		// hidden for the rest; a new one is created with its third value true for the ordinary
		// producer and cashpoint kinds.
		if(m_pData.nCorpsCnt >0)
		{
			aValue = new object[]{m_pData.nCorpsCnt,nFriendShip, false };
			
			if(m_tfCnt != null)
			{
				switch(m_pData.Get_BuildIdx())
				{
				case EBuildName.WORLD_BIG_PRODUCT_FOOD:
				case EBuildName.WORLD_BIG_PRODUCT_WOOD:
				case EBuildName.WORLD_BIG_PRODUCT_STONE:
				case EBuildName.WORLD_BIG_PRODUCT_IRON:
					m_tfCnt.gameObject.SetActive(true);
					m_tfCnt.GetComponent<CorpsCnt>().Set_Data(transform,aValue);
					break;
				default:
					aValue[2] = true;
					m_tfCnt.gameObject.SetActive(false);
					break;
				}
			}
			else
			{
				switch(m_pData.Get_BuildIdx())
				{
					case EBuildName.WORLD_PRODUCT_FOOD:
					case EBuildName.WORLD_PRODUCT_WOOD:
					case EBuildName.WORLD_PRODUCT_STONE:
					case EBuildName.WORLD_PRODUCT_IRON:
						aValue[2] = true;
						break;
					case EBuildName.WORLD_PRODUCT_REVERT_CASHPOINT:
						
						aValue[2] = true;
					break;
				}
				
				m_tfCnt = m_pWCObj.StartEff(EWorldEff.CORPS_CNT, transform, aValue, EWorldObj_Type.RES);
			}
		}
		else
		{
			// With no corps the count label is hidden and its reference dropped, so a later count
			// creates a new one.
			if(m_tfCnt != null) 
			{
				m_tfCnt.gameObject.SetActive(false);
				m_tfCnt = null;
			}
		}

		// Big producers stack the count label with a gauge above the name, or raise the name with
		// the big level style when there is no count label.
		switch(m_pData.Get_BuildIdx())
		{
			case EBuildName.WORLD_BIG_PRODUCT_FOOD:
			case EBuildName.WORLD_BIG_PRODUCT_WOOD:
			case EBuildName.WORLD_BIG_PRODUCT_STONE:
			case EBuildName.WORLD_BIG_PRODUCT_IRON:
			
				//아래 if 문은 큰 자원지에 자원병 무주께 처리하는 과정이다.
				if(m_tfCnt != null)
				{
					m_tfCnt.GetComponent<CorpsCnt>().Set_Gap(new Vector3(0,20,0));
					m_tfCnt.GetComponent<CorpsCnt>().Set_Gage();
				}
				else
				{
					aReSprite.Set_Gap(new Vector3(0,15,0));
					aReSprite.Set_BigLv();
				}
			return;
			default:
				aReSprite.Set_Gap(new Vector3(-5,10,-5));
                if (m_tfCnt != null)
				    m_tfCnt.GetComponent<CorpsCnt>().Set_Gap(new Vector3(0,5,0));
			break;
		}
	}
	
	
	void Update()
	{
		// EffCheck runs before Swap_Lv_Cnt, so for big producers the count offset of 20 set in
		// EffCheck is replaced in the same frame by 15 when selected or 5 otherwise.
		EffCheck();
		Check_FightEffAni();
		Swap_Lv_Cnt();

		// Selection clears itself once interaction leaves Inter_BaseInter, so the offsets fall back to their
		// unselected values.
		if(m_bSelected && m_pInter.m_eState != EInterState.Inter_BaseInter)
		    m_bSelected = false;
	}

	void Swap_Lv_Cnt()
	{
		if(m_tfCnt != null)
		{
			switch(m_pData.Get_BuildIdx())
			{
			case EBuildName.WORLD_BIG_PRODUCT_FOOD:
			case EBuildName.WORLD_BIG_PRODUCT_WOOD:
			case EBuildName.WORLD_BIG_PRODUCT_STONE:
			case EBuildName.WORLD_BIG_PRODUCT_IRON:
				if(m_bSelected)
					m_tfCnt.GetComponent<CorpsCnt>().Set_Gap(new Vector3(0,15,0));
				else
				{
					m_tfCnt.GetComponent<CorpsCnt>().Set_Gap(new Vector3(0,5,0));
					m_tfLvEff.GetComponent<CastleName>().Set_Gap(new Vector3(0,25,0));
				}
				break;
			}
		}
	}
	
	public string Get_ObjName()
	{
		return m_pData.Get_ObjName();
	}

	
	/// <summary>
	/// Acts only when the data's state changes; the effect is shown during ATK and ATK_IDLE.
	/// </summary>
	void Check_FightEffAni()
	{
		if(m_eobjState == m_pData.eState)
			return;
		
		m_eobjState = m_pData.eState;
		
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
