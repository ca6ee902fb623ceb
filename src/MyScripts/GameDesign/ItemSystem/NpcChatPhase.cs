/*
 * Describes one phase of a NPC chat as arrays and values read through getters: first the NPC's
 * texts with its face and animation, then the player's answers, then an optional quest phase to
 * complete. The answer arrays are parallel, matched by index, and nothing here checks that their
 * lengths agree.
 */
using System;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// One phase of a chat with a NPC: the NPC's texts, the player's answers and the NPC's replies to them.
    /// </summary>
    [Serializable]
    public class NpcChatPhase
    {
        [Header("======== NPC TEXTS")]
        [Tooltip("Text codes the NPC says, in order.")]
        [SerializeField] private string[] npcTextCodes;
        [Tooltip("Face of the NPC while saying them.")]
        [SerializeField] private FaceTextureOrder faceToChat;
        [Tooltip("Animation the NPC plays on this phase.")]
        [SerializeField] private int animationActionId;
        [Tooltip("Keep the NPC's current animation.")]
        [SerializeField] private bool doNotChangeNpcAnimation;

        [Header("======== PLAYER ANSWERS")]
        [Tooltip("Text codes of the answers the player can choose (empty = no choice).")]
        [SerializeField] private string[] answersTextCodes;
        /// <summary>
        /// Matched to answersTextCodes by index: answers {A, B} with points {2, -1} give 2 points
        /// for A and -1 for B.
        /// </summary>
        [Tooltip("Relationship points for each answer (same order and length as the answers).")]
        [SerializeField] private int[] relationshipPoints;
        [Tooltip("Text codes the NPC replies to each answer (same order as the answers).")]
        [SerializeField] private string[] npcReplyTextCodes;
        [Tooltip("For each reply: ask the question of this phase again after it.")]
        [SerializeField] private bool[] npcLoopQuestion;

        [Header("======== QUESTS")]
        [Tooltip("Quest to complete when this chat ends (-1 = none).")]
        [SerializeField] private int questIdToInteract = -1;
        [Tooltip("Phase of that quest that this chat completes (-1 = none).")]
        [SerializeField] private int questPhaseToComplete = -1;

        #region GET

        public string[] GetNpcTextCodes => npcTextCodes;
        public FaceTextureOrder GetFaceToChat => faceToChat;
        public int GetAnimationActionId => animationActionId;
        public bool GetDoNotChangeNpcAnimation => doNotChangeNpcAnimation;
        public string[] GetAnswersTextCodes => answersTextCodes;
        public int[] GetRelationshipPoints => relationshipPoints;
        public string[] GetNpcReplyTextCodes => npcReplyTextCodes;
        public bool[] GetNpcLoopQuestion => npcLoopQuestion;
        public int GetQuestIdToInteract => questIdToInteract;
        public int GetQuestPhaseToComplete => questPhaseToComplete;

        #endregion
    }
}
