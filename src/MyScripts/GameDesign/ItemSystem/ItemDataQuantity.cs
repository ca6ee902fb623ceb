namespace MyScripts.GameDesign.ItemSystem
{
    public class ItemDataQuantity { }
}
