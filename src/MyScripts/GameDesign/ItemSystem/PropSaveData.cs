namespace MyScripts.GameDesign.ItemSystem
{
    public class PropSaveData { }
}
