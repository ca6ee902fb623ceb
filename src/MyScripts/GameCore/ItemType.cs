namespace MyScripts.GameCore
{
    public class ItemType { }
}
