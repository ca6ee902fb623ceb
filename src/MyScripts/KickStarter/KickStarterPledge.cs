namespace MyScripts.KickStarter
{
    /// <summary>
    /// Pledges rise in order (a backer gets the rewards of the pledges up to his own).
    /// </summary>
    public enum KickStarterPledge
    {
        None,
        SurveyMultiTool
    }
}
