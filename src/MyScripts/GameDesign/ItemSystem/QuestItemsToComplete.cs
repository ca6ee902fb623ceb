using System;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// Items that complete a quest phase as soon as the player has them all.
    /// </summary>
    [Serializable]
    public class QuestItemsToComplete
    {
        [Tooltip("Have all the items a creation needs (none = not used).")]
        public CreationData ItemsFromCreationData;

        [Tooltip("Have these items.")]
        public ItemDataQuantity[] NormalItemsFromInventory;
    }
}
