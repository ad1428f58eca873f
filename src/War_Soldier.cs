/*
 * Drives one soldier model inside a troop. Set_InTroopPos binds it to its War_Troop, sets its
 * scale and preloads its attack effects; Set_BasePos(Vector3) must come after it, because it
 * multiplies by the stored scale. The troop pushes changes through Set_StateChange and
 * Set_TarTroopCnt, and both call MovePosSet to choose the local point the soldier heads for. Each
 * frame, Update moves and turns the soldier toward that point and picks an animation, which
 * Ani_Start fires as an Animator trigger. The AniCall_ and Atk_ methods spawn effects and restart
 * the attack loop, and StartDie begins a fall-and-sink sequence that ends by destroying the
 * object.
 */
using UnityEngine;

public class War_Soldier : Mgr {

	/// <summary>
	/// Slot index within the troop, used by MovePosSet to place the soldier; -1 is handled as a
	/// special center slot.
	/// </summary>
	private int m_nMyPos;
	/// <summary>
	/// Local rest position, already multiplied by m_fScale when stored.
	/// </summary>
	private Vector3 m_v3BasePos;
	/// <summary>
	/// Local point Update is currently moving toward; MovePosSet rewrites it whenever the state or
	/// target count changes.
	/// </summary>
	private Vector3 m_v3MovePos;

	private War_Troop m_pTroop;
	private EWarTroopState m_eState = EWarTroopState.IDLE;
	private EWarSoldierAni m_eAni = EWarSoldierAni.Idle;

	[SerializeField] private GameObject[] m_aobjWeapon;
	private EAtkType m_eAtkType = EAtkType.NONE;
	private EWarSoldierAni m_eAtkAni;
	
	/// <summary>
	/// Number of target troops; above 1, attack positions come from the war's circle tables instead
	/// of the base position.
	/// </summary>
	private int m_TarCnt = 0;
	
	private Animator m_pAni;
	
	private float DEAD_GRAVITY = 9.8f;
	private bool m_bDie = false;
	
	[SerializeField] private GameObject m_objShadow;

	private float m_fScale;
	private Vector3 m_v3Height;

	/// <summary>
	/// Groggy effect instance that follows this soldier; it is hidden and cleared whenever the
	/// groggy branch is left or the soldier dies.
	/// </summary>
	private Transform m_tfWiapEff;

	[SerializeField] private Transform m_tfAtkEffStartPos;

	/// <summary>
	/// Seconds since the death sequence began; the body holds still for 2 seconds and then sinks.
	/// </summary>
	private float m_fDieTime;
	private Vector3 m_v3DeadStartPos;
	private Vector3 m_v3DeadDestPos;

	public void Set_InTroopPos(War_Troop pTroop, int nPos, float fScale) {

		m_pAni = GetComponent<Animator> ();

        m_pTroop = pTroop;

		m_nMyPos = nPos;
		m_fScale = fScale;
		// Height above the soldier for the groggy effect: 3 for cavalry and wizards, otherwise
		// 2.2, times scale. For example, scale 0.5 gives 1.5 or 1.1.
		m_v3Height = ((m_pTroop.m_eArmyType == EArmyType.CAVALRY || m_pTroop.m_eArmyType == EArmyType.WIZARD) ? new Vector3(0, 3, 0): new Vector3(0, 2.2f, 0)) * m_fScale;

		transform.localScale = new Vector3 (fScale, fScale, fScale);

		m_bDie = false;


		// Preloads every effect this image index can spawn later in AniCall_AtkNear and
		// Atk_EffCall. Indexes outside 0 to 7 load nothing.
		switch (pTroop.m_pTArmy.byImgIdx) {
				
		case 0:
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.NEAR_ARMY_0_NEAR_ATK_0);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.NEAR_ARMY_0_NEAR_ATK_1);
			
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.NEAR_ARMY_0_FAR_ATK);
			break;
		case 1:
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.NEAR_ARMY_1_NEAR_ATK);
			
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.NEAR_ARMY_1_FAR_ATK_0);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.NEAR_ARMY_1_FAR_ATK_1);
			break;
		case 2:
			//부대
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.CAVALRY_0_NEAR_ATK);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.CAVALRY_0_NEAR_ATK_DUST);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.CAVALRY_0_FAR_ATK);
			break;
		case 3:
			//부대
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.CAVALRY_1_NEAR_ATK_0);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.CAVALRY_1_NEAR_ATK_1);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.CAVALRY_1_NEAR_ATK_1_DUST);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.CAVALRY_1_FAR_ATK_IDLE);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.CAVALRY_1_FAR_ATK);

			break;
		case 4:
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.ARCHER_0_NEAR_ATK);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.ARCHER_0_FAR_ATK);

			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.ARCHER_0_FAR_HIT);

			break;
		case 5:
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.ARCHER_1_NEAR_ATK);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.ARCHER_1_FAR_ATK);
			break;
		case 6:
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_0_NEAR_ATK);

			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_0_FAR_ATK_IDLE_0);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_0_FAR_ATK_IDLE_1);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_0_FAR_ATK);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_0_FAR_HIT);
			break;
		case 7:
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_1_NEAR_ATK);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_1_FAR_ATK_IDLE);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_1_FAR_ATK);
			m_pMgr.m_pWar.Load_ArmyEffect(EWarEffKind.WIZARD_1_FAR_HIT);

			break;
		}

	}

	public void InitReplay() {
		
		m_bDie = false;
		m_eState = EWarTroopState.IDLE;
		// Clears any leftover move target so the soldier does not walk off after being snapped
		// back to base.
		m_v3MovePos = m_v3BasePos;
		
        Set_BasePos ();

		if (m_tfWiapEff != null) {
			m_tfWiapEff.gameObject.SetActive (false);
			m_tfWiapEff = null;
		}
		
	}

	public void Change_Weapon(EAtkType eAtkType) {
		
		m_eAtkType = eAtkType;
		
		// A single weapon model is used for both attack types, so nothing needs to be toggled.
		if (m_aobjWeapon.Length == 1) return;
		
		// Index 0 is the near weapon and every other entry is a far weapon; exactly one group is
		// shown.
		if (eAtkType == EAtkType.NEAR) {
			for(int i = m_aobjWeapon.Length - 1; i > -1; i--) {
				if (i != 0) {
					m_aobjWeapon[i].SetActive(false);
				} else {
					m_aobjWeapon[i].SetActive(true);
				}
			}
		} else {
			for(int i = m_aobjWeapon.Length - 1; i > -1; i--) {
				if (i != 0) {
					m_aobjWeapon[i].SetActive(true);
				} else {
					m_aobjWeapon[i].SetActive(false);
				}
			}
		}

	}

	public void Set_BasePos(Vector3 v3Pos) {

		// m_fScale is set in Set_InTroopPos; before that call it is 0, so the stored base would
		// collapse to the origin.
		m_v3BasePos = v3Pos * m_fScale;
	}

	public void Set_BasePos() {
		transform.localPosition = m_v3BasePos;
	}

	public void StartDie() {

		// This must run before m_bDie is set, because Ani_Start returns at once when m_bDie is
		// true. Calling it first fires the Die trigger, records the death positions and hides the
		// shadow and groggy effect.
		Ani_Start(EWarSoldierAni.Die);

		m_bDie = true;
	}

	public void Set_TarTroopCnt(int nCnt) {
		// Repositions only when the count really changes, and only during attack, since other
		// states ignore m_TarCnt.
		if (m_TarCnt == nCnt) return;
		
		m_TarCnt = nCnt;
		
		if (m_eState == EWarTroopState.ATK) {
			MovePosSet();
		}
	}

	public void Set_StateChange(EWarTroopState eState) {

		if (m_bDie) return;

		// The attack animation is rolled only on entry into ATK, so repeated ATK calls keep the
		// same choice. Image index 0 randomly alternates between two near attacks.
		if (m_eState != eState && eState == EWarTroopState.ATK) {
			if (m_eAtkType == EAtkType.NEAR) {
                
				if (m_pTroop.m_pTArmy.byImgIdx == 0) {
					if (m_pUtil.GetRandomM(0, 1) == 1) {
						m_eAtkAni = EWarSoldierAni.NearAtk;
					} else {
						m_eAtkAni = EWarSoldierAni.NearAtk2;
					}

				} else {
					m_eAtkAni = EWarSoldierAni.NearAtk;
				}
			} else {
				m_eAtkAni = EWarSoldierAni.FarAtk;
			}
		}
		
		m_eState = eState;
		
		// Runs even when the state is unchanged, so a repeated call still refreshes the move
		// target.
		MovePosSet ();
	}

	/// <summary>
	/// Turns toward a point in the parent's local space. The local yaw from Atan2 is added to the
	/// parent's world yaw, because eulerAngles is in world space.
	/// </summary>
	private void LookAtlacal(Vector3 v3Pos) {
		Vector3 forward = v3Pos - transform.localPosition ;
		float angleY = Mathf.Atan2(forward.x,forward.z);
		angleY *= Mathf.Rad2Deg;
		
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.parent.eulerAngles.y + angleY, transform.eulerAngles.z);
	}

	/// <summary>
	/// World-space version: yaw comes straight from Atan2(x, z). For example, a target lying purely
	/// along +x gives 90 degrees.
	/// </summary>
	private void LookAt(Vector3 v3Pos) {
		Vector3 forward = v3Pos - transform.position ;
		float angleY = Mathf.Atan2(forward.x, forward.z);
		angleY *= Mathf.Rad2Deg;
		
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, angleY, transform.eulerAngles.z);

	}
	
	void Update () {

		if (m_pTroop == null) return;

		// The branches are checked in priority order: dead, troop not acting, debuff 0 (groggy),
		// then normal movement. Only one branch runs per frame.
		if (m_bDie) {
			Ani_Start(EWarSoldierAni.Die);

			if (m_eAni == EWarSoldierAni.Die) {
				float fTime = Time.deltaTime;
				m_fDieTime += fTime;

				// For the first 2 seconds, the destination is reset to the start position, so
				// sinking begins where the soldier fell. After that, the body moves 1 unit per
				// second along its down axis and is destroyed once below -1.1.
				if (m_fDieTime > 2.0f) {
					transform.position = m_v3DeadDestPos + transform.up * fTime * -1.0f;
					m_v3DeadDestPos = transform.position;
					
					if (transform.position.y < -1.1f) {
						Destroy(gameObject, 0.0f);
					}
				} else {
					transform.position = m_v3DeadDestPos = m_v3DeadStartPos;
				}

			}
			
			
		
		} else if (m_pTroop.m_bNotAction) {

			if (m_tfWiapEff != null) {
				m_tfWiapEff.gameObject.SetActive (false);
				m_tfWiapEff = null;
			}

			Ani_Start(EWarSoldierAni.Idle);

		} else if (m_pTroop.m_anDBuff[0] > 0) {

			Ani_Start(EWarSoldierAni.Groggy);

			// Spawns the groggy effect once and reuses it each frame, only moving it above the
			// soldier by m_v3Height.
			if (m_tfWiapEff == null) {
				object obj = 0;
				m_tfWiapEff = m_pWar.Start_Eff(EWarEffKind.GROGGY, Vector3.zero, obj);
				
				m_tfWiapEff.localScale = Vector3.one * m_fScale * 0.3f;
			}

			m_tfWiapEff.position = transform.position + m_v3Height;
		} else {

			if (m_tfWiapEff != null) {
				m_tfWiapEff.gameObject.SetActive(false);
				m_tfWiapEff = null;
			}

			// While debuff 5 is active, the soldier wanders: each time it reaches its point, it
			// picks a new random local point in the -9 to 9 square and walks there at 3 units per
			// second.
			if (m_pTroop.m_anDBuff[5] > 0) {
				if (m_v3MovePos == transform.localPosition) {
					m_v3MovePos = new Vector3(m_pUtil.GetRandomM(-9.0f, 9.0f), 0, m_pUtil.GetRandomM(-9.0f, 9.0f));
				}
				
				Vector3 v3NowPos = Vector3.MoveTowards (transform.localPosition, m_v3MovePos, Time.deltaTime * 3.0f);
				// The facing is computed before the position is assigned. If done afterwards, the
				// direction would be zero and Atan2 would snap the yaw to the parent's heading.
				LookAtlacal(v3NowPos);
				transform.localPosition = v3NowPos;
				
				Ani_Start(EWarSoldierAni.Walk);
				
				
			} else if (m_eState == EWarTroopState.IDLE || m_pTroop.m_bTurnEnd) {
				Ani_Start (EWarSoldierAni.Idle);
			} else {
				EWarSoldierAni nAni = EWarSoldierAni.Idle;
				
				// Unity's Vector3 inequality is approximate, and MoveTowards returns the target
				// exactly once it is within one step, so movement ends cleanly.
				if (m_v3MovePos != transform.localPosition) {
					
					float fStep = 5.0f;
					if (m_eState == EWarTroopState.MOVE) {
						fStep = m_pTroop.m_fFixStep;
					}
					
					// The speed never drops below 5, even if the troop's fixed step is smaller.
					if (fStep < 5.0f) fStep = 5.0f;
					
					
					Vector3 v3NowPos = Vector3.MoveTowards (transform.localPosition, m_v3MovePos, Time.deltaTime * fStep);
					
					LookAtlacal(v3NowPos);
					
					transform.localPosition = v3NowPos;
					
					if (m_eState == EWarTroopState.MOVE) {
						nAni = EWarSoldierAni.Run;
					} else {
						nAni = EWarSoldierAni.Walk;
					}
				} else {
					
					// Without a target troop, nAni stays Idle even in the ATK or MOVE states.
					if (m_pTroop.m_pTarTroop != null) {
						
						if (m_eState == EWarTroopState.ATK) {
							LookAt (m_pTroop.m_pTarTroop.transform.position);
							
							nAni = m_eAtkAni;
						} else {
							LookAt(transform.position + m_pTroop.transform.forward);

							if (m_eState == EWarTroopState.MOVE) {
								nAni = EWarSoldierAni.Run;
							} else {
								nAni = EWarSoldierAni.Idle;
							}
						}
						
						
					}
					
					
				}
				
				
				Ani_Start(nAni);
			}

		}
	}

	
	/// <summary>
	/// Sets m_v3MovePos from the current state. For MOVE, it builds a two-column wedge: row = n/2 +
	/// 1, z = 4 - row * (1.5 for cavalry or wizards, else 1), and x = row * (1 or 0.5) with a sign
	/// that flips between even and odd slots. For example, an infantry slot with n = 3 gives row 2
	/// and lands at (1, 0, 2) times scale, while n = 2 lands at (-1, 0, 2).
	/// </summary>
	private void MovePosSet() {
		switch(m_eState) {
		case EWarTroopState.MOVE:
			
			// When m_pGen.m_nIdx is above 0, every slot from 0 up is in the wedge and slot -1
			// stands on the center line. Otherwise, slot 0 leads at z = 4 and the other slots
			// shift down by one.
			if (m_pTroop.m_pGen.m_nIdx > 0) {
				if (m_nMyPos == -1) {
					// m_v3BasePos.z is already scaled, so this vector is not multiplied by
					// m_fScale again.
					m_v3MovePos = new Vector3 (0, 0, m_v3BasePos.z);
				} else {
					int nSetPos = m_nMyPos;
					float fZPos = 4 + ((nSetPos / 2) + 1) * ((m_pTroop.m_eArmyType == EArmyType.CAVALRY || m_pTroop.m_eArmyType == EArmyType.WIZARD) ? -1.5f : -1.0f);
					float fXPos = ((nSetPos / 2) + 1) * ((m_pTroop.m_eArmyType == EArmyType.CAVALRY || m_pTroop.m_eArmyType == EArmyType.WIZARD) ? -1f : -0.5f) * ((nSetPos % 2 == 0) ? 1 : -1);
					
					m_v3MovePos = new Vector3 (fXPos, 0, fZPos) * m_fScale;
				}
			} else {

				if (m_nMyPos == 0) {
					m_v3MovePos = new Vector3 (0, 0, 4) * m_fScale;
				} else {
					int nSetPos = m_nMyPos -1;
					float fZPos = 4 + ((nSetPos / 2) + 1) * ((m_pTroop.m_eArmyType == EArmyType.CAVALRY || m_pTroop.m_eArmyType == EArmyType.WIZARD) ? -1.5f : -1.0f);
					float fXPos = ((nSetPos / 2) + 1) * ((m_pTroop.m_eArmyType == EArmyType.CAVALRY || m_pTroop.m_eArmyType == EArmyType.WIZARD) ? -1f : -0.5f) * ((nSetPos % 2 == 0) ? 1 : -1);
					
					m_v3MovePos = new Vector3 (fXPos, 0, fZPos) * m_fScale;

				
				}
			}
			break;
			
		case EWarTroopState.ATK:
			
			if (m_TarCnt > 1) {
				if (m_nMyPos == -1) {
					m_v3MovePos = Vector3.zero;
				} else {
					// The circle tables are indexed by slot number, so m_nMyPos must be within
					// their length.
					m_v3MovePos = new Vector3(m_pWar.fArmyCirclePosX[m_nMyPos], 0, m_pWar.fArmyCirclePosZ[m_nMyPos]) * m_fScale;
				}

			} else {
				m_v3MovePos = m_v3BasePos;
			}
			
			break;

		default:
			m_v3MovePos = m_v3BasePos;
			break;
		}
	}

	//애니 재생
	public void Ani_Start(EWarSoldierAni eAni, bool bNoCheckTag = false) {

		if (m_bDie) return;

		// An enum value with no case leaves an empty trigger name.
		string szAni = string.Empty;
		switch (eAni) {
		case EWarSoldierAni.Idle:
			szAni = "Idle";
			break;
		case EWarSoldierAni.Walk:
			szAni = "Walk";
			break;
		case EWarSoldierAni.Run:
			szAni = "Run";
			break;

		case EWarSoldierAni.FarAtk:
			szAni = "FarAtk";
			break;
		case EWarSoldierAni.NearAtk:
			szAni = "NearAtk";
			break;
		case EWarSoldierAni.Die:
			szAni = "Die";
			break;
		case EWarSoldierAni.Groggy:
			szAni = "Groggy";
			break;
		case EWarSoldierAni.NearAtk2:
			szAni = "NearAtk2";
			break;
					
		}

		// Skips the trigger if that animation is already playing, so Update can call this every
		// frame. Atk_End passes true to force a replay of the same attack.
		if (!bNoCheckTag) {
			if (m_pUtil.IS_AniPlay_Name (m_pAni, szAni)) return;
		}

		m_eAni = eAni;
		
		m_pAni.SetTrigger (szAni);

		if (eAni == EWarSoldierAni.Die) {
			m_v3DeadStartPos = transform.position;
			// The death destination is 1 to 5 units behind the soldier's facing, chosen at random.
			m_v3DeadDestPos = transform.position + transform.forward * m_pUtil.GetRandomM (1f, 5f) * -1;
			m_v3MovePos = new Vector3 (m_v3DeadDestPos.x - m_v3DeadStartPos.x, m_v3DeadDestPos.y - m_v3DeadStartPos.y + (2 * DEAD_GRAVITY), m_v3DeadDestPos.z - m_v3DeadStartPos.z) * 0.5f;
			
			m_fDieTime = 0;
			
			if (m_objShadow != null) {
				m_objShadow.SetActive(false);
			}

			if (m_tfWiapEff != null) {
				m_tfWiapEff.gameObject.SetActive (false);
				m_tfWiapEff = null;
			}

		}
	}

	//근접 타격이펙트 호출
	public void AniCall_AtkNear() {
		
		Vector3 v3Start;
		Vector3 v3End;

		// Spawns the near-hit effect for this image index, starting at body height (localScale.y)
		// and aimed 5 units forward. Indexes 0 and 3 spawn nothing here; their near effects are
		// started by Atk_EffCall.
		switch (m_pTroop.m_pTArmy.byImgIdx) {
		case 1:
			m_pWar.Start_Eff(EWarEffKind.NEAR_ARMY_1_NEAR_ATK, transform.position + new Vector3(0, transform.localScale.y, 0), transform.position + transform.forward * 5, null, 0, (transform.localScale.x * 0.2f), Color.white);
			break;
		case 2:
			m_pWar.Start_Eff(EWarEffKind.CAVALRY_0_NEAR_ATK_DUST, transform.position, transform.position + transform.forward * 5, null, 0, transform.localScale.x, Color.white);

			// Cavalry 0 starts its slash from the attack anchor, lifted 2 units and pointed one
			// unit ahead.
			v3Start = m_tfAtkEffStartPos.position + new Vector3(0, 2, 0);
			v3End = v3Start + transform.forward;

			m_pWar.Start_Eff(EWarEffKind.CAVALRY_0_NEAR_ATK, v3Start, v3End, null, 0, transform.localScale.x, Color.white);
			break;
		case 4:
			m_pWar.Start_Eff(EWarEffKind.ARCHER_0_NEAR_ATK, transform.position + new Vector3(0, transform.localScale.y, 0), transform.position + transform.forward * 5, null, 0, (transform.localScale.x * 0.6f), Color.white);
			break;
		case 5:
			m_pWar.Start_Eff(EWarEffKind.ARCHER_1_NEAR_ATK, transform.position + new Vector3(0, transform.localScale.y, 0), transform.position + transform.forward * 5, null, 0, (transform.localScale.x * 0.6f), Color.white);
			break;


		case 6:
			m_pWar.Start_Eff(EWarEffKind.WIZARD_0_NEAR_ATK, transform.position + new Vector3(0, transform.localScale.y, 0) + transform.forward * 2, transform.position + transform.forward * 5, null, 0, (transform.localScale.x * 0.6f), Color.white);
			break;
		case 7:
			m_pWar.Start_Eff(EWarEffKind.WIZARD_1_NEAR_ATK, transform.position + new Vector3(0, transform.localScale.y, 0) + transform.forward * 2, transform.position + transform.forward * 5, null, 0, (transform.localScale.x * 0.6f), Color.white);
			break;
		}
	}

	//원거리 개별적용 이펙트 호출
	public void AniCall_AtkFar() {

		// Far-attack effects are left to the troop, which receives this soldier's transform and
		// scale.
		m_pTroop.Set_FarEff (transform, transform.localScale.x);
	}

	//타격 이펙트 셋팅 및 호출
	public void Atk_EffCall(int nPos) {
		
		switch(m_pTroop.m_pTArmy.byImgIdx) {
		case 0:
			// nPos selects which part of a multi-part attack to show. Unlisted nPos values and
			// image indexes spawn nothing.
			switch(nPos) {
			case 0:
				m_pWar.Start_Eff(EWarEffKind.NEAR_ARMY_0_NEAR_ATK_0, m_tfAtkEffStartPos.position + m_tfAtkEffStartPos.forward * 5, m_tfAtkEffStartPos.position + m_tfAtkEffStartPos.forward * 10);
				break;
			case 1:
				m_pWar.Start_Eff(EWarEffKind.NEAR_ARMY_0_NEAR_ATK_1, m_tfAtkEffStartPos.position,  m_tfAtkEffStartPos.position+ m_tfAtkEffStartPos.forward * 5);
				break;
			}
			break;
		case 3:
			switch(nPos) {
			case 0:
				m_pWar.Start_Eff(EWarEffKind.CAVALRY_1_NEAR_ATK_0, transform.position + new Vector3(0, transform.localScale.y, 0), transform.position + transform.forward * 5, null, 0, transform.localScale.x, Color.white);

				break;


			case 1:
				m_pWar.Start_Eff(EWarEffKind.CAVALRY_1_NEAR_ATK_1_DUST, transform.position, transform.position + transform.forward * 5, null, 0, transform.localScale.x, Color.white);

				// The dust starts at the feet; the slash starts one unit below body height, pushed
				// forward by the scale.
				Vector3 v3Start = transform.position + new Vector3(0, transform.localScale.y - 1, 0) + transform.forward * transform.localScale.x;
				Vector3 v3End = v3Start + transform.forward;

				m_pWar.Start_Eff(EWarEffKind.CAVALRY_1_NEAR_ATK_1, v3Start, v3End, null, 0, transform.localScale.x * 0.5f, Color.white);

				break;
			case 2:
				m_pWar.Start_Eff(EWarEffKind.CAVALRY_1_FAR_ATK_IDLE, m_tfAtkEffStartPos.position, m_tfAtkEffStartPos.position, null, 0, transform.localScale.x, Color.white);
				break;
			}
			break;
		case 6:
			switch(nPos) {
			case 0:
				
				m_pWar.Start_Eff(EWarEffKind.WIZARD_0_FAR_ATK_IDLE_0, transform.position + new Vector3(0, transform.localScale.y - 1, 0),
				                 transform.position + new Vector3(0, transform.localScale.y - 1, 0) + transform.forward * 5, null, 0, transform.localScale.x, Color.white);
				
				m_pWar.Start_Eff(EWarEffKind.WIZARD_0_FAR_ATK_IDLE_1, transform.position + new Vector3(0, transform.localScale.y - 1, 0),
				                 transform.position + new Vector3(0, transform.localScale.y - 1, 0) + transform.forward * 5, null, 0, transform.localScale.x, Color.white);

				break;
			}

			break;
		case 7:
			switch(nPos) {
			case 0:
				
				m_pWar.Start_Eff(EWarEffKind.WIZARD_1_FAR_ATK_IDLE, transform.position, transform.position, null, 0, transform.localScale.x, Color.white);

				break;
			}
			break;
		}
	}

	//공격종료 
	public void Atk_End() {
		
		// Outside attack, this does nothing, so a finished attack does not restart after the state
		// has changed.
		if (m_eState !=  EWarTroopState.ATK) return;
		
		if (m_eAtkType == EAtkType.NEAR) {
			
			if (m_pTroop.m_pTArmy.byImgIdx != 0) {
				m_eAtkAni = EWarSoldierAni.NearAtk;
			} else if (m_pUtil.GetRandomM(0, 1) == 1) {
				m_eAtkAni = EWarSoldierAni.NearAtk;
			} else {
				m_eAtkAni = EWarSoldierAni.NearAtk2;
			}
		} else {
			m_eAtkAni = EWarSoldierAni.FarAtk;

		}	

		// The attack animation is rolled again, using the same rules as Set_StateChange, then
		// replayed with the tag check skipped so the same trigger fires even while that animation
		// is still active.
		Ani_Start (m_eAtkAni, true);
	}
}
