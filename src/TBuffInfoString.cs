/// <summary>
/// Reads the name and then the info string from the parser, in that order.
/// </summary>
public class TBuffInfoString : MgrClass
{
	public string strName;
	public string strInfo;

	public TBuffInfoString(DataParser pData)
	{
		strName = pData.ReadInfoString_Check_Enter();
		strInfo = pData.ReadInfoString_Check_Enter();
	}
};
