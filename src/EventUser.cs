/// <summary>
/// Holds one player's event record; LoadData reads index, points, an 8-bit level, four abGet flags,
/// then total points and two ranks, in stream order.
/// </summary>
public class EventUser : MgrClass
{
  public int nIdx;
  public int nPoint;
  public sbyte byLV;
  public int nTotalPoint;
  public int nStageRank;
  public int nFinalRank;
  public bool[] abGet = new bool[4];

  // Load_Data
  public void LoadData( DataParser pData )
  {
    nIdx = pData.ReadInt32();
    nPoint = pData.ReadInt32();
    byLV = pData.ReadInt8();

    for( int i = 0; i < 4; i++ )
    {
      abGet[i] = pData.ReadBoolean();
    }

    nTotalPoint = pData.ReadInt32();
    nStageRank = pData.ReadInt32();
    nFinalRank = pData.ReadInt32();
  }

}
