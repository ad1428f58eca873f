/// <summary>
/// Push options; END_OPTION is the count, the three flags of the config reply.
/// </summary>
public enum EPush
{
    END_OPTION = 3,
}
