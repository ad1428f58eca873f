using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of interface effects under one canvas layer (InterPopup holds one for the building icons
/// and one above the screens). Each kind has its prefab in m_atfPrefab, indexed by EInter_EffType;
/// a hidden instance of the kind is reused before a new one is made. The building panels belong to
/// their plot: a plot always gets back its own instance, so it can tell when the panel was hidden.
/// </summary>
public class Inter_EffMgr : Mgr
{
	[SerializeField]
	private Transform[]		m_atfPrefab;

	private Dictionary<Transform, object>	m_dicOwner = new Dictionary<Transform, object>();

	/// <summary>
	/// aobjValue per kind:
	/// Get_Res { EResItem, Vector3 start, Vector3 end } (pCB runs on arrival);
	/// Get_Cnt { Vector3 start, int mode, value, Color }: mode 0 shows value as a count, mode 1 as
	/// text;
	/// Build_TimeInfo and Build_StateIcon { TileInfo };
	/// TutoEff { Transform target, Vector3 offset }.
	/// </summary>
	public Transform Start_Eff(EInter_EffType eType, object[] aobjValue, NoParamDelegate pCB = null)
	{
		object objOwner = null;
		if (eType == EInter_EffType.Build_TimeInfo || eType == EInter_EffType.Build_StateIcon)
		{
			objOwner = aobjValue[0];
		}

		Transform tfEff = Get_Eff(eType, objOwner);
		if (tfEff == null)
		{
			return null;
		}

		switch (eType)
		{
			case EInter_EffType.Get_Res:
				tfEff.GetComponent<Get_Res>().Start_Eff((EResItem)aobjValue[0], (Vector3)aobjValue[1], (Vector3)aobjValue[2], pCB);
				break;

			case EInter_EffType.Get_Cnt:
				{
					Get_Cnt pCnt = tfEff.GetComponent<Get_Cnt>();
					if (System.Convert.ToInt32(aobjValue[1]) == 1)
						pCnt.Start_Eff((Vector3)aobjValue[0], aobjValue[2].ToString(), (Color)aobjValue[3]);
					else
						pCnt.Start_Eff((Vector3)aobjValue[0], System.Convert.ToInt64(aobjValue[2]), (Color)aobjValue[3]);
				}
				break;

			case EInter_EffType.Build_TimeInfo:
				tfEff.GetComponent<Build_TimeInfo>().Start_Eff((TileInfo)aobjValue[0]);
				break;

			case EInter_EffType.Build_StateIcon:
				tfEff.GetComponent<Build_StateIcon>().Start_Eff((TileInfo)aobjValue[0]);
				break;

			case EInter_EffType.TutoEff:
				tfEff.GetComponent<TutoEff>().Start_Eff(aobjValue);
				break;
		}

		return tfEff;
	}

	/// <summary>
	/// Hides every effect of this layer; the instances stay for reuse.
	/// </summary>
	public void Eff_Destroy_All()
	{
		for (int i = transform.childCount - 1; i > -1; i--)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	private Transform Get_Eff(EInter_EffType eType, object objOwner)
	{
		int nType = (int)eType;
		if (m_atfPrefab == null || nType < 0 || nType >= m_atfPrefab.Length || m_atfPrefab[nType] == null)
		{
			return null;
		}

		// Instances are named after their kind, so a hidden one of the same kind can be found.
		string strName = eType.ToString();
		for (int i = transform.childCount - 1; i > -1; i--)
		{
			Transform tfChild = transform.GetChild(i);
			if (tfChild.name != strName)
			{
				continue;
			}

			object objChildOwner;
			m_dicOwner.TryGetValue(tfChild, out objChildOwner);
			if (objChildOwner != objOwner)
			{
				continue;
			}

			// An owned instance is handed back even while shown, so it is restarted, not doubled.
			if (objOwner != null || !tfChild.gameObject.activeSelf)
			{
				return tfChild;
			}
		}

		Transform tfEff = Instantiate(m_atfPrefab[nType]) as Transform;
		tfEff.name = strName;
		tfEff.SetParent(transform);
		tfEff.localScale = Vector3.one;
		tfEff.gameObject.SetActive(false);
		if (objOwner != null)
		{
			m_dicOwner[tfEff] = objOwner;
		}
		return tfEff;
	}
}
