using System;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// Items a trader sells in one season (one list per season, in Season order).
    /// </summary>
    [Serializable]
    public class ItemListBySeason
    {
        [Tooltip("Items available to trade in this season.")]
        public ItemData[] ItemList;
    }
}
