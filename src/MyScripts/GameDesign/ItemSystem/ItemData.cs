/*
 * Holds the settings of one kind of item as an editor-made asset: private serialized fields
 * grouped under Inspector headers, and read-only getters that return them. The groups cover
 * identity and availability, looks, inventory and price, power and use, consumables, tool
 * functions, crops, fishing and insects, and crafting. Three getters compute a value instead of
 * returning a field: IsKickStarterPledge, IsEquippableOnBody and GetDamageRange. Some fields point
 * to other ItemData assets: the item left after use, the crop's harvest and the rod's bait.
 * Nothing in the class changes a value at run time.
 */
using MyScripts.GameCore;
using MyScripts.KickStarter;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// Definition of one kind of item: what it is, how it looks, what it is worth and what it does when used.
    /// The ItemManager holds all of them; saved items (ItemSaveData) point back here by GetItemDataId.
    /// </summary>
    [CreateAssetMenu(fileName = "New Item", menuName = "Game/Item Data")]
    public class ItemData : ScriptableObject
    {
        #region SETUP //|

        /// <summary>
        /// Header and Tooltip only shape the Inspector, while SerializeField stores the private
        /// fields in the asset. The field initializers below (100, 1, -1) are the values a new
        /// asset starts with.
        /// </summary>
        [Header("======== SETUP DATA")]
        [Tooltip("Unique ID, the index in the ItemManager list.")]
        [SerializeField] private int itemDataId;
        [Tooltip("Localization ID for name and description.")]
        [SerializeField] private string localizationNameId;
        [Tooltip("Type of item, also the inventory tab.")]
        [SerializeField] private ItemType itemType;
        [Tooltip("Sub type inside the type (kind of tool, kind of food...).")]
        [SerializeField] private int itemSubType;
        [Tooltip("Not available in the game demo.")]
        [SerializeField] private bool demoUnavailable;
        [Tooltip("Kickstarter reward: only for backers with this pledge or above (None = for everybody).")]
        [SerializeField] private KickStarterPledge kickStarterPledge;

        [Header("======== GRAPHICS AND AUDIO")]
        [Tooltip("Picture for inventory, shops and crafting.")]
        [SerializeField] private Sprite picture;
        [Tooltip("Small picture for quick slots and equipped slots.")]
        [SerializeField] private Sprite picture2;
        [Tooltip("Prefab to drop in the world.")]
        [SerializeField] private GameObject prefab;
        [Tooltip("Sound when using or equipping this item.")]
        [SerializeField] private AudioClip audioClip;
        [Tooltip("Graphic on the character (hands, clothes...), -1 = none.")]
        [SerializeField] private int characterGraphicId = -1;
        [Tooltip("The character holds it with both hands.")]
        [SerializeField] private bool twoHandsHold;

        [Header("======== INVENTORY")]
        [Tooltip("Many of them fit in one inventory slot.")]
        [SerializeField] private bool isStackable;
        [Tooltip("The player cannot drop it.")]
        [SerializeField] private bool isDropLocked;
        [Tooltip("Worth when selling (buying price is based on it).")]
        [SerializeField] private float worthValue;
        [Tooltip("Picking it up gives its quantity as coins instead of an item.")]
        [SerializeField] private bool giveCoinsAndConsume;

        [Header("======== POWER")]
        [Tooltip("Main value: hunger/thirst/health restored, or defense for clothes.")]
        [SerializeField] private float basePower;
        [Tooltip("Extra value: health or energy restored.")]
        [SerializeField] private float basePowerExtra;
        [Tooltip("Durability of a new item (days to spoil, water inside or wear).")]
        [SerializeField] private float baseResistance = 100f;
        [Tooltip("Minimum damage when attacking with it.")]
        [SerializeField] private float damageMin = 1f;
        /// <summary>
        /// GetDamageRange rolls between this and damageMin; with both at the default 1, every hit
        /// deals 1.
        /// </summary>
        [Tooltip("Maximum damage when attacking with it.")]
        [SerializeField] private float damageMax = 1f;
        [Tooltip("Seconds the player is busy after using it.")]
        [SerializeField] private float useTime = 1f;
        [Tooltip("Worn, it adds its base power to the defense.")]
        [SerializeField] private bool canGiveDefense;

        [Header("======== CONSUMABLES")]
        [Tooltip("Can be eaten, drunk or used up.")]
        [SerializeField] private bool isConsumable;
        [Tooltip("Restores energy (tired) by the extra power.")]
        [SerializeField] private bool canRestoreEnergy;
        [Tooltip("Cures the poison (sickness).")]
        [SerializeField] private bool canCureSickness;
        [Tooltip("A real meal: it makes the player well fed.")]
        [SerializeField] private bool isMealTrigger;
        [Tooltip("It spoils with the days.")]
        [SerializeField] private bool canSpoil;
        [Tooltip("Item left behind after using it (bottle, bowl...).")]
        [SerializeField] private ItemData itemToRetrieve;

        [Header("======== FUNCTIONS")]
        [Tooltip("Waters crops.")]
        [SerializeField] private bool canWaterPlants;
        [Tooltip("Water for animals.")]
        [SerializeField] private bool isAnimalWater;
        [Tooltip("Stores drinking water.")]
        [SerializeField] private bool canStoreWaterToDrink;
        [Tooltip("Collects milk from animals.")]
        [SerializeField] private bool canCollectMilk;
        [Tooltip("Fuel for vehicles and machines.")]
        [SerializeField] private bool canBeFuel;
        [Tooltip("Food for animals.")]
        [SerializeField] private bool isAnimalFood;
        [Tooltip("Food for pets.")]
        [SerializeField] private bool isPetFood;
        [Tooltip("Fertilizer for crops.")]
        [SerializeField] private bool isFertilizer;
        [Tooltip("Repairs vehicles.")]
        [SerializeField] private bool canRepairVehicles;
        [Tooltip("Repairs tools and weapons (used up by its own resistance).")]
        [SerializeField] private bool canRepairTools;
        [Tooltip("Digs the ground (shovel): treasure places.")]
        [SerializeField] private bool canDig;
        [Tooltip("Opens a treasure place when used.")]
        [SerializeField] private bool isMapTreasure;
        [Tooltip("Contract to hire staff.")]
        [SerializeField] private bool isWorkContract;
        [Tooltip("Ring to propose to a NPC.")]
        [SerializeField] private bool isWeddingRing;
        [Tooltip("Gift package kind, None if it is no gift.")]
        [SerializeField] private GiftPackageType giftPackageType;
        [Tooltip("Thrown from the hands when used (the pets' ball): its index in the GameManager's throwable items, -1 = not thrown.")]
        [SerializeField] private int throwableId = -1;

        [Header("======== CROPS")]
        [Tooltip("Seed that can be planted.")]
        [SerializeField] private bool canBePlanted;
        [Tooltip("Super seed (better harvest).")]
        [SerializeField] private bool isSuperSeed;
        [Tooltip("Days until the crop can be harvested.")]
        [SerializeField] private int cropDaysToHarvest;
        /// <summary>
        /// Paired with cropItemToHarvest: the harvest gives this many of that item.
        /// </summary>
        [Tooltip("Items given by the harvest.")]
        [SerializeField] private int cropQtyToHarvest;
        [Tooltip("Item the harvest gives.")]
        [SerializeField] private ItemData cropItemToHarvest;

        [Header("======== FISHING AND INSECTS")]
        [Tooltip("Difficulty to catch it, above 0 means it is a fish.")]
        [SerializeField] private float fishDifficulty;
        [Tooltip("Fishing rods only: bait used up by each cast (none = no bait).")]
        [SerializeField] private ItemData fishingRequiredBait;
        [Tooltip("It is an insect.")]
        [SerializeField] private bool isInsect;
        [Tooltip("It is a worm (bait).")]
        [SerializeField] private bool isWorm;

        [Header("======== CRAFTING")]
        [Tooltip("Items and skill needed to craft it at a workstation.")]
        [SerializeField] private ItemCraftingRequirements requirementsToCraft;

        #endregion //|

        #region GET //|

        /// <summary>
        /// The getters below return their fields as stored, with no check; the asset references
        /// they return are shared with every other reader.
        /// </summary>
        public int GetItemDataId => itemDataId;
        public string GetLocalizationNameId => localizationNameId;
        public ItemType GetItemType => itemType;
        public int GetItemSubType => itemSubType;
        public bool GetDemoUnavailable => demoUnavailable;
        public KickStarterPledge GetKickStarterPledge => kickStarterPledge;
        /// <summary>
        /// Compares against None only, so every pledge tier counts the same here.
        /// </summary>
        public bool IsKickStarterPledge => kickStarterPledge != KickStarterPledge.None;

        public Sprite GetPicture => picture;
        public Sprite GetPicture2 => picture2;
        public GameObject GetPrefab => prefab;
        public AudioClip GetAudioClip => audioClip;
        public int GetCharacterGraphicId => characterGraphicId;
        public bool GetTwoHandsHold => twoHandsHold;

        public bool IsStackable => isStackable;
        public bool IsDropLocked => isDropLocked;
        public float GetWorthValue => worthValue;
        public bool GiveCoinsAndConsume => giveCoinsAndConsume;
        /// <summary> Hats, clothes, boots, bags and accessories are worn on the body. </summary>
        public bool IsEquippableOnBody => itemType is ItemType.Hat or ItemType.Clothes or ItemType.Boots
            or ItemType.Bag or ItemType.Accessory;

        public float GetBasePower => basePower;
        public float GetBasePowerExtra => basePowerExtra;
        public float GetBaseResistance => baseResistance;
        public float GetDamageMin => damageMin;
        public float GetDamageMax => damageMax;
        /// <summary> A hit: random damage between the minimum and the maximum. </summary>
        public float GetDamageRange => Random.Range(damageMin, damageMax);
        public float GetUseTime => useTime;
        public bool CanGiveDefense => canGiveDefense;

        public bool IsConsumable => isConsumable;
        public bool CanRestoreEnergy => canRestoreEnergy;
        public bool GetCanCureSickness => canCureSickness;
        public bool IsMealTrigger => isMealTrigger;
        public bool CanSpoil => canSpoil;
        /// <summary>
        /// Returns the linked asset itself; null when the item leaves nothing behind.
        /// </summary>
        public ItemData GetItemToRetrieve => itemToRetrieve;

        public bool CanWaterPlants => canWaterPlants;
        public bool IsAnimalWater => isAnimalWater;
        public bool CanStoreWaterToDrink => canStoreWaterToDrink;
        public bool CanCollectMilk => canCollectMilk;
        public bool GetCanBeFuel => canBeFuel;
        public bool IsAnimalFood => isAnimalFood;
        public bool IsPetFood => isPetFood;
        public bool IsFertilizer => isFertilizer;
        public bool CanRepairVehicles => canRepairVehicles;
        public bool CanRepairTools => canRepairTools;
        public bool CanDig => canDig;
        public bool IsMapTreasure => isMapTreasure;
        public bool IsWorkContract => isWorkContract;
        public bool IsWeddingRing => isWeddingRing;
        public GiftPackageType GetGiftPackageType => giftPackageType;
        public int GetThrowableId => throwableId;

        public bool CanBePlanted => canBePlanted;
        public bool IsSuperSeed => isSuperSeed;
        public int CropDaysToHarvest => cropDaysToHarvest;
        public int CropQtyToHarvest => cropQtyToHarvest;
        public ItemData GetCropItemToHarvest => cropItemToHarvest;

        public float GetFishDifficulty => fishDifficulty;
        public ItemData GetFishingRequiredBait => fishingRequiredBait;
        public bool IsInsect => isInsect;
        public bool IsWorm => isWorm;

        /// <summary>
        /// Returns the shared object, so changing its public fields changes the crafting data for
        /// every reader.
        /// </summary>
        public ItemCraftingRequirements GetRequirementsToCraft => requirementsToCraft;

        #endregion //|
    }
}
