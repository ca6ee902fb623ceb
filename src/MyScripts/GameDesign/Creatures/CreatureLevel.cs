namespace MyScripts.GameDesign.Creatures
{
    public enum CreatureLevel
    {
        Easy,
        Normal,
        Hard
    }
}
