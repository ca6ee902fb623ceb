// The people and the farm from the start: gifts to the trader, his birthday, the wedding with the spouse at the player's home, and milking.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a new game and completes the trader's axe quest first, because until then
    /// every talk with him is about that quest.
    /// </summary>
    public class PeopleJobsTests : EngineTest
    {
        /// <summary>
        /// The trader's controller, looked up anew on each read.
        /// </summary>
        private static NpcController Trader => NpcManager.Instance.GetNpcController(CharacterIds.Trader);
        /// <summary>
        /// The trader's relationship level from the saved world data. The gift tests compare it
        /// before and after each gift.
        /// </summary>
        private static int TraderPoints => GameManager.Instance.GetSavedDataWorld.NpcGetFromListByIdType(CharacterIds.Trader).GetRelationshipLevel;

        /// <summary>Talks to the trader at his stall and picks the chat among his options (or chats at once when he offers none).</summary>
        private static void ChatWithTrader()
        {
            InteractWith(Trader.transform.position);
            // When the game stops in the ChatTrade state, the chat option is chosen. Otherwise the
            // chat has already begun.
            if (GameManager.Instance.GetGameState == GameState.ChatTrade) Hud.ChatOptions_SetChat();
            Host.Step();
        }

        private static void ReadToTheEnd()
        {
            // Waits up to 600 frames until the chat waits for the player, then continues once.
            Assert.True(Host.StepUntil(() => (bool)Wire.Get(GameManager.Instance, "chatWaitingToContinue"), 600));
            GameManager.Instance.ChatContinue();
            Host.Step();
        }

        /// <summary>At 6 the trader works at his stall: the goods are bought from him.</summary>
        private static void BuyFromTrader(params (string item, int quantity)[] goods)
        {
            // The clock is moved to 6 only when the trader is not already working, so a second
            // purchase on the same day does not move time.
            if (!Trader.GetIsWorking) GameManager.Instance.DayCycleAdvanceTime(6f);
            Assert.True(Host.StepUntil(() => Trader.GetIsWorking, 600));
            InteractWith(Trader.transform.position);
            Hud.ChatOptions_SetTrade();
            Host.Step();
            var handlers = (UiItemHandler[])Wire.Get(Hud, "uiTradeChestHandlers");
            foreach (var (item, quantity) in goods)
            {
                // Only active trade handlers are searched, and the one matching the item's data is
                // selected.
                handlers.First(h => h.gameObject.activeSelf && h.itemData == Content.ItemNamed(item)).SelectItem(false);
                ((UnityEngine.UI.Slider)Wire.Get(Hud, "_uiTradeQtySlider")).value = quantity;
                // Buys with the quantity set on the slider just above. This repeats for each item
                // in turn.
                Hud.TradeBuyItem();
            }
            GameManager.Instance.TradeClose();
            Host.Step();
        }

        /// <summary>
        /// The trader's own quest comes first: the first talk at work advances it, and from then on every talk with him is
        /// about the two axes it asks for. The worn axe from the beach followed the player there; picked up, the two are handed over.
        /// </summary>
        private static void BringTheTraderHisAxes()
        {
            // Moving the clock to 6 puts the trader at work, where the first talk advances his
            // quest.
            GameManager.Instance.DayCycleAdvanceTime(6f);
            Assert.True(Host.StepUntil(() => Trader.GetIsWorking, 600));
            ChatWithTrader();
            ReadToTheEnd();
            // Item id 5 is the worn axe, which comes to the player on its own.
            PropComponentItem wornAxe = UnityEngine.Object.FindObjectsOfType<PropComponentItem>().First(i => i.GetItemData.GetItemDataId == 5);
            // Waits up to 1200 frames for the axe to come within 0.5 of the player. It is then
            // picked up through its trigger.
            Assert.True(Host.StepUntil(() => Vector3.Distance(wornAxe.transform.position, Player.position) < 0.5f, 1200));
            Player.SendMessage("OnTriggerEnter", wornAxe.GetComponent<Collider>());
            Host.Step();
            var chat = (TMPro.TMP_Text)Wire.Get(Hud, "uiChatText");
            InteractWith(Trader.transform.position);
            // Waits for the chat asking for the two axes, with the chat waiting for an answer.
            Assert.True(Host.StepUntil(() => chat.text.Contains("two axes") && (bool)Wire.Get(GameManager.Instance, "chatWaitingToContinue"), 600));
            // Answer 0 hands over the axes. The chat then moves past the question.
            GameManager.Instance.ChatChooseAnswer(0);
            Assert.True(Host.StepUntil(() => !chat.text.Contains("two axes"), 600));
            ReadToTheEnd();
            // Quest 1 is complete once the hand-over chat ends.
            Assert.True(GameManager.Instance.Quest_CheckIfHasQuestCompleted(1));
        }

        /// <summary>Puts the item in quick slot 1 through the inventory tab.</summary>
        private static void QuickSlot(string item, int slot)
        {
            Hud.PlayerMenusToggle(2);
            Host.Step();
            ((UiItemHandler[])Wire.Get(Hud, "uiItemHandlers")).First(h => h.itemSaveData?.GetItemDataId == Content.ItemNamed(item).GetItemDataId).SelectItem(false);
            // Pressing the slot key while the item is selected in the open window assigns it to
            // the given slot.
            Press(CoreManager.Instance.GetInputData.GetActionQuickSlot(slot));
            Hud.PlayerMenusToggle(2);
            Host.Step();
        }

        /// <summary>Takes the quick slot's item in the hands and gives it to the trader in a chat.</summary>
        private static void HandToTrader(int slot)
        {
            // The slot's item is taken into the hands. One second lets it get there before
            // talking.
            Press(CoreManager.Instance.GetInputData.GetActionQuickSlot(slot));
            Host.StepSeconds(1f);
            ChatWithTrader();
            ReadToTheEnd();
        }

        [Fact]
        public void Gifts_RaiseTheTradersPoints_HisFavouriteMore_OnHisBirthdayMoreAgainOnce()
        {
            StartNewGame();
            BringTheTraderHisAxes();
            // One candy and three flowers are bought at the trader's stall.
            BuyFromTrader(("giftCandy", 1), ("giftFlowers", 3));
            QuickSlot("giftCandy", 1);
            QuickSlot("giftFlowers", 2);
            int points = TraderPoints;
            // Candy raises the points by 5. It was the only one held, so the candy is gone from
            // the inventory.
            HandToTrader(1);
            Assert.Equal(points + 5, TraderPoints);
            Assert.Null(GameManager.Instance.GetPlayerCharacterData.GetSavedItemByItemId(Content.ItemNamed("giftCandy").GetItemDataId));
            // Flowers raise the points by 10 more, to 15 above the start.
            HandToTrader(2);
            Assert.Equal(points + 15, TraderPoints);

            // Midnights are passed until day 10. On any day with the town festival running, the
            // festival is ended through the elder before the loop goes on.
            while (GameManager.Instance.GetCurrentDate.day < 10)
            {
                PassMidnight();
                if (!GameEventsManager.Instance.IsEventRunning || GameEventsManager.Instance.GetGameEventOfTheDay.EventType != GameEventType.Event_TownFestival) continue;
                InteractWith(NpcManager.Instance.GetNpcController(CharacterIds.Elder).transform.position);
                ReadToTheEnd();
                Hud.GameEventConfirmFinish();
                Assert.True(Host.StepUntil(() => Playing, 600));
            }
            // Day 10 is the trader's birthday event.
            Assert.Equal(GameEventType.Event_NpcBirthday, GameEventsManager.Instance.GetGameEventOfTheDay.EventType);
            HandToTrader(2);
            // On the birthday, flowers give 20.
            Assert.Equal(points + 15 + 20, TraderPoints);
            HandToTrader(2);
            // A second gift on the same birthday gives 10 again, so the birthday bonus applies
            // once.
            Assert.Equal(points + 15 + 20 + 10, TraderPoints);
        }

        [Fact]
        public void Ring_WithTooFewPointsIsRefused_WithEnoughTheProposal_TheWeddingDay_AndTheSpouseLivesAtTheHome()
        {
            StartNewGame();
            var player = GameManager.Instance.GetSavedDataPlayer;
            BringTheTraderHisAxes();
            BuyFromTrader(("weddingRing", 1), ("giftFlowers", 10));
            QuickSlot("weddingRing", 1);
            QuickSlot("giftFlowers", 2);
            // Giving the ring with too few points leaves no wedding pending.
            HandToTrader(1);
            Assert.False(player.IsWaitingWedding);

            // Ten flowers raise the points before the ring is tried again.
            for (int i = 0; i < 10; i++) HandToTrader(2);
            Press(CoreManager.Instance.GetInputData.GetActionQuickSlot(1));
            Host.StepSeconds(1f);
            ChatWithTrader();
            // The ring is now accepted, and the proposal check window opens.
            Assert.Equal(GameState.WeddingCheckWindow, GameManager.Instance.GetGameState);
            GameManager.Instance.Wedding_ConfirmProposal();
            ReadToTheEnd();
            Assert.Equal(GameState.WeddingCalendarWindow, GameManager.Instance.GetGameState);
            ((UiCalendarHandler[])Wire.Get(Hud, "_uiWeddingCalendarHandlers"))[1].SelectDay();
            // Calendar handler 1 is selected and confirmed, setting the wedding for day 2 and
            // taking the ring.
            Hud.WeddingCalendar_ConfirmDate();
            Assert.True(player.IsWaitingWedding);
            Assert.Equal(2, player.GetWeddingDay);
            Assert.Null(GameManager.Instance.GetPlayerCharacterData.GetSavedItemByItemId(Content.WeddingRingId));

            // The next midnight brings the wedding event day.
            PassMidnight();
            Assert.Equal(GameEventType.Event_Wedding, GameEventsManager.Instance.GetGameEventOfTheDay.EventType);
            InteractWith(NpcManager.Instance.GetNpcController(CharacterIds.Elder).transform.position);
            ReadToTheEnd();
            Hud.GameEventConfirmFinish();
            // The wedding ends when the elder's chat is read and the event is confirmed finished.
            Assert.True(Host.StepUntil(() => Playing, 600));
            Assert.True(player.IsMarried);
            Assert.Equal(CharacterIds.Trader, player.GetMarriedToNpc);
            Host.StepSeconds(20f);
            // Twenty seconds later, the spouse is within 5 units of the married NPC spawn point at
            // the home.
            Assert.True(Vector3.Distance(Trader.transform.position, GameManager.Instance.GetMarriedNpcSpawnPoint.position) < 5f);
        }

        [Fact]
        public void Milking_ACowThatIsReadyGivesMilkIntoTheInventory_OneThatIsNotGivesNone()
        {
            StartNewGame();
            int milk = Content.ItemNamed("milk").GetItemDataId;
            // A barn is built 5 units ahead. A cow is then selected, placed from the farming
            // creations, and build mode is left.
            TradeJobsTests.Build(CreationMainType.Farming, Content.BarnProp, Player.position + new Vector3(0f, 0f, 5f));
            TradeJobsTests.SelectCreation(CreationMainType.Farming, -1, Content.Cow().name);
            GameManager.Instance.CreationModeToggle(false);
            Host.Step();
            // The stanchion is built 3 units to the side, and its milking component is kept.
            InteractionHandler stanchion = TradeJobsTests.Build(CreationMainType.Farming, Content.StanchionProp, Player.position + new Vector3(3f, 0f, 0f));
            var cow = UnityEngine.Object.FindObjectOfType<AnimalController>();
            var milking = stanchion.GetComponentMilking;

            TradeJobsTests.Face(stanchion);
            // Waits for the cow to wander before calling it to the stanchion.
            Assert.True(Host.StepUntil(() => cow.GetAnimalAction == CreatureAction.Wandering, 600));
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Host.StepSeconds(5f);
            // A cow that is not ready does not come in, so the stanchion stays empty.
            Assert.False(milking.IsThereAnAnimalInside());

            PassMidnight();
            PassMidnight();
            // Two midnights bring the milk progress to 100.
            Assert.Equal(100f, cow.GetMyCreatureOwnedData.GetMilkProgress);
            Assert.True(Host.StepUntil(() => Playing && cow.GetAnimalAction == CreatureAction.Wandering, 600));
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            // With the cow ready, interacting calls it into the stanchion within 1200 frames.
            Assert.True(Host.StepUntil(() => milking.IsThereAnAnimalInside(), 1200));
            Assert.True(Host.StepUntil(() => Playing, 600));
            // Interacting again milks it: one milk goes to the inventory, the progress returns to
            // 0, and the stanchion is empty again.
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.Equal(1, GameManager.Instance.GetPlayerCharacterData.GetSavedItemByItemId(milk).GetQuantity);
            Assert.Equal(0f, cow.GetMyCreatureOwnedData.GetMilkProgress);
            Assert.False(milking.IsThereAnAnimalInside());
        }
    }
}
