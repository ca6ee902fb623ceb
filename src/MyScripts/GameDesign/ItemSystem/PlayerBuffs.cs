namespace MyScripts.GameDesign.ItemSystem
{
    public class PlayerBuffs { }
}
