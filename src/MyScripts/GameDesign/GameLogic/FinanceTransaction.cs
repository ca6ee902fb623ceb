namespace MyScripts.GameDesign.GameLogic
{
    public class FinanceTransaction { }
}
