namespace MyScripts.GameDesign.ItemSystem
{
    public class ItemSaveData { }
}
