namespace MyScripts.GameDesign.GameLogic
{
    public class TutorialType { }
}
