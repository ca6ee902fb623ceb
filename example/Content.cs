// The few data assets the jobs read, made of the game's own data classes as their asset files would hold them.
using System.Linq;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using Photon.Pun;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        private static ItemData[] s_Items;

        /// <summary>The item database, in id order (ids 1 and 2 as ItemIds names them): coins, resources, food and drink, a tool and its repair kit.</summary>
        public static ItemData[] Items()
        {
            if (s_Items != null && s_Items[0]) return s_Items;
            s_Items = new[]
            {
                Item(0, "coins", ItemType.Goods, 1, true),
                Item(1, "twigs", ItemType.Material, 1, true),
                Item(2, "fiber", ItemType.Material, 1, true),
                Consumable(Item(3, "apple", ItemType.Food, 5, true), -40f),
                Consumable(Item(4, "bottleWithWater", ItemType.Drink, 8, true), -30f),
                Item(5, "axe", ItemType.Tool, 40, false),
                Wire.Set(Item(6, "repairKit", ItemType.Material, 15, false), "canRepairTools", true)
            };
            s_Items = s_Items.Concat(OutdoorsItems(s_Items.Length)).ToArray();
            s_Items = s_Items.Append(Wire.Set(Wire.Set(Item(s_Items.Length, "petFood", ItemType.Resource, 4, true), "isPetFood", true), "basePower", 25f)).ToArray();
            s_Items = s_Items.Append(Wire.Set(Wire.Set(Item(s_Items.Length, "chickenFeed", ItemType.Resource, 3, true), "isAnimalFood", true), "basePower", 20f)).ToArray();
            s_Items = s_Items.Concat(PeopleItems(s_Items.Length)).ToArray();
            s_Items = s_Items.Concat(MilkingItems(s_Items.Length)).ToArray();
            s_Items = s_Items.Concat(StaffItems(s_Items.Length)).ToArray();
            s_Items = s_Items.Concat(PetBallItems(s_Items.Length)).ToArray();
            return s_Items;
        }

        /// <summary>The items a new game starts with: two apples, a bottle of water, the axe and its repair kit.</summary>
        public static ItemData[] StartingItems() => new[] { Items()[3], Items()[3], Items()[4], Items()[5], Items()[6] };

        private static CreationData s_PlayerHouse;

        /// <summary>The player's house: the creation linked to the house prop the property starts with.</summary>
        public static CreationData PlayerHouse()
        {
            if (s_PlayerHouse) return s_PlayerHouse;
            s_PlayerHouse = ScriptableObject.CreateInstance<CreationData>();
            s_PlayerHouse.name = "playerHouse";
            Wire.Set(s_PlayerHouse, "creationName", "playerHouse");
            Wire.Set(s_PlayerHouse, "propIdLinked", 0);
            return s_PlayerHouse;
        }

        private static NpcLogicData s_Trader;

        /// <summary>The town's trader: an NPC with a walking character prefab.</summary>
        public static NpcLogicData Trader()
        {
            if (s_Trader) return s_Trader;
            s_Trader = ScriptableObject.CreateInstance<NpcLogicData>();
            s_Trader.name = "Trader";
            Wire.Set(s_Trader, "npcId", CharacterIds.Trader);
            Wire.Set(s_Trader, "favoriteFood", Items()[3]);
            Wire.Set(s_Trader, "_birthdayEvent", Calendar().EventsList[1]);
            Wire.Set(s_Trader, "_favoriteGift", GiftPackageType.gift_flowers);
            TraderDay(s_Trader);
            Wire.Set(s_Trader, "npcPrefab", NpcPrefab(s_Trader));
            return s_Trader;
        }

        private static GameEventsList s_Calendar;

        /// <summary>The year's events: the town festival, the trader's birthday and the wedding (its day comes from the save, so its own date is one no day has).</summary>
        public static GameEventsList Calendar()
        {
            if (s_Calendar) return s_Calendar;
            s_Calendar = ScriptableObject.CreateInstance<GameEventsList>();
            Wire.Set(s_Calendar, "_eventsList", new[] { GameEvent(GameEventType.Event_TownFestival, 5, 1), GameEvent(GameEventType.Event_NpcBirthday, 10, 1), GameEvent(GameEventType.Event_Wedding, 0, 0) });
            return s_Calendar;
        }

        private static GameEventData GameEvent(GameEventType type, int day, int month)
        {
            var data = ScriptableObject.CreateInstance<GameEventData>();
            data.name = type.ToString();
            Wire.Set(data, "eventType", type);
            Wire.Set(data, "dayToHappen", day);
            return Wire.Set(data, "monthToHappen", month);
        }

        private static QuestData s_FirstQuest;

        /// <summary>A side quest of the trader's: talking to him (his usual chat goes on), then bringing him two axes, which he pays for; the last phase ends it.</summary>
        public static QuestData FirstQuest()
        {
            if (s_FirstQuest) return s_FirstQuest;
            s_FirstQuest = SideQuest(1);
            Wire.Set(s_FirstQuest, "_npcId", CharacterIds.Trader);
            var talk = Host.NewSerialized<QuestDataPhase>();
            Wire.Set(talk, "_talkToNpcAndShowChatToComplete", true);
            Wire.Set(s_FirstQuest, "questPhases", new[] { talk, AxesForTheTrader(), Host.NewSerialized<QuestDataPhase>() });
            return s_FirstQuest;
        }

        private static ItemData Item(int id, string nameId, ItemType type, float worth, bool stackable)
        {
            var item = ScriptableObject.CreateInstance<ItemData>();
            item.name = nameId;
            Wire.Set(item, "itemDataId", id);
            Wire.Set(item, "localizationNameId", nameId);
            Wire.Set(item, "itemType", type);
            Wire.Set(item, "worthValue", worth);
            Wire.Set(item, "isStackable", stackable);
            // Lying in the world, the item is a trigger on the Item layer that the player walks into; multiplayer spawns it by name from Resources (the global map registers it).
            GameObject prefab = Host.Prefab(() =>
            {
                var go = new GameObject(nameId, typeof(PhotonView), typeof(PropComponentItem), typeof(InteractionHandler));
                go.layer = GameLayers.Item;
                go.AddComponent<SphereCollider>().isTrigger = true;
                return go;
            });
            Wire.Set(item, "prefab", prefab);
            return item;
        }

        private static ItemData Consumable(ItemData item, float power)
        {
            Wire.Set(item, "isConsumable", true);
            return Wire.Set(item, "basePower", power);
        }
    }
}
