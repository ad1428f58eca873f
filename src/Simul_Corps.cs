/*
 * Holds one side's twelve troop slots and the bonus tables built from its formation and studies.
 * Set_WarCorps (player data) or Set_WarCorpsAI (AI data) must run first. Each one picks the
 * formation row from the tool tables and fills only the slots that row marks as used, in order,
 * from a compacted troop list. Set_StudyValue sums study levels into flat and second-kind bonus
 * arrays keyed by skill number. Set_FormationValue rebuilds per-position formation modifiers for a
 * given turn from the row's three rate values.
 */
using AOT;     //C#μ¤ν¬λ¦½νΈμ—μ„ μ½λ°± ν•¨μ§„κΈ° μ„ν•΄ νμ”

//k_war μ „ν¬ ν• λ‹Ήμ„ μ„ν•΄ μ¶”κ°€

public class Simul_Corps : MgrClass
{
   	/// <summary>
   	/// Index into m_pTool.m_apFormation and the key Set_FormationValue switches on.
   	/// </summary>
   	public int m_nFormationNo;		// μ§„λ²• λ²νΈ
   	/// <summary>
   	/// Always twelve slots, one per formation position; slots the formation leaves unused keep
   	/// their troop object but are not loaded by Set_WarCorps.
   	/// </summary>
   	public Simul_Troop[] m_apTroop;	//λ¶€λ€   	
   	/// <summary>
   	/// Per-position modifiers indexed by EWarFormationValuePos, zeroed and rebuilt on every
   	/// Set_FormationValue call.
   	/// </summary>
   	public int[] m_anFormationValue;
   	/// <summary>
   	/// Study bonuses indexed by skill number; only entries whose value flag is 2 add here.
   	/// </summary>
   	public int[] m_anStudyValue;
   	/// <summary>
   	/// Study bonuses for every other value flag, indexed the same way as m_anStudyValue.
   	/// </summary>
   	public int[] m_anStudyValuePer;
   
   	/// <summary>
   	/// Cached formation row: aeAtkType marks which slots are used (0 means unused) and ashRateValue
   	/// holds the three rates Set_FormationValue reads.
   	/// </summary>
   	public TFormationData m_pTFm;
   
   	/// <summary>
   	/// Owner whose m_anUserStudy levels feed Set_StudyValue; the same user is handed to every troop
   	/// slot.
   	/// </summary>
   	private Simul_User m_pSimulUser;

   	public Simul_Corps(Simul_User pUser)
		{
			m_pSimulUser = pUser;
			// μ¬λ΅― μƒμ„±
			m_apTroop = new Simul_Troop[12];
		
			// Each slot is built with its own position number, 0 to 11.
			for(int i=0;i<12;i++)
			{
				m_apTroop[i] = new Simul_Troop(i, pUser);
			}

			// μ§„λ²• μ¤νƒ― μƒμ„±
			m_anFormationValue = new int[EWarFormationValuePos.MAX];
		
			// Sized SUPPLY_UP+1 so every skill number from 0 through SUPPLY_UP is a valid index.
			m_anStudyValue = new int[(int)ETreasureSkill.SUPPLY_UP+1];
			m_anStudyValuePer = new int[(int)ETreasureSkill.SUPPLY_UP+1];
		
			UtilClass.Initialize(m_anFormationValue);
			UtilClass.Initialize(m_anStudyValue);
			UtilClass.Initialize(m_anStudyValuePer);
		}
		
		/// <summary>
		/// Rebuilds both study arrays from scratch out of the owner's study levels; a null level
		/// table leaves both arrays at zero.
		/// </summary>
		public void Set_StudyValue()
		{
			// μΆ…κ²° μ²λ¦¬
			UtilClass.Initialize(m_anStudyValue);
			// Both resets are required because the loop below only adds, so a second call without
			// them would double every bonus.
			UtilClass.Initialize(m_anStudyValuePer);
		
			// λ§λ£λ νμμ¤€ν‚΄ μ μ©λ°©λ²• λ³€κ²½
			// κ²€μ¦=30μΌ/10μΌ. 
			// ν„μ¬μ‚¬μ©μ¤‘μΈ νμκ°€ λ³΄μ λ³΄λ‹¤ λ§μ„κ²½μ° , λ§ν¨ν™•μΈ ν•„μ”. 
			// λ§ν¨μ΄ DB μ €μ¥λμ–΄μμ, 
			// λ§λ£λ νμκ°’ μ—†λ‹¤. :DBμ €μ¥λ μ¤‘μΈκ±° μ λ©ν•  λ•μ— μ²¬λ¶€ν„° κ²€μ‚¬λμ–΄μμ
			// :ν• λ²μ— μ™„μ „ν μ λ©
			if(m_pSimulUser.m_anUserStudy != null){
			
				TStudyData pData;
				TStudyDataValue pDataV;

				//λ³‘μ„--λ¬Όμ
				for(int i = (int)ETreasureUser.LEADER;i>=(int)ETreasureUser.STRENGTH;i--)
				{
					// Walks study groups from LEADER down to STRENGTH, using the same index into
					// the tool table and into m_anUserStudy; the order does not change the sums.
					pData  = m_pTool.m_apStudy[i];
				
					for(int j=pData.m_apData.Length-1;j>-1;j--)
					{
						// Level of entry j in group i; level 0 means not studied and contributes
						// nothing.
						int nLv = m_pSimulUser.m_anUserStudy[i][j];
					
						if(nLv > 0)
						{
							// The level selects the row directly, so row 0 of an entry is never
							// read here.
							pDataV = pData.m_apData[j][nLv];
						
							// Example: two studied entries on skill 3, one flag 2 with value 5 and
							// one other flag with value 10, leave m_anStudyValue[3]=5 and
							// m_anStudyValuePer[3]=10; another flag-2 entry of 4 on skill 3 makes
							// the first 9.
							if(pDataV.byValueFlag == 2)
							{
								m_anStudyValue[pDataV.bySkill]	+= pDataV.nValue;
							}
						
							else
							{
								m_anStudyValuePer[pDataV.bySkill] += pDataV.nValue;
							}
						}
					}
				}				
			}
		}
   
		/// <summary>
		/// Loads a player corps: sets the formation, fills each used slot's general, treasure and
		/// army, computes the troop's stats, and finally rebuilds the study bonuses.
		/// </summary>
		public void Set_WarCorps(TCorps pCorps)
		{
			m_nFormationNo = pCorps.byFormation;
			m_pTFm = m_pTool.m_apFormation[m_nFormationNo];
			int i = 0, j = 0;
			TGen pGen;
			TCorpsTroop pCorpsT;
			Simul_Troop pTroop;

			// Index into the compacted pCorps.apCorpsTroop list; it advances only when a slot is
			// actually filled.
			int jr = 0;
			for(i=0;i<12;i++)
			{
				// μ•„λ¬΄λ°μ΄ν„°κ°€μ—†μΌλ©΄ λ¨λ°μ΄ν„°(μ‚¬λ§, λ¶€μƒμ—°μ‚°μ©)λ¥Ό λ„£μ–΄μ¤λ‹¤
				if((int)m_pTFm.aeAtkType[i] == 0) {
					continue;
				}
				pCorpsT = pCorps.apCorpsTroop[jr];
				pGen =  pCorpsT.pGen;
				pTroop = m_apTroop[i];
			
				if(pGen != null)
				{
					// Set_Idx also loads the general's table row and skill, so it must come before
					// anything that reads them.
					pTroop.m_pGen.Set_Idx(pGen.shGenIdx);
					pTroop.m_pGen.m_nUpCnt = pGen.byUpCnt;
					pTroop.m_pGen.m_nLv = pGen.shGenLv;				
					
					for(j=0;j<5;j++)
					{
						// Beads come in three blocks starting at 0, 6 and 12; the first five of
						// each go into stat rows 0, 1 and 2, so abyBead[5], [11] and [17] are not
						// copied.
						pTroop.m_pGen.m_anStat[0][j] = pGen.abyBead[j];
						pTroop.m_pGen.m_anStat[1][j] = pGen.abyBead[6+j];
						pTroop.m_pGen.m_anStat[2][j] = pGen.abyBead[12+j];						
					}
				
					// Treasure index, then skill, then level, each looked up or stored on the
					// general's own treasure object.
					pTroop.m_pGen.m_pTr.Set_Idx(pGen.shTreaToolIdx);
					pTroop.m_pGen.m_pTr.Set_Skill(pGen.shTreaSp);
					pTroop.m_pGen.m_pTr.m_nLv = pGen.shTreaLv;
				}
				else
				{
				   // A slot with no general is set to index 0 so its general and skill references
				   // are still loaded.
				   pTroop.m_pGen.Set_Idx(0);
				}
				
				pTroop.Set_Army(pCorpsT.eArmyType, pCorpsT.nMaxNum, pCorpsT.nNum, pCorpsT.nLV);
				// Writes the chosen slot back into the source record, so the caller can map that
				// record to its position.
				pCorpsT.nTempPosition = i;
				
				// Runs last for the slot, after general, treasure and army are all set.
				pTroop.Set_StatValue();

			jr++;
			}
			// Study bonuses are rebuilt once, after every slot is loaded.
			Set_StudyValue();
		}

		//μ—λ””μ… NPCμ„Έν…
		public void Set_WarCorpsAI(TAIData pData)
		{
			// Loads an AI corps from TAIData using the same formation lookup as Set_WarCorps.
			m_nFormationNo = pData.byFormation;
			m_pTFm = m_pTool.m_apFormation[m_nFormationNo];
			int i = 0, j = 0;
			
			// μ¥μκ°€ μ—†μΌλ©΄ λ§›
			
			for(i=0;i<12;i++)
			{
				// Same slot mapping as Set_WarCorps: j counts used slots and indexes
				// pData.apTroop, so that list needs one entry per used slot, in slot order.
				if((int)m_pTFm.aeAtkType[i] == 0) continue;
			
				m_apTroop[i].Set_AITroop(pData.apTroop[j]);
					j++;							
			}						
		}   
   
   
		/// <summary>
		/// Rebuilds m_anFormationValue for one turn. It needs m_nFormationNo and m_pTFm set by
		/// Set_WarCorps or Set_WarCorpsAI. Call it every turn, because ANCIENT values change with
		/// nTurnNo.
		/// </summary>
		public void Set_FormationValue(int nTarFormation, int nTurnNo)
		{
			// μ§„λ²•μ¤νƒ―μ½¤ν”Όμ–Ένμ²λ¦¬
			UtilClass.Initialize(m_anFormationValue);
		
			// 7ν„΄ μ „μ—λ” μΆ…λ£μ§„λ²•μ— λ€ν• μ„Έν…μ„ μ μ©μ•ν•λ‹¤.
			if(nTurnNo < 7 && nTarFormation == EFormation.FIN_ENCIRCLE)
			{
				// Before turn 7, a FIN_ENCIRCLE target leaves every modifier at zero, whatever
				// this corps' own formation is.
				return;
			}
			
			// Each case copies the row's rates 0 to 2 into chosen positions, and a leading minus
			// turns a rate into a penalty; formations with no case keep all zeros.
			switch(m_nFormationNo)
			{
				//νλ΄‰μ§„
				case EFormation.HOOK:
					// HOOK: the centre gains attack, both flanks lose near and far defence.
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_ATK_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_ATK_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_JESA_ATK_PER] = m_pTFm.ashRateValue[2];
					
					break;
				//μ¤λκ³µκ²©μ§„
				case EFormation.ANCIENT:

					// Attack bonus decays by rate 2 each turn, floored at 0. Example: rate 0=30,
					// rate 2=5 gives 10 on turn 4 and 0 from turn 6 on.
					int nLoseValue1 = m_pTFm.ashRateValue[0] - m_pTFm.ashRateValue[2] * nTurnNo;
					if(nLoseValue1 < 0) nLoseValue1 = 0;
				
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_ATK_PER] = nLoseValue1;
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_ATK_PER] = nLoseValue1;
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_ATK_PER] = nLoseValue1;
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_ATK_PER] = nLoseValue1;
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_ATK_PER] = nLoseValue1;
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_ATK_PER] = nLoseValue1;
				
					// Defence bonus decays the same way from rate 1.
					int nLoseValue2 = m_pTFm.ashRateValue[1] - m_pTFm.ashRateValue[2] * nTurnNo;
					if(nLoseValue2 < 0) nLoseValue2 = 0;
				
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_DEF_PER] = nLoseValue2;
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_DEF_PER] = nLoseValue2;
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_DEF_PER] = nLoseValue2;
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_DEF_PER] = nLoseValue2;
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_DEF_PER] = nLoseValue2;
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_DEF_PER] = nLoseValue2;

					break;
				//ν¬μλ¬μ§„
				case EFormation.FISH_SCALE:
					// FISH_SCALE: all positions gain defence, lose attack, and side defence gains
					// rate 2.
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.SIDE_NEAR_DEF_PER] = m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.SIDE_FAR_DEF_PER] = m_pTFm.ashRateValue[2];
					break;
				//ν•™μµμ§„
				case EFormation.CRANE:
					// CRANE: near defence rises while far and JESA defence fall.
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_JESA_DEF_PER] = - m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_JESA_DEF_PER] = - m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_JESA_DEF_PER] = - m_pTFm.ashRateValue[2];
					break;
				//ν¬μ§„
				case EFormation.ARROW:
					// ARROW: front attack and JESA attack fall, side attack rises by rate 2.
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_ATK_PER] = - m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_ATK_PER] = - m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_ATK_PER] = - m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_ATK_PER] = - m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_ATK_PER] = - m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_ATK_PER] = - m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_JESA_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_JESA_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_JESA_ATK_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.SIDE_NEAR_ATK_PER] = m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.SIDE_FAR_ATK_PER] = m_pTFm.ashRateValue[2];
					break;
				//μ¥μ‚¬μ§„
				case EFormation.SNAKE_FORM:
					// SNAKE_FORM: every value is a bonus, none negated.
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.SIDE_NEAR_ATK_PER] = m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.SIDE_FAR_ATK_PER] = m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_JESA_ATK_PER] = m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_JESA_ATK_PER] = m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_JESA_ATK_PER] = m_pTFm.ashRateValue[2];
					break;
				//νλ§λ“¤μ§„
				case EFormation.ELBOW_BOX:
					// ELBOW_BOX: only the centre changes.
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_ATK_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					break;
				//ννμ§„
				case EFormation.WILD_GOOSE:
					// WILD_GOOSE: one flank gains far attack and the other far defence, plus side
					// attack.
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_ATK_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_DEF_PER] = m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.SIDE_FAR_ATK_PER] = m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.SIDE_NEAR_ATK_PER] = m_pTFm.ashRateValue[2];
					break;
				//λΌμΈμ§„
				case EFormation.LINE:
					// LINE: right gains attack, left gains defence, every position gains JESA
					// defence.
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_ATK_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_ATK_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_DEF_PER] = m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_DEF_PER] = m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_JESA_DEF_PER] = m_pTFm.ashRateValue[2];	
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_JESA_DEF_PER] = m_pTFm.ashRateValue[2];	
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_JESA_DEF_PER] = m_pTFm.ashRateValue[2];		
					break;
				//μΈν†µμ§„	
				case EFormation.FOLD_BACKS://FOLD_BACKS
					// FOLD_BACKS: far attack rises, near defence falls on all three positions.
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_FAR_ATK_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_FAR_ATK_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_FAR_ATK_PER] = m_pTFm.ashRateValue[0];		
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_NEAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_NEAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_NEAR_DEF_PER] = - m_pTFm.ashRateValue[1];
					break;
				//λ³µν¬μμ§„	
				case EFormation.INCLINATION:
					// INCLINATION is the only case that sets TRICK_PER_UP.
					m_anFormationValue[EWarFormationValuePos.TRICK_PER_UP] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.SIDE_NEAR_DEF_PER] = 	m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.SIDE_FAR_DEF_PER] = m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_JESA_DEF_PER] = - m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_JESA_DEF_PER] = - m_pTFm.ashRateValue[2];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_JESA_DEF_PER] = - m_pTFm.ashRateValue[2];
					break;
				//μΆ…λ£μ§„
				case EFormation.FIN_ENCIRCLE:
					// Only reached from turn 7 on when the target formation is also FIN_ENCIRCLE;
					// otherwise it applies on any turn.
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_JESA_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_JESA_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_JESA_DEF_PER] = m_pTFm.ashRateValue[0];
					m_anFormationValue[EWarFormationValuePos.LEFT_TROOP_JESA_ATK_PER] = m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.CENTER_TROOP_JESA_ATK_PER] = m_pTFm.ashRateValue[1];
					m_anFormationValue[EWarFormationValuePos.RIGHT_TROOP_JESA_ATK_PER] = m_pTFm.ashRateValue[1];
					break;
			}
		}
}
