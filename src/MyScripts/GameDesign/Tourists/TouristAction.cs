namespace MyScripts.GameDesign.Tourists
{
    public class TouristAction { }
}
