namespace MyScripts.GameDesign.GameLogic
{
    public class GameState { }
}
