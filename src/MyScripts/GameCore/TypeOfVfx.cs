namespace MyScripts.GameCore
{
    /// <summary>
    /// Ids of VfxSystem's effects (see VfxID).
    /// </summary>
    public enum TypeOfVfx
    {
        Sand_04 = 2
    }
}
