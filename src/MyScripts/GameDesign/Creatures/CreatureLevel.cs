namespace MyScripts.GameDesign.Creatures
{
    public class CreatureLevel { }
}
