namespace MyScripts.GameDesign.GameLogic
{
    public static class KeyboardHelper { }
}
