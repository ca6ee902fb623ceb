using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A museum pedestal: the player places an item from the hands on it (after a confirmation prompt); the item
    /// placed is shown on top.
    /// </summary>
    public class PropComponentPedestal : JokerBehaviour
    {
        #region Attributes
        [Header("======== PEDESTAL")]
        [Tooltip("Id of this pedestal in the museum.")]
        [SerializeField] private int _pedestalId;
        [Tooltip("Where the item graphic is shown.")]
        [SerializeField] private Transform _itemPlace;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private int _itemIdPlaced = -1;
        [SerializeField, ReadOnly] private bool _isBusy;

        private GameObject _itemGraphic;
        #endregion

        #region Unity Functions
        private void OnEnable()
        {
            GameManager.OnPedestalSetItem += OnPedestalSetItem;
            GameManager.OnPedestalReceiveBusy += OnPedestalReceiveBusy;
        }

        private void OnDisable()
        {
            GameManager.OnPedestalSetItem -= OnPedestalSetItem;
            GameManager.OnPedestalReceiveBusy -= OnPedestalReceiveBusy;
        }
        #endregion

        #region Pedestal
        /// <summary>
        /// Asks to place the item in hands when the pedestal is free and empty; returns if the prompt opened.
        /// </summary>
        public bool TryAddItem(ItemData itemOnHands)
        {
            if (itemOnHands == null || _isBusy || _itemIdPlaced != -1) return false;
            GameManager.Instance.Pedestal_PromptToAddItem(_pedestalId, itemOnHands.GetItemDataId, this);
            return true;
        }

        private void OnPedestalSetItem(int pedestalId, int itemId)
        {
            if (pedestalId != _pedestalId) return;
            _itemIdPlaced = itemId;
            if (_itemGraphic != null) Destroy(_itemGraphic);

            ItemData item = ItemManager.Instance.GetItemDataById(itemId);
            if (item == null || item.GetPrefab == null) return;
            Transform place = _itemPlace != null ? _itemPlace : transform;
            _itemGraphic = Instantiate(item.GetPrefab, place.position, place.rotation);
            _itemGraphic.transform.SetParent(place);
            // only a graphic: not an item to collect
            _itemGraphic.layer = 0;
        }

        private void OnPedestalReceiveBusy(int pedestalId, bool isBusy)
        {
            if (pedestalId != _pedestalId) return;
            _isBusy = isBusy;
        }
        #endregion
    }
}
