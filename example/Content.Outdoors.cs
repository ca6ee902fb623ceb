// The outdoor jobs' content: their items, and the pirate that the creature region spawns.
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>The outdoor items, numbered on from the others: a sword, a shovel, treasure maps and their pearl, a fishing rod, its worms and a sardine, carrot seeds and carrots.</summary>
        private static ItemData[] OutdoorsItems(int firstId)
        {
            var items = new List<ItemData>();
            ItemData Add(string nameId, ItemType type, float worth, bool stackable)
            {
                ItemData item = Item(firstId + items.Count, nameId, type, worth, stackable);
                items.Add(item);
                return item;
            }

            ItemData sword = Add("sword", ItemType.Weapon, 60, false);
            Wire.Set(Wire.Set(Wire.Set(sword, "damageMin", 40f), "damageMax", 50f), "useTime", 0.5f);
            Wire.Set(Add("shovel", ItemType.Tool, 30, false), "canDig", true);
            Wire.Set(Add("treasureMap", ItemType.Treasure, 50, true), "isMapTreasure", true);
            Add("pearl", ItemType.Treasure, 100, true);
            ItemData rod = Add("fishingRod", ItemType.Tool, 30, false);
            Wire.Set(rod, "fishingRequiredBait", Wire.Set(Add("worms", ItemType.Resource, 2, true), "isWorm", true));
            Wire.Set(Add("sardine", ItemType.Food, 10, true), "fishDifficulty", 1f);
            ItemData seeds = Wire.Set(Wire.Set(Add("carrotSeeds", ItemType.Resource, 3, true), "canBePlanted", true), "cropDaysToHarvest", 2);
            Wire.Set(Wire.Set(seeds, "cropQtyToHarvest", 3), "cropItemToHarvest", Consumable(Add("carrot", ItemType.Food, 6, true), -20f));
            return items.ToArray();
        }

        /// <summary>An item of the database by its name.</summary>
        public static ItemData ItemNamed(string nameId) => Array.Find(Items(), i => i.name == nameId);

        private static CreatureEnemyData s_Pirate;

        /// <summary>A poisoning pirate: 100 health, hits of 5 to 10, fiber and maybe an apple as loot, 10 combat XP.</summary>
        public static CreatureEnemyData Pirate()
        {
            if (s_Pirate) return s_Pirate;
            s_Pirate = ScriptableObject.CreateInstance<CreatureEnemyData>();
            s_Pirate.name = "Pirate_A";
            Wire.Set(s_Pirate, "creatureId", CreatureEnemyId.Pirate_A);
            Wire.Set(s_Pirate, "_attackHasPoison", true);
            Wire.Set(s_Pirate, "itemsToDropOnDeath", new[] { new ItemDataQuantity { TheItem = Items()[2], Quantity = 3 } });
            Wire.Set(s_Pirate, "_itemsRndToDropOnDeath", new[] { new ItemDataQuantity { TheItem = Items()[3], Quantity = 1 } });
            Wire.Set(s_Pirate, "creaturePrefab", Host.Prefab(() =>
            {
                var pirate = new GameObject("Pirate_A", typeof(CapsuleCollider));
                pirate.layer = GameLayers.EnvAnimal;
                pirate.AddComponent<CreatureController>();
                return pirate;
            }));
            return s_Pirate;
        }
    }
}
