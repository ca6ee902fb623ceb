/*
 * Hides the quick-slot button that is picked and shows again the one picked before it. It then
 * passes the picked slot's item data to the BZQuickSlotDrop found on it or a parent.
 */
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

public class TouchQuickSlotsHandler : MonoBehaviour
{
    public static TouchQuickSlotsHandler instance;

    [SerializeField] private GameObject[] QuickSlots;

    private void Awake()
    {
        if(instance == null)
            instance = this;
    }

    /// <summary>
    /// Static, so it is shared by all instances; -1 means no slot has been picked yet.
    /// </summary>
    static int lastSlotSelected = -1;
    public void ToggleTouchQuickSlot(int slotNr, ItemSaveData saveData)
    {
        // Picking the same slot again returns early, so its item data is not resent.
        if (slotNr == lastSlotSelected)
        {
            return;
        }
        
        if(lastSlotSelected != -1)
            QuickSlots[lastSlotSelected].SetActive(true);
        
        if (slotNr < QuickSlots.Length)
        {
            QuickSlots[slotNr].SetActive(false);
            lastSlotSelected = slotNr;
            QuickSlots[lastSlotSelected].GetComponentInParent<BZQuickSlotDrop>().SetItemSaveData(saveData);
        }
    }

    /// <summary>
    /// Leaves lastSlotSelected as it is, so the next pick still reshows that slot.
    /// </summary>
    public void ToggleAllQuickSlots(bool value)
    {
        foreach (var quickSlot in QuickSlots)
        {
            quickSlot.SetActive(value);
        }
    }
}
