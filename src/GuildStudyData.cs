/// <summary>
/// Holds a level and experience; Load_Data reads an 8-bit level before a 32-bit experience value.
/// </summary>
public class GuildStudyData : MgrClass
{
  public int nExp;
  public int nLV;

  // Init
  public void Init()
  {
    nExp = 0;
    nLV = 0;
  }


  // Load_Data
  public void Load_Data(DataParser pData)
  {
    nLV = (int)pData.ReadInt8();
    nExp = pData.ReadInt32();
  }
}
