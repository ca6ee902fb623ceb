namespace MyScripts.GameDesign.GameLogic
{
    public class SaveDataWorld { }
}
