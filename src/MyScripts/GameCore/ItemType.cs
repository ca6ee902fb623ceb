namespace MyScripts.GameCore
{
    /// <summary>
    /// Also the inventory and crafting sub-menu order: tab (int)type + 1, tab 0 shows all.
    /// </summary>
    public enum ItemType
    {
        Food,
        Drink,
        Medicine,
        Tool,
        Weapon,
        Resource,
        Material,
        Goods,
        Insect,
        Treasure,
        Junk,
        Special,
        Hat,
        Clothes,
        Boots,
        Bag,
        Accessory
    }
}
