using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Marks a "BuildConnection" point of a prop, where creations of the same connection type snap on.
    /// </summary>
    public class CreationConnectionTag : MonoBehaviour
    {
        #region Attributes
        [Header("======== CONNECTION")]
        [Tooltip("Creations with this connection type snap onto this point.")]
        [SerializeField] private CreationConnection _connectionType;

        public CreationConnection GetConnectionType => _connectionType;
        #endregion
    }
}
