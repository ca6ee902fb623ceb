namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// In the new-game menu's order (0 to 1).
    /// </summary>
    public enum GameMode
    {
        normal,
        easy_explorer
    }
}
