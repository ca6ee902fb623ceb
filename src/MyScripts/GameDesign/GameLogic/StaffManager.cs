namespace MyScripts.GameDesign.GameLogic
{
    public class StaffManager { }
}
