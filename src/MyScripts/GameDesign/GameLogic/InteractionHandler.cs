/*
 * Holds a prop's inspector settings, looks up its optional prop components once in Awake, and
 * records whether a player built it or it belongs to the scenery. GetOwnedIdOrSceneryId gives a
 * single id that is used both when sending a move online and when matching GameManager busy
 * events, so a prop is identified by its owned id only after SetOwnedByPlayer has linked its saved
 * data, and by its scenery id before that. The in-use flag can be set directly by local code and
 * is also updated from GameManager busy events, with the later write winning. Rebase moves change
 * the transform first, then any saved data, then optionally notify other players.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// On every prop: says how the player interacts with it, hands out the prop's components (item, storage, shop,
    /// crafting, park...) and keeps who owns it (its saved data when a player built it, or its scenery id).
    /// </summary>
    public class InteractionHandler : JokerBehaviour
    {
        #region Attributes
        [Header("======== INTERACTION")]
        [Tooltip("What the player does with this prop.")]
        [SerializeField] private InteractionType _interactionType;
        /// <summary>
        /// Defaults to -1; this class only exposes it through GetPrefabInstanceId.
        /// </summary>
        [Tooltip("Id of the prefab in the props list (to save and create it again).")]
        [SerializeField] private int _prefabInstanceId = -1;
        /// <summary>
        /// Defaults to -1; GetOwnedIdOrSceneryId returns it whenever the prop is not player-owned.
        /// </summary>
        [Tooltip("Id of this prop when it is part of the scenery (not built by a player).")]
        [SerializeField] private int _sceneryId = -1;
        [Tooltip("Chat shown when the interaction is a chat.")]
        [SerializeField] private PropChatData _propChatData;

        [Header("======== BUILDING")]
        [Tooltip("Can the owner move it in rebase mode?")]
        [SerializeField] private bool _canRebaseOrMove = true;
        [Tooltip("Is this the player's house?")]
        [SerializeField] private bool _isPlayerHouse;
        [Tooltip("UI canvas that should always face the camera after the prop rotates.")]
        [SerializeField] private Transform _uiToKeepRotation;

        [Header("======== DOOR")]
        [Tooltip("Where a door or gate leads: the world point...")]
        [SerializeField] private WorldScenesAndPoints _doorLeadsTo;
        [Tooltip("...and its spawn point (same index as its interior).")]
        [SerializeField] private int _doorSpawnId;

        [Header("======== TREES")]
        [SerializeField] private bool _isFruitTree;
        /// <summary>
        /// Read-only in the inspector; at runtime only SetTreeChopped changes it.
        /// </summary>
        [SerializeField, ReadOnly] private bool _isTreeChopped;
        [Tooltip("Text id shown in the extra UI (fruit trees).")]
        [SerializeField] private string _extraTextForUi;

        [Header("======== TERRAIN PAINT")]
        [Tooltip("Terrain layer painted under the prop when built.")]
        [SerializeField] private int _terrainPaintIdIn = -1;
        [Tooltip("Terrain layer painted back when the prop is removed.")]
        [SerializeField] private int _terrainPaintIdOut = -1;
        [SerializeField] private float _terrainPaintSize = 1f;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private bool _isPlayerOwned;
        /// <summary>
        /// Written by both SetLocalPlayerUsing and OnPropIsBusy, so it holds whichever call came
        /// last.
        /// </summary>
        [SerializeField, ReadOnly] private bool _localPlayerUsing;

        /// <summary>
        /// Null for scenery props, and again after SetOwnedByPlayer(null).
        /// </summary>
        private PropSaveData _ownedSaveData;

        /// <summary>
        /// Each component field is filled once in Awake and stays null when the GameObject lacks
        /// that component.
        /// </summary>
        private PropComponentItem _componentItem;
        private PropComponentStorage _componentStorage;
        private PropComponentShop _componentShop;
        private PropComponentCrafting _componentCrafting;
        private PropComponentPark _componentPark;
        private PropComponentAnimalHouse _componentAnimalHouse;
        private PropComponentPetHouse _componentPetHouse;
        private PropComponentBanking _componentBanking;
        private PropComponentCrop _componentCrop;
        private PropComponentItemCreation _componentItemCreation;
        private PropComponentPowerGenerator _componentPowerGenerator;
        private PropComponentSprinkler _componentSprinkler;
        private PropComponentStaffHouse _componentStaffHouse;
        private PropComponentVacancyHouse _componentVacancyHouse;
        private PropComponentPedestal _componentPedestal;
        private PropComponentMilking _componentMilking;

        public InteractionType InteractionType => _interactionType;
        public int GetPrefabInstanceId => _prefabInstanceId;
        public PropChatData GetPropChatData => _propChatData;
        public bool CanRebaseOrMove => _canRebaseOrMove;
        public bool IsPlayerHouse => _isPlayerHouse;
        public WorldScenesAndPoints GetDoorLeadsTo => _doorLeadsTo;
        public int GetDoorSpawnId => _doorSpawnId;
        public bool GetIsFruitTree => _isFruitTree;
        public bool GetIsTreeChopped => _isTreeChopped;
        public string GetExtraTextForUi => _extraTextForUi;
        public int GetTerrainPaintIdIn => _terrainPaintIdIn;
        public int GetTerrainPaintIdOut => _terrainPaintIdOut;
        public float GetTerrainPaintSize => _terrainPaintSize;

        public bool IsPlayerOwned => _isPlayerOwned;
        public PropSaveData GetOwnedSaveData => _ownedSaveData;
        /// <summary>
        /// Returns -1 when no saved data is linked.
        /// </summary>
        public int GetOwnedIdByPlayer => _ownedSaveData != null ? _ownedSaveData.GetOwnedId : -1;
        /// <summary>
        /// For example, a scenery prop with _sceneryId 7 returns 7, while a player-built prop
        /// returns the owned id from its saved data.
        /// </summary>
        public int GetOwnedIdOrSceneryId => _isPlayerOwned ? GetOwnedIdByPlayer : _sceneryId;

        public PropComponentItem GetComponentItem => _componentItem;
        public PropComponentStorage GetComponentStorage => _componentStorage;
        public PropComponentShop GetComponentShop => _componentShop;
        public PropComponentCrafting GetComponentCrafting => _componentCrafting;
        public PropComponentPark GetComponentPark => _componentPark;
        public PropComponentAnimalHouse GetComponentAnimalProp => _componentAnimalHouse;
        public PropComponentPetHouse GetPropComponentPetHouse => _componentPetHouse;
        public PropComponentBanking GetPropComponentBanking => _componentBanking;
        public PropComponentCrop GetComponentCrop => _componentCrop;
        public PropComponentItemCreation GetComponentItemCreation => _componentItemCreation;
        public PropComponentPowerGenerator GetComponentPowerGenerator => _componentPowerGenerator;
        public PropComponentSprinkler GetPropComponentSprinkler => _componentSprinkler;
        public PropComponentStaffHouse GetPropComponentStaffHouse => _componentStaffHouse;
        public PropComponentVacancyHouse GetPropComponentVacancyHouse => _componentVacancyHouse;
        public PropComponentPedestal GetComponentPedestal => _componentPedestal;
        public PropComponentMilking GetComponentMilking => _componentMilking;
        #endregion

        #region Unity Functions
        private void Awake()
        {
            // GetComponent searches only this GameObject, so components placed on child objects
            // are not found. Every getter returns null until Awake has run.
            _componentItem = GetComponent<PropComponentItem>();
            _componentStorage = GetComponent<PropComponentStorage>();
            _componentShop = GetComponent<PropComponentShop>();
            _componentCrafting = GetComponent<PropComponentCrafting>();
            _componentPark = GetComponent<PropComponentPark>();
            _componentAnimalHouse = GetComponent<PropComponentAnimalHouse>();
            _componentPetHouse = GetComponent<PropComponentPetHouse>();
            _componentBanking = GetComponent<PropComponentBanking>();
            _componentCrop = GetComponent<PropComponentCrop>();
            _componentItemCreation = GetComponent<PropComponentItemCreation>();
            _componentPowerGenerator = GetComponent<PropComponentPowerGenerator>();
            _componentSprinkler = GetComponent<PropComponentSprinkler>();
            _componentStaffHouse = GetComponent<PropComponentStaffHouse>();
            _componentVacancyHouse = GetComponent<PropComponentVacancyHouse>();
            _componentPedestal = GetComponent<PropComponentPedestal>();
            _componentMilking = GetComponent<PropComponentMilking>();
        }

        private void OnEnable()
        {
            // The event is reached through the type name, so it is static. This handler is
            // therefore subscribed only while the prop is enabled.
            GameManager.OnPropIsBusy += OnPropIsBusy;
        }

        private void OnDisable()
        {
            // Unsubscribing removes the static event's reference to this handler, so disabled or
            // destroyed props stop reacting to busy events.
            GameManager.OnPropIsBusy -= OnPropIsBusy;
        }
        #endregion

        #region Ownership
        /// <summary>
        /// Links this prop to its saved data: it was built by a player.
        /// </summary>
        public void SetOwnedByPlayer(PropSaveData propSaved)
        {
            // Passing null clears ownership, and the prop's ids fall back to the scenery id.
            _ownedSaveData = propSaved;
            _isPlayerOwned = propSaved != null;
        }

        public void PropCreatedByCreationMode()
        {
        }

        public void SaveReposition(Vector3 position, Vector3 eulerAngles, bool castOnline)
        {
            // The transform is moved even for scenery props. Only player-owned props also write
            // the new pose into their saved data.
            transform.position = position;
            transform.rotation = Quaternion.Euler(eulerAngles);
            if (_ownedSaveData != null)
            {
                _ownedSaveData.SetPositionAndRotation(position, eulerAngles);
            }

            // If castOnline is false, the prop moves and its saved data is updated, but nothing is
            // sent online.
            if (castOnline && IsMultiplayer)
            {
                // The ownership flag is sent along with the id so the receiver knows whether the
                // number is an owned id or a scenery id.
                GameManager.Instance.Online_PropSetNewPosition(_isPlayerOwned, GetOwnedIdOrSceneryId, position, eulerAngles);
            }
        }

        public void CheckForUiRotation()
        {
            // If no canvas is assigned, nothing happens.
            if (_uiToKeepRotation == null) return;
            // Resetting the world rotation to identity cancels the rotation inherited from the
            // prop, so the canvas keeps the same orientation however the prop is turned.
            _uiToKeepRotation.rotation = Quaternion.identity;
        }
        #endregion

        #region Using
        public void SetLocalPlayerUsing(bool isUsing)
        {
            _localPlayerUsing = isUsing;
        }

        /// <summary>
        /// Despite the name, this only reads the shared flag, which local use and remote busy
        /// events both set.
        /// </summary>
        public bool IsSomeoneUsingProp() => _localPlayerUsing;

        public void SetTreeChopped(bool chopped)
        {
            // This only records the flag. Any change to the tree's visuals has to be handled
            // elsewhere.
            _isTreeChopped = chopped;
        }

        private void OnPropIsBusy(int propId, bool isBusy)
        {
            // Every enabled prop receives each event, and only the prop whose current id matches
            // reacts. For example, an event (5, true) marks the prop with id 5 as in use, and all
            // other props ignore it.
            if (propId != GetOwnedIdOrSceneryId) return;
            _localPlayerUsing = isBusy;
        }
        #endregion
    }
}
