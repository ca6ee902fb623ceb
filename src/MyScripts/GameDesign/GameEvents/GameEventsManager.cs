namespace MyScripts.GameDesign.GameEvents
{
    public class GameEventsManager { }
}
