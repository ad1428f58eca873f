/// <summary>
/// Message number for Msg_King_Give; a plain text message.
/// </summary>
public class Msg_Type
{
	public const int Base = 0;
};
