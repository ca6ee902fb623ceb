namespace MyScripts.GameDesign.Vehicles
{
    public class VehicleData { }
}
