using System.Collections.Generic;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// The item database: every ItemData of the game, in id order (an item's id is its index here).
    /// </summary>
    public class ItemManager : MonoBehaviour
    {
        #region Static Inicialization
        public static ItemManager Instance { get; private set; }
        #endregion

        #region SETUP //|

        [Header("======== ITEMS")]
        [Tooltip("All items of the game. The array order SHOULD be the item ids (GetItemDataId).")]
        [SerializeField] private ItemData[] itemsList;

        #endregion //|

        #region UNITY //|

        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
        }

        #endregion //|

        #region GET //|

        /// <summary> Number of items; valid ids run from 0 to this minus one. </summary>
        public int GetQtyOfItems => itemsList.Length;

        /// <summary>
        /// The item with this id, or null if there is none.
        /// </summary>
        public ItemData GetItemDataById(int itemId)
        {
            // The list is in id order, so the index is the id; search the list if an entry is out of place.
            if (itemId >= 0 && itemId < itemsList.Length && itemsList[itemId] != null
                && itemsList[itemId].GetItemDataId == itemId)
            {
                return itemsList[itemId];
            }

            foreach (var item in itemsList)
            {
                if (item != null && item.GetItemDataId == itemId) return item;
            }

            return null;
        }

        /// <summary>
        /// Worth of all the given items (worth of each times its quantity), rounded to whole coins.
        /// </summary>
        public int GetRewardValueOfGivenItems(ItemDataQuantity[] items)
        {
            float total = 0;
            foreach (var item in items)
            {
                if (item == null || item.TheItem == null) continue;
                total += item.TheItem.GetWorthValue * item.Quantity;
            }

            return Mathf.RoundToInt(total);
        }

        /// <summary>
        /// All items that can repair tools and weapons.
        /// </summary>
        public List<ItemData> GetAllItemsAsRepairable()
        {
            var repairers = new List<ItemData>();
            foreach (var item in itemsList)
            {
                if (item != null && item.CanRepairTools) repairers.Add(item);
            }

            return repairers;
        }

        #endregion //|
    }
}
