namespace MyScripts.GameDesign.ItemSystem
{
    public class NpcRoutesData { }
}
