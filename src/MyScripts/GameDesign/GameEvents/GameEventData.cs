namespace MyScripts.GameDesign.GameEvents
{
    public class GameEventData { }
}
