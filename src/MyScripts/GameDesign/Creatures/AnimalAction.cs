namespace MyScripts.GameDesign.Creatures
{
    /// <summary>
    /// Names used for a farm animal's action: the values are those of CreatureAction, which animals and pets report.
    /// </summary>
    public static class AnimalAction
    {
        public const CreatureAction Wandering = CreatureAction.Wandering;
    }
}
