namespace MyScripts.GameDesign.Quests
{
    public class PhasePrefabsCreation { }
}
