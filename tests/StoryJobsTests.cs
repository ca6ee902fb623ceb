// The new story from the start: its graphs (dialogue, choice, quest state), the quest menu, its texts in both languages.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.GameDesign.GameLogic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;

namespace Game.Tests
{
    public class StoryJobsTests : EngineTest
    {
        private readonly System.Collections.Generic.List<string> _errors = new System.Collections.Generic.List<string>();

        public StoryJobsTests()
        {
            Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Error || type == LogType.Exception) _errors.Add(message + stack); };
        }

        private static Transform Player => GameObject.FindWithTag("Player").transform;

        private static GraphFlowContainer Quest(int index) => NewStoryQuests()[index];

        private static System.Collections.Generic.List<GraphFlowContainer> NewStoryQuests() => MyScripts.NewStorySystem.NewStorySystemManager.Instance.GetQuestList;

        /// <summary>Picks the new story in the menu's story window, then starts a new game in it.</summary>
        private static void StartNewStory(bool portuguese = false)
        {
            Boot();
            if (portuguese)
            {
                Menu.OpenMenuWindow(5);
                ((MainMenuData[])Wire.Get(Menu, "uiMenuWindows"))[5].languageOptions.languagesToggle[1].isOn = true;
                Menu.ApplyOptionsChanges();
                Host.Step(2);
            }
            Menu.StoryWindowShow();
            Menu.SelectStoryMode(true);
            ((TMP_InputField)Wire.Get(Menu, "newGamePlayerName")).text = "Mara";
            foreach (string field in new[] { "newGamePropertyName", "newGameTownName", "newGameRegionName" }) ((TMP_InputField)Wire.Get(Menu, field)).text = "Isle";
            Menu.CampaignStart();
            Assert.True(Host.StepUntil(() => Playing, 3000));
        }

        /// <summary>Walks along one axis until the condition holds, then stops.</summary>
        private static void Walk(string axis, float value, Func<bool> until)
        {
            Host.SetAxis(axis, value);
            Assert.True(Host.StepUntil(until, 1200));
            Host.SetAxis(axis, 0f);
            Host.Step();
        }

        /// <summary>Walks north into a trigger of the island and lets the physics deliver it.</summary>
        private static void WalkInto(string triggerName)
        {
            var trigger = GameObject.Find(triggerName).GetComponent<Collider>();
            Walk("Vertical", 1f, () => trigger.bounds.Contains(Player.position));
            trigger.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        }

        private static InjectionDialogue Dialogue => UnityEngine.Object.FindObjectOfType<InjectionDialogue>();

        [Fact]
        public void StoryGraph_DialogueNamesThePlayer_ChoiceStartsTheQuest_QuestMenuListsIt()
        {
            StartNewStory();
            Assert.Equal(GraphFlowState.READY, Quest(0).data.state);

            WalkInto("NS_ArrivalTrigger");
            Assert.True(Host.StepUntil(() => Dialogue.uiRoot.activeSelf, 120));
            Assert.Equal("Welcome to the island, <b>Mara</b>! The boat left you just in time.", Dialogue.fieldMessage.text);
            Dialogue.buttonContinue.onClick.Invoke();
            Host.Step();

            Assert.True(Dialogue.uiAnswers.activeSelf);
            Assert.Equal("Mara", Dialogue.fieldTitle.text);
            Assert.Equal("I'll find it.", Dialogue.fieldOptionALabel.text);
            Dialogue.buttonOptionA.onClick.Invoke();
            Host.Step(30);

            Assert.Equal(GraphFlowState.ACTIVE, Quest(0).data.state);
            Assert.True(Quest(0).data.isPinned);
            var menu = InjectionQuestMenu.Instance;
            Assert.Equal(new[] { "Welcome to the island" }, menu.questListRoot.GetComponentsInChildren<TMP_Text>().Select(t => t.text).ToArray());
            Assert.Equal("Welcome to the island", menu.fieldTitle.text);
            Assert.Contains("Find the trader's stall", menu.fieldDescription.text);
            Assert.Equal(GameState.Playing, GameManager.Instance.GetGameState);
            Assert.Empty(_errors);
        }

        [Fact]
        public void StoryGraph_InPortuguese_TheOtherChoiceLeavesTheQuestForLater()
        {
            StartNewStory(portuguese: true);

            WalkInto("NS_ArrivalTrigger");
            Assert.True(Host.StepUntil(() => Dialogue.uiRoot.activeSelf, 120));
            Assert.Equal("Bem-vindo à ilha, <b>Mara</b>! O barco te deixou bem a tempo.", Dialogue.fieldMessage.text);
            Dialogue.buttonContinue.onClick.Invoke();
            Host.Step();
            Assert.Equal("Agora não.", Dialogue.fieldOptionBLabel.text);
            Assert.False(Dialogue.buttonOptionC.gameObject.activeSelf);
            Dialogue.buttonOptionB.onClick.Invoke();
            Host.Step();

            Assert.Equal("Venha me ver quando estiver instalado.", Dialogue.fieldMessage.text);
            Dialogue.buttonContinue.onClick.Invoke();
            Host.Step(30);
            Assert.Equal(GraphFlowState.READY, Quest(0).data.state);
            Assert.Empty(InjectionQuestMenu.Instance.questListRoot.GetComponentsInChildren<TMP_Text>());
            Assert.Equal(GameState.Playing, GameManager.Instance.GetGameState);
            Assert.Empty(_errors);
        }
    }
}
