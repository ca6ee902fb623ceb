/*
 * Brings a game session from menu to play and routes the game manager's state changes. Start
 * resets the multiplayer UI, builds the chat color strings, applies demo toggles and checks the
 * spawn tables, then waits on Game_Prepare. Game_Prepare loads the sub-map, saved props, the local
 * or networked player, weather, NPCs, quests and HUD, waits for the quest manager's first check,
 * then starts the intro or moves to Playing or online sync. Every state change goes through
 * SetGameState, and cursor visibility follows the state unless a gamepad is active. New-story chat
 * and quest-mode transitions, the wardrobe and the end-game prompt use that same path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using MyScripts.Achievements;
using MyScripts.Combat.Wielding;
using MyScripts.Environment.Lamp;
using MyScripts.Environment.Misc;
using MyScripts.GameCore;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.GameDesign.AudioBase;
using MyScripts.GameDesign.Buildings;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Crafting;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.Creatures.Aquarium;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.ItemSystem.Accessories;
using MyScripts.GameDesign.ItemSystem.Items;
using MyScripts.GameDesign.ItemSystem.Items.Consumables;
using MyScripts.GameDesign.Npcs;
using MyScripts.GameDesign.NpcSchedules;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.PlayerParenting;
using MyScripts.GameDesign.PropLifeSpan;
using MyScripts.GameDesign.Props;
using MyScripts.GameDesign.Props.FarmCrops;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.StartingMaps;
using MyScripts.GameDesign.StaticNpcSystem;
using MyScripts.GameDesign.Ui;
using MyScripts.GameDesign.Ui.Diary;
using MyScripts.GameDesign.Ui.HudPromptsFolder;
using MyScripts.GameDesign.Ui.Tutorial;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesign.WorldFlora;
using MyScripts.NewStorySystem;
using MyScripts.Ui.NewUiFolder;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using MyScripts.GameDesign.WorldFlora.Plants;
using MyScripts.GameDesign.Quests.Requirement;

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        #region NewStory

        /// <summary>
        /// Stores the NPC id and controller in temp fields that NS_EndQuestMode reads later, for
        /// example to detect the Elder during an event. Started with StartCoroutine, everything
        /// before the final yield runs at once, so the state is already RunningNpcChat when the
        /// caller continues. The relationship point is added under the controller's own id type,
        /// not the npcId argument.
        /// </summary>
        public IEnumerator NS_ChatStartWithNpc(CharacterIds npcId, NpcController npcController)
        {
            Debug.Log("<color=green>NS starting chat with NPC " + npcId + "</color>");
            tempNpcId = npcId;
            tempNpcController = npcController;

            SetGameState(GameState.RunningNpcChat);

            // Hides the relationship bonus indicator, passing 0 as its amount, at the start of
            // every chat.
            playerHud.ChatRelationshipBonusToggle(false, 0);

            NpcAddRelationshipPoints(npcController.GetNpcIdType, 1);

            CursorToggle(true);

            yield return new WaitForFixedUpdate();
        }

        /// <summary>
        /// Only logs and hands off to ChatFinish.
        /// </summary>
        public void NS_ChatFinish()
        {
            Debug.Log("<color=green>NS Chat Finished</color>");

            ChatFinish();
        }
        
        /// <summary>
        /// Everything here waits one fixed update first, so the caller's own frame finishes before
        /// the quest state is set. _nsWaitingQuestMode stays true until NS_EndQuestMode clears it.
        /// </summary>
        public IEnumerator NS_SetPlayerInQuestMode(bool castOnline = true)
        {
            yield return new WaitForFixedUpdate();

            Debug.Log("<color=green>NS: in Quest mode!</color>");

            ChatIconSet(0, null);

            _nsWaitingQuestMode = true;
            SetGameState(GameState.RunningQuest);
            CursorToggle(true);
            playerHud.QuestAcceptanceWindowToggle(false);

            // In multiplayer with castOnline true the coroutine stops here, so
            // UpdatePlayerHudFrequently below runs only in single player or when castOnline is
            // false.
            if (IsMultiplayer && castOnline)
            {
                Debug.Log("<color=green>TO DO in NS_SetPlayerInQuestMode</color>");
                yield break;
            }

            UpdatePlayerHudFrequently();
        }
        
        /// <summary>
        /// Closes the chat window and clears the quest-mode flag, then ends in one of three ways.
        /// An event running after an Elder chat shows the event prompt. A pending wedding chat
        /// opens the calendar. Both leave the game state as it was. Otherwise the state returns to
        /// Playing and the NPC achievements are checked.
        /// </summary>
        public void NS_EndQuestMode()
        {
            Debug.Log("<color=green>NS: END Quest mode!</color>");

            // _storyCompletedInGame is set the first time the end is reached, so EndGamePrepare
            // and the Full_story achievement happen at most once per session.
            if (!_storyCompletedInGame)
            {
                if (NS_CheckIfHasFinishedTheGame())
                {
                    _storyCompletedInGame = true;
                    EndGamePrepare();
                    
                    AchievementsManager.Instance.SetAchievement(AchievementId.Full_story);
                }
            }

            playerHud.ChatNpcWindowToggle(false);
            _nsWaitingQuestMode = false;

            // tempNpcId still holds the NPC from the last NS_ChatStartWithNpc call.
            if (_gameEventsManager.IsEventRunning && tempNpcId == CharacterIds.Elder)
            {
                playerHud.GameEventShowPrompt();
                return;
            }

            if (_weddingChatCheck)
            {
                Wedding_PrepareCalendar();
                return;
            }

            SetGameState(GameState.Playing);

            // The cursor is hidden unless the story is completed and the player is on IslandOfSix.
            // In that case the visible cursor set on entering quest mode is left as it is.
            if (!_storyCompletedInGame)
                CursorToggle(false);
            else
            {
                if (lastWorldScenePoint != WorldScenesAndPoints.IslandOfSix)
                    CursorToggle(false);
            }

            // These checks run only on the path that reaches Playing, not after the event or
            // wedding early returns.
            if (PlayerMetAllNpcs())
            {
                AchievementsManager.Instance.SetAchievement(AchievementId.All_NPC);
            }

            if (PlayerMaxedOutRelationshipsWithNpcs())
            {
                AchievementsManager.Instance.SetAchievement(AchievementId.Smooth_talker);
            }
        }

        /// <summary>
        /// Counts one finished quest in the player stats and asks the achievements manager to check
        /// the abandoned-house quest.
        /// </summary>
        private void NS_OnQuestCompleted()
        {
            PlayerAddNewStats(PlayerStat.QuestsFinished, 1);
            
            AchievementsManager.Instance.CheckQuest_AbandonedHouse();

            Debug.Log("TO DO in NS_OnQuestCompleted");
        }

        private bool NS_CheckIfHasFinishedTheGame()
        {
            Debug.Log("TO DO in NS_CheckIfHasFinishedTheGame");
            return false;
        }

        #endregion

        #region GetSet

        /// <summary>
        /// Both debug flags read the UI Toggle's isOn on every access, so they follow the toggle
        /// live.
        /// </summary>
        public bool DebugFreeBuild => debugFreeBuild.isOn;

        private bool DebugSuperDamage => debugSuperDamage.isOn;

        public bool GetDebugToggle => debugToggle.isOn;

        public float GetBankingDayRates => _bankingDayRates;

        public float GetGlobalRunTimer => _globalRunTimer;

        public PlayerSpawnPointData[] GetPlayerSpawnList => playerSpawnList;

        public WorldScenesAndPoints GetLastWorldScenePoint => lastWorldScenePoint;

        public SceneAmbientType GetLastSceneAmbientType => lastSceneAmbientType;

        public int GetLastQuickSlotUsed => lastQuickSlotUsed;

        public int GetPlaceDiscoveredXp => placeDiscoveredXp;

        public List<VehicleLandController> GetVehiclesSpawned => vehiclesSpawned;

        public CreationRegion GetCreationRegion => creationRegion;

        public CreationData[] GetCreationDataObjsList => creationDataObjsList;

        public InteractionHandler InteractingStorage => tempStorageInteracted;

        public ItemData GetShovelGroundItem => _shovelGroundItem;

        public ItemData GetShovelWormGroundItem => _shovelWormGroundItem;

        public string GetChatDefaultColor => chatDefaultColor;

        public string GetChatAnswerColor => chatAnswerColor;

        /// <summary>
        /// The featured and confirm colors come back as opening rich-text tags, such as
        /// "&lt;color=#FFCC00&gt;". The default, answer and disabled colors are bare "#RRGGBB"
        /// strings, so callers must wrap those themselves. All five are empty until Start fills
        /// them.
        /// </summary>
        public string GetChatFeaturedColor => "<color=" + chatFeaturedColor + ">";

        public string GetChatConfirmColor => "<color=" + chatConfirmColor + ">";

        public string GetChatDisabledColor => chatDisabledColor;

        public CreationData GetPlayerHouseCreationData => _playerHouseCreationData;

        public GameState GetGameState => gameState;

        public PlayerHud GetPlayerHud => playerHud;

        public CharacterData GetPlayerCharacterData => playerCharacterData;

        public PlayerController GetLocalPlayerController => localPlayerController;

        public PlayerController GetRemotePlayerController => remotePlayerController;

        public float[] GetPlayerBuffLimits => playerBuffLimits;

        /// <summary>
        /// Forwards to the PlayerManager singleton on each access, so it always reflects that
        /// manager's current save data.
        /// </summary>
        public SaveDataPlayer GetSavedDataPlayer => PlayerManager.Instance.GetSavedDataPlayer;

        public SaveDataWorld GetSavedDataWorld => PlayerManager.Instance.GetSavedDataWorld;

        public float PlayerHoursToSleep
        {
            get => playerHoursToSleep;
            set => playerHoursToSleep = value;
        }

        public bool GetPlayerIsSleeping => playerIsSleeping;
        
        /// <summary>
        /// Shared WaitForSeconds instances that coroutines can yield repeatedly without allocating
        /// a new wait object each time. Game_Prepare polls with the long one.
        /// </summary>
        public WaitForSeconds CoroutineShortWait => _coroutineShortWait;

        public WaitForSeconds CoroutineLongWait => _coroutineLongWait;
        
        public WaitForSeconds CoroutineVeryLongWait => _coroutineVeryLongWait;

        /// <summary>
        /// Static events, so handlers stay attached regardless of which GameManager instance
        /// exists. Subscribers must remove their own handlers.
        /// </summary>
        public static event OnQuestPhaseFinished OnQuestPhaseFinish;

        public static event _OnShopSoldItem OnShopSoldItem;

        public static event _OnWorldMapActive OnWorldMapActive;

        #endregion


        #region NetBroadcast

        /// <summary>
        /// Declared static, so props, animals, NPCs, vehicles, staff and pets can subscribe without
        /// holding a reference to the manager instance.
        /// </summary>
        public static event _OnCropWatered OnCropWatered;

        public static event _OnPropHealthChange OnPropHealthChange;

        public static event _OnPropSetInteracted OnPropSetInteracted;

        public static event _OnPropDoorToggle OnPropDoorToggle;

        public static event _OnPropPlantSeeds OnPropPlantSeeds;

        public static event _OnPropFertilized OnPropFertilized;

        public static event _OnPropCropHarvest OnPropCropHarvest;

        public static event _OnPropIsBusy OnPropIsBusy;

        public static event _OnPropWillRebase OnPropWillRebase;

        public static event _OnPropSetNewPosition OnPropSetNewPosition;

        public static event _OnPropStorageChestAddItem OnPropStorageChestAddItem;

        public static event _OnPropStorageChestRemoveItem OnPropStorageChestRemoveItem;

        public static event _OnPropStorageChestChangeName OnPropStorageChestChangeName;

        public static event _OnPropStorageChestUnlock OnPropStorageChestUnlock;

        public static event _OnPropStorageDeleteAllItems OnPropStorageDeleteAllItems;

        public static event _OnPropShopAddItem OnPropShopAddItem;

        public static event _OnPropShopRemoveItem OnPropShopRemoveItem;

        public static event _OnPropShopOpen OnPropShopOpen;

        public static event _OnPropShopUpdateDetails OnPropShopUpdateDetails;

        public static event _OnPropShopItemSold OnPropShopItemSold;

        public static event _OnPropShopChangeCoins OnPropShopChangeCoins;

        public static event _OnPropShopBuilt OnPropShopBuilt;

        public static event _OnPropCraftingStartItem OnPropCraftingStartItem;

        public static event _OnPropCraftingReset OnPropCraftingReset;

        public static event _OnPropAnimalItemReset OnPropAnimalItemReset;

        public static event _OnPropAnimalAddWater OnPropAnimalAddWater;

        public static event _OnPropAnimalAddFood OnPropAnimalAddFood;

        public static event _OnPropAnimalSyncFoodAndWater OnPropAnimalSyncFoodAndWater;

        public static event _OnPropGoToMilkStanchion OnPropGoToMilkStanchion;

        public static event _OnPropAnimalInMilkStanchion OnPropAnimalInMilkStanchion;

        public static event _OnPropGetMilk OnPropGetMilk;

        public static event _OnPropAddFuelToPowerGenerator OnPropAddFuelToPowerGenerator;

        public static event _OnPropWaterPump OnPropWaterPump;

        public static event _OnPropItemCraftReset OnPropItemCraftReset;

        public static event _OnAnimalSetPosition OnAnimalSetPosition;

        public static event _OnAnimalSetSleep OnAnimalSetSleep;

        public static event _OnAnimalGoToMilkStanchion OnAnimalGoToMilkStanchion;

        public static event _OnAnimalRemoveFromMilkStanchion OnAnimalRemoveFromMilkStanchion;

        public static event _OnAnimalIsBusy OnAnimalIsBusy;

        public static event _OnAnimalChangeName OnAnimalChangeName;

        public static event _OnTouristNpcBehaviour OnTouristNpcBehaviour;

        public static event _OnTouristNpcGoToBeach OnTouristNpcGoToBeach;

        public static event _OnTouristNpcGoToShop OnTouristNpcGoToShop;

        public static event _OnTouristNpcCancelShop OnTouristNpcCancelShop;

        public static event _OnTouristNpcInspectItem OnTouristNpcInspectItem;

        public static event _OnTouristNpcSetRndVisual OnTouristNpcSetRndVisual;

        public static event _OnVehicleHealthChanged OnVehicleHealthChanged;

        public static event _OnVehicleRespawn OnVehicleRespawn;

        public static event _OnPedestalReceiveBusy OnPedestalReceiveBusy;

        public static event _OnPedestalSetItem OnPedestalSetItem;

        public static event _OnTreasureTrySpawnItem OnTreasureTrySpawnItem;

        public static event _OnStaffFire OnStaffFire;

        public static event _OnStaffFireAll OnStaffFireAll;

        public static event _OnStaffSetBehaviour OnStaffSetBehaviour;

        public static event _OnPetSetPosition OnPetSetPosition;

        public static event _OnPetSetSleep OnPetSetSleep;

        public static event _OnPetIsBusy OnPetIsBusy;

        public static event _OnPetChangeName OnPetChangeName;

        public static event _OnPetAddHappiness OnPetAddHappiness;

        public static event _OnPropPetAddWater OnPropPetAddWater;

        public static event _OnPropPetAddFood OnPropPetAddFood;

        public static event _OnPropPetSyncFoodAndWater OnPropPetSyncFoodAndWater;

        #endregion


        #region Wardrobe

        /// <summary>
        /// Switches between InWardrobeMode and InMainMenu. The main-menu animator is turned off in
        /// both directions. The listed menu buttons are shown exactly when the wardrobe is hidden,
        /// and the top wardrobe button gets UI selection so gamepad navigation starts there.
        /// </summary>
        public void WardRobe_WindowToggle(bool toggle)
        {
            _mainMenuNewGameAnimator.enabled = false;

            SetGameState(toggle ? GameState.InWardrobeMode : GameState.InMainMenu);

            _wardrobeTopButtonToSelect.UiSelect();
            _wardrobeMenuWindowFromMenu.SetActive(toggle);
            _wardrobeMenuBtnApply.SetActive(toggle);

            for (var i = 0; i < _wardrobeMenuBtnToDisable.Length; i++)
            {
                _wardrobeMenuBtnToDisable[i].SetActive(!toggle);
            }

            _wardrobeTitle.SetActive(toggle);

            CursorToggle(toggle);

            // Wardrobe preparation in the main menu runs only on opening; closing is handled by
            // WardRobe_ApplyChanges.
            if (toggle)
            {
                _mainMenu.Special_WardrobePrepare();
            }
        }

        /// <summary>
        /// The menu closes its wardrobe first, the character graphics are rebuilt, and only then
        /// does the window toggle back to InMainMenu.
        /// </summary>
        public void WardRobe_ApplyChanges()
        {
            _mainMenu.Special_WardrobeClose();

            UpdateCharacterGraphics();

            WardRobe_WindowToggle(false);
        }

        #endregion

        #region EndGame

        #region EndGamePrepare

        /// <summary>
        /// Shows the end-game window with a visible cursor. The player then picks
        /// EndGameConfirmFinish or EndGameKeepPlaying.
        /// </summary>
        private void EndGamePrepare()
        {
            playerHud.EndGameWindowToggle(true);
            SetGameState(GameState.EndGame);

            CursorToggle(true);
        }

        #endregion

        #region EndGameGameOptions

        public void EndGameConfirmFinish()
        {
            Debug.Log("Finishing game...");

            // Time.timeScale is global and outlives scene loads, and Game_ChangeTimeScale may have
            // left it at 0 (pause) or 4 (sleep), so it is set back to normal before the end scene.
            Time.timeScale = 1f;

            // The loading screen prefab is instantiated before LoadingSceneHandler.Instance is
            // told which scene to load.
            Instantiate(_loadingScreenPrefab);
            LoadingSceneHandler.Instance.SetSceneName(_endGameScene);

            CursorToggle(false);
        }

        public void EndGameKeepPlaying()
        {
            Debug.Log("Kept playing...");

            SetGameState(GameState.Playing);

            CursorToggle(false);
        }

        #endregion

        #endregion

        #region GameDefaults

        #region BuiltinSystem

        /// <summary>
        /// Static handlers are added on enable and removed on disable, so a disabled or destroyed
        /// manager is not called by quest camera or weather changes.
        /// </summary>
        private void OnEnable()
        {
            QuestCustomMoveCamera.OnQuestCustomMoveFinished += Quest_OnQuestCustomMoveFinished;
            TimeWeatherManager.OnWeatherChanged += WeatherChanged;
        }

        private void OnDisable()
        {
            QuestCustomMoveCamera.OnQuestCustomMoveFinished -= Quest_OnQuestCustomMoveFinished;
            TimeWeatherManager.OnWeatherChanged -= WeatherChanged;
        }

        /// <summary>
        /// Keeps a single instance. A later copy destroys its whole GameObject; Destroy is
        /// deferred, so that copy's OnEnable and OnDisable still pair up.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }

            Instance = this;
        }

        /// <summary>
        /// Unity runs this Start as a coroutine, so setup can span several frames.
        /// </summary>
        private IEnumerator Start()
        {
            debugUiWindow.SetActive(false);

            debugCoreMessages = CoreManager.Instance.GetUiDebugCoreMsgs;


            //Multiplayer setup
            Online_DisableSleepWarnings();
            _multiplayerUiSleepWaitingOthers.SetActive(false);
            _multiplayerUiSleepGoSleep.SetActive(false);
            _multiplayerUiSyncData.SetActive(false);
            // -1 marks that no prop or vehicle request is pending.
            _multiplayerPropRequestId = -1;
            _multiplayerVehicleRequestId = -1;


            #region Set default colors

            // ToHtmlStringRGB drops alpha and gives six hex digits, so pure red becomes "#FF0000".
            chatDefaultColor = "#" + ColorUtility.ToHtmlStringRGB(_chatDefaultColor);
            chatAnswerColor = "#" + ColorUtility.ToHtmlStringRGB(_chatAnswerColor);
            chatFeaturedColor = "#" + ColorUtility.ToHtmlStringRGB(_chatFeaturedColor);
            chatConfirmColor = "#" + ColorUtility.ToHtmlStringRGB(_chatConfirmColor);
            chatDisabledColor = "#" + ColorUtility.ToHtmlStringRGB(_chatDisabledColor);

            #endregion

            #region If game is demo, prepare

            // Deactivation runs before activation, so an object in both demo lists ends up active.
            // Cheats are turned off for the demo.
            if (IsGameDemo)
            {
                for (var i = 0; i < gameDemoObjsDeactivate.Length; i++)
                {
                    gameDemoObjsDeactivate[i].SetActive(false);
                }

                for (var i = 0; i < gameDemoObjsActivate.Length; i++)
                {
                    gameDemoObjsActivate[i].SetActive(true);
                }

                CoreManager.Instance.SetCheatToggle(false);
            }

            #endregion

            #region Checks for some variables with number sizes

            // Game_Prepare reads SpawnPointsTransform and SpawnSceneAmbientType with the same
            // lastSpawnId, so each entry needs equal counts. For example, 3 transforms and 2
            // ambient types stop Start here, and Game_Prepare never runs.
            if (playerSpawnList.Any(t => (t.SpawnPointsTransform.Length != t.SpawnSceneAmbientType.Length)))
            {
                Debug.LogError("GameManager: ERROR CRITICAL: spawn points transform are different from scene ambient type");
                yield break;
            }

            #endregion

            // Profiles are reloaded and the selected save slot is reapplied only when a saved game
            // is started from the global map. One fixed update follows before preparation.
            if (PlayerManager.Instance.IsStartingGameFromMapGlobal && PlayerManager.Instance.IsLoadingSavedGame)
            {
                PlayerManager.Instance.LoadProfiles();
                PlayerManager.Instance.SetSaveSlot(PlayerManager.Instance.GetSaveSlotSelected);

                yield return new WaitForFixedUpdate();
            }

            // Yielding the started coroutine holds Start until Game_Prepare has fully finished, so
            // the debug item list below is built after the world is ready.
            yield return StartCoroutine(Game_Prepare());


            #region Checks for debug

            // Lists every item id from 0 to GetQtyOfItems - 1, one per line, with the id in yellow
            // followed by its localization name. Super seeds get a SUPER prefix. Each id in that
            // range is expected to return item data.
            debugItemIds.text = "Item Ids \n";
            for (var i = 0; i < ItemManager.Instance.GetQtyOfItems; i++)
            {
                var itemData = ItemManager.Instance.GetItemDataById(i);

                if (itemData.IsSuperSeed)
                {
                    debugItemIds.text += "<color=yellow>SUPER " + itemData.GetItemDataId + "</color>-" +
                                         itemData.GetLocalizationNameId + ", ";
                }
                else
                {
                    debugItemIds.text += "<color=yellow>" + itemData.GetItemDataId + "</color>-" +
                                         itemData.GetLocalizationNameId + ", ";
                }

                debugItemIds.text += "\n";
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Runs every frame in a fixed order: debug keys and game inputs first, then prop life
        /// points, sleep hours, building and build area, then the recurring checks.
        /// </summary>
        private void Update()
        {
            HandleDebugs();

            HandleGameInputs();

            HandlePropLifePoints();

            HandleSleepingHours();

            HandleCreationBuild();

            HandleCreationBuildArea();

            Handle_EveryTimeCheckers();
        }

        #region Cursor

        //Callbacks
        public void GamePadActiveToggle(bool toggle)
        {
            // Stored for both CursorToggle overloads, which stop showing the mouse cursor while
            // this is true.
            _gamePadActive = toggle;
        }

        /// <summary>
        /// While a gamepad is active the cursor is forced hidden and locked whatever isVisible
        /// says, unless forceToggle is set. Otherwise the lock follows visibility: visible gives
        /// None, hidden gives Locked.
        /// </summary>
        public void CursorToggle(bool isVisible, bool forceToggle = false)
        {
            if (_gamePadActive && !forceToggle)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;

                return;
            }

            Cursor.visible = isVisible;
            Cursor.lockState = Cursor.visible ? CursorLockMode.None : CursorLockMode.Locked;
        }

        /// <summary>
        /// Derives visibility from the state: the cursor shows in every state except Playing.
        /// Unlike the public overload, an active gamepad leaves the cursor untouched here.
        /// </summary>
        private void CursorToggle()
        {
            if (_gamePadActive)
            {
                return;
            }

            Cursor.visible = gameState != GameState.Playing;
            Cursor.lockState = Cursor.visible ? CursorLockMode.None : CursorLockMode.Locked;
        }

        #endregion

        #region GameStates

        /// <summary>
        /// InNewTutorial is never recorded as the previous state. For example, Playing →
        /// InNewTutorial → InventoryMode leaves _previousGameState at Playing. The event fires
        /// after the assignment, even when the state did not change, so handlers see the new value.
        /// </summary>
        private void SetGameState(GameState newState)
        {
            if (gameState != GameState.InNewTutorial)
            {
                _previousGameState = gameState;
            }

            gameState = newState;

            //On Game state change, check if anything is running...
            OnGameStateChange?.Invoke();
        }

        /// <summary>
        /// True for the twelve full-screen menu states listed, false for every other state,
        /// including Playing.
        /// </summary>
        private bool IsInMenuGameState(GameState gStateCheck)
        {
            return gStateCheck == GameState.QuestsMode ||
                   gStateCheck == GameState.StatsMode ||
                   gStateCheck == GameState.InventoryMode ||
                   gStateCheck == GameState.CalendarMode ||
                   gStateCheck == GameState.MapMode ||
                   gStateCheck == GameState.MessagesMode ||
                   gStateCheck == GameState.RelationshipMode ||
                   gStateCheck == GameState.SkillsMode ||
                   gStateCheck == GameState.DiaryMode ||
                   gStateCheck == GameState.FinanceMode ||
                   gStateCheck == GameState.StaffWindowMode ||
                   gStateCheck == GameState.CatalogueWindow;
        }

        #endregion

        /// <summary>
        /// Pause or slight adjust game timeScale
        /// </summary>
        /// <param name="pause"></param>
        /// <param name="itWillSleep"></param>
        private void Game_ChangeTimeScale(bool pause = false, bool itWillSleep = false)
        {
            // Starts each call back at 1. A pause sets 0 only in single player; in multiplayer it
            // keeps 1. Sleep sets 4 and wins when both flags are true: pause=true,
            // itWillSleep=true in single player goes 1 → 0 → 4.
            Time.timeScale = 1f;

            if (pause)
            {
                if (!IsMultiplayer)
                {
                    Time.timeScale = 0;
                }
            }

            if (itWillSleep)
            {
                Time.timeScale = 4;
            }
        }

        #region Game Prepare

        /// <summary>
        /// Steps run in a strict order: map and props before the player, the player before weather
        /// and NPCs, and the quest check before gameplay starts. The loading overlay text is
        /// updated at each stage and closed at the end.
        /// </summary>
        private IEnumerator Game_Prepare()
        {
            playerHud.SceneLoadingToggle(true);
            SetGameState(GameState.NotPlaying);


            // Fresh spawn and prop lists for every preparation, so later spawning code starts from
            // empty collections.
            _petsSpawned = new List<PetController>();
            animalsSpawned = new List<AnimalController>();
            vehiclesSpawned = new List<VehicleLandController>();

            _listOfAllPropsCreated = new List<GameObject>();


            #region Debug Only

            if (IsMultiplayer)
            {
                Debug.Log("Preparing multiplayer game...");
            }
            else
            {
                Debug.Log("Preparing single player game...");
            }

            #endregion

            yield return CoroutineLongWait;

            #region Set the spawnPoints

            // A new game writes PlayerIsland and spawn 0 into the world save. A loaded game uses
            // the same point and spawn id after one fixed-update wait, without writing them.
            if (!PlayerManager.Instance.IsLoadingSavedGame)
            {
                //Set world scene point
                lastWorldScenePoint = WorldScenesAndPoints.PlayerIsland;
                lastSpawnId = 0;

                GetSavedDataWorld.SetWorldPointSaved = lastWorldScenePoint;
                GetSavedDataWorld.SetPlayerSpawnPointId = lastSpawnId;
            }
            else
            {
                yield return new WaitForFixedUpdate();

                lastWorldScenePoint = WorldScenesAndPoints.PlayerIsland;

                lastSpawnId = 0;
            }

            #endregion


            // ----------

            #region StartingMap related

            StartingMapsManager.Instance.PrepareGameObjectsForNewMap();

            #endregion

            #region TimeWeather

            // The date loads before the map and player; the full weather system starts later
            // through LoadSystem.
            timeWeatherManager.LoadDateFirst();

            #endregion

            #region KickStarter Pledges

            Debug.Log("Checking KickStarter pledges...");

            KickStarterPrepare();

            #endregion

            #region Load the World

            //Select the respective map
            playerHud.SceneLoadingToggle(true, Language_GetTextById("loading_terrain"));
            yield return new WaitForFixedUpdate();

            // The enum's integer value is the index into playerSpawnList, so that array must be
            // ordered to match WorldScenesAndPoints.
            var pointInWorld = (int)lastWorldScenePoint;
            yield return StartCoroutine(Game_LoadSubMap(lastWorldScenePoint));

            // Polls at the long wait interval. It ends only when islandInteriorsLoaded becomes
            // true or _doNotLoadSubmap is set.
            while (!islandInteriorsLoaded && !_doNotLoadSubmap)
            {
                yield return CoroutineLongWait;
            }

            #endregion

            if (!PlayerManager.Instance.IsLoadingSavedGame)
            {
                Debug.Log("GameManager: Starting a new game...");
            }
            else
            {
                Debug.Log("GameManager: Loading a saved game...");

                playerHud.SceneLoadingToggle(true, Language_GetTextById("loading_savedData"));
            }

            if (IsMultiplayer)
            {
                SetGameState(GameState.Online_PreparingGame);
            }

            //Include props for the scene location
            if (!_doNotLoadAnyProps || !Application.isEditor)
            {
                yield return StartCoroutine(Game_PrepareLoadSavedProps());
            }
            else
            {
                Debug.Log("Skipping props to load... (DEBUG ONLY)");
            }


            yield return new WaitForFixedUpdate();

            //Activate to sync boats/animals...
            parentForObjsByPlayer.gameObject.SetActive(true);
            parentForAnimalsByPlayer.gameObject.SetActive(true);

            #region Load the Players

            playerHud.SceneLoadingToggle(true, Language_GetTextById("loading_player"));

            GameObject playerInstantiated;
            Vector3 spawnPoint;

            if (IsMultiplayer)
            {
                Debug.Log("Creating an online player character...");

                // The master client takes place 0 and the other player place 1. The house spawn is
                // used when new-story quest 7 exists or, without the new story, when the saved
                // quest list is not empty.
                spawnPoint = _multiplayerSpawnPlaces[Online_IsMasterClient ? 0 : 1].position;

                #region Check if needs to spawn at his player house...

                if (CoreManager.Instance.IsNewStoryRunning)
                {
                    if (NewStorySystemManager.Instance.CheckIfQuestExists(7))
                    {
                        spawnPoint = _houseSpawnPlaces[Online_IsMasterClient ? 0 : 1].position;
                    }
                }
                else
                {
                    if (GetSavedDataWorld.GetQuestsList.Count > 0)
                    {
                        spawnPoint = _houseSpawnPlaces[Online_IsMasterClient ? 0 : 1].position;
                    }
                }

                #endregion

                playerInstantiated = Online_SpawnPlayer(spawnPoint);
            }
            else
            {
                Debug.Log("Creating a single player character...");

                if (PlayerManager.Instance.IsLoadingSavedGame)
                {
                    // A loaded single-player game starts from multiplayer spawn place 0, or house
                    // place 0 under the same quest rule.
                    spawnPoint = _multiplayerSpawnPlaces[0].position;

                    #region Check if needs to spawn at his player house...

                    if (CoreManager.Instance.IsNewStoryRunning)
                    {
                        if (NewStorySystemManager.Instance.CheckIfQuestExists(7))
                        {
                            spawnPoint = _houseSpawnPlaces[0].position;
                        }
                    }
                    else
                    {
                        if (GetSavedDataWorld.GetQuestsList.Count > 0)
                        {
                            spawnPoint = _houseSpawnPlaces[0].position;
                        }
                    }

                    #endregion
                }
                else
                {
                    // A new game uses the spawn table: PlayerIsland's integer picks the entry and
                    // lastSpawnId 0 picks its first transform.
                    spawnPoint = playerSpawnList[pointInWorld].SpawnPointsTransform[lastSpawnId].position;
                }

                playerInstantiated =
                    CreateLocalPlayer(playerPrefab, spawnPoint, Quaternion.identity); //player is disabled inside
            }

            // The spawned object must carry both CharacterHandler and PlayerController, since
            // their fields are read right away.
            playerCharacterHandler = playerInstantiated.GetComponent<CharacterHandler>();
            localPlayerController = playerInstantiated.GetComponent<PlayerController>();
            _localPlayerTransform = localPlayerController.transform;

            // The character data comes from the player save and is used for inventory sorting,
            // quick slots and the main menu later in this method.
            playerCharacterData =
                GetSavedDataPlayer
                    .GetCharacterData;

            PlayerSetControlled();

            yield return new WaitForFixedUpdate();

            PlayerUpdateIfUsingAccessoryForHealth();


            timeWeatherManager.WeatherMoveAssetsToPlayer(localPlayerController
                .GetWeatherAssetsParent()); //if it is indoor, will come back

            UpdateCharacterGraphics();

            #endregion


            #region Weather Check

            playerHud.SceneLoadingToggle(true, Language_GetTextById("loading_weather"));

            timeWeatherManager.LoadSystem();

            // Multiplayer forces the outdoor ambient; single player uses the ambient type paired
            // with the spawn point.
            if (IsMultiplayer)
                timeWeatherManager.IndoorSceneToggle(SceneAmbientType.Outdoor);
            else
                timeWeatherManager.IndoorSceneToggle(playerSpawnList[pointInWorld]
                    .SpawnSceneAmbientType[lastSpawnId]);

            #endregion

            #region Npcs

            yield return new WaitForFixedUpdate();
            npcManager.NpcPrepare();

            timeWeatherManager.UpdateDateAndHourUi();

            // lastSceneAmbientType always comes from the spawn table, even in multiplayer.
            // Outdoors gets day/night music, any other type gets its own scene audio.
            lastSceneAmbientType = playerSpawnList[pointInWorld].SpawnSceneAmbientType[lastSpawnId];

            if (lastSceneAmbientType == SceneAmbientType.Outdoor)
            {
                Game_AudioMusicDayNightSet();
            }
            else
            {
                Game_AudioAdjustBySceneType(lastSceneAmbientType);
            }

            #endregion

            #region Quests

            // Quests are checked against the world save before the HUD is refreshed, so the quest
            // panel shows their result.
            QuestManager.Instance.CheckAllQuests(GetSavedDataWorld);

            #endregion

            #region Update HUD stuff

            UpdateQuestHud();

            UpdateInventoryHud(); //trigger the inventory menu to sort itens and check for UI positions

            UpdateMessagesHud();

            UpdatePlayerHudFrequently();

            UpdateSkillsHud();

            #endregion

            #region Wait for QuestManager "start" check...

            // questManagerInitialCheck is set outside this method; gameplay does not start until
            // it turns true.
            while (!questManagerInitialCheck)
            {
                yield return CoroutineLongWait;
            }

            #endregion

            #region Starting Game

            //GAMEPLAY related

            localPlayerController.ItemRemoveEquippedOnHands();

            //Intro
            if (!PlayerManager.Instance.IsLoadingSavedGame && !IsMultiplayer)
            {
                StartCoroutine(PlayerExecutingAction(7f)); //Intro time
                playerCharacterHandler.SetCharacterInteraction(CharacterInteraction.IntroAnimation, 0f);
                playerCharacterHandler.RotateCustomGraphics(new Vector3(0f, 90f, 0f));

                Invoke(nameof(Game_PrepareFinishIntro), 7f);

                PreparePlayerStatsForStartGame(); //set 0 to starts values for stats
                playerHud.MiniMapToggle(false);
            }
            else
            {
                //To resync/force everything properly
                if (IsMultiplayer)
                {
                    // Online sync starts without being awaited, while single player goes straight
                    // to Playing.
                    StartCoroutine(Online_SyncInitialWorld());
                }
                else
                {
                    SetGameState(GameState.Playing);
                }

                //MiniMap setup
                miniMapCam.SetTarget(localPlayerController.transform);
                // The minimap follows the player and is shown only when the spawn ambient is
                // Outdoor.
                playerHud.MiniMapToggle(lastSceneAmbientType == SceneAmbientType.Outdoor);
            }

            #endregion

            #region Organize inventory

            playerCharacterData.SortInventoryItems();

            #endregion

            #region Update lights, terrain textures, etc...

            // Terrain textures load in the background, and are skipped only in the editor when
            // _doNotLoadSubmap is set.
            if (!_doNotLoadSubmap || !Application.isEditor)
            {
                StartCoroutine(Game_LoadPropsTerrainTexture());
            }

            #endregion

            #region Misc

            yield return new WaitForFixedUpdate();

            // A completed quest 0 marks the story as finished, which stops NS_EndQuestMode from
            // preparing the end game again and affects cursor handling there.
            if (Quest_CheckIfHasQuestCompleted(0))
            {
                _storyCompletedInGame = true;
            }

            #endregion

            playerHud.SceneLoadingToggle(true, Language_GetTextById("loading_finishing"));
            yield return new WaitForFixedUpdate();


            #region Initialize some stuffs...

            // The boat is loaded before it is repositioned at the island.
            VehicleLoadPlayerBoat();
            VehicleBoatIslandReposition();

            _gameEventsManager.CheckGameLetters();
            _gameEventsManager.CheckGameEvents();

            _autoCheckPastBugs.SolvePastBugs();
            StaffUpdateAllJobActions();

            Online_UpdateDebugUi();

            //Check ifWinFlowerMaster achievement will need to happen
            Pedestal_CheckIfCollectedAll();

            _mainMenu.SetTemporaryCharacter(GetSavedDataPlayer.GetCharacterData);

            // OnGameReadyToPlay fires after all initialization but before the loading overlay
            // closes.
            OnGameReadyToPlay?.Invoke();

            #endregion

            //Close the initial loading scene (only in editor)
            if (!_doNotLoadSubmap && !_doNotLoadAnyProps || !Application.isEditor)
            {
                Invoke(nameof(Game_CloseLoadingScene), 4f);
            }
            else
            {
                Game_CloseLoadingScene();
            }

            #region Check if player has any item on quick select and equip it...

            // If any quick slot is filled, the first quick-slot item is equipped through
            // QuickSlotToggle.
            if (playerCharacterData.GetIfThereIsAnyQuickSlots())
            {
                var itemSelectToEquip = playerCharacterData.GetFirstQuickSlotItem();
                QuickSlotToggle(itemSelectToEquip.GetQuickSlot);
            }

            #endregion
        }

        /// <summary>
        /// Called by name through Invoke, so renaming it also needs the nameof reference updated;
        /// it hides the loading overlay.
        /// </summary>
        private void Game_CloseLoadingScene()
        {
            playerHud.SceneLoadingToggle(false);
        }

        #endregion

        #endregion
    }
}
