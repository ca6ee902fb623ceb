namespace MyScripts.GameCore
{
    /// <summary>
    /// Ids of VfxSystem's effects (VfxSystem.VfxName.QuestNpcMove, 3, is also the spawn puff; 5, healing, is used as a number).
    /// </summary>
    public enum VfxID
    {
        ItemCollect = 0
    }
}
