/*
 * Makes an inventory or equipment item draggable and lets other items be dropped onto it.
 * OnBeginDrag publishes the dragged instance and its UiItemHandler in the static fields
 * itemDragging and itemHandler, and drop targets read those fields in their OnDrop. OnEndDrag or
 * OnDisable clears them again. Unity's event system sends the drop to the target before it sends
 * end-drag to the source, so the fields are still set while a target handles the drop. Dropping
 * one item onto another swaps their places in the inventory or storage list and refreshes the
 * matching HUD.
 */
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class BZDragHandler : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IDropHandler
{
    #region variables

    /// <summary>
    /// Set only between OnBeginDrag and OnEndDrag or OnDisable. Null means no item drag is in
    /// progress, and every drop target checks for that first.
    /// </summary>
    public static BZDragHandler itemDragging;
    public static UiItemHandler itemHandler;

    /// <summary>
    /// TTemporal viene siendo un hijo del manager.
    /// </summary>
    public Transform dragParent;
    /// <summary>
    /// Equipment slot this handler sits on. NONE marks a plain inventory item, which can always be
    /// dragged and is the only kind BZEquipmentSlotDrop accepts.
    /// </summary>
    public TSlotType slotType = TSlotType.NONE;

    /// <summary>
    /// Floating image that follows the pointer during a drag. It is hidden on Start, at the end of
    /// a drag and on disable.
    /// </summary>
    [SerializeField] private GameObject itemDrag;
    [SerializeField] private CanvasGroup canvasGroup;
    /// <summary>
    /// Position and parent from before the drag. OnEndDrag restores them when the item is still
    /// under dragParent.
    /// </summary>
    private Vector3 startPosition;
    private Transform startParent;
    private bool hasBeenActive;

    private Button button;
    public Button GetButton
    {
        get { return button; }
    }

    private UiItemHandler myItemHandler;

    [SerializeField] private TextMeshProUGUI uiItemName;
    [SerializeField] private Image uiItemImg;
    #endregion
    #region functions
    private void Start()
    {
        if (canvasGroup == null)
        {
            canvasGroup = GetComponentInChildren<CanvasGroup>();
        }

        button = GetComponent<Button>();
        itemDrag.SetActive(false);
    }

    private void OnDisable()
    {
        if (button != null)
        {
            button.enabled = true;
        }

        itemDrag.SetActive(false);
        itemDragging = null;
        itemHandler = null;

        if (canvasGroup != null)
            canvasGroup.alpha = 1f;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // An equipment slot with nothing of its type equipped does not start a drag, so the
        // statics stay null and no target reacts.
        if (!IsItemEquiped())
            return;

        myItemHandler = GetComponent<UiItemHandler>();
        SetupItemData(myItemHandler.itemSaveData, myItemHandler.itemData);
        itemHandler = myItemHandler;

        itemDragging = this;
        button.enabled = false;
        itemDrag.SetActive(true);
        startPosition = transform.position;
        startParent = transform.parent;
        // The item stays reparented under dragParent and faded to 0.3 alpha for the length of the
        // drag, and OnEndDrag undoes both.
        transform.SetParent(dragParent);
        canvasGroup.alpha = 0.3f;

        GameState gameState = GameManager.Instance.GetGameState;
        // The drop-action panel opens only in inventory mode and only for items with data. Areas
        // that do not fit the item type are hidden first by SetActiveButtons.
        if (myItemHandler.itemData != null && gameState == GameState.InventoryMode)
        {
            Debug.Log("Item type" + myItemHandler.itemData.GetItemType);
            BZDropButtonsController.instance.SetActiveButtons(myItemHandler.itemData.GetItemType);
            BZDropButtonsController.instance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maps the slot to its item type and asks the player data whether such an item is equipped.
    /// NONE and any unlisted value return true, so inventory items always pass.
    /// </summary>
    private bool IsItemEquiped()
    {
        switch (slotType)
        {
            case TSlotType.HEAD: return GameManager.Instance.GetPlayerCharacterData.IsItemOfTypeEquipped(ItemType.Hat);
            case TSlotType.CLOTHES: return GameManager.Instance.GetPlayerCharacterData.IsItemOfTypeEquipped(ItemType.Clothes);
            case TSlotType.SHOES: return GameManager.Instance.GetPlayerCharacterData.IsItemOfTypeEquipped(ItemType.Boots);
            case TSlotType.BAG:
                Debug.Log("BAAAAAG!");
                return GameManager.Instance.GetPlayerCharacterData.IsItemOfTypeEquipped(ItemType.Bag);
            case TSlotType.ACCESORY: return GameManager.Instance.GetPlayerCharacterData.IsItemOfTypeEquipped(ItemType.Accessory);
            case TSlotType.NONE: return true;
            default: return true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Moves only the floating image; the source item stays where OnBeginDrag put it.
        itemDrag.transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        button.enabled = true;
        itemDrag.SetActive(false);
        itemDragging = null;
        itemHandler = null;
        canvasGroup.alpha = 1f;

        if (BZDropButtonsController.instance != null)
            BZDropButtonsController.instance.gameObject.SetActive(false);

        // Restores position and parent only if the item is still under dragParent. A refused drag
        // never reparented it, so it is left alone.
        if (transform.parent == dragParent)
        {
            transform.position = startPosition;
            transform.SetParent(startParent);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // A quick-slot drag dropped here stores this item's save data as lastSavedItemSelected and
        // assigns it to that quick slot's index. This path does not need itemHandler.
        BZQuickSlotDrop quickSlotDrop = BZQuickSlotDrop.itemDragging;
        // NULL => INVENTORY!
        if (quickSlotDrop != null)
        {
            GameManager.Instance.GetPlayerHud.lastSavedItemSelected = GetComponent<UiItemHandler>().itemSaveData;
            GameManager.Instance.GetPlayerHud.QuickSlotAssign(quickSlotDrop.GetSlotIndex);
            return;
        }

        // From here on, this component is the drop target and the static itemHandler is the
        // dragged source.
        if (itemHandler == null)
        {
            return;
        }

        GameState gameState = GameManager.Instance.GetGameState;
        //Items on hud
        if (gameState == GameState.InventoryMode)
        {
            // Swaps source and target in the returned list, with the source at indexDropped and
            // this target at indexDragged. Example with [A, B, C] and A dropped on C: indexDropped
            // is 0 and indexDragged is 2. Replacing index 2 gives [A, B, A], then replacing index
            // 0 gives [C, B, A]. A target missing from the list (index -1) leaves it untouched,
            // and the method still returns.
            List<ItemSaveData> tempCopy = GameManager.Instance.GetPlayerCharacterData.GetItemsInventory;
            if (tempCopy.Contains(itemHandler.itemSaveData))
            {
                int indexDropped = tempCopy.IndexOf(itemHandler.itemSaveData);
                ItemSaveData myItemHandlerSavedData = GetComponent<UiItemHandler>().itemSaveData;
                int indexDragged = tempCopy.IndexOf(myItemHandlerSavedData);

                if (indexDragged >= 0)
                {
                    tempCopy.RemoveAt(indexDragged);
                    tempCopy.Insert(indexDragged, itemHandler.itemSaveData);

                    tempCopy.RemoveAt(indexDropped);
                    tempCopy.Insert(indexDropped, myItemHandlerSavedData);
                    GameManager.Instance.UpdateInventoryHud();
                }
                return;
            }
            //STORAGE SLOTS
        }
        else if (gameState == GameState.CheckingStorage)
        {
            // In storage view the same swap is tried first in the player inventory, then in the
            // open storage. A drop between the two lists finds the target missing from the
            // source's list and changes nothing.
            List<ItemSaveData> tempCopyP = GameManager.Instance.GetPlayerCharacterData.GetItemsInventory;
            if (tempCopyP.Contains(itemHandler.itemSaveData))
            {
                int indexDropped = tempCopyP.IndexOf(itemHandler.itemSaveData);
                ItemSaveData myItemHandlerSavedData = GetComponent<UiItemHandler>().itemSaveData;
                int indexDragged = tempCopyP.IndexOf(myItemHandlerSavedData);

                if (indexDragged >= 0)
                {
                    tempCopyP.RemoveAt(indexDragged);
                    tempCopyP.Insert(indexDragged, itemHandler.itemSaveData);

                    tempCopyP.RemoveAt(indexDropped);
                    tempCopyP.Insert(indexDropped, myItemHandlerSavedData);
                    GameManager.Instance.StorageUpdateHud();
                }
                return;
            }

            List<ItemSaveData> tempCopyS = GameManager.Instance.InteractingStorage.GetOwnedSaveData.GetStorageItemList;
            if (tempCopyS.Contains(itemHandler.itemSaveData))
            {

                int indexDropped = tempCopyS.IndexOf(itemHandler.itemSaveData);
                ItemSaveData myItemHandlerSavedData = GetComponent<UiItemHandler>().itemSaveData;
                int indexDragged = tempCopyS.IndexOf(myItemHandlerSavedData);

                if (indexDragged >= 0)
                {
                    tempCopyS.RemoveAt(indexDragged);
                    tempCopyS.Insert(indexDragged, itemHandler.itemSaveData);

                    tempCopyS.RemoveAt(indexDropped);
                    tempCopyS.Insert(indexDropped, myItemHandlerSavedData);
                    GameManager.Instance.StorageUpdateHud();
                }
                
            }
        }
    }

    /// <summary>
    /// Made with images and info we have without getting the item blueprint
    /// </summary>
    public void SetupItemData(ItemSaveData itemSaved, ItemData itemUpdate)
    {
        // Without item data, the image is copied from the HUD's equipped-slot image at index
        // (int)slotType, so HEAD 0 through ACCESORY 4 each pick their own slot picture.
        if (itemUpdate == null)
        {
            uiItemImg.sprite = GameManager.Instance.GetPlayerHud.EquipedImg[(int)slotType].sprite;
            return;
        }

        if (itemSaved != null)
        {
            // Animal-water items with resistance left use the second picture. Every other item,
            // and any item without save data, uses the first.
            if (itemUpdate.IsAnimalWater && itemSaved.GetResistanceLeft > 0)
            {
                uiItemImg.sprite = itemUpdate.GetPicture2;
                return;
            }

            uiItemImg.sprite = itemUpdate.GetPicture;
        }
        else
        {
            uiItemImg.sprite = itemUpdate.GetPicture;
        }
    }
    #endregion

    public enum TSlotType
    {
        NONE = -1, HEAD = 0, CLOTHES = 1, SHOES = 2, BAG = 3, ACCESORY = 4
    }
}
