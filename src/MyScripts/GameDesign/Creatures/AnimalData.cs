namespace MyScripts.GameDesign.Creatures
{
    public class AnimalData { }
}
