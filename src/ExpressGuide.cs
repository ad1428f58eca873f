/// <summary>
/// Text ids: EXPRESS_GUIDE_79 is a popup message (Msg_CorpsMax), EXPRESS_GUIDE_82 a centre
/// message.
/// </summary>
public enum ExpressGuide
{
    EXPRESS_GUIDE_79 = 79,
    EXPRESS_GUIDE_82 = 82,
}
