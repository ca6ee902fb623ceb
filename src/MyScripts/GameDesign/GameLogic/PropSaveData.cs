/*
 * Serializable record of one owned prop, kept through Unity's SerializeField fields. The
 * constructor copies the prop's transform into float[3] arrays, works out the kind flags from the
 * InteractionHandler's InteractionType and attached components, and takes slot counts from
 * GameManager's creation data. After that, the prop's systems read and change it through small
 * getters and setters. Storage and shop lists share the AddItem and RemoveItem helpers, which
 * merge stackable items into an existing stack and report removals as -1, 0 or 1. Vectors are
 * rebuilt from the arrays with ToVector on every read.
 */
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A prop the player owns (built, or given at the start): where it stands, what kind of prop it is, and what
    /// it keeps (storage and shop items, crop, crafting, park attraction, staff living in it, open quest...).
    /// </summary>
    [Serializable]
    public class PropSaveData
    {
        #region Attributes
        /// <summary> Staff members one staff house sleeps. </summary>
        private const int StaffHouseSlots = 2;
        /// <summary> Slots of a storage or shop whose creation data gives none. </summary>
        private const int DefaultSlots = 10;

        [Header("======== PROP")]
        [Tooltip("Unique id of the prop among the player's props.")]
        [SerializeField] private int _ownedId;
        [Tooltip("Id of the prefab to create it again.")]
        [SerializeField] private int _prefabId;
        [SerializeField] private DateData _dateCreated;
        [SerializeField] private string _customName = "";
        /// <summary>
        /// Position, rotation and size are read by index 0 to 2 in ToVector, so each array must
        /// hold at least three values.
        /// </summary>
        [SerializeField] private float[] _position = new float[3];
        [SerializeField] private float[] _rotation = new float[3];
        [SerializeField] private float[] _size = { 1f, 1f, 1f };
        /// <summary>
        /// Null until SetAnimalHomePosition is called; the getter then falls back to the prop
        /// position.
        /// </summary>
        [SerializeField] private float[] _animalHomePosition;
        [SerializeField] private float[] _petHomePosition;
        [Tooltip("Food in an animal or pet house.")]
        [SerializeField] private float _houseFood;

        [Header("======== KIND")]
        [SerializeField] private bool _isBed;
        [SerializeField] private bool _isShop;
        [SerializeField] private bool _isStorage;
        [SerializeField] private bool _isStaffHouse;
        [SerializeField] private bool _isVacancyHouse;
        [SerializeField] private bool _isGarageSmall;
        [SerializeField] private bool _isGarageBig;
        [SerializeField] private bool _isAnimalHome;
        /// <summary>
        /// Empty rather than null, so the list getters return an array for props that are not
        /// homes.
        /// </summary>
        [SerializeField] private AnimalIds[] _animalListIds = new AnimalIds[0];
        [SerializeField] private bool _isPetHome;
        [SerializeField] private PetId[] _petListIds = new PetId[0];
        [SerializeField] private bool _isPowerGenerator;

        [Header("======== STORAGE")]
        [SerializeField] private List<ItemSaveData> _storageItemList = new List<ItemSaveData>();
        /// <summary>
        /// Stays at DefaultSlots (10) unless the creation data gives a positive storage space.
        /// </summary>
        [SerializeField] private int _storageMaxItems = DefaultSlots;
        [SerializeField] private bool _isRefrigerator;
        [SerializeField] private bool _isAquarium;
        [SerializeField] private bool _isInsectHouse;
        [SerializeField] private bool _isWormery;
        [SerializeField] private bool _isTreasureChest;
        [SerializeField] private bool _isTreasureChestUnlocked;
        [Tooltip("Treasure (and its key item) this chest gives, -1 for none.")]
        [SerializeField] private int _treasureChestRequireKeyItemId = -1;

        [Header("======== SHOP")]
        [SerializeField] private List<ItemSaveData> _shopItemList = new List<ItemSaveData>();
        [SerializeField] private int _shopMaxItems = DefaultSlots;
        [SerializeField] private bool _shopIsOpen;
        [SerializeField] private int _shopCoinsToCollect;
        [SerializeField] private int _shopIconId;
        [SerializeField] private int _shopColorId;
        [Tooltip("Staff type of the seller, -1 for none.")]
        [SerializeField] private int _shopHasSeller = -1;

        [Header("======== PARK")]
        [SerializeField] private bool _isParkAttraction;
        [SerializeField] private bool _isParkShop;
        [SerializeField] private bool _attractionIsOpen;
        [SerializeField] private int _attractionCoinsToCollect;
        [SerializeField] private int _attractionColorId;
        [SerializeField] private int _maxGuestsForAttraction;

        [Header("======== CROP, CRAFTING, POWER")]
        [SerializeField] private int _cropItemIdPlanted = -1;
        [SerializeField] private bool _cropWatered;
        [SerializeField] private int _cropDaysGrown;
        [SerializeField] private int _craftingItemId = -1;
        [SerializeField] private int _craftingQuantity;
        [SerializeField] private float _fuelLeft;
        [Tooltip("Is a fueled power generator near enough to power it?")]
        [SerializeField] private bool _hasEnergy;

        [Header("======== STAFF, GUESTS AND QUESTS")]
        [SerializeField] private List<int> _staffIdsLivingIn = new List<int>();
        [Tooltip("Is a guest renting this vacancy house?")]
        [SerializeField] private bool _guestInside;
        [SerializeField] private int _questId = -1;
        [SerializeField] private int _questPhase = -1;
        #endregion

        /// <summary>
        /// Saves the prop where it stands; its kind comes from the prop's InteractionHandler and components.
        /// </summary>
        public PropSaveData(int ownedId, int prefabId, DateData dateCreated, Transform propTransform)
        {
            _ownedId = ownedId;
            _prefabId = prefabId;
            // Builds a new DateData from the year, month, day and season of the argument instead
            // of keeping the argument itself.
            _dateCreated = new DateData { year = dateCreated.year, month = dateCreated.month, day = dateCreated.day, season = dateCreated.season };
            // Euler angles are stored, and GetRotation turns them back into a Quaternion.
            SetPositionAndRotation(propTransform.position, propTransform.eulerAngles);
            _size = ToArray(propTransform.localScale);

            InteractionHandler handler = propTransform.GetComponent<InteractionHandler>();
            // Without an InteractionHandler every kind flag keeps its false default, and the
            // creation data lookup below is skipped too, so both slot counts stay at 10.
            if (handler == null) return;

            InteractionType type = handler.InteractionType;
            _isBed = type == InteractionType.BedToSleep;
            _isShop = type == InteractionType.ShopBuilding || handler.GetComponentShop != null;
            _isStaffHouse = type == InteractionType.StaffHouse;
            _isVacancyHouse = type == InteractionType.VacancyHouse;
            // A garage is small when its x scale is 1 or less and big otherwise: x of 1.5 gives
            // big. Both flags are false for any other type.
            _isGarageSmall = type == InteractionType.Garage && propTransform.localScale.x <= 1f;
            _isGarageBig = type == InteractionType.Garage && !_isGarageSmall;
            _isPowerGenerator = type == InteractionType.PowerGenerator;
            _isAnimalHome = type == InteractionType.AnimalBuilding || handler.GetComponentAnimalProp != null;
            // An animal home lists every AnimalIds value; a pet home below lists every PetId
            // value.
            if (_isAnimalHome) _animalListIds = (AnimalIds[])Enum.GetValues(typeof(AnimalIds));
            _isPetHome = type == InteractionType.PetBuilding || handler.GetPropComponentPetHouse != null;
            if (_isPetHome) _petListIds = (PetId[])Enum.GetValues(typeof(PetId));

            // Storage kind flags are copied from the storage component; without one, _isStorage
            // and these flags stay false.
            PropComponentStorage storage = handler.GetComponentStorage;
            if (storage != null)
            {
                _isStorage = true;
                _isRefrigerator = storage.IsRefrigerator;
                _isAquarium = storage.IsAquarium;
                _isInsectHouse = storage.IsInsectHouse;
                _isWormery = storage.IsWormery;
                _isTreasureChest = storage.IsTreasureChest;
            }

            // With no GameManager instance, or storage space of 0 or less, the default of 10 is
            // kept. A space of 20 gives both storage and shop 20 slots.
            CreationData creation = GameManager.Instance != null ? GameManager.Instance.GetCreationDataByPropId(prefabId) : null;
            if (creation != null && creation.GetStorageSpace > 0)
            {
                _storageMaxItems = creation.GetStorageSpace;
                _shopMaxItems = creation.GetStorageSpace;
            }
        }

        #region PROP
        public int GetOwnedId => _ownedId;
        public int GetPrefabId => _prefabId;
        public string GetCustomName => _customName;
        public Vector3 GetPosition() => ToVector(_position);
        public Quaternion GetRotation() => Quaternion.Euler(ToVector(_rotation));
        public Vector3 GetSize() => ToVector(_size);
        /// <summary> Where its animals sleep (the prop itself when not set). </summary>
        public Vector3 GetAnimalHomePosition() => _animalHomePosition != null ? ToVector(_animalHomePosition) : GetPosition();
        /// <summary>
        /// Falls back to the prop position while no pet home position is set.
        /// </summary>
        public Vector3 GetPetHomePosition() => _petHomePosition != null ? ToVector(_petHomePosition) : GetPosition();
        /// <summary>
        /// Staff and vehicles have no home position of their own; both use the prop position.
        /// </summary>
        public Vector3 GetStaffHomePosition() => GetPosition();
        public Vector3 GetVehicleHomePosition() => GetPosition();

        public void SetCustomNameByPlayer(string customName) => _customName = customName;
        public void SetAnimalHomePosition(Vector3 position) => _animalHomePosition = ToArray(position);
        public void SetPetHomePosition(Vector3 position) => _petHomePosition = ToArray(position);
        public float GetHouseFood => _houseFood;
        /// <summary>
        /// Food is not capped, and a negative amount lowers it.
        /// </summary>
        public void AddHouseFood(float amount) => _houseFood += amount;

        /// <summary>
        /// Called by the constructor and can be called again to save a moved prop.
        /// </summary>
        public void SetPositionAndRotation(Vector3 position, Vector3 eulerAngles)
        {
            _position = ToArray(position);
            _rotation = ToArray(eulerAngles);
        }
        #endregion

        #region KIND
        public bool IsBed => _isBed;
        public bool IsShop => _isShop;
        public bool IsStaffHouse => _isStaffHouse;
        public bool IsVacancyHouse => _isVacancyHouse;
        public bool IsGarageSmall => _isGarageSmall;
        public bool IsGarageBig => _isGarageBig;
        public bool IsAnimalHome => _isAnimalHome;
        public AnimalIds[] GetAnimalListIds => _animalListIds;
        public bool IsPetHome => _isPetHome;
        public PetId[] GetPetListIds => _petListIds;
        public bool IsStorage => _isStorage;
        public bool IsPowerGenerator => _isPowerGenerator;
        #endregion

        #region STORAGE
        public List<ItemSaveData> GetStorageItemList => _storageItemList;
        public int GetStorageMaxItems => _storageMaxItems;
        public bool IsRefrigerator => _isRefrigerator;
        public bool IsAquarium => _isAquarium;
        public bool IsInsectHouse => _isInsectHouse;
        public bool IsWormery => _isWormery;
        public bool IsTreasureChest => _isTreasureChest;
        public bool IsTreasureChestUnlocked => _isTreasureChestUnlocked;
        public int GetTreasureChestRequireKeyItemId => _treasureChestRequireKeyItemId;

        /// <summary>
        /// Only ever sets true; no method here locks the chest again.
        /// </summary>
        public void SetTreasureChestUnlocked() => _isTreasureChestUnlocked = true;

        /// <summary> Marks the prop as a treasure chest holding the given treasure (locked until opened). </summary>
        public void SetTreasureIdFrom(int treasureId)
        {
            // The treasure id goes into _treasureChestRequireKeyItemId, which
            // GetTreasureChestRequireKeyItemId returns.
            _isTreasureChest = true;
            _treasureChestRequireKeyItemId = treasureId;
        }

        /// <summary> A stackable item joins the stack already kept, otherwise it takes a new slot. </summary>
        public void AddNewItemToStorage(ItemData item, ItemSaveData itemSaved) => AddItem(_storageItemList, item, itemSaved);

        /// <summary> Returns -1 when the stack is not found, 1 when the stack left the storage, 0 when some is left. </summary>
        public int RemoveItemFromStorage(int uniqueId, bool removeAll, int quantity)
        {
            // Find returns null when no stack has that unique id, and RemoveItem turns that into
            // -1.
            ItemSaveData item = _storageItemList.Find(x => x.GetUniqueSystemId == uniqueId);
            return RemoveItem(_storageItemList, item, removeAll, quantity);
        }

        /// <summary> The other player took an item: found by item id and resistance, as stack ids differ per player. </summary>
        public int RemoveItemFromStorageByOnline(int itemDataId, float resistance, bool removeAll, int quantity)
        {
            // First looks for a stack of that item whose remaining resistance is about equal; if
            // none, the first stack with that item id is taken whatever its resistance.
            ItemSaveData item = _storageItemList.Find(x => x.GetItemDataId == itemDataId && Mathf.Approximately(x.GetResistanceLeft, resistance))
                                ?? _storageItemList.Find(x => x.GetItemDataId == itemDataId);
            return RemoveItem(_storageItemList, item, removeAll, quantity);
        }

        /// <summary>
        /// Empties the list at once, with no result code.
        /// </summary>
        public void RemoveAllItemsFromStorage() => _storageItemList.Clear();
        #endregion

        #region SHOP
        public List<ItemSaveData> GetShopItemList => _shopItemList;
        public int GetShopMaxItems => _shopMaxItems;
        public bool GetShopIsOpen => _shopIsOpen;
        public int GetShopCoinsToCollect => _shopCoinsToCollect;
        public int GetShopIconId => _shopIconId;
        public int GetShopColorId => _shopColorId;

        public void SetShopIsOpen(bool isOpen) => _shopIsOpen = isOpen;
        public void SetShopCoinsToCollect(int coins) => _shopCoinsToCollect = coins;
        public void SetShopIconId(int iconId) => _shopIconId = iconId;
        public void SetShopColorId(int colorId) => _shopColorId = colorId;
        public void SetShopHasSeller(int staffType) => _shopHasSeller = staffType;

        public void AddNewItemToShop(ItemData item, ItemSaveData itemSaved) => AddItem(_shopItemList, item, itemSaved);

        /// <summary>
        /// Changes a shop stack by quantityChange (negative takes units). True when the stack left the shop.
        /// </summary>
        public bool RemoveItemFromShop(int uniqueId, bool removeAll, int quantityChange)
        {
            ItemSaveData item = _shopItemList.Find(x => x.GetUniqueSystemId == uniqueId);
            // The change is negated before removal: -3 takes 3 units, while +2 becomes -2 and
            // RemoveItem subtracts it, so the stack grows by 2 (unless removeAll). A stack that is
            // not found gives -1, so false.
            return RemoveItem(_shopItemList, item, removeAll, -quantityChange) == 1;
        }
        #endregion

        #region PARK
        public bool IsParkAttraction => _isParkAttraction;
        public bool IsAttractionOpen => _attractionIsOpen;
        public int GetAttractionCoinsToCollect => _attractionCoinsToCollect;
        public int GetAttractionColorId => _attractionColorId;

        public void SetIsParkAttraction() => _isParkAttraction = true;
        public void SetIsParkShop() => _isParkShop = true;
        public void SetAttractionIsOpen(bool isOpen) => _attractionIsOpen = isOpen;
        public void SetAttractionColorId(int colorId) => _attractionColorId = colorId;
        public void SetParkAttractionCoinsToCollect(int coins) => _attractionCoinsToCollect = coins;
        public void SetMaxGuestsForAttraction(int maxGuests) => _maxGuestsForAttraction = maxGuests;
        /// <summary>
        /// Adds to the total, while SetParkAttractionCoinsToCollect replaces it.
        /// </summary>
        public void AttractionAddCoinsToCollect(int coins) => _attractionCoinsToCollect += coins;
        #endregion

        #region CROP, CRAFTING, POWER
        public int GetCropItemIdPlanted => _cropItemIdPlanted;
        public bool IsCropWatered => _cropWatered;
        public int GetCraftingItemId => _craftingItemId;
        /// <summary>
        /// Write-only: only the setter exists, so the value can be set but not read through it.
        /// </summary>
        public bool SetHasEnergy { set => _hasEnergy = value; }

        public void CropSetWatered() => _cropWatered = true;

        /// <summary> A new day: a watered crop grows one day, and the soil dries. </summary>
        public void CropUpdateHarvestDay()
        {
            // Watering lasts one day: watered with a crop gives days grown 0 to 1, then watered is
            // cleared, so an unwatered day grows nothing.
            if (_cropItemIdPlanted > -1 && _cropWatered) _cropDaysGrown++;
            _cropWatered = false;
        }

        public void SetCraftingItem(int itemId, int quantity)
        {
            _craftingItemId = itemId;
            _craftingQuantity = quantity;
        }

        /// <summary> A running generator burns fuel; false once it has none left. </summary>
        public bool PowerGeneratorBurnFuel(float amount)
        {
            // An empty generator returns false without change. With 0.5 fuel and an amount of 2,
            // fuel is clamped to 0 and true is returned; the next call returns false.
            if (_fuelLeft <= 0f) return false;
            _fuelLeft = Mathf.Max(0f, _fuelLeft - amount);
            return true;
        }
        #endregion

        #region STAFF, GUESTS AND QUESTS
        /// <summary> Beds of a staff house (0 for other props). </summary>
        public int GetStaffSlotsAvailable => _isStaffHouse ? StaffHouseSlots : 0;
        /// <summary>
        /// Returns the list itself, so changes made by callers change the saved data.
        /// </summary>
        public List<int> GetStaffLivingInside => _staffIdsLivingIn;
        public bool IsGuestInside => _guestInside;

        public void CleanStaffLivingInside() => _staffIdsLivingIn.Clear();

        public void SetGuestInsideVacancyHouse(bool isInside) => _guestInside = isInside;

        public void AddStaffIdLivingIn(int staffId)
        {
            // An id already listed is ignored, so each staff id appears once.
            if (!_staffIdsLivingIn.Contains(staffId)) _staffIdsLivingIn.Add(staffId);
        }

        /// <summary> An open quest letter: the quest and phase it opens. </summary>
        public void SetQuestDetailsForProp(int questId, int phase)
        {
            // Both stay at -1 from the field defaults until this is called.
            _questId = questId;
            _questPhase = phase;
        }
        #endregion

        #region HELPERS
        /// <summary>
        /// Always a new array, so a stored array is never shared with another field.
        /// </summary>
        private static float[] ToArray(Vector3 v) => new[] { v.x, v.y, v.z };

        /// <summary>
        /// Throws IndexOutOfRangeException if the array has fewer than three values.
        /// </summary>
        private static Vector3 ToVector(float[] a) => new Vector3(a[0], a[1], a[2]);

        private static void AddItem(List<ItemSaveData> list, ItemData item, ItemSaveData itemSaved)
        {
            // Null item data or a non-stackable item always takes a new slot. A stackable one
            // joins the first entry with the same item data id: 5 kept plus 3 given makes 8, and
            // itemSaved itself is not added.
            if (item != null && item.IsStackable)
            {
                ItemSaveData stack = list.Find(x => x.GetItemDataId == itemSaved.GetItemDataId);
                if (stack != null)
                {
                    stack.SetQuantity = stack.GetQuantity + itemSaved.GetQuantity;
                    return;
                }
            }
            // The new entry is marked as not worn and not on a quick slot before it enters the
            // list.
            itemSaved.SetEquippedBody = false;
            itemSaved.SetQuickSlot = -1;
            list.Add(itemSaved);
        }

        private static int RemoveItem(List<ItemSaveData> list, ItemSaveData item, bool removeAll, int quantity)
        {
            // Result codes: -1 not found, 1 the entry left the list, 0 units were taken and some
            // are left.
            if (item == null) return -1;
            // With 5 units, removing 5 or 7 takes the whole entry and returns 1; removing 2 leaves
            // 3 and returns 0.
            if (removeAll || quantity >= item.GetQuantity)
            {
                list.Remove(item);
                return 1;
            }
            item.SetQuantity = item.GetQuantity - quantity;
            return 0;
        }
        #endregion
    }
}
