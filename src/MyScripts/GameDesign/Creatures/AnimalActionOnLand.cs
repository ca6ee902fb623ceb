namespace MyScripts.GameDesign.Creatures
{
    /// <summary>
    /// Names used for the farm animals' action on land: the values are those of CreatureAction, which animals and pets report.
    /// </summary>
    public static class AnimalActionOnLand
    {
        public const CreatureAction Idle = CreatureAction.Idle;
    }
}
