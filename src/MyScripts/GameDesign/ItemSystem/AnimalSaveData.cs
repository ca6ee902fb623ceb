namespace MyScripts.GameDesign.ItemSystem
{
    public class AnimalSaveData { }
}
