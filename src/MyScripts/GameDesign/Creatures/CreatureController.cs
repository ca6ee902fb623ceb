namespace MyScripts.GameDesign.Creatures
{
    public class CreatureController { }
}
