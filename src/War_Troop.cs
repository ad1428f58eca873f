using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One troop slot in the battle replay. It reads its army, counts, stats and general from the
/// battle data, shows its soldiers (War_Soldier children), and plays the log record of each turn
/// (Simul_TurnData): the trick it cast, the fire it took, then its attack. A near attack walks to
/// the target first, a ranged one shoots from where the troop stands; the soldiers killed are
/// taken off the target group when the attack ends.
/// </summary>
public class War_Troop : Mgr
{
	private const int STEP_START = 0;
	private const int STEP_MOVE = 1;
	private const int STEP_ATK = 2;
	private const int STEP_WAIT = 3;
	private const int STEP_END = 4;

	/// <summary>
	/// Skill sources of Simul_TurnData.m_bySkillPos.
	/// </summary>
	private const int SKILL_GEN = 1;
	private const int SKILL_TR = 2;
	private const int SKILL_ARMY = 3;

	[SerializeField]
	private float				m_fScale = 1.0f;
	/// <summary>
	/// Soldier models at full strength; the circle positions of War hold 12.
	/// </summary>
	[SerializeField]
	private int					m_nSoldierMax = 12;
	/// <summary>
	/// Distance a near attack stops from its target.
	/// </summary>
	[SerializeField]
	private float				m_fAtkDist = 6.0f;
	[SerializeField]
	private float				m_fAtkTime = 1.5f;
	[SerializeField]
	private float				m_fSkillTime = 1.0f;
	/// <summary>
	/// Marker shown while the troop is selected in the battle screen.
	/// </summary>
	[SerializeField]
	private GameObject			m_objSelect;

	[HideInInspector] public int				m_nPosition;
	[HideInInspector] public War_User			m_pMyUser;
	[HideInInspector] public War_Gen			m_pGen = new War_Gen();
	[HideInInspector] public EArmyType			m_eArmyType;
	[HideInInspector] public int				m_nLV;
	[HideInInspector] public int				m_nMaxTroopCnt;
	[HideInInspector] public int				m_nStartTroosCnt;
	[HideInInspector] public int				m_nNowTroopCnt;
	[HideInInspector] public int[]				m_anStat = new int[ETroopStat.MAX];
	[HideInInspector] public TArmyData			m_pTArmy;
	/// <summary>
	/// Turns left of the attack buff, and of each debuff (EDBuffPos).
	/// </summary>
	[HideInInspector] public int[]				m_anBuff = new int[1];
	[HideInInspector] public int[]				m_anDBuff = new int[EDBuffPos.MAX];
	[HideInInspector] public bool				m_bVanguard;
	/// <summary>
	/// Soldier run speed while walking to a target.
	/// </summary>
	[HideInInspector] public float				m_fFixStep;
	[HideInInspector] public int				m_nTotalDealing;
	[HideInInspector] public string				m_strToopName;

	[HideInInspector] public Simul_TurnData		m_pTurnData;
	[HideInInspector] public War_Troop			m_pTarTroop;
	/// <summary>
	/// True while the troop has no record this turn.
	/// </summary>
	[HideInInspector] public bool				m_bNotAction;
	[HideInInspector] public bool				m_bTurnEnd;

	private List<War_Soldier>	m_listSoldier = new List<War_Soldier>();
	private War_Soldier			m_pGenSoldier;
	private int					m_nAliveSoldier;
	private EWarTroopState		m_eState;
	private int					m_nStep;
	private float				m_fTime;
	private Vector3				m_v3MoveDest;
	private Vector3				m_v3BasePos;
	private Quaternion			m_qOriRotation;
	private bool				m_bOriRotation;
	private bool				m_bSevival;
	private bool				m_bDieLog;
	private bool				m_bAce;

	private War_Corps			m_pEnemyCorps { get { return m_pWar.m_apCorps[1 - (int)m_pMyUser.m_eAtkPos]; } }
	private War_Corps			m_pMyCorps { get { return m_pWar.m_apCorps[(int)m_pMyUser.m_eAtkPos]; } }

	//==============================================================================
	// 설정
	/// <summary>
	/// Clears the slot before the battle data is read into it.
	/// </summary>
	public void Init(int nPos)
	{
		m_nPosition = nPos;
		if (!m_bOriRotation)
		{
			m_qOriRotation = transform.localRotation;
			m_bOriRotation = true;
		}

		m_pGen.Init();
		m_eArmyType = EArmyType.NONE;
		m_nLV = 0;
		m_nMaxTroopCnt = m_nStartTroosCnt = m_nNowTroopCnt = 0;
		UtilClass.Initialize(m_anStat);
		m_pTArmy = null;
		m_bVanguard = false;
		m_nTotalDealing = 0;
		m_strToopName = string.Empty;

		InitReplay();
	}

	/// <summary>
	/// Reads the troop block (max and start count, army type and level, stats, general) as
	/// Make_SimulData writes it. bLoadChar also makes the soldier models at once.
	/// </summary>
	public void Set_Data(War_User pUser, DataParser pData, bool bLoadChar = false)
	{
		m_pMyUser = pUser;

		m_nMaxTroopCnt = pData.ReadInt32();
		m_nStartTroosCnt = pData.ReadInt32();
		m_nNowTroopCnt = m_nStartTroosCnt;
		m_eArmyType = (EArmyType)pData.ReadInt8();
		m_nLV = pData.ReadInt8();

		for (int i = 0; i < ETroopStat.MAX; i++)
		{
			m_anStat[i] = pData.ReadInt32();
		}

		m_pGen.Set_Data(pData);

		m_pTArmy = m_pTool.m_apArmy[(int)m_eArmyType][m_nLV];
		m_fFixStep = m_pTArmy.bySpeed;
		m_strToopName = (m_pGen.m_nIdx > 0) ? m_pGen.m_pTGen.strName : m_pTArmy.strName;

		m_v3BasePos = transform.localPosition;

		if (bLoadChar)
		{
			Load_ArmyChar();
		}
	}

	/// <summary>
	/// Makes the soldier models: up to m_nSoldierMax in a block of rows of four, fewer for a small
	/// troop, and the general in front when there is one.
	/// </summary>
	public void Load_ArmyChar()
	{
		for (int i = m_listSoldier.Count - 1; i > -1; i--)
		{
			if (m_listSoldier[i] != null)
				Destroy(m_listSoldier[i].gameObject);
		}
		m_listSoldier.Clear();
		if (m_pGenSoldier != null)
		{
			Destroy(m_pGenSoldier.gameObject);
			m_pGenSoldier = null;
		}
		m_nAliveSoldier = 0;

		if (m_pTArmy == null || m_nStartTroosCnt < 1) return;

		string strPath = string.Format("3D/War/Army_{0}", m_pTArmy.byImgIdx);

		if (m_pGen.m_nIdx > 0)
		{
			m_pGenSoldier = Add_Soldier(strPath, -1, new Vector3(0.0f, 0.0f, 3.0f), m_fScale * 1.2f);
		}

		int nCnt = m_nStartTroosCnt < m_nSoldierMax ? m_nStartTroosCnt : m_nSoldierMax;
		for (int i = 0; i < nCnt; i++)
		{
			int nRow = i / 4;
			int nCol = i % 4;
			War_Soldier pSoldier = Add_Soldier(strPath, i, new Vector3((nCol - 1.5f) * 2.0f, 0.0f, -nRow * 2.0f), m_fScale);
			if (pSoldier != null) m_listSoldier.Add(pSoldier);
		}

		m_nAliveSoldier = m_listSoldier.Count;
		Set_AliveSoldier();
	}

	private War_Soldier Add_Soldier(string strPath, int nPos, Vector3 v3BasePos, float fScale)
	{
		GameObject objSoldier = m_pUtil.LoadPrefab(strPath, true, transform);
		if (objSoldier == null) return null;

		War_Soldier pSoldier = objSoldier.GetComponent<War_Soldier>();
		if (pSoldier == null) return null;

		pSoldier.Set_InTroopPos(this, nPos, fScale);
		// Soldier.Set_BasePos scales the offset by its own scale, so it is given unscaled.
		pSoldier.Set_BasePos(v3BasePos);
		pSoldier.Set_BasePos();
		pSoldier.Change_Weapon(Get_AtkType());
		return pSoldier;
	}

	/// <summary>
	/// Puts the troop back to its state before the first turn, for a replay.
	/// </summary>
	public void InitReplay()
	{
		UtilClass.Initialize(m_anBuff);
		UtilClass.Initialize(m_anDBuff);
		m_pTurnData = null;
		m_pTarTroop = null;
		m_bNotAction = true;
		m_bTurnEnd = false;
		m_bSevival = false;
		m_bDieLog = false;
		m_bAce = false;
		m_nStep = STEP_END;
		m_eState = EWarTroopState.IDLE;
		m_nNowTroopCnt = m_nStartTroosCnt;
		m_nTotalDealing = 0;

		if (m_bOriRotation)
		{
			transform.localPosition = m_v3BasePos;
			transform.localRotation = m_qOriRotation;
		}

		for (int i = m_listSoldier.Count - 1; i > -1; i--)
		{
			if (m_listSoldier[i] != null)
				m_listSoldier[i].InitReplay();
		}
		if (m_pGenSoldier != null) m_pGenSoldier.InitReplay();
		m_nAliveSoldier = m_listSoldier.Count;

		Set_Select(false);
	}

	public void Set_Army_Ori_Rotation()
	{
		transform.localRotation = m_qOriRotation;
	}

	public void Set_Select(bool bSelect)
	{
		if (m_objSelect != null)
		{
			m_objSelect.SetActive(bSelect);
		}
	}

	/// <summary>
	/// Name for the battle log, coloured by side.
	/// </summary>
	public string Get_LogName()
	{
		string strColor = (m_pMyUser != null && m_pMyUser.m_eAtkPos == EAtkPos.DEF) ? "#6FB7FF" : "#FF6F6F";
		return string.Format("<Color={0}>{1}</Color>", strColor, m_strToopName);
	}

	//==============================================================================
	// 턴
	/// <summary>
	/// A new turn begins: the previous record is dropped and the buffs lose a turn.
	/// </summary>
	public void TurnData_Init()
	{
		m_pTurnData = null;
		m_bNotAction = true;
		m_bTurnEnd = false;
		m_nStep = STEP_END;

		if (m_anBuff[0] > 0) m_anBuff[0]--;
		for (int i = 0; i < m_anDBuff.Length; i++)
		{
			if (m_anDBuff[i] < 1) continue;

			m_anDBuff[i]--;
			if (m_anDBuff[i] == 0 && m_nNowTroopCnt > 0)
			{
				if (i == EDBuffPos.HOLAN) Talk(m_pStr.HolanEndTalk());
				if (i == EDBuffPos.FIRE) Talk(m_pStr.FireEndTalk());
			}
		}
	}

	/// <summary>
	/// The record of this troop for the current turn.
	/// </summary>
	public void Set_TurnData(Simul_TurnData pData)
	{
		m_pTurnData = pData;
		m_bNotAction = false;
		m_bTurnEnd = false;
		m_nStep = STEP_START;
		m_fTime = 0.0f;

		for (int i = 0; i < ETroopStat.MAX; i++)
		{
			m_anStat[i] = pData.m_anStat[i];
		}

		m_pTarTroop = null;
		if (pData.m_pAtk.m_byTarget > -1)
		{
			m_pTarTroop = m_pEnemyCorps.m_apTroop[pData.m_pAtk.m_byTarget];
		}
	}

	/// <summary>
	/// True once the troop's record of this turn has played out.
	/// </summary>
	public bool IS_TURN_END()
	{
		return m_pTurnData == null || m_bTurnEnd;
	}

	public void State_Change(EWarTroopState eState)
	{
		m_eState = eState;

		int nTarCnt = 1;
		if (eState == EWarTroopState.ATK && m_pTurnData != null)
		{
			// Soldiers spread on a circle when the hit covers several troops.
			nTarCnt = 0;
			for (int i = 0; i < 4; i++)
			{
				if (m_pTurnData.m_pAtk.m_anValue[i] > 0) nTarCnt++;
			}
		}

		for (int i = m_listSoldier.Count; i > -1; i--)
		{
			War_Soldier pSoldier = (i == m_listSoldier.Count) ? m_pGenSoldier : m_listSoldier[i];
			if (pSoldier == null) continue;

			if (eState == EWarTroopState.ATK)
			{
				pSoldier.Change_Weapon(m_pTurnData != null ? m_pTurnData.m_eAtkType : Get_AtkType());
				pSoldier.Set_TarTroopCnt(nTarCnt);
			}
			pSoldier.Set_StateChange(eState);
		}
	}

	/// <summary>
	/// Target of a near attack: the meeting point when the target walks to this troop as well,
	/// otherwise a spot m_fAtkDist in front of the target.
	/// </summary>
	public void Search_MoveWay()
	{
		if (m_nStep != STEP_MOVE || m_pTarTroop == null) return;

		Vector3 v3My = transform.position;
		Vector3 v3Tar = m_pTarTroop.transform.position;
		Vector3 v3Dir = (v3Tar - v3My).normalized;
		float fDist = m_fAtkDist * m_fScale;

		if (m_pTarTroop.m_pTarTroop == this && m_pTarTroop.m_nStep == STEP_MOVE)
		{
			Vector3 v3Mid = (v3My + v3Tar) * 0.5f;
			m_v3MoveDest = v3Mid - v3Dir * (fDist * 0.5f);
		}
		else
		{
			m_v3MoveDest = v3Tar - v3Dir * fDist;
		}

		// A troop already close enough does not step back.
		if (Vector3.Distance(v3My, v3Tar) <= fDist)
		{
			m_v3MoveDest = v3My;
		}
	}

	public void Move()
	{
		if (m_nStep != STEP_MOVE) return;

		float fStep = (m_fFixStep < 5.0f ? 5.0f : m_fFixStep) * Time.deltaTime;
		Vector3 v3Pos = Vector3.MoveTowards(transform.position, m_v3MoveDest, fStep);
		if (v3Pos != transform.position)
		{
			transform.LookAt(new Vector3(m_v3MoveDest.x, transform.position.y, m_v3MoveDest.z));
		}
		transform.position = v3Pos;

		if (Vector3.Distance(transform.position, m_v3MoveDest) < 0.1f)
		{
			Start_Atk();
		}
	}

	/// <summary>
	/// Plays the record step by step.
	/// </summary>
	public void Process()
	{
		if (m_pTurnData == null || m_bTurnEnd) return;

		// A troop killed earlier in the turn still deals its recorded damage at once.
		if (m_nNowTroopCnt < 1 && m_nStep < STEP_END)
		{
			if (m_nStep == STEP_START) Play_Start();
			Atk_End();
			m_nStep = STEP_END;
		}

		switch (m_nStep)
		{
			case STEP_START:
				Play_Start();
				break;

			case STEP_MOVE:
				// Without a target left to walk to, the attack starts where the troop stands.
				if (m_pTarTroop == null) Start_Atk();
				break;

			case STEP_ATK:
				m_fTime += Time.deltaTime;
				if (m_pTarTroop != null)
				{
					transform.LookAt(new Vector3(m_pTarTroop.transform.position.x, transform.position.y, m_pTarTroop.transform.position.z));
				}
				if (m_fTime >= m_fAtkTime)
				{
					Atk_End();
					m_nStep = STEP_END;
				}
				break;

			case STEP_WAIT:
				m_fTime += Time.deltaTime;
				if (m_fTime >= m_fSkillTime)
				{
					m_nStep = STEP_END;
				}
				break;

			case STEP_END:
				m_bTurnEnd = true;
				State_Change(EWarTroopState.IDLE);
				break;
		}
	}

	/// <summary>
	/// The survival shield lasts until the troop's own turn has played.
	/// </summary>
	public void Init_SevivalState()
	{
		if (m_bSevival && m_bTurnEnd)
		{
			m_bSevival = false;
		}
	}

	/// <summary>
	/// Logs the troop once, in the turn it is wiped out.
	/// </summary>
	public void Die_LogMsg()
	{
		if (m_bDieLog || m_nStartTroosCnt < 1 || m_nNowTroopCnt > 0) return;

		m_bDieLog = true;
		m_pWar.Add_Log(string.Format("{0} 0/{1}", Get_LogName(), m_pUtil.CommaValue(m_nStartTroosCnt)));
	}

	/// <summary>
	/// The battle is over: the troop stops where it is.
	/// </summary>
	public void Play_End()
	{
		m_nStep = STEP_END;
		m_bTurnEnd = true;
		m_pTarTroop = null;
		State_Change(EWarTroopState.IDLE);
	}

	/// <summary>
	/// Ranged shot of one soldier (animation event): a projectile of the army's kind from the
	/// soldier to a point in the target troop.
	/// </summary>
	public void Set_FarEff(Transform tfSoldier, float fScale)
	{
		if (m_pTarTroop == null || m_pTArmy == null) return;

		Vector3 v3Start = tfSoldier.position + new Vector3(0.0f, fScale, 0.0f);
		Vector3 v3End = m_pTarTroop.transform.position + new Vector3(m_pUtil.GetRandomM(-3.0f, 3.0f), 0.0f, m_pUtil.GetRandomM(-3.0f, 3.0f));

		switch (m_pTArmy.byImgIdx)
		{
			case 0: m_pWar.Start_Eff(EWarEffKind.NEAR_ARMY_0_FAR_ATK, v3Start, v3End, null, 0, fScale, Color.white); break;
			case 1:
				m_pWar.Start_Eff(EWarEffKind.NEAR_ARMY_1_FAR_ATK_0, v3Start, v3End, null, 0, fScale, Color.white);
				m_pWar.Start_Eff(EWarEffKind.NEAR_ARMY_1_FAR_ATK_1, v3Start, v3End, null, 0, fScale, Color.white);
				break;
			case 2: m_pWar.Start_Eff(EWarEffKind.CAVALRY_0_FAR_ATK, v3Start, v3End, null, 0, fScale, Color.white); break;
			case 3: m_pWar.Start_Eff(EWarEffKind.CAVALRY_1_FAR_ATK, v3Start, v3End, null, 0, fScale, Color.white); break;
			case 4: m_pWar.Start_Eff(EWarEffKind.ARCHER_0_FAR_ATK, v3Start, v3End, null, 0, fScale, Color.white); break;
			case 5: m_pWar.Start_Eff(EWarEffKind.ARCHER_1_FAR_ATK, v3Start, v3End, null, 0, fScale, Color.white); break;
			case 6: m_pWar.Start_Eff(EWarEffKind.WIZARD_0_FAR_ATK, v3Start, v3End, null, 0, fScale, Color.white); break;
			case 7: m_pWar.Start_Eff(EWarEffKind.WIZARD_1_FAR_ATK, v3Start, v3End, null, 0, fScale, Color.white); break;
		}
	}

	//==============================================================================
	// 내부
	/// <summary>
	/// Start of the record: the vanguard's opening call, the trick, the fire damage, then the way
	/// to the attack.
	/// </summary>
	private void Play_Start()
	{
		m_fTime = 0.0f;

		if (m_bVanguard && !m_bAce)
		{
			m_bAce = true;
			m_pWar.Start_Eff(EWarEffKind.ACE, transform.position, (object)transform);
			Talk(m_pStr.AceTalk());
		}

		if (m_pTurnData.m_bySkillPos > 0)
		{
			Play_Skill();
		}

		// The simulator records fire even when the survival trick of the same turn blocked it.
		if (m_pTurnData.m_nFireDamage > 0 && !m_bSevival)
		{
			Set_Damage(m_pTurnData.m_nFireDamage, new Color(1.0f, 0.5f, 0.0f));
		}

		if (m_pTarTroop == null || m_nNowTroopCnt < 1)
		{
			m_nStep = STEP_WAIT;
			return;
		}

		if (m_pTurnData.m_eAtkType == EAtkType.NEAR)
		{
			m_nStep = STEP_MOVE;
			State_Change(EWarTroopState.MOVE);
			if (m_pUtil.GetRandomM(0, 3) == 0) Talk(m_pStr.NearAtkTalk());
		}
		else
		{
			if (m_pUtil.GetRandomM(0, 3) == 0) Talk(m_pStr.FarAtkTalk());
			Start_Atk();
		}
	}

	/// <summary>
	/// Shows the trick of the record and puts its buff or debuff on the troops it hit.
	/// </summary>
	private void Play_Skill()
	{
		int nKind = m_pTurnData.m_nSkillValue;
		TSkillData pSkill = Get_Skill(m_pTurnData.m_bySkillPos);
		if (pSkill != null && !string.IsNullOrEmpty(pSkill.strTalk))
		{
			Talk(pSkill.strTalk);
		}

		sbyte byTarget = m_pTurnData.m_pBuff.m_byTarget;
		if (byTarget < 0) return;

		bool bSelf = nKind == ESkillKind.TRICK_BUF_GOMU_ACTIVE || nKind == ESkillKind.SEVIVAL_ACTIVE || nKind == ESkillKind.DEBUF_CANCEL_ACTIVE;
		War_Corps pCorps = bSelf ? m_pMyCorps : m_pEnemyCorps;
		int nDBuff = Simul_TurnData.Get_DBuffPos(nKind);

		int nStart = byTarget / 4 * 4;
		for (int i = 0; i < 4; i++)
		{
			int nTurn = m_pTurnData.m_pBuff.m_anValue[i];
			if (nTurn < 1) continue;

			War_Troop pTroop = pCorps.m_apTroop[nStart + i];
			if (!pTroop.gameObject.activeSelf) continue;

			switch (nKind)
			{
				case ESkillKind.TRICK_BUF_GOMU_ACTIVE:
					pTroop.m_anBuff[0] = nTurn;
					m_pWar.Start_Eff(EWarEffKind.GOMU, pTroop.transform.position, pTroop.transform.position + pTroop.transform.forward, null, 0, m_fScale, Color.white);
					break;
				case ESkillKind.SEVIVAL_ACTIVE:
					pTroop.m_bSevival = true;
					pTroop.Talk(m_pStr.SevivalTalk());
					break;
				case ESkillKind.DEBUF_CANCEL_ACTIVE:
					UtilClass.Initialize(pTroop.m_anDBuff);
					pTroop.Talk(m_pStr.DBuffCancelTalk());
					break;
				case ESkillKind.BUF_CANCEL_ACTIVE:
					UtilClass.Initialize(pTroop.m_anBuff);
					break;
				default:
					if (nDBuff < 0) break;
					pTroop.m_anDBuff[nDBuff] = nTurn;
					m_pWar.Start_Eff(EWarEffKind.DEBUFF, pTroop.transform.position, pTroop.transform.position + pTroop.transform.forward, null, 0, m_fScale, Color.white);
					pTroop.Talk(nDBuff == EDBuffPos.FIRE ? m_pStr.DBuffFireTalk() : m_pStr.DBuffPosupTalk());
					break;
			}
		}
	}

	private void Start_Atk()
	{
		m_nStep = STEP_ATK;
		m_fTime = 0.0f;
		State_Change(EWarTroopState.ATK);
	}

	/// <summary>
	/// The attack lands: each troop of the target group loses the soldiers recorded for it.
	/// </summary>
	private void Atk_End()
	{
		if (m_pTurnData == null || m_pTurnData.m_pAtk.m_byTarget < 0) return;

		War_Corps pCorps = m_pEnemyCorps;
		int nStart = m_pTurnData.m_pAtk.m_byTarget / 4 * 4;
		int nTotal = 0;
		for (int i = 0; i < 4; i++)
		{
			int nKill = m_pTurnData.m_pAtk.m_anValue[i];
			if (nKill < 1) continue;

			War_Troop pTroop = pCorps.m_apTroop[nStart + i];
			int nDone = pTroop.Set_Damage(nKill, m_pTurnData.m_bCri ? Color.yellow : Color.red);
			nTotal += nDone;

			m_pWar.Add_Log(string.Format("{0} > {1} -{2}", Get_LogName(), pTroop.Get_LogName(), m_pUtil.CommaValue(nDone)));
		}

		m_nTotalDealing += nTotal;
	}

	/// <summary>
	/// Takes nDamage soldiers off the troop (not below 0), shows the number and lets soldier models
	/// fall in proportion. Returns the soldiers actually lost.
	/// </summary>
	private int Set_Damage(int nDamage, Color color)
	{
		if (m_nNowTroopCnt < 1) return 0;

		if (nDamage > m_nNowTroopCnt) nDamage = m_nNowTroopCnt;
		m_nNowTroopCnt -= nDamage;

		m_pWar.Start_Eff(EWarEffKind.DAMAGE, transform.position + new Vector3(0.0f, 3.0f * m_fScale, 0.0f), (object)(-nDamage), color);

		Set_AliveSoldier();
		return nDamage;
	}

	/// <summary>
	/// Soldier models left standing: the same share of the models as of the soldiers, rounded up;
	/// the last models of the block fall first, and the general falls with the troop.
	/// </summary>
	private void Set_AliveSoldier()
	{
		int nAlive = 0;
		if (m_nStartTroosCnt > 0)
		{
			nAlive = (int)System.Math.Ceiling((double)m_listSoldier.Count * m_nNowTroopCnt / m_nStartTroosCnt);
		}

		while (m_nAliveSoldier > nAlive)
		{
			m_nAliveSoldier--;
			if (m_listSoldier[m_nAliveSoldier] != null)
				m_listSoldier[m_nAliveSoldier].StartDie();
		}

		if (m_nNowTroopCnt < 1 && m_pGenSoldier != null)
		{
			m_pGenSoldier.StartDie();
		}
	}

	private void Talk(string strTalk)
	{
		if (string.IsNullOrEmpty(strTalk)) return;

		m_pWar.Start_Eff(EWarEffKind.TALK, transform.position + new Vector3(0.0f, 4.0f * m_fScale, 0.0f), (object)strTalk, 2.0f, 0.0f);
	}

	private TSkillData Get_Skill(int nSrc)
	{
		switch (nSrc)
		{
			case SKILL_GEN:		return (m_pGen.m_nIdx > 0) ? m_pGen.m_pTSkill : null;
			case SKILL_TR:		return m_pGen.m_pTr.m_pTSkill;
			case SKILL_ARMY:	return (m_pTArmy != null) ? m_pTArmy.pTSkill : null;
		}
		return null;
	}

	/// <summary>
	/// Attack kind of the slot in the formation; ALL shoots for archers and wizards.
	/// </summary>
	private EAtkType Get_AtkType()
	{
		if (m_pMyUser == null) return EAtkType.NEAR;

		EAtkType eType = m_pMyCorps.m_pTFm.aeAtkType[m_nPosition];
		if (eType == EAtkType.ALL || eType == EAtkType.NONE)
		{
			eType = (m_eArmyType == EArmyType.ARCHER || m_eArmyType == EArmyType.WIZARD) ? EAtkType.FAR : EAtkType.NEAR;
		}
		return eType;
	}
}
