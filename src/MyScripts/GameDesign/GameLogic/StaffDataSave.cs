namespace MyScripts.GameDesign.GameLogic
{
    public class StaffDataSave { }
}
