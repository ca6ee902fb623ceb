// Trade with the trader and his day, storage, the player's shop, crafting, banking, build mode and the museum, from the start.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each fact starts a new game, and the counts follow from that start. Buying two apples gives
    /// four, so two are held at the start; a refused water buy still shows one.
    /// </summary>
    public class TradeJobsTests : EngineTest
    {
        /// <summary>
        /// Item ids as numbered in the content, compared with each inventory or storage entry's
        /// GetItemDataId.
        /// </summary>
        private const int Twigs = 1, Fiber = 2, Apple = 3, Water = 4, RepairKit = 6;

        /// <summary>
        /// Looked up on every read, so after a save and continue it returns whatever controller the
        /// reloaded game registers.
        /// </summary>
        private static NpcController Trader => NpcManager.Instance.GetNpcController(CharacterIds.Trader);

        /// <summary>Walks up to the trader from the north until the prompt shows, and presses the interaction key.</summary>
        private static void TalkToTrader()
        {
            var prompt = (GameObject)Wire.Get(Hud, "uiInteractWindow");
            Vector3 trader = Trader.transform.position;
            // The axis is fixed at +1, so this walk only ends for a player who starts west of the
            // trader's x.
            Walk("Horizontal", 1f, () => Player.position.x >= trader.x);
            Walk("Vertical", -1f, () => prompt.activeSelf);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
        }

        /// <summary>
        /// Sets how many of the selected item a single TradeBuyItem moves; BuyFromTrader writes it
        /// before each buy.
        /// </summary>
        private static UnityEngine.UI.Slider TradeQuantity => (UnityEngine.UI.Slider)Wire.Get(Hud, "_uiTradeQtySlider");

        /// <summary>Sets the clock as the game does and steps until the trader has walked there and works (or not).</summary>
        private static void AtHour(float hour, Func<bool> until)
        {
            // DayCycleAdvanceTime sets the hour directly. The trader then needs frames to walk his
            // route, so the condition is polled rather than checked at once.
            GameManager.Instance.DayCycleAdvanceTime(hour);
            Assert.True(Host.StepUntil(until, 600));
        }

        private static void BuyFromTrader(int itemId, int quantity)
        {
            var goods = (UiItemHandler[])Wire.Get(Hud, "uiTradeChestHandlers");
            // Hidden handlers are skipped, so only entries shown in the trade window can be
            // chosen. If the trader offers none of the item, First throws and the fact fails
            // there.
            goods.First(h => h.gameObject.activeSelf && h.itemData.GetItemDataId == itemId).SelectItem(false);
            TradeQuantity.value = quantity;
            Hud.TradeBuyItem();
        }

        [Fact]
        public void Trade_AtWorkTheTraderBuysAndSells_BeyondTheCoinsIsRefused_OutOfHoursHeOnlyChats()
        {
            StartNewGame();
            // At 6:00 the trader works. Talking opens ChatTrade, and choosing trade switches to
            // TradingItems after one frame.
            AtHour(6f, () => Trader.GetIsWorking);
            TalkToTrader();
            Assert.Equal(GameState.ChatTrade, GameManager.Instance.GetGameState);
            Hud.ChatOptions_SetTrade();
            Host.Step();
            Assert.Equal(GameState.TradingItems, GameManager.Instance.GetGameState);

            int coins = Character.GetCoins;
            BuyFromTrader(Apple, 2);
            Assert.Equal(4, Character.GetSavedItemByItemId(Apple).GetQuantity);
            // The expected cost is the game's own TradeGetItemWorthValue(true, 5f, 2), and the
            // coins must also have strictly dropped.
            Assert.Equal(coins - (int)GameManager.Instance.TradeGetItemWorthValue(true, 5f, 2), Character.GetCoins);
            Assert.True(Character.GetCoins < coins);

            coins = Character.GetCoins;
            // The fact expects a buy of 100 waters to be refused whole rather than cut down to
            // what the coins allow: the coins and the single starting water stay the same.
            BuyFromTrader(Water, 100);
            Assert.Equal(coins, Character.GetCoins);
            Assert.Equal(1, Character.GetSavedItemByItemId(Water).GetQuantity);

            var mine = (UiItemHandler[])Wire.Get(Hud, "uiTradeInventoryHandlers");
            mine.First(h => h.itemSaveData?.GetItemDataId == Apple).SelectItem(false);
            Hud.TradeSellItem();
            // Selling with the player's apple handler takes one apple, from 4 down to 3. It raises
            // the coins above the value read before the refused buy.
            Assert.Equal(3, Character.GetSavedItemByItemId(Apple).GetQuantity);
            Assert.True(Character.GetCoins > coins);

            GameManager.Instance.TradeClose();
            Host.Step();
            // After trade closes, at 18:00 the trader walks home, and the wait ends within 0.2
            // units of that point.
            AtHour(18f, () => Vector3.Distance(Trader.transform.position, GameObject.Find(Content.TraderHome).transform.position) < 0.2f);
            Assert.False(Trader.GetIsWorking);
            Walk("Vertical", 1f, () => ((GameObject)Wire.Get(Hud, "uiInteractWindow")).activeSelf);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            // Out of hours the same interaction opens plain NPC chat, RunningNpcChat, instead of
            // ChatTrade.
            Assert.Equal(GameState.RunningNpcChat, GameManager.Instance.GetGameState);
        }

        [Fact]
        public void TradersDay_AtHisHoursHeSleepsInBed_WalksToWork_AndHome()
        {
            StartNewGame();
            Vector3 Place(string name) => GameObject.Find(name).transform.position;
            // Right after a new game he is awake, so the sleep seen at 1:00 comes from the clock
            // change.
            Assert.False(Trader.GetIsSleeping);
            AtHour(1f, () => Trader.GetIsSleeping);
            Assert.True(Vector3.Distance(Trader.transform.position, Place(Content.TraderBed)) < 0.2f);
            // While he lies in bed the fact expects his collider to be disabled.
            Assert.False(Trader.GetComponent<Collider>().enabled);

            AtHour(6f, () => Trader.GetIsWorking);
            Assert.False(Trader.GetIsSleeping);
            Assert.True(Vector3.Distance(Trader.transform.position, Place(Content.TraderWork)) < 0.2f);

            AtHour(18f, () => Vector3.Distance(Trader.transform.position, Place(Content.TraderHome)) < 0.2f);
            Assert.False(Trader.GetIsWorking);
            // In the evening at home he is neither working nor asleep.
            Assert.False(Trader.GetIsSleeping);
        }

        /// <summary>Opens build mode by key, picks the creation in its menu, points the mouse at the spot and places it there.</summary>
        internal static InteractionHandler Build(CreationMainType menu, int propId, Vector3 at)
        {
            SelectCreation(menu, propId);
            Place(at);
            // Build mode is left once placing is done, and a frame passes before the placed prop
            // is searched for.
            GameManager.Instance.CreationModeToggle(false);
            Host.Step();
            // Returns null if nothing was placed. With two player-owned props of the same id,
            // either may come back, since FindObjectsOfType gives no order.
            return UnityEngine.Object.FindObjectsOfType<InteractionHandler>().FirstOrDefault(p => p.IsPlayerOwned && p.GetPrefabInstanceId == propId);
        }

        internal static void SelectCreation(CreationMainType menu, int propId, string creationName = null)
        {
            Press(CoreManager.Instance.GetInputData.GetActionCreation);
            // The submenu index is the CreationMainType value, and the same value indexes
            // uiCreationDataList.
            Hud.CreationSubMenuOpen((int)menu);
            var menus = (UiCreationData[])Wire.Get(Hud, "uiCreationDataList");
            // Animals bought in the menu have no prop (id -1): their buttons share a name, so the creation's own name picks one.
            menus[(int)menu].GetUiContentWindow.GetComponentsInChildren<UiCreationSelectHandler>()
                .First(h => h.name == "Ui-Creation-" + propId && (creationName == null || ((CreationData)Wire.Get(h, "propOrBuildToCreate")).name == creationName)).SelectCreation();
            Host.StepSeconds(0.5f);
        }

        /// <summary>Points the mouse at the spot on the ground and presses the interaction key to place the creation there.</summary>
        private static void Place(Vector3 at)
        {
            // The world spot is turned into the screen point the camera sees. One frame runs with
            // the pointer there before the interaction press places the creation.
            Input.mousePosition = CameraController.Instance.GetMyCamera.WorldToScreenPoint(at);
            Host.Step();
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
        }

        /// <summary>Walks to the prop's row, then along the x axis until the player faces the prop.</summary>
        internal static void Face(InteractionHandler prop)
        {
            var controller = Player.GetComponent<PlayerController>();
            // Skipped when already within 0.1 of the prop's z. Unity's Mathf.Sign(0) is 1, so the
            // walk would otherwise head north from a row that is already right.
            if (Mathf.Abs(prop.transform.position.z - Player.position.z) > 0.1f)
            {
                Walk("Vertical", Mathf.Sign(prop.transform.position.z - Player.position.z), () => Mathf.Abs(prop.transform.position.z - Player.position.z) < 0.1f);
            }
            Walk("Horizontal", Mathf.Sign(prop.transform.position.x - Player.position.x), () => (Transform)Wire.Get(controller, "interactionTarget") == prop.transform);
        }

        internal static void Use(InteractionHandler prop)
        {
            Face(prop);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
        }

        /// <summary>
        /// Null when the storage holds none of the item; the facts use that to show an entry is
        /// gone, not left at zero.
        /// </summary>
        private static ItemSaveData Stored(InteractionHandler prop, int itemId) => prop.GetOwnedSaveData.GetStorageItemList.FirstOrDefault(i => i.GetItemDataId == itemId);

        /// <summary>Opens the storage, moves one of the item from the inventory into it, and closes it.</summary>
        private static void StoreOne(InteractionHandler storage, int itemId)
        {
            Use(storage);
            Assert.Equal(GameState.CheckingStorage, GameManager.Instance.GetGameState);
            ((UiItemHandler[])Wire.Get(Hud, "uiStorageInventoryHandlers")).First(h => h.itemSaveData?.GetItemDataId == itemId).SelectItem(false);
            Hud.StorageAddToChest(false);
            GameManager.Instance.StorageClose();
            Host.Step();
        }

        [Fact]
        public void Storage_ItemsGoInAndOut_AreKeptAfterSaveAndContinue_FoodSpoilsInTheChestButNotInTheFridge()
        {
            StartNewGame();
            // Each Build is relative to where the player stands at that call: the chest goes 3
            // units east and the fridge 3 units west.
            InteractionHandler chest = Build(CreationMainType.Essentials, Content.ChestProp, Player.position + new Vector3(3f, 0f, 0f));
            InteractionHandler fridge = Build(CreationMainType.Essentials, Content.FridgeProp, Player.position + new Vector3(-3f, 0f, 0f));
            // GetComponentStorage used as a bool tests that the Unity component exists; the
            // fridge's storage must also be a refrigerator.
            Assert.True(chest.GetComponentStorage && fridge.GetComponentStorage.IsRefrigerator);

            StoreOne(chest, Water);
            Use(chest);
            ((UiItemHandler[])Wire.Get(Hud, "uiStorageChestHandlers")).First(h => h.itemSaveData?.GetItemDataId == Water).SelectItem(false);
            Hud.StorageAddToInventory(true);
            // Taking the water back removes its storage entry and restores the single water in the
            // inventory.
            Assert.Null(Stored(chest, Water));
            Assert.Equal(1, Character.GetSavedItemByItemId(Water).GetQuantity);
            GameManager.Instance.StorageClose();
            Host.Step();
            StoreOne(chest, Apple);
            StoreOne(fridge, Apple);
            // The two starting apples are split: one goes to the chest and one to the fridge, and
            // the inventory entry disappears.
            Assert.Null(Character.GetSavedItemByItemId(Apple));

            SaveAndContinue();
            // After the reload the chest and fridge handlers above belong to the unloaded game, so
            // the contents are read from the loaded world save data.
            var storages = GameManager.Instance.GetSavedDataWorld.GetListOfStoragesCreated;
            ItemSaveData inChest = storages.First(s => !s.IsRefrigerator).GetStorageItemList.Single(), inFridge = storages.First(s => s.IsRefrigerator).GetStorageItemList.Single();
            Assert.Equal((Apple, Apple), (inChest.GetItemDataId, inFridge.GetItemDataId));
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<InteractionHandler>().Count(p => p.GetComponentStorage && p.IsPlayerOwned));

            int day = GameManager.Instance.GetCurrentDate.day;
            GameManager.Instance.DayCycleAdvanceTime(23.99f);
            Assert.True(Host.StepUntil(() => GameManager.Instance.GetCurrentDate.day != day, 600));
            // At 23:99 the next day starts within the step limit. The chest apple has lost
            // resistance, while the fridge apple still has the item's base resistance.
            Assert.True(inChest.GetResistanceLeft < inFridge.GetResistanceLeft);
            Assert.Equal(ItemManager.Instance.GetItemDataById(Apple).GetBaseResistance, inFridge.GetResistanceLeft);
        }

        [Fact]
        public void Shop_ItemsPutUpForSale_AreTakenBack()
        {
            StartNewGame();
            InteractionHandler shop = Build(CreationMainType.Shops, Content.ShopProp, Player.position + new Vector3(3f, 0f, 0f));
            Use(shop);
            Assert.Equal(GameState.CheckingShop, GameManager.Instance.GetGameState);
            ((UiItemHandler[])Wire.Get(Hud, "uiShopInventoryHandlers")).First(h => h.itemSaveData?.GetItemDataId == Apple).SelectItem(false);
            Hud.ShopAddToChest(true);
            Host.Step();
            // Adding with true moved both starting apples, so the inventory entry is gone and the
            // shop holds 2.
            Assert.Null(Character.GetSavedItemByItemId(Apple));
            Assert.Equal(2, shop.GetOwnedSaveData.GetShopItemList.Single(i => i.GetItemDataId == Apple).GetQuantity);

            ((UiItemHandler[])Wire.Get(Hud, "uiShopChestHandlers")).First(h => h.itemSaveData?.GetItemDataId == Apple).SelectItem(false);
            Hud.ShopAddToInventory(false);
            Assert.Equal(1, Character.GetSavedItemByItemId(Apple).GetQuantity);
            // Taking back with false moves one, leaving 1 in the inventory and a single shop entry
            // of 1.
            Assert.Equal(1, shop.GetOwnedSaveData.GetShopItemList.Single().GetQuantity);
            GameManager.Instance.ShopCloseMenu();
            Host.Step();
            Assert.True(Playing);
        }

        [Fact]
        public void Crafting_AtTheWorkbenchTakesTheIngredientsAndGivesTheItem_WithTooFewItIsRefused()
        {
            StartNewGame();
            InteractionHandler bench = Build(CreationMainType.Workstations, Content.WorkbenchProp, Player.position + new Vector3(3f, 0f, 0f));
            AtHour(6f, () => Trader.GetIsWorking);
            TalkToTrader();
            Hud.ChatOptions_SetTrade();
            Host.Step();
            // Two twigs and one fiber are bought at 6:00, and the trade is closed before the bench
            // is used.
            BuyFromTrader(Twigs, 2);
            BuyFromTrader(Fiber, 1);
            GameManager.Instance.TradeClose();
            Host.Step();

            Use(bench);
            Assert.Equal(GameState.CraftingMode, GameManager.Instance.GetGameState);
            // Looked up at each use, as the first active entry of the crafting list.
            UiCraftingHandler Recipe() => ((GameObject[])Wire.Get(Hud, "uiCraftingItems")).Select(i => i.GetComponent<UiCraftingHandler>()).First(c => c.gameObject.activeSelf);
            // pointed at, the recipe shows what it takes: two twigs, of the two in the bag
            Recipe().ShowDetails();
            var required = ((TMPro.TextMeshProUGUI[])Wire.Get(Hud, "uiCraftingReqItemsName"))[0];
            Assert.Equal(("Twigs", "2 (2)"), (required.text, ((TMPro.TextMeshProUGUI[])Wire.Get(Hud, "uiCraftingReqItemsQty"))[0].text));
            Recipe().SelectItemToCraft();
            GameManager.Instance.CraftingConfirmBuild();
            // Confirming takes the ingredients at once: the twig and fiber entries vanish before
            // the craft has finished.
            Assert.Null(Character.GetSavedItemByItemId(Twigs));
            Assert.Null(Character.GetSavedItemByItemId(Fiber));
            Assert.True(Host.StepUntil(() => bench.GetComponentCrafting.IsCraftFinished, 300));
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            // Counts inventory entries carrying the repair kit id, not their quantities.
            Assert.Equal(2, Character.GetItemsInventory.Count(i => i.GetItemDataId == RepairKit));

            Host.StepSeconds(1f);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.Equal(GameState.CraftingMode, GameManager.Instance.GetGameState);
            Recipe().SelectItemToCraft();
            // With no twigs left the bench still opens, but selecting the recipe leaves
            // craftingItemSelected null.
            Assert.Null(Wire.Get(GameManager.Instance, "craftingItemSelected"));
        }

        [Fact]
        public void Banking_DepositAndWithdrawAtTheAtm_NoMoreThanTheBalance()
        {
            StartNewGame();
            InteractionHandler atm = Build(CreationMainType.Essentials, Content.AtmProp, Player.position + new Vector3(3f, 0f, 0f));
            Use(atm);
            Assert.Equal(GameState.BankingWindow, GameManager.Instance.GetGameState);
            var amount = (UnityEngine.UI.Slider)Wire.Get(Hud, "_uiBankingSlider");
            SaveDataPlayer profile = GameManager.Instance.GetSavedDataPlayer;
            int coins = Character.GetCoins;
            Hud.Banking_CheckMode(0);
            amount.value = 30;
            Hud.Banking_ConfirmTransaction();
            // Mode 0 deposits: 30 coins move from the character to the profile's bank balance.
            Assert.Equal((coins - 30, 30), (Character.GetCoins, profile.GetBankCoinsDeposited));

            Hud.Banking_CheckMode(1);
            amount.value = 100;
            Hud.Banking_ConfirmTransaction();
            // Mode 1 withdraws. The slider asks for 100 but only 30 are banked, so the fact
            // expects the coins back at the start value and the balance at 0.
            Assert.Equal((coins, 0), (Character.GetCoins, profile.GetBankCoinsDeposited));
            // With the balance at zero the withdraw button must not be clickable.
            Assert.False(((UnityEngine.UI.Button)Wire.Get(Hud, "_uiBankingWithdrawBtn")).interactable);
            GameManager.Instance.Banking_Close();
            Host.Step();
            Assert.True(Playing);
        }

        [Fact]
        public void BuildMode_OpenedByKey_PlacesAPricedCreation_RefusesOneBeyondTheCoins_MovesAPropByTheRebaseKey()
        {
            StartNewGame();
            Transform camera = CameraController.Instance.transform;
            Vector3 offset = camera.position - Player.position;
            Walk("Horizontal", -1f, () => Player.position.x < -10f);
            Host.StepSeconds(2f);
            // After walking west past x = -10 and two seconds, the camera must keep the offset it
            // had to the player at the start.
            Assert.True(Vector3.Distance(Player.position + offset, camera.position) < 0.1f);
            int coins = Character.GetCoins;
            Vector3 spot = Player.position + new Vector3(3f, 0f, 0f);
            Vector3 pointed = CameraController.Instance.GetMyCamera.WorldToScreenPoint(spot);
            // The target spot must project inside the screen, or a mouse placement could not point
            // at it.
            Assert.InRange(pointed.x, 0f, Screen.width);
            Assert.InRange(pointed.y, 0f, Screen.height);
            InteractionHandler atm = Build(CreationMainType.Essentials, Content.AtmProp, spot);
            // Placing costs exactly the ATM's GetCoinsRequired from the creation list.
            Assert.Equal(coins - Content.Creations()[Content.AtmProp].GetCoinsRequired, Character.GetCoins);
            Assert.True(Vector3.Distance(spot, atm.transform.position) < 0.1f);
            // the creation effect plays where the prop was placed
            Assert.Contains(VfxSystem.Instance.gameObject.GetComponentsInChildren<Transform>(), t => t != VfxSystem.Instance.transform && Vector3.Distance(spot, t.position) < 0.1f);
            PropSaveData saved = GameManager.Instance.GetSavedDataWorld.GetListOfPropsCreated.Single(p => p.GetPrefabId == Content.AtmProp);
            // The handler owns the very save record in the world list, so moving the prop must
            // update that record's position.
            Assert.Same(saved, atm.GetOwnedSaveData);

            SelectCreation(CreationMainType.Essentials, Content.AtmProp);
            // Reopening the menu checks the CreationMode state and the "Essentials" title, then
            // leaves without placing anything.
            Assert.Equal(GameState.CreationMode, GameManager.Instance.GetGameState);
            Assert.Equal("Essentials", ((TMPro.TMP_Text)Wire.Get(Hud, "uiCreationMenuText")).text);
            GameManager.Instance.CreationModeToggle(false);
            Host.Step();

            coins = Character.GetCoins;
            Face(atm);
            // The rebase key on the faced ATM enters CreationBuild. Placing it 3 units south moves
            // it, and the coins stay the same, so a move costs nothing.
            Press(CoreManager.Instance.GetInputData.GetActionRebase);
            Assert.Equal(GameState.CreationBuild, GameManager.Instance.GetGameState);
            Place(spot + new Vector3(0f, 0f, -3f));
            Assert.True(Vector3.Distance(spot + new Vector3(0f, 0f, -3f), atm.transform.position) < 0.1f);
            Assert.True(Vector3.Distance(atm.transform.position, saved.GetPosition()) < 0.1f);
            Assert.Equal(coins, Character.GetCoins);
            Assert.True(Playing);
        }

        [Fact]
        public void Museum_TheItemInHandsGoesOnThePedestalAndIsKept_WithEmptyHandsItIsRefused()
        {
            StartNewGame();
            InteractionHandler pedestal = Build(CreationMainType.Decoration, Content.PedestalProp, Player.position + new Vector3(3f, 0f, 0f));
            var prompt = (GameObject)Wire.Get(Hud, "_uiPedestalWindow");
            Face(pedestal);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.False(prompt.activeSelf);
            // With empty hands the interaction opens no pedestal window and records nothing.
            Assert.Empty(GameManager.Instance.GetSavedDataWorld.GetListOfPedestals);

            Hud.PlayerMenusToggle(2);
            Host.Step();
            ((UiItemHandler[])Wire.Get(Hud, "uiItemHandlers")).First(h => h.itemSaveData?.GetItemDataId == Apple).SelectItem(false);
            // With the inventory open (menu 2) and the apple selected, quick slot 1 is pressed.
            // After the menu closes, slot 1 is pressed again and a second passes, so that the
            // apple is in hand.
            Press(CoreManager.Instance.GetInputData.GetActionQuickSlot(1));
            Hud.PlayerMenusToggle(2);
            Host.Step();
            Press(CoreManager.Instance.GetInputData.GetActionQuickSlot(1));
            Host.StepSeconds(1f);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.True(prompt.activeSelf);
            Hud.PedestalConfirmFinish();
            // Confirming takes one of the two apples, and the world records the apple's id on a
            // single pedestal.
            Assert.Equal(1, Character.GetSavedItemByItemId(Apple).GetQuantity);
            Assert.Equal(Apple, GameManager.Instance.GetSavedDataWorld.GetListOfPedestals.Single().GetItemIdSaved);
            Assert.True(Playing);
        }
    }
}
