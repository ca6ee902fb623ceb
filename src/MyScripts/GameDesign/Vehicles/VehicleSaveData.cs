namespace MyScripts.GameDesign.Vehicles
{
    public class VehicleSaveData { }
}
