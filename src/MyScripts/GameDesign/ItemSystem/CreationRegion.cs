namespace MyScripts.GameDesign.ItemSystem
{
    public class CreationRegion { }
}
