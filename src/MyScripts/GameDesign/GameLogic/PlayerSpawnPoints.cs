namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Named spawn points of the world, as the HUD's sailing menu compares them with the last world scene point.
    /// </summary>
    public static class PlayerSpawnPoints
    {
        public const WorldScenesAndPoints Home = WorldScenesAndPoints.PlayerIsland;
    }
}
