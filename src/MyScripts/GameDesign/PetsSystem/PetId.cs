namespace MyScripts.GameDesign.PetsSystem
{
    public class PetId { }
}
