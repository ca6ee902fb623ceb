/*
 * Serializable settings for an NPC that is the target of a quest phase: which NPC, a general text
 * id, chat asking for items, and the items to hand over.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    [System.Serializable]
    public struct QuestPhaseNpcAsTarget
    {
        public CharacterIds NpcId;

        [Tooltip("Text ID for this NPC when you want to show an overall text, act as a joker.")] 
        public string TextIdOverallUse;

        [Tooltip("Text ID for this NPC to ask if the player has all the items.")] 
        public NpcChatPhase[] ChatAskingForItems;

        [Tooltip("All items that the player needs to deliver to the NPC or quest, in case it has to.")] 
        public ItemDataQuantity[] ItemsToDeliver;

        /// <summary>
        /// Reads Length directly, so ItemsToDeliver must not be null. It is true only when at least
        /// one item is listed.
        /// </summary>
        public bool ShouldDeliverItems => ItemsToDeliver.Length != 0;
    }
}
