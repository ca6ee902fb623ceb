namespace MyScripts.GameDesign.GameLogic
{
    public class VehicleType { }
}
