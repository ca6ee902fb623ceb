namespace MyScripts.GameDesign.Quests
{
    public class QuestType { }
}
