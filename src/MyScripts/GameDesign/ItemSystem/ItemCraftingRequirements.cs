using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// What it takes to craft an item at a workstation, and how many come out of one craft.
    /// </summary>
    [Serializable]
    public class ItemCraftingRequirements
    {
        [Tooltip("Items used up by one craft.")]
        public ItemDataQuantity[] RequiredItems;

        [Tooltip("Skill needed to craft this item.")]
        public SkillType SkillRequired;

        [Tooltip("Level needed in that skill (0 = no requirement).")]
        public int SkillLevelRequired;

        [Tooltip("How many items one craft creates.")]
        public int CraftingOutput = 1;
    }
}
