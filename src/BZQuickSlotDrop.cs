using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A quick slot of the drag-and-drop inventory: an inventory item dropped on it is assigned to the slot, and the
/// slot dragged onto an inventory item assigns that item (see BZDragHandler.OnDrop).
/// </summary>
public class BZQuickSlotDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
    public static BZQuickSlotDrop itemDragging;

    [Tooltip("Number of this quick slot (1 to 9), as QuickSlotAssign takes it.")]
    [SerializeField] private int slotIndex;

    private ItemSaveData itemSaveData;

    public int GetSlotIndex => slotIndex;

    public void SetItemSaveData(ItemSaveData saveData)
    {
        itemSaveData = saveData;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        itemDragging = this;
    }

    // Unity sends begin/end drag only to objects that also handle OnDrag.
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        itemDragging = null;
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (BZDragHandler.itemHandler == null || BZDragHandler.itemHandler.itemSaveData == itemSaveData)
        {
            return;
        }

        // Taken first: assigning refreshes the slots, which lets go of the dragged handler.
        itemSaveData = BZDragHandler.itemHandler.itemSaveData;
        PlayerHud playerHud = GameManager.Instance.GetPlayerHud;
        playerHud.lastSavedItemSelected = itemSaveData;
        playerHud.QuickSlotAssign(slotIndex);
    }
}
