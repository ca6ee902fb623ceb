namespace MyScripts.GameDesign.ItemSystem
{
    public class QuestItemsToComplete { }
}
