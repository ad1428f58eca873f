/*
 * Shows the two sides of one battle from a war record, with a profile image and name for each
 * side. When the scout level allows it, the button loads that battle's simulation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;

public class War_Vs_ListItem : Mgr 
{

	[SerializeField]
	private SUI m_sUI;

	private Post_WarMng m_pWCWar;

	private int m_nVsPos;
	private int m_nScoutLv;

	public void Set_Data(Post_WarMng pWar, int nPos, int nScoutLv)
	{
		m_pWCWar = pWar;
		m_nVsPos = nPos;
		m_nScoutLv = nScoutLv;

		// For each of the two guilds, the code searches the user list from the end for the ID
		// recorded for that side of battle nPos. A side with no match keeps its previous image and
		// name.
		for(int i = 0; i < 2; ++i)
		{
			Post_WarGuildInfo pGuild = pWar.m_apGuild[i];

			for(int j = pGuild.m_listUser.Count - 1; j > -1; --j)
			{
				Post_WarUserInfo pUser = pGuild.m_listUser[j];

				if(pWar.m_listWar[nPos].m_anUserID[i] == pUser.m_lUID)
				{
					m_pRes.Set_ProFileImg(pUser.m_lImgIdx, false, m_sUI.asUser[i].imgProfile);

					if(m_pMgr.Get_IDToType(pUser.m_lUID) == EWorldObj_Type.REBEL)
					{
						// Rebel names hold two colon-separated numbers. The first number is both
						// the outer m_apAIHwangCorps index and the level shown; the second is the
						// inner index. For example, "3:1" shows entry [3][1]'s name with "Lv.3".
						// With fewer than two parts, the name is left unchanged.
						string[] strNameArr = pUser.m_strName.Split(':');
						if(2 <= strNameArr.Length)
						{
							m_sUI.asUser[i].txtName.text = new StringBuilder().AppendFormat("{0} Lv.{1}", m_pTool.m_apAIHwangCorps[int.Parse(strNameArr[0])][int.Parse(strNameArr[1])].strName, int.Parse(strNameArr[0])).ToString();
						}
					}
					else
					{
						m_sUI.asUser[i].txtName.text = pUser.m_strName;
					}

					break;
				}
			}
		}
	}

	/// <summary>
	/// A scout level below 8 shows a center message and returns before any sound or loading.
	/// Otherwise, the battle's ID and the war's time go to Load_Simul.
	/// </summary>
	public void PlayBtn()
	{
		// 정찰레벨 체크
		if(8 > m_nScoutLv)
		{
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(122));
			return;
		}
		
		m_pSnd.PlayEffSound(1);
		m_pMgr.Load_Simul(m_pWCWar.m_listWar[m_nVsPos].m_lWarID, m_pWCWar.m_pSTime.m_nTime);
	}

	[Serializable]
	private struct SUI
	{
		public SUser[] asUser;
	}

	[Serializable]
	private struct SUser
	{
		public Image imgProfile;
		public Text txtName;
	}

}
