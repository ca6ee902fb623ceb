/*
 * Drives one item button in the HUD's inventory, storage, trade and shop lists. SetupItemData
 * fills the button from an item definition and its saved copy. It sets the name, a plus-prefixed
 * quantity, the sprite, an optional resistance bar and six list flags. On a click or highlight,
 * SelectItem hands the saved copy, unique id or item id to the matching PlayerHud call. It checks
 * the flags in a fixed order and falls back to plain inventory. Start takes the PlayerHud
 * reference from GameManager, and the equipped and unhighlight calls fetch it again if it is still
 * null.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public class UiItemHandler : JokerBehaviour
    {
        /// <summary>
        /// Inspector values here are only defaults, because every SetupItemData call overwrites all
        /// six flags. If more than one is true, SelectItem acts on the first one it checks, in the
        /// order declared here.
        /// </summary>
        [Header("======== DEFINITIONS")]
        [Tooltip("Set to true if this UI button will work with storage inventory items, not normal inventory.")]
        [SerializeField] private bool isStorageInventoryItem;
        [Tooltip("Set to true if this UI button will work with storage chest items, not normal inventory.")]
        [SerializeField] private bool isStorageChestItem;
        [Tooltip("Set to true if this UI button will work with trade inventory items, not normal inventory.")]
        [SerializeField] private bool isTradeInventoryItem;
        [Tooltip("Set to true if this UI button will work with trade trader items, not normal inventory.")]
        [SerializeField] private bool isTradeChestItem;
        [Tooltip("Set to true if this UI button will work with shop inventory items, not normal inventory.")]
        [SerializeField] private bool isShopInventoryItem;
        [Tooltip("Set to true if this UI button will work with shop chest items, not normal inventory.")]
        [SerializeField] private bool isShopChestItem;
        
        [Header("======== SETUP")]
        [SerializeField] private PlayerHud playerHud;
        [SerializeField] private TextMeshProUGUI uiItemName;
        [SerializeField] private TextMeshProUGUI uiQuantity;
        [SerializeField] private Image uiItemImg;
        [SerializeField] private GameObject _uiResistanceWindow;
        [SerializeField] private Image _uiResistanceBar;
        [Tooltip("The ID of the item saved in player's inventory.")]
        [SerializeField, ReadOnly] private int uniqueItemId;
        /// <summary>
        /// Definition id taken from the item data. Trade chest buttons select by this instead of by
        /// saved data.
        /// </summary>
        [SerializeField, ReadOnly] private int itemId;
        [SerializeField, ReadOnly] private int quantity;
        /// <summary>
        /// Saved copy passed to the storage, trade and shop selections. Trade chest buttons replace
        /// it with PlayerHud's last selected saved item on each click. SetItemSaveData can swap it
        /// without changing uniqueItemId.
        /// </summary>
        [SerializeField, ReadOnly] private ItemSaveData tempItemSaved;

        private ItemData itemData_;

        /*================================+
        | GETTERS AND SETTERS
        +================================*/
        public int UniqueItemId
        {
            get => uniqueItemId;
        }

        public int ItemId
        {
            get => itemId;
        }

        public int Quantity
        {
            get => quantity;
        }

        public ItemSaveData itemSaveData
        {
            get => tempItemSaved;
        }

        public ItemData itemData
        {
            get => itemData_;
        }

        public bool IsShopInventoryItem
        {
            get => isShopInventoryItem;
        }

        public bool IsShopChestItem
        {
            get => isShopChestItem;
        }

        private void Start()
        {
            // Overwrites any inspector assignment. SelectItem uses playerHud without a null check,
            // so it relies on this having run.
            playerHud = GameManager.Instance.GetPlayerHud;
        }

        /*================================+
        | SETUP DATA BUTTONS
        +================================*/
        public void SetupItemData(ItemSaveData itemSaved, ItemData itemUpdate, int qty, bool storageInv = false, bool storageChest = false, bool tradeInvItem = false, bool tradeChestItem = false, bool shopInv = false, bool shopChest = false)
        {
            // The order is ids and flags, then name, quantity and sprite, and the resistance bar
            // last. A missing window or bar reference returns early, after the text and sprite are
            // already set.
            itemData_ = itemUpdate;
            // Without saved data the unique id becomes -1, and the picture and resistance steps
            // below treat the item as having no saved state.
            if (itemSaved == null)
            {
                uniqueItemId = -1;
            }
            else
            {
                uniqueItemId = itemSaved.GetUniqueSystemId;
            }
            itemId = itemUpdate.GetItemDataId;
            tempItemSaved = itemSaved;
            
            isStorageInventoryItem = storageInv;
            isStorageChestItem = storageChest;
            isTradeInventoryItem = tradeInvItem;
            isTradeChestItem = tradeChestItem;
            isShopInventoryItem = shopInv;
            isShopChestItem = shopChest;

            // The name label is optional, but the quantity label and image are not null-checked
            // and must be assigned.
            if (uiItemName != null)
            {
                uiItemName.text = Language_GetItemName(itemUpdate.GetLocalizationNameId, itemUpdate.IsSuperSeed);
            }
            quantity = qty;
            // Quantity is shown with a plus sign, e.g. qty 3 displays "+3".
            uiQuantity.text = "+" + quantity;
            
            if (itemSaved != null)
            {
                // Animal water items that still have resistance left use the second picture. An
                // empty one (0 left), or any other item, uses the main picture.
                if (itemUpdate.IsAnimalWater && itemSaved.GetResistanceLeft > 0)
                {
                    uiItemImg.sprite = itemUpdate.GetPicture2;
                }
                else
                {
                    uiItemImg.sprite = itemUpdate.GetPicture;
                }
            }
            else
            {
                uiItemImg.sprite = itemUpdate.GetPicture;
            }

            // Setup resistance
            if (_uiResistanceWindow == null || _uiResistanceBar == null)
            {
                return;
            }
            
            // Hidden first so a reused button does not keep the bar from its previous item. It is
            // shown again only in the cases below.
            _uiResistanceWindow.SetActive(false);
            if (itemSaved != null)
            {
                // Spoilable items are measured against their own base resistance, and the bar
                // appears only once the remaining value drops below that base.
                if (itemUpdate.CanSpoil)
                {
                    if (itemSaved.GetResistanceLeft < itemUpdate.GetBaseResistance)
                    {
                        _uiResistanceWindow.SetActive(true);
                        // Fill is the remaining resistance over the base resistance, so the bar
                        // shrinks as the item spoils.
                        _uiResistanceBar.fillAmount = itemSaved.GetResistanceLeft / itemUpdate.GetBaseResistance;
                    }
                }
                else if (itemUpdate.GetItemType == ItemType.Tool || itemUpdate.GetItemType == ItemType.Weapon ||
                    itemUpdate.CanWaterPlants || itemUpdate.IsAnimalWater || itemUpdate.CanStoreWaterToDrink)
                {
                    // Tools, weapons and water-holding items use a fixed scale of 100. For
                    // example, 40 left gives a fill of 0.4, while 100 or more keeps the bar
                    // hidden.
                    if (itemSaved.GetResistanceLeft < 100)
                    {
                        _uiResistanceWindow.SetActive(true);
                        _uiResistanceBar.fillAmount = itemSaved.GetResistanceLeft / 100f;
                    }
                }
            }
        }

        public bool SetItemSaveData(ItemSaveData data)
        {
            // Null input is rejected and the current saved data stays in place. The result tells
            // the caller whether the swap happened.
            if (data == null)
            { return false; }
            
            tempItemSaved = data;
            return true;
        }

        /*================================+
        | CALLED FUNCTIONS
        +================================*/
        public void SelectItem(bool highlightOnly)
        {
            // Touchpad input only selects or highlights. It never opens a popup or runs the Left
            // Shift shortcut, and it returns before the branches below.
            if (GamepadPlatformSetter.UsingTouchpad)
            {
                if (isStorageInventoryItem)
                {
                    playerHud.StorageSelectInventoryItem(tempItemSaved, false, highlightOnly);
                }
                else if (isStorageChestItem)
                {
                    playerHud.StorageSelectChestItem(tempItemSaved, false, highlightOnly);
                }
                else if (isTradeInventoryItem)
                {
                    playerHud.TradeSelectInventoryItem(tempItemSaved, highlightOnly);
                }
                else if (isTradeChestItem)
                {
                    // The trade chest entry takes its saved data from PlayerHud's last selection
                    // and selects by definition id, the same as in the non-touchpad branch.
                    tempItemSaved = playerHud.lastSavedItemSelected;
                    playerHud.TradeSelectChestItem(itemId, highlightOnly);
                }
                else if (isShopInventoryItem)
                {
                    playerHud.ShopSelectInventoryItem(tempItemSaved, false, highlightOnly);
                }
                else if (isShopChestItem)
                {
                    playerHud.ShopSelectChestItem(tempItemSaved, false, highlightOnly);
                }
                else
                {
                    playerHud.SelectInventoryItem(uniqueItemId, highlightOnly);
                }
                return;
            }

            // Each branch first selects or highlights and stops there for highlight only. It then
            // either runs the Left Shift shortcut or opens that list's management popup.
            if (isStorageInventoryItem)
            {
                playerHud.StorageSelectInventoryItem(tempItemSaved, false, highlightOnly);
                
                if (highlightOnly)
                { return; }
                
                // Holding Left Shift calls PlayerHud's add-to-chest step instead of opening the
                // popup. The chest and shop branches use their own add calls in the same way.
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    playerHud.StorageAddToChest(true);
                }
                else
                {
                    playerHud.ManagementStorageItemPopup();
                }
            }
            else if (isStorageChestItem)
            {
                playerHud.StorageSelectChestItem(tempItemSaved, false, highlightOnly);
                
                if (highlightOnly)
                { return; }
                
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    playerHud.StorageAddToInventory(true);
                }
                else
                {
                    playerHud.ManagementStorageItemPopup();
                }
            }
            else if (isTradeInventoryItem)
            {
                // Trade lists have no Left Shift shortcut, so a full click always opens the trade
                // popup.
                playerHud.TradeSelectInventoryItem(tempItemSaved, highlightOnly);
                
                if (highlightOnly)
                { return; }
                
                playerHud.ManagementTradeItemPopup();
            }
            else if (isTradeChestItem)
            {
                tempItemSaved = playerHud.lastSavedItemSelected;
                playerHud.TradeSelectChestItem(itemId, highlightOnly);
                
                if (highlightOnly)
                { return; }
                
                playerHud.ManagementTradeItemPopup();
            }
            else if (isShopInventoryItem)
            {
                playerHud.ShopSelectInventoryItem(tempItemSaved, false, highlightOnly);
                if (highlightOnly)
                { return; }
                
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    playerHud.ShopAddToChest(true);
                }
                else
                {
                    playerHud.ManagementShopItemPopup();
                }
            }
            else if (isShopChestItem)
            {
                playerHud.ShopSelectChestItem(tempItemSaved, false, highlightOnly);
                if (highlightOnly)
                { return; }
                
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    playerHud.ShopAddToInventory(true);
                }
                else
                {
                    playerHud.ManagementShopItemPopup();
                }
            }
            else
            {
                // Fallback for buttons with no list flag set. It selects by unique id, which is -1
                // if the button was set up without saved data.
                playerHud.SelectInventoryItem(uniqueItemId, highlightOnly);
                
                if (!highlightOnly)
                {
                    playerHud.ManagementInventoryItemPopup();
                }
            }
        }

        public void UnHighLightItem()
        {
            // Looked up again in case this runs before Start has assigned playerHud.
            if (playerHud == null)
            {
                playerHud = GameManager.Instance.GetPlayerHud;
            }

            playerHud.CloseAllInventoryDetailsWindows();
        }

        public void SelectEquippedItem(int id)
        {
            if (playerHud == null)
            {
                playerHud = GameManager.Instance.GetPlayerHud;
            }
                
            // Passing false selects the equipped item, and HighlightEquippedItem passes true to
            // highlight it only.
            playerHud.SelectEquippedItem(id, false);
        }
        
        public void HighlightEquippedItem(int id)
        {
            if (playerHud == null)
            {
                playerHud = GameManager.Instance.GetPlayerHud;
            }
                
            playerHud.SelectEquippedItem(id, true);
        }

        public void UiDeactivate()
        {
            // Deactivates the whole button object, not only this component.
            gameObject.SetActive(false);
        }

        public void DropItem()
        {
            
        }
    }
}
