namespace MyScripts.GameDesign.ItemSystem
{
    public class PetSaveData { }
}
