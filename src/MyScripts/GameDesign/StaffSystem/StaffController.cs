namespace MyScripts.GameDesign.StaffSystem
{
    public class StaffController { }
}
