// Vehicles from the start: the boat bought from the mechanic (refused without the coins) and sailed to a destination and home; the
// scooter bought for a garage built in build mode, driven and left.
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Vehicles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class VehiclesJobsTests : EngineTest
    {
        /// <summary>
        /// Reads the singleton on every use, so each access sees the GameManager of the game
        /// currently running.
        /// </summary>
        private static GameManager Game => GameManager.Instance;

        /// <summary>
        /// Looks the mechanic up by id on every access, so callers always get his current
        /// controller and position.
        /// </summary>
        private static NpcController Mechanic => NpcManager.Instance.GetNpcController(CharacterIds.Mechanic);

        /// <summary>Walks to the workshop while the mechanic works there, talks to him and opens his trade.</summary>
        private static void TradeWithMechanic()
        {
            // Moves the clock six hours forward before waiting. The next line allows at most 600
            // steps for the mechanic to be working and fails the test if he isn't.
            Game.DayCycleAdvanceTime(6f);
            Assert.True(Host.StepUntil(() => Mechanic.GetIsWorking, 600));
            // The HUD's interact window, read through Wire. It turns active when the player is in
            // reach, and that stops the second walk.
            var prompt = (GameObject)Wire.Get(Hud, "uiInteractWindow");
            Vector3 mechanic = Mechanic.transform.position;
            // The mechanic's position is captured once. The walk goes left until the player is
            // level with his x, then down until the prompt shows.
            Walk("Horizontal", -1f, () => Player.position.x <= mechanic.x);
            Walk("Vertical", -1f, () => prompt.activeSelf);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.Equal(GameState.ChatTrade, Game.GetGameState);
            // Choosing trade in the chat options only switches the state after one more step,
            // hence the Host.Step before the assert.
            Hud.ChatOptions_SetTrade();
            Host.Step();
            Assert.Equal(GameState.TradingVehicles, Game.GetGameState);
        }

        [Fact]
        public void Boat_BoughtFromTheMechanic_WithoutTheCoinsIsRefused_SailsToTheContinentAndHome()
        {
            StartNewGame();
            TradeWithMechanic();
            // The buy button is fetched once and checked again after the second trade, so both
            // checks look at the same HUD button.
            var buy = (Button)Wire.Get(Hud, "uiTradeVehicleBuyBtn");
            // On a new game the button starts disabled, and no boat is saved yet.
            Assert.False(buy.interactable);
            Assert.Equal("Boat", ((TMP_Text)Wire.Get(Hud, "uiTradeVehicleType")).text);
            Assert.Null(Game.GetSavedDataWorld.VehicleGetBoat());
            Game.TradeClose();

            ((TMP_InputField)Wire.Get(Game, "debugCoinsInput")).text = Content.Boat().GetWorthValue.ToString();
            Game.DebugGiveCoins();
            int coins = Character.GetCoins;
            TradeWithMechanic();
            Assert.True(buy.interactable);
            Hud.TradeVehicleBuy();
            Hud.TradeVehicleBuyConfirm();
            // For example, a balance of C after the gift must be C minus the boat's worth after
            // confirming.
            Assert.Equal(coins - Content.Boat().GetWorthValue, Character.GetCoins);
            Assert.Equal(VehicleType.Boat, Game.GetSavedDataWorld.VehicleGetBoat().GetVehicleType);
            // Buying makes the PlayerBoat object active in the scene.
            Assert.True(GameObject.Find("PlayerBoat").activeSelf);
            Game.TradeClose();

            // The first SailFromDocks prop found is the dock used. The player walks right to its
            // x, then forward until within one unit of its z.
            Vector3 dock = Object.FindObjectsOfType<InteractionHandler>().First(p => p.InteractionType == InteractionType.SailFromDocks).transform.position;
            Walk("Horizontal", 1f, () => Player.position.x >= dock.x);
            Walk("Vertical", 1f, () => Player.position.z >= dock.z - 1f);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.Equal(GameState.SailingMenu, Game.GetGameState);
            var destinations = (GameObject[])Wire.Get(Hud, "uiSailingDestinations");
            var travel = (Button)Wire.Get(Hud, "uiSailingDestinyTravelBtn");
            // Destination buttons are indexed by the enum value. IslandOfSix leaves travel
            // disabled, and ContinentCentral enables it.
            destinations[(int)WorldScenesAndPoints.IslandOfSix].GetComponent<Button>().onClick.Invoke();
            Assert.False(travel.interactable);
            destinations[(int)WorldScenesAndPoints.ContinentCentral].GetComponent<Button>().onClick.Invoke();
            Assert.True(travel.interactable);
            travel.onClick.Invoke();
            // The arrival point is the continent's first spawn, and the wait below allows up to
            // 3000 steps.
            Vector3 arrival = Game.GetPlayerSpawnList[(int)WorldScenesAndPoints.ContinentCentral].SpawnPointsTransform[0].position;
            // The trip is over when the player stands at the continent's spawn and plays again.
            Assert.True(Host.StepUntil(() => Playing && Vector3.Distance(Player.position, arrival) < 0.01f, 3000));
            Assert.Equal(WorldScenesAndPoints.ContinentCentral, Game.GetLastWorldScenePoint);
            // Fuel reads 80 after the first trip and 60 after the way home, so each of these two
            // trips uses 20.
            Assert.Equal(80f, Game.GetSavedDataWorld.VehicleGetBoat().GetFuelLeft);
            Assert.NotNull(GameObject.Find("ContinentCentralPier"));

            // and home from the continent's dock: the player lands at the island's pier
            InteractWith(Object.FindObjectsOfType<InteractionHandler>().First(p => p.InteractionType == InteractionType.SailFromDocks).transform.position);
            Assert.Equal(GameState.SailingMenu, Game.GetGameState);
            destinations[(int)WorldScenesAndPoints.PlayerIsland].GetComponent<Button>().onClick.Invoke();
            travel.onClick.Invoke();
            Vector3 pier = Game.GetPlayerSpawnList[(int)WorldScenesAndPoints.PlayerIsland].SpawnPointsTransform[10].position;
            // The same arrival condition as on the continent: play resumed and the player within
            // 0.01 of the spawn.
            Assert.True(Host.StepUntil(() => Playing && Vector3.Distance(Player.position, pier) < 0.01f, 3000));
            Assert.Equal(WorldScenesAndPoints.PlayerIsland, Game.GetLastWorldScenePoint);
            Assert.Equal(60f, Game.GetSavedDataWorld.VehicleGetBoat().GetFuelLeft);
        }

        [Fact]
        public void LandVehicle_BoughtForItsGarage_IsDrivenAndLeft()
        {
            StartNewGame();
            // The garage is built four units to the player's right using the helper from
            // TradeJobsTests.
            InteractionHandler garage = TradeJobsTests.Build(CreationMainType.Vehicles, Content.GarageProp, Player.position + new Vector3(4f, 0f, 0f));
            int coins = Character.GetCoins;
            // Selecting the vehicle creation, waiting a second, then leaving creation mode with
            // one step produces the scooter the next lines find.
            TradeJobsTests.SelectCreation(CreationMainType.Vehicles, -1);
            Host.StepSeconds(1f);
            Game.CreationModeToggle(false);
            Host.Step();
            VehicleLandController scooter = Object.FindObjectOfType<VehicleLandController>();
            // The scooter's saved home id must match the garage's owned id, and it must stand at
            // the garage.
            Assert.Equal(garage.GetOwnedIdByPlayer, scooter.GetVehicleSaveData.GetPropHomeId);
            Assert.Equal(garage.transform.position, scooter.transform.position);
            // Coins were read after building, so the expected 100 is the scooter's purchase alone,
            // not the garage.
            Assert.Equal(coins - 100, Character.GetCoins);

            // The player walks right until within 1.5 units of the scooter's x, then presses
            // interact to mount.
            Walk("Horizontal", 1f, () => Player.position.x >= scooter.transform.position.x - 1.5f);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.True(scooter.IsSomeoneUsing());
            Vector3 start = scooter.transform.position;
            // While ridden, vertical input moves the scooter. The walk stops three units forward,
            // and the player stays at the scooter's position.
            Walk("Vertical", 1f, () => scooter.transform.position.z >= start.z + 3f);
            Assert.Equal(scooter.transform.position, Player.position);

            // A second interaction press dismounts.
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.False(scooter.IsSomeoneUsing());
            // Ten steps let the scooter settle. It must stay within 0.5 of the driven z, its saved
            // position must match, and the player must stand more than one unit away.
            Host.Step(10);
            Assert.Equal(start.z + 3f, scooter.transform.position.z, 0.5f);
            Assert.Equal(scooter.transform.position, scooter.GetVehicleSaveData.GetPosition);
            Assert.True(Vector3.Distance(scooter.transform.position, Player.position) > 1f);
        }
    }
}
