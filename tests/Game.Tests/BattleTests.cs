using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The battle replay (job 35) started from the mail's report of the client's attack on an AI corps,
// through the player's commands against the server stand-in, which answers REQ_WAR_SIMUL_INFO with
// what the game's simulator (Make_SimulData) computes for the sides the war UID names; and the
// rules of the simulator the replay rests on.
[Collection("Game")]
public class BattleTests
{
	// The report's war UID: the client (uid 1001) attacking AI corps LV 1, index 0.
	const string		WAR_UID_HEX			= "00 00 01 00 e9 03 00 00";
	// The interface's first facing (War_BaseInter.m_nViewModeY 1: -90) and the next one right.
	const float			FIRST_YAW			= 270.0f;
	const float			RIGHT_YAW			= 180.0f;
	const float			YAW_TOLERANCE		= 5.0f;
	const int			ATK					= (int)EAtkPos.ATK;
	const int			DEF					= (int)EAtkPos.DEF;

	readonly CitySession m_pCity;

	public BattleTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void ReplayFromTheMailShowsTheComputedBattleAndLeavesToTheCity()
	{
		m_pCity.ToCity();
		int nLog = m_pCity.Log().Length;
		Open_Replay();
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_WAR_SIMUL_INFO(551) 8 B: " + WAR_UID_HEX + " "));

		// The AI corps (the defender, far stronger) wipes out the client's corps and keeps soldiers.
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Do("show").Contains("m_pLog/txtLog: 844\n"), CitySession.TIME_LIMIT));
		string strShow = m_pCity.Do("show");
		Assert.Contains("War_BaseInter/txtName: 1_0\n", strShow);
		Assert.Contains("War_BaseInter/txtName: Player1001\n", strShow);
		string[] astrGage = Get_Gages(strShow);
		Assert.NotEqual("0", astrGage[DEF]);
		Assert.Equal("0", astrGage[ATK]);

		m_pCity.Do("call War_BaseInter.BackBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(m_pCity.m_pHost.IS_City, CitySession.TIME_LIMIT));
		Assert.DoesNotMatch("(?m)^Exception: ", m_pCity.Log().Substring(nLog));
	}

	[Fact]
	public void TurningWaitsForTheCameraStopPausesAndPlayAfterTheEndReplays()
	{
		m_pCity.ToCity();
		Open_Replay();

		// While the opening camera move runs, a turn is ignored.
		Assert.True(m_pCity.m_pHost.RunUntil(() => Get_War() != null && Get_War().m_eState == EWarState.START, CitySession.TIME_LIMIT));
		m_pCity.Do("call War_BaseInter.TurnChange " + (int)EDirection.RIGHT);
		m_pCity.Do("wait 1");
		Assert.Equal(FIRST_YAW, Get_Yaw(m_pCity.Do("show")), YAW_TOLERANCE);

		// The pause holds the battle where it is.
		m_pCity.Do("call War_BaseInter.StopBtn");
		string[] astrPaused = Get_Gages(m_pCity.Do("show"));
		m_pCity.Do("wait 2");
		Assert.Equal(astrPaused, Get_Gages(m_pCity.Do("show")));
		Assert.NotEqual(EWarState.WAR_END, Get_War().m_eState);

		m_pCity.Do("call War_BaseInter.PlayBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => Get_War().m_eState == EWarState.WAR_END, CitySession.TIME_LIMIT));
		m_pCity.Do("call War_BaseInter.TurnChange " + (int)EDirection.RIGHT);
		m_pCity.Do("wait 2");
		string strShow = m_pCity.Do("show");
		Assert.Equal(RIGHT_YAW, Get_Yaw(strShow), YAW_TOLERANCE);
		Assert.Equal("0", Get_Gages(strShow)[ATK]);

		// After the end, play starts the battle over from its first troops.
		m_pCity.Do("call War_BaseInter.PlayBtn");
		Assert.Equal(new string[] { "3,200", "800" }, Get_Gages(m_pCity.Do("show")));
		m_pCity.Do("call War_BaseInter.PlayBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => Get_War().m_eState == EWarState.WAR_END, CitySession.TIME_LIMIT));
		Assert.Equal("0", Get_Gages(m_pCity.Do("show"))[ATK]);

		m_pCity.Do("call War_BaseInter.BackBtn");
		m_pCity.m_pHost.RunUntil(m_pCity.m_pHost.IS_City, CitySession.TIME_LIMIT);
	}

	[Fact]
	public void SimulationWinnerKeepsSoldiersAndEachSideCountsItsLosses()
	{
		m_pCity.ToCity();
		// Two players' corps, the defender's twice as many.
		TRankInfo pAtk = GameServerStandIn.Battle_Player(1001);
		TRankInfo pDef = GameServerStandIn.Battle_Player(1002);
		foreach (TCorpsTroop pTroop in pDef.apCorps[0].apCorpsTroop)
			pTroop.nMaxNum = pTroop.nNum = 2 * pTroop.nNum;
		Make_SimulData pSimul = new Make_SimulData();
		pSimul.Set_DefUser(pDef, 0, new long[4]);
		pSimul.Set_AtkUser(pAtk, 0);
		pSimul.Get_SimulData();
		Simul_Result pResult = pSimul.m_pResult;

		Assert.Equal(EAtkPos.DEF, pResult.m_eWinPos);
		Assert.True(pResult.m_pServival[DEF].m_anCnt.Sum() > 0);
		Assert.Equal(0, pResult.m_pServival[ATK].m_anCnt.Sum());
		for (int i = 0; i < (int)EAtkPos.HOME; ++i)
		{
			// The attacker's survivors and injured make up the troops it sent; the defender's
			// injured are 30% of its losses, the rest of them died.
			Assert.Equal(pResult.m_pStart[ATK].m_anCnt[i], pResult.m_pServival[ATK].m_anCnt[i] + pResult.m_pInjury[ATK].m_anCnt[i]);
			Assert.Equal((pResult.m_pStart[DEF].m_anCnt[i] - pResult.m_pEnd[DEF].m_anCnt[i]) * 300 / 1000, pResult.m_pInjury[DEF].m_anCnt[i]);
		}
	}

	// The mail's AI tab, the fight report (below the mail area's exploration report), its replay
	// button; runs until the WAR scene is up.
	void Open_Replay()
	{
		m_pCity.Do("call Inter_Base.Go_Post");
		if (m_pCity.Do("show").Contains("popup: Msg_OK #" + (int)EPopUpMsg.MAIL_Alram_text))
			m_pCity.Do("call Msg_OK.OKBtn");
		m_pCity.Do("call Inter_Post_List.ChangeList " + (int)EPostKind.AI);
		m_pCity.Do("wait 0.2");
		m_pCity.Do("call Post_List_Item#1.View_DetailInfo");
		Assert.Contains("Post_Detail_Info_AI_Normal_Title_ListItem(Clone)/txtInfo: 1_0 Lv.1 294\n", m_pCity.Do("show"));
		m_pCity.Do("call Post_Detail_Info_AI_Normal_Title_ListItem.View_War");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_SIMUL_INFO));
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Do("show").StartsWith("> show\nscene: 6 WAR\n"), CitySession.TIME_LIMIT));
	}

	static War Get_War()
	{
		return GameMgr.Instance.m_pWarMgr;
	}

	// The troop totals of the two sides' gauges, defender first.
	static string[] Get_Gages(string strShow)
	{
		return Regex.Matches(strShow, "/txtGageValue: (.*)\n").Select(m => m.Groups[1].Value).ToArray();
	}

	static float Get_Yaw(string strShow)
	{
		Match pMatch = Regex.Match(strShow, @"camera: \([^,]+, ([^,]+), [^)]+\)");
		Assert.True(pMatch.Success, strShow);
		return float.Parse(pMatch.Groups[1].Value, CultureInfo.CurrentCulture);
	}
}
