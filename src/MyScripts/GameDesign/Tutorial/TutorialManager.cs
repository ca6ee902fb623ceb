namespace MyScripts.GameDesign.Tutorial
{
    public class TutorialManager { }
}
