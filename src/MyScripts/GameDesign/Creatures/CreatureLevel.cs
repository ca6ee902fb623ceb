/*
 * Level type passed to each creature when a region activates it.
 */
namespace MyScripts.GameDesign.Creatures
{
    public enum CreatureLevel
    {
    }
}
