namespace MyScripts.GameDesign.Creatures
{
    public class CreaturesManager { }
}
