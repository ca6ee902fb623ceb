namespace MyScripts.GameDesign.GameLogic
{
    public class PropComponentPedestal { }
}
