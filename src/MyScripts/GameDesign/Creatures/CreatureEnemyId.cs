/*
 * Names each wild creature kind; CreaturesManager looks up data and pools by it.
 */
namespace MyScripts.GameDesign.Creatures
{
    public enum CreatureEnemyId
    {
        Pirate_A,
        Pirate_B,
        Pirate_C,
        Pirate_D,
        Pirate_E,
        Pirate_F,
        PirateBoss_A,
        PirateBoss_B,
        PirateBoss_C
    }
}
