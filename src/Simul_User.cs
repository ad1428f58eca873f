//k_war 전투 할당을 위해 추가

/// <summary>
/// One side of a simulated battle: who fights and with which corps.
/// </summary>
public class Simul_User : MgrClass
{
	public EAtkPos		m_eAtkPos;
	public EWarType		m_eUserType;
	/// <summary>
	/// Player id, or for a monster the index of its AI corps.
	/// </summary>
	public long			m_lUID;
	public string		m_strName;
	public string		m_strTag;
	/// <summary>
	/// Player level, or for a monster the level row of its AI corps.
	/// </summary>
	public int			m_nLV;
	public int[][]		m_anUserStudy;
	public Simul_Corps	m_pCorps;

	public Simul_User(EAtkPos eAtkPos)
	{
		m_eAtkPos = eAtkPos;
		m_strName = string.Empty;
		m_strTag = string.Empty;
		// The corps is made last, since its troops keep a reference to this user.
		m_pCorps = new Simul_Corps(this);
	}

	/// <summary>
	/// Fights with corps nCorpsNo of the player pUser.
	/// </summary>
	public void SetWarUser(TRankInfo pUser, int nCorpsNo)
	{
		m_eUserType = EWarType.USER;
		m_lUID = pUser.lUID;
		m_strName = pUser.strName ?? string.Empty;
		m_strTag = pUser.strTag ?? string.Empty;
		m_nLV = pUser.nLV;
		m_anUserStudy = pUser.anUserStudy;

		m_pCorps.Set_WarCorps(pUser.apCorps[nCorpsNo]);
	}

	/// <summary>
	/// Fights with the AI corps nIdx of level nLV.
	/// </summary>
	public void SetWarMonster(int nLV, int nIdx)
	{
		TAIData pData = m_pTool.m_apAICorps[nLV][nIdx];

		m_eUserType = EWarType.MONSTER;
		m_lUID = nIdx;
		m_strName = pData.strName;
		m_strTag = string.Empty;
		m_nLV = nLV;
		m_anUserStudy = null;

		m_pCorps.Set_WarCorpsAI(pData);
	}
}
