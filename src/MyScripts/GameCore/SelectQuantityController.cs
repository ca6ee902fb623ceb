/*
 * Lets the player pick how many items of one stack to drop or delete. Refresh stores the stack and
 * the action and resets a whole-number slider to run from 1 to the stack size. Moving the slider
 * updates the label, Confirm sends the chosen count to GameManager and hides the pop-up, and
 * Cancel only hides it.
 */
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameCore
{
    /// <summary>
    /// Pop-up to choose how many of a stacked item to drop or delete (opened when such a stack is dragged onto
    /// the drop or delete area); confirming applies it to the inventory and closes the pop-up.
    /// </summary>
    public class SelectQuantityController : MonoBehaviour
    {
        /// <summary>
        /// Chooses which GameManager inventory call Confirm makes; any value other than DROP_ITEM
        /// deletes.
        /// </summary>
        public enum TransactionType
        {
            DROP_ITEM,
            DELETE_ITEM
        }

        #region UI
        [Header("======== UI")]
        [Tooltip("From 1 to the quantity of the stack.")]
        [SerializeField] private Slider _quantitySlider;
        [SerializeField] private TextMeshProUGUI _quantityText;
        [SerializeField] private Button _confirmButton;
        [SerializeField] private Button _cancelButton;
        #endregion

        private ItemSaveData _itemSaveData;
        private TransactionType _transactionType;

        private void Awake()
        {
            // Whole numbers keep the (int) casts below exact, so the label and the confirmed count
            // match the handle.
            _quantitySlider.wholeNumbers = true;
            _quantitySlider.onValueChanged.AddListener(_ => UpdateQuantityText());
            _confirmButton.onClick.AddListener(Confirm);
            _cancelButton.onClick.AddListener(() => gameObject.SetActive(false));
        }

        /// <summary>
        /// Must run before the pop-up is used, since Confirm acts on the stack and action stored
        /// here. A stack of 1 gives a minimum and maximum of 1, so only 1 can be chosen.
        /// </summary>
        public void Refresh(ItemSaveData itemSaveData, TransactionType transactionType)
        {
            _itemSaveData = itemSaveData;
            _transactionType = transactionType;
            _quantitySlider.minValue = 1;
            _quantitySlider.maxValue = itemSaveData.GetQuantity;
            // Resets to 1 each time so a value left from an earlier stack never carries over.
            _quantitySlider.value = 1;
            UpdateQuantityText();
        }

        private void UpdateQuantityText()
        {
            _quantityText.text = ((int)_quantitySlider.value).ToString();
        }

        private void Confirm()
        {
            int quantity = (int)_quantitySlider.value;
            if (_transactionType == TransactionType.DROP_ITEM)
            {
                GameManager.Instance.InventoryDropItem(_itemSaveData, false, quantity);
            }
            else
            {
                GameManager.Instance.InventoryDeleteItem(_itemSaveData, quantity);
            }

            gameObject.SetActive(false);
        }
    }
}
