/// <summary>
/// Info rows of the world selection menu (Select_ObjMenu.m_sUI.sInfo).
/// </summary>
public enum EWorldSelectInfo
{
    NAME = 0,
    POS = 1,
    STATUS = 2,
}
