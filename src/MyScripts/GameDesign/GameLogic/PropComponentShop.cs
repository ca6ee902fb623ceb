/*
 * A player-built shop. Its open flag, color id, item list and coins to collect live in the prop's
 * saved data, and the graphics for closed state, color and counter items are drawn from it. A
 * repeating call, run only offline or by the master client, sends idle tourists to the shop while
 * it is open with items, up to a customer limit tracked by tourist id. Sales add coins to the save
 * and, for tourist sales in multiplayer, are sent online; open toggles can be sent online too. The
 * decoration bonus is recomputed from decorations in range when its window is toggled.
 */
using System.Collections.Generic;
using MyScripts.GameDesign.Tourists;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A shop built by the player: open or closed, its items (in the prop's saved data) shown on the counter,
    /// a seller when staff or the player tends it, and the tourists coming to buy.
    /// </summary>
    public class PropComponentShop : PropComponentUiCanvas
    {
        #region Attributes
        [Header("======== SHOP")]
        [Tooltip("Where tourists stand to buy.")]
        [SerializeField] private Transform _touristDestination;
        [Tooltip("Colors the player can choose for the shop.")]
        [SerializeField] private Color[] _colorsAvailable;
        [Tooltip("Renderers that take the shop color.")]
        [SerializeField] private Renderer[] _graphicsToColor;
        [Tooltip("Item graphics on the counter, shown one per item in the shop.")]
        [SerializeField] private GameObject[] _itemsGraphics;
        [Tooltip("Graphics shown when the shop is closed.")]
        [SerializeField] private GameObject _graphicsWhenClosed;
        [Tooltip("Seller graphic shown when someone tends the shop.")]
        [SerializeField] private GameObject _sellerGraphics;
        [Tooltip("Tourists that can come to the shop at once.")]
        [SerializeField] private int _maxCustomers = 4;

        [Header("======== DECORATION BONUS")]
        [SerializeField] private GameObject _uiDecoBonusWindow;
        [Tooltip("Decorations this close to the shop count for the bonus.")]
        [SerializeField] private float _decorationRadius = 8f;
        [SerializeField, ReadOnly] private float _decorationBonus;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private bool _hasSeller;
        /// <summary>
        /// Ids of tourists sent here; CallTourists adds them and ResetTouristAsCustomer removes
        /// them.
        /// </summary>
        [SerializeField, ReadOnly] private List<int> _touristsAsCustomers = new List<int>();

        public Transform GetTouristDestination => _touristDestination;
        public Color[] GetColorsAvailable => _colorsAvailable;
        public float GetDecorationBonus => _decorationBonus;
        /// <summary>
        /// False while the prop or its saved data is missing.
        /// </summary>
        public bool IsShopOpen => propScript != null && propScript.GetOwnedSaveData != null && propScript.GetOwnedSaveData.GetShopIsOpen;
        #endregion

        #region Unity Functions
        private void Start()
        {
            // The integer overload of Random.Range excludes its top value, so the call repeats
            // every 2 or 3 seconds, picked once at start.
            InvokeRepeating(nameof(CallTourists), 1f, Random.Range(2, 4));
        }
        #endregion

        #region Shop
        /// <summary>
        /// While the shop is open with items, idle tourists on the island are sent its way.
        /// </summary>
        private void CallTourists()
        {
            // In multiplayer only the master client sends tourists.
            if (IsMultiplayer && !IsMasterClient)
                return;
            if (!IsShopOpen || propScript.GetOwnedSaveData.GetShopItemList.Count <= 0)
                return;

            TouristController[] tourists = GameManager.Instance.GetAllTourists;
            // Stops as soon as the customer list is full, so with 3 held and a limit of 4 only one
            // more tourist is sent this round.
            for (int i = 0; i < tourists.Length && _touristsAsCustomers.Count < _maxCustomers; i++)
            {
                TouristController tourist = tourists[i];
                if (!tourist.gameObject.activeSelf)
                    continue;
                // Only tourists walking about or relaxing are taken.
                if (tourist.GetTouristAction != TouristAction.WalkingRandomly && tourist.GetTouristAction != TouristAction.Relaxing)
                    continue;
                // Skips tourists already going to a shop or park, or still waiting before they can
                // buy again.
                if (tourist.GetPropShopTarget != null || tourist.GetPropParkTarget != null || tourist.GetShopWaitToBuyAgain > 0f)
                    continue;

                tourist.SetShopDirection(this);
                // The id is kept until ResetTouristAsCustomer removes it, so it counts against the
                // limit.
                _touristsAsCustomers.Add(tourist.GetTouristId);
            }
        }

        public bool HasSeller() => _hasSeller;

        public void SetSeller(bool hasSeller)
        {
            _hasSeller = hasSeller;
            if (_sellerGraphics != null) _sellerGraphics.SetActive(hasSeller);
        }

        public void ResetTouristAsCustomer(int touristId)
        {
            _touristsAsCustomers.Remove(touristId);
        }

        public void ShopOpenToggle(bool setValue, bool castOnline)
        {
            propScript.GetOwnedSaveData.SetShopIsOpen(setValue);
            if (_graphicsWhenClosed != null) _graphicsWhenClosed.SetActive(!setValue);
            // Sent to the other players only when asked and in multiplayer, so a change received
            // from the session can be applied with castOnline false.
            if (castOnline && IsMultiplayer)
            {
                GameManager.Instance.Online_PropShopOpenToggle(propScript.GetOwnedIdOrSceneryId, setValue);
            }
        }

        /// <summary>
        /// An item was sold: the coins wait in the shop to be collected.
        /// </summary>
        public void ReceiveItemSold(int itemId, int quantity, int coinsGained, bool isTourist)
        {
            var saved = propScript.GetOwnedSaveData;
            // Coins add up in the save until collected.
            saved.SetShopCoinsToCollect(saved.GetShopCoinsToCollect + coinsGained);
            // Only sales by tourists are broadcast.
            if (isTourist && IsMultiplayer)
            {
                GameManager.Instance.Online_PropShopItemSold(propScript.GetOwnedIdOrSceneryId, itemId, quantity, coinsGained);
            }

            UpdateGraphicsForItems();
        }

        public void UpdateGraphics()
        {
            var saved = propScript.GetOwnedSaveData;
            if (_graphicsWhenClosed != null) _graphicsWhenClosed.SetActive(!saved.GetShopIsOpen);
            int colorId = saved.GetShopColorId;
            // A color id outside the available colors leaves the renderers as they are.
            if (colorId >= 0 && colorId < _colorsAvailable.Length)
            {
                for (int i = 0; i < _graphicsToColor.Length; i++)
                {
                    _graphicsToColor[i].material.color = _colorsAvailable[colorId];
                }
            }

            UpdateGraphicsForItems();
        }

        public void UpdateGraphicsForItems()
        {
            int itemsCount = propScript.GetOwnedSaveData.GetShopItemList.Count;
            for (int i = 0; i < _itemsGraphics.Length; i++)
            {
                // One counter graphic per item: 2 items with 4 graphics show the first two; items
                // beyond the graphics count show nothing more.
                _itemsGraphics[i].SetActive(i < itemsCount);
            }
        }

        /// <summary>
        /// Decorations around the shop make tourists buy more: the bonus is the sum of the decorations' bonus in range.
        /// </summary>
        private void UpdateDecorationBonus()
        {
            _decorationBonus = 0f;
            // Searches the whole scene for decorations on each call.
            var decorations = FindObjectsOfType<PropComponentDecoration>();
            for (int i = 0; i < decorations.Length; i++)
            {
                // The range check is inclusive: a decoration exactly at the radius counts.
                if (Vector3.Distance(decorations[i].transform.position, transform.position) <= _decorationRadius)
                {
                    // Bonuses add up: three decorations of 0.05 in range give 0.15.
                    _decorationBonus += decorations[i].GetDecorationBonus;
                }
            }
        }

        public void UiShowDecorationBonusToggle()
        {
            // Recomputes the bonus before showing it, so it follows decorations placed or moved
            // since the last call.
            UpdateDecorationBonus();
            UiCanvasToggle();
            // The bonus window shows only when some decoration is in range.
            if (_uiDecoBonusWindow != null) _uiDecoBonusWindow.SetActive(_decorationBonus > 0f);
        }
        #endregion
    }
}
