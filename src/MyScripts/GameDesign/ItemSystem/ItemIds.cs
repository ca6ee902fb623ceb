namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// Ids (ItemData.GetItemDataId) of the items the scripts name.
    /// </summary>
    public enum ItemIds
    {
        TwigsItem = 1,
        FiberResource = 2
    }
}
