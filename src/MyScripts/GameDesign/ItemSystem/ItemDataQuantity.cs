using System;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// An item and how many of it: used for requirements, rewards, deliveries and drops.
    /// </summary>
    [Serializable]
    public class ItemDataQuantity
    {
        [Tooltip("The item.")]
        public ItemData TheItem;

        [Tooltip("How many of the item.")]
        public int Quantity = 1;
    }
}
