using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using Cinemachine;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Creatures;
using TMPro;
using MyScripts.JokerArchitecture;
using MyScripts.GameDesign.Vehicles;
using UnityEngine.EventSystems;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.GameDesign.Coins;
using UnityEngine.UI;
using MyScripts.Utilities;
using MyScripts.GameDesign.Factions;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.MapFT;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.SkillSystem;
using MyScripts.GameDesign.SleepingSystem;
using MyScripts.GameDesign.TerrainCreation;

namespace MyScripts.GameDesign.Ui
{
    public partial class PlayerHud : JokerBehaviour
    {
        #region Scrolls Mouse
        [Header("======== SCROLLS for MOUSE")]
        [Tooltip("Add here all scrollbars so we can change them with mouse scroll")]
        [SerializeField] private Scrollbar[] _uiScrollBars;
        #endregion

        #region EXTRA UI
        [Header("======== EXTRA UI")]
        [SerializeField] private GameObject _uiExtraHud;
        [SerializeField] private TextMeshProUGUI _uiExtraText;
        [SerializeField] private GameObject _uiDlcBuyPanel;
        #endregion
        
        #region CATALOGUE MUSEUM
        [Header("======== CATALOGUE MUSEUM")]
        [SerializeField] private GameObject _uiCatalogueBtnPrefab; // Prefab to create buttons
        [SerializeField] private Transform _uiCatalogueParent; // Where children should be created
        [SerializeField] private Button _uiPreviousCataloguePageButton; // btn
        [SerializeField] private Button _uiNextCataloguePageButton; // btn
        [Tooltip("IT will auto fill, do not edit in Editor.")]
        [SerializeField] private UiCatalogueHandler[] _uiCatalogueHandlers;   // All buttons created (for future edits, like when updating the catalogue, or showing it's items)
        #endregion
        
        #region CATALOGUE SELECTION
        [Header("======== CATALOGUE SELECTION")]
        [Tooltip("This needs to be the same order and ID from the pedestals in PlayerIsland map. I have to do this way for now to be easier to test and avoid other bugs.")]
        [SerializeField] private ItemData[] _catalogueItemsAvailable;
        [SerializeField] private TextMeshProUGUI _uiCatalogueItemName;
        [SerializeField] private TextMeshProUGUI _uiCatalogueItemDescription;
        [SerializeField] private TextMeshProUGUI _uiCataloguePagesCount;
        [SerializeField, ReadOnly] private int _catalogueLastPage;
        [SerializeField, ReadOnly] private int _catalogueTotalPages; // Up to 5
        #endregion
        
        #region BANKING UI
        [Header("======== BANKING")]
        [SerializeField] private GameObject _uiBankingWindow;
        [SerializeField] private TextMeshProUGUI _uiBankingPlayerCoins;
        [SerializeField] private TextMeshProUGUI _uiBankingStoredCoins;
        [SerializeField] private TextMeshProUGUI _uiBankingInterest;
        [SerializeField] private Button _uiBankingDepositBtn;
        [SerializeField] private Button _uiBankingWithdrawBtn;
        
        [SerializeField] private GameObject _uiBankingCheckWindow;
        [SerializeField] private TextMeshProUGUI _uiBankingCheckTitle;
        [SerializeField] private TextMeshProUGUI _uiBankingAmountCheck;
        [SerializeField] private Slider _uiBankingSlider;
        
        [Tooltip("0 = deposit, 1 = withdraw")]
        [SerializeField, ReadOnly] private int _bankingMode;
        #endregion
        
        #region WEDDING UI
        [Header("======== WEDDING")]
        [SerializeField] private GameObject _uiWeddingWindow;
        [SerializeField] private GameObject _uiWeddingCalendar;   // For min and max for max events per month
        [SerializeField] private GameObject _uiWeddingBtnPrefab; // Prefab to create buttons
        [SerializeField] private Transform _uiWeddingParent; // Where children should be created
        [Tooltip("IT will auto fill, do not edit in Editor.")]
        [SerializeField] private UiCalendarHandler[] _uiWeddingCalendarHandlers;   // All buttons created (for future edits, like when updating the calendar, or showing it's events)
        [SerializeField] private TextMeshProUGUI _uiWeddingEventName;
        [SerializeField] private TextMeshProUGUI _uiWeddingEventDescription;
        [SerializeField] private Image _uiWeddingEventPicture;
        [SerializeField] private Button _uiWeddingDateConfirmBtn;
        [SerializeField, ReadOnly] private int _weddingDaySelected;
        [SerializeField, ReadOnly] private int _weddingMonthSelected;
        #endregion
        
        #region WORLD MAP
        [Header("======== WORLD MAP")]
        [SerializeField] private Transform _uiMapCameraParent;
        [SerializeField] private Camera _uiMapCamera;
        [SerializeField] private Vector3 _uiMapCameraOriginPos; // 198.8,31,107.5
        [SerializeField] private GameObject _uiMapZoomInBtn;
        [SerializeField] private GameObject _uiMapZoomOutBtn;
        private bool _worldMapShouldZoomIn; // to lerp move camera
        #endregion
        
        #region DROP COINS
        [Header("======== DROP COINS")]
        [SerializeField] private GameObject _uiDropCoinsWindow;
        [SerializeField] private TextMeshProUGUI _uiDropCoinsPlayer;
        [SerializeField] private TextMeshProUGUI _uiDropCoinsToDrop;
        [SerializeField] private Slider _uiDropCoinsSlider;
        #endregion
        
        #region END GAME UI
        [Header("======== END GAME UI")]
        [SerializeField] private GameObject _uiEndGameWindow;
        #endregion
        
        #region BASE DATA
        [Header("======== BASE DATA")]
        [SerializeField] private MainMenu _mainMenu;
        [SerializeField] private GameObject uiCanvasParent;   // to show or not
        
        [SerializeField] private GameEventsManager _gameEventsManager;
        [SerializeField] private GameObject _uiBuildHereWindow;
        #endregion
        
        #region this
        [Header("======== OTHER UI DATA")]
        [SerializeField] private GameObject uiPlayerHudWindow;
        [SerializeField] private GameObject uiQuickSlotsWindow;
        [SerializeField] private GameObject uiPlayerMenusWindow;
        [SerializeField] private GameObject uiChatWindow;
        [SerializeField] private GameObject uiQuestsWindow;
        [SerializeField] private GameObject uiStatsWindow;
        [SerializeField] private GameObject uiInventoryWindow;
        [SerializeField] private GameObject uiSkillsWindow;
        [SerializeField] private GameObject uiMessagesWindow;
        [SerializeField] private GameObject uiMapWindow;
        [SerializeField] private GameObject uiCalendarWindow;
        [SerializeField] private GameObject uiDiaryWindow;
        [SerializeField] private GameObject uiRelationshipsWindow;
        [SerializeField] private GameObject uiFinanceWindow;
        [SerializeField] private GameObject _uiStaffWindow;
        [SerializeField] private GameObject _uiCatalogueWindow;
        [SerializeField] private UiButtonAnimator[] topMenuButtons;
       
        [SerializeField] private TextMeshProUGUI sceneLoadingText;
        [SerializeField] private GameObject sceneLoadingBg;
        [SerializeField] private GameObject movingInOrOutBg;
        [SerializeField] private Image movingInOrOutImg;

        [SerializeField, ReadOnly] public ItemSaveData lastSavedItemSelected; // needs to be public to call from PlayerInventoryManagement.
        [SerializeField, ReadOnly] private ItemData _lastItemSelectedInv;
        private Color moveLoadColor;
        private float moveLoadColorAlpha;
        private UiItemDetails _lastItemDetails;
        private int _lastFinanceWindowOpened;
        #endregion
        
        #region DIARY
        [Header("======== DIARY")]
        [SerializeField] private TextMeshProUGUI _diaryText;
        [SerializeField] private RawImage _diaryImg;
        private int _lastDiaryOrder = 0;
        private DiaryData _currentDiaryData;
        #endregion
        
        #region FISHING MINI GAME
        [Header("======== FISHING")]
        [SerializeField] private GameObject _uiFishingCanvas;
        [SerializeField] private Image _uiFishingBar;
        [SerializeField] private GameObject _uiFishingHitAlert;
        #endregion
        
        #region PEDESTAL NOTICE UI
        [Header("======== PEDESTAL SYSTEM")]
        [SerializeField] private GameObject _uiPedestalWindow; // Shows "there is nothing..."
        #endregion
        
        #region GAME EVENT DATA
        [Header("======== GAME EVENT")]
        [SerializeField] private GameObject _uiGameEventPrompt;
        #endregion
        
        #region STAFF DATA
        [Header("======== STAFF")]
        [SerializeField] private UiStaffData _uiStaffData;
        [SerializeField] private GameObject _uiFinanceStaffWindow;
        #endregion
        
        #region FINANCE DATA
        [Header("======== FINANCE")]
        [SerializeField] private UiFinanceData uiFinanceData;
        #endregion
        
        #region SAILING
        [Header("======== SAILING")]
        [SerializeField] private GameObject uiSailingWindow;
        [Tooltip("The buttons for the player to choose.")]
        [SerializeField] private GameObject[] uiSailingDestinations;  // PurpleRealm, 
        [SerializeField] private GameObject _uiSailingAirshipDestination;
        [SerializeField] private GameObject _uiSailingAirshipBackHome;
        [SerializeField] private GameObject uiSailingMsgBg;
        [SerializeField] private GameObject _uiSailingForBoat;
        [SerializeField] private GameObject _uiSailingForAirship;
        [SerializeField] private GameObject _uiSailingFuelBtn;
        [SerializeField] private GameObject _uiSailingRepairBtn;
        
        [SerializeField] private TextMeshProUGUI uiSailingMsgText;
        [SerializeField] private TextMeshProUGUI uiSailingBoatFuel;
        [SerializeField] private TextMeshProUGUI uiSailingBoatResistance;
       
        [SerializeField] private GameObject uiSailingDestinyWindow;
        [SerializeField] private TextMeshProUGUI uiSailingDestinyFuel;
        [SerializeField] private TextMeshProUGUI uiSailingDestinyAttrition;
        [SerializeField] private TextMeshProUGUI uiSailingDestinyName;
        
        [SerializeField] private TextMeshProUGUI uiSailingDestinyNameAirship;
        [SerializeField] private TextMeshProUGUI uiSailingAirshipCoins;
        [Tooltip("The button to travel.")]
        [SerializeField] private Button uiSailingDestinyTravelBtn;
        [SerializeField, ReadOnly] private VehicleSaveData tempSavedVehicle;
        [SerializeField, ReadOnly] private int sailingTempMapId;  // so we can reset the quest/tutorial
        private bool _isAirshipSailing; // to validate if is boat or airship sailing
        #endregion
        
        #region SHOP DATA
        [Header("======== SHOP")]
        [SerializeField] private GameObject uiShopWindow;
        [SerializeField] private GameObject uiShopDetailsWindow;
        [SerializeField] private GameObject uiShopItemsWindow;
        [SerializeField] private GameObject uiShopItemDetailsWindow;
        [Tooltip("Prefab to be created to create the list of items")]
        [SerializeField] private GameObject uiShopItemPrefab;     // to create
        [Tooltip("UI for Coins available to collect")]
        [SerializeField] private TextMeshProUGUI uiShopCoinsToCollect;
        [Tooltip("Button to collect coins")]
        [SerializeField] private Button uiShopCoinsButton;
        
        [Tooltip("Buttons for top menu")]
        [SerializeField] private UiButtonAnimator[] uiShopMenuButton;
        [Tooltip("Img background from buttons for shop icons")]
        [SerializeField] private GameObject[] uiShopIconsSelectOptions;   // to only show background when selected
        [Tooltip("Img background from buttons for shop colors")]
        [SerializeField] private GameObject[] uiShopColorsSelectOptions;   // to only show background when selected
        [Tooltip("Img background from buttons for shop close or open.")]
        [SerializeField] private GameObject uiShopCloseToggle;   // to only show background when selected
        [Tooltip("Img background from buttons for shop close or open.")]
        [SerializeField] private GameObject uiShopOpenToggle;   // to only show background when selected
        [Tooltip("Img background from buttons for shop colors")]
        [SerializeField] private Image[] uiShopColorsImg;   // to only show background when selected
        
        [Tooltip("Where should the inventory list be created?")]
        [SerializeField] private Transform uiShopInventoryParent;   // Parent to organize it on Hierarchy UI
        [Tooltip("Where should the chest/refrigerator list be created?")]
        [SerializeField] private Transform uiShopChestParent;   // Parent to organize it on Hierarchy UI
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED. Items from the inventory list.")]
        [SerializeField, ReadOnly] private Button[] uiShopInventoryItems;
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED. Items from the chest/refrigerator list.")]
        [SerializeField, ReadOnly] private Button[] uiShopChestItems;
        [Tooltip("Handle all details data for an item from storage selected. Note that drop, use, etc, buttons are there just to make the existing functions to work, because they have no use here.")]
        [SerializeField] private UiItemDetails uiShopDetailsData;   // To keep only here (to make easier to hook up)
        
        [SerializeField] private TextMeshProUGUI uiShopInvBagLevelCurrent;
        [SerializeField] private TextMeshProUGUI uiShopInvBagLevelMax;
        [SerializeField] private TextMeshProUGUI uiShopChestBagLevelCurrent;
        [SerializeField] private TextMeshProUGUI uiShopChestBagLevelMax;
        
        [SerializeField] private GameObject uiShopAddToInventoryButton;
        [SerializeField] private GameObject uiShopAddToChestButton;
        [SerializeField] private GameObject uiShopAddToInventoryButtonAll;
        [SerializeField] private GameObject uiShopAddToChestButtonAll;
        [SerializeField] private Button[] uiShopColorButtons; //0 holo, 1 soft, 2 glassy
        [SerializeField] private Button uiShopOpenButton;
        [SerializeField] private Button uiShopCloseButton;
        [SerializeField] private GameObject _uiPopupManagementShopItem;  
       
        private UiItemHandler[] uiShopInventoryHandlers;  
        private UiItemHandler[] uiShopChestHandlers;  
        private UiShopStaffHandler[] uiShopStaffHandlers;  
        private int lastShopInvItemIdSelected;
        private int lastShopChestItemIdSelected;
        private int lastShopStaffIdSelected;
        
        private Animator uiShopOpenAnimator;  
        private Animator uiShopCloseAnimator;  
        #endregion
        
        #region PARK ATTRACTION
        [Header("======== PARK ATTRACTION")]
        [SerializeField] private GameObject _uiParkAttractionWindow;
        [Tooltip("UI for Coins available to collect")]
        [SerializeField] private TextMeshProUGUI _uiParkAttractionCoinsToCollect;
        [Tooltip("Button to collect coins")]
        [SerializeField] private Button _uiParkAttractionCoinsButton;
        
        [Tooltip("Img background from buttons for park attraction colors")]
        [SerializeField] private GameObject[] _uiParkAttractionColorsSelectOptions;   // to only show background when selected
        [Tooltip("Img background from buttons for park attraction close or open.")]
        [SerializeField] private GameObject _uiParkAttractionCloseToggle;   // to only show background when selected
        [Tooltip("Img background from buttons for park attraction close or open.")]
        [SerializeField] private GameObject _uiParkAttractionOpenToggle;   // to only show background when selected
        [Tooltip("Img background from buttons for park attraction colors")]
        [SerializeField] private Image[] _uiParkAttractionColorsImg;   // to only show background when selected
        
        [SerializeField] private Button[] _uiParkAttractionColorButtons; //0 holo, 1 soft, 2 glassy , 3 normal
        [SerializeField] private Button _uiParkAttractionOpenButton;
        [SerializeField] private Button _uiParkAttractionCloseButton;
        [SerializeField] private GameObject _uiParkShopPanel;   // to hide shop stuffs in park attraction.
        [SerializeField] private RectTransform _uiParkUiInfoRect;   // to show park stuffs -- better for design
        
        private Animator _uiParkAttractionOpenAnimator;
        private Animator _uiParkAttractionCloseAnimator;
        #endregion

        #region VEHICLES
        [Header("======== VEHICLES")]
        [SerializeField] private GameObject _uiVehicleHudWindow;
        [SerializeField] private RectTransform _uiVehicleRepairBar;
        [SerializeField] private GameObject _uiVehicleFuelWindow;
        [SerializeField] private RectTransform _uiVehicleFuelBar;
        [SerializeField] private TextMeshProUGUI _uiVehicleRepairTxt;
        [SerializeField] private TextMeshProUGUI _uiVehicleFuelTxt;
        private VehicleSaveData _temporaryVehicleSaveData;
        #endregion
        
        #region ANIMALS
        [Header("======== ANIMALS")]
        [SerializeField] private GameObject uiAnimalOptionsWindow;
        [SerializeField] private GameObject uiAnimalDetailsWindow;
        [SerializeField] private GameObject uiAnimalEditNameWindow;
        [SerializeField] private GameObject uiAnimalSellWindow;
        [SerializeField] private TextMeshProUGUI uiAnimalName;
        [SerializeField] private Image uiAnimalPicture;
        [SerializeField] private TextMeshProUGUI uiAnimalDescription;
        [SerializeField] private TextMeshProUGUI uiAnimalHappiness;
        [SerializeField] private TextMeshProUGUI uiAnimalAge;
        [SerializeField] private TMP_InputField uiAnimalInputName;
        [SerializeField] private Image _uiAnimalGrowthOrItemBar;
        
        private AnimalData tempAnimalData;
        private AnimalSaveData tempAnimalSaveData;
        #endregion
        
        #region PETS
        [Header("======== PETS")]
        [SerializeField] private GameObject uiPetOptionsWindow;
        [SerializeField] private GameObject uiPetDetailsWindow;
        [SerializeField] private GameObject uiPetEditNameWindow;
        [SerializeField] private GameObject uiPetSellWindow;
        [SerializeField] private TextMeshProUGUI uiPetName;
        [SerializeField] private Image uiPetPicture;
        [SerializeField] private TextMeshProUGUI uiPetDescription;
        [SerializeField] private TextMeshProUGUI uiPetHappiness;
        [SerializeField] private TextMeshProUGUI uiPetAge;
        [SerializeField] private TMP_InputField uiPetInputName;
        [SerializeField] private Image _uiPetGrowthOrItemBar;
        private PetController tempPetController;
        private PetData tempPetData;
        private PetSaveData tempPetSaveData;
        #endregion
        
        #region CRAFTING
        [Header("======== CRAFTING DATA")]
        [SerializeField] private GameObject uiCraftingWindow;
        [SerializeField] private GameObject uiCraftingReqItemsWindow;
        [SerializeField] private GameObject uiCraftingOutputWindow;
        [Tooltip("Parent to be used with the items.")]
        [SerializeField] private Transform uiCraftingItemsParent; // to group in the hierarchy
        [Tooltip("Manually pre loaded list, to be better on performance later.")]
        [SerializeField] private GameObject[] uiCraftingItems;
        [SerializeField] private TextMeshProUGUI uiCraftingMenuText;
        [SerializeField] private TextMeshProUGUI uiCraftingItemDescription;
        [SerializeField] private Image[] uiCraftingReqItemsObj;
        [SerializeField] private TextMeshProUGUI[] uiCraftingReqItemsName;
        [SerializeField] private TextMeshProUGUI[] uiCraftingReqItemsQty;
        [SerializeField] private Image[] uiCraftingReqItemsPic;
        [SerializeField] private GameObject[] _uiCraftingReqItemsFromStorageIcon;
        [SerializeField] private GameObject uiCraftingItemWarning;
        [SerializeField] private Image uiCraftingOutputImg;
        [SerializeField] private TextMeshProUGUI uiCraftingOutputName;
        [SerializeField] private GameObject uiCraftingOutputField;
        [SerializeField] private TextMeshProUGUI uiCraftingOutputQtyReal;
        [SerializeField] private TextMeshProUGUI uiCraftingOutputQtyTotal;
        [SerializeField] private GameObject[] uiCraftingItemTypesBtns;
        [Header("======== CRAFTING READ ONLY")]
        [SerializeField, ReadOnly] private UiCraftingHandler[] uiCraftingHandlers; // handlers references
        [SerializeField, ReadOnly] private ItemData[] uiCraftingTempItemsList;  // to prepare the exact items list needed for a selected prop.
        
        // Private vars:
        private List<ItemData> tempCraftingList = new List<ItemData>();
        private string uiCraftingPropName;
        private UIBackgroundSelection uiCraftingOutputWindowBackgroundSelection;
        #endregion
        
        #region CREATION
        [Header("======== CREATION DATA")]
        [SerializeField] private GameObject uiCreationWindow;
        [SerializeField] private GameObject uiCreationInsidePropertyWindow;
        [SerializeField] private GameObject uiCreationOutsidePropertyWindow;
        [SerializeField] private GameObject uiCreationReqItemsWindow;
        [SerializeField] private ScrollRect uiCreationScrollRect;
        [SerializeField] private TextMeshProUGUI uiCreationMenuText;
        [SerializeField] private UiCreationData[] uiCreationDataList;
        [SerializeField] private TextMeshProUGUI uiCreationItemDescription;
        [SerializeField] private Image[] uiCreationReqItemsObj;
        [SerializeField] private TextMeshProUGUI[] uiCreationReqItemsName;
        [SerializeField] private TextMeshProUGUI[] uiCreationReqItemsQty;
        [SerializeField] private Image[] uiCreationReqItemsPic;
        [Tooltip("It will create all Creation Data UI buttons in real time.")]
        [SerializeField] private GameObject uiCreationButtonPrefab;   // For spawning in realtime on inventory open. 
        [Tooltip("Where is all pre viz created from the props?")]
        [SerializeField] private Transform uiCreationPreVizParent;
        [Tooltip("To creation props that can only be built outside property.")]
        [SerializeField] private Transform _uiCreationOutsidePropertyParent;
        
        private int lastUiCreationMenuId;
        private UiCreationSelectHandler creationToBuild;
        #endregion
        
        #region TRANSITIONS MAPS
        [Header("======== TRANSITION MAPS")]
        [SerializeField] private GameObject uiTransitionLoading;
        [SerializeField] private TextMeshProUGUI uiTransitionText;
        #endregion

        #region CALENDAR UI
        [Header("======== CALENDAR UI")]
        [SerializeField] private GameObject uiCalendarBtnPrefab; // Prefab to create buttons
        [SerializeField] private Transform uiCalendarParent; // Where children should be created
        [Tooltip("IT will auto fill, do not edit in Editor.")]
        [SerializeField] private UiCalendarHandler[] uiCalendarHandlers;   // All buttons created (for future edits, like when updating the calendar, or showing it's events)
        #endregion
        
        #region CALENDAR EVENTS
        [Header("======== CALENDAR EVENTS")]
        [SerializeField] private TextMeshProUGUI _uiCalendarEventName;
        [SerializeField] private TextMeshProUGUI _uiCalendarEventDescription;
        [SerializeField] private Image _uiCalendarEventPicture;
        private bool _calendarMonthCheck; // To show if it's to calendar month or others
        #endregion

        #region Items Collected UI
        [Header("======== UI MSG - ITEMS COLLECTED")]
        [SerializeField] private GameObject uiItemCollectedPrefab; // Prefab to create buttons
        [SerializeField] private Transform uiItemCollectedParent; // Where children should be created
        [Tooltip("IT will auto fill, do not edit in Editor.")]
        [SerializeField] private UiItemHandler[] uiItemCollectedList;   // All buttons created (for future edits, like when updating the inventory, or showing it's items
        private int nextItemCollectedOrder;
        private ItemData _lastItemMsgShowed;
        private int _lastItemQtyMsg;
        
        [Header("======== UI MSG - SKILLS MSGS")]
        [SerializeField] private GameObject uiMsgToShowPrefab; // Prefab to create buttons
        [SerializeField] private Transform uiMsgToShowParent; // Where children should be created
        [Tooltip("It will auto fill, do not edit in Editor.")]
        [SerializeField] private Transform[] uiMsgToShowList;   // All buttons created (for future edits, like when updating the inventory, or showing it's items)
        private TextMeshProUGUI[] uiMsgToShowTextList;
        private int nextMsgToShowOrder;
        private SkillType _lastSkillMsgShowed;
        private int _lastSkillPointMsg;
        #endregion
        
        #region Sleeping Ui
        [Header("======== SLEEPING")]
        [SerializeField] private GameObject uiSleepingWindow;
        [SerializeField] private GameObject uiSleepingSetUpWindow;
        [SerializeField] private GameObject uiSleepingWokeUpWindow;
        [SerializeField] private TextMeshProUGUI uiSleepingHours;
        [SerializeField] private Slider uiSleepingSlider;
        #endregion

        #region SKILLS UI
        [SerializeField] private GameObject uiSkillDetailsTop;
        [SerializeField] private GameObject uiSkillDetailsDescr;
        [SerializeField] private UiSkillsData uiSkillsData; // to keep only here (to make easier to hook up)
        #endregion
        
        #region Messages
        [Header("======== MESSAGES")]
        [SerializeField] private GameObject uiMsgsDetailsWindow;
        [Tooltip("Prefab to be created to create the list")]
        [SerializeField] private GameObject uiMsgPrefab; // Prefab to create buttons
        [Tooltip("Where should the item list be created?")]
        [SerializeField] private Transform uiMsgCreateParent;
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED.")]
        [SerializeField, ReadOnly] private Button[] uiMsgsButtons;
        [SerializeField] private UiMsgDetails uiMsgsDetails;
        private UiMsgHandler[] uiMsgsHandlers;
        #endregion

        #region NPC
        [Header("======== NPC")]
        [Tooltip("For the NPC relationships (order should be the same from CharacterIds)")]
        [SerializeField] private UiNpcRelationshipBtn[] uiNpcRelationshipsList;
        [SerializeField] private GameObject uiNpcDetailWindow;
        [SerializeField] private TextMeshProUGUI uiNpcDetailName;
        [SerializeField] private TextMeshProUGUI uiNpcDetailRelPoints;
        [SerializeField] private TextMeshProUGUI uiNpcDetailDescription;
        [SerializeField] private Image uiNpcDetailFavFood;
        [SerializeField] private Image uiNpcDetailPicture;
        #endregion
        
        #region Inventory
        [Header("======== SLOT MASKS")]
        [Tooltip("Slots to show in UI (does not contain data)")]
        [SerializeField] private UiItemSlotMask[] uiInventorySlotMasks;
        [SerializeField] private UiItemSlotMask[] uiStorageInvSlotMasks;
        [SerializeField] private UiItemSlotMask[] uiStorageChestSlotMasks;
        [SerializeField] private UiItemSlotMask[] uiTradeInvSlotMasks;
        [SerializeField] private UiItemSlotMask[] uiShopInvSlotMasks;
        [SerializeField] private UiItemSlotMask[] uiShopChestSlotMasks;
        
        // Note: Use Resize Free on editor to allow reduction and avoid null objects during scene (reducing loading time!).
        private const int uiItemSlotsToCreate = 80;
        #endregion

        #region Stats UI
        [Header("======== STATS UI")]
        [SerializeField] private UiPlayerStats uiPlayerStats; // to keep only here (to make easier to hook up)
        [SerializeField] private TextMeshProUGUI _uiStatsAtkPower;
        [SerializeField] private TextMeshProUGUI _uiStatsDefense;
        #endregion
        
        #region Items Equip UI
        [Header("======== INVENTORY")]
        [SerializeField] private GameObject uiItemDetailsWindow;
        [Tooltip("Prefab to be created to create the list")]
        [SerializeField] private GameObject uiInventoryItemPrefab; // Prefab to create buttons
        [Tooltip("Where should the item list be created?")]
        [SerializeField] private Transform uiItemCreateParent;
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED. Items from the item list.")]
        [SerializeField, ReadOnly] private Button[] uiInventoryItems;
        [SerializeField] private UiItemDetails uiItemDetailsData; // to keep only here (to make easier to hook up)
        
        [SerializeField] private Image[] uiInventoryEquippedImg;
        [Tooltip("The order of the array SHOULD BE the order of the number. Ex: 0 should be in array 0.")]
        [SerializeField] private Button[] uiQuickSlotButtons;

        [SerializeField] private TextMeshProUGUI uiInventoryBagLevelCurrent;
        [SerializeField] private TextMeshProUGUI uiInventoryBagLevelMax;
        [SerializeField] private TextMeshProUGUI uiInventoryCoins;
        [SerializeField] private GameObject uiPromptToDeleteItem;
        [SerializeField] private PlayerInventoryManagement uiPopupManagementItem;
        [SerializeField] private Button[] uiInventorySubMenuBtns; // Each one need it's own func.
        [SerializeField] private Image[] uiInventorySubMenuImgs;
        [SerializeField] private TextMeshProUGUI uiInventorySubMenuTitle;
        [SerializeField] private GameObject _uiInventoryRepairBtn;
        // Drop Stuff
        [SerializeField] private Button _uiInventoryDropBtn;
        [SerializeField] private Button _uiInventoryDeleteItemBtn;
        [SerializeField] private Button _uiInventoryDropCoinBtn;
        [SerializeField] private TextMeshProUGUI _uiInventoryQtyDropSel;   // have a setproperty method
        [SerializeField] private Slider _uiInventoryDropSlider;   // Minim = 1, Max = StackMax
        [SerializeField] private Toggle _uiInventoryShowDetails;
        
        private UiItemHandler[] uiItemHandlers; // handlers references
        private CharacterData temporaryPlayerData;
        private int temporaryMinInvSlots;
        private Navigation _uiInventoryDropSliderNavigation;   // To disable and enable the slider navigation
        #endregion
        
        #region Storage
        [Header("======== STORAGE")]
        [SerializeField] private GameObject uiStorageWindow;
        [SerializeField] private GameObject uiStorageDetailsWindow;
        [Tooltip("Prefab to be created to create the list")]
        [SerializeField] private GameObject uiStorageItemPrefab; // Prefab to create buttons
        [Tooltip("Where should the inventory list be created?")]
        [SerializeField] private Transform uiStorageInventoryParent; // Parent to organize it on Hierarchy UI
        [Tooltip("Where should the chest/refrigerator list be created?")]
        [SerializeField] private Transform uiStorageChestParent; // Parent to organize it on Hierarchy UI
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED. Items from the inventory list.")]
        [SerializeField, ReadOnly] private Button[] uiStorageInventoryItems;
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED. Items from the chest/refrigerator list.")]
        [SerializeField, ReadOnly] private Button[] uiStorageChestItems;
        [Tooltip("Handle all details data for an item from storage selected. Note that drop, use, etc, buttons are there just to make the existing functions to work, because they have no use here.")]
        [SerializeField] private UiItemDetails uiStorageDetailsData; // To keep only here (to make easier to hook up)
        
        [SerializeField] private TextMeshProUGUI uiStorageInvBagLevelCurrent;
        [SerializeField] private TextMeshProUGUI uiStorageInvBagLevelMax;
        [SerializeField] private TextMeshProUGUI uiStorageChestBagLevelCurrent;
        [SerializeField] private TextMeshProUGUI uiStorageChestBagLevelMax;
        
        [SerializeField] private GameObject uiStorageAddToInventoryButton;
        [SerializeField] private GameObject uiStorageAddToChestButton;
        [SerializeField] private GameObject uiStorageAddToInventoryButtonAll;
        [SerializeField] private GameObject uiStorageAddToChestButtonAll;
        // Note: The rest is all same as it's easier

        // new ext
        [SerializeField] private GameObject _uiStorageEditWindow;
        [SerializeField] private TextMeshProUGUI _uiStorageTitleText;
        [SerializeField] private TMP_InputField _uiStorageEditChestInput;
        [SerializeField] private GameObject _uiStorageEditNameBtn;
        
        [SerializeField] private TextMeshProUGUI _uiStorageItemSelQty;   // have a setproperty method
        [SerializeField] private Slider _uiStorageSlider;   // Minim = 1, Max = StackMax
        [SerializeField] private GameObject _uiStorageActions;
        [SerializeField] private GameObject _uiPopupManagementStorageItem;
        
        private UiItemHandler[] uiStorageInventoryHandlers; // handlers references
        private UiItemHandler[] uiStorageChestHandlers; // handlers references
        private int lastStorageInvItemIdSelected;
        private int lastStorageChestItemIdSelected;
        #endregion
        
        #region TRADING VEHICLES
        [Header("======== TRADE VEHICLES")]
        [SerializeField] private GameObject uiTradeVehicleWindow;
        [SerializeField] private GameObject uiTradeVehicleBtnPrefab; // Prefab to create buttons
        [SerializeField] private Transform uiTradeVehicleListParent; // Where children should be created
        
        [SerializeField] private GameObject uiTradeVehicleDetailsWindow;
        [SerializeField] private GameObject uiTradeVehicleConfirmBoat;
        [SerializeField] private GameObject uiTradeVehicleConfirmBuy;
        [SerializeField] private GameObject uiTradeVehicleBoatBought;
        [SerializeField] private GameObject uiTradeVehicleBoughtWindow;
        [SerializeField] private Button uiTradeVehicleBuyBtn;
        [SerializeField] private TextMeshProUGUI uiTradeVehiclePlayerCoins;
        [SerializeField] private TextMeshProUGUI uiTradeVehicleName;
        [SerializeField] private TextMeshProUGUI uiTradeVehicleType;
        [SerializeField] private TextMeshProUGUI uiTradeVehicleFuel;
        [SerializeField] private TextMeshProUGUI uiTradeVehicleResistance;
        [SerializeField] private TextMeshProUGUI uiTradeVehicleCosts;
        [SerializeField] private TextMeshProUGUI uiTradeVehicleDescr;
        [SerializeField] private Image uiTradeVehiclePicture;

        private UiVehicleTradeHandler[] uiTradeVehicleHandlers; // handlers references
        private VehicleData tempVehicleToTrade;
        #endregion
        
        #region TRADING ITEMS
        [Header("======== TRADE ITEMS")]
        [SerializeField] private GameObject uiTradeWindow;
        [SerializeField] private GameObject uiTradeDetailsWindow;
        [SerializeField] private GameObject uiTradeItemPrefab;     // to create
        [SerializeField] private Transform uiTradeInventoryParent;   // Parent to organize it on Hierarchy UI
        [SerializeField] private Transform uiTradeChestParent;   // Parent to organize it on Hierarchy UI
        
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED. Items from the inventory list.")]
        [SerializeField, ReadOnly] private Button[] uiTradeInventoryItems;
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED. Items from the chest/refrigerator list.")]
        [SerializeField, ReadOnly] private Button[] uiTradeChestItems;
        [Tooltip("Handle all details data for an item from storage selected. Note that drop, use, etc, buttons are there just to make the existing functions to work, because they have no use here.")]
        [SerializeField] private UiItemDetails uiTradeDetailsData;  // To keep only here (to make easier to hook up)
        
        [SerializeField] private TextMeshProUGUI uiTradeInvBagLevelCurrent;
        [SerializeField] private TextMeshProUGUI uiTradeInvBagLevelMax;
        [SerializeField] private TextMeshProUGUI uiTradeInvCoins; // player coins
        
        [SerializeField] private GameObject uiTradeBuyButton;
        [SerializeField] private GameObject uiTradeSellButton;
        
        // new 
        [SerializeField] private Slider _uiTradeQtySlider;   // Minim = 1, Max = StackMax
        [SerializeField] private GameObject _uiTradeQtyBg;
        [SerializeField] private TextMeshProUGUI _uiTradeQtyText;   // have a setproperty method
        [SerializeField] private TextMeshProUGUI _uiTradeItemsValue; // "Coins: "
        [SerializeField] private TextMeshProUGUI uiTradeRealValueTxt;  // The value in coins
        [SerializeField] private TextMeshProUGUI uiTradeWorthValueLabel; // Worth/Sell value   
        [SerializeField] private UiTradeItemManagement _uiPopupManagementTradeItem;
        private UiItemHandler[] uiTradeInventoryHandlers; // handlers references
        private UiItemHandler[] uiTradeChestHandlers; // handlers references
        private float _uiTradeBaseItemValueSel; // base value
        private bool _uiTradeTempIsBuying; // that player is buying
        #endregion
        
        #region AUDIOS
        [Header("======== AUDIO STUFF")]
        [SerializeField] private AudioSource audioItemSelect;
        [SerializeField] private AudioSource audioItemCantUse;
        [SerializeField] private AudioSource audioNewQuest;
        [SerializeField] private AudioSource audioNewLevelUp;
        [SerializeField] private AudioSource audioQuestComplete;
        [SerializeField] private AudioSource audioQuestFailed;
        [SerializeField] private AudioSource audioPoiTrigger;
        [SerializeField] private AudioSource audioDialogueType;
        [SerializeField] private AudioSource audioInventoryOpen;
        [SerializeField] private AudioSource audioInventoryClose;
        [SerializeField] private AudioSource audioHighlight;
        [SerializeField] private AudioSource audioProPlaced;
        [SerializeField] private AudioSource audioCreationMode;
        [SerializeField] private AudioSource audioCustomPlay;  // for undo, etc
        [SerializeField] private AudioSource audioTrade;  // for undo, etc
        [SerializeField] private AudioSource audioConfirm;  // for confirm buy
        [SerializeField] private AudioSource audioSailingRefuel;  // for refuel
        [SerializeField] private AudioSource audioSailingRepair;  // for repair
        [SerializeField] private AudioSource _audioHammerRepair; // pro creation
        [SerializeField] private AudioSource _audioPhoto;
        #endregion

        #region QUESTS UI
        [Header("======== QUEST HUD")]
        [SerializeField] private GameObject uiQuestDetailsWindow;
        [Tooltip("Prefab to be created to create the quest list.")]
        [SerializeField] private GameObject uiQuestItemPrefab; // Prefab to create buttons
        [Tooltip("Prefab to be created to create pined quests.")]
        [SerializeField] private GameObject uiQuestPinedPrefab; // Prefab to create buttons
        [Tooltip("Where all the quest pined UI should go.")]
        [SerializeField] private Transform uiQuestPinedParent; // Where children should be created
        [Tooltip("Button for Pined quests should be disabled if viewing completed quests.")]
        [SerializeField] private GameObject uiQuestPinedBtnActive;
        [Tooltip("Button for Pined quests should be disabled if viewing completed quests.")]
        [SerializeField] private GameObject uiQuestPinedBtnNotActive;
        [Tooltip("The text to change when the player toggle between show or hide completed quests.")]
        [SerializeField] private TextMeshProUGUI uiQuestToggleCompleteText;
        [Tooltip("The text to display if it shows completed or active quests.")]
        [SerializeField] private TextMeshProUGUI uiQuestTitleQuestsText;
        [Tooltip("Image to change color when the player toggle between show or hide completed quests.")]
        [SerializeField] private Image uiQuestTitleQuestsImg;
        [SerializeField, ReadOnly] private bool uiQuestShowCompletedToggle; // False = show active quests, True = show complete.
        [Tooltip("Where should the item list be created?")]
        [SerializeField] private Transform uiQuestCreateParent;
        [SerializeField] private UiQuestDetails uiQuestDetailsData; // to keep only here (to make easier to hook up)
        [SerializeField] private GameObject _uiOpenQuestWindowAcceptance;
        [Tooltip("DO NOT EDIT - It will be AUTO POPULATED. Quests from the quest list.")]
        [SerializeField, ReadOnly] private Button[] uiQuestItems;
        
        // Private
        private UiButtonAnimator lastButtonSelected; // to load quests from player
        private TextMeshProUGUI[] uiQuestButtonsTexts;
        private UiQuestHandler[] uiQuestHandlers;   // Show all quests when open window
        private UiQuestPined[] uiQuestPinedList;   // Show all quests when open window
        [SerializeField, ReadOnly] private QuestData lastSelectedQuest;
        [SerializeField] private Button _uiQuestShowCompleteBtn;
        #endregion
        
        #region CHAT
        [Header("======== CHAT HUD")]
        [SerializeField] private GameObject uiChatNpcWindow;
        
        [SerializeField] private GameObject uiChatAnswerWindow;
        [SerializeField] private GameObject[] uiChatAnswersOptionsBtn;    // "Button1Appear1"
        [SerializeField] private TextMeshProUGUI[] uiChatAnswersOptions;
        
        [SerializeField] private TextMeshProUGUI uiChatCharacterName;
        [SerializeField] private TextMeshProUGUI uiChatText;
        [SerializeField] private GameObject uiChatContinueButton;
        
        // new children
        [SerializeField] private GameObject uiChatRelationshipWindow;
        [SerializeField] private TextMeshProUGUI uiChatRelationshipTxt;
        [SerializeField] private GameObject uiChatOptionsWindow;
        [SerializeField] private GameObject uiChatNpcAvatar;
        private Image uiChatNpcAvatarImg;
        #endregion
        
        #region HUD INTERACTION ICONS
        [Header("======== INTERACTION ICONS")]
        [SerializeField] private GameObject uiInteractWindow;   // Used to manage multiple ui
        [SerializeField] private RectTransform uiIconPosition;   // Used to manage multiple ui
        [SerializeField] private GameObject _uiRebaseIcon; // handle rebase icon
        #endregion
        
        #region HUD PLAYER I
        // ===== PLAYER HUD
        [Header("======== PLAYER HUD")]
        [SerializeField] private TextMeshProUGUI uiDateTxt;
        [SerializeField] private TextMeshProUGUI uiHourTxt;
        [SerializeField] private TextMeshProUGUI _uiYearTxt;
        [SerializeField] private TextMeshProUGUI _uiSeasonTxt;
        [SerializeField] private GameObject[] uiSeasonImgs; // 0 = spring, 1 = summer, 2 = autumn, 3 = winter
        [SerializeField] private RectTransform uiHealthBar;
        [SerializeField] private RectTransform uiHealthBarFx;
        [SerializeField] private RectTransform uiStaminaBar;
        [SerializeField] private TextMeshProUGUI uiHealthTxt;
        [SerializeField] private TextMeshProUGUI uiStaminaTxt;
        [Tooltip("Quick slots used in-game, should be the same order of array.")]
        [SerializeField] private Image[] uiItemQuickSlots; // Displaying the item sprite
        [SerializeField] private Image[] uiQuickSlotsBorder;
        [SerializeField] private GameObject[] uiQuickSlotsBg;
        [SerializeField] private TextMeshProUGUI[] uiQuickSlotsTxt;
        [SerializeField] private GameObject[] uiQuickSlotsResBar;
        [SerializeField] private Image[] uiQuickSlotsResistance;   // to fill amount by items hp
        [SerializeField] private GameObject[] uiBuffersList;     // For UI display to show - heal, speed, power, defense
        [SerializeField] private Image[] uiBuffersImgToFillList;     // To show buff CD fill amount

        [SerializeField] private GameObject uiQuestMsgShow;
        [SerializeField] private TextMeshProUGUI uiQuestMsgTitle;
        [SerializeField] private TextMeshProUGUI uiQuestMsgName;
        
        [SerializeField] private GameObject uiMessagesShowUi;
        [SerializeField] private TextMeshProUGUI uiMessagesName;
        
        [SerializeField] private GameObject uiPropLifePointsParent;
        [SerializeField] private RectTransform uiPropLifePointsBg;
        [SerializeField] private RectTransform uiPropLifePointsBar;
        
        [SerializeField] private GameObject uiNewLevelUpWindow;
        [SerializeField] private GameObject uiNewSkillLvUpWindow;
        [SerializeField] private TextMeshProUGUI uiSkillLvUpName;
        
        [SerializeField] private GameObject uiPoiTrigger;
        [SerializeField] private TextMeshProUGUI uiPoiTriggerMsg;
        [SerializeField] private GameObject uiPoiNewPlace;
        
        [SerializeField] private TextMeshProUGUI uiCoinsTxt;
        
        [SerializeField] private Color uiQuickBarSelectedColor;  // Should be 0 0 128 128
        [SerializeField] private Color uiQuickBarWithItemColor;  // Should be 255 255 255 255
        [SerializeField] private Color uiQuickBarNoItemColor;    // Should be 255 255 255 128
        
        [SerializeField] private GameObject uiMiniMapBg;
        [SerializeField] private GameObject uiSeasonBg;
        
        [SerializeField] private GameObject _uiRotateInstruction; // vehicle rotate instruction
        
        // Private
        private Animator[] uiBuffersAnimatorList;
        private float _healthFxTimer;
        private float _lastHealthDif;
        #endregion
        
        [Tooltip("Check enum CharacterIds to see the order.")]
        [SerializeField] private string[] charactersNames;   // only to show quickly on inspector
        
        public Button lastFocus;
        private GameCore.GamepadWindow.GamepadWindowActions gamepadActions;
    }
}
