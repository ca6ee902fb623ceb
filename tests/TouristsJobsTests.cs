// Tourists from the start: none before the pier quest; after it they come by boat, relax at the beach, buy at the open shop and leave in the evening.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Tourists;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Covers a whole tourist day in one fact, since each phase depends on the state the one before
    /// it left. All clock jumps go through DayCycleAdvanceTime, and the test then steps until the
    /// game reacts.
    /// </summary>
    public class TouristsJobsTests : EngineTest
    {
        /// <summary>
        /// A tourist counts as on the island only while its GameObject is active, so both the "none
        /// yet" check and the evening check read activity, not position.
        /// </summary>
        private static bool AnyTouristOnIsland => Tourists.Any(t => t.gameObject.activeSelf);

        [Fact]
        public void Tourists_ComeOnlyAfterThePierQuest_RelaxBuyAtTheOpenShopAndLeaveInTheEvening()
        {
            StartNewGame();
            Host.StepSeconds(7f);
            PassMidnight();
            GameManager.Instance.DayCycleAdvanceTime(8f);
            Host.Step(30);
            // On the first morning, at 8:00 and after 30 frames, no tourist may be active, because
            // the pier quest is not yet done.
            Assert.False(AnyTouristOnIsland);

            // The shop is built and stocked with an apple before the quest, so tourists later have
            // something to buy. It stays closed until ShopIsOpenToggle is called further on.
            InteractionHandler shop = TradeJobsTests.Build(CreationMainType.Shops, Content.ShopProp, Player.position + new Vector3(3f, 0f, 0f));
            TradeJobsTests.Use(shop);
            ((MyScripts.GameDesign.Ui.UiItemHandler[])Wire.Get(Hud, "uiShopInventoryHandlers")).First(h => h.itemSaveData?.GetItemDataId == Id("apple")).SelectItem(false);
            Hud.ShopAddToChest(true);
            GameManager.Instance.ShopCloseMenu();
            Host.Step();

            var pier = GameObject.Find("QuestTrigger-OldPier").GetComponent<Collider>();
            Walk("Vertical", 1f, () => pier.bounds.Contains(Player.position));
            // Once the player stands inside the trigger's bounds, OnTriggerEnter is sent directly
            // with the player's collider, so the quest reacts to that call.
            pier.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
            // Both conditions are waited on: quest 2 recorded as completed, and the game back in
            // Playing before the clock moves.
            Assert.True(Host.StepUntil(() => GameManager.Instance.Quest_CheckIfHasQuestCompleted(2) && Playing, 600));

            var boat = UnityEngine.Object.FindObjectOfType<TouristBoat>().transform;
            PassMidnight();
            GameManager.Instance.DayCycleAdvanceTime(6.5f);
            Assert.True(Host.StepUntil(() => AnyTouristOnIsland, 300));
            Assert.True(Host.StepUntil(() => boat.position.z > -10f, 900));
            Assert.True(Host.StepUntil(() => Tourists.Any(t => t.GetTouristAction == TouristAction.Relaxing), 3000));
            // The shop is still closed here, so no tourist may have it as a shop target.
            Assert.DoesNotContain(Tourists, t => t.GetPropShopTarget != null);

            TradeJobsTests.Use(shop);
            GameManager.Instance.ShopIsOpenToggle(true);
            GameManager.Instance.ShopCloseMenu();

            Assert.True(Host.StepUntil(() => Tourists.Any(t => t.GetTouristAction == TouristAction.WaitingForSeller), 6000));
            TouristController buyer = Tourists.First(t => t.GetTouristAction == TouristAction.WaitingForSeller);
            // The player goes more than 2 units west of the buyer, lines up on its z, then walks
            // east until the controller's interaction target is the buyer. The interaction press
            // must then leave coins to collect in the shop.
            Walk("Horizontal", -1f, () => Player.position.x < buyer.transform.position.x - 2f);
            Walk("Vertical", Mathf.Sign(buyer.transform.position.z - Player.position.z), () => Mathf.Abs(buyer.transform.position.z - Player.position.z) < 0.1f);
            Walk("Horizontal", Mathf.Sign(buyer.transform.position.x - Player.position.x), () => (Transform)Wire.Get(Controller, "interactionTarget") == buyer.transform);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.True(shop.GetOwnedSaveData.GetShopCoinsToCollect > 0);

            // At 17:30 every tourist must turn inactive within the step limit.
            GameManager.Instance.DayCycleAdvanceTime(17.5f);
            Assert.True(Host.StepUntil(() => !AnyTouristOnIsland, 1200));
        }
    }
}
