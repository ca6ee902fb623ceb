namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// The multiplayer regions the options menu cycles through; 0 lets players of all regions meet.
    /// </summary>
    public enum OnlineRegion
    {
        all, asia, au, cae, eu, jp, kr, sa, us, usw
    }
}
