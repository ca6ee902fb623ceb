/*
 * Runs the merchant, vehicle shop and player stats parts of the HUD. Each item row is filled by a
 * Trade…ItemUi method. Selecting a row goes through ReadItemDataAndReturn, which fills the shared
 * details panel and records the selection in lastSavedItemSelected and _lastItemSelectedInv. The
 * selecting method then sets buy or sell mode in _uiTradeTempIsBuying and resets the quantity
 * slider, and each slider change reprices from those fields. Buy and sell store the traded item's
 * ids so the row refresh can reselect it once. The vehicle shop keeps its own selection in
 * tempVehicleToTrade, which TradeVehicleSelect must set before buy, confirm or the bought toggle
 * run.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameGrid;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.InteractSystem;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Vehicles;
using Rewired;
using Rewired.Integration.UnityUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public partial class PlayerHud : JokerBehaviour
    {

        
        #region Trader
        
        /// <summary>
        /// Fills one row on the player's side of the trade window from a saved item. After a buy or
        /// sell, the row whose unique id matches lastUniqueItemIdSelected is fully reselected, so
        /// the details panel and slider come back on the item just traded.
        /// </summary>
        public void TradeUpdateInventoryItemUi(int arrayOrder, ItemSaveData itemSaved, ItemData itemRef)
        {
            // Items equipped on the body get no visible row, so they can't be picked from this
            // list.
            uiTradeInventoryItems[arrayOrder].gameObject.SetActive(!itemSaved.IsEquippedInBody);
            uiTradeInventoryHandlers[arrayOrder].SetupItemData(itemSaved, itemRef, itemSaved.GetQuantity, false, false,
                true, false, false, false);

            // Most rows stop here. Only the row holding the remembered unique id goes on to
            // reselect.
            if (lastUniqueItemIdSelected != itemSaved.GetUniqueSystemId)
            {
                return;
            }
            TradeSelectInventoryItem(itemSaved, false);
            // The marker is reset to -1 so the reselection happens once, not on every later
            // refresh.
            lastUniqueItemIdSelected = -1;
        }

        /// <summary>
        /// Fills one row of the merchant's stock from item data only. There is no saved instance,
        /// so the row always shows a fixed quantity of 99 and is matched by item data id rather
        /// than unique id.
        /// </summary>
        public void TradeUpdateChestItemUi(int arrayOrder, ItemData itemRef)
        {
            uiTradeChestItems[arrayOrder].gameObject.SetActive(true);
            uiTradeChestHandlers[arrayOrder].SetupItemData(null, itemRef, 99, false, false, false, true, false, false);

            if (lastItemIdSelected != itemRef.GetItemDataId)
            {
                return;
            }
            // This must run before the -1 reset below, because the remembered id is the argument.
            TradeSelectChestItem(lastItemIdSelected, false);
            lastItemIdSelected = -1;
        }

        /// <summary>
        /// Shows a player-owned item in the trade details panel (trading mode 2, sell labels). With
        /// highlightOnly the panel text is filled and nothing else changes. A full selection
        /// switches the window to sell mode, with the slider bounded by the stack: 7 owned gives a
        /// range of 1 to 7, starting at 1.
        /// </summary>
        public void TradeSelectInventoryItem(ItemSaveData item, bool highlightOnly)
        {
            ReadItemDataAndReturn(uiTradeDetailsData, item, 2, highlightOnly);

            if (highlightOnly)
            {
                return;
            }
            
            uiTradeBuyButton.SetActive(false);
            uiTradeSellButton.SetActive(true);
            _uiTradeQtySlider.gameObject.SetActive(true);
            // The flag must be set before TradeSetSlider, because that call reprices using it.
            // Setting it after would price the first quantity as a purchase.
            _uiTradeTempIsBuying = false;
            TradeSetSlider(1, item.GetQuantity);
            _uiTradeQtyBg.SetActive(true);
        }

        /// <summary>
        /// Shows a merchant item by asking GameManager for a temporary cloned saved item for the
        /// id, since the details code needs an ItemSaveData. Trading mode 1 shows buy labels. A
        /// full selection arms buy mode with a quantity range of 1 to 100.
        /// </summary>
        public void TradeSelectChestItem(int itemId, bool highlightOnly)
        {
            var newClonedTempItem = GameManager.Instance.GetItemClonedTempFromId(itemId);
            ReadItemDataAndReturn(uiTradeDetailsData, newClonedTempItem, 1, highlightOnly);
            if (highlightOnly)
            {
                return;
            }

            uiTradeBuyButton.SetActive(true);
            uiTradeSellButton.SetActive(false);
            _uiTradeQtySlider.gameObject.SetActive(true);
            // Set before TradeSetSlider for the same reason as in the sell path: the price
            // computed inside it depends on this flag.
            _uiTradeTempIsBuying = true;
            TradeSetSlider(1, 100);
            _uiTradeQtyBg.SetActive(true);
        }

        /// <summary>
        /// Resets the quantity control to 1 within min to max and prices that single unit. The text
        /// is written directly because setting the value may not raise the slider's change event if
        /// it was already 1.
        /// </summary>
        private void TradeSetSlider(int min, int max)
        {
            _uiTradeQtyText.text = "1";
            _uiTradeQtySlider.minValue = min;
            _uiTradeQtySlider.maxValue = max;
            _uiTradeQtySlider.value = 1f;
            TradeSetItemBaseValue();
        }

        /// <summary>
        /// Keeps the quantity label and total price in step with the slider's current value. The
        /// float value is printed as is, so a whole-number slider shows e.g. "3".
        /// </summary>
        public void TradeSliderUpdate()
        {
            _uiTradeQtyText.text = _uiTradeQtySlider.value.ToString();
            TradeSetItemBaseValue();
        }

        /// <summary>
        /// Bag levels print as two digits (5 becomes "05", 12 stays "12"). Slot masks with an index
        /// below max are turned on and the rest off: with max 12 and 20 masks, masks 0–11 are on
        /// and 12–19 off.
        /// </summary>
        public void TradeSetInventoryAndCoins(int current, int max, int coins)
        {
            uiTradeInvBagLevelCurrent.text = current.ToString("00");
            uiTradeInvBagLevelMax.text = max.ToString("00");
            uiTradeInvCoins.text = "$" + coins;

            for (int i = 0; i < uiTradeInvSlotMasks.Length; i++)
            {
                uiTradeInvSlotMasks[i].ToggleSlot(i < max);
            }
        }

        /// <summary>
        /// Hides the trade controls and window and plays the close sound. The selection fields are
        /// left as they are, so the next full selection overwrites them.
        /// </summary>
        public void TradeClose()
        {
            uiTradeBuyButton.SetActive(false);
            uiTradeSellButton.SetActive(false);
            _uiTradeQtySlider.gameObject.SetActive(false);
            _uiTradeQtyBg.SetActive(false);
            uiTradeWindow.SetActive(false);
            audioInventoryClose.Play();
        }

        /// <summary>
        /// Sells the selected quantity of lastSavedItemSelected. The quantity is the slider value
        /// truncated to int. The unique id is stored before the sale so the refreshed inventory
        /// rows can reselect the same stack if it still exists.
        /// </summary>
        public void TradeSellItem()
        {
            if (lastSavedItemSelected == null)
            {
                Debug.Log("ERROR: item NOT found to SELL!");
                return;
            }
            
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            GameManager.Instance.TradeSellItem(lastSavedItemSelected, (int)_uiTradeQtySlider.value);
            // Clears the details panels and popup, then moves focus back to the first trade entry.
            CloseAllInventoryDetailsWindows();
            CloseTradeItemPopup();
            SelectFirstTradeItem();
        }

        /// <summary>
        /// Buys the selected quantity. With no selection, the item currently held by BZDragHandler
        /// is used instead. Both the data id (for the merchant rows) and the unique id (for the
        /// player rows) are remembered so either list can reselect it after refresh.
        /// </summary>
        public void TradeBuyItem()
        {
            if (lastSavedItemSelected == null)
            {
                var mouseItem = BZDragHandler.itemHandler;
                if (mouseItem != null)
                {
                    Debug.Log("last save item " + mouseItem);
                    lastSavedItemSelected = mouseItem.itemSaveData;
                    
                }
                else
                {
                    Debug.Log("ERROR: item NOT found to BUY from trader!");
                    return;
                }
            }
            lastItemIdSelected = lastSavedItemSelected.GetItemDataId;
            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            GameManager.Instance.TradeBuyItem(lastSavedItemSelected, (int)_uiTradeQtySlider.value);
            CloseAllInventoryDetailsWindows();
            CloseTradeItemPopup();
            SelectFirstTradeItem();
        }

        /// <summary>
        /// Sets only the selection reference. The details panel, _lastItemSelectedInv and the
        /// slider are not touched.
        /// </summary>
        public void SetItemSelected(ItemSaveData data)
        {
            lastSavedItemSelected = data;
        }
        
        /// <summary>
        /// Buys a given item at the current slider quantity. It records the selection and both ids
        /// the same way the parameterless overload does, then closes the panels and refocuses the
        /// first entry.
        /// </summary>
        public void TradeBuyItem(ItemSaveData itemSaveData)
        {
            if (itemSaveData == null)
            {
                Debug.Log("ERROR: item NOT found to BUY from trader!");
                return;
            }
            
            lastSavedItemSelected = itemSaveData;
            lastItemIdSelected = itemSaveData.GetItemDataId;
            lastUniqueItemIdSelected = itemSaveData.GetUniqueSystemId;
            GameManager.Instance.TradeBuyItem(itemSaveData, (int)_uiTradeQtySlider.value);
            CloseAllInventoryDetailsWindows();
            CloseTradeItemPopup();
            SelectFirstTradeItem();
        }

        /// <summary>
        /// Recomputes the total trade price. It does nothing until a full selection has set
        /// _lastItemSelectedInv. The slider value is rounded before GameManager combines it with
        /// the item's worth and the buy/sell flag, so 2.6 is priced as 3. The result is kept in
        /// _uiTradeBaseItemValueSel and shown with a "$" prefix.
        /// </summary>
        private void TradeSetItemBaseValue()
        {
            if (_lastItemSelectedInv == null)
            {
                return;
            }
            _uiTradeBaseItemValueSel = GameManager.Instance.TradeGetItemWorthValue(_uiTradeTempIsBuying,
                _lastItemSelectedInv.GetWorthValue, (int)Mathf.Round(_uiTradeQtySlider.value));
            _uiTradeItemsValue.text = "$" + _uiTradeBaseItemValueSel;
        }

        /// <summary>
        /// Opens the vehicle shop. All handler rows are hidden, then one row is enabled per vehicle
        /// in the list's order. The list must hold at least one vehicle and no more than there are
        /// handlers, because element 0 is selected and focused at the end.
        /// </summary>
        public void TradeVehicleOpen(VehicleData[] listOfVehicles)
        {
            for (var i = 0; i < uiTradeVehicleHandlers.Length; i++)
            {
                uiTradeVehicleHandlers[i].gameObject.SetActive(false);
            }

            for (var i = 0; i < listOfVehicles.Length; i++)
            {
                uiTradeVehicleHandlers[i].SetupData(listOfVehicles[i]);
                uiTradeVehicleHandlers[i].gameObject.SetActive(true);
            }

            // Reset comes before TradeVehicleSelect: reset disables buy and hides the details, and
            // the select call below turns them back on for the first vehicle.
            audioInventoryOpen.Play();
            TradeVehicleReset();
            uiTradeVehicleWindow.SetActive(true);
            TradeVehicleSelect(listOfVehicles[0]);
            // Giving the first row's Button focus lets controller navigation start from it.
            uiTradeVehicleHandlers[0].GetComponent<Button>().Select();
        }

        /// <summary>
        /// Hides the shop and details windows. tempVehicleToTrade keeps its value until the next
        /// selection.
        /// </summary>
        public void TradeVehicleClose()
        {
            uiTradeVehicleWindow.SetActive(false);
            uiTradeVehicleDetailsWindow.SetActive(false);
            audioInventoryClose.Play();
        }

        /// <summary>
        /// Re-reads the player's coins and returns the shop to its unselected state: buy disabled,
        /// details hidden, and both purchase confirmations closed.
        /// </summary>
        private void TradeVehicleReset()
        {
            var playerCoins = GameManager.Instance.GetPlayerCharacterData.GetCoins;
            uiTradeVehiclePlayerCoins.text = "$" + playerCoins;
            uiTradeVehicleBuyBtn.interactable = false;
            uiTradeVehicleDetailsWindow.SetActive(false);
            uiTradeVehicleConfirmBoat.SetActive(false);
            uiTradeVehicleConfirmBuy.SetActive(false);
        }

        /// <summary>
        /// Stores the chosen vehicle and fills the details window. Type and description texts come
        /// from keys built from the enum's integer value. A fuel capacity of 0 or less shows "---".
        /// The price is green and buying is allowed when coins are at least the worth: 500 coins
        /// for a 500 vehicle is green and enabled, 499 is red and disabled.
        /// </summary>
        public void TradeVehicleSelect(VehicleData sVehicle)
        {
            var coinColor = "<color=green>";
            var playerCoins = GameManager.Instance.GetPlayerCharacterData.GetCoins;
            tempVehicleToTrade = sVehicle;
            uiTradeVehicleName.text = Language_GetTextById(tempVehicleToTrade.GetLocalizationName);
            uiTradeVehicleType.text = Language_GetTextById("vehicleType_" + (int)tempVehicleToTrade.GetVehicleType);
            if (tempVehicleToTrade.GetFuelCapacity > 0f)
            {
                uiTradeVehicleFuel.text = tempVehicleToTrade.GetFuelCapacity + " L";
            }
            else
            {
                uiTradeVehicleFuel.text = "---";
            }

            uiTradeVehicleResistance.text = tempVehicleToTrade.GetMaxResistance + "/" + tempVehicleToTrade.GetMaxResistance;
            if (playerCoins < tempVehicleToTrade.GetWorthValue)
            {
                coinColor = "<color=red>";
                uiTradeVehicleBuyBtn.interactable = false;
            }
            else
            {
                uiTradeVehicleBuyBtn.interactable = true;
            }
            uiTradeVehicleCosts.text = coinColor + "$" + tempVehicleToTrade.GetWorthValue + "</color>";
            uiTradeVehicleDescr.text = Language_GetTextById("vehicleDescr_" + (int)tempVehicleToTrade.GetVehicleType);
            uiTradeVehiclePicture.sprite = tempVehicleToTrade.GetPicture;
            uiTradeVehicleDetailsWindow.SetActive(true);
            audioItemSelect.Play();
        }

        /// <summary>
        /// Only boats go on to a confirmation. Other vehicle types play the can't-use sound. When
        /// the world save already holds a boat, the boat confirmation panel opens; otherwise the
        /// plain purchase confirmation does.
        /// </summary>
        public void TradeVehicleBuy()
        {
            audioItemSelect.Play();
            if(tempVehicleToTrade.GetVehicleType == VehicleType.Boat)
            {
                var gmData = GameManager.Instance.GetSavedDataWorld;
                if (gmData.VehicleGetBoat() != null)
                {
                    uiTradeVehicleConfirmBoat.SetActive(true);
                }
                else
                {
                    uiTradeVehicleConfirmBuy.SetActive(true);
                }
            }
            else
            {
                audioItemCantUse.Play();
            }
        }

        /// <summary>
        /// Performs the purchase of tempVehicleToTrade through GameManager. Reset runs afterwards
        /// so the coin label is read again and the confirmation panels close, and then the bought
        /// window for the vehicle's type is shown.
        /// </summary>
        public void TradeVehicleBuyConfirm()
        {
            Debug.Log("Player confirmed to buy a new vehicle/boat!");
            GameManager.Instance.TradeBuyBoat(tempVehicleToTrade, true);
            audioTrade.Play();
            TradeVehicleReset();
            TradeVehicleBoughtToggle(true);
        }

        /// <summary>
        /// Closes both confirmations without buying. The selection and details window stay as they
        /// were.
        /// </summary>
        public void TradeVehicleBuyCancel()
        {
            uiTradeVehicleConfirmBoat.SetActive(false);
            uiTradeVehicleConfirmBuy.SetActive(false);
            audioItemSelect.Play();
        }

        /// <summary>
        /// Boats use their own bought panel. Every other type uses the shared bought window.
        /// </summary>
        public void TradeVehicleBoughtToggle(bool setValue)
        {
            if (tempVehicleToTrade.GetVehicleType == VehicleType.Boat)
            {
                uiTradeVehicleBoatBought.SetActive(setValue);
            }
            else
            {
                uiTradeVehicleBoughtWindow.SetActive(setValue);
            }
        }
        #endregion

        #region Player

        /// <summary>
        /// Fills the stats screen from a save. The title key uses level minus one below level 10
        /// (level 1 gives suffix 0, level 9 gives 8), and every level from 10 up uses suffix 9.
        /// Bars 1–3 are ratios of current to maximum. Bars 4–9 take the six buffer values, stored
        /// as 0–100 percentages, divided by 100. Bar 0 is not set here.
        /// </summary>
        public void UpdatePlayerStats(SaveDataPlayer saveData)
        {
            UpdatePlayerAtkDefStats();
            uiPlayerStats.playerName.text = saveData.GetPlayerDataName;

            if (saveData.GetCharacterData.GetLevel < 10)
            {
                uiPlayerStats.playerTitle.text = Language_GetTextById(localizationPlayerTitle + (saveData.GetCharacterData.GetLevel - 1));
            }
            else
            {
                uiPlayerStats.playerTitle.text = Language_GetTextById(localizationPlayerTitle + 9);
            }
            
            uiPlayerStats.coins.text = "$ " + saveData.GetCharacterData.GetCoins;
            uiPlayerStats.level.text = saveData.GetCharacterData.GetLevel.ToString();
            var xpPoints = saveData.GetCharacterData.GetLevelXpPoints;
            uiPlayerStats.xpPoints.text = xpPoints + " / " + saveData.GetCharacterData.GetLevelXpPointsToNextLevel;
            // The float cast keeps the ratio fractional: 150 of 300 XP fills half the bar.
            uiPlayerStats._statsBars[1].fillAmount = (float)xpPoints / saveData.GetCharacterData.GetLevelXpPointsToNextLevel;
            var currentHealth = saveData.GetCharacterData.GetCurrentHealth;
            // "f0" rounds the current value, so 47.6 health of 100 reads "48 /  100".
            uiPlayerStats.health.text = currentHealth.ToString("f0") + " /  " + saveData.GetCharacterData.GetMaxHealth;
            uiPlayerStats._statsBars[2].fillAmount = currentHealth / saveData.GetCharacterData.GetMaxHealth;
            var currentStamina = saveData.GetCharacterData.GetCurrentStamina;
            uiPlayerStats.stamina.text = currentStamina.ToString("f0") + " /  " + saveData.GetCharacterData.GetMaxStamina;
            uiPlayerStats._statsBars[3].fillAmount = currentStamina / saveData.GetCharacterData.GetMaxStamina;
            // Buffer slots by index: 0 poisoned, 1 hungry, 2 thirsty, 3 tired, 4 well fed, 5 well
            // rested. The format keeps one decimal and a literal percent sign, so 42.37 shows
            // "42.4%".
            var poisonedValue = saveData.GetCharacterData.GetBuffersList[0];
            uiPlayerStats.poisoned.text = poisonedValue.ToString("0.0'%'");
            uiPlayerStats._statsBars[4].fillAmount = poisonedValue/100;
            var hungryValue = saveData.GetCharacterData.GetBuffersList[1];
            uiPlayerStats.hungry.text = hungryValue.ToString("0.0'%'");
            uiPlayerStats._statsBars[5].fillAmount = hungryValue/100;
            var thirstyValue = saveData.GetCharacterData.GetBuffersList[2];
            uiPlayerStats.thirsty.text = thirstyValue.ToString("0.0'%'");
            uiPlayerStats._statsBars[6].fillAmount = thirstyValue/100;
            var tiredValue = saveData.GetCharacterData.GetBuffersList[3];
            uiPlayerStats.tired.text = tiredValue.ToString("0.0'%'");
            uiPlayerStats._statsBars[7].fillAmount = tiredValue/100;
            var wellFedValue = saveData.GetCharacterData.GetBuffersList[4];
            uiPlayerStats.wellFed.text = wellFedValue.ToString("0.0'%'");
            uiPlayerStats._statsBars[8].fillAmount = wellFedValue/100;
            var wellRestedValue = saveData.GetCharacterData.GetBuffersList[5];
            uiPlayerStats.wellRested.text = wellRestedValue.ToString("0.0'%'");
            uiPlayerStats._statsBars[9].fillAmount = wellRestedValue/100;

            // statsList needs at least as many labels as the save has general stats, because the
            // loop is bounded by the save's array.
            for (var i = 0; i < saveData.GetGeneralStats.Length; i++)
            {
                uiPlayerStats.statsList[i].text = saveData.GetGeneralStats[i].ToString("f0");
            }
        }

        /// <summary>
        /// Shows attack as "min - max" damage and defense with a leading plus sign, all read live
        /// from GameManager.
        /// </summary>
        public void UpdatePlayerAtkDefStats()
        {
            _uiStatsAtkPower.text = GameManager.Instance.GetPlayerMinDamage() + " - " + GameManager.Instance.GetPlayerMaxDamage();
            _uiStatsDefense.text = "+" + GameManager.Instance.GetPlayerDefense();
        }

        /// <summary>
        /// Hides all four detail panels: inventory, storage, trade and shop.
        /// </summary>
        public void CloseAllInventoryDetailsWindows()
        {
            uiItemDetailsWindow.SetActive(false);
            uiStorageDetailsWindow.SetActive(false);
            uiTradeDetailsWindow.SetActive(false);
            uiShopItemDetailsWindow.SetActive(false);
        }

        /// <summary>
        /// Fills a details panel for a saved item. Trading mode 1 is buying, 2 is selling, and any
        /// other value is the plain inventory view. Highlighting only writes the texts. A full
        /// selection also records the item, sets the drop slider and decides which action buttons
        /// and quick slots are usable. The method does nothing while an item is being dragged.
        /// </summary>
        private void ReadItemDataAndReturn(UiItemDetails detailsInUi, ItemSaveData itemSaved,
            int trading, bool isHighlighting)
        {
            // During a drag the panel and selection are left unchanged.
            if (BZDragHandler.itemHandler != null)
            {
                return;
            }

            var onlyItemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

            _lastItemDetails = detailsInUi;
            // This runs before the new item is stored, so it checks the previous selection: its
            // buttons are cleared only if that stack has run out.
            CloseButtonsFromItemDetails(false);
            // Navigation mode None is kept ready for items that can't go in quick slots, so a
            // controller can't move into the drop slider for them.
            Navigation onSliderNavigationFalse;
            onSliderNavigationFalse = new Navigation();
            onSliderNavigationFalse.mode = Navigation.Mode.None;
            
            if (!isHighlighting)
            {
                // The trade price reads _lastItemSelectedInv, and sell/buy read
                // lastSavedItemSelected, so both are set together.
                lastSavedItemSelected = itemSaved;
                _lastItemSelectedInv = onlyItemData;
                if (detailsInUi.UiItemSelected != null)
                {
                    detailsInUi.UiItemSelected.SetActive(true);
                    detailsInUi.UiItemImgSelected.sprite = onlyItemData.GetPicture;
                }

                //Show Repair Button
                if (!onlyItemData.IsAnimalWater && !onlyItemData.CanWaterPlants && !onlyItemData.CanStoreWaterToDrink)
                {
                    _uiInventoryRepairBtn.SetActive(itemSaved.GetItemType == ItemType.Tool || itemSaved.GetItemType == ItemType.Weapon);
                }

                // The drop amount can range from one up to the whole stack.
                Inventory_SetDropSlider(1, itemSaved.GetQuantity);
            }

            
            var damageFormat = "0.0";
            detailsInUi.ItemName.text = Language_GetItemName(onlyItemData.GetLocalizationNameId, onlyItemData.IsSuperSeed);
            detailsInUi.ItemType.text = Language_GetTextById(localizationItemTypeName + onlyItemData.GetItemType);
            if (!isHighlighting)
            {
                // Quick slots and slider navigation are re-enabled on every full selection. The
                // type branches below switch them off again for items that can't be slotted.
                for (var i = 0; i < uiQuickSlotButtons.Length; i++)
                {
                    uiQuickSlotButtons[i].interactable = true;
                }
                _uiInventoryDropSlider.navigation = _uiInventoryDropSliderNavigation;
                
            }
            // In trade mode the value row shows the sell or worth label and GameManager's real
            // price for that direction. Outside trading, the plain worth text is used instead.
            if (trading == 1 || trading == 2)
            {
                uiTradeWorthValueLabel.text = trading == 2 ? Language_GetTextById("sellValue") : Language_GetTextById("worthValue");
                var realValue = GameManager.Instance.TradeGetRealBuyValue(trading == 1 , onlyItemData.GetWorthValue);
                uiTradeRealValueTxt.text = "$ " + realValue.ToString("0.00");
            }
            else
            {
                // For stacks the unit worth is followed by a highlighted total: worth 2.5 with 4
                // items reads "$ 2.50 ($ 10.00)".
                if (itemSaved.GetQuantity > 1)
                {
                    detailsInUi.WorthValue.text = "$ " + onlyItemData.GetWorthValue.ToString("0.00") +
                                                  GameManager.Instance.GetChatFeaturedColor + " ($ " + (onlyItemData.GetWorthValue * itemSaved.GetQuantity).ToString("0.00") + ")</color>";
                }
                else
                {
                    detailsInUi.WorthValue.text = "$ " + onlyItemData.GetWorthValue.ToString("0.00");
                }
            }
            
            detailsInUi.Description.text = Language_GetItemDescription(onlyItemData.GetLocalizationNameId);
            // Meal, drop-lock and crop lines are appended, so one item can gain several extra
            // description lines.
            if (onlyItemData.IsMealTrigger)
            {
                detailsInUi.Description.text += "\n" + Language_GetTextById("mealTrigger");
            }
            if (onlyItemData.IsDropLocked)
            {
                detailsInUi.Description.text += "\n" + Language_GetTextById("cantDrop");
            }

            if (onlyItemData.CanBePlanted)
            {
                detailsInUi.Description.text += "\n" + Language_GetTextById("daysToHarvest") + ": " + onlyItemData.CropDaysToHarvest + ", " + Language_GetTextById("quantity") + ": " + onlyItemData.CropQtyToHarvest;
            }
            
            // The resistance row means different things by item: days left before spoiling, the
            // water level for containers, or wear for everything else.
            if (onlyItemData.CanSpoil)
            {
                detailsInUi.ResistanceLabel.text = Language_GetTextById("spoil");
                // The test uses the raw value but the text is rounded by "f0", so 2.6 days shows
                // "3 days" and is still highlighted.
                if (itemSaved.GetResistanceLeft < 3)
                {
                    detailsInUi.Resistance.text = GameManager.Instance.GetChatFeaturedColor +
                                                  itemSaved.GetResistanceLeft.ToString("f0") + " " +
                                                  Language_GetTextById("days") + "</color>";
                }
                else
                {
                    detailsInUi.Resistance.text = itemSaved.GetResistanceLeft.ToString("f0") + " " + Language_GetTextById("days");
                }
            }
            else if (onlyItemData.CanWaterPlants || onlyItemData.IsAnimalWater || onlyItemData.CanStoreWaterToDrink)
            {
                detailsInUi.ResistanceLabel.text = Language_GetTextById("waterInside");
                // Water at 20 percent or less is highlighted, so exactly 20 counts as low.
                if (itemSaved.GetResistanceLeft <= 20f)
                {
                    detailsInUi.Resistance.text = GameManager.Instance.GetChatFeaturedColor +
                                                  itemSaved.GetResistanceLeft.ToString("f0") + " %</color>";
                }
                else
                {
                    detailsInUi.Resistance.text = itemSaved.GetResistanceLeft.ToString("f0") + " %";
                }
            }
            else
            {
                detailsInUi.ResistanceLabel.text = Language_GetTextById("resistance");
                detailsInUi.Resistance.text = itemSaved.GetResistanceLeft.ToString("f0") + "%";
            }

            // Resource-like types show no power value. Use stays on only for map treasures.
            if (onlyItemData.GetItemType == ItemType.Resource || onlyItemData.GetItemType == ItemType.Material ||  
                    onlyItemData.GetItemType == ItemType.Insect ||  onlyItemData.GetItemType == ItemType.Treasure ||  
                        onlyItemData.GetItemType == ItemType.Goods)
            {
                detailsInUi.DamageLabel.text = Language_GetTextById("various");
                detailsInUi.Damage.text = "---";
                if (!isHighlighting)
                {
                    detailsInUi.ButtonDrop.SetActive(true);
                    detailsInUi.ButtonUse.SetActive(onlyItemData.IsMapTreasure);

                    //Close if personal item
                    if (!onlyItemData.GetCanBeFuel && !onlyItemData.IsAnimalFood && !onlyItemData.CanCollectMilk && !onlyItemData.IsFertilizer && 
                        !onlyItemData.CanStoreWaterToDrink && !onlyItemData.CanRepairVehicles && !onlyItemData.CanBePlanted && !onlyItemData.IsPetFood)
                    {
                        // Quick slots are closed unless the item has one of the listed functional
                        // flags.
                        for (var i = 0; i < uiQuickSlotButtons.Length; i++)
                        {
                            uiQuickSlotButtons[i].interactable = false;
                        }

                        _uiInventoryDropSlider.navigation = onSliderNavigationFalse;
                    }
                }
            }
            else if (onlyItemData.GetItemType == ItemType.Special)
            {
                // Special items show no power value at all.
                detailsInUi.DamageLabel.text = "---";
                detailsInUi.Damage.text = "---";
                if (!isHighlighting)
                {
                    // If is common special item
                    if (onlyItemData.GetGiftPackageType == GiftPackageType.None)
                    {
                        detailsInUi.ButtonDrop.SetActive(false);
                        detailsInUi.ButtonUse.SetActive(false);
                        // Work contracts and wedding rings are the only common special items that
                        // can be dropped or quick-slotted.
                        if (onlyItemData.IsWorkContract || onlyItemData.IsWeddingRing)
                        {
                            detailsInUi.ButtonDrop.SetActive(true);
                            //ENABLE quick slots and drop!
                            for (var i = 0; i < uiQuickSlotButtons.Length; i++)
                            {
                                uiQuickSlotButtons[i].interactable = true;
                            }
                            _uiInventoryDropSlider.navigation = _uiInventoryDropSliderNavigation;
                        }
                        else
                        {
                            for (var i = 0; i < uiQuickSlotButtons.Length; i++)
                            {
                                uiQuickSlotButtons[i].interactable = false;
                            }

                            _uiInventoryDropSlider.navigation = onSliderNavigationFalse;
                        }
                    }
                    else
                    {
                        // Gift packages can be dropped but not used from this panel.
                        detailsInUi.ButtonDrop.SetActive(true);
                        detailsInUi.ButtonUse.SetActive(false);
                    }
                }
            }
            else
            {
                // Each remaining type sets its label and number format. The power value itself is
                // written once after the branches.
                if (onlyItemData.GetItemType == ItemType.Food)
                {
                    detailsInUi.DamageLabel.text = Language_GetTextById("hungryRestore");
                    damageFormat = "0.0 '%'";
                    if (!isHighlighting)
                    {
                        detailsInUi.ButtonDrop.SetActive(true);
                        detailsInUi.ButtonUse.SetActive(true);
                    }
                }
                else if (onlyItemData.GetItemType == ItemType.Drink)
                {
                    detailsInUi.DamageLabel.text = Language_GetTextById("thirstyRestore");
                    // Drinks show a whole percentage, while food and medicine keep one decimal.
                    damageFormat = "0 '%'";
                    if (!isHighlighting)
                    {
                        detailsInUi.ButtonDrop.SetActive(true);
                        detailsInUi.ButtonUse.SetActive(true);
                    }
                }
                else if (onlyItemData.GetItemType == ItemType.Medicine)
                {
                    // Medicine that cures sickness shows "---" as its label instead of a health
                    // value.
                    if (!onlyItemData.GetCanCureSickness)
                    {
                        detailsInUi.DamageLabel.text = Language_GetTextById("healthRestore");
                    }
                    else
                    {
                        detailsInUi.DamageLabel.text = "---";
                    }

                    damageFormat = "0.0 '%'";
                    if (!isHighlighting)
                    {
                        detailsInUi.ButtonDrop.SetActive(true);
                        detailsInUi.ButtonUse.SetActive(true);
                    }
                }
                else if (onlyItemData.GetItemType == ItemType.Tool)
                {
                    detailsInUi.DamageLabel.text = Language_GetTextById("power");
                    if (!isHighlighting)
                    {
                        detailsInUi.ButtonDrop.SetActive(true);
                        detailsInUi.ButtonUse.SetActive(false);

                    }

                }
                else if (onlyItemData.GetItemType == ItemType.Weapon)
                {
                    detailsInUi.DamageLabel.text = Language_GetTextById("damage");
                    if (!isHighlighting)
                    {
                        detailsInUi.ButtonDrop.SetActive(true);
                        detailsInUi.ButtonUse.SetActive(false);
                    }
                }
                
                else if (onlyItemData.GetItemType == ItemType.Hat || onlyItemData.GetItemType == ItemType.Clothes || onlyItemData.GetItemType == ItemType.Boots 
                    || onlyItemData.GetItemType == ItemType.Accessory)
                {
                    // Wearables show defense as a percentage and are kept out of quick slots.
                    detailsInUi.DamageLabel.text = Language_GetTextById("defense");
                    damageFormat = "0.0 '%'";
                    if (!isHighlighting)
                    {
                        detailsInUi.ButtonDrop.SetActive(true);
                        detailsInUi.ButtonUse.SetActive(false);

                        for (var i = 0; i < uiQuickSlotButtons.Length; i++)
                        {
                            uiQuickSlotButtons[i].interactable = false;
                        }

                        _uiInventoryDropSlider.navigation = onSliderNavigationFalse;
                    }

                }
                else if (onlyItemData.GetItemType == ItemType.Bag)
                {
                    // Bags show their item capacity and are kept out of quick slots.
                    detailsInUi.DamageLabel.text = Language_GetTextById("bagItemAmount");
                    if (!isHighlighting)
                    {
                        detailsInUi.ButtonDrop.SetActive(true);
                        detailsInUi.ButtonUse.SetActive(false);
                        for (var i = 0; i < uiQuickSlotButtons.Length; i++)
                        {
                            uiQuickSlotButtons[i].interactable = false;
                        }

                        _uiInventoryDropSlider.navigation = onSliderNavigationFalse;
                    }
                }

                // Water and milk containers override whatever label their type branch set, and
                // show "---" instead of a power.
                if (onlyItemData.CanWaterPlants || onlyItemData.IsAnimalWater || onlyItemData.CanCollectMilk || onlyItemData.CanStoreWaterToDrink)
                {
                    detailsInUi.DamageLabel.text = Language_GetTextById("various");
                    detailsInUi.Damage.text = "---";
                }
                else
                {
                    // The absolute value is shown with the chosen format, so a base power of -15
                    // with "0.0 '%'" reads "15.0 %".
                    detailsInUi.Damage.text = Mathf.Abs(onlyItemData.GetBasePower).ToString(damageFormat);
                }
            }

            // Equipped items can only be unequipped: drop and delete are hidden for them.
            // Unequipped items get delete, and an equip button when they can be worn.
            if (!isHighlighting)
            {
                if (itemSaved.IsEquippedInBody)
                {
                    detailsInUi.ButtonDrop.SetActive(false);
                    detailsInUi.EquipButton.SetActive(false);
                    detailsInUi.UnequipButton.SetActive(true);
                    detailsInUi.ButtonDelete.SetActive(false);
                }
                else
                {
                    detailsInUi.EquipButton.SetActive(onlyItemData.IsEquippableOnBody);
                    detailsInUi.UnequipButton.SetActive(false);
                    detailsInUi.ButtonDelete.SetActive(true);
                }
            }

            // All three detail windows are activated on every call, highlight or not.
            uiItemDetailsWindow.SetActive(true);
            uiStorageDetailsWindow.SetActive(true);
            uiTradeDetailsWindow.SetActive(true);
            
            // The select sound plays only on a full selection, not on a highlight.
            if (!isHighlighting)
            {
                audioItemSelect.Play();
            }
        }


        /// <summary>
        /// Drops the selection and hides its action buttons, the repair button and the inventory
        /// popup. This happens when forced or when the selected stack's quantity is zero or below,
        /// for example after the last unit is sold. With no selection it does nothing.
        /// </summary>
        private void CloseButtonsFromItemDetails(bool forceClose)
        {
            if (lastSavedItemSelected != null && (lastSavedItemSelected.GetQuantity <= 0 || forceClose))
            {
               
                lastSavedItemSelected = null;
                if (_lastItemDetails != null)
                {
                    _lastItemDetails.ButtonDrop.SetActive(false);
                    _lastItemDetails.ButtonDelete.SetActive(false);
                    _lastItemDetails.ButtonUse.SetActive(false);
                    _lastItemDetails.EquipButton.SetActive(false);
                    _lastItemDetails.UnequipButton.SetActive(false);
                    _uiInventoryRepairBtn.SetActive(false);
                    CloseInventoryPopup();
                }
            }
        }

        /// <summary>
        /// Stores the character data and minimum slot count in fields, then calls
        /// InventorySelectSubMenu with 99, so the fields are already set when that call runs.
        /// </summary>
        public void InventoryUpdateList(CharacterData pData, int invMinSlots)
        {
            temporaryPlayerData = pData;
            temporaryMinInvSlots = invMinSlots;
            InventorySelectSubMenu(99);
        }
        #endregion
    }
}
