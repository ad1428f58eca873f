/// <summary>
/// Plain data holder pairing a limit kind with a building, study value and number.
/// </summary>
public class Build_Study_Limit_Info
{
    public EBuild_Study_Limit_Info m_eType;
    public Build_Info               m_pBuild;
    public TStudyDataValue          m_pStudy;
    public int                      m_nNo;
}
