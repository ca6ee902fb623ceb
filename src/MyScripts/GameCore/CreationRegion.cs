/*
 * Four creation region values, CantBuild to BlocksBuild, numbered 0 to 3 in order.
 */
namespace MyScripts.GameCore
{
    public enum CreationRegion
    {
        CantBuild,
        ExteriorEnabled,
        InteriorEnabled,
        BlocksBuild
    }
}
