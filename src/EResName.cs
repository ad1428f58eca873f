/// <summary>
/// Interface string ids of the resource names; resource i is string 1 + i (Msg_OpenBlockTile).
/// </summary>
public enum EResName
{
    STONE = 1 + (int)EResItem.STONE,
    IRON = 1 + (int)EResItem.IRON,
}
