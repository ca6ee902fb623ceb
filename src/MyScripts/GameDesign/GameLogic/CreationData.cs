namespace MyScripts.GameDesign.GameLogic
{
    public class CreationData { }
}
