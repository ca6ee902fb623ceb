namespace MyScripts.GameDesign.GameLogic
{
    public class GameEventType { }
}
