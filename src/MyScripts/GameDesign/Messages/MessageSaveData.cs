/*
 * Records one received letter by its MessageData id and the in-game date it arrived.
 */
using System;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.Messages
{
    /// <summary>
    /// A message (letter) the player has received: which one and when.
    /// </summary>
    [Serializable]
    public class MessageSaveData
    {
        [Tooltip("Id of the message data (letter) received.")]
        [SerializeField] private int _messageId;
        [Tooltip("In-game date when the message arrived.")]
        [SerializeField] private DateData _dateReceived;

        /// <summary>
        /// Both fields are set only here and have no setters, so an entry keeps its letter and date
        /// once it is built.
        /// </summary>
        public MessageSaveData(int messageId, DateData dateReceived)
        {
            _messageId = messageId;
            _dateReceived = dateReceived;
        }

        #region GET
        public int GetMessageId => _messageId;
        public DateData GetDateReceived => _dateReceived;
        #endregion
    }
}
