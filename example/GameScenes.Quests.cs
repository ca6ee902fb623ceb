// The old story's quest parts of the island: a quest trigger and the object, prop and NPC its quest switches.
using MyScripts.GameCore;
using MyScripts.GameDesign.Quests;
using UnityEngine;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>The old pier, north of the house: reaching it ends the pier quest; the trader keeps to his stall, driftwood lies on it until then and a boat comes after.</summary>
        private static void BuildOldPier()
        {
            GameObject trigger = TriggerBox("QuestTrigger-OldPier", new Vector3(10f, 0f, 32f));
            Wire.Set(trigger.AddComponent<QuestTrigger>(), "questToLoad", Content.PierQuest());
            Wire.Set(trigger.GetComponent<QuestTrigger>(), "questPhaseToRun", 1);

            var debris = new GameObject("OldPierDriftwood").AddComponent<QuestObjectChecker>();
            debris.transform.position = new Vector3(10f, 0f, 35f);
            Wire.Set(debris, "questData", Content.PierQuest());
            Wire.Set(debris, "questId", 2);
            Wire.Set(debris, "questPhase", 1);

            new GameObject("OldPierBoat").transform.position = new Vector3(12f, 0f, 37f);
            var boat = new GameObject("QuestCustomProp-OldPierBoat").AddComponent<QuestCustomProp>();
            Wire.Set(boat, "questIdOnEnd", 2);
            Wire.Set(boat, "questPhaseOnEnd", 1);
            Wire.Set(boat, "propNameToSearch", "OldPierBoat");
            Wire.Set(boat, "disableTheProp", true);
            Wire.Set(boat, "_dontSearchIfDestroy", true);

            var trader = new GameObject("QuestCustomNpc-TraderAtThePier").AddComponent<QuestCustomNpc>();
            foreach (string field in new[] { "questIdOnStart", "questIdOnEnd" }) Wire.Set(trader, field, 2);
            Wire.Set(trader, "questPhaseOnStart", 0);
            Wire.Set(trader, "questPhaseOnEnd", 1);
            Wire.Set(trader, "npcToGet", CharacterIds.Trader);
            Wire.Set(trader, "positionToMoveNpc", Point("TraderStall", new Vector3(30f, 0f, 5f)));
        }
    }
}
