/// <summary>
/// Pairs a grade with name and info text. One constructor leaves both strings empty, the other
/// reads name then info from the parser, and both call m_pEtime.Set_Time(0).
/// </summary>
public class TAtkCastleGradeData
{
	public EAtkCastleUserGrade eGrade;
	public string strName;
	public string strInfo;

	public Sync_Time m_pEtime = new Sync_Time(true);

	public TAtkCastleGradeData(EAtkCastleUserGrade _eGrade)
	{
		eGrade = _eGrade;
		strName = string.Empty;
		strInfo = string.Empty;
		m_pEtime.Set_Time(0);
	}

	public TAtkCastleGradeData(EAtkCastleUserGrade _eGrade,
		DataParser pData)
	{
		eGrade = _eGrade;
		strName = pData.ReadInfoString_Check_Enter();
		strInfo = pData.ReadInfoString_Check_Enter();
		m_pEtime.Set_Time(0);
	}
};
