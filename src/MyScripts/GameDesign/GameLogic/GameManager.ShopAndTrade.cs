using System;
using System.Collections;
using System.Collections.Generic;
using MyScripts.Achievements;
using MyScripts.Core;
using MyScripts.GameCore;
using MyScripts.GameDesign.Audio;
using MyScripts.GameDesign.Building;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.FarmingSystem;
using MyScripts.GameDesign.FishingSystem;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.ItemSystem.Gadgets;
using MyScripts.GameDesign.Messages;
using MyScripts.GameDesign.Player;
using MyScripts.GameDesign.Skills;
using MyScripts.GameDesign.Tourists;
using MyScripts.GameDesign.Trees;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesign.Weather;
using Photon.Pun;
using Photon.Realtime;
using RewiredConsts;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
#if !DISABLE_STEAM_WORKSHOP
using Steamworks;
#endif
using RandomGen = UnityEngine.Random;
using MyScripts.GameDesign.Player.Tools;
using UnityEngine.Video;

#pragma warning disable 0618

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        #region Storage and Chest

        public void StorageAddItemToInventory(ItemSaveData item, bool sendAll, int quantity)
        {
            ItemData itemData = ItemManager.Instance.GetItemDataById(item.GetItemDataId);
            int itemQuantity = item.GetQuantity;

            if (item.GetItemType != ItemType.Special && !InventoryCheckIfThereIsSpace(itemData))
            {
                playerHud.GetAudioItemCantUse.Play();
                StorageUpdateHud();
                return;
            }
                
            playerHud.AudioCustomPlay(itemData.GetAudioClip);

            int actualQty = sendAll ? itemQuantity : quantity;
            if (tempStorageInteracted.GetOwnedSaveData.RemoveItemFromStorage(item.GetUniqueSystemId, sendAll, actualQty) == 1)
            {
                SetUiFocus();
            }

            InventoryAddItem(itemData, actualQty, item.GetResistanceLeft, false);
            StorageUpdateHud();
            Online_PropStorageRemoveItem(tempStorageInteracted.GetOwnedIdOrSceneryId, item.GetItemDataId, item.GetResistanceLeft, sendAll, actualQty);
        }

        public void StorageJustRemoveFromChest(PropSaveData propSaved, int itemId, float baseRes)
        {
            propSaved.RemoveItemFromStorageByOnline(itemId, baseRes, false, 1);
            Online_PropStorageRemoveItem(propSaved.GetOwnedId, itemId, baseRes, false, 1);
        }

        public void StorageClose()
        {
            if (tempStorageInteracted != null)
                tempStorageInteracted.GetComponentStorage.StorageOpenToggle(false, true);
            UpdateInventoryHud();
            tempStorageInteracted = null;
            playerHud.StorageClose();
            SetGameState(GameState.Playing);
            CursorToggle(false);
        }

        public void StorageChangeName(string newName)
        {
            if (tempStorageInteracted == null) return;
            tempStorageInteracted.GetOwnedSaveData.SetCustomNameByPlayer(newName);
            Online_PropStorageChangeName(tempStorageInteracted.GetOwnedIdOrSceneryId, newName);
        }

        public void StorageDropAllFromChest()
        {
            List<ItemSaveData> storageList = tempStorageInteracted.GetOwnedSaveData.GetStorageItemList;
            int storageSize = storageList.Count;

            for (int i = 0; i < storageSize; i++)
            {
                ItemSaveData storageItem = storageList[i];
                ItemData itemData = ItemManager.Instance.GetItemDataById(storageItem.GetItemDataId);

                CreateItemInScene(itemData, localPlayerController.transform.position, storageItem.GetQuantity, true, storageItem.GetResistanceLeft, true);
            }

            tempStorageInteracted.GetOwnedSaveData.RemoveAllItemsFromStorage();
            StorageUpdateHud();
            Online_PropStorageRemoveAllItems(tempStorageInteracted.GetOwnedIdOrSceneryId);
        }

        public void StoragePassSameToStorage()
        {
            if (tempStorageInteracted == null)
            {
                Debug.LogError("GameManager: ERROR: there is no storage to pass same items to.");
                return;
            }

            for (int i = 0; i < tempStorageInteracted.GetOwnedSaveData.GetStorageItemList.Count; i++)
            {
                ItemSaveData storageItem = tempStorageInteracted.GetOwnedSaveData.GetStorageItemList[i];

                for (int j = 0; j < GetSavedDataPlayer.GetCharacterData.GetItemsInventory.Count; j++)
                {
                    ItemSaveData inventoryItem = GetSavedDataPlayer.GetCharacterData.GetItemsInventory[j];
                    
                    if (!inventoryItem.IsEquippedInBody && storageItem.GetItemDataId == inventoryItem.GetItemDataId)
                    {
                        StorageAddItemToChest(inventoryItem, true, 1);
                        break;
                    }
                }
            }
        }

        public void StoragePassSameToInventory()
        {
            if (tempStorageInteracted == null)
            {
                Debug.LogError("GameManager: ERROR: there is no inventory to pass same items to.");
                return;
            }

            for (int i = 0; i < GetSavedDataPlayer.GetCharacterData.GetItemsInventory.Count; i++)
            {
                ItemSaveData inventoryItem = GetSavedDataPlayer.GetCharacterData.GetItemsInventory[i];

                for (int j = 0; j < tempStorageInteracted.GetOwnedSaveData.GetStorageItemList.Count; j++)
                {
                    ItemSaveData storageItem = tempStorageInteracted.GetOwnedSaveData.GetStorageItemList[j];
                    
                    if (!inventoryItem.IsEquippedInBody && storageItem.GetItemDataId == inventoryItem.GetItemDataId)
                    {
                        StorageAddItemToInventory(storageItem, true, 1);
                        break;
                    }
                }
            }
        }

        #endregion

        #region Shop

        public void ShopStartInteraction(InteractionHandler prop)
        {
            Online_PropIsBusy(prop.GetOwnedIdOrSceneryId, true);
            tempShopInteracted = prop;
            ShopUpdateDetails();
            ShopUpdateItems();
            ShopIsOpenToggle(tempShopInteracted.GetOwnedSaveData.GetShopIsOpen);
            SetGameState(GameState.CheckingShop);
            CursorToggle(true);
            playerHud.GetAudioInventoryOpen.Play();
            ShopTopMenuSelect(0);
        }

        /// <summary>
        /// This method is for both your personal inventory and the shop chest inventory
        /// </summary>
        public void ShopUpdateItems()
        {
            // reset your own items in inventory
            playerHud.ShopItemsReset();

            // update your own things
            playerHud.ShopSetInventoryBagLevel(playerCharacterData.GetNumberOfItemsInsideBag,
                playerCharacterData.GetItemSlotsByBag + inventoryMinSlots);

            for (int i = 0; i < playerCharacterData.GetItemsInventory.Count; i++)
            {
                ItemSaveData itemSaved = playerCharacterData.GetItemsInventory[i];
                ItemData itemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

                if (itemData == null)
                {
                    Debug.LogError("GameManager: ERROR shop inventory reading id " + i + ", item is null in GameManager");
                    return;
                }
                
                playerHud.ShopUpdateInventoryItemUi(i, itemSaved, itemData);
            }

            // now update things at the chest in that little shop
            playerHud.ShopSetChestBagLevel(tempShopInteracted.GetOwnedSaveData.GetShopItemList.Count, tempShopInteracted.GetOwnedSaveData.GetShopMaxItems);

            for (int i = 0; i < tempShopInteracted.GetOwnedSaveData.GetShopItemList.Count; i++)
            {
                ItemSaveData itemSaved = tempShopInteracted.GetOwnedSaveData.GetShopItemList[i];
                ItemData itemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

                if (itemData == null)
                {
                    Debug.LogError("GameManager: ERROR shop chest reading id " + i + ", item is null in GameManager");
                    return;
                }
                
                playerHud.ShopUpdateChestItemUi(i, itemSaved, itemData);
            }

            tempShopInteracted.GetComponentShop.UpdateGraphicsForItems();
        }
        
        public void ShopAddItemToChest(ItemSaveData item, bool sendAll)
        {
            if (tempShopInteracted == null)
            {
                Debug.LogError("GameManager: ERROR: there is no shop");
                return;
            }

            // check if this item can be locked into a shop
            ItemData itemData = ItemManager.Instance.GetItemDataById(item.GetItemDataId);
            if (itemData.IsDropLocked)
            {
                Debug.Log("GameManager: WARNING: shop Item CANNOT be added to chest!");
                playerHud.GetAudioItemCantUse.Play();
                return;
            }

            // check if chest in this shop is full
            if (tempShopInteracted.GetOwnedSaveData.GetShopItemList.Count >= tempShopInteracted.GetOwnedSaveData.GetShopMaxItems)
            {
                // chest is full, but just check if you are trying to move stackables together
                bool foundItem = false;
                for (int i = 0; i < tempShopInteracted.GetOwnedSaveData.GetShopItemList.Count; i++)
                {
                    ItemSaveData chestItem = tempShopInteracted.GetOwnedSaveData.GetShopItemList[i];
                    if (itemData.GetItemDataId == chestItem.GetItemDataId)
                    {
                        foundItem = true;
                        if (itemData.IsStackable)
                        {
                            // ok, it is stackable but still need to check the next conditions as needed
                            break;
                        }

                        // cannot stack this
                        playerHud.GetAudioItemCantUse.Play();
                        return;
                    }
                }

                // if not found an item like this, cannot get anything else
                if (!foundItem)
                {
                    playerHud.GetAudioItemCantUse.Play();
                    return;
                }
            }
            
            // ok, there is room in the chest, let's do this

            // if it was equipped, remove it from body
            InventoryRemoveItemEquipped(item.GetItemType, item.GetUniqueSystemId, itemData.GetCharacterGraphicId);
            
            // get quantity and create a new reference for this item
            int qty = sendAll ? item.GetQuantity : 1;
            ItemSaveData newReferenceSaved = PlayerManager.Instance.ItemCopyFromReference(GetSavedDataWorld.GetUniqueItemIdAndSetNext(), itemData, qty, timeWeatherManager.GetCurrentDate, item.GetResistanceLeft);

            if (playerCharacterData.RemoveItem(item.GetUniqueSystemId, sendAll, 1) == 1)
            {
                SetUiFocus();
            }
            
            playerHud.AudioCustomPlay(itemData.GetAudioClip);
            tempShopInteracted.GetOwnedSaveData.AddNewItemToShop(itemData, newReferenceSaved); // add to chest at shop
            ShopUpdateItems();
            Online_PropShopAddItem(tempShopInteracted.GetOwnedIdOrSceneryId, item.GetItemDataId, qty, item.GetResistanceLeft);
        }

        public void ShopAddItemToChest(ItemSaveData item, int qty)
        {
            if (tempShopInteracted == null)
            {
                Debug.LogError("GameManager: ERROR: there is no shop");
                return;
            }

            // check if this item can be locked into a shop
            ItemData itemData = ItemManager.Instance.GetItemDataById(item.GetItemDataId);
            if (itemData.IsDropLocked)
            {
                Debug.Log("GameManager: WARNING: shop Item CANNOT be added to chest!");
                playerHud.GetAudioItemCantUse.Play();
                return;
            }

            // check if chest in this shop is full
            if (tempShopInteracted.GetOwnedSaveData.GetShopItemList.Count >= tempShopInteracted.GetOwnedSaveData.GetShopMaxItems)
            {
                // chest is full, but just check if you are trying to move stackables together
                bool foundItem = false;
                for (int i = 0; i < tempShopInteracted.GetOwnedSaveData.GetShopItemList.Count; i++)
                {
                    ItemSaveData chestItem = tempShopInteracted.GetOwnedSaveData.GetShopItemList[i];
                    if (itemData.GetItemDataId == chestItem.GetItemDataId)
                    {
                        foundItem = true;
                        if (itemData.IsStackable)
                        {
                            // ok, it is stackable but still need to check the next conditions as needed
                            break;
                        }

                        // cannot stack this
                        playerHud.GetAudioItemCantUse.Play();
                        return;
                    }
                }

                // if not found an item like this, cannot get anything else
                if (!foundItem)
                {
                    playerHud.GetAudioItemCantUse.Play();
                    return;
                }
            }
            
            // ok, there is room in the chest, let's do this

            // if it was equipped, remove it from body
            InventoryRemoveItemEquipped(item.GetItemType, item.GetUniqueSystemId, itemData.GetCharacterGraphicId);
            
            // get quantity and create a new reference for this item
            ItemSaveData newReferenceSaved = PlayerManager.Instance.ItemCopyFromReference(GetSavedDataWorld.GetUniqueItemIdAndSetNext(), itemData, qty, timeWeatherManager.GetCurrentDate, item.GetResistanceLeft);

            if (playerCharacterData.RemoveItem(item.GetUniqueSystemId, false, qty) == 1)
            {
                SetUiFocus();
            }
            
            playerHud.AudioCustomPlay(itemData.GetAudioClip);
            tempShopInteracted.GetOwnedSaveData.AddNewItemToShop(itemData, newReferenceSaved); // add to chest at shop
            ShopUpdateItems();
            Online_PropShopAddItem(tempShopInteracted.GetOwnedIdOrSceneryId, item.GetItemDataId, qty, item.GetResistanceLeft);
        }

        public void ShopAddItemToInventory(ItemSaveData item, bool sendAll)
        {
            ItemData itemData = ItemManager.Instance.GetItemDataById(item.GetItemDataId);
            int itemQuantity = item.GetQuantity;

            if (!InventoryCheckIfThereIsSpace(itemData))
            {
                playerHud.GetAudioItemCantUse.Play();
                return;
            }

            playerHud.AudioCustomPlay(itemData.GetAudioClip);

            if (tempShopInteracted.GetOwnedSaveData.RemoveItemFromShop(item.GetUniqueSystemId, sendAll, -1))
            {
                // need to update focus because there is no more items in this storage, so should return to focus
                SetUiFocus();
            }

            InventoryAddItem(itemData, sendAll ? itemQuantity : 1, item.GetResistanceLeft);
            ShopUpdateItems();
            QuickSlotSelectLast();
            Online_PropShopRemoveItem(tempShopInteracted.GetOwnedIdOrSceneryId, item.GetItemDataId, item.GetResistanceLeft, 1, sendAll);
        }

        public void ShopAddItemToInventory(ItemSaveData item, int qty)
        {
            ItemData itemData = ItemManager.Instance.GetItemDataById(item.GetItemDataId);

            if (!InventoryCheckIfThereIsSpace(itemData))
            {
                playerHud.GetAudioItemCantUse.Play();
                return;
            }

            playerHud.AudioCustomPlay(itemData.GetAudioClip);

            if (tempShopInteracted.GetOwnedSaveData.RemoveItemFromShop(item.GetUniqueSystemId, false, -qty))
            {
                // need to update focus because there is no more items in this storage, so should return to focus
                SetUiFocus();
            }

            InventoryAddItem(itemData, qty, item.GetResistanceLeft);
            ShopUpdateItems();
            QuickSlotSelectLast();
            Online_PropShopRemoveItem(tempShopInteracted.GetOwnedIdOrSceneryId, item.GetItemDataId, item.GetResistanceLeft, qty, false);
        }

        public void ShopTopMenuSelect(int menuId)
        {
            Debug.Log("Shop menu called");
            playerHud.ShopTopMenuSelect(menuId);
        }

        public void ShopCloseMenu()
        {
            Online_PropIsBusy(tempShopInteracted.GetOwnedIdOrSceneryId, false);
            tempShopInteracted.GetComponentShop.UpdateGraphics();
            UpdateInventoryHud();
            tempShopInteracted = null;
            playerHud.ShopCloseMenu();
            SetGameState(GameState.Playing);
            CursorToggle(false);
            playerHud.GetAudioInventoryClose.Play();
            Debug.Log("Shop Menu closed");
        }

        private void ShopUpdateDetails()
        {
            playerHud.ShopUpdateDetails(
                tempShopInteracted.GetOwnedSaveData.GetShopCoinsToCollect,
                tempShopInteracted.GetComponentShop.GetColorsAvailable
            );

            ShopUpdateIcon(tempShopInteracted.GetOwnedSaveData.GetShopIconId);
            ShopUpdateColor(tempShopInteracted.GetOwnedSaveData.GetShopColorId);
        }
        
        public void ShopUpdateIcon(int iconId)
        {
            playerHud.ShopSelectIcon(iconId);
            tempShopInteracted.GetOwnedSaveData.SetShopIconId(iconId);
            if (IsMultiplayer)
            {
                Online_PropShopUpdateDetails(tempShopInteracted.GetOwnedIdOrSceneryId, 1, iconId);
            }
        }

        public void ShopUpdateColor(int setId)
        {
            playerHud.ShopSelectColor(setId);
            tempShopInteracted.GetOwnedSaveData.SetShopColorId(setId);
            if (IsMultiplayer)
            {
                Online_PropShopUpdateDetails(tempShopInteracted.GetOwnedIdOrSceneryId, 0, setId);
            }
        }

        public void ShopCollectCoins()
        {
            if (IsMultiplayer && tempShopInteracted.GetOwnedSaveData.GetShopCoinsToCollect > 0)
            {
                Online_PropShopChangeCoins(tempShopInteracted.GetOwnedIdByPlayer, tempShopInteracted.GetOwnedSaveData.GetShopCoinsToCollect * -1);
            }
            
            PlayerAddOrRemoveCoins(tempShopInteracted.GetOwnedSaveData.GetShopCoinsToCollect, FinanceTransaction.IncomeShops);
            tempShopInteracted.GetOwnedSaveData.SetShopCoinsToCollect(0);

            if (lastWorldScenePoint == WorldScenesAndPoints.Temple)
            {
                playerHud.AudioTradePlay();
            }
            
            ShopUpdateDetails();
        }
        
        public void ShopSellItem(InteractionHandler shopProp, int minItems, int maxItems)
        {
            if (lastWorldScenePoint == WorldScenesAndPoints.Temple)
            {
                playerHud.AudioTradePlay();
            }
            
            InteractionHandler previousShop = tempShopInteracted;
            tempShopInteracted = shopProp;

            if (tempShopInteracted.GetOwnedSaveData.GetShopItemList.Count == 0)
            {
                Debug.Log("GameManager WARNING: no item found for tourist to buy!");
                if (gameState != GameState.CheckingShop)
                {
                    ShopUpdateItems();
                    ShopUpdateDetails();
                }
                tempShopInteracted = previousShop;
                return;
            }

            ItemSaveData itemSaved = tempShopInteracted.GetOwnedSaveData.GetShopItemList[RandomGen.Range(0, tempShopInteracted.GetOwnedSaveData.GetShopItemList.Count)];
            int quantityToSell = RandomGen.Range(minItems, maxItems);

            if (quantityToSell > itemSaved.GetQuantity)
            {
                quantityToSell = itemSaved.GetQuantity;    
            }

            ItemData itemToSell = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);
            int finalValue = ShopGetRealSellValue(itemToSell.GetWorthValue) * quantityToSell;
            
            tempShopInteracted.GetComponentShop.ReceiveItemSold(itemToSell.GetItemDataId, quantityToSell, finalValue, isTourist: true);
            PlayerAddNewStats(PlayerStat.ItemsSold, quantityToSell);
            
            Online_PropShopRemoveItem(tempShopInteracted.GetOwnedIdOrSceneryId, itemSaved.GetItemDataId, itemSaved.GetResistanceLeft, quantityToSell, false);

            quantityToSell *= -1;
            tempShopInteracted.GetOwnedSaveData.RemoveItemFromShop(itemSaved.GetUniqueSystemId, false, quantityToSell);
            
            OnShopSoldItem?.Invoke(tempShopInteracted.GetOwnedIdOrSceneryId);
            
            if (gameState != GameState.CheckingShop)
            {
                ShopUpdateItems();
                ShopUpdateDetails();
            }
            tempShopInteracted = previousShop;
        }        
        
        public void ShopIsOpenToggle(bool setValue)
        {
            playerHud.ShopIsOpenToggle(setValue);
            tempShopInteracted.GetComponentShop.ShopOpenToggle(setValue, true);
        }

        /// <summary>
        /// Player skill will influence the worth value of the items in shop
        /// </summary>
        private int ShopGetRealSellValue(float itemWorth)
        {
            float finalValue = itemWorth;

            // apply merchant level here (bonus unlocked at levels 2, 4 and 5)
            int merchantSkillLevel = playerCharacterData.GetSkillListLevel[(int)SkillType.Merchant];
            if (merchantSkillLevel >= 5)
            {
                finalValue = itemWorth + (itemWorth * 0.3f);
            }
            else if (merchantSkillLevel >= 4)
            {
                finalValue = itemWorth + (itemWorth * 0.2f);
            }
            else if (merchantSkillLevel >= 2)
            {
                finalValue = itemWorth + (itemWorth * 0.1f);
            }

            return (int) Mathf.Round(finalValue);
        }
        
        public TouristController[] GetAllTourists => touristManager.GetTouristsList;
        #endregion

        #region Trader and Merchant

        private void TradeStartInteraction(CharacterIds npcId)
        {
            NpcLogicData npcData = NpcGetNpcLogicData(npcId);

            if (npcData.GetTradeIsVehicles)
            {
                SetGameState(GameState.TradingVehicles);
                playerHud.TradeVehicleOpen(npcData.GetVehiclesToSell);
            }
            else
            {
                tempTraderItems = npcData.GetItemsToTradeBySeason[(int) GetCurrentSeason];
                TradeUpdateHud();
                SetGameState(GameState.TradingItems);
            }

            CursorToggle(true);
        }
        
        public void TradeUpdateHud()
        {
            playerHud.TradeItemsReset();
            playerHud.TradeSetInventoryAndCoins(playerCharacterData.GetNumberOfItemsInsideBag, playerCharacterData.GetItemSlotsByBag + inventoryMinSlots, playerCharacterData.GetCoins);
            for (int i = 0; i < playerCharacterData.GetItemsInventory.Count; i++)
            {
                ItemSaveData itemSaved = playerCharacterData.GetItemsInventory[i];
                ItemData itemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

                if (itemData == null)
                {
                    Debug.LogError("GameManager: ERROR trade inventory reading id " + i + ", item is null in GameManager");
                    return;
                }
                
                playerHud.TradeUpdateInventoryItemUi(i, itemSaved, itemData);
            }

            for (int i = 0; i < tempTraderItems.ItemList.Length; i++)
            {
                // left two conditions in case there is some trader with more than 9 items in the daily list (like by current season)
                if (GetSavedDataPlayer.GetCharacterData.GetSkillListLevel[(int) SkillType.Merchant] < 3 && i > 9)
                {
                    break;
                }
                
                ItemData itemData = tempTraderItems.ItemList[i];
                ItemData itemData2 = ItemManager.Instance.GetItemDataById(itemData.GetItemDataId);

                if (itemData2 == null)
                {
                    Debug.LogError("GameManager: ERROR storage chest reading id " + i + ", item is null in GameManager");
                    return;
                }
                
                playerHud.TradeUpdateChestItemUi(i, itemData2);
            }
        }

        public void TradeSellItem(ItemSaveData item, int qty)
        {
            ItemData itemData = ItemManager.Instance.GetItemDataById(item.GetItemDataId);

            if (itemData.IsDropLocked)
            {
                Debug.Log("GameManager: WARNING: CANNOT sell the item!");
                playerHud.GetAudioItemCantUse.Play();
                return;
            }

            float valueToReceive = TradeGetItemWorthValue(false, itemData.GetWorthValue, qty);

            PlayerAddOrRemoveCoins((int) valueToReceive, FinanceTransaction.IncomeMisc);
            InventoryRemoveItemEquipped(item.GetItemType, item.GetUniqueSystemId, itemData.GetCharacterGraphicId);

            if (playerCharacterData.RemoveItem(item.GetUniqueSystemId, false, qty) == 1)
            {
                SetUiFocus();
            }
            
            playerHud.AudioTradePlay();
            TradeUpdateHud();
        }

        public void TradeBuyItem(ItemSaveData item, int qty)
        {
            ItemData itemData = ItemManager.Instance.GetItemDataById(item.GetItemDataId);

            if (!InventoryCheckIfThereIsSpace(itemData))
            {
                playerHud.GetAudioItemCantUse.Play();
                TradeUpdateHud();
                return;
            }
            
            float valueToPay = TradeGetItemWorthValue(true, itemData.GetWorthValue, qty);

            if (playerCharacterData.GetCoins < valueToPay)
            {
                playerHud.GetAudioItemCantUse.Play();
                TradeUpdateHud();
                return;
            }
            
            playerHud.AudioTradePlay();
                
            InventoryAddItem(itemData, qty, item.GetResistanceLeft);
            PlayerAddOrRemoveCoins((int) valueToPay, FinanceTransaction.DebitMisc);
            TradeUpdateHud();
        }

        public float TradeGetItemWorthValue(bool isBuying, float baseValue, int qty)
        {
            float worth = TradeGetRealBuyValue(isBuying, baseValue) * qty;
            return Mathf.Round(worth);
        }
        
        public void TradeClose()
        {
            tempNpcController.ChatEnd(true);
            UpdateInventoryHud();
            playerHud.TradeClose();
            playerHud.TradeVehicleClose();
            SetGameState(GameState.Playing);
            CursorToggle(false);
        }

        public float TradeGetRealBuyValue(bool buying, float itemWorth)
        {
            float discount = itemWorth * tradeDefaultSellValue; // default discount by sell value
            int merchantSkillLevel = playerCharacterData.GetSkillListLevel[(int) SkillType.Merchant];

            if (buying)
            {
                // apply merchant level here
                float finalDiscount = discount;
                if (merchantSkillLevel >= 4)
                {
                    finalDiscount = discount - (discount * 0.4f);
                }
                else if (merchantSkillLevel >= 1)
                {
                    finalDiscount = discount - (discount * 0.2f);
                }
                
                return (int) Mathf.Round(finalDiscount);
            }

            return (int) Mathf.Round(itemWorth * tradeDefaultBuyValue); // regular value
        }

        public void TradeBuyBoat(VehicleData vehicle, bool castOnline)
        {
            if (IsMultiplayer & castOnline)
            {
                Online_Vehicle_BuyNewBoat(vehicle.GetBoatArrayId);
            }
            
            Debug.Log("Player just bought a new vehicle/boat: " + vehicle.GetVehicleType);
            GetSavedDataWorld.VehicleAddBoat(vehicle);
            VehicleLoadPlayerBoat();

            if (!IsMultiplayer | castOnline)
            {
                PlayerAddOrRemoveCoins(vehicle.GetWorthValue, FinanceTransaction.DebitMisc);
                
                // specific check
                if (vehicle.GetVehicleType == VehicleType.Boat && vehicle.GetLocalizationName == "boat_2")
                {
                    AchievementsManager.Instance.SetAchievement(AchievementId.Bigger_is_better);
                }
            }
        }

        #endregion

        #region Messages
        private void MessageAddNewToList(MessageData letter, bool castOnline)
        {
            if (GetSavedDataWorld.MessageCheckIfExist(letter.GetMessageId))
            {
                return;
            }

            GetSavedDataWorld.MessageAddNewInGame(letter.GetMessageId, GetCurrentDate);
            UpdateMessagesHud();
            playerHud.MessagesShowNewUi(Language_GetDialogues(letter.GetTitleCode));

            if (castOnline)
            {
                Online_SendNewMessageId(letter.GetMessageId);
            }
        }
        #endregion

        #region Time Control
        private void HandleSleepingHours()
        {
            if (gameState == GameState.SleepMode && playerIsSleeping && GetCurrentTime >= playerTimeToWakeUp && GetCurrentTime <= playerTimeToWakeUp + 1.0f)
            {
                PlayerWakeUp();
            }
        }
        #endregion

        #region Player Methods

        private void PreparePlayerStatsForStartGame()
        {
            // Starting player with essential and standard buffs
            playerCharacterData.UpdateBufferStat(PlayerBuffs.Hungry, 40);
            playerCharacterData.UpdateBufferStat(PlayerBuffs.Thirsty, 30);
            PlayerCheckBuffsIcons();
        }
        
        private void RecoverAllPlayerStats()
        {
            playerCharacterData.UpdateHealth(playerCharacterData.GetMaxHealth);
            playerCharacterData.UpdateStamina(playerCharacterData.GetMaxStamina);
            playerCharacterData.UpdateBufferStatToAllGood();
            PlayerCheckBuffsIcons();
        }
        
        public IEnumerator PlayerExecutingAction(float timer)
        {
            Debug.Log($"PlayerExecutingAction running RunningAction started at {Time.time}");
            
            SetGameState(GameState.RunningAction);

            yield return new WaitForSeconds(timer);

            Debug.Log($"PlayerExecutingAction RunningAction ended at {Time.time}");

            // in case the action dead the player, we need to leave
            if (playerCharacterData.GetCurrentHealth <= 0)
            {
                yield break;
            }
            
            if (MyScripts.GameCore.CoreManager.Instance.IsNewStoryRunning)
            {
                if (!_nsWaitingQuestMode)
                {
                    SetGameState(GameState.Playing);
                }
                else
                {
                    Debug.Log("<color=green>Waiting for NS in PlayerExecutingAction</color>");
                }
            }
            else
            {
                SetGameState(GameState.Playing);
            }
        }
        #endregion

        #region Time Control

        public void PlayerSleepToggle(bool prepareToSleep)
        {
            if (!prepareToSleep)
            {
                localPlayerController.SleepingCancel();
            }
            
            playerIsSleeping = false;
            SetGameState(prepareToSleep ? GameState.SleepMode : GameState.Playing);
            CursorToggle(prepareToSleep);

            if (prepareToSleep)
            {
                playerHud.SleepingHoursSetup();
            }
        }

        public void PlayerSleepConfirm(float hoursToSleep)
        {
            Debug.Log("Confirming sleeping!");
            localPlayerController.SleepingConfirm();
            timeWeatherManager.PlayerSleepToggle(true);

            if (IsMultiplayer)
            {
                Online_SetToSleepToOthers(hoursToSleep);
            }
            else
            {
                PlayerHoursToSleep = hoursToSleep;
                PlayerSleepExecute();
            }
        }

        public void PlayerSleepExecute()
        {
            // fast forward a bit the game here
            Game_ChangeTimeScale(false, true);
            playerTimeToWakeUp = GetCurrentTime + PlayerHoursToSleep;

            // fix that 26 hour issue
            if (playerTimeToWakeUp >= timeWeatherManager.GetHoursPerDay)
            {
                playerTimeToWakeUp -= timeWeatherManager.GetHoursPerDay;
            }

            playerIsSleeping = true;
            playerCharacterData.UpdateBufferStat(PlayerBuffs.Tired, PlayerHoursToSleep * energyRestoredPerHourSleep * -1);
            // activate graph for buffer tired
            PlayerCheckBuffsIcons();
            PlayerUpdateHealth(PlayerHoursToSleep * healthRestoredPerHourSleep);
            CursorToggle(false);

            // add well rested if you rested much
            if (playerCharacterData.GetBuffersList[(int)PlayerBuffs.Tired] < 10f && PlayerHoursToSleep > 6)
            {
                playerCharacterData.UpdateBufferStat(PlayerBuffs.WellRested, 95);
            }
            
            Debug.Log("GameManager: Player will sleep and wake up around: " + playerTimeToWakeUp);
        }
        
        public void PlayerSleepCancel()
        {
            if (!IsMultiplayer)
            {
                return;
            }
            
            playerIsSleeping = false;
            localPlayerController.SleepingWakeUp();
            timeWeatherManager.PlayerSleepToggle(false);
            Game_ChangeTimeScale(false);
            SetGameState(GameState.Playing);

            _multiplayerMatch.Send_ResetPlayersWaitingToSleep();
            Online_DisableSleepWarnings();
        }

        #endregion
    }
}
