/// <summary>
/// Tile position kind of a building or tile, read as one byte. 0 is the main area.
/// </summary>
public enum EBuildPosition
{
    SUB = 1,
    WALL = 2,
    BLOCK = 3
}
