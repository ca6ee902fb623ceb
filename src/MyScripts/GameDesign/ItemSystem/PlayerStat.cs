namespace MyScripts.GameDesign.ItemSystem
{
    public class PlayerStat { }
}
