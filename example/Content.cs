// The few data assets the jobs read, made of the game's own data classes as their asset files would hold them.
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using UnityEngine;

namespace Example
{
    public static class Content
    {
        private static ItemData[] s_Items;

        /// <summary>The item database, in id order.</summary>
        public static ItemData[] Items()
        {
            if (s_Items != null && s_Items[0]) return s_Items;
            s_Items = new[]
            {
                Item(0, "coins", ItemType.Goods, 1, true),
                Item(1, "apple", ItemType.Food, 5, true),
                Item(2, "bottleWithWater", ItemType.Drink, 8, true),
                Item(3, "axe", ItemType.Tool, 40, false)
            };
            return s_Items;
        }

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
            Wire.Set(s_Trader, "favoriteFood", Items()[1]);
            Wire.Set(s_Trader, "npcPrefab", Host.Prefab(() =>
            {
                var npc = new GameObject("Npc-Trader", typeof(UnityEngine.AI.NavMeshAgent), typeof(Animator), typeof(CapsuleCollider));
                Wire.Set(npc.AddComponent<NpcController>(), "_npcLogicData", s_Trader);
                return npc;
            }));
            return s_Trader;
        }

        private static QuestData s_FirstQuest;

        /// <summary>A side quest of the trader's, done by talking to him.</summary>
        public static QuestData FirstQuest()
        {
            if (s_FirstQuest) return s_FirstQuest;
            s_FirstQuest = ScriptableObject.CreateInstance<QuestData>();
            s_FirstQuest.name = "quest1";
            Wire.Set(s_FirstQuest, "questId", 1);
            Wire.Set(s_FirstQuest, "questNameCode", "quest1");
            Wire.Set(s_FirstQuest, "questType", QuestType.SideQuest);
            Wire.Set(s_FirstQuest, "_npcId", CharacterIds.Trader);
            var phase = Host.NewSerialized<QuestDataPhase>();
            Wire.Set(phase, "completeWhenTalkToNpc", true);
            Wire.Set(s_FirstQuest, "questPhases", new[] { phase });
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
            Wire.Set(item, "prefab", Host.Prefab(() => new GameObject(nameId)));
            return item;
        }
    }
}
