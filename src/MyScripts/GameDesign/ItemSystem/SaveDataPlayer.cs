namespace MyScripts.GameDesign.ItemSystem
{
    public class SaveDataPlayer { }
}
