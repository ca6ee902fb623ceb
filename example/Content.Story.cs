// The new story's content: its quests, its graphs and the container with the story's texts, as the story's asset files hold them.
using System.Collections.Generic;
using UnityEngine;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;

namespace Example
{
    public static partial class Content
    {
        /// <summary>Where the graph flow loads the story's game content from (GraphFlowManager.GameContentContainer).</summary>
        public const string StoryContentPath = "Data/GameContent";

        private const int Hero = (int)GameContentContainer.FacesetTypes.Hero, TraderFace = (int)GameContentContainer.FacesetTypes.Jordan;

        private static List<GraphFlowContainer> s_StoryQuests;
        private static GraphFlowContainer s_ArrivalTalk, s_SurvivalProgress, s_HungryThought;

        /// <summary>The story's game content, its texts in both languages, registered at the Resources path; made once per start of the program.</summary>
        public static GameContentContainer StoryContent()
        {
            var content = Resources.Load<GameContentContainer>(StoryContentPath);
            if (content) return content;
            var texts = ScriptableObject.CreateInstance<LocalizationContainer>();
            texts.localizationFileList = new List<TextAsset> { Scenes.Localization("Story.English"), Scenes.Localization("Story.Portuguese") };
            content = ScriptableObject.CreateInstance<GameContentContainer>();
            content.localizationUtility = texts;
            Host.RegisterResource(StoryContentPath, content);

            // The quests, in the order the scripts read them by index: 0 and 1 are the main quests, 7 gives the player a home.
            s_StoryQuests = new List<GraphFlowContainer>
            {
                StoryQuest("ns_arrival", 1), StoryQuest("ns_survival", 3), StoryQuest("ns_shelter", 1), StoryQuest("ns_tools", 1),
                StoryQuest("ns_market", 1), StoryQuest("ns_friends", 1), StoryQuest("ns_harbor", 1), StoryQuest("ns_home", 1)
            };

            // The trader greets the player on the beach; the player's answer starts the first main quest or puts it off.
            s_ArrivalTalk = Graph("ns_arrivalTalk", "ns_arrival",
                Node("hello", "dialogue", new NodeDialogueData { faceset = TraderFace, emotion = 2, message = "ns_arrivalHello", optionALabel = "ns_continue" }),
                Node("ask", "dialogueChoice", new NodeDialogueChoiceData { faceset = Hero, emotion = 1, message = "ns_arrivalAsk", optionALabel = "ns_arrivalYes", optionBLabel = "ns_arrivalNo" }),
                Node("accept", "setQuest", new NodeSetQuestData { id = "ns_arrival", state = GraphFlowState.ACTIVE, label = "ns_arrival" }),
                Node("updated", "callEvent", new NodeCallEventData { key = "showquestupdated", value = "0" }),
                Node("later", "dialogue", new NodeDialogueData { faceset = TraderFace, emotion = 1, message = "ns_arrivalLater", optionALabel = "ns_continue" }));
            Link(s_ArrivalTalk, "entry", "Out", "hello");
            Link(s_ArrivalTalk, "hello", "Next", "ask");
            Link(s_ArrivalTalk, "ask", "Option A", "accept");
            Link(s_ArrivalTalk, "ask", "Option B", "later");
            Link(s_ArrivalTalk, "accept", "Next", "updated");

            // Eating and drinking (NewStorySystemManager plays it on each): the water first, so an apple only completes its own task.
            s_SurvivalProgress = Graph("ns_survivalProgress", "ns_survival",
                Node("water", "taskComplete", new NodeTaskCompleteData { id = "ns_survival:task2" }),
                Node("apple", "taskComplete", new NodeTaskCompleteData { id = "ns_survival:task1" }),
                Node("updated", "callEvent", new NodeCallEventData { key = "showquestupdated", value = "1" }));
            Link(s_SurvivalProgress, "entry", "Out", "water");
            Link(s_SurvivalProgress, "water", "Next", "apple");
            Link(s_SurvivalProgress, "apple", "Next", "updated");

            // The player's own thought on the beach while the apple is still to be eaten.
            s_HungryThought = Graph("ns_hungryThought", "ns_survival", Node("thought", "dialogue", new NodeDialogueData { faceset = Hero, emotion = 3, message = "ns_hungryThought", optionALabel = "ns_continue" }));
            Link(s_HungryThought, "entry", "Out", "thought");
            return content;
        }

        /// <summary>The story's quests, in the graph flow manager's order.</summary>
        public static List<GraphFlowContainer> StoryQuests()
        {
            StoryContent();
            return s_StoryQuests;
        }

        /// <summary>The trader's welcome on the beach: a dialogue, then the player's choice.</summary>
        public static GraphFlowContainer ArrivalTalk()
        {
            StoryContent();
            return s_ArrivalTalk;
        }

        /// <summary>The hungry start's progress: completes the task of the stack that is running.</summary>
        public static GraphFlowContainer SurvivalProgress()
        {
            StoryContent();
            return s_SurvivalProgress;
        }

        /// <summary>The player's thought on the beach, while hungry.</summary>
        public static GraphFlowContainer HungryThought()
        {
            StoryContent();
            return s_HungryThought;
        }

        /// <summary>A quest of the story: its texts under its key, one task a stack ("key:index" in the texts' tasks).</summary>
        private static GraphFlowContainer StoryQuest(string key, int stacks)
        {
            var quest = ScriptableObject.CreateInstance<GraphFlowContainer>();
            quest.name = key;
            quest.title = key;
            quest.description = key;
            quest.data.id = key;
            for (int i = 0; i < stacks; i++)
            {
                var task = new TaskData { id = key + ":task" + i, message = key + ":" + i };
                quest.data.taskStackDataList.Add(new TaskStackData { id = key + ":" + i, taskList = new List<TaskData> { task } });
            }
            return quest;
        }

        /// <summary>A graph of the story, titled by the quest it belongs to (its title is what the quest message shows).</summary>
        private static GraphFlowContainer Graph(string name, string title, params NodeData[] nodes)
        {
            var graph = ScriptableObject.CreateInstance<GraphFlowContainer>();
            graph.name = name;
            graph.title = title;
            graph.data.id = name;
            graph.NodeData.AddRange(nodes);
            return graph;
        }

        private static NodeData Node(string id, string type, object content) => new NodeData { id = id, type = type, content = JsonUtility.ToJson(content) };

        private static void Link(GraphFlowContainer graph, string from, string port, string to)
            => graph.NodeLinks.Add(new NodeLinkData { BaseNodeGUID = from, PortName = port, TargetNodeGUID = to });
    }
}
