/// <summary>
/// Reads a record from DataParser in fixed order: name, info, formation byte, exactly eight
/// TAITroopData blocks, then nPower as 32 bits.
/// </summary>
public class TAIData : MgrClass
{
	public string strName;
	public string strInfo;
	public sbyte byFormation;
	public TAITroopData[] apTroop;
	public int nPower;

	public TAIData(DataParser pData)
	{
		strName = pData.ReadNameString();
		strInfo = pData.ReadInfoString();
		byFormation = pData.ReadInt8();

		apTroop = new TAITroopData[8];
		for (int i = 0; i < apTroop.Length; i++)
		{
			apTroop[i] = new TAITroopData(pData);
		}

		nPower = pData.ReadInt32();
	}
};
