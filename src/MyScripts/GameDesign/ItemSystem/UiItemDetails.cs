/*
 * Holds the text, image and button references of one item-details panel as public fields, set in
 * the inspector and written by other code; its one method hides all five buttons at once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// The UI references of one item-details panel (inventory, shop, storage, trade), filled by PlayerHud.
    /// </summary>
    public class UiItemDetails : MonoBehaviour
    {
        #region Texts
        [Header("======== TEXTS")]
        public TextMeshProUGUI ItemName;
        public TextMeshProUGUI ItemType;
        public TextMeshProUGUI Description;
        public TextMeshProUGUI WorthValue;
        public TextMeshProUGUI DamageLabel;
        public TextMeshProUGUI Damage;
        public TextMeshProUGUI ResistanceLabel;
        public TextMeshProUGUI Resistance;
        #endregion

        #region Selected Item
        /// <summary>
        /// UiItemSelected may be left empty, so code writing to this panel has to allow for a null
        /// frame.
        /// </summary>
        [Header("======== SELECTED ITEM")]
        [Tooltip("Optional: the frame showing the selected item's picture.")]
        public GameObject UiItemSelected;
        public Image UiItemImgSelected;
        #endregion

        #region Buttons
        [Header("======== BUTTONS")]
        public GameObject ButtonUse;
        public GameObject ButtonDrop;
        public GameObject ButtonDelete;
        public GameObject EquipButton;
        public GameObject UnequipButton;
        #endregion

        /// <summary>
        /// Hides every button of the panel (a panel may lack some of them).
        /// </summary>
        public void DisableAllButtons()
        {
            // Gathers the five buttons into a local array so one loop can handle them all; a
            // button added to the panel must also be added here, or it stays visible.
            GameObject[] buttons = { ButtonUse, ButtonDrop, ButtonDelete, EquipButton, UnequipButton };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Skips unassigned buttons, so a panel that lacks some of them still hides the
                // rest without a null reference error.
                if (buttons[i] != null)
                {
                    buttons[i].SetActive(false);
                }
            }
        }
    }
}
