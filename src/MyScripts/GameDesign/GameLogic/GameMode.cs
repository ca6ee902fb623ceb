namespace MyScripts.GameDesign.GameLogic
{
    public class GameMode { }
}
