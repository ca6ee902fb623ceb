namespace MyScripts.GameDesign.Creatures
{
    public class AnimalIds { }
}
