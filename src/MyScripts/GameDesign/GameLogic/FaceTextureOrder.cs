namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Index into an NPC's or tourist's face textures; None shows no face.
    /// </summary>
    public enum FaceTextureOrder
    {
        Normal,
        Closed,
        None
    }
}
