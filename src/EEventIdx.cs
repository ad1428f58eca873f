/// <summary>
/// Event tool indices (EventMng.shToolIdx). MAX means no event.
/// </summary>
public enum EEventIdx
{
    HWANG_REBEL,
    LORD_REBEL_EMPEROR,
    LORD_REBEL,
    LUCK,
    LOTTERY,
    WHEEL,
    MAX
}
