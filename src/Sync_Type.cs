/// <summary>
/// Guild building sync kind (first byte of the push).
/// </summary>
public enum Sync_Type
{
    Delete = 0,
}
