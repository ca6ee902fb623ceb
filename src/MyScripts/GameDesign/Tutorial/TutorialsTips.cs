namespace MyScripts.GameDesign.Tutorial
{
    /// <summary>
    /// Ids of TutorialSystem's tips, after the tutorials (see TutorialIds).
    /// </summary>
    public enum TutorialsTips
    {
        Q_Spoiled = 10
    }
}
