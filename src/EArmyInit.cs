namespace Brineto
{
    /// <summary>
    /// Price slots of an army table row (TArmyData.anPrice, 4 entries).
    /// </summary>
    public enum EArmyInit
    {
        FOOD,
        WOOD,
        STONE,
        IRON
    }
}
