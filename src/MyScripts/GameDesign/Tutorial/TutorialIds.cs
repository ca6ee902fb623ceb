namespace MyScripts.GameDesign.Tutorial
{
    /// <summary>
    /// Ids of TutorialSystem's tutorials that the scripts name (8, the quick slots, and 9, crafting, are used as numbers).
    /// </summary>
    public enum TutorialIds
    {
        CollectTwigs = 1,
        InventoryStorageFull = 2
    }
}
