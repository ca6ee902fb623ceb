/*
 * Equips an item dropped onto an equipment slot. It accepts only drags from plain inventory items
 * (slotType NONE) whose item type equals this slot's type. The item is worn through
 * InventoryWearItemToggle, then the HUD recomputes attack and defence stats and closes the details
 * window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Ui;

public class BZEquipmentSlotDrop : MonoBehaviour, IDropHandler
{
    [SerializeField] private ItemType slotType;

    public void OnDrop(PointerEventData eventData)
    {
        if (BZDragHandler.itemDragging == null)
        {
            return;
        }

        if (BZDragHandler.itemDragging.slotType != BZDragHandler.TSlotType.NONE)
        {
            return;
        }

        if (BZDragHandler.itemHandler == null)
        {
            return;
        }

        if (BZDragHandler.itemHandler.itemData.GetItemType != slotType)
        {
            return;
        }

        PlayerHud playerHud = GameManager.Instance.GetPlayerHud;
        playerHud.lastSavedItemSelected = BZDragHandler.itemHandler.itemSaveData;

        GameManager.Instance.InventoryWearItemToggle(BZDragHandler.itemHandler.itemSaveData, true);

        playerHud.UpdatePlayerAtkDefStats();
        playerHud.DeactiveDetailsWindow();
    }
}
