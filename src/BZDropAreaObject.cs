/*
 * Turns a drop zone into an item action, so the item from the current BZDragHandler drag is
 * dropped, used, repaired or deleted according to the zone's dropAreaType. The item's save data is
 * stored as the HUD's lastSavedItemSelected before any PlayerHud action runs. The drop-buttons
 * panel is closed afterwards.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.EventSystems;

public class BZDropAreaObject : MonoBehaviour, IDropHandler
{
    public enum DropAreaType
    {
        DROP = 0, DROP_ALL = 1,
        USE = 2, REPAIR = 3,
        DELETE = 4, DELETE_ALL = 5
    }

    [SerializeField] private DropAreaType dropAreaType;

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

        Debug.Log("#BZ# :: Item droppen on " + transform.name +": "+ dropAreaType.ToString());
        UiItemHandler uiHandler = BZDragHandler.itemHandler;
        PlayerHud playerHud = GameManager.Instance.GetPlayerHud;
        // Read before the switch, so BZDropButtonsController.instance must exist even for actions
        // that do not open the selector.
        SelectQuantityController selectQuantityController = BZDropButtonsController.instance.selectQuantity;

        playerHud.lastSavedItemSelected = uiHandler.itemSaveData;

        switch (dropAreaType)
        {
            case DropAreaType.DROP:
                // A stack above one opens the quantity selector instead of acting at once, while a
                // single item is dropped immediately. DELETE follows the same rule; DROP_ALL and
                // DELETE_ALL never ask.
                if (uiHandler.Quantity > 1)
                {
                    selectQuantityController.Refresh(uiHandler.itemSaveData, SelectQuantityController.TransactionType.DROP_ITEM);
                    selectQuantityController.gameObject.SetActive(true);
                }
                else
                {
                    playerHud.DropItem();
                }

                break;
            case DropAreaType.DROP_ALL:
                playerHud.DropItemALL();
                break;
            case DropAreaType.USE:
                playerHud.UseItem();
                break;
            case DropAreaType.REPAIR:
                playerHud.RepairItem();
                break;
            case DropAreaType.DELETE:
                if (uiHandler.Quantity > 1)
                {
                    selectQuantityController.Refresh(uiHandler.itemSaveData, SelectQuantityController.TransactionType.DELETE_ITEM);
                    selectQuantityController.gameObject.SetActive(true);
                }
                else
                {
                    playerHud.DeleteItemForever();
                }
                
                break;
            case DropAreaType.DELETE_ALL:
                playerHud.DeleteItemForever();
                break;
        }

        // Closing the panel runs its OnDisable, which shows every drop area again for the next
        // drag.
        BZDropButtonsController.instance.gameObject.SetActive(false);
    }
}
