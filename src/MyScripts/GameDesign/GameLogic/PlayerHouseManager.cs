/*
 * The player's house manager: holds the upgrade window and shows or hides it on request through a
 * static Instance.
 */
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// The player's house: opens and closes its upgrade window.
    /// </summary>
    public class PlayerHouseManager : MonoBehaviour
    {
        #region Static Inicialization
        public static PlayerHouseManager Instance { get; private set; }
        #endregion

        #region UI
        [Header("======== HOUSE UPGRADE")]
        [Tooltip("Window to upgrade the house.")]
        [SerializeField] private GameObject _uiUpgradeWindow;
        #endregion

        private void Awake()
        {
            // The last instance to awake is the one Instance points to; it is not kept across
            // scene loads.
            Instance = this;
        }

        /// <summary>
        /// Expects the window to be assigned in the inspector; it is used here without a null
        /// check.
        /// </summary>
        public void UiUpgradeWindowToggle(bool toggle) => _uiUpgradeWindow.SetActive(toggle);
    }
}
