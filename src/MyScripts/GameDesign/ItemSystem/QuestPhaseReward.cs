/*
 * Lists every reward of one quest phase as public fields set in the inspector: general XP, XP for
 * one skill, relationship points with one NPC, coins and items.
 */
using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// What the player gets for completing a quest phase.
    /// </summary>
    [Serializable]
    public class QuestPhaseReward
    {
        [Tooltip("General XP.")]
        public int XpGeneral;

        [Tooltip("XP for a skill.")]
        public int SkillXpQty;

        [Tooltip("Skill that gets the XP.")]
        public SkillType SkillXpType;

        [Tooltip("Relationship points with a NPC.")]
        public int RelPointsQty;

        [Tooltip("NPC that gets the relationship points.")]
        public CharacterIds NpcRelPoints;

        [Tooltip("Coins.")]
        public int CoinsReward;

        /// <summary>
        /// ItemManager.GetRewardValueOfGivenItems computes such a worth: each item's worth times
        /// its quantity, summed and rounded to whole coins.
        /// </summary>
        [Tooltip("Instead of the coins, pay the worth of the items delivered to the NPC.")]
        public bool MakeCoinsFromItems;

        [Tooltip("Items.")]
        public ItemDataQuantity[] ItemsToReward;
    }
}
