using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// The chat a NPC runs for one kind of interaction with the player.
    /// </summary>
    [Serializable]
    public class NpcChatData
    {
        [Tooltip("Interaction that starts this chat.")]
        [SerializeField] private NpcInteractionResult interactionReference;
        [Tooltip("Phases of the chat, in order.")]
        [SerializeField] private NpcChatPhase[] chatPhases;

        #region GET

        public NpcInteractionResult GetInteractionReference => interactionReference;
        public NpcChatPhase[] GetChatPhases => chatPhases;

        #endregion
    }
}
