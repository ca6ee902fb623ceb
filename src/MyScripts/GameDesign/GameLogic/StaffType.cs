namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// In the staff window's job dropdown order.
    /// </summary>
    public enum StaffType
    {
        Farmer,
        ShopWorker
    }
}
