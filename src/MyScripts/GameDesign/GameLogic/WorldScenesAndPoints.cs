namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Index into GameManager's player spawn list, the map covers and the sailing destinations (the map id).
    /// </summary>
    public enum WorldScenesAndPoints
    {
        PlayerIsland,
        TownMaluhia,
        ContinentCentral,
        IslandOfSix,
        Temple,
        ttp_starter_island,
        Lobby01,
        ExteriorPoint1 = PlayerIsland,
        StarterIsland = ttp_starter_island
    }
}
