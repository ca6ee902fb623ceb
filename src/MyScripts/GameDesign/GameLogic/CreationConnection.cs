namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// How a creation snaps onto others: a creation with a connection type is placed on a "BuildConnection" point of the same type.
    /// </summary>
    public enum CreationConnection
    {
        NoConnection
    }
}
