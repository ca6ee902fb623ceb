// Multiplayer from the start, over the Photon stand-in's in-process room host: hosting from the menu, leaving, joining, the match's events.
using System.Collections.Generic;
using System.Linq;
using Example;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using MyScripts.Multiplayer;
using MyScripts.NewStorySystem;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zalbeto.GraphFlow.DataContainers;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Each test hosts a game through HostNewGame and ends by asserting that no error or exception
    /// was logged. xUnit builds a fresh instance for every test, so both log lists start empty each
    /// time.
    /// </summary>
    public class MultiplayerJobsTests : EngineTest
    {
        /// <summary>
        /// Item data id that the drop test looks for in the inventory slots and then expects on the
        /// dropped prop.
        /// </summary>
        private const int Apple = 3;
        /// <summary>
        /// Every logged message text, in arrival order. The story test filters it by prefix to read
        /// what the multiplayer handler sent and received.
        /// </summary>
        private readonly List<string> _logs = new List<string>();
        /// <summary>
        /// Only errors and exceptions, each with its stack trace appended, so a failing
        /// Assert.Empty or the HostNewGame wait prints where the error came from.
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        /// <summary>
        /// Subscribing in the constructor means messages from Boot onward are captured, including
        /// those from menu scene setup.
        /// </summary>
        public MultiplayerJobsTests()
        {
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            _logs.Add(condition);
            // Warnings and plain logs go only to _logs. Exceptions are kept alongside errors
            // because both mean the game code failed during the test.
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(condition + stackTrace);
        }

        /// <summary>
        /// Looks up the first object tagged Player. With a single client in the room, that is the
        /// hosted local player.
        /// </summary>
        private static GameObject LocalPlayer => GameObject.FindWithTag("Player");

        /// <summary>Hosts a new multiplayer game from the menu's first multiplayer slot, the names filled in.</summary>
        private void HostNewGame(bool newStory = false)
        {
            // The game starts from the real menu, so the whole path from the main menu into the
            // room is exercised.
            Boot();
            // Only the story test passes true. The story mode is switched on before the slot is
            // picked and the game started.
            if (newStory) Menu.SelectStoryMode(true);
            Menu.SelectProfileMp(0);
            // This first start runs with every name field still empty. After 30 frames, the two
            // asserts below check that it neither connected to Photon nor showed the lobby window.
            Menu.CampaignStart();
            // Thirty frames give any connection attempt time to show up before the refusal is
            // checked.
            Host.Step(30);
            Assert.False(PhotonNetwork.IsConnected);
            // The lobby window is a private field read through Wire, because the test checks the
            // menu's own state rather than a public flag.
            Assert.False(((GameObject)Wire.Get(Object.FindObjectOfType<MultiplayerLobby>(), "_uiLobbyWindow")).activeSelf);
            // The four input fields are found by their private field names on the menu and given
            // fixed texts. The save test later reads back "Farm" as the property name.
            foreach ((string field, string text) in new[] { ("newGamePlayerName", "Mara"), ("newGamePropertyName", "Farm"), ("newGameTownName", "Town"), ("newGameRegionName", "Region") })
            {
                ((TMP_InputField)Wire.Get(Menu, field)).text = text;
            }
            // With the names filled in, the same start button now connects, creates the room and
            // loads the map.
            Menu.CampaignStart();
            // Up to 3000 frames are allowed for connecting and loading. On timeout, the failure
            // message is every collected error joined by newlines.
            Assert.True(Host.StepUntil(() => Playing, 3000), string.Join("\n", _errors));
        }

        [Fact]
        public void HostingFromTheMenu_RefusesAnEmptyName_ThenCreatesTheRoomAsMasterAndPlaysInTheGlobalMap()
        {
            HostNewGame();
            // Creating the room as host leaves this client both in the room and master client.
            Assert.True(PhotonNetwork.InRoom);
            Assert.True(PhotonNetwork.IsMasterClient);
            Assert.Equal("Map-Global", SceneManager.GetActiveScene().name);
            PhotonView view = LocalPlayer.GetComponent<PhotonView>();
            // A view id above zero shows the player object was given a network id, and IsMine
            // shows this client owns it.
            Assert.True(view.ViewID > 0 && view.IsMine);
            Assert.Empty(_errors);
        }

        [Fact]
        public void ExitingTheHostedGame_LeavesTheRoomAndReturnsToTheMainMenu()
        {
            HostNewGame();
            // The in-game menu is kept so the wait below can tell the main menu's fresh MainMenu
            // apart from the one being torn down.
            MainMenu inGame = Menu;

            inGame.ExitToMainMenuConfirm();
            // Requires the MainMenu scene, a menu present, and that menu being a different object,
            // within 300 frames.
            Assert.True(Host.StepUntil(() => SceneManager.GetActiveScene().name == "MainMenu" && Menu != null && Menu != inGame, 300));
            Assert.False(PhotonNetwork.InRoom);
            Assert.False(PhotonNetwork.IsConnected);
            Assert.Empty(_errors);
        }

        [Fact]
        public void DroppingAnItemInTheHostedGame_CreatesItThroughTheMatchForAll()
        {
            HostNewGame();
            PlayerHud hud = GameManager.Instance.GetPlayerHud;
            hud.PlayerMenusToggle(2);
            Host.Step();
            // The inventory slot handlers are a private array read through Wire. Empty slots have
            // a null itemSaveData, which the filter skips.
            var slots = (UiItemHandler[])Wire.Get(hud, "uiItemHandlers");
            slots.First(slot => slot.itemSaveData != null && slot.itemSaveData.GetItemDataId == Apple).SelectItem(false);
            hud.DropItem();
            hud.PlayerMenusToggle(2);
            Host.Step();

            // Single requires exactly one item prop with a nonzero view id. That is the dropped
            // apple created through the match; any props with view id 0 are excluded.
            PropComponentItem dropped = Object.FindObjectsOfType<PropComponentItem>().Single(i => i.GetComponent<PhotonView>().ViewID > 0);
            Assert.Equal(Apple, dropped.GetItemData.GetItemDataId);
            // One apple stays in the saved inventory, so the drop took one from the stack and did
            // not remove the whole stack.
            Assert.Equal(1, GameManager.Instance.GetPlayerCharacterData.GetSavedItemByItemId(Apple).GetQuantity);
            Assert.Empty(_errors);
        }

        [Fact]
        public void SavingTheHostedGameFromTheMenu_SavesTheWorld_AndContinuingThatSlotHostsItAgain()
        {
            HostNewGame();
            // Pausing opens the in-game menu whose save button InGameSaveGame stands for. One
            // frame lets it open.
            GameManager.Instance.Game_PauseToggle();
            Host.Step();
            Menu.InGameSaveGame();
            // The saved-game message window being active is the menu's sign that the save went
            // through.
            Assert.True(((GameObject)Wire.Get(Menu, "_savedGameMsg")).activeSelf);

            // Restart returns to a fresh menu. Picking slot 0 then loads that slot's saved world,
            // whose property name must be the "Farm" typed in HostNewGame.
            Restart();
            Menu.SelectProfileMp(0);
            Assert.Equal("Farm", PlayerManager.Instance.GetSavedDataWorld.GetPropertyName);
            Menu.ContinueSavedGame();
            // Continuing the slot must go through hosting again, leaving the client in a room as
            // master.
            Assert.True(Host.StepUntil(() => Playing, 3000));
            Assert.True(PhotonNetwork.InRoom && PhotonNetwork.IsMasterClient);
            Assert.Empty(_errors);
        }

        [Fact]
        public void HostingANewStoryGame_TheMultiplayerHandlerSendsEachQuestStateToTheOthers()
        {
            // The handler's own debug switch, on as the map loads, shows what it sends.
            SceneManager.sceneLoaded += (scene, mode) => { if (NS_MultiplayerHandler.Instance) Wire.Set(NS_MultiplayerHandler.Instance, "_enableDebug", true); };
            // The sceneLoaded hook registered just above turns on the handler's debug logging as
            // soon as the map scene loads and the handler exists. Its sends are therefore logged
            // from the start.
            HostNewGame(newStory: true);
            // Sixty more frames give the handler time to send the quest data after the map is
            // playing.
            Host.Step(60);

            List<GraphFlowContainer> quests = Content.StoryQuests();
            // The story content is expected to hold eight quests.
            Assert.Equal(8, quests.Count);
            // One log line is expected per quest, in order, each built as index, underscore, quest
            // state, then a dash before each task stack state. For example, quest 2 with state A
            // and stacks B and C gives "Online Send_FullQuestData: 2_A-B-C". Assert.Equal on the
            // sequences forbids extra, missing or reordered sends.
            Assert.Equal(quests.Select((quest, i) => "Online Send_FullQuestData: " + i + "_" + quest.data.state + string.Concat(quest.data.taskStackDataList.Select(stack => "-" + stack.state))),
                _logs.Where(log => log.StartsWith("Online Send_FullQuestData")));
            // With only the host in the room, nothing may arrive from another player.
            Assert.DoesNotContain(_logs, log => log.StartsWith("Online Receive_"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void GoingToSleepInTheHostedGame_IsCountedByTheMatch_AndTheHoursPass()
        {
            HostNewGame();
            GameManager game = GameManager.Instance;
            PlayerHud hud = game.GetPlayerHud;
            // Start time, in hours, that the time after waking is compared against.
            float bedtime = game.GetCurrentTime;

            // What the bed does when the player lies down (the bed comes with the travel and sleep scenes).
            game.PlayerSleepToggle(true);
            ((Slider)Wire.Get(hud, "uiSleepingSlider")).value = 1f;
            // Confirming with the slider at 1 asks for one hour of sleep. The asserts below bear
            // this out: the clock advances between 1 and 1.5 hours.
            hud.SleepingHoursConfirm();
            // The match now counts one player waiting to sleep, the host itself.
            Assert.Equal(1, game.Online_GetPlayersWaitingToSleep);
            Assert.True(game.GetPlayerIsSleeping);

            // Sleeping ends on its own within 3000 frames once every player in the room, here just
            // the host, is waiting.
            Assert.True(Host.StepUntil(() => !game.GetPlayerIsSleeping, 3000));
            Assert.InRange(game.GetCurrentTime - bedtime, 1f, 1.5f);
            // The waiting count is reset after waking, so the next sleep starts counting from
            // zero.
            Assert.Equal(0, game.Online_GetPlayersWaitingToSleep);
            Assert.Empty(_errors);
        }
    }
}
