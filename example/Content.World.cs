// The world's content: the player's boat, as its asset file would hold it.
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Vehicles;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        private static VehicleData s_Boat;

        /// <summary>The boat the trader sells: the first boat at the pier.</summary>
        public static VehicleData Boat()
        {
            if (s_Boat) return s_Boat;
            s_Boat = ScriptableObject.CreateInstance<VehicleData>();
            s_Boat.name = "boat";
            Wire.Set(s_Boat, "vehicleType", VehicleType.Boat);
            return Wire.Set(s_Boat, "worthValue", 1500);
        }
    }
}
