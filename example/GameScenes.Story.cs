// The new story's parts of the scenes: the graph flow manager with the story's graphs and quests, its windows on the HUD, and the story's triggers on the island.
using System.Collections.Generic;
using System.Reflection;
using MyScripts.GameCore;
using MyScripts.GameDesign.Ui;
using MyScripts.NewStorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>The graph flow manager that a menu canvas holds: the story's graphs and its quests, in the order the scripts read them.</summary>
        internal static GraphFlowManager GraphFlow(GameObject parent)
        {
            var go = new GameObject("GraphFlowManager");
            go.transform.SetParent(parent.transform, false);
            var flow = go.AddComponent<GraphFlowManager>();
            flow.graphFlowList = new List<GraphFlowContainer> { Content.ArrivalTalk(), Content.SurvivalProgress(), Content.HungryThought() };
            flow.questList = new List<GraphFlowContainer>(Content.StoryQuests());
            return flow;
        }

        /// <summary>The story's links in the global map: the game's inventory and state for the graphs, the dialogue window and the quest menu on the HUD.</summary>
        private static void BuildStory(PlayerHud hud)
        {
            var gameplay = new GameObject("InjectionGameplay").AddComponent<InjectionGameplay>();
            gameplay.gameContentContainer = Content.StoryContent();
            Placeholders.Fill(gameplay);

            var dialogue = new GameObject("DialogueWindow", typeof(RectTransform)).AddComponent<InjectionDialogue>();
            dialogue.transform.SetParent(hud.transform, false);
            Texts(Placeholders.Fill(dialogue));

            var quests = new GameObject("QuestMenu", typeof(RectTransform)).AddComponent<InjectionQuestMenu>();
            quests.transform.SetParent(hud.transform, false);
            quests.questListThumb = UiPrefab("QuestThumb", typeof(Button));
            quests.questPinThumb = Host.Prefab(() =>
            {
                var pin = new GameObject("QuestPin", typeof(RectTransform));
                foreach (string path in new[] { "Img-BgTitle/Txt_QuestTitle", "Img-BgItems/Txt_QuestItems" })
                {
                    string[] names = path.Split('/');
                    var background = new GameObject(names[0], typeof(RectTransform));
                    background.transform.SetParent(pin.transform, false);
                    new GameObject(names[1], typeof(TextMeshProUGUI)).transform.SetParent(background.transform, false);
                }
                return pin;
            });
            Texts(Placeholders.Fill(quests));
        }

        /// <summary>The trader's welcome on the island's beach, in the new story: walking in plays it.</summary>
        private static void BuildStoryIsland()
        {
            var arrival = StoryTrigger("NS_ArrivalTrigger", new Vector3(10f, 0f, 26f));
            var talk = arrival.gameObject.AddComponent<GraphFlowBasicComponent>();
            talk.graphFlow = Content.ArrivalTalk();
            talk.npc = GameContentContainer.NPCTypes.Jordan;
            Wire.Set(arrival, "_nsBasic", talk);
            Wire.Set(arrival, "_arrayQuestId", 0);

            // The hungry start: walking onto the beach starts it and completes its first task; the rest is eating and drinking.
            GraphFlowContainer survival = Content.StoryQuests()[1];
            var beach = StoryTrigger("NS_BeachTrigger", new Vector3(10f, 0f, 14f));
            var start = beach.gameObject.AddComponent<GraphFlowQuestComponent>();
            start.graphFlow = survival;
            start.activeQuest = true;
            TaskStackData reached = survival.data.taskStackDataList[0];
            start.stackTaskDataList.Add(new TaskStackData { id = reached.id, taskList = new List<TaskData> { new TaskData { id = reached.taskList[0].id, isDone = true } } });
            Wire.Set(beach, "_nsQuest", start);
            Wire.Set(beach, "_arrayQuestId", 1);

            // Further down the beach, while the apple is still to be eaten, the player thinks of it.
            GameObject shore = TriggerBox("NS_ShoreTextTrigger", new Vector3(10f, 0f, 9f));
            var thought = shore.AddComponent<GraphFlowBasicComponent>();
            thought.graphFlow = Content.HungryThought();
            var text = shore.AddComponent<NS_TextTrigger>();
            Wire.Set(text, "_nsBasic", thought);
            Wire.Set(text, "_questGraph", survival);
            Wire.Set(text, "_requiredStackTaskId", 1);

            // While the player is hungry, the trader waits by the house; a campfire burns on the beach once the quest is done.
            var npcs = new GameObject("NS_NpcHandler").AddComponent<NS_NpcHandler>();
            var traderMove = new NS_NpcDataStruct { QuestContainer = survival, StartFromStackTask = -1, AnimationIdToPlay = -1, PositionToMoveNpc = Point("NS_TraderByTheHouse", new Vector3(14f, 0f, 20f)) };
            Wire.Set(npcs, "_npcList", new List<NS_NpcDataHelper> { new NS_NpcDataHelper { NpcId = CharacterIds.Trader, MoveNpcData = new[] { traderMove }, LockNpcData = new NS_NpcLockStruct[0] } });
            var campfire = new GameObject("NS_Campfire");
            campfire.transform.position = new Vector3(8f, 0f, 12f);
            var props = new GameObject("NS_PropCustomCheck").AddComponent<NS_PropCustomCheck>();
            Wire.Set(props, "_questContainer", survival);
            Wire.Set(props, "_minStackForEnable", 2);
            Wire.Set(props, "_propsOnComplete", new[] { campfire });
        }

        private static NS_QuestTrigger StoryTrigger(string name, Vector3 position) => TriggerBox(name, position).AddComponent<NS_QuestTrigger>();

        /// <summary>A place on the island that the player walks into: a trigger box, four units across, on the QuestTrigger layer.</summary>
        private static GameObject TriggerBox(string name, Vector3 position)
        {
            var go = new GameObject(name);
            go.layer = LayerMask.NameToLayer("QuestTrigger");
            go.transform.position = position;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4f, 2f, 4f);
            return go;
        }

        /// <summary>Gives each empty text field of a window a text of its own, on a child.</summary>
        private static T Texts<T>(T component) where T : Component
        {
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType != typeof(TMP_Text) || (f.GetValue(component) as Object)) continue;
                var go = new GameObject(f.Name, typeof(RectTransform));
                go.transform.SetParent(component.transform, false);
                f.SetValue(component, go.AddComponent<TextMeshProUGUI>());
            }
            return component;
        }
    }
}
