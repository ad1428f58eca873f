using System;
using Xunit;
using Xunit.Abstractions;

[Collection("Game")]
public class BattleTests
{
	readonly CitySession m_pCity;
	readonly ITestOutputHelper m_pOut;

	public BattleTests(CitySession pCity, ITestOutputHelper pOut)
	{
		m_pCity = pCity;
		m_pOut = pOut;
	}

	[Fact]
	public void Explore()
	{
		m_pCity.ToCity();
		TAIData pAI = GameMgr.Instance.m_pToolData.m_apAICorps[1][0];
		foreach (int[] cfg in new int[][] { new[]{1,150}, new[]{1,200}, new[]{1,300}, new[]{2,150}, new[]{2,200}, new[]{1,120} })
		{
			foreach (TAITroopData t in pAI.apTroop) { t.byLV = (sbyte)cfg[0]; t.nCnt = cfg[1]; }
			string s = "";
			for (int n = 0; n < 20; ++n)
			{
				Make_SimulData pSimul = new Make_SimulData();
				pSimul.Set_AtkUser(GameServerStandIn.Battle_Player(1001), 0);
				pSimul.Set_DefAI(1, 0);
				byte[] ab = pSimul.Get_SimulData();
				Simul_Result r = pSimul.m_pResult;
				int a = 0, d = 0; foreach (int c in r.m_pEnd[0].m_anCnt) d += c; foreach (int c in r.m_pEnd[1].m_anCnt) a += c;
				s += r.m_eWinPos + "/" + r.m_nTurnCnt + "/" + d + "/" + a + " ";
			}
			m_pOut.WriteLine("cfg " + cfg[0] + "x" + cfg[1] + ": " + s);
		}
	}
}
