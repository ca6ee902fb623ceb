using System;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// A treasure that quests can spawn in the world: the items found inside it.
    /// </summary>
    [Serializable]
    public class ItemDataForTreasures
    {
        [Tooltip("Items the player gets when this treasure is found.")]
        [SerializeField] private ItemDataQuantity[] itemsInTreasure;
    }
}
