/// <summary>
/// Guild help request read from a packet. After the uid, Load skips a 64-bit value and a 48-width
/// string, then reads the counts, state, index, level and end time.
/// </summary>
public class Guild_Help : MgrClass
{
	public long lUID;
	public EHelpState eState;
	public int nIdx;
	public int nLV;
	public int nMaxCnt;
	public int nCnt;
	public Sync_Time pETime;

	public Guild_Help()
	{
		pETime = new Sync_Time(false);
	}

	public void Load(DataParser pData)
	{
		lUID       = pData.ReadInt32();
		pData.ReadInt64();
		pData.ReadString(48);
		nCnt       = pData.ReadInt16();
		nMaxCnt    = pData.ReadInt16();
		eState     = (EHelpState)pData.ReadInt8();
		nIdx       = pData.ReadInt16();
		nLV        = pData.ReadInt8();
		int nTime = pData.ReadInt32();
		pETime.Set_Time(nTime);
	}
}
