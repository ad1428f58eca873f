/// <summary>
/// Post message group types: ALL is 0, GROUP 1, ONE 2, END 3.
/// </summary>
public enum EPostMsgGroupType
{
	ALL,
	GROUP,
	ONE,
	END
}
