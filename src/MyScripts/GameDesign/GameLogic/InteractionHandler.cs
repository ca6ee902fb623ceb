namespace MyScripts.GameDesign.GameLogic
{
    public class InteractionHandler { }
}
