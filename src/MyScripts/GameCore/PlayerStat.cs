namespace MyScripts.GameCore
{
    /// <summary>
    /// Index into the player's general stats (and the stats window labels).
    /// </summary>
    public enum PlayerStat
    {
        QuestsFinished,
        ItemsSold,
        PlacesDiscovered,
        CavesFound,
        TreasuresFound,
        TimesFainted,
        BoatTravels,
        FestivalsVisited,
        TouristsRecord
    }
}
