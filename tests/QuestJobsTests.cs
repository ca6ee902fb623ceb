// The quests from the start: the old story's quest triggers and the props and NPCs they switch; the new story's graphs, quest menu, texts and island.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.Ui;
using MyScripts.NewStorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;

namespace Game.Tests
{
    /// <summary>
    /// Collects every error and exception logged while a test runs, and each test ends by asserting
    /// that none were logged. IDisposable is implemented explicitly so the log handler is removed
    /// before the rest of teardown.
    /// </summary>
    public class QuestJobsTests : EngineTest, IDisposable
    {
        /// <summary>
        /// Message and stack are stored together, so a failing Assert.Empty shows where each error
        /// came from.
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        public QuestJobsTests()
        {
            // Subscribing in the constructor means errors logged during Boot or StartNewGame are
            // collected too. xUnit builds a new instance for each test, so every list starts
            // empty.
            Application.logMessageReceived += OnLog;
        }

        void IDisposable.Dispose()
        {
            // Application.logMessageReceived is static. Without this line, the handler would keep
            // collecting into this instance during later tests.
            Application.logMessageReceived -= OnLog;
            // Then the class's other Dispose runs, so its teardown still happens.
            Dispose();
        }

        private void OnLog(string message, string stack, LogType type)
        {
            // Warnings and plain logs are not collected.
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(message + stack);
        }

        /// <summary>
        /// The tests use index 0 as the arrival quest and index 1 as the quest started at the
        /// beach.
        /// </summary>
        private static GraphFlowContainer Quest(int index) => NewStoryQuests()[index];

        private static List<GraphFlowContainer> NewStoryQuests() => NewStorySystemManager.Instance.GetQuestList;

        /// <summary>Picks the new story in the menu's story window, then starts a new game in it.</summary>
        private static void StartNewStory(bool portuguese = false)
        {
            // Boot stops at the main menu, because the new story has to be chosen there and not
            // through StartNewGame.
            Boot();
            if (portuguese)
            {
                // Sets the second language toggle in the options window and applies it, then steps
                // two frames before the story is chosen.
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
            // Waits up to 3000 frames for play to begin.
            Assert.True(Host.StepUntil(() => Playing, 3000));
        }

        /// <summary>Walks north (or south) into a trigger of the island and lets the physics deliver it.</summary>
        private static void WalkInto(string triggerName, float direction = 1f)
        {
            // GameObject.Find only sees active objects, so a trigger that has already been removed
            // makes this line throw.
            var trigger = GameObject.Find(triggerName).GetComponent<Collider>();
            // The player walks until standing inside the trigger's bounds, then the enter message
            // is sent to the trigger with the player's collider.
            Walk("Vertical", direction, () => trigger.bounds.Contains(Player.position));
            trigger.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        }

        /// <summary>
        /// The first object that NS_PropCustomCheck switches on at completion. It is read again on
        /// each access, so after SaveAndContinue it comes from the reloaded scene.
        /// </summary>
        private static GameObject Campfire => ((GameObject[])Wire.Get(UnityEngine.Object.FindObjectOfType<NS_PropCustomCheck>(), "_propsOnComplete"))[0];

        /// <summary>
        /// Also looked up on every access, for the same reason.
        /// </summary>
        private static InjectionDialogue Dialogue => UnityEngine.Object.FindObjectOfType<InjectionDialogue>();

        [Fact]
        public void PierQuest_ReachingItsTrigger_EndsThePhase_PaysTheReward_SwitchesTheBoatDriftwoodAndElder_AlsoAfterAContinue()
        {
            StartNewGame();
            // 2.5 seconds of game time pass before the world is read.
            Host.StepSeconds(2.5f);
            CharacterData character = GameManager.Instance.GetPlayerCharacterData;
            // Quest id 2 is the pier quest, and it starts at phase 0, not completed.
            QuestSaveData pier = PlayerManager.Instance.GetSavedDataWorld.GetQuestsList.First(q => q.GetQuestId == 2);
            Assert.Equal((0, false), (pier.GetPhaseRunning, pier.IsCompleted));
            var boat = (GameObject)Wire.Get(UnityEngine.Object.FindObjectOfType<QuestCustomProp>(), "propSelected");
            Assert.False(boat.activeSelf);
            NpcController elder = NpcManager.Instance.GetNpcController(CharacterIds.Elder);
            // The elder stands at (20, 0, 5), checked to two decimal places, and cannot be
            // controlled yet.
            Assert.Equal(0f, Vector3.Distance(new Vector3(20f, 0f, 5f), elder.transform.position), 2);
            Assert.False(elder.IsControllable);
            int coins = character.GetCoins, xp = character.GetLevelXpPoints;

            WalkInto("QuestTrigger-OldPier");
            // Entering the trigger switches the state at once, before any frame is stepped.
            Assert.Equal(GameState.RunningQuest, GameManager.Instance.GetGameState);
            // Within five frames the trigger object is gone and the camera targets OldPierView.
            Host.Step(5);
            Assert.Null(GameObject.Find("QuestTrigger-OldPier"));
            Assert.Equal("OldPierView", ((Transform)Wire.Get(MyScripts.GameDesign.CameraSystem.CameraController.Instance, "_target")).name);
            Assert.True(Host.StepUntil(() => pier.IsCompleted, 300));

            // Completion moves the quest to phase 1 and pays 20 coins. XP either rises or a
            // level-up happens, so either result passes.
            Assert.Equal(1, pier.GetPhaseRunning);
            Assert.Equal(coins + 20, character.GetCoins);
            Assert.True(character.GetLevelXpPoints > xp || character.GetLevel > 1);
            // One more frame is stepped before the switched props are checked.
            Host.Step();
            Assert.True(boat.activeSelf);
            Assert.Null(GameObject.Find("OldPierDriftwood"));
            Assert.Null(GameObject.Find("QuestTrigger-OldPier"));
            Assert.True(elder.IsControllable);
            Assert.True(Host.StepUntil(() => Playing, 60));
            // Back in play, the camera follows the player's own camera target again; Assert.Same
            // compares the references.
            Assert.Same(Player.GetComponent<CharacterHandler>().GetCameraTarget, Wire.Get(MyScripts.GameDesign.CameraSystem.CameraController.Instance, "_target"));

            // After saving and continuing, the driftwood stays gone and the elder stays
            // controllable.
            SaveAndContinue();
            Host.StepSeconds(2.5f);
            Assert.Null(GameObject.Find("OldPierDriftwood"));
            Assert.True(NpcManager.Instance.GetNpcController(CharacterIds.Elder).IsControllable);
            Assert.Empty(_errors);
        }

        private static void PressInteraction()
        {
            // The button is held down for one frame and then released without a further step, so
            // callers step as needed.
            Host.SetButton(CoreManager.Instance.GetInputData.GetActionInteraction, true);
            Host.Step();
            Host.SetButton(CoreManager.Instance.GetInputData.GetActionInteraction, false);
        }

        /// <summary>Presses the interaction key at the trader and reads what he says.</summary>
        private static string TalkToTheTrader() => ChatNext(PressInteraction);

        /// <summary>Clicks (the chat's continue button, an answer) and waits for the next line shown whole, or for the chat's end.</summary>
        private static string ChatNext(Action click)
        {
            var text = (TMP_Text)Wire.Get(Hud, "uiChatText");
            // The text is read before the click, so the wait needs a changed line that the game is
            // waiting to continue. A line still being typed out, or unchanged, does not end it.
            string before = text.text;
            click();
            Assert.True(Host.StepUntil(() => Playing || (text.text != before && (bool)Wire.Get(GameManager.Instance, "chatWaitingToContinue")), 600));
            // Returns null when the chat ended and play resumed within the 600 frames.
            return Playing ? null : text.text;
        }

        /// <summary>
        /// Only entries that are shown count; hidden entries in the pinned list may still carry an
        /// id.
        /// </summary>
        private static bool Pinned(int questId) => ((UiQuestPined[])Wire.Get(Hud, "uiQuestPinedList")).Any(p => p.gameObject.activeSelf && p.GetQuestId == questId);

        [Fact]
        public void TradersQuest_InTheLogPinnedAndUnpinned_TalkAdvancesIt_TwoAxesCompleteIt_TooFewKeepIt_KeptAfterContinue()
        {
            StartNewGame();
            QuestSaveData quest = PlayerManager.Instance.GetSavedDataWorld.GetQuestsList.First(q => q.GetQuestId == 1);
            // Menu index 0 toggles the quest log, and the same call closes it below.
            Hud.PlayerMenusToggle(0);
            Host.Step();
            // Only an active log entry whose loaded quest has id 1 is taken.
            UiQuestHandler entry = ((UiQuestHandler[])Wire.Get(Hud, "uiQuestHandlers")).First(h => h.gameObject.activeSelf && ((QuestData)Wire.Get(h, "questLoaded")).GetQuestId == 1);
            Assert.Equal("A word with the trader", ((TMP_Text)Wire.Get(entry, "uiQuestName")).text);
            entry.SelectQuest();
            var details = (UiQuestDetails)Wire.Get(Hud, "uiQuestDetailsData");
            Assert.Equal("Talk to the trader", details.TxtQuestName.text);
            Assert.Contains("The trader in town wants to see you.", details.TxtDescription.text);
            // Quest 1 starts pinned. After SelectQuest, each Quest_PinToggle flips it, and the
            // saved flag and the pinned HUD list must agree after every flip.
            Assert.True(quest.IsPined && Pinned(1));
            GameManager.Instance.Quest_PinToggle();
            Assert.False(quest.IsPined || Pinned(1));
            GameManager.Instance.Quest_PinToggle();
            Assert.True(quest.IsPined && Pinned(1));
            Hud.PlayerMenusToggle(0);
            Host.Step();

            CharacterData character = GameManager.Instance.GetPlayerCharacterData;
            NpcController trader = NpcManager.Instance.GetNpcController(CharacterIds.Trader);
            // Advances the day cycle, then waits up to 600 frames for the trader to be working.
            GameManager.Instance.DayCycleAdvanceTime(10f);
            Assert.True(Host.StepUntil(() => trader.GetIsWorking, 600));
            Walk("Horizontal", 1f, () => Player.position.x >= trader.transform.position.x);
            Walk("Vertical", -1f, () => ((GameObject)Wire.Get(Hud, "uiInteractWindow")).activeSelf);
            // The first interaction opens the trade chat and moves the quest to phase 1.
            PressInteraction();
            Host.Step();
            Assert.Equal(GameState.ChatTrade, GameManager.Instance.GetGameState);
            Assert.Equal((1, false), (quest.GetPhaseRunning, quest.IsCompleted));
            // The trade options are cancelled, so the next interaction gives the quest dialogue.
            Hud.ChatOptions_SetCancel();
            Host.Step();

            // One axe is too few: the trader sends the player away and the quest stays.
            Assert.Equal("The woodcutters in town need tools. Do you have two axes for me? I pay well.", TalkToTheTrader());
            // Answer 0 while holding only the starting axe is refused, and continuing ends the
            // chat with the quest unchanged.
            Assert.Equal("That is not two axes. Come back when you have them.", ChatNext(() => GameManager.Instance.ChatChooseAnswer(0)));
            Assert.Null(ChatNext(GameManager.Instance.ChatContinue));
            Assert.Equal((1, false), (quest.GetPhaseRunning, quest.IsCompleted));
            Assert.Equal(1, character.GetItemsInventory.Count(i => i.GetItemDataId == 5));

            // The worn axe from the beach followed the player along the way: picked up, it makes two.
            PropComponentItem wornAxe = UnityEngine.Object.FindObjectsOfType<PropComponentItem>().First(i => i.GetItemData.GetItemDataId == 5);
            Assert.True(Host.StepUntil(() => Vector3.Distance(wornAxe.transform.position, Player.position) < 0.5f, 1200));
            Player.SendMessage("OnTriggerEnter", wornAxe.GetComponent<Collider>());
            Host.Step();
            // Coins and XP are recorded just before the quest is handed in, so the reward is
            // measured alone.
            int coins = character.GetCoins, xp = character.GetLevelXpPoints;
            Assert.Equal("The woodcutters in town need tools. Do you have two axes for me? I pay well.", TalkToTheTrader());
            Assert.Equal("Fine axes! Here is your pay.", ChatNext(() => GameManager.Instance.ChatChooseAnswer(0)));
            Assert.Null(ChatNext(GameManager.Instance.ChatContinue));
            // Handing in sets phase 2, completes the quest, takes both axes, pays 30 coins and
            // leaves three of item 1. The quest is also unpinned.
            Assert.Equal((2, true), (quest.GetPhaseRunning, quest.IsCompleted));
            Assert.Equal(0, character.GetItemsInventory.Count(i => i.GetItemDataId == 5));
            Assert.Equal(coins + 30, character.GetCoins);
            Assert.True(character.GetLevelXpPoints > xp || character.GetLevel > 1);
            Assert.Equal(3, character.GetSavedItemByItemId(1).GetQuantity);
            Assert.False(Pinned(1));

            SaveAndContinue();
            Host.Step(60);
            // Single also fails if the reload created a duplicate entry for quest 1.
            quest = PlayerManager.Instance.GetSavedDataWorld.GetQuestsList.Single(q => q.GetQuestId == 1);
            Assert.Equal((2, true), (quest.GetPhaseRunning, quest.IsCompleted));
            Assert.Empty(_errors);
        }

        [Fact]
        public void StoryGraph_DialogueNamesThePlayer_ChoiceStartsTheQuest_QuestMenuListsIt()
        {
            StartNewStory();
            // The arrival quest is READY until its trigger is reached.
            Assert.Equal(GraphFlowState.READY, Quest(0).data.state);

            WalkInto("NS_ArrivalTrigger");
            Assert.True(Host.StepUntil(() => Dialogue.uiRoot.activeSelf, 120));
            // The dialogue inserts the player's name wrapped in bold tags.
            Assert.Equal("Welcome to the island, <b>Mara</b>! The boat left you just in time.", Dialogue.fieldMessage.text);
            Dialogue.buttonContinue.onClick.Invoke();
            Host.Step();

            Assert.True(Dialogue.uiAnswers.activeSelf);
            Assert.Equal("Mara", Dialogue.fieldTitle.text);
            Assert.Equal("I'll find it.", Dialogue.fieldOptionALabel.text);
            Dialogue.buttonOptionA.onClick.Invoke();
            // Thirty frames let the graph act on the choice.
            Host.Step(30);

            Assert.Equal(GraphFlowState.ACTIVE, Quest(0).data.state);
            Assert.True(Quest(0).data.isPinned);
            var menu = InjectionQuestMenu.Instance;
            // The quest list holds exactly one text, the quest's title.
            Assert.Equal(new[] { "Welcome to the island" }, menu.questListRoot.GetComponentsInChildren<TMP_Text>().Select(t => t.text).ToArray());
            Assert.Equal("Welcome to the island", menu.fieldTitle.text);
            Assert.Contains("Find the trader's stall", menu.fieldDescription.text);
            Assert.Equal("Welcome to the island", menu.questPinListRoot.transform.GetChild(0).Find("Img-BgTitle/Txt_QuestTitle").GetComponent<TMP_Text>().text);
            // The deactivate button unpins the quest, empties the pin list and returns the game to
            // Playing.
            menu.buttonDesactiveQuest.onClick.Invoke();
            Host.Step(5);
            Assert.False(Quest(0).data.isPinned);
            Assert.Equal(0, menu.questPinListRoot.transform.childCount);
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
            // Only two answers are offered here, so option C stays hidden.
            Assert.False(Dialogue.buttonOptionC.gameObject.activeSelf);
            Dialogue.buttonOptionB.onClick.Invoke();
            Host.Step();

            Assert.Equal("Venha me ver quando estiver instalado.", Dialogue.fieldMessage.text);
            Dialogue.buttonContinue.onClick.Invoke();
            Host.Step(30);
            // Choosing option B leaves the quest READY, and the quest menu lists nothing.
            Assert.Equal(GraphFlowState.READY, Quest(0).data.state);
            Assert.Empty(InjectionQuestMenu.Instance.questListRoot.GetComponentsInChildren<TMP_Text>());
            Assert.Equal(GameState.Playing, GameManager.Instance.GetGameState);
            Assert.Empty(_errors);
        }

        /// <summary>Uses an item from the inventory window, as the player clicks its slot and the use button.</summary>
        private static void UseItem(int itemId)
        {
            // The HUD is fetched from GameManager, and the window is opened with the same toggle
            // that closes it afterwards.
            var hud = GameManager.Instance.GetPlayerHud;
            hud.PlayerMenusToggle(2);
            Host.Step();
            ((MyScripts.GameDesign.Ui.UiItemHandler[])Wire.Get(hud, "uiItemHandlers")).First(h => h.itemSaveData != null && h.itemSaveData.GetItemDataId == itemId).SelectItem(false);
            hud.UseItem();
            hud.PlayerMenusToggle(2);
            // Sixty frames let the story graph react to the use.
            Host.Step(60);
        }

        [Fact]
        public void NewStory_BeachTriggerStartsTheQuest_TraderWaitsByTheHouse_CampfireOnceDone_KeptAfterContinue()
        {
            StartNewStory();
            GraphFlowContainer survival = Quest(1);
            GameObject campfire = Campfire;
            Assert.False(campfire.activeSelf);
            Transform trader = NpcManager.Instance.GetNpcController(CharacterIds.Trader).transform;
            // The trader is not at the spot by the house before the quest starts.
            Assert.NotEqual(new Vector3(14f, 0f, 20f), trader.position);

            WalkInto("NS_BeachTrigger", -1f);
            Assert.True(Host.StepUntil(() => survival.data.state == GraphFlowState.ACTIVE, 120));
            // The first task is done, the second is active, and the third still holds the enum's
            // zero value.
            Assert.Equal(new[] { GraphFlowState.DONE, GraphFlowState.STACK_ACTIVE, 0 }, survival.data.taskStackDataList.Select(t => t.state));
            // Within 120 frames the trader walks to (14, 0, 20), to within 0.01.
            Assert.True(Host.StepUntil(() => Vector3.Distance(trader.position, new Vector3(14f, 0f, 20f)) < 0.01f, 120));

            WalkInto("NS_ShoreTextTrigger", -1f);
            Assert.True(Host.StepUntil(() => Dialogue.uiRoot.activeSelf, 120));
            Assert.Equal(("Mara", "My stomach is growling. An apple would do."), (Dialogue.fieldTitle.text, Dialogue.fieldMessage.text));
            Dialogue.buttonContinue.onClick.Invoke();
            // Once the text is done, the shore trigger removes itself.
            Assert.True(Host.StepUntil(() => Playing && !GameObject.Find("NS_ShoreTextTrigger"), 60));

            // Using item 3 completes the second task, and the campfire stays off.
            UseItem(3);
            Assert.Equal(new[] { GraphFlowState.DONE, GraphFlowState.DONE, GraphFlowState.STACK_ACTIVE }, survival.data.taskStackDataList.Select(t => t.state));
            Assert.False(campfire.activeSelf);
            // Using item 4 finishes the quest and switches the campfire on.
            UseItem(4);
            Assert.Equal(GraphFlowState.DONE, survival.data.state);
            Assert.True(campfire.activeSelf);

            SaveAndContinue();
            Host.StepSeconds(2f);
            // The finished quest and the campfire survive the reload, while the untouched arrival
            // quest is still READY.
            Assert.Equal(GraphFlowState.DONE, Quest(1).data.state);
            Assert.Equal(GraphFlowState.READY, Quest(0).data.state);
            Assert.True(Campfire.activeSelf);
            Assert.Empty(_errors);
        }
    }
}
