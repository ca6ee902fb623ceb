using MyScripts.GameCore;
using MyScripts.GameDesign.CharacterSystem;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
  public partial class GameManager
  {
    #region Storage

    /// <summary>
    /// For props interaction to hold temporary the prop. Open the storage menu UI
    /// </summary>
    /// <param name="prop">the prop that the player is interacting with</param>
    public bool StorageStartInteraction(InteractionHandler prop)
    {
      tempStorageInteracted = prop;

      //check if is a container
      if (tempStorageInteracted.GetOwnedSaveData.IsTreasureChest)
      {
        //if is lock
        if (!tempStorageInteracted.GetOwnedSaveData.IsTreasureChestUnlocked)
        {
          if (localPlayerController.GetItemOnHandsInUse != null)
            if (localPlayerController.GetItemOnHandsInUse.GetItemDataId ==
                tempStorageInteracted.GetOwnedSaveData.GetTreasureChestRequireKeyItemId
              || localPlayerController.GetItemOnHandsInUse == _itemMasterKey)
            {
              //use the item
              InventoryConsumeItem(localPlayerController.GetItemToSaveOnHands);
              VfxSystem.Instance.CallVFx(3, tempStorageInteracted.transform.position, Quaternion.identity);

              //force open
              tempStorageInteracted.GetComponentStorage.TreasureChestUnlock(true);
              PlayerAddNewStats(PlayerStat.TreasuresFound, 1);
              return true;
            }

          localPlayerController.ShowUi3dMessage(Language_GetTextById("charMsg_needKey"));
          tempStorageInteracted.GetComponentStorage.TreasureChestPlayLocked();
          return false;
        }
        else
        {
          tempStorageInteracted.GetComponentStorage.TreasureChestUnlock(true);
        }
      }

      StorageUpdateHud();

      SetGameState(GameState.CheckingStorage);
      CursorToggle(true, false);
      return true;
    }

    /// <summary>
    /// Updates whole stuff of GameManager ui and HUD inventory and chest
    /// </summary>
    public void StorageUpdateHud()
    {
      //reset storage
      playerHud.StorageItemsReset();

      //title update
      if (string.IsNullOrEmpty(tempStorageInteracted.GetOwnedSaveData.GetCustomName))
        playerHud.Storage_UpdateTitle(Language_GetTextById("storage"));
      else
        playerHud.Storage_UpdateTitle(tempStorageInteracted.GetOwnedSaveData.GetCustomName);

      //inventory bag UI
      playerHud.StorageSetInventoryBagLevel(playerCharacterData.GetNumberOfItemsInsideBag,
        playerCharacterData.GetItemSlotsByBag + inventoryMinSlots);

      //first update UI inventory
      for (var i = 0; i < playerCharacterData.GetItemsInventory.Count; i++)
      {
        var itemSaved = playerCharacterData.GetItemsInventory[i];
        var itemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

        if (itemData == null)
        {
          Debug.LogError("GameManager: ERROR storage inventory reading id " + i + ", item is null in GameManager");
          return;
        }

        playerHud.StorageUpdateInventoryItemUi(i, itemSaved, itemData);
      }

      //first update UI chest
      //chest bag UI
      playerHud.StorageSetChestBagLevel(tempStorageInteracted.GetOwnedSaveData.GetStorageItemList.Count,
        tempStorageInteracted.GetOwnedSaveData.GetStorageMaxItems);

      for (var i = 0; i < tempStorageInteracted.GetOwnedSaveData.GetStorageItemList.Count; i++)
      {
        var itemSaved = tempStorageInteracted.GetOwnedSaveData.GetStorageItemList[i];
        var itemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

        if (itemData == null)
        {
          Debug.LogError("GameManager: ERROR storage chest reading id " + i + ", item is null in GameManager");
          return;
        }

        playerHud.StorageUpdateChestItemUi(i, itemSaved, itemData);
      }

      //show or hide invalid names in ui if aquarium or insect house
      playerHud.Storage_BtnNameToggle(!tempStorageInteracted.GetComponentStorage.IsAquarium
                                  && !tempStorageInteracted.GetComponentStorage.IsInsectHouse
                                  && !tempStorageInteracted.GetComponentStorage.IsWormery);

      QuickSlotSelectLast();
    }

    /// <summary>
    /// Add the item to the temporal selected "container" retrieving from the player inventory
    /// </summary>
    /// <param name="itemSaved">Item's ID stored in inventory to retrieve data to add in the storage</param>
    /// <param name="sendAll">true = send all items of that ID, false = send just one</param>
    /// <param name="quantity">send a custom number of items of that ID stored</param>
    public void StorageAddItemToChest(ItemSaveData itemSaved, bool sendAll, int quantity)
    {
      if (tempStorageInteracted == null)
      {
        Debug.LogError("GameManager: ERROR: there is no storage");
        return;
      }

      //retrieve read only info of item
      var item = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

      //if item is drop lock, cant send
      if (item.IsDropLocked)
      {
        playerHud.GetAudioItemCantUse.Play();
        StorageUpdateHud();
        return;
      }

      //if item is a fish / animal
      if (tempStorageInteracted.GetComponentStorage.IsAquarium)
        if (!itemSaved.IsFish)
        {
          playerHud.GetAudioItemCantUse.Play();
          StorageUpdateHud();
          return;
        }

      if (tempStorageInteracted.GetComponentStorage.IsInsectHouse)
        if (!itemSaved.IsInsect)
        {
          playerHud.GetAudioItemCantUse.Play();
          StorageUpdateHud();
          return;
        }

      if (tempStorageInteracted.GetComponentStorage.IsWormery)
        if (!itemSaved.IsWorm)
        {
          playerHud.GetAudioItemCantUse.Play();
          StorageUpdateHud();
          return;
        }

      //if is a silo
      if (tempStorageInteracted.GetComponentStorage.IsSilo)
      {
        //items that only can go to silo
        var isInvalidItem = true;
        for (var i = 0; i < _itemsAsAnimalFood.Length; i++)
        {
          if (itemSaved.GetItemDataId == _itemsAsAnimalFood[i].GetItemDataId)
          {
            isInvalidItem = false;
            break;
          }
        }

        //this not eatable item cant go to Silo
        if (isInvalidItem)
        {
          playerHud.GetAudioItemCantUse.Play();
          StorageUpdateHud();
          return;
        }
      }

      //if storage is full
      if (tempStorageInteracted.GetOwnedSaveData.GetStorageItemList.Count >= tempStorageInteracted.GetOwnedSaveData.GetStorageMaxItems)
      {
        var itemFound = false;

        for (var i = 0; i < tempStorageInteracted.GetOwnedSaveData.GetStorageItemList.Count; i++)
        {
          var item2 = tempStorageInteracted.GetOwnedSaveData.GetStorageItemList[i];

          if (item.GetItemDataId == item2.GetItemDataId)
          {
            itemFound = true;

            //if is stackable keep on, else, different positions, cant add
            if (item.IsStackable)
              break;

            //audio
            playerHud.GetAudioItemCantUse.Play();
            StorageUpdateHud(); // resets clone
            return;
          }
        }

        //if storage is full, and cant find an item of the same type, cant send it
        if (!itemFound)
        {
          //audio
          playerHud.GetAudioItemCantUse.Play();
          StorageUpdateHud(); // resets clone
          return;
        }
      }

      //remove item equipped if we are send it
      InventoryRemoveItemEquipped(itemSaved.GetItemType, itemSaved.GetUniqueSystemId, item.GetCharacterGraphicId);

      ////-------------------------
      //// save!!! we move that quantity tooo
      //-------------------------
      var quantityInItem = sendAll ? itemSaved.GetQuantity : quantity;
      var itemCopy = PlayerManager.Instance.ItemCopyFromReference(GetSavedDataWorld.GetUniqueItemIdAndSetNext(), item, quantityInItem, timeWeatherManager.GetCurrentDate, itemSaved.GetResistanceLeft);

      // remove the item from the inventory
      if (playerCharacterData.RemoveItem(itemSaved.GetUniqueSystemId, sendAll, quantityInItem) == 1)
      {
        //set UI focus
        SetUiFocus();
      }

      //audio
      playerHud.AudioCustomPlay(item.GetAudioClip);

      //add to storage container
      tempStorageInteracted.GetOwnedSaveData.AddNewItemToStorage(item, itemCopy);

      // call ui update
      StorageUpdateHud();

      //online communication are variables passed, sending a 0 1 info in other points would fast but it's issues. this is more stable/less difficult
      Online_PropStorageAddItem(tempStorageInteracted.GetOwnedIdOrSceneryId, itemSaved.GetItemDataId, quantityInItem,
        itemSaved.GetResistanceLeft);
    }

    #endregion
  }
}
