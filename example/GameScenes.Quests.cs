// The old story's quest parts of the island: a quest trigger and the object, prop and NPC its quest switches.
using MyScripts.GameCore;
using MyScripts.GameDesign.Quests;
using UnityEngine;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>The old pier, north of the house: reaching it ends the pier quest; the Elder keeps to the square, driftwood lies on it until then and a boat comes after.</summary>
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

            var elder = new GameObject("QuestCustomNpc-ElderInTheSquare").AddComponent<QuestCustomNpc>();
            foreach (string field in new[] { "questIdOnStart", "questIdOnEnd" }) Wire.Set(elder, field, 2);
            Wire.Set(elder, "questPhaseOnStart", 0);
            Wire.Set(elder, "questPhaseOnEnd", 1);
            Wire.Set(elder, "npcToGet", CharacterIds.Elder);
            Wire.Set(elder, "positionToMoveNpc", Point("ElderSquare", new Vector3(20f, 0f, 5f)));
        }
    }
}
