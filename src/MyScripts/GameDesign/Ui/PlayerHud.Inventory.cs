/*
 * Runs the inventory, quick-slot, skill and quest parts of the player HUD. InventorySelectSubMenu
 * is the main refresh path. It hides every slot through InventoryItemsReset and redraws the bag
 * level. It then walks the player's saved items to fill list slots, equipped images and quick
 * slots, and reopens the details for the item whose unique id is stored in
 * lastUniqueItemIdSelected. Use, drop, repair, quick-slot assign and the delete prompt act on
 * lastSavedItemSelected and record its id before handing the work to GameManager, while equip and
 * unequip reset that id to -1. After popups close, gamepad focus returns through lastFocus.
 */
using System.Collections;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.Tutorial;
using MyScripts.GameDesign.World;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public partial class PlayerHud : JokerBehaviour
    {
        #region ========= ITEMS stuff
        
        /// <summary>
        /// Reset the slot positions from InventoryUi (window to determine what items you have) and also the details too! Used when game is opening windows or clearing the item list
        /// </summary>
        private void InventoryItemsReset()
        {
            // Everything is hidden first so that a refresh shows only what it draws again
            // afterwards; a slot that is not redrawn stays hidden.
            uiItemDetailsWindow.SetActive(false);
            for (int i = 0; i < uiInventoryItems.Length; i++)
            {
                uiInventoryItems[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < uiItemQuickSlots.Length; i++)
            {
                // Only the Image component is disabled, not the object, so the quick slot keeps
                // its frame but shows no icon until UpdateQuickItemSlot enables it again.
                uiItemQuickSlots[i].enabled = false;
            }
            for (int i = 0; i < uiQuickSlotsBg.Length; i++)
            {
                uiQuickSlotsBg[i].SetActive(false);
            }
            for (int i = 0; i < uiQuickSlotsTxt.Length; i++)
            {
                uiQuickSlotsTxt[i].text = "";
            }
            for (int i = 0; i < uiQuickSlotsResBar.Length; i++)
            {
                uiQuickSlotsResBar[i].SetActive(false);
            }
            for (int i = 0; i < uiInventoryEquippedImg.Length; i++)
            {
                uiInventoryEquippedImg[i].gameObject.SetActive(false);
            }
            // The drop quantity text and slider start hidden; Inventory_SetDropSlider is what
            // shows them again.
            _uiInventoryQtyDropSel.gameObject.SetActive(false);
            _uiInventoryDropSlider.gameObject.SetActive(false);
        }

        /// <summary>
        /// Update item UI (window for inventory) to show the item icon, etc.
        /// </summary>
        /// <param name="arrayOrder">Array number from uiInventoryItems</param>
        /// <param name="itemSaved">The item Saved on PC file</param>
        /// <param name="itemRef">Item reference, including Icons images and type</param>
        private void InventoryUpdateItemUi(int arrayOrder, ItemSaveData itemSaved, ItemData itemRef)
        {
            // The slot index is the item's position in the inventory list, so an equipped item
            // keeps its index but its list slot is hidden and it appears in the equipped image row
            // instead.
            uiInventoryItems[arrayOrder].gameObject.SetActive(!itemSaved.IsEquippedInBody);
            uiItemHandlers[arrayOrder].SetupItemData(itemSaved, itemRef, itemSaved.GetQuantity);
            if (itemSaved.IsEquippedInBody)
            {
                // The details window has one equip/unequip button pair shared by all slots, so
                // these lines set that pair from the item being drawn.
                uiItemDetailsData.EquipButton.SetActive(false);
                uiItemDetailsData.UnequipButton.SetActive(true);
                
                int equippedImageOrder = 0;
                // Maps a wearable type to its equipped image index: Hat 0, Clothes 1, Boots 2, Bag
                // 3, Accessory 4, the reverse of SelectEquippedItem. Any other type logs an error
                // and leaves the index at 0.
                switch (itemRef.GetItemType)
                {
                    case ItemType.Hat:
                        equippedImageOrder = 0;
                        break;
                    case ItemType.Clothes:
                        equippedImageOrder = 1;
                        break;
                    case ItemType.Boots:
                        equippedImageOrder = 2;
                        break;
                    case ItemType.Bag:
                        equippedImageOrder = 3;
                        break;
                    case ItemType.Accessory:
                        equippedImageOrder = 4;
                        break;
                    default:
                        Debug.LogError("ERROR: item type, from " + itemRef.GetLocalizationNameId + " wrong for equipped UI!");
                        break;
                }
                
                uiInventoryEquippedImg[equippedImageOrder].gameObject.SetActive(true);
                // IsAnimalWater items show their second picture while resistance remains. For
                // example, resistance 3 shows GetPicture2, while 0 falls back to GetPicture.
                // UpdateQuickItemSlot applies the same rule.
                if (itemRef.IsAnimalWater && itemSaved.GetResistanceLeft > 0)
                {
                    uiInventoryEquippedImg[equippedImageOrder].sprite = itemRef.GetPicture2;
                }
                else
                {
                    uiInventoryEquippedImg[equippedImageOrder].sprite = itemRef.GetPicture;
                }
            }
            else
            {
                uiItemDetailsData.EquipButton.SetActive(itemRef.IsEquippableOnBody);
                uiItemDetailsData.UnequipButton.SetActive(false);
            }
            
            // If this is the item remembered from the last action, its details are drawn again in
            // full rather than only highlighted, so the details window follows the item across a
            // list rebuild.
            if (lastUniqueItemIdSelected == itemSaved.GetUniqueSystemId)
            {
                SelectInventoryItem(itemSaved.GetUniqueSystemId, false);
            }
        }

        /// <summary>
        /// Fill item details to show use button, eat, etc
        /// </summary>
        /// <param name="uniqueItemId">SavedItem to show details based on "UniqueSystemId"</param>
        /// <param name="highlightOnly"></param>
        public void SelectInventoryItem(int uniqueItemId, bool highlightOnly)
        {
            // The lookup uses the unique id, not the slot index, so the details belong to the same
            // saved item wherever it sits in the list.
            ItemSaveData savedItem = GameManager.Instance.GetPlayerCharacterData.GetSavedItemByUniqueId(uniqueItemId);
            ReadItemDataAndReturn(uiItemDetailsData, savedItem, 0, highlightOnly);
        }
        
        /// <summary>
        /// Open small item window only to unequip. Called via button/window shortcut
        /// </summary>
        /// <param name="itemArrayId">id of equipped array, from 0 to 4</param>
        /// <param name="isHighlightOnly"></param>
        public void SelectEquippedItem(int itemArrayId, bool isHighlightOnly)
        {
            // Reverse of the mapping in InventoryUpdateItemUi: 0 Hat, 1 Clothes, 2 Boots, 3 Bag, 4
            // Accessory. An out-of-range id logs an error and looks up Hat.
            ItemType itemTypeWearing = ItemType.Hat;
            switch (itemArrayId)
            {
                case 0:
                    itemTypeWearing = ItemType.Hat;
                    break;
                case 1:
                    itemTypeWearing = ItemType.Clothes;
                    break;
                case 2:
                    itemTypeWearing = ItemType.Boots;
                    break;
                case 3:
                    itemTypeWearing = ItemType.Bag;
                    break;
                case 4:
                    itemTypeWearing = ItemType.Accessory;
                    break;
                default:
                    Debug.LogError("ERROR: wrong equipped ID from UI!");
                    break;
            }

            ItemSaveData equippedItem = GameManager.Instance.GetPlayerCharacterData.GetWearingItemByType(itemTypeWearing);
            // If the equipment slot is empty, nothing is selected and no popup opens.
            if (equippedItem == null)
            {
                return;
            }
            SelectInventoryItem(equippedItem.GetUniqueSystemId, isHighlightOnly);
            // A highlight-only call just refreshes the details; a full select also opens the
            // management popup.
            if (!isHighlightOnly)
            {
                ManagementInventoryItemPopup();
            }
        }
        
        /// <summary>
        /// Called via button to use, send to GameManager for consume the item
        /// </summary>
        public void UseItem()
        {
            // The null guard hides the details window so no item buttons stay on screen without an
            // item behind them.
            if (lastSavedItemSelected == null)
            {
                uiItemDetailsWindow.SetActive(false);
                Debug.Log("ERROR: item NOT found to USE!");
                return;
            }
            
            // Storing the id lets InventoryUpdateItemUi reselect this item when the list is
            // rebuilt, as long as the item is still in the inventory.
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            // False from GameManager means the item was not consumed; the only difference is the
            // sound, and the buttons still close.
            if (!GameManager.Instance.InventoryConsumeItem(lastSavedItemSelected))
            {
                audioItemCantUse.Play();
            }
            CloseButtonsFromItemDetails(false);
        }
        
        /// <summary>
        /// Called via button to drop. Send int to GameManager for delete item
        /// </summary>
        public void DropItem()
        {
            if (lastSavedItemSelected == null)
            {
                uiItemDetailsWindow.SetActive(false);
                Debug.Log("ERROR: item NOT found to DROP!");
                return;
            }
            
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            
            // KeyInputRun is passed on to both GameManager and CloseButtonsFromItemDetails; when
            // it is set, the details window is also hidden here first.
            if (KeyInputRun)
            {
                uiItemDetailsWindow.SetActive(false);
            }
            
            // The drop quantity is the slider value cast to int; Inventory_SetDropSlider starts
            // the slider at 1.
            GameManager.Instance.InventoryDropItem(lastSavedItemSelected, KeyInputRun, (int)_uiInventoryDropSlider.value);
            CloseButtonsFromItemDetails(KeyInputRun);
        }
        
        /// <summary>
        /// Called via button to drop all the item. Send int to GameManager for delete item
        /// </summary>
        public void DropItemALL()
        {
            if (lastSavedItemSelected == null)
            {
                uiItemDetailsWindow.SetActive(false);
                Debug.Log("ERROR: item NOT found to DROP!");
                return;
            }
            
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            
            if (KeyInputRun)
            {
                uiItemDetailsWindow.SetActive(false);
            }
            
            // Same flow as DropItem, but it passes the item's full quantity instead of the slider
            // value, so the whole stack is dropped.
            GameManager.Instance.InventoryDropItem(lastSavedItemSelected, KeyInputRun, lastSavedItemSelected.GetQuantity);
            CloseButtonsFromItemDetails(KeyInputRun);
        }

        /// <summary>
        /// Called via button to Unequip an item
        /// </summary>
        public void UnequipItem()
        {
            if (lastSavedItemSelected == null)
            {
                uiItemDetailsWindow.SetActive(false);
                Debug.Log("ERROR: item NOT found to Unequip!");
                return;
            }
            // Setting -1 instead of the item's id means the next rebuild does not reopen this
            // item's details through the id check in InventoryUpdateItemUi.
            lastUniqueItemIdSelected = -1;
            uiItemDetailsWindow.SetActive(false);
            audioItemSelect.Play();
            
            GameManager.Instance.InventoryWearItemToggle(lastSavedItemSelected, false);
            // Called after the toggle, so it runs once GameManager has changed the worn equipment.
            UpdatePlayerAtkDefStats();
            CloseButtonsFromItemDetails(true);
        }
        
        /// <summary>
        /// Called via button to Equip, it will send GameManager the equip function
        /// </summary>
        public void EquipItem()
        {
            if (lastSavedItemSelected == null)
            {
                uiItemDetailsWindow.SetActive(false);
                Debug.Log("ERROR: item NOT found to equip!");
                return;
            }
            lastUniqueItemIdSelected = -1;
            uiItemDetailsWindow.SetActive(false);
            audioItemSelect.Play();
            
            GameManager.Instance.InventoryWearItemToggle(lastSavedItemSelected, true);
            UpdatePlayerAtkDefStats();
            
            CloseButtonsFromItemDetails(true);
        }

        /// <summary>
        /// Enables Management Item Pop-up, to select where to put the item used
        /// </summary>
        public void ManagementInventoryItemPopup()
        {
            // Does nothing while any tutorial is open.
            if (GameManager.Instance.IsAnyTutorialOpen)
            {
                return;
            }
            
            // Remembers the focused button before the popup opens so SelectFirstInventoryItem can
            // return focus to it on close; it is null when nothing is selected.
            lastFocus = EventSystem.current.currentSelectedGameObject?.GetComponent<Button>();
            
            uiPopupManagementItem.gameObject.SetActive(true);
            uiItemDetailsWindow.SetActive(true);

            // The popup also opens tutorial 8, but only when the first quick slot button is
            // interactable.
            if (uiQuickSlotButtons[0].interactable)
            {
                TutorialSystem.Instance.OpenTutorial(8, true);
            }
        }

        private void CloseInventoryPopup()
        {
            // Acts only while the popup is visible, so repeated cancel calls do not move focus
            // again.
            if (uiPopupManagementItem.gameObject.activeSelf)
            {
                uiItemDetailsWindow.SetActive(false);
                uiPopupManagementItem.gameObject.SetActive(false);
                SelectFirstInventoryItem();
            }
        }

        /// <summary>
        /// Waits for WaitForTutorials to finish, then moves focus only if the game is still in
        /// inventory mode.
        /// </summary>
        private IEnumerator WaitAndSelectFirstInventoryItem()
        {
            yield return StartCoroutine(WaitForTutorials());
            if (GameManager.Instance.GetGameState == GameState.InventoryMode)
            {
                SelectFirstInventoryItem();
            }
        }

        private void SelectFirstInventoryItem()
        {
            // The previously focused button is visually unselected for every input type;
            // everything after the gamepad check runs only with a gamepad.
            if (lastFocus != null && lastFocus.gameObject.activeSelf)
            {
                lastFocus.GetComponent<UiButtonAnimator>()?.UiUnselect();
            }
            
            if (!GamepadPlatformSetter.UsingGamepad)
                return;
            
            // Clear all focus
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
            
            // With no remembered focus, the first active and interactable inventory slot is
            // picked. If there is none, focus goes to the Button that is a parent of the first
            // equipped image.
            if (lastFocus == null)
            {
                for (int i = 0; i < uiInventoryItems.Length; i++)
                {
                    if (uiInventoryItems[i].interactable && uiInventoryItems[i].gameObject.activeSelf)
                    {
                        lastFocus = uiInventoryItems[i];
                        lastFocus.Select();
                        return;
                    }
                }

                uiInventoryEquippedImg[0].GetComponentInParent<Button>()?.Select();
                return;
            }

            // If the remembered slot is now hidden or disabled, the slot just before it is tried
            // first; for example, losing slot 5 tries slot 4. Failing that, the first usable slot
            // is used, then the equipped-image button. If lastFocus is not an inventory slot,
            // order stays -1 and the search starts from the first slot.
            if (!lastFocus.interactable || !lastFocus.gameObject.activeSelf)
            {
                int order = -1;
                for (int i = 0; i < uiInventoryItems.Length; i++)
                {
                    if (uiInventoryItems[i] == lastFocus)
                    {
                        order = i - 1;
                        break;
                    }
                }

                if (order >= 0 && uiInventoryItems[order].interactable && uiInventoryItems[order].gameObject.activeSelf)
                {
                    lastFocus = uiInventoryItems[order];
                }
                else
                {
                    order = -1;
                    for (int i = 0; i < uiInventoryItems.Length; i++)
                    {
                        if (uiInventoryItems[i].interactable && uiInventoryItems[i].gameObject.activeSelf)
                        {
                            order = i;
                            break;
                        }
                    }

                    if (order >= 0)
                    {
                        lastFocus = uiInventoryItems[order];
                    }
                    else
                    {
                        lastFocus = uiInventoryEquippedImg[0].GetComponentInParent<Button>();
                    }
                }
            }

            lastFocus.Select();
        }
        
        /// <summary>
        /// Open a pop-up to prompt if player really want to delete the item
        /// </summary>
        public void DeleteItemPrompt()
        {
            if (lastSavedItemSelected == null)
            {
                uiItemDetailsWindow.SetActive(false);
                Debug.Log("ERROR: item NOT found to prompt to delete!");
                return;
            }
            
            // Drop-locked items only play the cannot-use sound and never reach the delete prompt.
            if (ItemManager.Instance.GetItemDataById(lastSavedItemSelected.GetItemDataId).IsDropLocked)
            {
                audioItemCantUse.Play();
                return;
            }
            
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            uiPromptToDeleteItem.SetActive(true);
        }
        
        /// <summary>
        /// Delete the item and hide prompt window
        /// </summary>
        public void DeleteItemForever()
        {
            // Deletes the full quantity of the item chosen in DeleteItemPrompt, then closes the
            // prompt and shows the inventory window again.
            GameManager.Instance.InventoryDeleteItem(lastSavedItemSelected, lastSavedItemSelected.GetQuantity);
            uiPromptToDeleteItem.SetActive(false);
            uiInventoryWindow.SetActive(true);
            CloseButtonsFromItemDetails(true);
        }

        /// <summary>
        /// Cancel the delete, and close "pop up" prompt
        /// </summary>
        public void CancelDeleteItemPrompt()
        {
            uiPromptToDeleteItem.SetActive(false);
            uiInventoryWindow.SetActive(true);
            uiPopupManagementItem.gameObject.SetActive(false);
            // The popup is hidden before ManagementInventoryItemPopup runs, so it reopens and
            // lastFocus is captured again from the current selection.
            ManagementInventoryItemPopup();
        }

        /// <summary>
        /// Cancel the Management, and close "pop up" Management
        /// </summary>
        public void CancelManagementItemPopup()
        {
            CloseInventoryPopup();
        }
        
        /// <summary>
        /// Set the bag level UI
        /// </summary>
        /// <param name="current">Current number of items inside the bag</param>
        /// <param name="max">Max number of slots, not from empty items.</param>
        private void InventorySetBagLevel(int current, int max)
        {
            // Both numbers are padded to two digits, so 7 becomes "07"; values of 100 or more
            // print in full.
            uiInventoryBagLevelCurrent.text = current.ToString("00");
            uiInventoryBagLevelMax.text = max.ToString("00");

            // Masks with an index below max receive true and the rest false. For example, max 12
            // with 20 masks gives true to masks 0 to 11.
            for (int i = 0; i < uiInventorySlotMasks.Length; i++)
            {
                uiInventorySlotMasks[i].ToggleSlot(i < max);
            }
        }

        /// <summary>
        /// When you use a quick slot action/key you can assign an item in a quick slot, so you have a shortcut to use Potion, etc
        /// </summary>
        /// <param name="quickId">Order of the quick item list. 0 = 1, etc</param>
        public void QuickSlotAssign(int quickId)
        {
            if (lastSavedItemSelected == null)
            {
                uiItemDetailsWindow.SetActive(false);
                return;
            }
            
            // Items that can be worn on the body cannot take a quick slot; only the sound plays.
            if (ItemManager.Instance.GetItemDataById(lastSavedItemSelected.GetItemDataId).IsEquippableOnBody)
            {
                audioItemCantUse.Play();
                return;
            }
            
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            GameManager.Instance.QuickSlotAssignItem(lastSavedItemSelected, quickId);
            // After the assignment, the popup closes and focus returns through
            // CancelManagementItemPopup.
            CancelManagementItemPopup();
        }

        /// <summary>
        /// quickSlotId indexes every quick-slot array in parallel, so the images, backgrounds,
        /// texts, bars, fills and borders all need an entry for each id used.
        /// </summary>
        private void UpdateQuickItemSlot(int quickSlotId, ItemData itemToUpdate, int qty, float resistance)
        {
            uiItemQuickSlots[quickSlotId].enabled = true;
            if (itemToUpdate.IsAnimalWater && resistance > 0)
            {
                uiItemQuickSlots[quickSlotId].sprite = itemToUpdate.GetPicture2;
            }
            else
            {
                uiItemQuickSlots[quickSlotId].sprite = itemToUpdate.GetPicture;
            }
            
            // The count badge and text appear only for stacks above one; a single item shows only
            // its icon.
            uiQuickSlotsBg[quickSlotId].SetActive(qty > 1);
            uiQuickSlotsTxt[quickSlotId].text = qty > 1 ? qty.ToString() : "";

            // Watering items, tools and weapons show a resistance bar filled as a share of base
            // resistance. For example, 30 left of 120 fills a quarter.
            if (itemToUpdate.CanWaterPlants || itemToUpdate.GetItemType == ItemType.Tool ||
                itemToUpdate.GetItemType == ItemType.Weapon)
            {
                uiQuickSlotsResBar[quickSlotId].SetActive(true);
                uiQuickSlotsResistance[quickSlotId].fillAmount = resistance / itemToUpdate.GetBaseResistance;
            }
            else
            {
                uiQuickSlotsResBar[quickSlotId].SetActive(false);
            }

            // The border gets the has-item color unless this is GameManager's last used quick
            // slot, which gets the selected color instead.
            if (GameManager.Instance.GetLastQuickSlotUsed != quickSlotId)
            {
                uiQuickSlotsBorder[quickSlotId].color = uiQuickBarWithItemColor;
            }
            else
            {
                UpdateQuickSlotSelected(quickSlotId);
            }
        }

        /// <summary>
        /// GameManager may select the last used quick slot to indicate to player in game
        /// </summary>
        /// <param name="quickSlotId"></param>
        public void UpdateQuickSlotSelected(int quickSlotId)
        {
            uiQuickSlotsBorder[quickSlotId].color = uiQuickBarSelectedColor;
        }
        #endregion ==============================
        
        /// <summary>
        /// Select a subMenu from inventory, to filter the items.. If 99 it will show everything "Inventory"
        /// </summary>
        /// <param name="subMenuId">Number of submenu, 99 to everything "Item" type</param>
        public void InventorySelectSubMenu(int subMenuId)
        {
            // 99 means no filter; any other value is an ItemType cast to int.
            lastInvItemTypeSelected = subMenuId;
            // Disable all submenus
            for (int i = 0; i < uiInventorySubMenuImgs.Length; i++)
            {
                uiInventorySubMenuBtns[i].interactable = false;
                uiInventorySubMenuImgs[i].color = Color.white;
            }

            // view the selected sub menu and activate all interactables
            uiInventorySubMenuBtns[0].interactable = true;
            if (lastInvItemTypeSelected == 99)
            {
                uiInventorySubMenuImgs[0].color = Color.green;
                uiInventorySubMenuTitle.text = Language_GetTextById("allItems");
            }
            else
            {
                // For example, subMenuId 2 highlights image 3, and the title key is
                // localizationItemTypeName followed by the enum name of ItemType value 2.
                uiInventorySubMenuImgs[lastInvItemTypeSelected + 1].color = Color.green;
                uiInventorySubMenuTitle.text = Language_GetTextById(localizationItemTypeName + ((ItemType) lastInvItemTypeSelected));
            }

            // Reset all items and quick slot
            InventoryItemsReset();
            // The shown maximum is the bag's slot count plus temporaryMinInvSlots.
            InventorySetBagLevel(temporaryPlayerData.GetNumberOfItemsInsideBag, temporaryPlayerData.GetItemSlotsByBag + temporaryMinInvSlots);
            for (int i = 0; i < uiQuickSlotsBorder.Length; i++)
            {
                // Borders start with the no-item color; UpdateQuickItemSlot recolors the slots the
                // loop finds in use.
                uiQuickSlotsBorder[i].color = uiQuickBarNoItemColor;
            }
            
            // Check all personal inventory, looking for items
            for (int i = 0; i < temporaryPlayerData.GetItemsInventory.Count; i++)
            {
                ItemSaveData itemS = temporaryPlayerData.GetItemsInventory[i];
                ItemData itemData = ItemManager.Instance.GetItemDataById(itemS.GetItemDataId);
                
                // A missing item definition logs an error and returns at once, so later items and
                // their quick slots are not drawn in this pass.
                if (itemData == null)
                {
                    Debug.LogError("PlayerHud: ERROR reading id " + i + ", item is null in GameManager");
                    return;
                }
                
                // Set the submenu as active (If item category exists)
                if (!itemS.IsEquippedInBody)
                {
                    uiInventorySubMenuBtns[(int) itemData.GetItemType + 1].interactable = true;
                }
                
                // Equipped items are drawn whatever the filter, because InventoryUpdateItemUi
                // shows them in the equipped row rather than in the list.
                if (lastInvItemTypeSelected == 99 || (int) itemData.GetItemType == lastInvItemTypeSelected || itemS.IsEquippedInBody)
                {
                    InventoryUpdateItemUi(i, itemS, itemData);
                }
                 
                // Update quick slots
                if (itemS.GetQuickSlot != -1)
                {
                    // A quick slot value of -1 means none is assigned; assigned items update their
                    // slot regardless of the filter.
                    UpdateQuickItemSlot(itemS.GetQuickSlot, itemData, itemS.GetQuantity, itemS.GetResistanceLeft);
                }
            }
        }

        public void InventorySubMenuSetName(int subMenuId)
        {
        }
        
        /// <summary>
        /// Repair an item to max durability. Called via button at Inventory UI "Item details"
        /// </summary>
        public void RepairItem()
        {
            if (lastSavedItemSelected == null)
            {
                uiItemDetailsWindow.SetActive(false);
                Debug.Log("ERROR: item NOT found to repair!");
                return;
            }
            
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            
            // Only a successful repair hides the repair button, plays the hammer sound and closes
            // the buttons; otherwise nothing changes here.
            if (GameManager.Instance.InventoryRepairItem(lastSavedItemSelected))
            {
                _uiInventoryRepairBtn.SetActive(false);
                _audioHammerRepair.Play();
                CloseButtonsFromItemDetails(false);
            }
        }
        
        private void Inventory_SetDropSlider(int min, int max)
        {
            _uiInventoryDropSlider.minValue = min;
            _uiInventoryDropSlider.maxValue = max;
            // The slider always starts at 1, the smallest drop, and the label is updated straight
            // away to match.
            _uiInventoryDropSlider.value = 1;
            _uiInventoryQtyDropSel.gameObject.SetActive(true);
            _uiInventoryDropSlider.gameObject.SetActive(true);
            Inventory_SliderDropUpdate();
        }
        
        public void Inventory_SliderDropUpdate()
        {
            // Copies the slider's current value into the quantity text.
            _uiInventoryQtyDropSel.text = _uiInventoryDropSlider.value.ToString();
        }
        
        #region ====== SKILL FUNCTIONS

        /// <summary>
        /// Update skill levels based from playerData. Used when game starts.
        /// </summary>
        public void UpdateSkillList(CharacterData playerData)
        {
            // A skill's level count sets how many stars unlock; for example, level 3 unlocks stars
            // 0, 1 and 2. SkillSelect then fills that skill's XP text and bar. The detail panels
            // it opens are hidden again after the loop.
            for (int i = 0; i < playerData.GetSkillListLevel.Length; i++)
            {
                for (int j = 0; j < playerData.GetSkillListLevel[i]; j++)
                {
                    uiSkillsData.skillHandlers[i].StarUnlock(j);
                }
                SkillSelect(i);
            }
            
            uiSkillDetailsTop.SetActive(false);
            uiSkillDetailsDescr.SetActive(false);
        }

        public void SkillSelect(int skillId)
        {
            uiSkillDetailsTop.SetActive(true);
            uiSkillDetailsDescr.SetActive(true);
            
            float localXp = GameManager.Instance.GetPlayerCharacterData.GetSkillListXp[skillId];
            float localXpMax = GameManager.Instance.GetPlayerCharacterData.GetSkillXpPointsToNextLevel((SkillType) skillId);
            
            uiSkillsData.skillXpProgress[skillId].text = localXp.ToString() + " / " + localXpMax.ToString();
            // The bar shows XP as a share of the next level's requirement; for example, 40 of 160
            // fills a quarter. The name and description keys are uiSkillTxtName and
            // uiSkillTxtDescr with the skill index appended.
            uiSkillsData.skillXpBars[skillId].fillAmount = localXp / localXpMax;
            uiSkillsData.skillDetailLevel.text = Language_GetTextById(uiSkillTxtName + skillId);
            uiSkillsData.skillDetailDescription.text = Language_GetSkills(uiSkillTxtDescr + skillId);
        }

        /// <summary>
        /// What to show in skill detail pop-up. Which skill is selected and which star it is
        /// </summary>
        public void SkillStarSelect(int skillId, int starId)
        {
            uiSkillDetailsTop.SetActive(true);
            uiSkillDetailsDescr.SetActive(true);
            
            // The star number is shown 1-based out of 5, so starId 2 gives "3 / 5".
            uiSkillsData.skillDetailLevel.text = Language_GetTextById("level") + " " + (starId+1) + " / 5";
            uiSkillsData.skillDetailDescription.text = "";
            // Adds one line per star up to the selected one, separated by <br>, from keys "skill"
            // + skillId + "_" + starId + "_" + i. For example, skill 1 at star 1 reads skill1_1_0
            // and skill1_1_1.
            for (int i = 0; i < starId + 1; i++)
            {
                uiSkillsData.skillDetailDescription.text += (i == 0 ? "" : "<br>") + Language_GetSkills("skill" + skillId + "_" + starId + "_" + i);
            }
        }
        #endregion ===================
        
        private IEnumerator WaitAndSelectFirstQuest()
        {
            // Waits for tutorials and one more frame, then focuses the first active quest entry,
            // but only if the game is still in quests mode.
            yield return StartCoroutine(WaitForTutorials());
            yield return null;
            if (GameManager.Instance.GetGameState == GameState.QuestsMode)
            {
                for (int i = 0; i < uiQuestCreateParent.childCount; i++)
                {
                    if (uiQuestCreateParent.GetChild(i).gameObject.activeSelf)
                    {
                        UiGamePadHelper.Instance.SetFocus(uiQuestCreateParent.GetChild(i).gameObject);
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Reset the slot positions from QuestUi (window to determine what quests you have) and also the details too! Used when game is opening windows or clearing the quest list
        /// </summary>
        public void QuestItemsReset()
        {
            // While a new story is running, the quest list is left untouched.
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            
            uiQuestDetailsWindow.SetActive(false);

            for (int i = 0; i < uiQuestItems.Length; i++)
            {
                uiQuestItems[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Update Quest UI (window for quests) to show the item text name, xp, etc.
        /// </summary>
        /// <param name="arrayOrder">Array number from uiQuestItems</param>
        /// <param name="questToUpdate">Quest to show, getting itself from Quest List</param>
        /// <param name="phase">Current quest phase</param>
        /// <param name="timesFinished"></param>
        /// <param name="daysLeft"></param>
        public void QuestUpdateUi(int arrayOrder, QuestData questToUpdate, int phase, int timesFinished, int daysLeft)
        {
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            
            // Each call shows its entry, fills its handler and opens the details for this quest,
            // so after a run of calls the details show the last quest updated.
            uiQuestItems[arrayOrder].gameObject.SetActive(true);
            uiQuestHandlers[arrayOrder].SetupQuestData(questToUpdate, phase, timesFinished, daysLeft);
            uiQuestDetailsWindow.SetActive(true);
            
            QuestSelect(questToUpdate, phase, timesFinished, daysLeft);
        }
        
        public void QuestFocusUi(int arrayOrder)
        {
            // Focus moves only when a gamepad is in use.
            if (GamepadPlatformSetter.UsingGamepad)
                UiGamePadHelper.Instance.SetFocus(uiQuestItems[arrayOrder].gameObject);
        }
    }
}
