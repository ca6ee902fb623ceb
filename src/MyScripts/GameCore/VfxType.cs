namespace MyScripts.GameCore
{
    /// <summary>
    /// Ids of VfxSystem's effects (see VfxID).
    /// </summary>
    public enum VfxType
    {
        TimerDone = 1,
        RepairingTool = 4
    }
}
