/*
 * Manages a fixed set of 12 troop slots in a 2-by-6 grid that is mirrored by the side the user
 * attacks from. Set_Data sets the grid, reads the formation and then, in slot order, each active
 * troop's data from the parser. Slots whose formation attack type is NONE are deactivated, and
 * most other methods pass a call on to each active troop.
 */
using UnityEngine;

public class War_Corps : Mgr {

	public int m_nFormation;
	public War_Troop[] m_apTroop;
	[SerializeField]
	private float m_fTroopPosGap = 11.0f;
	private float[] m_afTroopPosX = new float[12];
	private float[] m_afTroopPosZ = new float[12];

	#region PROPERTY
	public TFormationData m_pTFm {
		// Looks up the formation table by the index read in Set_Data, so it is only meaningful
		// after that call.
		get { return m_pTool.m_apFormation[m_nFormation]; }
	}
	#endregion

	#region PUBLIC
	public void Set_Data(War_User pUser, DataParser pData) {
		// Positions must be computed before the loop below places each troop.
		this.Set_TroopsPos(pUser.m_eAtkPos);

		// Stream order matters: one formation byte, then data only for active slots; inactive
		// slots consume nothing.
		m_nFormation = pData.ReadInt8();
		for(int i = 0; i < 12; ++i) {
			m_apTroop[i].Init(i);

			m_apTroop[i].transform.localPosition = new Vector3(m_afTroopPosX[i], 0, m_afTroopPosZ[i]);

			if(EAtkType.NONE == m_pTFm.aeAtkType[i]) {
				m_apTroop[i].gameObject.SetActive(false);
			} else {
				m_apTroop[i].gameObject.SetActive(true);
				m_apTroop[i].Set_Data(pUser, pData, false);
				m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.TALK);	// 로딩 부하 줄이기 위해서 
				m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.DAMAGE);	
			}
		}

		// Only the lowest-index slot with a positive troop count becomes vanguard.
		for(int i = 0; i < 12; ++i) {
			if(0 < m_apTroop[i].m_nNowTroopCnt) {
				m_apTroop[i].m_bVanguard = true;
				break;
			}
		}
	}

	public void Set_TroopsPos(EAtkPos eAtkPos) {
		float fHalf = m_fTroopPosGap*0.5f;
		// With gap 11 and the right side, columns lie at X -33, -22, -5.5, 5.5, 22, 33, even slots
		// at Z 5.5 and odd at -5.5; the left side negates both axes.
		int nAtkDir = EAtkPos.LEFT == eAtkPos ? -1 : 1;		// 방향 설정

		// X
		m_afTroopPosX[0] = m_afTroopPosX[1] = -(m_fTroopPosGap*3.0f*nAtkDir);
		m_afTroopPosX[2] = m_afTroopPosX[3] = -(m_fTroopPosGap*2.0f*nAtkDir);
		m_afTroopPosX[4] = m_afTroopPosX[5] = -(fHalf*nAtkDir);
		m_afTroopPosX[6] = m_afTroopPosX[7] = (fHalf*nAtkDir);
		m_afTroopPosX[8] = m_afTroopPosX[9] = (m_fTroopPosGap*2.0f*nAtkDir);
		m_afTroopPosX[10] = m_afTroopPosX[11] = (m_fTroopPosGap*3.0f*nAtkDir);

		m_afTroopPosZ[0] = m_afTroopPosZ[2] = m_afTroopPosZ[4] = m_afTroopPosZ[6] = m_afTroopPosZ[8] = m_afTroopPosZ[10] = fHalf*nAtkDir;
		m_afTroopPosZ[1] = m_afTroopPosZ[3] = m_afTroopPosZ[5] = m_afTroopPosZ[7] = m_afTroopPosZ[9] = m_afTroopPosZ[11] = -fHalf*nAtkDir;
	}

	public void Load_Troop() {
		for(int i = 0; i < 12; ++i) {
			if(true == m_apTroop[i].gameObject.activeSelf) { m_apTroop[i].Load_ArmyChar(); }
		}
	}

	public void PlayEnd() {
		for(int i = 0; i < 12; ++i) {
			if(true == m_apTroop[i].gameObject.activeSelf) { m_apTroop[i].Play_End(); }
		}
	}

	public void Process() {
		for(int i = 0; i < 12; ++i) {
			if(true == m_apTroop[i].gameObject.activeSelf) { m_apTroop[i].Process(); }
		}
	}

	public void TurnData_Init() {
		for(int i = 0; i < 12; ++i) { m_apTroop[i].TurnData_Init(); }
	}

	public void Init_SevivalState() {
		for(int i = 0; i < 12; ++i) { 
			if(true == m_apTroop[i].gameObject.activeSelf) { m_apTroop[i].Init_SevivalState(); }
		}
	}

	/// <summary>
	/// True only when every active troop reports its turn ended; with no active troops it returns
	/// true.
	/// </summary>
	public bool Check_TurnEnd() {
		for(int i = 0; i < 12; ++i) {
			if(true == m_apTroop[i].gameObject.activeSelf) {
				if(false == m_apTroop[i].IS_TURN_END()) { return(false); }
			}
		}

		return(true);
	}

	public void Die_Log() {
		for(int i = 0; i < 12; ++i) { m_apTroop[i].Die_LogMsg(); }
	}

	public void Check_TurnData() {
		for(int i = 0; i < 12; ++i) { 
			if(true == m_apTroop[i].gameObject.activeSelf) {
				if(null == m_apTroop[i].m_pTurnData && true == m_apTroop[i].m_bNotAction) {
					m_apTroop[i].State_Change(EWarTroopState.IDLE);
				}
			}
		}
	}

	public void Set_Way(bool bTarget) {
		// Moves living troops with turn data whose target is aiming back at them, so they are
		// engaged with each other.
		if(true == bTarget) {	// target
			for(int i = 0; i < 12; ++i) { 
				if(true == m_apTroop[i].gameObject.activeSelf) { 
					if(0 < m_apTroop[i].m_nNowTroopCnt && null != m_apTroop[i].m_pTurnData) {	
						if(null != m_apTroop[i].m_pTarTroop && m_apTroop[i] == m_apTroop[i].m_pTarTroop.m_pTarTroop) {
							m_apTroop[i].Search_MoveWay();
							m_apTroop[i].Move();
						}
					}
				}
			}
		} else {	// my
			// Moves those whose target is aiming at some other troop.
			for(int i = 0; i < 12; ++i) { 
				if(true == m_apTroop[i].gameObject.activeSelf) { 
					if(0 < m_apTroop[i].m_nNowTroopCnt && null != m_apTroop[i].m_pTurnData) {	
						if(null != m_apTroop[i].m_pTarTroop && m_apTroop[i] != m_apTroop[i].m_pTarTroop.m_pTarTroop) {
							m_apTroop[i].Search_MoveWay();
							m_apTroop[i].Move();
						}
					}
				}
			}
		}
	}

	public void Set_Troop_Ori_Rotation() {
		for(int i = 0; i < 12; ++i) {
			if(true == m_apTroop[i].gameObject.activeSelf) { m_apTroop[i].Set_Army_Ori_Rotation(); }
		}
	}
	#endregion
}
