namespace MyScripts.GameDesign.Characters
{
    /// <summary>
    /// Ids of the NPC animations that NpcController.SendAnimationToPlay takes; 0 plays none.
    /// </summary>
    public enum AnimationName
    {
        None,
        SeatDownEat
    }
}
