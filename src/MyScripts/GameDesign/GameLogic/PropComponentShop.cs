namespace MyScripts.GameDesign.GameLogic
{
    public class PropComponentShop { }
}
