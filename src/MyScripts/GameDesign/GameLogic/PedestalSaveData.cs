/*
 * Serializable record of one museum pedestal slot and the item id placed on it.
 */
using System;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// An item the player placed on a museum pedestal.
    /// </summary>
    [Serializable]
    public class PedestalSaveData
    {
        [SerializeField] private int _slotIdSaved;
        [SerializeField] private int _itemIdSaved;

        public PedestalSaveData(int slotId, int itemId)
        {
            _slotIdSaved = slotId;
            _itemIdSaved = itemId;
        }

        public int GetSlotIdSaved => _slotIdSaved;
        public int GetItemIdSaved => _itemIdSaved;
        /// <summary>
        /// Write-only setter: the slot id is fixed by the constructor, while the item id can be
        /// replaced.
        /// </summary>
        public int SetItemIdSaved { set => _itemIdSaved = value; }
    }
}
