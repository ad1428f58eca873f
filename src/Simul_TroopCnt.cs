//k_war 전투 결과 집계용

/// <summary>
/// One count per troop slot of a corps (start, end, survivors or injured) for the battle result.
/// </summary>
public class Simul_TroopCnt
{
	public int[] m_anCnt;

	public Simul_TroopCnt()
	{
		m_anCnt = new int[12];
	}

	public void Set_TroopCnt(int nPos, int nCnt)
	{
		m_anCnt[nPos] = nCnt;
	}
}
