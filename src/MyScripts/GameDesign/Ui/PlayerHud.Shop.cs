/*
 * Partial PlayerHud code that fills in and reacts to several HUD panels: park attraction and shop
 * settings, shop item transfers between inventory and chest, the vehicle status bars, animal and
 * pet option menus, the date and season display, health, stamina, buffs, coins, the player menu
 * tabs and level-up popups. Public methods are called from UI buttons or from GameManager, and
 * most calls back into GameManager so it can change the game state or save data. Cached selection
 * fields tie the shop methods together: lastFocus, lastSavedItemSelected, lastUniqueItemIdSelected
 * and the last inventory and chest ids. The animal and pet menus keep temp fields that their Set
 * method must fill before any other option method runs, and the vehicle HUD likewise keeps the
 * data passed to VehicleHud_ShowHud.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using MEC;
using Rewired;
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.InventoryStuff;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.ProfessionStuff;
using MyScripts.GameDesign.ShopSystem;
using MyScripts.GameDesign.SkillStuff;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesign.VisualPets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Button = UnityEngine.UI.Button;

namespace MyScripts.GameDesign.Ui
{
    public partial class PlayerHud : JokerBehaviour
    {
        /// <summary>
        /// Shows the coins waiting to be collected with a "$" prefix and copies the attraction
        /// colors into the swatch images; the collect button can only be pressed when coins is
        /// above zero.
        /// </summary>
        public void ParkUpdateDetails(int coins, Color[] uiColors)
        {
            _uiParkAttractionCoinsToCollect.text = $"${coins}";
            _uiParkAttractionCoinsButton.interactable = coins > 0;

            // A length mismatch logs an error and leaves the swatches as they were, but the coin
            // text and button set above have already been updated.
            if (_uiParkAttractionColorsImg.Length != uiColors.Length)
            {
                Debug.LogError("PlayerHud ERROR: park attraction colors wrong array length.");
                return;
            }

            //UI
            for (int i = 0; i < _uiParkAttractionColorsImg.Length; i++)
            {
                _uiParkAttractionColorsImg[i].color = uiColors[i];
            }
        }

        /// <summary>
        /// Turns off every selection marker and turns on only the one at setId, so setId must be a
        /// valid index into the options array.
        /// </summary>
        public void ParkSelectColor(int setId)
        {
            //Select only
            for (int i = 0; i < _uiParkAttractionColorsSelectOptions.Length; i++)
            {
                _uiParkAttractionColorsSelectOptions[i].SetActive(false);
            }

            _uiParkAttractionColorsSelectOptions[setId].SetActive(true);
        }

        /// <summary>
        /// Finds the active marker and clicks the next button, so the button's own listener does
        /// the selecting; there is no wrap, e.g. with 4 options and index 3 active nothing happens.
        /// </summary>
        public void ParkSelectNextColor()
        {
            for (int i = 0; i < _uiParkAttractionColorsSelectOptions.Length; i++)
            {
                if (_uiParkAttractionColorsSelectOptions[i].activeSelf)
                {
                    if (i + 1 < _uiParkAttractionColorsSelectOptions.Length)
                        _uiParkAttractionColorButtons[i + 1].onClick.Invoke();
                    break;
                }
            }
        }

        /// <summary>
        /// Mirror of ParkSelectNextColor: clicks the button one index lower, and does nothing when
        /// index 0 is already active.
        /// </summary>
        public void ParkSelectPreviousColor()
        {
            for (int i = 0; i < _uiParkAttractionColorsSelectOptions.Length; i++)
            {
                if (_uiParkAttractionColorsSelectOptions[i].activeSelf)
                {
                    if (i - 1 >= 0)
                        _uiParkAttractionColorButtons[i - 1].onClick.Invoke();
                    break;
                }
            }
        }
        
        /// <summary>
        /// Swaps which open/closed toggle is visible and sizes the info panel: the width is always
        /// the shop width, while the height is the shop height when isParkShop is true and the
        /// attraction height otherwise.
        /// </summary>
        public void ParkIsOpenToggle(bool setValue, bool isParkShop)
        {
            // Started before the toggles are activated below; the coroutine waits until both
            // animators are active, so it does not matter that they may still be hidden at this
            // point.
            StartCoroutine(SetParkIsOpenAnimators(setValue));

            _uiParkAttractionCloseToggle.SetActive(!setValue);
            _uiParkAttractionOpenToggle.SetActive(setValue);
            //UI
            _uiParkShopPanel.SetActive(isParkShop);
            _uiParkUiInfoRect.sizeDelta = new Vector2(this._uiParkShopWindowWidth, isParkShop ? this._uiParkShopWindowHeight : this._uiParkAttractionWindowHeight);
        }

        /// <summary>
        /// Waits until both animators are active and enabled, then sets their "Open" flags to
        /// opposite values, so the parameters are applied only once both are running.
        /// </summary>
        IEnumerator SetParkIsOpenAnimators(bool setValue)
        {
            yield return new WaitUntil(()=> _uiParkAttractionOpenAnimator.isActiveAndEnabled && _uiParkAttractionCloseAnimator.isActiveAndEnabled);

            _uiParkAttractionOpenAnimator.SetBool("Open", setValue);
            _uiParkAttractionCloseAnimator.SetBool("Open", !setValue);
        }

        /// <summary>
        /// Gamepad shortcut for the open/closed switch: when the open toggle is hidden it submits
        /// the open button, otherwise when the close toggle is hidden it submits the close button.
        /// OnSubmit(null) runs the same path as a real submit.
        /// </summary>
        public void ParkOpenToggleButton()
        {
            if (!_uiParkAttractionOpenToggle.activeSelf)
            {
                _uiParkAttractionOpenButton.OnSubmit(null);
                return;
            }

            if (!_uiParkAttractionCloseToggle.activeSelf)
                _uiParkAttractionCloseButton.OnSubmit(null);
        }

        /// <summary>
        /// Waits for the tutorials to finish, then picks the first item only if the player is still
        /// checking the shop, so leaving the shop during a tutorial does not move focus.
        /// </summary>
        IEnumerator WaitAndSelectFirstShopItem()
        {
            yield return StartCoroutine(WaitForTutorials());
            
            if (GameManager.Instance.GetGameState == GameState.CheckingShop)
                SelectFirstShopItem();
        }
        /// <summary>
        /// Visually unselects the last focused button for every input type, but sets a new
        /// selection only for gamepad users. Priority order: the remembered lastFocus if still
        /// active, then the first active inventory slot, then the first active chest slot; if none
        /// is active nothing is selected.
        /// </summary>
        public void SelectFirstShopItem()
        {
            if (lastFocus != null && lastFocus.gameObject.activeSelf) lastFocus.GetComponent<UiButtonAnimator>()?.UiUnselect();
            if (!GamepadPlatformSetter.UsingGamepad) return;

            // Clearing the current selection first lets the Select calls below register even when
            // the same object was already selected.
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
            if (lastFocus != null && lastFocus.gameObject.activeSelf)
            {
                lastFocus.Select();
                return;
            }
            
            for (int i = 0; i < uiShopInventoryItems.Length; i++)
                if (uiShopInventoryItems[i].gameObject.activeSelf)
                {
                    uiShopInventoryItems[i].Select();
                    return;
                }

            for (int i = 0; i < uiShopChestItems.Length; i++)
                if (uiShopChestItems[i].gameObject.activeSelf)
                {
                    uiShopChestItems[i].Select();
                    return;
                }
        }

        /// <summary>
        /// Remembers the selected button so closing the popup can return focus to it, then opens
        /// the popup and disables the first shop menu button while it is shown.
        /// </summary>
        public void ManagementShopItemPopup()
        {
            lastFocus = EventSystem.current.currentSelectedGameObject?.GetComponent<Button>();
            _uiPopupManagementShopItem.SetActive(true);
            uiShopMenuButton[0].ButtonEnable(false, true);
        }

        /// <summary>
        /// Only acts while the popup is open, so it is safe to call from ShopTopMenuSelect and the
        /// add methods every time; it re-enables the menu button and restores focus through
        /// SelectFirstShopItem.
        /// </summary>
        public void CloseShopItemPopup()
        {
            if (_uiPopupManagementShopItem.activeSelf)
            {
                _uiPopupManagementShopItem.SetActive(false);
                uiShopMenuButton[0].ButtonEnable(true, true);
                SelectFirstShopItem();
            }
        }
        
        /// <summary>
        /// Hides the details window, every inventory and chest slot, the four transfer buttons and
        /// the selection marker, so the slots can be filled again through the ShopUpdate item
        /// methods.
        /// </summary>
        public void ShopItemsReset()
        {
            uiShopDetailsWindow.SetActive(false);

            for (int i = 0; i < uiShopInventoryItems.Length; i++)
                uiShopInventoryItems[i].gameObject.SetActive(false);

            for (int i = 0; i < uiShopChestItems.Length; i++)
                uiShopChestItems[i].gameObject.SetActive(false);

            uiShopAddToInventoryButton.SetActive(false);
            uiShopAddToChestButton.SetActive(false);
            uiShopAddToInventoryButtonAll.SetActive(false);
            uiShopAddToChestButtonAll.SetActive(false);

            uiShopDetailsData.UiItemSelected.SetActive(false);
        }

        /// <summary>
        /// Fills one inventory slot by its index; an item that is equipped on the body keeps its
        /// slot hidden.
        /// </summary>
        public void ShopUpdateInventoryItemUi(int arrayOrder, ItemSaveData itemSaved, ItemData itemRef)
        {
            uiShopInventoryItems[arrayOrder].gameObject.SetActive(!itemSaved.IsEquippedInBody);
            
            uiShopInventoryHandlers[arrayOrder].SetupItemData(itemSaved, itemRef, itemSaved.GetQuantity, false, false, false, false, true, false);

            // lastUniqueItemIdSelected is set by ShopAddToChest and ShopAddToInventory before a
            // transfer; when the refreshed list contains the same item it is selected again with
            // updatingUi true, and resetting to -1 makes only the first match count.
            if (lastUniqueItemIdSelected == itemSaved.GetUniqueSystemId)
            {
                ShopSelectInventoryItem(itemSaved, true, false);
                lastUniqueItemIdSelected = -1;
            }
        }

        /// <summary>
        /// Chest version of ShopUpdateInventoryItemUi; it uses the chest handlers, and the chest
        /// flag in the last SetupItemData argument is set instead of the inventory one.
        /// </summary>
        public void ShopUpdateChestItemUi(int arrayOrder, ItemSaveData itemSaved, ItemData itemRef)
        {
            uiShopChestItems[arrayOrder].gameObject.SetActive(!itemSaved.IsEquippedInBody);
            
            uiShopChestHandlers[arrayOrder].SetupItemData(itemSaved, itemRef, itemSaved.GetQuantity, false, false, false, false, false, true);

            if (lastUniqueItemIdSelected == itemSaved.GetUniqueSystemId)
            {
                ShopSelectChestItem(itemSaved, true, false);
                lastUniqueItemIdSelected = -1;
            }
        }

        /// <summary>
        /// An inventory item can only be moved to the chest, so only the two add-to-chest buttons
        /// are shown. With highlightOnly the details are filled and nothing else changes; with
        /// updatingUi the buttons change but the remembered ids are left as they were.
        /// </summary>
        public void ShopSelectInventoryItem(ItemSaveData item, bool updatingUi, bool highlightOnly)
        {
            uiShopItemDetailsWindow.SetActive(true);

            ReadItemDataAndReturn(uiShopDetailsData, item, 0, highlightOnly);
            if (highlightOnly) return;
            
            uiShopAddToInventoryButton.SetActive(false);
            uiShopAddToChestButton.SetActive(true);
            uiShopAddToInventoryButtonAll.SetActive(false);
            uiShopAddToChestButtonAll.SetActive(true);
            if (updatingUi) return;
            
            // Only one side is remembered at a time: the inventory id is stored and the chest id
            // is cleared to -1.
            lastShopInvItemIdSelected = item.GetUniqueSystemId;
            lastShopChestItemIdSelected = -1;
        }

        /// <summary>
        /// Chest counterpart of ShopSelectInventoryItem: it shows the add-to-inventory buttons,
        /// stores the chest id and clears the inventory id.
        /// </summary>
        public void ShopSelectChestItem(ItemSaveData item, bool updatingUi, bool highlightOnly)
        {
            uiShopItemDetailsWindow.SetActive(true);

            ReadItemDataAndReturn(uiShopDetailsData, item, 0, highlightOnly);
            if (highlightOnly) return;
            
            uiShopAddToInventoryButton.SetActive(true);
            uiShopAddToChestButton.SetActive(false);
            uiShopAddToInventoryButtonAll.SetActive(true);
            uiShopAddToChestButtonAll.SetActive(false);
            uiShopItemDetailsWindow.SetActive(true);
            if (updatingUi) return;

            lastShopChestItemIdSelected = item.GetUniqueSystemId;
            lastShopInvItemIdSelected = -1;
        }

        /// <summary>
        /// Shows the bag level as at least two digits ("00" turns 5 into "05" and leaves 120 as
        /// "120") and unlocks only the slots whose index is below max, e.g. max 12 opens slots 0 to
        /// 11.
        /// </summary>
        public void ShopSetInventoryBagLevel(int current, int max)
        {
            uiShopInvBagLevelCurrent.text = current.ToString("00");
            uiShopInvBagLevelMax.text = max.ToString("00");

            for (int i = 0; i < uiShopInvSlotMasks.Length; i++) uiShopInvSlotMasks[i].ToggleSlot(i < max);
        }

        /// <summary>
        /// Same as ShopSetInventoryBagLevel, applied to the chest labels and slot masks.
        /// </summary>
        public void ShopSetChestBagLevel(int current, int max)
        {
            uiShopChestBagLevelCurrent.text = current.ToString("00");
            uiShopChestBagLevelMax.text = max.ToString("00");

            for (int i = 0; i < uiShopChestSlotMasks.Length; i++) uiShopChestSlotMasks[i].ToggleSlot(i < max);
        }

        /// <summary>
        /// Hides the transfer buttons before the window so they do not show when the shop is opened
        /// again.
        /// </summary>
        public void ShopCloseMenu()
        {
            uiShopAddToInventoryButton.SetActive(false);
            uiShopAddToChestButton.SetActive(false);
            uiShopAddToInventoryButtonAll.SetActive(false);
            uiShopAddToChestButtonAll.SetActive(false);

            uiShopWindow.SetActive(false);
        }

        /// <summary>
        /// Needs a selected item. Its id is stored before GameManager moves it, so the slot refresh
        /// that follows can select it again. When all units were moved, or none remain, the
        /// selection and the detail windows are closed. The "all" flag is passed on to GameManager.
        /// </summary>
        public void ShopAddToChest(bool all)
        {
            if (lastSavedItemSelected == null)
            {
                Debug.Log("ERROR: item NOT found to ADD to CHEST!");
                return;
            }
            
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;

            GameManager.Instance.ShopAddItemToChest(lastSavedItemSelected, all);

            if (all || lastSavedItemSelected == null || lastSavedItemSelected.GetQuantity <= 0)
            {
                lastSavedItemSelected = null;
                CloseAllInventoryDetailsWindows();
                CloseShopItemPopup();
            }
        }

        /// <summary>
        /// Mirror of ShopAddToChest that moves the selected item from the chest into the shop
        /// inventory.
        /// </summary>
        public void ShopAddToInventory(bool all)
        {
            if (lastSavedItemSelected == null)
            {
                Debug.Log("ERROR: item NOT found to ADD to shop inventory!");
                return;
            }
            
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;

            GameManager.Instance.ShopAddItemToInventory(lastSavedItemSelected, all);

            if (all || lastSavedItemSelected == null || lastSavedItemSelected.GetQuantity <= 0)
            {
                lastSavedItemSelected = null;
                CloseAllInventoryDetailsWindows();
                CloseShopItemPopup();
            }
        }
        
        /// <summary>
        /// Tab 0 shows the shop details and tab 1 the item lists; any other id hides both. The item
        /// details window is always closed, and an open item popup is closed as well.
        /// </summary>
        public void ShopTopMenuSelect(int menuId)
        {
            uiShopDetailsWindow.SetActive(menuId == 0);
            uiShopItemsWindow.SetActive(menuId == 1);
            uiShopItemDetailsWindow.SetActive(false);

            // lastFocus is cleared so that opening the items tab focuses the first item and not a
            // stale button.
            if (menuId == 1)
            {
                lastFocus = null;
                StartCoroutine(WaitAndSelectFirstShopItem());
            }
            
            CloseShopItemPopup();
        }

        /// <summary>
        /// Shop counterpart of ParkUpdateDetails: coins text with a "$" prefix, a collect button
        /// enabled only above zero, and swatch colors that are left unchanged when the lengths
        /// differ.
        /// </summary>
        public void ShopUpdateDetails(int coins, Color[] shopColors)
        {
            uiShopCoinsToCollect.text = $"${coins}";
            uiShopCoinsButton.interactable = coins > 0;

            if (uiShopColorsImg.Length != shopColors.Length)
            {
                Debug.LogError("PlayerHud ERROR: shop colors wrong array length.");
                return;
            }

            //UI
            for (int i = 0; i < uiShopColorsImg.Length; i++)
            {
                uiShopColorsImg[i].color = shopColors[i];
            }
        }

        /// <summary>
        /// Marks only the chosen icon option, so iconId must be a valid index into the options
        /// array.
        /// </summary>
        public void ShopSelectIcon(int iconId)
        {
            //Select only
            for (int i = 0; i < uiShopIconsSelectOptions.Length; i++)
            {
                uiShopIconsSelectOptions[i].SetActive(false);
            }

            uiShopIconsSelectOptions[iconId].SetActive(true);
        }

        public void ShopSelectColor(int setId)
        {
            //Select only
            for (int i = 0; i < uiShopColorsSelectOptions.Length; i++)
            {
                uiShopColorsSelectOptions[i].SetActive(false);
            }

            uiShopColorsSelectOptions[setId].SetActive(true);
        }

        /// <summary>
        /// Clicks the next color button after the active marker, with no wrap past the last option.
        /// </summary>
        public void ShopSelectNextColor()
        {
            for (int i = 0; i < uiShopColorsSelectOptions.Length; i++)
            {
                if (uiShopColorsSelectOptions[i].activeSelf)
                {
                    if (i + 1 < uiShopColorsSelectOptions.Length)
                        uiShopColorButtons[i + 1].onClick.Invoke();
                    break;
                }
            }
        }

        /// <summary>
        /// Clicks the previous color button, and does nothing when the first option is active.
        /// </summary>
        public void ShopSelectPreviousColor()
        {
            for (int i = 0; i < uiShopColorsSelectOptions.Length; i++)
            {
                if (uiShopColorsSelectOptions[i].activeSelf)
                {
                    if (i - 1 >= 0)
                        uiShopColorButtons[i - 1].onClick.Invoke();
                    break;
                }
            }
        }

        /// <summary>
        /// While the shop is open only the first menu button stays enabled; while closed all of
        /// them are. Enabling all first and then disabling them leaves a known state whatever was
        /// set before. The first button is always selected afterwards.
        /// </summary>
        public void ShopIsOpenToggle(bool setValue)
        {
            StartCoroutine(SetShopIsOpenAnimators(setValue));
            
            uiShopCloseToggle.SetActive(!setValue);
            uiShopOpenToggle.SetActive(setValue);

            for (int i = 0; i < uiShopMenuButton.Length; i++)
                uiShopMenuButton[i].ButtonEnable(true, true);
            
            if (setValue)
            {
                for (int i = 0; i < uiShopMenuButton.Length; i++)
                    uiShopMenuButton[i].ButtonEnable(false, true);
                uiShopMenuButton[0].ButtonEnable(true, true);
            }
            
            uiShopMenuButton[0].UiSelect();
        }

        /// <summary>
        /// Like SetParkIsOpenAnimators: waits until both shop animators are active, then sets
        /// opposite "Open" flags.
        /// </summary>
        IEnumerator SetShopIsOpenAnimators(bool setValue)
        {
            yield return new WaitUntil(() => uiShopOpenAnimator.isActiveAndEnabled && uiShopCloseAnimator.isActiveAndEnabled);
            uiShopOpenAnimator.SetBool("Open", setValue);
            uiShopCloseAnimator.SetBool("Open", !setValue);
        }

        /// <summary>
        /// Submits the open button when the shop shows as closed, otherwise the close button when
        /// the shop shows as open.
        /// </summary>
        public void ShopOpenToggleButton()
        {
            if (!uiShopOpenToggle.activeSelf)
            {
                uiShopOpenButton.OnSubmit(null);
                return;
            }

            if (!uiShopCloseToggle.activeSelf)
                uiShopCloseButton.OnSubmit(null);
        }
        
        /// <summary>
        /// Keeps the vehicle data for VehicleHud_Update, so this must run before any update call.
        /// </summary>
        public void VehicleHud_ShowHud(VehicleSaveData tempData)
        {
            _uiVehicleHudWindow.SetActive(true);
            _temporaryVehicleSaveData = tempData;
            VehicleHud_Update();
        }

        /// <summary>
        /// Each bar's x scale is the current/max ratio, e.g. resistance 30 of 120 gives 0.25 and
        /// the text "30/120". Only the current value is rounded with f0; max uses default float
        /// formatting.
        /// </summary>
        public void VehicleHud_Update()
        {
            float current = _temporaryVehicleSaveData.GetResistanceLeft;
            float max = _temporaryVehicleSaveData.GetMaxResistance;

            _uiVehicleRepairTxt.text = $"{current:f0}/{max}";
            Vector3 repairScale = _uiVehicleRepairBar.localScale;
            repairScale = new Vector3(current / max, repairScale.y, repairScale.z);
            _uiVehicleRepairBar.localScale = repairScale;

            float currentFuel = _temporaryVehicleSaveData.GetFuelLeft;
            float maxFuel = _temporaryVehicleSaveData.GetFuelCapacity;
            // A fuel capacity of zero or less hides the whole fuel section and empties its text.
            if (maxFuel > 0)
            {
                _uiVehicleFuelWindow.SetActive(true);
                
                _uiVehicleFuelTxt.text = $"{currentFuel:f0}/{maxFuel}";
                Vector3 fuelScale = _uiVehicleFuelBar.localScale;
                fuelScale = new Vector3(currentFuel / maxFuel, fuelScale.y, fuelScale.z);
                _uiVehicleFuelBar.localScale = fuelScale;
            }
            else
            {
                _uiVehicleFuelWindow.SetActive(false);
                _uiVehicleFuelTxt.text = "";
            }
        }

        public void VehicleHud_CloseHud()
        {
            _uiVehicleHudWindow.SetActive(false);
        }
        
        /// <summary>
        /// Must be called before any AnimalOptions method, since all of them read these two fields.
        /// </summary>
        public void AnimalOption_SetAnimal(AnimalData aData, AnimalSaveData aSaveData)
        {
            tempAnimalData = aData;
            tempAnimalSaveData = aSaveData;
        }

        /// <summary>
        /// Shows or hides the options menu and always closes the details, rename and sell
        /// subwindows.
        /// </summary>
        public void AnimalOptionsWindowToggle(bool toggle)
        {
            uiAnimalOptionsWindow.SetActive(toggle);
            uiAnimalDetailsWindow.SetActive(false);
            uiAnimalEditNameWindow.SetActive(false);
            uiAnimalSellWindow.SetActive(false);
        }

        /// <summary>
        /// Closes the option menu, then fills the details from the stored animal. The bar shows
        /// growth for a young animal, milk progress for an adult cow, and item progress for any
        /// other adult; each value is 0 to 100, so 50 gives a fill of 0.5.
        /// </summary>
        public void AnimalOptions_ShowDetails()
        {
            AnimalOptionsWindowToggle(false);
            uiAnimalName.text = tempAnimalSaveData.GetAnimalName;
            uiAnimalPicture.sprite = tempAnimalData.GetPicture;
            uiAnimalDescription.text = Language_GetCreationPropsDetails(tempAnimalData.GetAnimalDetails);
            uiAnimalHappiness.text = $"{Language_GetTextById("happiness")}: {tempAnimalSaveData.GetAnimalHappiness}%";
            uiAnimalAge.text = $"{tempAnimalSaveData.GetAge} {Language_GetTextById("days")}";
            
            if (!tempAnimalSaveData.IsAdultAnimal)
                _uiAnimalGrowthOrItemBar.fillAmount = tempAnimalSaveData.GetAnimalGrowthLevel / 100f;
            else if (tempAnimalData.GetAnimalId == AnimalIds.Cow)
                _uiAnimalGrowthOrItemBar.fillAmount = tempAnimalSaveData.GetMilkProgress / 100f;
            else
                _uiAnimalGrowthOrItemBar.fillAmount = tempAnimalSaveData.GetAnimalItemProgress / 100f;

            uiAnimalDetailsWindow.SetActive(true);
            uiAnimalEditNameWindow.SetActive(false);
            uiAnimalSellWindow.SetActive(false);
        }

        public void AnimalOptions_Pet()
        {
            AnimalOptionsWindowToggle(false);
        }

        /// <summary>
        /// Clears the input so the rename window opens empty.
        /// </summary>
        public void AnimalOptions_EditName()
        {
            uiAnimalInputName.text = "";
            uiAnimalEditNameWindow.SetActive(true);
        }

        /// <summary>
        /// Names shorter than 3 characters play the refusal sound and change nothing. In
        /// multiplayer the new name is sent online as well, and in both cases it is set locally and
        /// the details are redrawn.
        /// </summary>
        public void AnimalOptions_ChangeName()
        {
            if (uiAnimalInputName.text.Length < 3)
            {
                audioItemCantUse.Play();
                return;
            }

            if (IsMultiplayer)
                GameManager.Instance.Online_Animal_ChangeName(tempAnimalSaveData.GetAnimalUniqueId,
                    uiAnimalInputName.text);
            
            tempAnimalSaveData.SetAnimalName(uiAnimalInputName.text);
            audioConfirm.Play();
            AnimalOptions_ShowDetails();
            uiAnimalEditNameWindow.SetActive(false);
        }

        /// <summary>
        /// Hides all animal windows and lets GameManager close the animal menu.
        /// </summary>
        public void AnimalOptions_Cancel()
        {
            AnimalOptionsWindowToggle(false);
            GameManager.Instance.Animal_CloseMenu();
        }

        public void AnimalOptions_Sell()
        {
            uiAnimalSellWindow.SetActive(true);
        }

        /// <summary>
        /// Sells through GameManager at the animal's sell value using its unique id, then plays the
        /// trade sound.
        /// </summary>
        public void AnimalOptions_SellConfirm()
        {
            uiAnimalSellWindow.SetActive(false);
            GameManager.Instance.Animal_SellAnimal(tempAnimalSaveData.GetAnimalUniqueId, tempAnimalData.GetSellValue);
            AudioTradePlay();
        }

        public void AnimalOptions_SellCancel()
        {
            uiAnimalSellWindow.SetActive(false);
        }

        /// <summary>
        /// Stores the controller and reads its pet data and saved data; later PetOptions methods
        /// read these fields, so this must run first.
        /// </summary>
        public void PetOption_SetPet(PetController petScript)
        {
            tempPetController = petScript;
            tempPetData = petScript.GetMyPetData;
            tempPetSaveData = petScript.GetMySavedOwnedData;
        }
        
        public void PetOptionsWindowToggle(bool toggle)
        {
            uiPetOptionsWindow.SetActive(toggle);
            uiPetDetailsWindow.SetActive(false);
            uiPetEditNameWindow.SetActive(false);
            uiPetSellWindow.SetActive(false);
        }
        
        /// <summary>
        /// Same layout as AnimalOptions_ShowDetails, but the bar is written only for a young pet;
        /// an adult pet leaves the bar at whatever fill it last had.
        /// </summary>
        public void PetOptions_ShowDetails()
        {
            PetOptionsWindowToggle(false);
            uiPetName.text = tempPetSaveData.GetPetName;
            uiPetPicture.sprite = tempPetData.GetPicture;
            uiPetDescription.text = Language_GetCreationPropsDetails(tempPetData.GetPetDetails);
            uiPetHappiness.text = $"{Language_GetTextById("happiness")}: {tempPetSaveData.GetHappiness}%";
            uiPetAge.text = $"{tempPetSaveData.GetAge} {Language_GetTextById("days")}";
            
            if (!tempPetSaveData.IsAdultPet)
                _uiPetGrowthOrItemBar.fillAmount = tempPetSaveData.GetGrowthLevel / 100f;

            uiPetDetailsWindow.SetActive(true);
            uiPetEditNameWindow.SetActive(false);
            uiPetSellWindow.SetActive(false);
        }

        /// <summary>
        /// Closes the menu before petting; tempPetController is still held, so the pet is still
        /// known for the call.
        /// </summary>
        public void PetOptions_Pet()
        {
            PetOptions_Cancel();
            GameManager.Instance.Pet_PettingTheAnimal(tempPetController);
        }

        public void PetOptions_EditName()
        {
            uiPetInputName.text = "";
            uiPetEditNameWindow.SetActive(true);
        }

        /// <summary>
        /// Same rules as AnimalOptions_ChangeName: at least 3 characters, sent online in
        /// multiplayer, then set locally and redrawn.
        /// </summary>
        public void PetOptions_ChangeName()
        {
            if (uiPetInputName.text.Length < 3)
            {
                audioItemCantUse.Play();
                return;
            }

            if (IsMultiplayer)
                GameManager.Instance.Online_Pet_ChangeName(tempPetSaveData.GetPetUniqueId, uiPetInputName.text);
            
            tempPetSaveData.SetPetName(uiPetInputName.text);
            audioConfirm.Play();
            PetOptions_ShowDetails();
            uiPetEditNameWindow.SetActive(false);
        }

        public void PetOptions_Cancel()
        {
            PetOptionsWindowToggle(false);
            GameManager.Instance.Pet_CloseMenu();
        }

        public void PetOptions_Sell()
        {
            uiPetSellWindow.SetActive(true);
        }

        /// <summary>
        /// Sells through GameManager by the pet's unique id with 0 as the value argument, then
        /// plays the trade sound.
        /// </summary>
        public void PetOptions_SellConfirm()
        {
            uiPetSellWindow.SetActive(false);
            GameManager.Instance.Pet_Sell(tempPetSaveData.GetPetUniqueId, 0);
            AudioTradePlay();
        }

        public void PetOptions_SellCancel()
        {
            uiPetSellWindow.SetActive(false);
        }

        /// <summary>
        /// Writes the given date strings as they are and adds the localized "year" label. Any
        /// season other than spring, summer or fall gets the winter text.
        /// </summary>
        public void UpdateDateAndHour(string year, string dayAndMonth, string hour, Season season)
        {
            uiDateTxt.text = dayAndMonth;
            uiHourTxt.text = hour;
            _uiYearTxt.text = $"{Language_GetTextById("year")} {year}";

            string tempSeason;
            if (season == Season.Spring)
                tempSeason = Language_GetTextById("spring");
            else if (season == Season.Summer)
                tempSeason = Language_GetTextById("summer");
            else if (season == Season.Fall)
                tempSeason = Language_GetTextById("fall");
            else
                tempSeason = Language_GetTextById("winter");
            
            _uiSeasonTxt.text = tempSeason;

            for (int i = 0; i < uiSeasonImgs.Length; i++)
                uiSeasonImgs[i].SetActive(false);

            // The season image is picked by the enum's integer value, so uiSeasonImgs must be in
            // the same order as Season.
            uiSeasonImgs[(int) season].SetActive(true);
        }

        public void UpdateHourOnly(string hour)
        {
            uiHourTxt.text = hour;
        }
        
        /// <summary>
        /// Sets the health bar to current/max at once, e.g. 50 of 100 gives 0.5. A second effect
        /// bar then slides toward it by deltaTime/2 per call (half a unit per second when called
        /// each frame), so going from 0.8 to 0.5 takes about 0.6 s.
        /// </summary>
        public void UpdateHealth(float current, float max)
        {
            Vector3 healthScale = uiHealthBar.localScale;
            Vector3 healthFxScale = uiHealthBarFx.localScale;

            healthScale = new Vector3(current / max, healthScale.y, healthScale.z);
            uiHealthBar.localScale = healthScale;

            uiHealthTxt.text = $"{current:f0}/{max}";

            // A change of more than 0.1 since the last recorded value restarts the 4 second window
            // in which the effect bar may move; once it runs out the effect bar stays where it is.
            if (Math.Abs(_lastHealthDif - current) > 0.1f)
            {
                _lastHealthDif = current;
                _healthFxTimer = 4f;
            }

            if (!(_healthFxTimer > 0))
                return;
            
            _healthFxTimer -= Time.deltaTime;
            
            // When the two bars already match there is nothing to animate.
            if (Mathf.Approximately(healthScale.x, healthFxScale.x)) return;

            if (healthScale.x < healthFxScale.x)
            {
                uiHealthBarFx.localScale = new Vector3(healthFxScale.x - Time.deltaTime / 2f, healthFxScale.y, healthFxScale.z);
                // Snaps to the real bar once the step passes it, so the effect bar never goes
                // beyond the health bar.
                if (healthScale.x >= uiHealthBarFx.localScale.x)
                {
                    uiHealthBarFx.localScale = uiHealthBar.localScale;
                }
            }
            else if (healthScale.x > healthFxScale.x)
            {
                uiHealthBarFx.localScale = new Vector3(healthFxScale.x + Time.deltaTime / 2f, healthFxScale.y, healthFxScale.z);
                if (healthScale.x <= uiHealthBarFx.localScale.x)
                    uiHealthBarFx.localScale = uiHealthBar.localScale;
            }
        }

        /// <summary>
        /// Unlike health, stamina has no trailing effect bar: the bar and the text follow the
        /// values at once.
        /// </summary>
        public void UpdateStamina(float current, float max)
        {
            Vector3 staminaScale = uiStaminaBar.localScale;
            staminaScale = new Vector3(current / max, staminaScale.y, staminaScale.z);
            uiStaminaBar.localScale = staminaScale;

            uiStaminaTxt.text = $"{current:f0}/{max}";
        }

        /// <summary>
        /// The buff's enum value indexes three parallel lists, so they must follow the enum order.
        /// Fill is severity/100, and the animator flag is set only above the minimum, e.g. severity
        /// 40 with minimum 25 gives 0.4 fill and the flag on.
        /// </summary>
        public void UpdateBuffIcon(PlayerBuffs buff, bool show, float severity, float minimum)
        {
            int buffId = (int) buff;
            uiBuffersList[buffId].SetActive(show);
            uiBuffersImgToFillList[buffId].fillAmount = severity / 100f;
            uiBuffersAnimatorList[buffId].SetBool(AnimEnabled, severity > minimum);
        }
        
        /// <summary>
        /// The inventory label copies the HUD text so both show the same "$" amount.
        /// </summary>
        public void UpdateCoins(int coins)
        {
            uiCoinsTxt.text = $"${coins}";
            uiInventoryCoins.text = uiCoinsTxt.text;
        }

        /// <summary>
        /// Maps tab order 0 to 11 onto player window game states; any other value toggles no window
        /// but still updates the top menu background.
        /// </summary>
        public void PlayerMenusToggle(int menuIdOrder)
        {
            if (menuIdOrder == 0)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.QuestsMode);
            else if (menuIdOrder == 1)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.StatsMode);
            else if (menuIdOrder == 2)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.InventoryMode);
            else if (menuIdOrder == 3)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.SkillsMode);
            else if (menuIdOrder == 4)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.MessagesMode);
            else if (menuIdOrder == 5)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.MapMode);
            else if (menuIdOrder == 6)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.CalendarMode);
            else if (menuIdOrder == 7)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.DiaryMode);
            else if (menuIdOrder == 8)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.RelationshipMode);
            else if (menuIdOrder == 9)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.FinanceMode);
            else if (menuIdOrder == 10)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.StaffWindowMode);
            else if (menuIdOrder == 11)
                GameManager.Instance.Game_TogglePlayerWindows(GameState.CatalogueWindow);

            TopMenusBgToggle(menuIdOrder);
        }
        
        /// <summary>
        /// Repeated level-ups cancel the pending close first, so the window stays open for a full 5
        /// seconds after the last one. _lastHealthDif is reset to 0 so the health update below
        /// counts as a change and starts the effect bar.
        /// </summary>
        public void NewLevelUpShow()
        {
            uiNewLevelUpWindow.SetActive(true);
            audioNewLevelUp.Play();
            CancelInvoke(nameof(CloseNewLevelUpShow));
            Invoke(nameof(CloseNewLevelUpShow), 5f);

            _lastHealthDif = 0;
            UpdateHealth(GameManager.Instance.GetPlayerCharacterData.GetCurrentHealth, 
                GameManager.Instance.GetPlayerCharacterData.GetMaxHealth);
        }

        void CloseNewLevelUpShow()
        {
            uiNewLevelUpWindow.SetActive(false);
        }
        
        /// <summary>
        /// The label is built from the localized "skillLevelUp" text and a key made of
        /// uiSkillTxtName plus the skill's enum value, and it closes 5 seconds after the most
        /// recent skill level-up.
        /// </summary>
        public void NewSkillUpShow(SkillType skillToLevel)
        {
            uiNewSkillLvUpWindow.SetActive(true);
            uiSkillLvUpName.text = $"{Language_GetTextById("skillLevelUp")}\n" + Language_GetTextById(uiSkillTxtName + (int)skillToLevel);
            
            audioNewLevelUp.Play();
            CancelInvoke(nameof(CloseNewSkillLevelUpShow));
            Invoke(nameof(CloseNewSkillLevelUpShow), 5f);
        }

        void CloseNewSkillLevelUpShow()
        {
            uiNewSkillLvUpWindow.SetActive(false);
        }
    }
}
