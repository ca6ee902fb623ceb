/*
 * Holds the design data for one entry of the creation menu as a ScriptableObject asset, made from
 * the editor's Game > Creation Data menu. It covers what the entry spawns, which is a prop by
 * index or an animal, pet or vehicle asset, along with its costs, its placement rules and who may
 * use it. Every serialized value is exposed through an expression-bodied getter. The only value
 * written at run time is the preview transform, which is set through a write-only property.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.Vehicles;
using MyScripts.KickStarter;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Something the player can build in creation mode: a prop, or an animal, pet or vehicle, with what it costs.
    /// </summary>
    [CreateAssetMenu(fileName = "New Creation", menuName = "Game/Creation Data")]
    public class CreationData : ScriptableObject
    {
        #region SETUP //|

        /// <summary>
        /// Each Header groups the fields below it in the Inspector, and the getters further down
        /// follow the same groups in the same order.
        /// </summary>
        [Header("======== SETUP DATA")]
        [Tooltip("Localization ID of the name and details.")]
        [SerializeField] private string creationName;
        [Tooltip("Picture for the creation menu.")]
        [SerializeField] private Sprite picture;
        [Tooltip("Tab of the creation menu.")]
        [SerializeField] private CreationMainType mainTypeMenu;
        [Tooltip("Prop to create (PropsManager prefabs list). -1 for animals, pets and vehicles.")]
        [SerializeField] private int propIdLinked = -1;
        [Tooltip("Animal to create instead of a prop.")]
        [SerializeField] private AnimalData animalData;
        [Tooltip("Pet to create instead of a prop.")]
        [SerializeField] private PetData petData;
        [Tooltip("Vehicle to create instead of a prop.")]
        [SerializeField] private VehicleData vehicleData;
        [Tooltip("Storage slots of the prop (0 = no storage).")]
        [SerializeField] private int storageSpace;
        [Tooltip("The prop is a chair to sit on.")]
        [SerializeField] private bool isChairToSit;

        [Header("======== COSTS")]
        [Tooltip("Items used up by building it.")]
        [SerializeField] private ItemDataQuantity[] itemsRequired;
        [Tooltip("Coins paid for building it.")]
        [SerializeField] private int coinsRequired;
        [Tooltip("Skill levels needed to build it.")]
        [SerializeField] private CreationDataSkills[] skillsRequired;
        /// <summary>
        /// This is a class-typed serialized field, so Unity fills it with an instance even when it
        /// is left untouched in the Inspector. That instance's Skill then keeps its NoSkill
        /// default.
        /// </summary>
        [Tooltip("Skill XP gained by building it.")]
        [SerializeField] private CreationSkillXp skillXpWhenBuilding;

        [Header("======== PLACING")]
        [Tooltip("Where it can be built.")]
        [SerializeField] private CreationRegion buildRegion;
        [Tooltip("Only outside the player's property.")]
        [SerializeField] private bool isOutsidePropertyOnly;
        [Tooltip("Connection points it snaps onto.")]
        [SerializeField] private CreationConnection connectionTypeIfAny;
        [Tooltip("Built on water.")]
        [SerializeField] private bool buildOnWater;
        /// <summary>
        /// A LayerMask is a bit mask of layer indices, so a mask left at zero matches no layer at
        /// all.
        /// </summary>
        [Tooltip("Layers it can be placed on.")]
        [SerializeField] private LayerMask propLayersToBuild;
        [Tooltip("It cannot be rotated.")]
        [SerializeField] private bool isRotateDisabled;

        [Header("======== AVAILABILITY")]
        [Tooltip("Not available in the game demo.")]
        [SerializeField] private bool demoUnavailable;
        [Tooltip("Needs the park DLC.")]
        [SerializeField] private bool isParkDlc;
        [Tooltip("Kickstarter reward: only for backers with this pledge or above (None = for everybody).")]
        [SerializeField] private KickStarterPledge kickStarterPledge;

        /// <summary> Preview object in the scene, set by the creation menu at run time. </summary>
        private Transform preVizObj;

        #endregion //|

        #region GET //|

        public string GetName => creationName;
        public Sprite GetPicture => picture;
        public CreationMainType GetMainTypeMenu => mainTypeMenu;
        public int GetPropIdLinked => propIdLinked;
        public AnimalData GetAnimalData => animalData;
        public PetData GetPetData => petData;
        public VehicleData GetVehicleData => vehicleData;
        public int GetStorageSpace => storageSpace;
        public bool IsChairToSit => isChairToSit;

        public ItemDataQuantity[] GetItemsRequired => itemsRequired;
        public int GetCoinsRequired => coinsRequired;
        public CreationDataSkills[] GetSkillsRequired => skillsRequired;
        public CreationSkillXp GetSkillXpWhenBuilding => skillXpWhenBuilding;

        public CreationRegion GetBuildRegion => buildRegion;
        public bool IsOutsidePropertyOnly => isOutsidePropertyOnly;
        public CreationConnection GetConnectionTypeIfAny => connectionTypeIfAny;
        public bool BuildOnWater => buildOnWater;
        public LayerMask GetPropLayersToBuild => propLayersToBuild;
        public bool IsRotateDisabled => isRotateDisabled;

        public bool IsDemoUnavailable => demoUnavailable;
        public bool IsParkDlc => isParkDlc;
        public KickStarterPledge GetKickStarterPledge => kickStarterPledge;
        /// <summary>
        /// This is true for every pledge value except None, so callers can test whether the entry
        /// is gated without comparing the enum themselves.
        /// </summary>
        public bool IsKickStarterPledge => kickStarterPledge != KickStarterPledge.None;

        /// <summary>
        /// This stays null until SetPreVizObj assigns it. The field is private and has no
        /// SerializeField, so it is not saved with the asset, and it is shared by every reader of
        /// this one asset instance.
        /// </summary>
        public Transform GetPreVizObj => preVizObj;

        #endregion //|

        #region SET //|

        /// <summary>
        /// This property has only a setter, so reads of the stored transform go through
        /// GetPreVizObj.
        /// </summary>
        public Transform SetPreVizObj
        {
            set => preVizObj = value;
        }

        #endregion //|
    }
}
