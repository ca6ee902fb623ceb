namespace MyScripts.GameDesign.Creatures
{
    public class AnimalController { }
}
