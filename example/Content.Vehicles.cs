// The vehicles' content: the mechanic, who sells the boat at his workshop, as his asset file would hold him; the garage
// (prop id 15) and the scooter bought for it in build mode, which stands at the garage and is driven.
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Vehicles;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>The places of the mechanic's day, as GameScenes.Vehicles builds them: his workshop, his house and his bed.</summary>
        public const string MechanicWork = "Mechanic-Workshop", MechanicHome = "Mechanic-House", MechanicBed = "Mechanic-Bed";

        /// <summary>Prefab id of the garage, after the park's props.</summary>
        public const int GarageProp = 15;

        private static NpcLogicData s_Mechanic;
        private static VehicleData s_Scooter;

        /// <summary>The mechanic: he sells vehicles (the boat) at his workshop from 6 to 18, goes home, and sleeps from 1.</summary>
        public static NpcLogicData Mechanic()
        {
            if (s_Mechanic) return s_Mechanic;
            s_Mechanic = ScriptableObject.CreateInstance<NpcLogicData>();
            s_Mechanic.name = "Mechanic";
            Wire.Set(s_Mechanic, "npcId", CharacterIds.Mechanic);
            Wire.Set(s_Mechanic, "favoriteFood", Items()[3]);
            Wire.Set(s_Mechanic, "canTradeAtWork", true);
            Wire.Set(s_Mechanic, "tradeIsVehicles", true);
            Wire.Set(s_Mechanic, "vehiclesToSell", new[] { Boat() });
            Wire.Set(s_Mechanic, "bedParentObject", MechanicBed);
            Wire.Set(s_Mechanic, "workingRoutes", new[] { MechanicWork });
            Wire.Set(s_Mechanic, "routes", new[] { Route(MechanicBed, 1f), Route(MechanicWork, 6f), Route(MechanicHome, 18f) });
            Wire.Set(s_Mechanic, "chatAvatars", new Sprite[Enum.GetValues(typeof(FaceTextureOrder)).Length]);
            Wire.Set(s_Mechanic, "chatDataList", new[] { Chat(NpcInteractionResult.DefaultWaiting, "chat_default"), Chat(NpcInteractionResult.JustFirstMet, "chat_firstMet") });
            Wire.Set(s_Mechanic, "npcPrefab", NpcPrefab(s_Mechanic));
            return s_Mechanic;
        }

        /// <summary>The small garage a land vehicle lives in.</summary>
        private static GameObject[] GarageProps() => new[] { Prop("garage", GarageProp, InteractionType.Garage, null, null) };

        private static IEnumerable<CreationData> GarageCreations()
        {
            yield return Creation("garage", GarageProp, CreationMainType.Vehicles, 60, 0);
            yield return Wire.Set(Creation("scooter", -1, CreationMainType.Vehicles, 100, 0), "vehicleData", Scooter());
        }

        /// <summary>The scooter: a land vehicle for a small garage, on the Vehicle layer with its collider.</summary>
        public static VehicleData Scooter()
        {
            if (s_Scooter) return s_Scooter;
            s_Scooter = ScriptableObject.CreateInstance<VehicleData>();
            s_Scooter.name = "scooter";
            Wire.Set(s_Scooter, "vehicleType", VehicleType.Scooter);
            return Wire.Set(s_Scooter, "vehiclePrefab", Host.Prefab(() =>
            {
                var go = new GameObject("scooter", typeof(BoxCollider), typeof(VehicleLandController));
                go.layer = GameLayers.Vehicle;
                return go;
            }));
        }
    }
}
