namespace MyScripts.GameDesign.ItemSystem
{
    public class DateData { }
}
