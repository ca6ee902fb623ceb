/*
 * Two kinds of quest: side quests and open quests.
 */
namespace MyScripts.GameDesign.Quests
{
    public enum QuestType
    {
        SideQuest,
        OpenQuest
    }
}
