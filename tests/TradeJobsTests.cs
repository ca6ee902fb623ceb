// Trade with the trader and his day, storage, the player's shop, crafting, banking, build mode and the museum, from the start.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TradeJobsTests : EngineTest
    {
        private static PlayerHud Hud => GameManager.Instance.GetPlayerHud;
        private static CharacterData Character => GameManager.Instance.GetPlayerCharacterData;
        private static Transform Player => GameObject.FindWithTag("Player").transform;
        private static readonly List<string> Errors = new List<string>();

        private static void Press(string action)
        {
            Host.SetButton(action, true);
            Host.Step();
            Host.SetButton(action, false);
            Host.Step();
        }

        private static void Walk(string axis, float value, Func<bool> until)
        {
            Host.SetAxis(axis, value);
            Assert.True(Host.StepUntil(until, 1200));
            Host.SetAxis(axis, 0f);
            Host.Step();
        }

        /// <summary>Walks up to the trader from the north until the prompt shows, and presses the interaction key.</summary>
        private static void TalkToTrader()
        {
            var prompt = (GameObject)Wire.Get(Hud, "uiInteractWindow");
            Vector3 trader = NpcManager.Instance.GetNpcController(CharacterIds.Trader).transform.position;
            Walk("Horizontal", 1f, () => Player.position.x >= trader.x);
            Walk("Vertical", -1f, () => prompt.activeSelf);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
        }

        private const int Twigs = 1, Apple = 3, Water = 4;

        private static NpcController Trader => NpcManager.Instance.GetNpcController(CharacterIds.Trader);

        private static UnityEngine.UI.Slider TradeQuantity => (UnityEngine.UI.Slider)Wire.Get(Hud, "_uiTradeQtySlider");

        /// <summary>Sets the clock as the game does and steps until the trader has walked there and works (or not).</summary>
        private static void AtHour(float hour, Func<bool> until)
        {
            GameManager.Instance.DayCycleAdvanceTime(hour);
            Assert.True(Host.StepUntil(until, 600));
        }

        private static void BuyFromTrader(int itemId, int quantity)
        {
            var goods = (UiItemHandler[])Wire.Get(Hud, "uiTradeChestHandlers");
            goods.First(h => h.gameObject.activeSelf && h.itemData.GetItemDataId == itemId).SelectItem(false);
            TradeQuantity.value = quantity;
            Hud.TradeBuyItem();
        }

        [Fact]
        public void Trade_AtWorkTheTraderBuysAndSells_BeyondTheCoinsIsRefused_OutOfHoursHeOnlyChats()
        {
            StartNewGame();
            AtHour(6f, () => Trader.GetIsWorking);
            TalkToTrader();
            Assert.Equal(GameState.ChatTrade, GameManager.Instance.GetGameState);
            Hud.ChatOptions_SetTrade();
            Host.Step();
            Assert.Equal(GameState.TradingItems, GameManager.Instance.GetGameState);

            int coins = Character.GetCoins;
            BuyFromTrader(Apple, 2);
            Assert.Equal(4, Character.GetSavedItemByItemId(Apple).GetQuantity);
            Assert.Equal(coins - (int)GameManager.Instance.TradeGetItemWorthValue(true, 5f, 2), Character.GetCoins);
            Assert.True(Character.GetCoins < coins);

            coins = Character.GetCoins;
            BuyFromTrader(Water, 100);
            Assert.Equal(coins, Character.GetCoins);
            Assert.Equal(1, Character.GetSavedItemByItemId(Water).GetQuantity);

            var mine = (UiItemHandler[])Wire.Get(Hud, "uiTradeInventoryHandlers");
            mine.First(h => h.itemSaveData?.GetItemDataId == Apple).SelectItem(false);
            Hud.TradeSellItem();
            Assert.Equal(3, Character.GetSavedItemByItemId(Apple).GetQuantity);
            Assert.True(Character.GetCoins > coins);

            GameManager.Instance.TradeClose();
            Host.Step();
            AtHour(18f, () => !Trader.GetIsWorking);
            Player.position = Trader.transform.position + new Vector3(0f, 0f, 4f);
            TalkToTrader();
            Assert.Equal(GameState.RunningNpcChat, GameManager.Instance.GetGameState);
        }

        [Fact]
        public void TradersDay_AtHisHoursHeSleepsInBed_WalksToWork_AndHome()
        {
            StartNewGame();
            Vector3 Place(string name) => GameObject.Find(name).transform.position;
            Assert.False(Trader.GetIsSleeping);
            AtHour(1f, () => Trader.GetIsSleeping);
            Assert.True(Vector3.Distance(Trader.transform.position, Place(Content.TraderBed)) < 0.2f);
            Assert.False(Trader.GetComponent<Collider>().enabled);

            AtHour(6f, () => Trader.GetIsWorking);
            Assert.False(Trader.GetIsSleeping);
            Assert.True(Vector3.Distance(Trader.transform.position, Place(Content.TraderWork)) < 0.2f);

            AtHour(18f, () => Vector3.Distance(Trader.transform.position, Place(Content.TraderHome)) < 0.2f);
            Assert.False(Trader.GetIsWorking);
            Assert.False(Trader.GetIsSleeping);
        }
    }
}
