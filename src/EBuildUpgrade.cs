/// <summary>
/// MAX is the number of prerequisite buildings of an upgrade row.
/// </summary>
public enum EBuildUpgrade
{
    MAX = 2
}
