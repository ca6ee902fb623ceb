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
    public class TouristsJobsTests : EngineTest
    {
        private const int Apple = 3;

        private static Transform Player => GameObject.FindWithTag("Player").transform;
        private static TouristController[] Tourists => GameManager.Instance.GetAllTourists;
        private static bool AnyTouristOnIsland => Tourists.Any(t => t.gameObject.activeSelf);

        private static void Walk(string axis, float value, Func<bool> until)
        {
            Host.SetAxis(axis, value);
            Assert.True(Host.StepUntil(until, 1200));
            Host.SetAxis(axis, 0f);
            Host.Step();
        }

        private static void NextDayAt(float hour)
        {
            int day = GameManager.Instance.GetCurrentDate.day;
            GameManager.Instance.DayCycleAdvanceTime(23.99f);
            Assert.True(Host.StepUntil(() => GameManager.Instance.GetCurrentDate.day != day, 600));
            GameManager.Instance.DayCycleAdvanceTime(hour);
            Host.Step(30);
        }

        [Fact]
        public void Tourists_ComeOnlyAfterThePierQuest_RelaxBuyAtTheOpenShopAndLeaveInTheEvening()
        {
            StartNewGame();
            Host.StepSeconds(7f);
            NextDayAt(8f);
            Assert.False(AnyTouristOnIsland);

            InteractionHandler shop = TradeJobsTests.Build(CreationMainType.Shops, Content.ShopProp, Player.position + new Vector3(3f, 0f, 0f));
            TradeJobsTests.Use(shop);
            var hud = GameManager.Instance.GetPlayerHud;
            ((MyScripts.GameDesign.Ui.UiItemHandler[])Wire.Get(hud, "uiShopInventoryHandlers")).First(h => h.itemSaveData?.GetItemDataId == Apple).SelectItem(false);
            hud.ShopAddToChest(true);
            GameManager.Instance.ShopCloseMenu();
            Host.Step();

            var pier = GameObject.Find("QuestTrigger-OldPier").GetComponent<Collider>();
            Walk("Vertical", 1f, () => pier.bounds.Contains(Player.position));
            pier.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
            Assert.True(Host.StepUntil(() => GameManager.Instance.Quest_CheckIfHasQuestCompleted(2) && Playing, 600));

            var boat = UnityEngine.Object.FindObjectOfType<TouristBoat>().transform;
            NextDayAt(6.5f);
            Assert.True(Host.StepUntil(() => AnyTouristOnIsland, 300));
            Assert.True(Host.StepUntil(() => boat.position.z > -10f, 900));
            Assert.True(Host.StepUntil(() => Tourists.Any(t => t.GetTouristAction == TouristAction.Relaxing), 3000));
            Assert.DoesNotContain(Tourists, t => t.GetPropShopTarget != null);

            TradeJobsTests.Use(shop);
            GameManager.Instance.ShopIsOpenToggle(true);
            GameManager.Instance.ShopCloseMenu();

            Assert.True(Host.StepUntil(() => Tourists.Any(t => t.GetTouristAction == TouristAction.WaitingForSeller), 6000));
            TouristController buyer = Tourists.First(t => t.GetTouristAction == TouristAction.WaitingForSeller);
            var controller = Player.GetComponent<PlayerController>();
            Walk("Horizontal", -1f, () => Player.position.x < buyer.transform.position.x - 2f);
            Walk("Vertical", Mathf.Sign(buyer.transform.position.z - Player.position.z), () => Mathf.Abs(buyer.transform.position.z - Player.position.z) < 0.1f);
            Walk("Horizontal", Mathf.Sign(buyer.transform.position.x - Player.position.x), () => (Transform)Wire.Get(controller, "interactionTarget") == buyer.transform);
            Host.SetButton(CoreManager.Instance.GetInputData.GetActionInteraction, true);
            Host.Step();
            Host.SetButton(CoreManager.Instance.GetInputData.GetActionInteraction, false);
            Host.Step();
            Assert.True(shop.GetOwnedSaveData.GetShopCoinsToCollect > 0);

            GameManager.Instance.DayCycleAdvanceTime(17.5f);
            Assert.True(Host.StepUntil(() => !AnyTouristOnIsland, 1200));
        }
    }
}
