namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// In the creation menu's tab order.
    /// </summary>
    public enum CreationMainType
    {
        Workstations,
        Resources,
        Farming,
        Decoration,
        Shops,
        Staff,
        Vehicles,
        Essentials,
        Pets,
        Park
    }
}
