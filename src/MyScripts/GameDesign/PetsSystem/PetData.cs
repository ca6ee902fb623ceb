namespace MyScripts.GameDesign.PetsSystem
{
    public class PetData { }
}
