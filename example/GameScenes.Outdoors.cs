// The outdoor jobs' scene parts: the creature region, the treasure places, the crop field, the fishing on the player and
// the tools lying on the island.
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.Fishing;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.TreasureSystem;
using UnityEngine;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>Where the island's treasure places lie, in a row north of the house.</summary>
        public static readonly Vector3[] TreasureSpots = { new Vector3(4f, 0f, 30f), new Vector3(7f, 0f, 30f), new Vector3(10f, 0f, 30f), new Vector3(13f, 0f, 30f) };

        /// <summary>The creature region south of the house, where a pirate comes out when the player is near.</summary>
        public static readonly Vector3 CreatureRegion = new Vector3(10f, 0f, -8f);

        /// <summary>The global map's outdoor parts: the pirates' region on the player's island and the four treasure places.</summary>
        private static void BuildOutdoors(GameManager game, TreasurePlaceManager treasures)
        {
            var creatures = (CreaturesManager)Wire.Get(game, "creaturesManager");
            Wire.Set(creatures, "_creatureEnemyDataList", new[] { Content.Pirate() });
            var region = Point("CreatureRegion", CreatureRegion).gameObject.AddComponent<CreatureRegionHandler>();
            Wire.Set(region, "creaturesManager", creatures);
            Wire.Set(region, "region", WorldScenesAndPoints.PlayerIsland);
            Wire.Set(region, "enemiesToSpawn", new[] { CreatureEnemyId.Pirate_A });
            Wire.Set(region, "distanceRange", 6f);
            Wire.Set(region, "maxEnemiesToActivate", 1);

            var spots = new TreasureHandler[TreasureSpots.Length];
            for (int i = 0; i < spots.Length; i++)
            {
                var spot = new GameObject("TreasurePlace" + i, typeof(BoxCollider));
                spot.layer = GameLayers.Prop;
                spot.transform.position = TreasureSpots[i];
                Wire.Set(spot.AddComponent<InteractionHandler>(), "_interactionType", InteractionType.TreasurePlace);
                var treasure = new GameObject("Treasure", typeof(PropComponentItem));
                treasure.transform.SetParent(spot.transform, false);
                Wire.Set(treasure.GetComponent<PropComponentItem>(), "_itemData", Content.ItemNamed("pearl"));
                Wire.Set(treasure.GetComponent<PropComponentItem>(), "_dropQuantity", 3);
                spots[i] = spot.AddComponent<TreasureHandler>();
                Wire.Set(spots[i], "_treasurePlaceManager", treasures);
                Wire.Set(spots[i], "_propAsTreasure", treasure);
                Wire.Set(spots[i], "_buryHeights", new[] { -0.2f, -0.5f, -0.8f });
                Placeholders.Fill(spots[i]);
            }
            Wire.Set(treasures, "_treasureSpotList", spots);
            Wire.Set(treasures, "_mapItemData", Content.ItemNamed("treasureMap"));
        }

        /// <summary>The island's outdoor parts: the crop field west of the house, a sword on the way to the pirates, a shovel and four treasure maps north of the house, a fishing rod with one worm to the north-east and carrot seeds to the south-west.</summary>
        private static void BuildIslandOutdoors()
        {
            var field = new GameObject("CropField", typeof(BoxCollider));
            field.layer = GameLayers.Prop;
            field.transform.position = new Vector3(2f, 0f, 20f);
            var crop = field.AddComponent<InteractionHandler>();
            Wire.Set(crop, "_interactionType", InteractionType.CropInteraction);
            Wire.Set(crop, "_sceneryId", 1);
            Placeholders.Fill(field.AddComponent<PropComponentCrop>());

            (string item, int quantity, Vector3 at)[] lying =
            {
                ("sword", 1, new Vector3(10f, 0f, 12f)), ("shovel", 1, new Vector3(10f, 0f, 27f)), ("treasureMap", 4, new Vector3(10f, 0f, 27f)),
                ("fishingRod", 1, new Vector3(18f, 0f, 24f)), ("worms", 1, new Vector3(18f, 0f, 24f)), ("carrotSeeds", 1, new Vector3(2f, 0f, 14f))
            };
            foreach (var (name, quantity, at) in lying)
            {
                ItemData data = Content.ItemNamed(name);
                var item = Object.Instantiate(data.GetPrefab, at, Quaternion.identity).GetComponent<PropComponentItem>();
                item.SetItemData(data);
                item.SetResistanceLeft(data.GetBaseResistance);
                item.DropItem(quantity, Vector3.zero, false);
            }
        }

        /// <summary>The player's fishing: the rod's line and the fish that bite.</summary>
        private static void PlayerFishing(GameObject player)
        {
            var fishing = player.AddComponent<FishingPlayerHandler>();
            Wire.Set(fishing, "_fishesToCatch", new[] { Content.ItemNamed("sardine") });
            Placeholders.Fill(fishing);
        }
    }
}
