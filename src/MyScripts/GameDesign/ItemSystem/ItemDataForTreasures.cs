namespace MyScripts.GameDesign.ItemSystem
{
    public class ItemDataForTreasures { }
}
