namespace MyScripts.GameDesign.ItemSystem
{
    public class ItemManager { }
}
