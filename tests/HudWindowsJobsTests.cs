// The HUD's windows, the calendar, letters, tutorials and the gamepad from the start: each top-menu tab, the day turning over at midnight, the festival, the tab tutorials and a pad becoming active.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Tutorial;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a running game or the main menu and drives the HUD through its public
    /// button handlers, and reads private fields by name through Wire.Get. Host.Step advances
    /// frames, so the assertions that follow a click see the result.
    /// </summary>
    public class HudWindowsJobsTests : EngineTest
    {
        /// <summary>
        /// Reads the text of the TMP_Text that the HUD holds in the named field. The midnight test
        /// uses it to read the date label in a form such as "01/01".
        /// </summary>
        private static string Text(string field) => ((TMP_Text)Wire.Get(Hud, field)).text;

        /// <summary>Walks up to the Elder in the town square, talks to him and reads his line to its end.</summary>
        private static void TalkToTheElder()
        {
            // Asserting RunningNpcChat right after the interaction proves that the interaction
            // opened the Elder's chat. The chat must be open before ReadToTheEnd waits on its
            // text.
            InteractWith(NpcManager.Instance.GetNpcController(CharacterIds.Elder).transform.position);
            Assert.Equal(GameState.RunningNpcChat, GameManager.Instance.GetGameState);
            ReadToTheEnd();
        }

        /// <summary>Waits for the chat's text to be shown whole and clicks the chat window's continue button.</summary>
        private static void ReadToTheEnd()
        {
            // The chatWaitingToContinue flag goes true once the line is fully shown, and the wait
            // gives up after 600 steps. The single Step after ChatContinue lets the click take
            // effect before the caller asserts on the game state.
            Assert.True(Host.StepUntil(() => (bool)Wire.Get(GameManager.Instance, "chatWaitingToContinue"), 600));
            GameManager.Instance.ChatContinue();
            Host.Step();
        }

        /// <summary>Clicks a top-menu tab and checks that its window is the one open.</summary>
        private static void OpenTab(int tab, GameState state, string window)
        {
            // OpenTab and CloseTab both call PlayerMenusToggle with the same index. A second call
            // on the tab that is open closes it, which CloseTab checks by expecting Playing.
            Hud.PlayerMenusToggle(tab);
            Host.Step();
            Assert.Equal(state, GameManager.Instance.GetGameState);
            Assert.True(((GameObject)Wire.Get(Hud, window)).activeInHierarchy);
            var tabs = (UiButtonAnimator[])Wire.Get(Hud, "topMenuButtons");
            // Collects the indices of every top-menu button whose _isSelectedFromGroup is set and
            // requires exactly the clicked one. For tab 6, only index 6 may be selected, so the
            // result must equal { 6 }.
            Assert.Equal(new[] { tab }, Enumerable.Range(0, tabs.Length).Where(i => (bool)Wire.Get(tabs[i], "_isSelectedFromGroup")));
        }

        /// <summary>
        /// Closes the tab with the same toggle call that opened it and asserts the game is back to
        /// Playing.
        /// </summary>
        private static void CloseTab(int tab)
        {
            Hud.PlayerMenusToggle(tab);
            Host.Step();
            Assert.Equal(GameState.Playing, GameManager.Instance.GetGameState);
        }

        /// <summary>
        /// Reading the first letter, talking to the Elder and buying one item give the messages,
        /// diary, relationship and finance windows something to show. Every window that follows is
        /// opened and closed in turn.
        /// </summary>
        [Fact]
        public void EachTab_OpensItsWindowWithTheGamesFigures_AndClosesBackToPlaying()
        {
            StartNewGame();
            var character = GameManager.Instance.GetPlayerCharacterData;
            // Reading the first letter is what fills the messages window, which later checks for a
            // single "Welcome home" entry.
            InteractWith(((GameObject[])Wire.Get(GameEventsManager.Instance, "_letterObjects"))[0].transform.position);
            Assert.Equal(GameState.RunningPropChat, GameManager.Instance.GetGameState);
            ReadToTheEnd();
            TalkToTheElder();
            Assert.Equal(GameState.Playing, GameManager.Instance.GetGameState);

            // An apple bought from the trader at his stall, for the finance window.
            NpcController trader = NpcManager.Instance.GetNpcController(CharacterIds.Trader);
            // The trader only trades while GetIsWorking is true. The test moves the clock on 6
            // hours and waits up to 600 steps for him to reach his stall.
            GameManager.Instance.DayCycleAdvanceTime(6f);
            Assert.True(Host.StepUntil(() => trader.GetIsWorking, 600));
            InteractWith(trader.transform.position);
            Hud.ChatOptions_SetTrade();
            Host.Step();
            // The coin count is taken before the purchase, so spent is the price actually paid.
            // The finance window later has to show that same amount.
            int coins = character.GetCoins;
            ((UiItemHandler[])Wire.Get(Hud, "uiTradeChestHandlers")).First(h => h.gameObject.activeSelf && h.itemData.GetItemDataId == 3).SelectItem(false);
            ((UnityEngine.UI.Slider)Wire.Get(Hud, "_uiTradeQtySlider")).value = 1;
            Hud.TradeBuyItem();
            GameManager.Instance.TradeClose();
            Host.Step();
            int spent = coins - character.GetCoins;
            Assert.True(spent > 0);

            // The stats window shows the name used by the new game and "$ " followed by the coin
            // count. Health is rounded to whole numbers with "f0" and followed by " / ", so for
            // example 87.6 shows as "88 / ".
            OpenTab(1, GameState.StatsMode, "uiStatsWindow");
            var stats = (UiPlayerStats)Wire.Get(Hud, "uiPlayerStats");
            Assert.Equal("Mara", stats.playerName.text);
            Assert.Equal("$ " + character.GetCoins, stats.coins.text);
            Assert.Equal(character.GetLevel.ToString(), stats.level.text);
            Assert.StartsWith(character.GetCurrentHealth.ToString("f0") + " / ", stats.health.text);
            CloseTab(1);

            // The skills window is only checked to open and close; tab 2 is used in the gamepad
            // test.
            OpenTab(3, GameState.SkillsMode, "uiSkillsWindow");
            CloseTab(3);
            OpenTab(4, GameState.MessagesMode, "uiMessagesWindow");
            var messages = (UiMsgHandler[])Wire.Get(Hud, "uiMsgsHandlers");
            // Only the first message row is active because only one letter has been read.
            Assert.True(messages[0].gameObject.activeSelf);
            Assert.False(messages[1].gameObject.activeSelf);
            Assert.Equal("Welcome home", ((TMP_Text)Wire.Get(messages[0], "uiMsgTitle")).text);
            CloseTab(4);

            OpenTab(5, GameState.MapMode, "uiMapWindow");
            var covers = (GameObject[])Wire.Get(GameManager.Instance, "uiMapsCovers");
            // The map window shows the cover whose index is the PlayerIsland value of
            // WorldScenesAndPoints.
            Assert.True(covers[(int)WorldScenesAndPoints.PlayerIsland].activeSelf);
            CloseTab(5);

            OpenTab(6, GameState.CalendarMode, "uiCalendarWindow");
            var days = (UiCalendarHandler[])Wire.Get(Hud, "uiCalendarHandlers");
            // Calendar rows are indexed from zero. The first event sits on row 4, the fifth day,
            // which is the day the festival test wakes into. The second event sits on row 9. Row
            // 0, the current day, has none, so the event label reads "No events today".
            Assert.Same(Content.Calendar().EventsList[0], Wire.Get(days[4], "_gameEventData"));
            Assert.Same(Content.Calendar().EventsList[1], Wire.Get(days[9], "_gameEventData"));
            Assert.Null(Wire.Get(days[0], "_gameEventData"));
            Assert.Equal("No events today", ((TMP_Text)Wire.Get(Hud, "_uiCalendarEventName")).text);
            CloseTab(6);

            OpenTab(7, GameState.DiaryMode, "uiDiaryWindow");
            Assert.Equal(DiaryEntryId.diary_metElder, ((DiaryData)Wire.Get(Hud, "_currentDiaryData")).DiaryId);
            // Diary entries are joined with <br>, so the Elder's entry is the last one, preceded
            // by a break.
            Assert.EndsWith("<br>I met the Elder, who knows the island's old stories.", ((TMP_Text)Wire.Get(Hud, "_diaryText")).text);
            CloseTab(7);

            OpenTab(8, GameState.RelationshipMode, "uiRelationshipsWindow");
            var rows = (UiNpcRelationshipBtn[])Wire.Get(Hud, "uiNpcRelationshipsList");
            Assert.Equal("Elder", ((TMP_Text)Wire.Get(rows[(int)CharacterIds.Elder], "uiNpcName")).text);
            Assert.False(((GameObject)Wire.Get(rows[(int)CharacterIds.Elder], "uiNpcCover")).activeSelf);
            // The Elder's row shows his relationship level from the saved world data followed by
            // "%". The Trader's row stays covered even though the player traded with him.
            Assert.Equal(GameManager.Instance.GetSavedDataWorld.NpcGetFromListByIdType(CharacterIds.Elder).GetRelationshipLevel + "%", ((TMP_Text)Wire.Get(rows[(int)CharacterIds.Elder], "uiNpcText")).text);
            Assert.True(((GameObject)Wire.Get(rows[(int)CharacterIds.Trader], "uiNpcCover")).activeSelf);
            CloseTab(8);

            OpenTab(9, GameState.FinanceMode, "uiFinanceWindow");
            var finance = (UiFinanceData)Wire.Get(Hud, "uiFinanceData");
            // One label per FinanceTransaction value. Each of the daily, monthly and yearly
            // columns must show the purchase under DebitMisc and "0" everywhere else.
            Assert.Equal(System.Enum.GetValues(typeof(FinanceTransaction)).Length, finance.Yearly.Length);
            foreach (TMP_Text[] period in new[] { finance.Daily, finance.Monthly, finance.Yearly })
            {
                // Math.Abs accepts the amount whether it is shown as a debit with a minus sign or
                // without one. For example, a price of 10 passes as either "-10" or "10".
                Assert.Equal(spent, Math.Abs(int.Parse(period[(int)FinanceTransaction.DebitMisc].text)));
                Assert.All(period.Where((label, i) => i != (int)FinanceTransaction.DebitMisc), label => Assert.Equal("0", label.text));
            }
            Assert.Equal(character.GetCoins.ToString(), finance.CoinsLeft.text);
            CloseTab(9);

            OpenTab(10, GameState.StaffWindowMode, "_uiStaffWindow");
            var staff = (UiStaffData)Wire.Get(Hud, "_uiStaffData");
            // With no staff hired, every staff row is hidden, and the first dropdown offers two
            // options.
            Assert.All(staff.StaffObj, row => Assert.False(row.activeSelf));
            Assert.Equal(2, staff.StaffDropdown[0].options.Count);
            CloseTab(10);

            Host.Step(60);
            OpenTab(11, GameState.CatalogueWindow, "_uiCatalogueWindow");
            // The catalogue has two pages. Stepping back and then forward must read "1 / 2" and
            // then "2 / 2".
            Hud.Catalogue_ChangePage(-1);
            Assert.Equal("1 / 2", Text("_uiCataloguePagesCount"));
            Hud.Catalogue_ChangePage(1);
            Assert.Equal("2 / 2", Text("_uiCataloguePagesCount"));
            CloseTab(11);
        }
    
        [Fact]
        public void Midnight_TurnsTheDay_TheHudDateMovesOn_TheWeatherIsRolled_ALetterReadIsPutAway_TheOtherStays()
        {
            StartNewGame();
            // The date label reads day first, so the turn of the day changes "01/01" into "02/01".
            Assert.Equal("01/01", Text("uiDateTxt"));
            var letters = (GameObject[])Wire.Get(GameEventsManager.Instance, "_letterObjects");
            InteractWith(letters[0].transform.position);
            ReadToTheEnd();
            // A letter is not removed as it is read; it stays active until the day turns.
            Assert.True(letters[0].activeSelf);
            int rolls = 0;
            // OnWeatherChanged is a static event that outlives the test. The handler is removed
            // right after midnight, so later tests cannot bump this counter.
            Action rolled = () => rolls++;
            TimeWeatherManager.OnWeatherChanged += rolled;

            PassMidnight();
            TimeWeatherManager.OnWeatherChanged -= rolled;

            Assert.Equal("02/01", Text("uiDateTxt"));
            // Exactly one weather roll at midnight. The read letter is put away and the unread one
            // stays.
            Assert.Equal(1, rolls);
            Assert.False(letters[0].activeSelf);
            Assert.True(letters[1].activeSelf);
        }

        [Fact]
        public void NewGameWithTutorials_ShowsTheTabTutorialsInOrder_EachAdvancingOnClose()
        {
            // Boot stops at the main menu, because the tutorial toggle exists only on the new-game
            // form and must be set before CampaignStart.
            Boot();
            ((UnityEngine.UI.Toggle)Wire.Get(Menu, "newGameTutorialToggle")).isOn = true;
            foreach (string field in new[] { "newGamePlayerName", "newGamePropertyName", "newGameTownName", "newGameRegionName" }) ((TMP_InputField)Wire.Get(Menu, field)).text = "Mara";
            Menu.CampaignStart();
            // Loading a new game can take many frames, hence the 3000-step cap.
            Assert.True(Host.StepUntil(() => Playing, 3000));
            var tutorials = (TutorialManager)Wire.Get(GameManager.Instance, "tutorialManager");
            var window = (GameObject)Wire.Get(tutorials, "_tutorialWindow");
            var text = (TMP_Text)Wire.Get(tutorials, "_tutorialText");
            Assert.False(window.activeSelf);

            Hud.PlayerMenusToggle(1);
            Host.Step();
            // Opening the stats tab queues three tutorial pages. Each CloseTutorial shows the next
            // one, with its text looked up by id in the current language. After the third close
            // the window is hidden and the stats window is still open.
            foreach (string id in new[] { "stats_0", "stats_1", "stats_2" })
            {
                Assert.True(window.activeSelf);
                Assert.Equal(CoreManager.Instance.GetLanguageInfo.Language_GetText(id), text.text);
                tutorials.CloseTutorial();
            }
            Assert.False(window.activeSelf);
            Assert.Equal(GameState.StatsMode, GameManager.Instance.GetGameState);

            CloseTab(1);
            Hud.PlayerMenusToggle(1);
            Host.Step();
            // Reopening the same tab does not show its tutorials again.
            Assert.False(window.activeSelf);
        }

        [Fact]
        public void FestivalDay_StartsItsEvent_OnceThePlayerWakesFromANightsSleep_NotYetKeepsItRunning_FinishingThroughTheElderCountsIt_ResumesTime_AndTakesThePlayerHome()
        {
            StartNewGame();
            var events = GameEventsManager.Instance;
            while (GameManager.Instance.GetCurrentDate.day < 4) PassMidnight();
            // The evening before, the player goes to bed and sleeps eight hours into the festival's day.
            GameManager.Instance.DayCycleAdvanceTime(22f);
            InteractWith(UnityEngine.Object.FindObjectsOfType<InteractionHandler>().First(p => p.InteractionType == InteractionType.BedToSleep).transform.position);
            Assert.Equal(GameState.SleepMode, GameManager.Instance.GetGameState);
            ((UnityEngine.UI.Slider)Wire.Get(Hud, "uiSleepingSlider")).value = 8;
            Hud.SleepingHoursConfirm();
            var wokeUp = (GameObject)Wire.Get(Hud, "uiSleepingWokeUpWindow");
            // The wait allows 900 steps per hour slept plus 300 extra: 8 × 900 + 300 = 7500.
            Assert.True(Host.StepUntil(() => wokeUp.activeSelf, 8 * 900 + 300));
            Assert.Equal(5, GameManager.Instance.GetCurrentDate.day);
            Assert.InRange(GameManager.Instance.GetCurrentTime, 6f, 6.2f);
            Assert.Equal(1f, Time.timeScale);
            // Closing the woke-up window leaves the festival running as the day's event.
            Hud.SleepingHoursCancel();
            Assert.True(events.IsEventRunning);
            Assert.Equal(GameEventType.Event_TownFestival, events.GetGameEventOfTheDay.EventType);
            // The hour is kept so the test can show that the clock stands still while the event
            // prompt is cancelled, and that it moves again after the event finishes.
            float hour = GameManager.Instance.GetCurrentTime;
            var eventPrompt = (GameObject)Wire.Get(Hud, "_uiGameEventPrompt");

            TalkToTheElder();
            Assert.True(eventPrompt.activeSelf);
            Hud.GameEventCancelPrompt();
            Assert.Equal(GameState.Playing, GameManager.Instance.GetGameState);
            Assert.True(events.IsEventRunning);
            Assert.Equal(hour, GameManager.Instance.GetCurrentTime);

            TalkToTheElder();
            Hud.GameEventConfirmFinish();
            Assert.True(Host.StepUntil(() => Playing && Player.position.z < 0f, 600));
            Assert.False(events.IsEventRunning);
            Assert.Equal(1, GameManager.Instance.GetSavedDataPlayer.GetGeneralStats[(int)PlayerStat.FestivalsVisited]);
            Assert.Equal(GameManager.Instance.GetPlayerSpawnList[0].SpawnPointsTransform[1].position, Player.position);
            Host.Step(60);
            // Sixty steps after finishing, the clock has moved past the hour it stood at during
            // the event.
            Assert.True(GameManager.Instance.GetCurrentTime > hour);
        }

        [Fact]
        public void GamepadBecomingActive_SwitchesThePlatform_SelectsInTheOpenWindow_AndTheInteractionHintShowsThePadsGlyph()
        {
            StartNewGame();
            // The true argument lets GetComponentInChildren find the hint while the interact
            // window is still hidden.
            var hint = ((GameObject)Wire.Get(Hud, "uiInteractWindow")).GetComponentInChildren<UiDisplayInputKey>(true);
            Hud.PlayerMenusToggle(2);
            Host.Step();
            // With mouse and keyboard, opening the inventory leaves nothing selected in the
            // EventSystem.
            Assert.Null(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

            // Switching to a joystick with that name must set the platform to PS5 and mark the
            // gamepad active. It must also move selection onto one of the inventory item buttons.
            Host.SetController(Rewired.ControllerType.Joystick, "DualSense Wireless Controller");
            Host.Step(3);
            Assert.Equal(Platform.PS5, GamepadPlatformSetter.SettedPlatformByKey);
            Assert.True(CoreManager.Instance.GetGamePadActive);
            GameObject selected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            Assert.Contains(selected.GetComponent<UnityEngine.UI.Button>(), (UnityEngine.UI.Button[])Wire.Get(Hud, "uiInventoryItems"));

            CloseTab(2);
            Vector3 trader = NpcManager.Instance.GetNpcController(CharacterIds.Trader).transform.position;
            // The player walks right until past the trader's x and then down until the interaction
            // hint appears. Each wait is capped at 1200 steps.
            Host.SetAxis("Horizontal", 1f);
            Assert.True(Host.StepUntil(() => Player.position.x >= trader.x, 1200));
            Host.SetAxis("Horizontal", 0f);
            Host.SetAxis("Vertical", -1f);
            Assert.True(Host.StepUntil(() => hint.gameObject.activeInHierarchy, 1200));
            Assert.Equal("<sprite name=\"ps5_cross\">", ((TMP_Text)Wire.Get(hint, "_uiGamepadText")).text);

            // Going back to the keyboard clears the gamepad flag, and the hint shows the
            // interaction key's name instead of the pad glyph.
            Host.SetController(Rewired.ControllerType.Keyboard);
            Host.Step();
            Assert.False(CoreManager.Instance.GetGamePadActive);
            Assert.Equal(CoreManager.Instance.GetInputData.GetKeyNameInteraction, ((TMP_Text)Wire.Get(hint, "_uiText")).text);
        }
}
}
