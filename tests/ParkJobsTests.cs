// The park from the start: behind the park DLC, a ticket booth and a ride built in build mode; closed, no tourist comes;
// opened from the park window, tourists buy tickets at the booth and ride, and the takings are collected at the booth.
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Tourists;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Builds park props through TradeJobsTests' build helpers, then opens and closes them through
    /// the park window.
    /// </summary>
    public class ParkJobsTests : EngineTest
    {
        /// <summary>Walks up to the attraction, opens or closes it with the park window's toggle button and leaves the window.</summary>
        private static void ToggleOpen(InteractionHandler attraction)
        {
            // Use walks up to the attraction and interacts with it. This must open the park window
            // state checked below.
            TradeJobsTests.Use(attraction);
            Assert.Equal(GameState.CheckingParkAttraction, GameManager.Instance.GetGameState);
            // The toggle flips the attraction between open and closed. Closing the menu then
            // returns to play.
            Hud.ParkOpenToggleButton();
            GameManager.Instance.ParkCloseMenu();
            Host.Step();
        }

        [Fact]
        public void Park_BehindTheDlc_ClosedNobodyComes_OpenTouristsBuyTicketsAndRide_TakingsCollected()
        {
            // A local counter, so errors from this one test decide the final assert.
            int errors = 0;
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors++; };
            StartNewGame();
            // Two and a half seconds let the new game settle before positions are taken.
            Host.StepSeconds(2.5f);
            Vector3 start = Player.position;
            // Without the park DLC owned, building the booth returns null.
            Assert.Null(TradeJobsTests.Build(CreationMainType.Park, Content.ParkTicketBoothProp, start + new Vector3(4f, 0f, -4f)));
            // The park DLC owned: set by the test alone.
            Wire.Set(CoreManager.Instance, "_isParkDlcOriginal", true);
            // With the flag set, the same build succeeds. The ride goes 4 units further along x.
            InteractionHandler booth = TradeJobsTests.Build(CreationMainType.Park, Content.ParkTicketBoothProp, start + new Vector3(4f, 0f, -4f));
            InteractionHandler ride = TradeJobsTests.Build(CreationMainType.Park, Content.ParkRideProp, start + new Vector3(8f, 0f, -4f));
            Assert.NotNull(booth);
            Assert.NotNull(ride);

            // The old pier's quest trigger is entered on foot, and its trigger is raised by hand.
            var pier = GameObject.Find("QuestTrigger-OldPier").GetComponent<Collider>();
            Walk("Vertical", 1f, () => pier.bounds.Contains(Player.position));
            pier.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
            // Waits up to 600 frames for quest 2 to be completed and the game back in play.
            Assert.True(Host.StepUntil(() => GameManager.Instance.Quest_CheckIfHasQuestCompleted(2) && Playing, 600));
            int day = GameManager.Instance.GetCurrentDate.day;
            // Advancing to 23.99 and waiting for the day to change starts a new day. Advancing to
            // 6.5 then brings the morning.
            GameManager.Instance.DayCycleAdvanceTime(23.99f);
            Assert.True(Host.StepUntil(() => GameManager.Instance.GetCurrentDate.day != day, 600));
            GameManager.Instance.DayCycleAdvanceTime(6.5f);
            // Tourists must appear within 300 frames of the morning.
            Assert.True(Host.StepUntil(() => Tourists.Any(t => t.gameObject.activeSelf), 300));
            Host.StepSeconds(8f);
            // With both attractions closed, after 8 seconds no tourist holds a ticket or has a
            // park target.
            Assert.DoesNotContain(Tourists, t => t.HasParkTicket || t.GetPropParkTarget != null);

            TradeJobsTests.Use(booth);
            Hud.ParkSelectNextColor();
            // Picking the next colour once moves the booth's colour id from 0 to 1.
            Assert.Equal(1, booth.GetOwnedSaveData.GetAttractionColorId);
            GameManager.Instance.ParkCloseMenu();
            ToggleOpen(booth);
            ToggleOpen(ride);
            Assert.True(booth.GetComponentPark.IsAttractionOpen && ride.GetComponentPark.IsAttractionOpen);
            // Up to 6000 frames are allowed for a tourist to be riding this ride.
            Assert.True(Host.StepUntil(() => Tourists.Any(t => t.GetTouristAction == TouristAction.InAttraction && t.GetPropParkTarget == ride.GetComponentPark), 6000));
            int takings = booth.GetOwnedSaveData.GetAttractionCoinsToCollect;
            // The takings sit at the booth, at least 5 + 10, while the ride holds none.
            Assert.True(takings >= 5 + 10);
            Assert.Equal(0, ride.GetOwnedSaveData.GetAttractionCoinsToCollect);

            int coins = Character.GetCoins;
            TradeJobsTests.Use(booth);
            ((Button)Wire.Get(Hud, "_uiParkAttractionCoinsButton")).OnSubmit(null);
            // All the takings are added to the player's coins and cleared at the booth.
            Assert.Equal(coins + takings, Character.GetCoins);
            Assert.Equal(0, booth.GetOwnedSaveData.GetAttractionCoinsToCollect);
            Hud.ParkOpenToggleButton();
            GameManager.Instance.ParkCloseMenu();
            Assert.False(booth.GetComponentPark.IsAttractionOpen);
            Host.StepSeconds(6f);
            // After 6 seconds closed, no tourist heads for the booth, and no new takings appear.
            Assert.DoesNotContain(Tourists, t => t.GetPropParkTarget == booth.GetComponentPark);
            Assert.Equal(0, booth.GetOwnedSaveData.GetAttractionCoinsToCollect);
            Assert.Equal(0, errors);
        }
    }
}
