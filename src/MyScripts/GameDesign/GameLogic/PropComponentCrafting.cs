/*
 * A crafting prop's timer. SetItemCrafting sets the item and output, starts a countdown of the
 * per-item time times the number of crafts, writes the job to the prop's saved data and shows the
 * crafting graphics. Update counts down and hides the graphics at zero; IsCraftFinished then reads
 * true until CraftingCollect adds the output to the inventory, clears the job locally and in the
 * save, and tells the online session to reset it.
 */
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A workbench, furnace or other crafting prop: the items it can craft and the one being crafted now.
    /// </summary>
    public class PropComponentCrafting : PropComponentUiCanvas
    {
        #region Attributes
        [Header("======== CRAFTING")]
        [Tooltip("Localization id of the prop name shown in the crafting menu.")]
        [SerializeField] private string _propName;
        [Tooltip("Items this prop can craft.")]
        [SerializeField] private ItemData[] _craftableItems;
        [Tooltip("Seconds it takes to craft one item.")]
        [SerializeField] private float _craftTimePerItem = 10f;
        [Tooltip("Graphics shown while crafting.")]
        [SerializeField] private GameObject _craftingGraphics;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private ItemData _itemCrafting;
        [SerializeField, ReadOnly] private int _totalOutput;
        [SerializeField, ReadOnly] private float _craftTimeLeft;

        public ItemData[] GetCraftableItems => _craftableItems;
        public string GetPropName => _propName;
        /// <summary>
        /// Finished means an item is set and the timer is at or below zero; with no item it is
        /// false.
        /// </summary>
        public bool IsCraftFinished => _itemCrafting != null && _craftTimeLeft <= 0f;
        #endregion

        #region Unity Functions
        private void Update()
        {
            // Stops counting when nothing is crafting or time has run out, so the timer never goes
            // further below zero than one frame's step.
            if (_itemCrafting == null || _craftTimeLeft <= 0f) return;
            _craftTimeLeft -= Time.deltaTime;
            if (_craftTimeLeft <= 0f && _craftingGraphics != null)
            {
                _craftingGraphics.SetActive(false);
            }
        }
        #endregion

        #region Crafting
        /// <summary>
        /// Starts crafting: amount crafts that give totalOutput items at the end.
        /// </summary>
        public void SetItemCrafting(ItemData item, int totalOutput, int amount)
        {
            _itemCrafting = item;
            _totalOutput = totalOutput;
            // At least one craft's time: 3 crafts at 10 s each give 30 s, while an amount of 0
            // still gives 10 s.
            _craftTimeLeft = _craftTimePerItem * Mathf.Max(1, amount);
            if (propScript.GetOwnedSaveData != null)
            {
                // The saved data gets the item id and output so the job is kept with the prop.
                propScript.GetOwnedSaveData.SetCraftingItem(item.GetItemDataId, totalOutput);
            }

            if (_craftingGraphics != null)
            {
                _craftingGraphics.SetActive(true);
            }
        }

        /// <summary>
        /// Hands the finished items to the player and frees the workstation for the next craft.
        /// </summary>
        public void CraftingCollect()
        {
            // Reads the crafted item, so it must be called only while a craft is set; the items
            // are added with their base resistance.
            GameManager.Instance.InventoryAddItem(_itemCrafting, _totalOutput, _itemCrafting.GetBaseResistance);
            _itemCrafting = null;
            if (propScript.GetOwnedSaveData != null)
            {
                // -1 and 0 mark the saved job as empty.
                propScript.GetOwnedSaveData.SetCraftingItem(-1, 0);
            }

            GameManager.Instance.Online_PropCraftingReset(propScript.GetOwnedIdOrSceneryId);
        }
        #endregion
    }
}
