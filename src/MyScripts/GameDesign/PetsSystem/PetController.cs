namespace MyScripts.GameDesign.PetsSystem
{
    public class PetController { }
}
