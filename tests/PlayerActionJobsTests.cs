// The player's own actions from the start: finding what is near, the inventory window, items in the world, quick slots.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a fresh game and drives it as the player would, by stepping the host,
    /// pressing bound keys and calling the HUD's own handlers, then reads the results from the
    /// character's saved items and buffers.
    /// </summary>
    public class PlayerActionJobsTests : EngineTest
    {
        /// <summary>
        /// Item data ids, matched against GetItemDataId in the inventory and on items lying in the
        /// world; QuestJobsTests uses 3 and 4 the same way.
        /// </summary>
        private const int Apple = 3, Water = 4, Axe = 5, RepairKit = 6;

        /// <summary>
        /// The key bound to a quick slot. Pressed in the inventory window it assigns the selected
        /// item to that slot; pressed in play it puts the slot's item in the hands.
        /// </summary>
        private static string QuickSlotKey(int slot) => CoreManager.Instance.GetInputData.GetActionQuickSlot(slot);

        /// <summary>Clicks an item's slot in the open inventory window.</summary>
        private static void ClickSlot(int itemId) => ClickSlot(item => item.GetItemDataId == itemId);

        /// <summary>
        /// Empty slots have a null itemSaveData and are skipped before the predicate runs. First
        /// throws when no slot matches, so a missing item fails the test right here rather than at
        /// a later assertion.
        /// </summary>
        private static void ClickSlot(Func<ItemSaveData, bool> item)
        {
            var slots = (UiItemHandler[])Wire.Get(Hud, "uiItemHandlers");
            slots.First(s => s.itemSaveData != null && item(s.itemSaveData)).SelectItem(false);
        }

        /// <summary>The text of the message above the player, and the localized text it should be.</summary>
        private static (string shown, string expected) PlayerMessage(string textId) =>
            (((TMP_Text)Wire.Get(Player.GetComponent<PlayerController>(), "_ui3dMessageText")).text, CoreManager.Instance.GetLanguageInfo.Language_GetText(textId));

        /// <summary>
        /// PlayerMenusToggle(2) is the same call that closes the window elsewhere in these tests,
        /// so this is only right when called from play. The assertion fails if the toggle closed
        /// the window instead of opening it.
        /// </summary>
        private static void OpenInventory()
        {
            Hud.PlayerMenusToggle(2);
            Host.Step();
            Assert.Equal(GameState.InventoryMode, GameManager.Instance.GetGameState);
        }

        /// <summary>The item lying in the world nearest the player.</summary>
        private static PropComponentItem NearestGroundItem() =>
            UnityEngine.Object.FindObjectsOfType<PropComponentItem>().OrderBy(i => Vector3.Distance(i.transform.position, Player.position)).First();

        /// <summary>Walks into an item: it is attracted once in reach, and the host sends the trigger when they meet.</summary>
        private static void WalkInto(PropComponentItem item)
        {
            // Only the sign of the x offset is used, so the walk runs along x toward the item.
            Vector3 to = item.transform.position - Player.position;
            // The walk stops once the item is within 0.5 units or destroyed; Unity's bool check on
            // a destroyed object is false, so !item covers an item that was picked up on the way.
            Walk("Horizontal", Mathf.Sign(to.x), () => !item || Vector3.Distance(item.transform.position, Player.position) < 0.5f);
            Player.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
            Host.Step();
        }

        [Fact]
        public void Trader_FacingHimShowsThePrompt_WalkingAwayHidesIt()
        {
            // The trader's position is read once, before any walking.
            StartNewGame();
            var prompt = (GameObject)Wire.Get(Hud, "uiInteractWindow");
            Vector3 trader = NpcManager.Instance.GetNpcController(CharacterIds.Trader).transform.position;
            // Standing level with the trader on x is not enough, and the prompt stays hidden.
            Walk("Horizontal", 1f, () => Player.position.x >= trader.x);
            Assert.False(prompt.activeSelf);

            // Walking down until the prompt appears, which happens between 1 and 2.5 units from
            // the trader.
            Walk("Vertical", -1f, () => prompt.activeSelf);
            Assert.InRange(Vector3.Distance(Player.position, trader), 1f, 2.5f);

            // Walking back up hides the prompt again, by which point the player is more than 2
            // units away.
            Walk("Vertical", 1f, () => !prompt.activeSelf);
            Assert.True(Vector3.Distance(Player.position, trader) > 2f);
        }

        [Fact]
        public void Inventory_OpensWithItsTabs_EatingLowersHungerUntilNotHungry_DrinkingLowersThirst()
        {
            StartNewGame();
            OpenInventory();
            Assert.True(((GameObject)Wire.Get(Hud, "uiInventoryWindow")).activeInHierarchy);
            var tabs = (Button[])Wire.Get(Hud, "uiInventorySubMenuBtns");
            // Tabs are indexed by the ItemType value plus one. A new game's items enable the Food,
            // Drink, Tool and Material tabs but not the Weapon tab.
            foreach (ItemType type in new[] { ItemType.Food, ItemType.Drink, ItemType.Tool, ItemType.Material }) Assert.True(tabs[(int)type + 1].interactable);
            Assert.False(tabs[(int)ItemType.Weapon + 1].interactable);

            float hunger = Character.GetBuffersList[(int)PlayerBuffs.Hungry];
            ClickSlot(Apple);
            Hud.UseItem();
            // One apple lowers hunger by 40, clamped at 0. Hunger 70 expects 30 and hunger 25
            // expects 0, compared to one decimal place. A new game holds two apples, so one is
            // left.
            Assert.Equal(Math.Max(0f, hunger - 40f), Character.GetBuffersList[(int)PlayerBuffs.Hungry], 1);
            Assert.Equal(1, Character.GetSavedItemByItemId(Apple).GetQuantity);

            // Once hunger has dropped, a second apple is refused: the quantity stays at 1 and the
            // not-hungry message shows above the player.
            ClickSlot(Apple);
            Hud.UseItem();
            Assert.Equal(1, Character.GetSavedItemByItemId(Apple).GetQuantity);
            Assert.Equal("You are not hungry.", PlayerMessage("charMsg_notHungry").shown);

            float thirst = Character.GetBuffersList[(int)PlayerBuffs.Thirsty];
            ClickSlot(Water);
            Hud.UseItem();
            Assert.True(Character.GetBuffersList[(int)PlayerBuffs.Thirsty] < thirst);
            // The only water is used up, so the inventory keeps no entry for it and the lookup
            // returns null.
            Assert.Null(Character.GetSavedItemByItemId(Water));
        }

        [Fact]
        public void DroppedItem_LiesInTheWorld_WalkingIntoItPicksItUpOnce_AFullInventoryRefusesIt()
        {
            StartNewGame();
            OpenInventory();
            ClickSlot(Apple);
            // Dropping takes one apple out of the stack of two.
            Hud.DropItem();
            Assert.Equal(1, Character.GetSavedItemByItemId(Apple).GetQuantity);
            // The same toggle closes the window, so the dropped item is simulated in play.
            Hud.PlayerMenusToggle(2);
            Host.Step();
            // The dropped apple lands at the player's feet, which makes it the nearest ground
            // item.
            PropComponentItem dropped = NearestGroundItem();
            Assert.Equal(Apple, dropped.GetItemData.GetItemDataId);

            // Once the drop lock is over the item flies to the player, who picks it up as they meet.
            Assert.True(Host.StepUntil(() => Vector3.Distance(dropped.transform.position, Player.position) < 0.1f, 600));
            // The trigger is delivered by hand, as it is in WalkInto.
            Player.SendMessage("OnTriggerEnter", dropped.GetComponent<Collider>());
            Host.Step();
            Assert.Equal(2, Character.GetSavedItemByItemId(Apple).GetQuantity);
            // The picked-up object is destroyed, and Unity's bool conversion reports a destroyed
            // object as false.
            Assert.False(dropped);

            ItemData axe = ItemManager.Instance.GetItemDataById(Axe);
            while (GameManager.Instance.InventoryCheckIfThereIsSpace(axe)) GameManager.Instance.InventoryAddItem(axe, 1, axe.GetBaseResistance);
            int axes = Character.GetItemsInventory.Count(i => i.GetItemDataId == Axe);
            // With the apple gone, the nearest ground item is the axe lying near the start.
            PropComponentItem oldAxe = NearestGroundItem();
            WalkInto(oldAxe);
            // The refused item stays in the world and the axe count does not change.
            Assert.True(oldAxe);
            Assert.Equal(axes, Character.GetItemsInventory.Count(i => i.GetItemDataId == Axe));
            var (shown, expected) = PlayerMessage("charMsg_inventoryFull");
            // Without this check, two empty strings would compare equal and the message assertion
            // could pass with nothing shown.
            Assert.False(string.IsNullOrEmpty(expected));
            Assert.Equal(expected, shown);
        }

        [Fact]
        public void WornAxe_FoundOnTheBeach_IsRepairedWithTheKit()
        {
            StartNewGame();
            // Picking up the nearest ground item adds a second axe. The filter below skips the
            // starting axe, which is at full resistance, and keeps the one with 40 left.
            WalkInto(NearestGroundItem());
            ItemSaveData worn = Character.GetItemsInventory.First(i => i.GetItemDataId == Axe && i.GetResistanceLeft < 100f);
            Assert.Equal(40f, worn.GetResistanceLeft);

            OpenInventory();
            // The worn axe is selected by reference, so its own slot is chosen and not the one
            // holding the full axe.
            ClickSlot(item => item == worn);
            Hud.RepairItem();
            Assert.Equal(100f, worn.GetResistanceLeft);
        }

        [Fact]
        public void DeletingTheKitWithThePrompt_LeavesNothingToRepairWith()
        {
            StartNewGame();
            WalkInto(NearestGroundItem());
            ItemSaveData worn = Character.GetItemsInventory.First(i => i.GetItemDataId == Axe && i.GetResistanceLeft < 100f);
            OpenInventory();
            ClickSlot(RepairKit);
            // Deletion needs the prompt open first. DeleteItemForever then removes the whole kit
            // entry.
            Hud.DeleteItemPrompt();
            Assert.True(((GameObject)Wire.Get(Hud, "uiPromptToDeleteItem")).activeSelf);
            Hud.DeleteItemForever();
            Assert.Null(Character.GetSavedItemByItemId(RepairKit));

            ClickSlot(item => item == worn);
            Hud.RepairItem();
            // With no kit left, the repair does nothing and the axe stays at 40.
            Assert.Equal(40f, worn.GetResistanceLeft);
        }

        [Fact]
        public void QuickSlots_AssignedByKeyInTheWindow_PutTheItemInTheHandsByKeyAndWheel()
        {
            StartNewGame();
            var controller = Player.GetComponent<PlayerController>();
            OpenInventory();
            ClickSlot(Axe);
            // While the axe is selected in the window, its quick slot key assigns it to slot 1.
            // The apple goes to slot 9 the same way.
            Press(QuickSlotKey(1));
            ClickSlot(Apple);
            Press(QuickSlotKey(9));
            Assert.Equal(1, Character.GetSavedItemByItemId(Axe).GetQuickSlot);
            Assert.Equal(9, Character.GetSavedItemByItemId(Apple).GetQuickSlot);
            Hud.PlayerMenusToggle(2);
            Host.Step();
            Assert.True(Playing);

            // In play, the same key of slot 1 puts the axe in the hands.
            Press(QuickSlotKey(1));
            Assert.Equal(Axe, controller.GetItemOnHandsInUse.GetItemDataId);
            // The wheel is held at -1 for one frame, then set back to 0 so later frames read no
            // scroll. That single scroll moves the hands from the axe in slot 1 to the apple in
            // slot 9.
            Host.SetAxis(CoreManager.Instance.GetInputData.GetActionScrollWheel, -1f);
            Host.Step();
            Host.SetAxis(CoreManager.Instance.GetInputData.GetActionScrollWheel, 0f);
            Host.Step();
            Assert.Equal(Apple, controller.GetItemOnHandsInUse.GetItemDataId);
        }

        [Fact]
        public void DraggingAnItemOntoAnotherSlot_SwapsTheirPlaces_OntoAQuickSlotAssignsIt()
        {
            StartNewGame();
            OpenInventory();
            var slots = (UiItemHandler[])Wire.Get(Hud, "uiItemHandlers");
            UiItemHandler from = slots.First(s => s.itemSaveData?.GetItemDataId == Apple), to = slots.First(s => s.itemSaveData?.GetItemDataId == Axe);
            // List positions are taken before the drag. After the drop the two items must have
            // traded these places in the inventory list.
            int appleAt = Character.GetItemsInventory.FindIndex(i => i.GetItemDataId == Apple), axeAt = Character.GetItemsInventory.FindIndex(i => i.GetItemDataId == Axe);
            var pointer = new PointerEventData(EventSystem.current);
            // The handlers run in the order Unity's EventSystem uses: begin and drag on the
            // source, drop on the target, end on the source. One pointer object is shared by all
            // of them.
            from.GetComponent<BZDragHandler>().OnBeginDrag(pointer);
            from.GetComponent<BZDragHandler>().OnDrag(pointer);
            to.GetComponent<BZDragHandler>().OnDrop(pointer);
            from.GetComponent<BZDragHandler>().OnEndDrag(pointer);
            Assert.Equal(Apple, Character.GetItemsInventory[axeAt].GetItemDataId);
            Assert.Equal(Axe, Character.GetItemsInventory[appleAt].GetItemDataId);

            // After the swap the apple sits in another slot, so its handler is looked up again.
            from = slots.First(s => s.itemSaveData?.GetItemDataId == Apple);
            from.GetComponent<BZDragHandler>().OnBeginDrag(pointer);
            // Dropping onto the quick slot bar entry with index 3 assigns the dragged apple to
            // quick slot 3.
            UnityEngine.Object.FindObjectsOfType<BZQuickSlotDrop>().First(d => d.GetSlotIndex == 3).OnDrop(pointer);
            from.GetComponent<BZDragHandler>().OnEndDrag(pointer);
            Assert.Equal(3, Character.GetSavedItemByItemId(Apple).GetQuickSlot);
        }
    }
}
