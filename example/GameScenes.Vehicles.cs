// The vehicles' scene parts: the mechanic's workshop, house and bed (he stands in the town's NPC list at his id), the sailing window's destination buttons and the places a boat sails to;
// the vehicles the game knows (the boat, the scooter) and the scooter's preview in the build menu.
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>The boat sails home and to the continent, each trip with its fuel and wear.</summary>
        private static readonly WorldScenesAndPoints[] BoatDestinations = { WorldScenesAndPoints.PlayerIsland, WorldScenesAndPoints.ContinentCentral };

        private static void BuildVehicles(GameManager game, PlayerHud hud)
        {
            Vector3 workshop = new Vector3(-20f, 0f, -3f);
            Point(Content.MechanicWork, workshop);
            Point(Content.MechanicHome, workshop + new Vector3(0f, 0f, 8f));
            Point(Content.MechanicBed, workshop + new Vector3(-2f, 0f, 8f));
            var npcs = Object.FindObjectOfType<NpcManager>();
            var npcList = (List<NpcLogicData>)Wire.Get(npcs, "npcList");
            npcList[(int)CharacterIds.Mechanic] = Content.Mechanic();
            ((Transform[])Wire.Get(npcs, "npcSpawnStart"))[(int)CharacterIds.Mechanic].position = workshop + new Vector3(0f, 0f, 8f);

            Wire.Set(game, "vehiclesList", new[] { Content.Boat(), Content.Scooter() });
            new GameObject(Content.Scooter().name).transform.SetParent((Transform)Wire.Get(hud, "uiCreationPreVizParent"), false);

            var destinations = (GameObject[])Wire.Get(hud, "uiSailingDestinations");
            for (int i = 0; i < destinations.Length; i++)
            {
                int mapId = i;
                destinations[i].GetComponent<Button>().onClick.AddListener(() => hud.SailingSelectDestiny(mapId));
            }
            foreach (WorldScenesAndPoints point in BoatDestinations)
            {
                PlayerSpawnPointData place = game.GetPlayerSpawnList[(int)point];
                place.BoatSailAvailable = true;
                place.TravelFuelCosts = 20f;
                place.TravelAttrition = 10f;
            }
        }
    }
}
