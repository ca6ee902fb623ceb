namespace MyScripts.GameDesign.Quests
{
    /// <summary>
    /// Ids of the quests that scripts start by name.
    /// </summary>
    public enum QuestIds
    {
        ChuggyBoatFix = 2
    }
}
