/// <summary>
/// Resource kind of the tax-rate screen; only used as a cast.
/// </summary>
public enum EResource
{
}
