// The world from the start: travel by airship, places discovered, the house door, the bed and the player's vitals.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WorldJobsTests : EngineTest
    {
        private static GameManager Game => GameManager.Instance;

        /// <summary>Walks straight at a point, along the axis it lies on, until within reach of it.</summary>
        private static void WalkTo(Vector3 target, float reach)
        {
            // Drives along only the axis with the larger offset. For example, an offset of (3, 0,
            // -5) gives Vertical at -1. The target must lie roughly on that axis, or the distance
            // may never drop below reach within the 1200 steps.
            Vector3 to = target - Player.position;
            string axis = Mathf.Abs(to.x) > Mathf.Abs(to.z) ? "Horizontal" : "Vertical";
            Host.SetAxis(axis, Mathf.Sign(axis == "Horizontal" ? to.x : to.z));
            Assert.True(Host.StepUntil(() => Vector3.Distance(target, Player.position) < reach, 1200));
            Host.SetAxis(axis, 0f);
        }

        /// <summary>Walks up to the prop of that kind nearest the player and presses the interaction key.</summary>
        private static void UseProp(InteractionType type)
        {
            // Picks the prop of that type nearest the player, wherever the player is now, and
            // stops within 1.2 units of it.
            WalkTo(UnityEngine.Object.FindObjectsOfType<InteractionHandler>().Where(p => p.InteractionType == type)
                .OrderBy(p => Vector3.Distance(p.transform.position, Player.position)).First().transform.position, 1.2f);
            // Five steps settle the player first. The key is then held for one step and released
            // for another, so the game sees a single press and release.
            Host.Step(5);
            Host.SetButton(CoreManager.Instance.GetInputData.GetActionInteraction, true);
            Host.Step();
            Host.SetButton(CoreManager.Instance.GetInputData.GetActionInteraction, false);
            Host.Step();
        }

        /// <summary>Steps until the flight is over (the airship's flag is cleared last) at that point.</summary>
        private static bool Arrived(WorldScenesAndPoints point) => Host.StepUntil(() => Playing && Game.GetLastWorldScenePoint == point && !(bool)Wire.Get(Game, "_isUsingAirship"), 3000);

        [Fact]
        public void Airship_TheFlightTakesTheFare_WithoutItIsRefused_TheWayHomeLandsAtTheIsland()
        {
            StartNewGame();
            // The travel button is shared by the airship and sailing menus.
            var travel = (Button)Wire.Get(Hud, "uiSailingDestinyTravelBtn");
            // Coins are recorded at the start. The fare is given exactly and then paid, so the
            // balance after the flight equals this start value: C + fare - fare = C.
            int coins = Game.GetPlayerCharacterData.GetCoins;
            UseProp(InteractionType.SailFromAirship);
            Assert.Equal(GameState.SailingMenu, Game.GetGameState);
            // With no fare the destination leaves travel disabled. Submitting anyway and waiting
            // 60 steps must leave the sailing menu open.
            Hud.SailingAirshipDestiny();
            Assert.False(travel.interactable);
            travel.OnSubmit(null);
            Host.Step(60);
            Assert.Equal(GameState.SailingMenu, Game.GetGameState);

            ((TMP_InputField)Wire.Get(Game, "debugCoinsInput")).text = Game.SailingGetAirshipCost().ToString();
            Game.DebugGiveCoins();
            Hud.SailingAirshipDestiny();
            travel.OnSubmit(null);
            Assert.True(Arrived(WorldScenesAndPoints.Temple));
            Assert.Equal(coins, Game.GetPlayerCharacterData.GetCoins);
            Assert.NotNull(GameObject.Find("TemplePier"));
            // While at the Temple the island scene is not loaded: no PlayerIsland object exists.
            Assert.Null(GameObject.Find("PlayerIsland"));
            Assert.Equal(Game.GetPlayerSpawnList[(int)WorldScenesAndPoints.Temple].SpawnPointsTransform[0].position, Player.position);

            UseProp(InteractionType.SailFromAirship);
            // The way home leaves the coins unchanged in this test, and the Temple scene is
            // unloaded after landing.
            Hud.SailingAirshipBackHome();
            travel.OnSubmit(null);
            Assert.True(Arrived(WorldScenesAndPoints.PlayerIsland));
            Assert.Equal(coins, Game.GetPlayerCharacterData.GetCoins);
            Assert.Null(GameObject.Find("TemplePier"));
            Assert.Equal(Game.GetPlayerSpawnList[0].SpawnPointsTransform[18].position, Player.position);
        }

        [Fact]
        public void Place_WalkingInShowsItsName_TheFirstTimeGivesXp_TheSecondNone()
        {
            StartNewGame();
            // The place is found by its object name, and its collider receives the enter message
            // directly.
            var place = GameObject.Find("Place-OldLighthouse").GetComponent<Collider>();
            var character = Game.GetPlayerCharacterData;
            var newPlace = (GameObject)Wire.Get(Hud, "uiPoiNewPlace");
            (int, int) xp = (character.GetLevel, character.GetLevelXpPoints);
            // The trigger is sent by hand after walking there, with the player's own collider as
            // the argument.
            WalkTo(place.transform.position, 0.5f);
            place.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
            Assert.Contains("Old Lighthouse", ((TMP_Text)Wire.Get(Hud, "uiPoiTriggerMsg")).text);
            Assert.True(newPlace.activeSelf);
            // Level and points are compared as a pair, so a level-up that resets the points still
            // counts as a change.
            Assert.NotEqual(xp, (character.GetLevel, character.GetLevelXpPoints));

            xp = (character.GetLevel, character.GetLevelXpPoints);
            // Walking back to the first spawn and returning makes the second entry a separate
            // enter on the same place.
            WalkTo(Game.GetPlayerSpawnList[0].SpawnPointsTransform[0].position, 0.5f);
            WalkTo(place.transform.position, 0.5f);
            place.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
            // The second time the trigger panel still shows, but the new-place badge stays off and
            // the XP pair is unchanged.
            Assert.True(((GameObject)Wire.Get(Hud, "uiPoiTrigger")).activeSelf);
            Assert.False(newPlace.activeSelf);
            Assert.Equal(xp, (character.GetLevel, character.GetLevelXpPoints));
        }

        [Fact]
        public void HouseDoor_LeadsInsideWithTheInteriorOnAndTheAmbientIndoor_AndOutAgain()
        {
            StartNewGame();
            // The interior object must not exist before going through the door.
            Assert.Null(GameObject.Find("PlayerHouseInterior"));
            UseProp(InteractionType.DoorOrGate);
            // The door puts the game into GoingInsideOrOutside; play must resume within 600 steps.
            Assert.Equal(GameState.GoingInsideOrOutside, Game.GetGameState);
            Assert.True(Host.StepUntil(() => Playing, 600));
            Assert.NotNull(GameObject.Find("PlayerHouseInterior"));
            Assert.Equal(Game.GetPlayerSpawnList[0].SpawnPointsTransform[1].position, Player.position);
            // The ambient type is read through Wire, and the boxed enum compares by value.
            Assert.Equal(SceneAmbientType.IndoorHouse, Wire.Get(Game, "lastSceneAmbientType"));

            // UseProp picks the DoorOrGate nearest the player's current spot, so the same call
            // from the interior spawn leads back out.
            UseProp(InteractionType.DoorOrGate);
            Assert.True(Host.StepUntil(() => Playing, 600));
            Assert.Equal(Game.GetPlayerSpawnList[0].SpawnPointsTransform[0].position, Player.position);
            Assert.Equal(SceneAmbientType.Outdoor, Wire.Get(Game, "lastSceneAmbientType"));
        }

        /// <summary>Sleeps the hours chosen on the sleep window's slider and closes the window once awake.</summary>
        private static void Sleep(int hours)
        {
            UseProp(InteractionType.BedToSleep);
            Assert.Equal(GameState.SleepMode, Game.GetGameState);
            ((Slider)Wire.Get(Hud, "uiSleepingSlider")).value = hours;
            // The slider's value is echoed as text in the hours label as soon as it is set.
            Assert.Equal(hours.ToString(), ((TMP_Text)Wire.Get(Hud, "uiSleepingHours")).text);
            Hud.SleepingHoursConfirm();
            // Asleep, the game runs four times faster: an hour is 900 frames.
            Assert.True(Host.StepUntil(() => ((GameObject)Wire.Get(Hud, "uiSleepingWokeUpWindow")).activeSelf, hours * 900 + 300));
            // Closing the woke-up window with the cancel handler returns the player to play.
            Hud.SleepingHoursCancel();
        }

        [Fact]
        public void Bed_SleepsTheHoursChosen_ANightsSleepTurnsTheDayAndSaves_CancelLeavesThePlayerAwake()
        {
            StartNewGame();
            // Cancelling at the setup window must leave the player awake and playing.
            UseProp(InteractionType.BedToSleep);
            Assert.True(((GameObject)Wire.Get(Hud, "uiSleepingSetUpWindow")).activeSelf);
            Hud.SleepingHoursCancel();
            Assert.True(Playing);
            Assert.False(Game.GetPlayerIsSleeping);

            // The hour is recorded first. For example, at hour h, Sleep(2) must end between h+2
            // and h+2.2, still on day 1.
            float hour = Game.GetCurrentTime;
            Sleep(2);
            Assert.InRange(Game.GetCurrentTime, hour + 2f, hour + 2.2f);
            Assert.Equal(1, Game.GetCurrentDate.day);
            // Late in the evening (the clock set as the master's time sync sets it), a night's sleep passes midnight.
            ((TimeWeatherManager)Wire.Get(Game, "timeWeatherManager")).SetCurrentTimeOfDay(22f);
            // From 22:00, four hours ends at 2:00, so the date moves to day 2.
            Sleep(4);
            Assert.Equal(2, Game.GetCurrentDate.day);
            Assert.True(Playing);

            // After Restart the saved world data must already show day 2, so the night's sleep was
            // saved.
            Restart();
            Assert.Equal(2, PlayerManager.Instance.GetTempSpSavedWorldData[0].GetCurrentDate.day);
        }

        [Fact]
        public void Vitals_HungerAndThirstGrowAndShow_RunningUsesStamina_FaintingCostsCoinsAndWakesAtHome()
        {
            StartNewGame();
            var character = Game.GetPlayerCharacterData;
            // The fill images are indexed by the PlayerBuffs value, like the buffer list.
            var fills = (Image[])Wire.Get(Hud, "uiBuffersImgToFillList");
            float hunger = character.GetBuffersList[(int)PlayerBuffs.Hungry], thirst = character.GetBuffersList[(int)PlayerBuffs.Thirsty];
            // 185 frames cover three or four minute ticks depending on phase, hence the
            // 3-to-4-tick range with 0.001 slack.
            Host.Step(185);
            // One tick a game minute (60 frames): 0.02 hunger and 0.03 thirst each.
            Assert.InRange(character.GetBuffersList[(int)PlayerBuffs.Hungry] - hunger, 3 * 0.02f - 0.001f, 4 * 0.02f + 0.001f);
            Assert.InRange(character.GetBuffersList[(int)PlayerBuffs.Thirsty] - thirst, 3 * 0.03f - 0.001f, 4 * 0.03f + 0.001f);
            // Each fill is the value divided by 100, for example a hunger of 12 gives 0.12,
            // checked to four decimals.
            Assert.Equal(character.GetBuffersList[(int)PlayerBuffs.Hungry] / 100f, fills[(int)PlayerBuffs.Hungry].fillAmount, 4);

            float stamina = character.GetCurrentStamina;
            // Run is held for the whole six-unit walk right, then released, and stamina must have
            // dropped.
            Host.SetButton(CoreManager.Instance.GetInputData.GetActionRun, true);
            WalkTo(Player.position + new Vector3(6f, 0f, 0f), 0.5f);
            Host.SetButton(CoreManager.Instance.GetInputData.GetActionRun, false);
            Assert.True(character.GetCurrentStamina < stamina);

            // Only a creature's attack or poison hurts the player in play: the damage goes in as they deal it.
            int coins = character.GetCoins;
            // Health is brought to zero by subtracting exactly the current health.
            Game.PlayerUpdateHealth(-character.GetCurrentHealth);
            Assert.Equal(GameState.PlayerFainted, Game.GetGameState);
            // Fainting takes coins at once, before the player wakes.
            Assert.True(character.GetCoins < coins);
            // The player wakes within 3000 steps at the island's first spawn, with health above
            // zero and the island loaded.
            Assert.True(Host.StepUntil(() => Playing, 3000));
            Assert.Equal(Game.GetPlayerSpawnList[0].SpawnPointsTransform[0].position, Player.position);
            Assert.True(character.GetCurrentHealth > 0f);
            Assert.NotNull(GameObject.Find("PlayerIsland"));
        }
    }
}
