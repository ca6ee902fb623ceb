namespace MyScripts.GameDesign.ItemSystem
{
    public class QuestPhaseReward { }
}
