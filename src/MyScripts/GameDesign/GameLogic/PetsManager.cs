namespace MyScripts.GameDesign.GameLogic
{
    public class PetsManager { }
}
