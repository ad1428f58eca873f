/*
 * Creates the floating labels for world map objects from prefabs and parents them by object kind.
 */
using UnityEngine;

public class World_Eff : Mgr
{
	[SerializeField]
	Transform[] m_atfPrefab;	
	
	[SerializeField]
	Transform m_tfUserCastleList;

	[SerializeField]
	Transform m_tfGuildBuildList;
	
	[SerializeField]
	Transform m_tfMonsterList;
	
	[SerializeField]
	Transform m_tfResList;

	public CastleName m_pSelected_CastleName;

	public Guild_Build_Name m_pSelected_Guild_Build_Name;
	
	public Transform StartEff(EWorldEff eEff, Transform tfTarget, object[] aobjValue, EWorldObj_Type eWobjType)
	{
		// The prefab array is indexed by the EWorldEff value, so its order must match the enum.
		Transform aEffObj=Instantiate(m_atfPrefab[(int)eEff]) as Transform;
		
		switch(eWobjType)
		{
		case EWorldObj_Type.USER:
			aEffObj.SetParent(m_tfUserCastleList);
			break;
		case EWorldObj_Type.GUILD:
			aEffObj.SetParent(m_tfGuildBuildList);
			break;
		case EWorldObj_Type.MONSTER:
			aEffObj.SetParent(m_tfMonsterList);
			break;
		case EWorldObj_Type.RES:
			aEffObj.SetParent(m_tfResList);
			break;
		default:
			aEffObj.SetParent(transform);
			break;
		}
		
		// Each effect kind initialises its own component with the target and values. User castle
		// names are also fixed in place, and corps counts are moved under this object whatever the
		// type.
		switch(eEff)
		{
		case EWorldEff.CASTLE_NAME:
			CastleName aName = aEffObj.GetComponent<CastleName>();
			aName.Set_Data(tfTarget,aobjValue);
			if(eWobjType == EWorldObj_Type.USER)
			    aName.Menu_Fixed();
			break;
		case EWorldEff.DEFAULT_LV:
			MonsterLV aLV = aEffObj.GetComponent<MonsterLV>();
			aLV.Set_Data(tfTarget,aobjValue);
			break;
		case EWorldEff.GUILD_BUILD_NAME:
			Guild_Build_Name aName_or = aEffObj.GetComponent<Guild_Build_Name>();
			aName_or.Set_Data(tfTarget,aobjValue);
			break;
		case EWorldEff.CORPS_CNT:
			aEffObj.SetParent(transform);
			CorpsCnt aCorpsCnt = aEffObj.GetComponent<CorpsCnt>();
			aCorpsCnt.Set_Data(tfTarget,aobjValue);
			break;
		}
		// The effect is activated only after setup, then returned so callers can keep and reuse
		// it.
		aEffObj.gameObject.SetActive(true);
		return aEffObj;
	}
}
