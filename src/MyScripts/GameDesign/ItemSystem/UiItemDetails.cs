namespace MyScripts.GameDesign.ItemSystem
{
    public class UiItemDetails { }
}
