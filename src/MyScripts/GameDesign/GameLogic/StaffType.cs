namespace MyScripts.GameDesign.GameLogic
{
    public class StaffType { }
}
