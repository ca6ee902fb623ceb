namespace MyScripts.GameDesign.ItemSystem
{
    public class PlayerSpawnPointData { }
}
