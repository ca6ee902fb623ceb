/*
 * Holds the state of a central scene-level game manager, a JokerBehaviour whose fields are set
 * either in the Unity inspector or at run time. Static Action delegates let any script subscribe
 * to game-wide signals: saving, consumed items, inventory changes, state changes, day changes,
 * sub-map loading, staff jobs, pet sync and park attraction updates. The static Instance property
 * exposes one manager to the rest of the program, but only GameManager itself can assign it.
 * Serialized references connect the subsystem managers, UI objects, audio, spawn points and data
 * assets. The many temporary fields record what the player is doing at the moment, such as
 * building, crafting, chatting, questing, trading or waiting on multiplayer ID requests.
 */
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.BugReport;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.GameDesign.Tourists;
using MyScripts.GameDesign.Tutorial;
using MyScripts.GameDesign.Ui;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesign.VacancySystem;
using MyScripts.Multiplayer;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Main game manager script, place this script in an empty game object in your Scene (in the first island in game), complete all the Lists and Fields.
    /// You only need to place this script in the FIRST ISLAND scene that starts the game, but not in the others islands or dungeons.
    /// Be aware that this is the most crucial script in the game, this script control the flow of the game, from start to end, the data, saving and lots of other things.
    /// </summary>
    public partial class GameManager : JokerBehaviour
    {
        // =======================================================================================================
        // A few static actions to be used by other scripts around the project.
        // =======================================================================================================
        public static System.Action<bool> NS_OnGameSave;
        /// <summary>
        /// Static, so every GameManager and every subscriber share this one delegate. It is null
        /// until a handler is added with +=, so code that raises it has to guard against null, for
        /// example with ?.Invoke.
        /// </summary>
        public static System.Action<ItemData> NS_OnItemConsumed;
        /// <summary>
        /// Passes no arguments, so a subscriber learns only that the inventory changed and has to
        /// read the current contents itself.
        /// </summary>
        public static System.Action NS_OnInventoryChanged;
        
        /// <summary>
        /// Has no SerializeField, so Unity neither shows nor saves it. It starts false on every
        /// load and changes only through GameManager code.
        /// </summary>
        private bool _nsWaitingQuestMode;

        #region VARS DECLARATION =================================================================================

        // =======================================================================================================
        // Debug toggles and fields (only used for testing).
        // =======================================================================================================
        [Header("======== DEBUG")] 
        [Tooltip("Display all core debug messages from the CoreManager.")]
        [SerializeField] private GameObject debugCoreMessages;
        [SerializeField] private GameObject debugUiWindow;
        [Tooltip("For DEBUG only: spawn player, in SP, in a position saved before.")]
        [SerializeField] private bool _debugSpawnOnSavedPos;
        [Tooltip("For DEBUG only: don't load a submap (another level), load in the scene already.")]
        [SerializeField] private bool _doNotLoadSubmap;
        [Tooltip("For DEBUG only: don't load any props, just the already opened scenes.")]
        [SerializeField] private bool _doNotLoadAnyProps;
        [Tooltip("For DEBUG only: do not save the game if you sleep.")]
        [SerializeField] private bool doNotSaveAfterSleep;
        [Tooltip("For DEBUG only: Open Quests are created by chance, set here to enable creation each day turn over.")]
        [SerializeField] private bool alwaysCreateOpenQuests;
        [Tooltip("For DEBUG only: avoid errors with terrain in editor (sometimes Unity crashed).")]
        [SerializeField] private bool doNotPaintTerrain;
        [Tooltip("Enable or disable all debug commands (F1 - F11).")] 
        [SerializeField] private Toggle debugToggle;
        [Tooltip("For DEBUG only: id from the item to create (check ItemManager to see maximum ID).")]
        [SerializeField] private TMP_InputField debugItemInput;
        [Tooltip("For DEBUG only: qty from the item to create (check ItemManager to see maximum ID).")]
        [SerializeField] private TMP_InputField debugItemQtyInput;
        [Tooltip("For DEBUG only: id from the Skill to give XP.")] 
        [SerializeField] private TMP_InputField debugSkillIdInput;
        [Tooltip("For DEBUG only: id from the Skill to give XP.")] 
        [SerializeField] private TMP_InputField debugCoinsInput;
        [Tooltip("For DEBUG only: ids of the items.")] 
        [SerializeField] private TextMeshProUGUI debugItemIds;
        [Tooltip("Use to test building freely, without waiting for resources (works for the Creation Menu only).")] 
        [SerializeField] private Toggle debugFreeBuild;
        [Tooltip("Make all tools and weapons to deliver super damage.")] 
        [SerializeField] private Toggle debugSuperDamage;
        [Tooltip("Make all animals grow super fast.")]
        [SerializeField] private Toggle debugAnimalGrow;
        [Tooltip("Make all animal item creation super fast.")]
        [SerializeField] private Toggle debugAnimalItemFast;
        [Tooltip("Make all cows generate milk faster.")]
        [SerializeField] private Toggle debugCowGiveMilkFast;
        [Tooltip("Is player immortal?.")]
        [SerializeField] private Toggle debugPlayerImmortal;
        [Tooltip("Solve open quest if you talk to the NPC, without having the items required.")]
        [SerializeField] private Toggle _debugSolveOpenQuest;
        [Tooltip("Display all fps window.")]
        [SerializeField] private GameObject debugFpsWindow;
        [Tooltip("For DEBUG only: ids of the items.")] 
        [SerializeField] private TextMeshProUGUI debugMultiplayerData;
        [Tooltip("For DEBUG only: id for open quests.")] 
        [SerializeField] private TMP_InputField debugQuestById;
        [Tooltip("For DEBUG only: phase for open quests.")] 
        [SerializeField] private TMP_InputField debugQuestByIdPhase;
        [SerializeField, ReadOnly] private bool debugFreeCamera;
        [Tooltip("For DEBUG only: the boat to buy for debug test.")]
        [SerializeField] private VehicleData _debugBoatToBuy;
        /// <summary>
        /// These change-tracking flags are not serialized, so they start false on every scene load,
        /// whatever the matching toggles show.
        /// </summary>
        private bool debugAnimalGrowChanged;
        private bool debugAnimalItemFastChanged;
        private bool debugCowGiveMilkFastChanged;
        private bool debugForceMaxTouristsChanged;
        
        //debug cheats
        private float debugTimerToHoldToCheats;
        [SerializeField, ReadOnly] private InteractionHandler _tempBankingPropInteracted;
        
        [Tooltip("The spawn point near player house for the NPC to spawn.")]
        [SerializeField] private Transform _marriedNpcSpawnPoint;
        [SerializeField, ReadOnly] private NpcController _weddingTemporaryNpc;
        [SerializeField, ReadOnly] private bool _weddingChatCheck;
        
        [Header("======== WARDROBE")]
        [SerializeField] private GameObject _wardrobeMenuWindowFromMenu;
        [SerializeField] private GameObject _wardrobeMenuBtnApply;
        /// <summary>
        /// Unity deserializes an unset serialized array as an empty array rather than null. If no
        /// buttons are listed, a loop over this array simply does nothing.
        /// </summary>
        [SerializeField] private GameObject[] _wardrobeMenuBtnToDisable;
        [SerializeField] private GameObject _wardrobeTitle;
        [SerializeField] private UiButtonAnimator _wardrobeTopButtonToSelect;
        [SerializeField] private Animator _mainMenuNewGameAnimator;
        
        [Header("======== END GAME")]
        [Tooltip("Prefab to load a new scene and create the fade in/out effect.")]
        [SerializeField] private GameObject _loadingScreenPrefab;
        [SerializeField, ReadOnly] private bool _storyCompletedInGame;
        
        [Header("======== GAME DEMO")]
        [SerializeField] private GameObject[] gameDemoObjsDeactivate;
        [SerializeField] private GameObject[] gameDemoObjsActivate;

        [Header("======== MULTIPLAYER")]
        [Tooltip("Script for multiplayer match")]
        [SerializeField] private MultiplayerMatch _multiplayerMatch;
        
        [Tooltip("Script for multiplayer stats")]
        [SerializeField] private MultiplayerStats _multiplayerStats;
        
        [Tooltip("Spawn places for multiplayer players.")]
        [SerializeField] private Transform[] _multiplayerSpawnPlaces;
        
        [Tooltip("UI for when the local player is waiting for other players.")]
        [SerializeField] private GameObject _multiplayerUiSleepWaitingOthers;
        
        [Tooltip("UI for when others are waiting myself to go to sleep.")]
        [SerializeField] private GameObject _multiplayerUiSleepGoSleep;
        
        [Tooltip("UI for when players are waiting data to sync.")]
        [SerializeField] private GameObject _multiplayerUiSyncData;
        
        /// <summary>
        /// Each kind of object (prop, animal, vehicle, staff, pet) has its own pending-request
        /// flag. A request for one kind is tracked apart from the others, and all five start false.
        /// </summary>
        [Tooltip("Other players will request a PROP unique ID when building a prop.")]
        [SerializeField, ReadOnly] private bool _multiplayerPropWaitingRequest;
        
        [Tooltip("Other players will request an ANIMAL unique ID when creating.")]
        [SerializeField, ReadOnly] private bool _multiplayerAnimalWaitingRequest;
        
        [Tooltip("Other players will request a Vehicle unique ID when creating.")]
        [SerializeField, ReadOnly] private bool _multiplayerVehicleWaitingRequest;
        
        [Tooltip("Other players will request a STAFF unique ID when creating.")]
        [SerializeField, ReadOnly] private bool _multiplayerStaffWaitingRequest;
        
        [Tooltip("Other players will request a PET unique ID when creating.")]
        [SerializeField, ReadOnly] private bool _multiplayerPetWaitingRequest;

        [Header("======== GAME DATA")]
        [Tooltip("Spawn places for players.")]
        [SerializeField] private Transform[] _houseSpawnPlaces;
        
        [Tooltip("Is there a game pad active?")]
        [SerializeField, ReadOnly] private bool _gamePadActive;
        
        [Tooltip("Current game state of the game (responsible for making the game runs).")] 
        [SerializeField, ReadOnly] private GameState gameState;
        
        [SerializeField, ReadOnly] private GameState _previousGameState;
        
        [SerializeField] private MainMenu _mainMenu;
        /// <summary>
        /// playerHud is internal rather than private. Any code in the same assembly can read or
        /// replace it directly, unlike the other references in this group.
        /// </summary>
        [SerializeField] internal PlayerHud playerHud;
        
        [SerializeField] private TimeWeatherManager timeWeatherManager;
        [SerializeField] private PropsManager propsManager;
        [SerializeField] private NpcManager npcManager;
        [SerializeField] private TutorialManager tutorialManager;
        [SerializeField] private CreaturesManager creaturesManager;
        [SerializeField] private TouristManager touristManager;
        [SerializeField] private GameEventsManager _gameEventsManager;
        [SerializeField] private TerrainPainter terrainPainter;
        [SerializeField] private AutoCheckPastBugs _autoCheckPastBugs;
        [SerializeField] private TreasureSystem.TreasurePlaceManager _treasurePlaceManager;
        [SerializeField] private StaffManager _staffManager;
        [SerializeField] private VacancyHouseManager _vacancyHouseManager; 
        /// <summary>
        /// Each manager here is an inspector link to a scene component. A slot left empty stays
        /// null, so the manager it names is simply missing at run time.
        /// </summary>
        [SerializeField] private PetsManager _petsManager;
        
        [Header("======== TREASURES")]
        [Tooltip("A list of potential treasures to spawn inside quests at the beginning of the game.")]
        [SerializeField] private ItemDataForTreasures[] _treasureDataList;

        [Header("======== WORLD DATA")]
        [Tooltip("Scenes and terrains to load. All spawn points in the game for the players. Check enum WorldScenesAndPoints.")]
        [SerializeField] private PlayerSpawnPointData[] playerSpawnList;
        [SerializeField, ReadOnly] private GameObject[] islandInteriorsToLoad;
        [Tooltip("Should play another soundtrack when the player triggers a POI?")]
        [SerializeField, ReadOnly] private bool audioChangedByPoi;
        [Tooltip("Audio that was changed by a POI, auto set, do not change manually here.")]
        [SerializeField, ReadOnly] private AudioClip audioByPoi;
        /// <summary>
        /// These are unserialized, so the timers start at 0 and the flags start false each time the
        /// component loads. Their values are never stored with the scene.
        /// </summary>
        private float everyCheckersGlobalTimer;
        private bool islandInteriorsLoaded;
        private bool questManagerInitialCheck;
        private float _globalRunTimer;
        
        [Header("======== CREATION DATA LIST")]
        [Tooltip("Special case - this is for the player house only (used to rebase).")]
        [SerializeField] private CreationData _playerHouseCreationData;
        [Tooltip("All CreationData objects.")]
        [SerializeField] private CreationData[] creationDataObjsList;
        
        [Header("======== SCENE MANAGEMENT")]
        [Tooltip("Mini map camera script.")]
        [SerializeField] private CameraMiniMap miniMapCam;
        [Tooltip("The 3D plane world map in scene.")]
        [SerializeField] private GameObject worldMap3d;
        [Tooltip("Number of maps to be shown in 3D map when player opens. The active map is shown.")]
        [SerializeField] private GameObject[] uiMapsCovers;
        [Tooltip("Last world scene and point ID. Change this in Editor to test the scene.")]
        [SerializeField, ReadOnly] private WorldScenesAndPoints lastWorldScenePoint;
        [Tooltip("Last spawn ID related to the world scene.")]
        [SerializeField, ReadOnly] private int lastSpawnId;
        [Tooltip("Last ambient is outdoor or indoor?")]
        [SerializeField, ReadOnly] private SceneAmbientType lastSceneAmbientType;
        [Tooltip("All props and buildings created by player should go here.")]
        [SerializeField] private Transform parentForObjsByPlayer;
        [Tooltip("List of all props created/instantiated.")]
        [SerializeField] private List<GameObject> _listOfAllPropsCreated;
        [Tooltip("Musics to play by each sub-map.")]
        [SerializeField] private AudioSource audioForMusic;
        [Tooltip("Secret to play stinger.")]
        [SerializeField] private AudioSource _audioForSecret;
        [Tooltip("Music specific for dungeons and caves.")]
        [SerializeField] private AudioClip audioForCaves;
        [Tooltip("Music for seasons for player island only.")]
        [SerializeField] private AudioClip[] _audioForSeasons;
        private List<InteractionHandler> _listOfPropsScripts;

        [Header("======== PLAYER DATA")]
        [SerializeField] private GameObject playerPrefab;
        [Tooltip("It will be set by the game.")]
        [SerializeField, ReadOnly] private CharacterData playerCharacterData;
        [Tooltip("It will be set by the game.")]
        [SerializeField, ReadOnly] private CharacterHandler playerCharacterHandler;
        [Tooltip("It will be set by the game.")]
        [SerializeField, ReadOnly] private PlayerController localPlayerController;
        [Tooltip("It will be set by the game, online mode only.")]
        [SerializeField, ReadOnly] private PlayerController remotePlayerController;
        [Tooltip("Limit for each buff to trigger an alert. Check PlayerBuffs enum.")]
        [SerializeField] private float[] playerBuffLimits;
        [Tooltip("What is the Skill to give the XP for each new place discovered?")]
        [SerializeField] private SkillType placeDiscoveredSkill;
        [Tooltip("Saved to keep on track for using shortcuts.")]
        [SerializeField, ReadOnly] private int lastQuickSlotUsed;
        /// <summary>
        /// Both sleep values are floats that start at 0. Because playerIsSleeping is serialized, a
        /// value ticked in the inspector would be present as soon as the component loads.
        /// </summary>
        [SerializeField, ReadOnly] private float playerHoursToSleep;
        [SerializeField, ReadOnly] private float playerTimeToWakeUp;
        [SerializeField, ReadOnly] private bool playerIsSleeping;

        private int quickSlotMoveTentative;
        private Transform _localPlayerTransform;
        
        [Header("======== VEHICLES")]
        [Tooltip("List of all vehicles available.")]
        [SerializeField] private VehicleData[] vehiclesList;
        [Tooltip("Get this ID from the ItemManager, the fuel id.")]
        [SerializeField] private int vehicleFuelId;
        [Tooltip("Get this ID from the ItemManager, the repair kit id.")]
        [SerializeField] private int vehicleRepairKitId;
        [SerializeField] private bool _isUsingAirship;
        
        [Header("======== VEHICLES - LAND")]
        [SerializeField] private Transform parentForLandVehiclesByPlayer;
        [Tooltip("Where all land vehicles stays as a parent transform.")]
        private List<VehicleLandController> vehiclesSpawned;
        
        [Header("======== VEHICLES - BOATS")]
        [SerializeField] private Transform boatGraphicsRoot;
        [Tooltip("Boats graphics available to show when the player buy one. Order should follow the vehicle data id.")]
        [SerializeField] private GameObject[] boatsAtThePier;
        
        /// <summary>
        /// These unserialized values start at 0, and savedPropLpPosition starts at Vector3.zero,
        /// until code sets them.
        /// </summary>
        private float showPropLpTimer;
        private Vector3 savedPropLpPosition;
        private float lastPropLp;
        private float lastPropMaxLp;
        
        [SerializeField, ReadOnly] private CreationData creationItemSelected;
        [Tooltip("Can the Prop selected to build, actually available to build in the chosen position?")]
        [SerializeField, ReadOnly] private bool creationPositionOkToBuild;
        [Tooltip("Can the player build where he/she is (the map, the island)?")]
        [SerializeField, ReadOnly] private CreationRegion creationRegion;
        [Tooltip("In creation mode, is player only moving a built prop?")]
        [SerializeField, ReadOnly] private bool _rebaseModeOn;
        [SerializeField, ReadOnly] private InteractionHandler _rebasePropScript;
        private Transform creationPreVizSelected;
        private CreationPreVizHandler _creationPreVizScript;
        
        [SerializeField, ReadOnly] private Vector3 _buildPosPixelCoord;
        /// <summary>
        /// A single float, so it can hold only one value at a time rather than a full mouse
        /// position.
        /// </summary>
        private float _lastMousePos;
        
        [Header("======== CREATION AREA - MAP 01 Old")]
        [Tooltip("New area to build system limits.")]
        [SerializeField] private Vector3 _buildExteriorLimitsMin;
        [Tooltip("New area to build system limits.")]
        [SerializeField] private Vector3 _buildExteriorLimitsMax;
        [Tooltip("New area to build system limits.")]
        [SerializeField] private Vector3 _buildInteriorLimitsMin;
        [Tooltip("New area to build system limits.")]
        [SerializeField] private Vector3 _buildInteriorLimitsMax;

        [Header("======== PETS")]
        [Tooltip("All pets created by player should go here.")]
        [SerializeField] private Transform _parentForPetsByPlayer;
        [SerializeField, ReadOnly] private PetController _tempPetScript;
        private List<PetController> _petsSpawned;
        
        [Header("======== ANIMAL")]
        [Tooltip("All animals created by player should go here.")]
        [SerializeField] private Transform parentForAnimalsByPlayer;
        [SerializeField, ReadOnly] private AnimalController tempAnimalScript;
        private List<AnimalController> animalsSpawned;
        
        [Header("======== CRAFTING")]
        [Tooltip("The item selected to craft by a work station (workbench, furnace, etc)")]
        [SerializeField, ReadOnly] private ItemData craftingItemSelected;
        [Tooltip("The amount desired to craft, this is the raw value, not counting the output number. Some items can give more than 1 item as output when crafted.")]
        [SerializeField, ReadOnly] private int craftingAmount;
        [Tooltip("The real total number of items to be crafted by the work station.")]
        [SerializeField, ReadOnly] private int craftingTotalOutput;
        [Tooltip("The prop that is being used as a work station for crafting.")]
        [SerializeField, ReadOnly] private InteractionHandler tempPropCraftingInteracted;
        
        [Header("======== ITEMS")]
        [SerializeField] private ItemData itemForOrganicTrash;
        [Tooltip("This key can open ANY treasure chest. Check item ID.")]
        [SerializeField] private ItemData _itemMasterKey;
        [Tooltip("If the player use a shovel, this item can spawn from the ground")]
        [SerializeField] private ItemData _shovelGroundItem;
        [Tooltip("If the player use a shovel, this item MIGHT spawn from the ground.")]
        [SerializeField] private ItemData _shovelWormGroundItem;
        [SerializeField] private ItemData _itemAsCoinsToDrop;
        [SerializeField] private ItemData[] _itemsAsAnimalFood;
        [SerializeField, ReadOnly] private InteractionHandler tempStorageInteracted;
        [SerializeField, ReadOnly] private ItemListBySeason tempTraderItems;
        [SerializeField, ReadOnly] private InteractionHandler tempShopInteracted;
        [Tooltip("Weapons that you can instantiate when throwing.")] 
        [SerializeField] private GameObject[] throwableItemsPrefabs;
        /// <summary>
        /// An unset Color field is (0, 0, 0, 0), which is fully transparent black, so text drawn in
        /// an unassigned chat color would be invisible.
        /// </summary>
        [SerializeField] private Color _chatDefaultColor;
        [SerializeField] private Color _chatAnswerColor;
        [SerializeField] private Color _chatFeaturedColor;
        [SerializeField] private Color _chatConfirmColor;
        [SerializeField] private Color _chatDisabledColor;
        
        [Tooltip("Letters for open quests, positions.")]
        [SerializeField] private Transform[] questLetterSpawnPlaces;
        /// <summary>
        /// Internal and a string, so other code in the assembly can read and write it directly. It
        /// stays null until something assigns it.
        /// </summary>
        [SerializeField, ReadOnly] internal string chatTextLoaded;
        [SerializeField, ReadOnly] private bool questShowCompletedQuests;
        [SerializeField, ReadOnly] private int questStepsInteraction;
        [SerializeField, ReadOnly] private QuestData tempQuestData;
        [SerializeField, ReadOnly] private int tempQuestPhase;
        [SerializeField, ReadOnly] private int tempQuestNrOfInteractions;
        
        [SerializeField, ReadOnly] private CharacterIds tempNpcId;
        /// <summary>
        /// Because it is serialized, Unity gives this field an empty array rather than null when it
        /// is not set, so code that indexes it still has to check Length first.
        /// </summary>
        [SerializeField, ReadOnly] private NpcChatPhase[] tempNpcChatData;
        [SerializeField, ReadOnly] private NpcController tempNpcController;
        [SerializeField, ReadOnly] private int tempNpcChatPhaseOrder;
        [SerializeField, ReadOnly] private int tempNpcChatTextOrder;
        [SerializeField, ReadOnly] private int tempNpcReplyOrder;
        
        [SerializeField, ReadOnly] private bool tempOnChatFromQuest;
        [SerializeField, ReadOnly] private bool tempAskingItemsForQuest;
        [SerializeField, ReadOnly] private bool tempItemsForQuestFound;
        [SerializeField, ReadOnly] private bool tempLockNpcForChatInQuest;
        [SerializeField, ReadOnly] private bool tempCompletePhaseAfterFinishChat;
        [SerializeField, ReadOnly] private bool tempTalkNpcAndComplete;
        
        /// <summary>
        /// These string fields are separate from the Color fields above and are not serialized, so
        /// they stay null until code assigns them.
        /// </summary>
        private string chatDefaultColor;
        private string chatAnswerColor;
        private string chatFeaturedColor;
        private string chatConfirmColor;
        private string chatDisabledColor;
        internal string chatLetterLoaded;
        private bool questHasCustomMove;
        private bool questWaitingCustomMove;
        internal bool showingChatLetters;
        private bool chatWaitingToContinue;
        private PropChatData tempPropChatDataArray;
        private bool tempPropChatDataIsLetter;
        private int tempPropChatDataOrder;
        private bool tempNpcChatWaitingAnswer;
        private bool _tempOpenQuestTempAnswer;
        /// <summary>
        /// An unserialized reference that starts null, unlike the serialized temp references above,
        /// which keep a value saved in the scene.
        /// </summary>
        private PropComponentPedestal _tempPropPedestalScript;
        
        // =======================================================================================================
        // These are static getter vars to get specific data from this script, to use in any other script.
        // =======================================================================================================
        public static GameManager Instance { get; private set; }
        /// <summary>
        /// Static delegates outlive scene loads. A subscriber has to remove its handler with -=
        /// before it is destroyed, or the delegate keeps a reference to it and still calls into it.
        /// </summary>
        public static System.Action OnGameReadyToPlay;
        public static System.Action OnGameStateChange;
        public static System.Action OnDayPassed;
        public static System.Action OnSubMapLoadStart;
        public static System.Action OnSubMapLoaded;
        public static System.Action OnRegionPlayerSync;
        public static System.Action OnStaffJobsChanged;
        /// <summary>
        /// The parameters have no names in the Action type, so their meaning exists only in the
        /// code that raises and handles this event.
        /// </summary>
        public static System.Action<int, bool> OnPetSyncBall;
        /// <summary>
        /// An unserialized int that starts at 0, so its value is not kept across a scene reload.
        /// </summary>
        private int _financeStaffDailyDebit;
        
        [SerializeField, ReadOnly] private InteractionHandler _tempParkAttractionInteracted;
        public static System.Action OnParkAttractionBuilt;
        public static System.Action<int, bool> OnParkAttractionOpen;
        /// <summary>
        /// Both int arguments are positional, so the code that raises the event and the code that
        /// handles it have to agree on the order of the values.
        /// </summary>
        public static System.Action<int, int> OnParkAttractionUpdateColor;
        public static System.Action<int, int> OnParkAttractionReceiveCoins;
        public static System.Action<int> OnParkAttractionRideStarted;
        public static System.Action<int, bool> OnParkAttractionMaintenance;
        public static System.Action<int, Vector3> OnTouristToParkAttraction;
        public static System.Action<int, Vector3> OnTouristCancelParkAttraction;
        #endregion
    }
}
