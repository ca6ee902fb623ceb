namespace MyScripts.GameDesign.ItemSystem
{
    public class ItemListBySeason { }
}
