using MyScripts.GameDesign.Creatures;

namespace MyScripts.GameDesign.PetsSystem
{
    /// <summary>
    /// Names used for a pet's action: the values are those of CreatureAction, which animals and pets report.
    /// </summary>
    public static class PetActions
    {
        public const CreatureAction Nothing = CreatureAction.Idle;
    }
}
