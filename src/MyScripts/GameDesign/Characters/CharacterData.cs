using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.Characters
{
    /// <summary>
    /// The player's character as saved: name and looks, level and XP per skill, health, stamina,
    /// buffs, coins and the inventory (bag slots, worn items, item in hands and quick slots).
    /// </summary>
    [Serializable]
    public class CharacterData
    {
        #region Attributes
        private const float BaseMaxHealth = 100f;
        private const float HealthAccessoryBonus = 25f;
        private const float BaseMaxStamina = 100f;
        private const float MaxBufferValue = 100f;
        private const int MaxSkillLevel = 5;

        [Header("======== LOOKS")]
        [SerializeField] private string _characterName = "";
        [SerializeField] private int _gender;
        [SerializeField] private int _hairType;
        [SerializeField] private int _hairColor;
        [SerializeField] private int _skinColor;
        [SerializeField] private int _faceType;
        [Tooltip("Childhood chosen in a new game (gives the first skill points).")]
        [SerializeField] private int _infancy;

        [Header("======== LEVEL AND SKILLS")]
        [SerializeField] private int _level = 1;
        [SerializeField] private int _levelXpPoints;
        [Tooltip("XP to the next level, multiplied by the level.")]
        [SerializeField] private int _xpCharacterPerLevel;
        [Tooltip("XP to the next skill level, multiplied by the skill level (the first level needs half).")]
        [SerializeField] private int _xpSkillPerLevel;
        [SerializeField] private int[] _skillListLevel;
        [SerializeField] private int[] _skillListXp;

        [Header("======== STATUS")]
        [SerializeField] private float _currentHealth;
        [SerializeField] private float _currentStamina;
        [Tooltip("Buff values (0 to 100), in the order of PlayerBuffs.")]
        [SerializeField] private float[] _buffersList;
        [SerializeField] private bool _usingAccessoryForHealth;
        [SerializeField] private int _coins;

        [Header("======== INVENTORY")]
        [SerializeField] private List<ItemSaveData> _itemsInventory = new List<ItemSaveData>();
        [Tooltip("Extra slots given by the bag worn.")]
        [SerializeField] private int _itemSlotsByBag;
        [Tooltip("Unique id of the item in the hands, -1 for none.")]
        [SerializeField] private int _itemUniqIdEquippedOnHands = -1;
        #endregion

        /// <summary>Empty, as the serializer leaves a field of this type until a profile's character is set.</summary>
        public CharacterData() { }

        public CharacterData(int numberOfSkills, int numberOfBuffers, int xpCharacterPerLevel, int xpSkillPerLevel)
        {
            _skillListLevel = new int[numberOfSkills];
            _skillListXp = new int[numberOfSkills];
            _buffersList = new float[numberOfBuffers];
            _xpCharacterPerLevel = xpCharacterPerLevel;
            _xpSkillPerLevel = xpSkillPerLevel;
            _currentHealth = GetMaxHealth;
            _currentStamina = GetMaxStamina;
        }

        #region LOOKS
        public string GetCharacterName => _characterName;
        public int GetGender => _gender;
        public int GetHairType => _hairType;
        public int GetHairColor => _hairColor;
        public int GetSkinColor => _skinColor;
        public int GetFaceType => _faceType;
        public int GetInfancy => _infancy;
        public int SetInfancy { set => _infancy = value; }

        public void SetCharacterName(string characterName) => _characterName = characterName;
        public void SetGender(int gender) => _gender = gender;
        public void SetSkinColor(int colorId) => _skinColor = colorId;
        public void SetFaceType(int faceId) => _faceType = faceId;

        public void SetHairDetails(int hairType, int hairColor)
        {
            _hairType = hairType;
            _hairColor = hairColor;
        }
        #endregion

        #region LEVEL AND SKILLS
        public int GetLevel => _level;
        public int GetLevelXpPoints => _levelXpPoints;
        public int GetLevelXpPointsToNextLevel => _xpCharacterPerLevel * _level;
        public int[] GetSkillListLevel => _skillListLevel;
        public int[] GetSkillListXp => _skillListXp;

        /// <summary> XP the skill needs for its next level; the first level needs half. </summary>
        public int GetSkillXpPointsToNextLevel(SkillType skill)
        {
            int level = _skillListLevel[(int)skill];
            return level == 0 ? Mathf.Max(1, _xpSkillPerLevel / 2) : _xpSkillPerLevel * (level + 1);
        }

        /// <summary> The XP rules can change with game updates, so loaded profiles take the current ones. </summary>
        public void SetLevelXpPerLevelRequired(int xpCharacterPerLevel, int xpSkillPerLevel)
        {
            _xpCharacterPerLevel = xpCharacterPerLevel;
            _xpSkillPerLevel = xpSkillPerLevel;
        }

        /// <summary>
        /// Adds XP to the character and to the skill (NoSkill: the character only). Returns 0 for no level up,
        /// 1 for a character level, 2 for a skill level and 3 for both.
        /// </summary>
        public int AddXpPoint(int xp, SkillType skill)
        {
            bool levelUp = false;
            bool skillUp = false;

            _levelXpPoints += xp;
            while (GetLevelXpPointsToNextLevel > 0 && _levelXpPoints >= GetLevelXpPointsToNextLevel)
            {
                _levelXpPoints -= GetLevelXpPointsToNextLevel;
                _level++;
                levelUp = true;
            }

            int skillId = (int)skill;
            if (skillId >= 0 && skillId < _skillListLevel.Length && _skillListLevel[skillId] < MaxSkillLevel)
            {
                _skillListXp[skillId] += xp;
                while (_skillListLevel[skillId] < MaxSkillLevel && _skillListXp[skillId] >= GetSkillXpPointsToNextLevel(skill))
                {
                    _skillListXp[skillId] -= GetSkillXpPointsToNextLevel(skill);
                    _skillListLevel[skillId]++;
                    skillUp = true;
                }
            }

            if (levelUp && skillUp) return 3;
            if (skillUp) return 2;
            return levelUp ? 1 : 0;
        }
        #endregion

        #region HEALTH, STAMINA AND BUFFS
        public float GetCurrentHealth => _currentHealth;
        public float GetMaxHealth => BaseMaxHealth + (_usingAccessoryForHealth ? HealthAccessoryBonus : 0f);
        public float GetCurrentStamina => _currentStamina;
        public float GetMaxStamina => BaseMaxStamina;
        public float[] GetBuffersList => _buffersList;

        public void SetUsingAccessoryForHealth(bool toggle)
        {
            _usingAccessoryForHealth = toggle;
            _currentHealth = Mathf.Min(_currentHealth, GetMaxHealth);
        }

        public void UpdateHealth(float amount)
        {
            _currentHealth = Mathf.Clamp(_currentHealth + amount, 0f, GetMaxHealth);
        }

        public void UpdateStamina(float amount)
        {
            _currentStamina = Mathf.Clamp(_currentStamina + amount, 0f, GetMaxStamina);
        }

        /// <summary> Adds (or, negative, takes) to one buff, kept between 0 and 100. </summary>
        public void UpdateBufferStat(PlayerBuffs buff, float amount)
        {
            int id = (int)buff;
            if (id < 0 || id >= _buffersList.Length) return;
            _buffersList[id] = Mathf.Clamp(_buffersList[id] + amount, 0f, MaxBufferValue);
        }

        /// <summary> Clears the bad buffs (sick, hungry, thirsty, tired); the good ones stay. </summary>
        public void UpdateBufferStatToAllGood()
        {
            PlayerBuffs[] badBuffs = { PlayerBuffs.Poisoned, PlayerBuffs.Hungry, PlayerBuffs.Thirsty, PlayerBuffs.Tired };
            for (int i = 0; i < badBuffs.Length; i++)
            {
                if ((int)badBuffs[i] < _buffersList.Length) _buffersList[(int)badBuffs[i]] = 0f;
            }
        }
        #endregion

        #region COINS
        public int GetCoins => _coins;
        public int SetCoins { set => _coins = value; }

        public void AddOrRemoveCoins(int amount)
        {
            _coins += amount;
        }
        #endregion

        #region INVENTORY
        public List<ItemSaveData> GetItemsInventory => _itemsInventory;
        public int GetItemSlotsByBag => _itemSlotsByBag;
        public int GetItemUniqIdEquippedOnHands => _itemUniqIdEquippedOnHands;

        /// <summary> Items that take a bag slot (worn items do not). </summary>
        public int GetNumberOfItemsInsideBag => _itemsInventory.FindAll(x => !x.IsEquippedInBody).Count;

        public void SetItemEquippedOnHands(int uniqueId) => _itemUniqIdEquippedOnHands = uniqueId;

        /// <summary>
        /// Adds an item: a stackable item joins the stack already carried, otherwise the copy takes a new slot.
        /// Clothes, a hat or a bag are worn at once when nothing of that type is worn.
        /// </summary>
        public void AddNewItem(ItemData item, int quantity, ItemSaveData copiedItem)
        {
            if (item.IsStackable)
            {
                ItemSaveData stack = _itemsInventory.Find(x => x.GetItemDataId == item.GetItemDataId && !x.IsEquippedInBody);
                if (stack != null)
                {
                    stack.SetQuantity = stack.GetQuantity + quantity;
                    return;
                }
            }

            copiedItem.SetQuantity = quantity;
            _itemsInventory.Add(copiedItem);

            ItemType itemType = item.GetItemType;
            if ((itemType == ItemType.Clothes || itemType == ItemType.Hat || itemType == ItemType.Bag)
                && !IsItemOfTypeEquipped(itemType))
            {
                SetWearingItem(copiedItem.GetUniqueSystemId, true, itemType == ItemType.Bag, (int)Mathf.Round(item.GetBasePower));
            }
        }

        /// <summary>
        /// Removes a quantity (or all) of a stack. Returns -1 when the stack is not found, 1 when the stack is gone
        /// (so it leaves the hands and the UI), 0 when some is left.
        /// </summary>
        public int RemoveItem(int uniqueId, bool removeAll, int quantity)
        {
            ItemSaveData item = GetSavedItemByUniqueId(uniqueId);
            if (item == null) return -1;

            if (removeAll || quantity >= item.GetQuantity)
            {
                _itemsInventory.Remove(item);
                return 1;
            }

            item.SetQuantity = item.GetQuantity - quantity;
            return 0;
        }

        public ItemSaveData GetSavedItemByUniqueId(int uniqueId) => _itemsInventory.Find(x => x.GetUniqueSystemId == uniqueId);

        public ItemSaveData GetSavedItemByItemId(int itemDataId) => _itemsInventory.Find(x => x.GetItemDataId == itemDataId);

        public ItemSaveData GetSavedItemByItemIdNotWearing(int itemDataId) =>
            _itemsInventory.Find(x => x.GetItemDataId == itemDataId && !x.IsEquippedInBody);

        public int GetSavedItemQuantityByItemId(int itemDataId)
        {
            int total = 0;
            for (int i = 0; i < _itemsInventory.Count; i++)
            {
                if (_itemsInventory[i].GetItemDataId == itemDataId) total += _itemsInventory[i].GetQuantity;
            }
            return total;
        }

        /// <summary> The first carried item (other than the one to repair) that is one of the repairers and not used up. </summary>
        public ItemSaveData GetItemThatCanRepair(IEnumerable<ItemData> repairers, int uniqueIdToRepair)
        {
            foreach (ItemData repairer in repairers)
            {
                if (repairer == null) continue;
                ItemSaveData found = _itemsInventory.Find(x => x.GetItemDataId == repairer.GetItemDataId
                                                               && x.GetUniqueSystemId != uniqueIdToRepair
                                                               && x.GetResistanceLeft > 0);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary> True when a spoiling item is about to go bad (fewer than 3 days left). </summary>
        public bool GetSpoiledItem() => _itemsInventory.Exists(x => x.CanSpoil && x.GetResistanceLeft < 3);

        /// <summary> Orders the inventory by item type, then by item id. </summary>
        public void SortInventoryItems()
        {
            List<ItemSaveData> sorted = new List<ItemSaveData>(_itemsInventory);
            sorted.Sort((a, b) =>
            {
                int byType = ((int)a.GetItemType).CompareTo((int)b.GetItemType);
                if (byType != 0) return byType;
                int byId = a.GetItemDataId.CompareTo(b.GetItemDataId);
                return byId != 0 ? byId : _itemsInventory.IndexOf(a).CompareTo(_itemsInventory.IndexOf(b));
            });
            _itemsInventory.Clear();
            _itemsInventory.AddRange(sorted);
        }
        #endregion

        #region WORN ITEMS
        public ItemSaveData GetWearingItemByType(ItemType itemType) =>
            _itemsInventory.Find(x => x.IsEquippedInBody && x.GetItemType == itemType);

        public bool IsItemOfTypeEquipped(ItemType itemType) => GetWearingItemByType(itemType) != null;

        /// <summary>
        /// Wears or takes off an item; a bag gives (or takes back) its slots. False when the item is not carried.
        /// </summary>
        public bool SetWearingItem(int uniqueId, bool equip, bool isBag, int bagSlots)
        {
            ItemSaveData item = GetSavedItemByUniqueId(uniqueId);
            if (item == null) return false;

            item.SetEquippedBody = equip;
            if (equip) item.SetQuickSlot = -1;
            if (isBag) _itemSlotsByBag = equip ? bagSlots : 0;
            return true;
        }
        #endregion

        #region QUICK SLOTS
        public ItemSaveData GetItemOnQuickSlot(int slotNr) => _itemsInventory.Find(x => x.GetQuickSlot == slotNr);

        public bool GetIfThereIsAnyQuickSlots() => _itemsInventory.Exists(x => x.GetQuickSlot != -1);

        /// <summary> The item on the lowest quick slot. </summary>
        public ItemSaveData GetFirstQuickSlotItem()
        {
            ItemSaveData first = null;
            for (int i = 0; i < _itemsInventory.Count; i++)
            {
                int slot = _itemsInventory[i].GetQuickSlot;
                if (slot == -1) continue;
                if (first == null || slot < first.GetQuickSlot) first = _itemsInventory[i];
            }
            return first;
        }

        /// <summary> Puts a carried, not worn item on a quick slot, taking the slot from any other item. </summary>
        public bool AssignQuickSlot(ItemSaveData itemToAssign, int slotNr)
        {
            if (itemToAssign == null) return false;
            ItemSaveData item = GetSavedItemByUniqueId(itemToAssign.GetUniqueSystemId);
            if (item == null || item.IsEquippedInBody) return false;

            ItemSaveData previous = GetItemOnQuickSlot(slotNr);
            if (previous != null) previous.SetQuickSlot = -1;
            item.SetQuickSlot = slotNr;
            return true;
        }
        #endregion
    }
}
