/// <summary>
/// Effect sound numbers (snd/e{n}).
/// </summary>
public enum EAttackSound
{
    ITEM_GET = 2
}
