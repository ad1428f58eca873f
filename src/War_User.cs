/// <summary>
/// One side of the battle replay (0: defender, 1: attacker), read from the head of the battle
/// data: who fights, then the corps.
/// </summary>
public class War_User : MgrClass
{
	public EAtkPos		m_eAtkPos;
	public EWarType		m_eUserType;
	/// <summary>
	/// Player id, or for a monster the index of its AI corps in its level row.
	/// </summary>
	public long			m_lUID;
	public string		m_strName;
	public string		m_strTag;
	/// <summary>
	/// Player level, or for a monster the level row of its AI corps.
	/// </summary>
	public int			m_nLV;
	public War_Corps	m_pCorps;

	public War_User(EAtkPos eAtkPos)
	{
		m_eAtkPos = eAtkPos;
		m_strName = string.Empty;
		m_strTag = string.Empty;
	}

	/// <summary>
	/// Reads the user block as Make_SimulData.Get_SimulData writes it (id, type, name of 45 bytes,
	/// tag of 3 bytes, level), then lets pCorps read its troops.
	/// </summary>
	public void Data_Init(DataParser pData, War_Corps pCorps)
	{
		m_pCorps = pCorps;

		m_lUID = pData.ReadInt64();
		m_eUserType = (EWarType)pData.ReadInt8();
		m_strName = pData.ReadString(45);
		m_strTag = pData.ReadString(3);
		m_nLV = pData.ReadInt16();

		pCorps.Set_Data(this, pData);
	}
}
