/// <summary>
/// Slots in the EIcon.NORMAL sheet; the army-type icons start at 29 as in the other troop lists.
/// </summary>
public enum WarIcon
{
    TroopMy_Infantry = 29,
}
