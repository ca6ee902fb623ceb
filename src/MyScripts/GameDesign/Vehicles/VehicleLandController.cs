namespace MyScripts.GameDesign.Vehicles
{
    public class VehicleLandController { }
}
