namespace MyScripts.GameDesign.ItemSystem
{
    public class Season { }
}
