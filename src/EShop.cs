namespace Brineto
{
    /// <summary>
    /// Rows of the shop table. ITEM_BUILD is the build-speed item, the row Build_Info offers when it is
    /// missing (m_apShop[166]).
    /// </summary>
    public enum EShop
    {
        ITEM_BUILD = 166,
    }
}
