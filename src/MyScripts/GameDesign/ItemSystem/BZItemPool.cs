namespace MyScripts.GameDesign.ItemSystem
{
    public class BZItemPool { }
}
