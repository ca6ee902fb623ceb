/*
 * Handles a drop onto one side of an item pool, moving the dragged item between the player
 * inventory and either an open storage or a trade or shop view. It reads the drag published by
 * BZDragHandler and decides by the pool's side and by where the item currently sits. It then calls
 * the matching GameManager or PlayerHud operation. With a storage open the storage path runs;
 * otherwise the trade path runs when the HUD has trade chest handlers. Every drop that passes the
 * two initial null checks ends with ResetMouseHover on the parent pool.
 */
using System.Collections.Generic;
using System.Linq;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.EventSystems;

public class BZDropAllPool : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Holds the dragged handler only while a trade or shop call below runs, and is null otherwise.
    /// </summary>
    public static UiItemHandler itemHandler;

    [SerializeField] private GameObject itemPool;


    public bool isLeftSide = true;
    private BZItemPool _poolController;

    private void Awake()
    {
        _poolController = GetComponentInParent<BZItemPool>();
        // Overrides the inspector value, so the side always comes from the parent BZItemPool.
        isLeftSide = _poolController.isLeftSide;
    }

    public void OnDrop(PointerEventData eventData)
    {
        //Nothing to drop;
        if (BZDragHandler.itemDragging == null)
        {
            return;
        }
        if (BZDragHandler.itemHandler == null)
        {
            return;
        }

        Debug.Log("GameManager.Instance.GetPlayerHud.UIShopChestHandlers: " + (GameManager.Instance.GetPlayerHud.UIShopChestHandlers != null));
        GameManager gm = GameManager.Instance;
        InteractionHandler refStorage = gm.InteractingStorage;
        Debug.Log("interactingStorage: " + (refStorage != null));
        if (refStorage != null)
        {
            UiItemHandler uiHandler = BZDragHandler.itemHandler;
            var playerData = gm.GetPlayerCharacterData;
            PlayerHud playerHud = GameManager.Instance.GetPlayerHud;

            // storageUniqueIDs holds the unique IDs of the player inventory and tmpStorageIDs
            // those of the storage. Each one feeds the full-capacity clause of one capacity check
            // below.
            List<int> storageUniqueIDs = new List<int>();
            foreach (var item in (playerData.GetItemsInventory))
            {
                storageUniqueIDs.Add(item.GetUniqueSystemId);
            }
            List<int> tmpStorageIDs = new List<int>();
            foreach (var item in (refStorage.GetOwnedSaveData.GetStorageItemList))
            {
                tmpStorageIDs.Add(item.GetUniqueSystemId);
            }

            // A storage item dropped on the left side moves into the inventory. Capacity is
            // GetItemSlotsByBag + 9: with 6 bag slots it is 15. At 14 items the first clause
            // passes; at 15 items the move falls to the second clause, which needs the item's
            // unique ID in tmpStorageIDs.
            if (refStorage.GetOwnedSaveData.GetStorageItemList.Contains(uiHandler.itemSaveData) && isLeftSide)
            {
                if ((playerData.GetItemSlotsByBag + 9 > playerData.GetNumberOfItemsInsideBag) || //If slot not reached bag size
                tmpStorageIDs.Contains(uiHandler.UniqueItemId) && (playerData.GetItemSlotsByBag + 9 <= playerData.GetNumberOfItemsInsideBag)) //It will not increase inventory size but will be updated
                {
                    gm.StorageAddItemToInventory(uiHandler.itemSaveData, true, uiHandler.Quantity);
                }
                _poolController.ResetMouseHover();
                return;
            }
            else if (!isLeftSide && refStorage.GetOwnedSaveData.GetStorageItemList.Contains(uiHandler.itemSaveData))
            {
                _poolController.ResetMouseHover();
                return;
            }
            else if (isLeftSide && !refStorage.GetOwnedSaveData.GetStorageItemList.Contains(uiHandler.itemSaveData))
            {
                _poolController.ResetMouseHover();
                return;
            }

            // Only a non-storage item dropped on the right side reaches here. A storage item on
            // the right, or a non-storage item on the left, returned above without moving
            // anything. The chest accepts the item while GetStorageMaxItems exceeds the storage
            // count, for example 20 against 19. When the storage is full, it accepts only if the
            // item's unique ID is among the inventory IDs.
            if ((refStorage.GetOwnedSaveData.GetStorageMaxItems > refStorage.GetOwnedSaveData.GetStorageItemList.Count) || //If slot not reached bag size
                storageUniqueIDs.Contains(uiHandler.UniqueItemId) && (refStorage.GetOwnedSaveData.GetStorageMaxItems <= refStorage.GetOwnedSaveData.GetStorageItemList.Count)) //It will not increase inventory size but will be updated
            {
                gm.StorageAddItemToChest(uiHandler.itemSaveData, true, uiHandler.Quantity);
            }
        }
        else if (GameManager.Instance.GetPlayerHud.UITradeChestHandlers != null)
        {
            // On the left side, a trade-chest item is only reselected and the trade HUD refreshed.
            // A shop-chest item is added to the inventory through ShopAddItemToInventory.
            if (isLeftSide)
            {
                UiItemHandler uiHandler = BZDragHandler.itemHandler;
                PlayerHud playerHud = GameManager.Instance.GetPlayerHud;

                if (playerHud.UITradeChestHandlers.Contains(uiHandler))
                {
                    itemHandler = uiHandler;
                    playerHud.lastSavedItemSelected = uiHandler.itemSaveData;
                    EventSystem.current.SetSelectedGameObject(BZDragHandler.itemDragging.gameObject);
                    GameManager.Instance.TradeUpdateHud();
                    playerHud.SetItemSelected(uiHandler.itemSaveData);
                    uiHandler.SelectItem(false);
                    itemHandler = null;
                }
                else if (uiHandler.IsShopChestItem)
                {
                    itemHandler = uiHandler;
                    playerHud.lastSavedItemSelected = uiHandler.itemSaveData;
                    EventSystem.current.SetSelectedGameObject(BZDragHandler.itemDragging.gameObject);
                    GameManager.Instance.ShopUpdateItems();
                    gm.ShopAddItemToInventory(uiHandler.itemSaveData, true);
                    itemHandler = null;
                }
            }
            else
            {
                // The right side mirrors the left. An item outside the trade chest that is not a
                // shop-inventory item is reselected with a trade refresh. A shop-inventory item
                // goes to the chest through ShopAddItemToChest.
                UiItemHandler uiHandler = BZDragHandler.itemHandler;
                PlayerHud playerHud = GameManager.Instance.GetPlayerHud;

                if (playerHud.UITradeChestHandlers.Contains(uiHandler) == false && !uiHandler.IsShopInventoryItem)
                {
                    itemHandler = uiHandler;
                    playerHud.lastSavedItemSelected = uiHandler.itemSaveData;
                    EventSystem.current.SetSelectedGameObject(BZDragHandler.itemDragging.gameObject);
                    GameManager.Instance.TradeUpdateHud();
                    playerHud.SetItemSelected(uiHandler.itemSaveData);
                    uiHandler.SelectItem(false);
                    itemHandler = null;
                }
                else if (uiHandler.IsShopInventoryItem)
                {
                    itemHandler = uiHandler;
                    playerHud.lastSavedItemSelected = uiHandler.itemSaveData;
                    EventSystem.current.SetSelectedGameObject(BZDragHandler.itemDragging.gameObject);
                    GameManager.Instance.ShopUpdateItems();
                    gm.ShopAddItemToChest(uiHandler.itemSaveData, true);
                    itemHandler = null;
                }
            }
        }

        _poolController.ResetMouseHover();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
