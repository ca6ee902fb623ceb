// The old story's quests: the trader's, done by bringing him items, and the player's own, done by reaching a place on the island.
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        private static QuestData s_PierQuest;

        /// <summary>A side quest of the player's: reaching the old pier ends it, the camera shows the pier and the first phase's reward is paid.</summary>
        public static QuestData PierQuest()
        {
            if (s_PierQuest) return s_PierQuest;
            s_PierQuest = SideQuest(2);
            var start = Host.NewSerialized<QuestDataPhase>();
            var reward = (MyScripts.GameDesign.ItemSystem.QuestPhaseReward)Wire.Get(start, "reward");
            reward.CoinsReward = 20;
            reward.XpGeneral = 10;
            var reached = Host.NewSerialized<QuestDataPhase>();
            Wire.Set(reached, "questPhasePrefab", new[] { Host.Prefab(() =>
            {
                // Instantiated at the origin: the view's child stands where the pier is.
                var move = new GameObject("QuestMoveCamera-OldPier");
                var view = new GameObject("OldPierView");
                view.transform.SetParent(move.transform, false);
                view.transform.localPosition = new Vector3(10f, 0f, 36f);
                Wire.Set(move.AddComponent<QuestCustomMoveCamera>(), "targetTransform", view.transform);
                Wire.Set(move.GetComponent<QuestCustomMoveCamera>(), "timerToFinish", 1f);
                return move;
            }) });
            Wire.Set(s_PierQuest, "questPhases", new[] { start, reached });
            return s_PierQuest;
        }

        /// <summary>The trader's quest's delivery: his question whether the player has the two axes he asks for, and the reward he pays for them.</summary>
        private static QuestDataPhase AxesForTheTrader()
        {
            var phase = Host.NewSerialized<QuestDataPhase>();
            var ask = Host.NewSerialized<NpcChatPhase>();
            Wire.Set(ask, "npcTextCodes", new[] { "quest1_askItems" });
            Wire.Set(ask, "answersTextCodes", new[] { "quest1_answerYes", "quest1_answerNo" });
            Wire.Set(ask, "relationshipPoints", new[] { 0, 0 });
            Wire.Set(ask, "npcReplyTextCodes", new[] { "quest1_thanks", "quest1_later" });
            Wire.Set(phase, "npcAsTarget", new QuestPhaseNpcAsTarget
            {
                NpcId = CharacterIds.Trader, TextIdOverallUse = "quest1_missing", ChatAskingForItems = new[] { ask },
                ItemsToDeliver = new[] { new ItemDataQuantity { TheItem = Items()[5], Quantity = 2 } }
            });
            var reward = (QuestPhaseReward)Wire.Get(phase, "reward");
            reward.CoinsReward = 30;
            reward.XpGeneral = 15;
            reward.ItemsToReward = new[] { new ItemDataQuantity { TheItem = Items()[1], Quantity = 3 } };
            return phase;
        }

        /// <summary>A side quest: its code ("quest" and its id) names its texts in the localization's quests.</summary>
        private static QuestData SideQuest(int id)
        {
            var quest = ScriptableObject.CreateInstance<QuestData>();
            quest.name = "quest" + id;
            Wire.Set(quest, "questId", id);
            Wire.Set(quest, "questNameCode", quest.name);
            return Wire.Set(quest, "questType", QuestType.SideQuest);
        }
    }
}
