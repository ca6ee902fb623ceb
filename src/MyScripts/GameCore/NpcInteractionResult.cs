namespace MyScripts.GameCore
{
    /// <summary>
    /// In relationship order: a side quest opens when the result is at least its interaction phase.
    /// </summary>
    public enum NpcInteractionResult
    {
        DefaultWaiting,
        JustFirstMet,
        RelationshipLevel_1to5,
        WeddingProposal_Yes,
        Married_Morning,
        Married_Afternoon,
        Married_Evening
    }
}
