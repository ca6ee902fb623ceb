/*
 * Vehicle kinds, with None meaning no vehicle.
 */
namespace MyScripts.GameDesign.GameLogic
{
    public enum VehicleType
    {
        None,
        Boat,
        Bicycle,
        Scooter,
        Quadricycle
    }
}
