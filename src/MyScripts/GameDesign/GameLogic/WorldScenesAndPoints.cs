namespace MyScripts.GameDesign.GameLogic
{
    public class WorldScenesAndPoints { }
}
