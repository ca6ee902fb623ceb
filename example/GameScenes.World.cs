// The world's scene parts: the regions' scenes, the island's spawn points and interiors, its door, bed, dock and airship, and the places' triggers.
using System;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>The island's spawn points as the game reads them: 0 home, 1 in the house, 10 the pier (by boat), 18 the airship's landing.</summary>
        private const int IslandSpawnPoints = 19, HouseInside = 1, PierArrival = 10, AirshipArrival = 18;

        /// <summary>Where the island's spawn points and the house interior stand.</summary>
        private static readonly Vector3 HouseInsidePosition = new Vector3(10f, 0f, -40f), PierPosition = new Vector3(2f, 0f, 2f), AirshipLanding = new Vector3(10f, 0f, 12f);

        /// <summary>The scene of every region but the player's island: its pier and dock, its airship, its place and its (outdoor) spawn's interiors hand-over.</summary>
        private static void RegisterRegions()
        {
            for (var point = WorldScenesAndPoints.TownMaluhia; point <= WorldScenesAndPoints.Lobby01; point++)
            {
                WorldScenesAndPoints region = point;
                Host.RegisterScene("Map-" + region, () => BuildRegion(region));
            }
        }

        private static void BuildRegion(WorldScenesAndPoints region)
        {
            Vector3 spawn = RegionSpawn(region);
            Point(region + "Pier", spawn + new Vector3(0f, 0f, -3f));
            Prop("Dock", InteractionType.SailFromDocks, spawn + new Vector3(-2f, 0f, -3f));
            Prop("Airship", InteractionType.SailFromAirship, spawn + Vector3.forward * 4f);
            PlaceTrigger(region.ToString(), spawn + Vector3.right * 10f);
            Wire.Set(new GameObject(region.ToString()).AddComponent<IslandInteriors>(), "_interiors", new GameObject[1]);
        }

        private static Vector3 RegionSpawn(WorldScenesAndPoints region) => new Vector3(100f * (int)region, 0f, 0f);

        /// <summary>The island's props: the house door and its interior (the way back out inside it), the bed, the dock, the airship and a place to discover.</summary>
        private static GameObject[] BuildIslandWorld(GameObject interior, Vector3 home)
        {
            Door(WorldScenesAndPoints.PlayerIsland, HouseInside, home + Vector3.forward * 3f);
            interior.transform.position = HouseInsidePosition;
            Door(WorldScenesAndPoints.PlayerIsland, 0, HouseInsidePosition + Vector3.forward * 3f).transform.SetParent(interior.transform, true);
            Prop("Bed", InteractionType.BedToSleep, home + new Vector3(-4f, 0f, 0f));
            Prop("Dock", InteractionType.SailFromDocks, PierPosition + new Vector3(-2f, 0f, 0f));
            Prop("Airship", InteractionType.SailFromAirship, AirshipLanding + Vector3.forward * 4f);
            PlaceTrigger("OldLighthouse", home + Vector3.forward * 10f);
            var interiors = new GameObject[IslandSpawnPoints];
            interiors[HouseInside] = interior;
            return interiors;
        }

        /// <summary>The island's spawn entry: its points, the house's inside the one indoor point.</summary>
        private static void IslandSpawnEntry(PlayerSpawnPointData island, Transform home)
        {
            island.SpawnPointsTransform = new Transform[IslandSpawnPoints];
            island.SpawnSceneAmbientType = new SceneAmbientType[IslandSpawnPoints];
            for (int i = 0; i < IslandSpawnPoints; i++) island.SpawnPointsTransform[i] = i == 0 ? home : Point("IslandSpawn" + i, home.position);
            island.SpawnPointsTransform[HouseInside].position = HouseInsidePosition;
            island.SpawnSceneAmbientType[HouseInside] = SceneAmbientType.IndoorHouse;
            island.SpawnPointsTransform[PierArrival].position = PierPosition;
            island.SpawnPointsTransform[AirshipArrival].position = AirshipLanding;
        }

        /// <summary>The world's parts of the global map and its HUD: the boat at the pier, the sleep window's hours, the sailing window's travel button.</summary>
        private static void BuildWorldGlobal(GameManager game, PlayerHud hud)
        {
            Wire.Set(game, "boatsAtThePier", new[] { new GameObject("PlayerBoat") });
            Wire.Set(game, "_debugBoatToBuy", Content.Boat());
            var hours = (Slider)Wire.Get(hud, "uiSleepingSlider");
            hours.minValue = 1f;
            hours.maxValue = 12f;
            hours.wholeNumbers = true;
            hours.onValueChanged.AddListener(_ => hud.SleepingHoursChange());
            ((Button)Wire.Get(hud, "uiSailingDestinyTravelBtn")).onClick.AddListener(hud.SailingStartTravel);
        }

        /// <summary>A prop the player interacts with: a box on the Prop layer with its InteractionHandler.</summary>
        private static InteractionHandler Prop(string name, InteractionType type, Vector3 position)
        {
            var prop = new GameObject(name, typeof(BoxCollider));
            prop.layer = GameLayers.Prop;
            prop.transform.position = position;
            var handler = prop.AddComponent<InteractionHandler>();
            Wire.Set(handler, "_interactionType", type);
            return Wire.Set(handler, "_canRebaseOrMove", false);
        }

        private static InteractionHandler Door(WorldScenesAndPoints leadsTo, int spawnId, Vector3 position)
        {
            InteractionHandler door = Prop("Door", InteractionType.DoorOrGate, position);
            Wire.Set(door, "_doorLeadsTo", leadsTo);
            return Wire.Set(door, "_doorSpawnId", spawnId);
        }

        private static void PlaceTrigger(string poiId, Vector3 position)
        {
            var place = new GameObject("Place-" + poiId, typeof(BoxCollider));
            place.transform.position = position;
            place.GetComponent<BoxCollider>().isTrigger = true;
            Wire.Set(place.AddComponent<PlaceTriggerHandler>(), "_poiId", poiId);
        }
    }
}
