/// <summary>
/// Reads a guild's id, name and tag from a DataParser in that order, passing 48 and 3 to
/// ReadString.
/// </summary>
public class WC_Area_Guild : MgrClass
{
    public int nGID;                //! guild id
    public string strName;          //! guild name
    public string strTag;           //! guild tag

    public void Load_Data(DataParser pData)
    {
        nGID = pData.ReadInt32();
        strName = pData.ReadString(48);
        strTag = pData.ReadString(3);
    }
}
