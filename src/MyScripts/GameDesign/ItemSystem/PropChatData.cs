using System;
using MyScripts.GameDesign.Messages;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// Texts read when the player interacts with a prop: its own texts, or a letter's.
    /// </summary>
    [Serializable]
    public class PropChatData
    {
        [Tooltip("Text codes shown, in order, as thoughts of the player.")]
        [SerializeField] private string[] chatTextCodes;
        [Tooltip("Letter to read instead, if this prop is a letter.")]
        [SerializeField] private MessageData messageDataRef;

        #region GET

        public string[] GetChatTextCodes => chatTextCodes;
        public MessageData GetMessageDataRef => messageDataRef;

        #endregion
    }
}
