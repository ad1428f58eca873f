/// <summary>
/// Reads one troop slot in fixed order: army type, byLV, nCnt, shGenIdx and shGenLV, three abyBead
/// bytes, then shTrIdx, byTrLV and shTrSkill.
/// </summary>
public class TAITroopData : MgrClass
{
	public EArmyType eArmyType;
	public sbyte byLV;
	public int nCnt;

	public short shGenIdx;
	public short shGenLV;
	public sbyte[] abyBead;

	public short shTrIdx;
	public sbyte byTrLV;
	public short shTrSkill;

	public TAITroopData(DataParser pData)
	{
		eArmyType = (EArmyType)pData.ReadInt8();
		byLV = pData.ReadInt8();
		nCnt = pData.ReadInt32();

		shGenIdx = pData.ReadInt16();
		shGenLV = pData.ReadInt16();

		abyBead = new sbyte[3] { 0, 0, 0 };
		for (int i = 0; i < abyBead.Length; i++)
		{
			abyBead[i] = pData.ReadInt8();
		}

		shTrIdx = pData.ReadInt16();
		byTrLV = pData.ReadInt8();
		shTrSkill = pData.ReadInt16();
	}
};
