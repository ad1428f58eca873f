/// <summary>
/// Holds one guild's summary values as public fields with no methods, so callers fill and read them
/// directly.
/// </summary>
public class Guild_Base_Data : MgrClass
{
  public int m_nIdx;
  public string m_strTag;
  public string m_strName;
  public long m_lHMIdx;
  public string m_strHMName;
  public int m_nMemberCnt;
  public long m_lPower;
  public int m_nNation;
  public EFriendshipGrade m_eFGrade;
  public long m_lMark;
}
