namespace MyScripts.GameDesign.ItemSystem
{
    public class ItemData { }
}
