namespace MyScripts.GameDesign.Creatures
{
    /// <summary>
    /// What a farm animal or a pet is doing right now.
    /// </summary>
    public enum CreatureAction
    {
        Idle,
        Wandering,
        Sleeping,
        Interacting,
        GoingToMilkingStanchion,
        GoingAfterBall
    }
}
