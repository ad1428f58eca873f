/// <summary>
/// Guild member entry; UserData_Init resets the grade to NONE and empties the name fields.
/// </summary>
public class Guild_UserData : Guild_Base_Data
{
	public EGuildMemberGrade m_eGrade;

	public void UserData_Init()
	{
		m_eGrade = EGuildMemberGrade.NONE;
		m_strName = string.Empty;
		m_strTag = string.Empty;
		m_strHMName = string.Empty;
	}
}
