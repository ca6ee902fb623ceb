namespace MyScripts.GameDesign.GameLogic
{
    public class CreationPreVizHandler { }
}
