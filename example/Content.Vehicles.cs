// The vehicles' content: the mechanic, who sells the boat at his workshop, as his asset file would hold him.
using System;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>The places of the mechanic's day, as GameScenes.Vehicles builds them: his workshop, his house and his bed.</summary>
        public const string MechanicWork = "Mechanic-Workshop", MechanicHome = "Mechanic-House", MechanicBed = "Mechanic-Bed";

        private static NpcLogicData s_Mechanic;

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
    }
}
