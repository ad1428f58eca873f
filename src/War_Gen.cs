/// <summary>
/// Holds one general's index, level, upgrade count, a 3-by-5 stat table and treasure; Set_Data
/// reads them in that fixed order (two 16-bit values, one 8-bit count, 15 bytes row by row, then
/// the treasure), and the properties look up table data by the index.
/// </summary>
public class War_Gen : MgrClass {

	public War_Treasure m_pTr;

	public int m_nIdx;
	public int m_nLV;
	public int m_nUpCnt;			// 강화 횟수
	public int[,] m_anStat;

	#region PROPERTY
	public TGeneralData m_pTGen {
		get { return m_pTool.m_apGen[m_nIdx]; }
	}

	public TSkillData m_pTSkill {
    get { return m_pTool.m_apSkill[m_pTGen.shSkill]; }
	}
	#endregion

	#region PUBLIC
	public War_Gen() {
		m_pTr = new War_Treasure();
		m_anStat = new int[3, 5];
	}

	public void Init() {
		m_pTr.Init();

		m_nIdx = 0;
		m_nLV = 0;

		m_nUpCnt = 0;
		for(int i = 0; i < 3; ++i) {
			for(int j = 0; j < 5; ++j) { m_anStat[i, j] = 0; }
		}
	}

	public void Set_Data(DataParser pData) {
		m_nIdx = pData.ReadInt16();
		m_nLV = pData.ReadInt16();

		m_nUpCnt = pData.ReadInt8();
		for(int i = 0; i < 3; ++i) {
			for(int j = 0; j < 5; ++j) { m_anStat[i, j] = pData.ReadInt8(); }
		}

		m_pTr.Set_Data(pData);
	}
	#endregion
}
