/// <summary>
/// Reply codes of the corps and general requests. NONE is success paid with an item, ERR_DATA
/// the success reply paid with cash (it is followed by the cash block).
/// </summary>
public enum ERROR_CODE
{
    NONE = 0,
    ERR_DATA = 1,
}
