/*
 * Sorts treasure lists and wraps one owned treasure. TrListSort stores the mode and direction in
 * static fields before List.Sort calls its comparison. Treasure keeps the server record and
 * resolves table and skill data from m_pTool. It derives stats and a display name, and sends sync,
 * break and enchant requests whose replies update it and the user's resources.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class TrListSort
{
	static int			m_nOrder;
	static ESortMode	m_eSort;

	/// <summary>
	/// The primary key compares next against before, so with order 0 larger values come first, and
	/// any other order flips this. For example, in GRADE mode with order 0, comparing grade 3 with
	/// grade 1 gives 1.CompareTo(3) = -1, so grade 3 sorts first. A missing skill compares as an
	/// empty name.
	/// </summary>
	static	int CompareTo(Treasure pBefore, Treasure pNext)
	{
		int nOrder = m_nOrder == 0 ? 1 : -1;

		TTreasureData pBTr = pBefore.m_pTTr;
		TTreasureData pNTr = pNext.m_pTTr;

		string strBSkill = string.Empty;
		string strNSkill = string.Empty;
		if(pBefore.m_pTSkill != null)
		{
			strBSkill = pBefore.m_pTSkill.strName;
		}
		if(pNext.m_pTSkill != null)
		{
			strNSkill = pNext.m_pTSkill.strName;
		}

		switch(m_eSort)
		{
		case ESortMode.GRADE:
			// Only the primary key and the final level tie-break follow the order. Whatever the
			// order, names sort ascending, skill names descending and table index ascending.
			if(pNTr.eGrade != pBTr.eGrade)
			{
				return pNTr.eGrade.CompareTo(pBTr.eGrade) * nOrder;
			}
			else if(pNTr.strName != pBTr.strName)
			{
				return pBTr.strName.CompareTo(pNTr.strName);
			}
			else if(strBSkill != strNSkill)
			{
				return strNSkill.CompareTo(strBSkill);
			}
			else if(pNext.m_nIdx != pBefore.m_nIdx)
			{
				return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);
			}
			return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;
		case ESortMode.LEVEL:
			// In this mode the grade tie-break is fixed descending, and the chain ends at the
			// index because levels are already equal.
			if(pNext.m_nLV != pBefore.m_nLV)
			{
				return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;
			}
			else if(pNTr.eGrade != pBTr.eGrade)
			{
				return pNTr.eGrade.CompareTo(pBTr.eGrade);
			}
			else if(pNTr.strName != pBTr.strName)
			{
				return pBTr.strName.CompareTo(pNTr.strName);
			}
			else if(strBSkill != strNSkill)
			{
				return strNSkill.CompareTo(strBSkill);
			}
			return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);
		case ESortMode.STRENGTH:
		{
			int Next = pNext.Get_Stat((int)EGenStat.STRENGTH);
			int Before = pBefore.Get_Stat((int)EGenStat.STRENGTH);
			if(Next != Before)
			{
				return Next.CompareTo(Before) * nOrder;
			}
			else if(pNTr.eGrade != pBTr.eGrade)
			{
				return pNTr.eGrade.CompareTo(pBTr.eGrade);
			}
			else if(pNTr.strName != pBTr.strName)
			{
				return pBTr.strName.CompareTo(pNTr.strName);
			}
			else if(strBSkill != strNSkill)
			{
				return strNSkill.CompareTo(strBSkill);
			}
			else if(pBefore.m_nIdx != pNext.m_nIdx)
			{
				return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);
			}
			return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;
		}
		case ESortMode.LEADERSHIP:
		{
			int Next = pNext.Get_Stat((int)EGenStat.LEADERSHIP);
			int Before = pBefore.Get_Stat((int)EGenStat.LEADERSHIP);
			if(Next != Before)
			{
				return Next.CompareTo(Before) * nOrder;
			}
			else if(pNTr.eGrade != pBTr.eGrade)
			{
				return pNTr.eGrade.CompareTo(pBTr.eGrade);
			}
			else if(pNTr.strName != pBTr.strName)
			{
				return pBTr.strName.CompareTo(pNTr.strName);
			}
			else if(strBSkill != strNSkill)
			{
				return strNSkill.CompareTo(strBSkill);
			}
			else if(pBefore.m_nIdx != pNext.m_nIdx)
			{
				return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);
			}
			return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;
		}

		case ESortMode.INTELLECT:
		{
			int Next = pNext.Get_Stat((int)EGenStat.INTELLECT);
			int Before = pBefore.Get_Stat((int)EGenStat.INTELLECT);
			if(Next != Before)
			{
				return Next.CompareTo(Before) * nOrder;
			}
			else if(pNTr.eGrade != pBTr.eGrade)
			{
				return pNTr.eGrade.CompareTo(pBTr.eGrade);
			}
			else if(pNTr.strName != pBTr.strName)
			{
				return pBTr.strName.CompareTo(pNTr.strName);
			}
			else if(strBSkill != strNSkill)
			{
				return strNSkill.CompareTo(strBSkill);
			}
			else if(pBefore.m_nIdx != pNext.m_nIdx)
			{
				return pBefore.m_nIdx.CompareTo(pNext.m_nIdx);
			}
			return pNext.m_nLV.CompareTo(pBefore.m_nLV) * nOrder;
		}
		}

		return 0;
	}

	/// <summary>
	/// Sets the static mode and order that CompareTo reads, since a Comparison delegate takes only
	/// the two items, then sorts pList in place.
	/// </summary>
	public static void ListSort(List<Treasure> pList, ESortMode eSort, int nOrder)
	{
		m_eSort = eSort;
		m_nOrder = nOrder;
		pList.Sort(CompareTo);
	}
}

public class Treasure : MgrClass
{
	public long	m_lUID;
	public int	m_nIdx;
	public int	m_nLV;
	public int	m_nSkill;
	public long	m_lGenUID;	//착용 장수

	public TTreasureData	m_pTTr
	{
		get{
			return m_pTool.m_apTr[m_nIdx];
		}
	}

	/// <summary>
	/// A skill number below 1 yields null, which the name getter and the sort treat as having no
	/// skill.
	/// </summary>
	public TSkillData		m_pTSkill
	{
		get{
			if(m_nSkill < 1)
			{
				return null;
			}
			return m_pTool.m_apSkill[m_nSkill];
		}
	}

	/// <summary>
	/// Copies every field from pTr into this treasure.
	/// </summary>
	public void CopyTo(Treasure pTr)
	{
		m_lUID = pTr.m_lUID;
		m_nIdx = pTr.m_nIdx;
		m_nLV = pTr.m_nLV;
		m_nSkill = pTr.m_nSkill;
		m_lGenUID = pTr.m_lGenUID;
	}

	NetDelegate		m_Sync_TrCB;
	NetDelegate		m_BreakCB;
	NetDelegate		m_EnchantCB;

	/// <summary>
	/// Reads in wire order: UID, wearer UID, table index, level and skill. Sync_Tr reloads the
	/// treasure through this method.
	/// </summary>
	public void DataLoad(DataParser pData)
	{
		m_lUID = pData.ReadInt64();
		m_lGenUID = pData.ReadInt64();
		m_nIdx = pData.ReadInt16();
		m_nLV = pData.ReadInt8();
		m_nSkill = pData.ReadInt16();
	}

	public int Get_Stat(int eStat, int nAddLV=0)
	{
		return m_pMula.Get_TrStat(eStat, m_nIdx, m_nLV + nAddLV);
	}

	public int Get_Stat_Base(int eStat)
	{
		return m_pMula.Get_TrStat(eStat, m_nIdx, 0);
	}

	/// <summary>
	/// The digit before the yellow star is the grade value plus 1, and a red suffix shows the level
	/// once it is above 0. Grade value 2 at level 3 gives "3&lt;color=#ffff00&gt;★&lt;/color&gt;
	/// Name&lt;color=#ff0000&gt; + 3&lt;/color&gt;".
	/// </summary>
	public string Get_Name(int nAddLV=0)
	{
		if(m_nLV+nAddLV > 0)
		{
			return new StringBuilder().AppendFormat("{2}<color=#ffff00>★</color> {0}<color=#ff0000> + {1}</color>", m_pTTr.strName, m_nLV+nAddLV, (int)m_pTTr.eGrade + 1).ToString();
		}
		return new StringBuilder().AppendFormat("{1}<color=#ffff00>★</color> {0}", m_pTTr.strName, (int)m_pTTr.eGrade + 1).ToString();
	}

	public	string	Get_SkillName()
	{
		if(m_pTSkill == null)
		{
			return m_pStr.Get_InterMsg(136);
		}
		return m_pTSkill.strName;
	}

	public int Get_DisassembleFoodCnt()
	{
		return m_pMula.Get_DisassembleFoodCnt(this);
	}

	public int Get_LvUpPrice()
	{
		return m_pMula.Get_LvUpFoodPrice(this);
	}

	/// <summary>
	/// pCB is optional and runs after success or failure. A successful reply reloads every field
	/// through DataLoad.
	/// </summary>
	public	void Sync_Tr(NetDelegate pCB=null)
	{
		m_Sync_TrCB = pCB;

		m_pNet.PushCmd(EProtocol.REQ_TREASURE_INFO_FROM_UID, true, new object[]{ m_lUID }, (NetData data, ushort ushOutCode)=>{
			switch(ushOutCode)
			{
			case NetErrorCode.EC_OK:
			{
				DataLoad(data.m_pData);
				break;
			}
			default:
				m_pNet.Start_ErrorMsg_Base();
				break;
			}
			if(m_Sync_TrCB != null)
			{
				m_Sync_TrCB.Invoke(ushOutCode);
			}
		});
	}

	/// <summary>
	/// On success the reply carries an integer that is passed to the callback and a new value for
	/// resource slot 0. On failure the treasure is resynced first, and the callback then receives
	/// -1.
	/// </summary>
	public void Break(NetDelegate pCB)
	{
		m_BreakCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_TREASURE_BREAK, true, new object[]{ m_lUID }, (NetData data, ushort ushOutCode)=>{
			switch(ushOutCode)
			{
			case NetErrorCode.EC_OK:
			{
				m_pSnd.PlayEffSound(6);
				int nEtcIdx = data.m_pData.ReadInt32();
				m_pUser.m_alRes[0] = data.m_pData.ReadInt64();
				m_BreakCB(nEtcIdx);
				break;
			}
			default:
				m_pNet.Start_ErrorMsg_Base();
				Sync_Tr((int nCode)=>{
					m_BreakCB(-1);
				});
				break;
			}
		});
	}

	/// <summary>
	/// Result codes 0, 1 and 2 all carry the new level, bag counts and resource slot 0. The wearing
	/// general is looked up before the level changes; any wearer triggers a recalculation of
	/// building skill values. For code 2 that general's treasure link is also cleared and the Break
	/// sound plays. Other codes resync and then pass the code on.
	/// </summary>
	public	void Enchant(bool bUseDef, NetDelegate pCB)
	{
		m_EnchantCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_TREASURE_ENCHANT, true, new object[]{ m_lUID , bUseDef, m_pUser.m_pTuto.m_bISTuto}, (NetData data, ushort ushOutCode)=>{

			switch(ushOutCode)
			{
			case 0:
			case 1:
			case 2:
			{
				General pGen = m_pUser.Search_UseTr_Gen(m_lUID);
				if(pGen != null)
				{
					if(ushOutCode == 2)
					{
						pGen.m_lTrUID = 0;
					}
					m_pUser.Calc_BuildSkillValue();
				}
				m_nLV = data.m_pData.ReadInt8();
				m_pUser.Sync_BagItemCnt(data.m_pData);
				m_pUser.m_alRes[0] = data.m_pData.ReadInt64();

				if(ushOutCode == 2)
				{
					m_pSnd.PlayEffSound(6);
				}

				m_EnchantCB(ushOutCode);
			}
				break;
			default:
				m_pNet.Start_ErrorMsg_Base();
				Sync_Tr((int nCode)=>{
					m_EnchantCB(ushOutCode);
				});
				break;
			}

			
		});
	}

	/// <summary>
	/// Decides by scanning the user's generals for this UID, not by reading m_lGenUID.
	/// </summary>
	public	bool IS_Use()
	{
		for(int i=m_pUser.m_listGen.Count-1; i>-1; i--)
		{
			if(m_pUser.m_listGen[i].m_lTrUID == m_lUID)
			{
				return true;
			}
		}

		return false;
	}
}
