/*
 * Defines a letter as a ScriptableObject asset, created from the Game/Message Data menu, whose
 * fields are set in the inspector and read through getters. Its messageId is the value
 * MessageSaveData stores, so each letter asset needs its own id. The title and the texts are
 * dialogue codes, not the text that is shown.
 */
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.Messages
{
    /// <summary>
    /// A letter the player can receive: who sent it, its title and its texts.
    /// </summary>
    [CreateAssetMenu(fileName = "New Message", menuName = "Game/Message Data")]
    public class MessageData : ScriptableObject
    {
        [Header("======== SETUP DATA")]
        [Tooltip("Unique ID of the letter (saved in MessageSaveData).")]
        [SerializeField] private int messageId;
        [Tooltip("Character who sent the letter.")]
        [SerializeField] private CharacterIds characterId;
        [Tooltip("Prop (prefab id) linked to this letter; it is removed before the props are created (-1 = none).")]
        [SerializeField] private int propIdReference = -1;

        [Header("======== TEXTS")]
        [Tooltip("Dialogue code of the title.")]
        [SerializeField] private string titleCode;
        [Tooltip("Dialogue codes of the texts, in order.")]
        [SerializeField] private string[] textCodes;

        #region GET

        public int GetMessageId => messageId;
        public CharacterIds GetCharacterId => characterId;
        /// <summary>
        /// The default of -1 means no prop is linked to this letter.
        /// </summary>
        public int PropIdReference => propIdReference;
        public string GetTitleCode => titleCode;
        public string[] GetTextCodes => textCodes;

        #endregion
    }
}
