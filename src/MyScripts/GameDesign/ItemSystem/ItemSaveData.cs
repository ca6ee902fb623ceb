/*
 * Holds the saved state of one item stack as plain serialized fields: who it is (unique id,
 * ItemData id, alias, type, subtype, creation date), how it is now (quantity, resistance, quick
 * slot, worn flag) and what kind it is (spoils, fish, insect, worm). Callers fill it through
 * write-only setter properties and read it back through getters; _alias, _subType and _dateCreated
 * have setters but no getter here. The unique id, ItemData id and quick slot start at -1, so a
 * stack whose setters were never called still holds -1 there. Only ChangeResistance keeps a value
 * in range; every other setter stores exactly what it is given.
 */
using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// One stack of an item owned by the player (inventory) or kept in a prop (storage, shop).
    /// The item's definition is found again through its ItemData id.
    /// </summary>
    [Serializable]
    public class ItemSaveData
    {
        [Header("======== IDENTITY")]
        [Tooltip("Unique id of this stack in the world (never repeats).")]
        [SerializeField] private int _uniqueSystemId = -1;
        [Tooltip("Id of the ItemData this stack is made of.")]
        [SerializeField] private int _itemDataId = -1;
        [Tooltip("Localization name of the item, to read the save file.")]
        [SerializeField] private string _alias = "";
        [SerializeField] private ItemType _itemType;
        [SerializeField] private int _subType;
        /// <summary>
        /// Set once through SetDateCreated; no getter here reads it back.
        /// </summary>
        [SerializeField] private DateData _dateCreated;

        [Header("======== STATE")]
        [SerializeField] private int _quantity;
        /// <summary>
        /// Its meaning depends on the item kind, so the same float can be spoil days for food and
        /// wear for a tool.
        /// </summary>
        [Tooltip("Days before spoiling, water inside or wear, depending on the item.")]
        [SerializeField] private float _resistanceLeft;
        [Tooltip("Quick slot (1 to 9) the item is assigned to, -1 for none.")]
        [SerializeField] private int _quickSlot = -1;
        [Tooltip("Is the player wearing it (clothes, hat, boots, bag, accessory)?")]
        [SerializeField] private bool _equippedBody;

        [Header("======== KIND")]
        [SerializeField] private bool _canSpoil;
        [SerializeField] private bool _isFish;
        [SerializeField] private bool _isInsect;
        [SerializeField] private bool _isWorm;

        #region GET
        public int GetUniqueSystemId => _uniqueSystemId;
        public int GetItemDataId => _itemDataId;
        public ItemType GetItemType => _itemType;
        public int GetQuantity => _quantity;
        public float GetResistanceLeft => _resistanceLeft;
        public int GetQuickSlot => _quickSlot;
        public bool IsEquippedInBody => _equippedBody;
        public bool CanSpoil => _canSpoil;
        public bool IsFish => _isFish;
        public bool IsInsect => _isInsect;
        public bool IsWorm => _isWorm;
        #endregion

        #region SET
        public string SetAlias { set => _alias = value; }
        public int SetUniqueSystemId { set => _uniqueSystemId = value; }
        public int SetItemDataId { set => _itemDataId = value; }
        public int SetQuantity { set => _quantity = value; }
        public ItemType SetItemType { set => _itemType = value; }
        public int SetSubType { set => _subType = value; }
        public DateData SetDateCreated { set => _dateCreated = value; }
        public bool SetCanSpoil { set => _canSpoil = value; }
        public bool SetIsFish { set => _isFish = value; }
        public bool SetIsInsect { set => _isInsect = value; }
        public bool SetIsWorm { set => _isWorm = value; }
        public bool SetEquippedBody { set => _equippedBody = value; }
        public int SetQuickSlot { set => _quickSlot = value; }

        /// <summary>
        /// Stores the value unclamped, unlike ChangeResistance, so a negative or above-maximum
        /// value stays until the next ChangeResistance call pulls it back into range.
        /// </summary>
        public void SetResistance(float resistance)
        {
            _resistanceLeft = resistance;
        }

        /// <summary>
        /// Adds (or, negative, takes) resistance, kept between 0 and the item's maximum.
        /// </summary>
        public void ChangeResistance(float amount, float maxResistance)
        {
            // The maximum comes from the caller, since this stack keeps none itself; with 3 left
            // and a maximum of 10, an amount of -5 gives -2, which is clamped to 0, and an amount
            // of +9 gives 12, which is clamped to 10.
            _resistanceLeft = Mathf.Clamp(_resistanceLeft + amount, 0f, maxResistance);
        }
        #endregion
    }
}
