/*
 * Drives the menu UI for both the main menu scene and the in-game pause menu. It opens numbered
 * windows from uiMenuWindows and their sub windows, lists single- and multiplayer save slots,
 * builds a new character and world setup, and edits, shows and applies graphics, audio, language
 * and gameplay options. Start caches screen resolutions and loads options, then either shows the
 * main window and save slots (main menu scene) or hides everything (any other scene), and finally
 * seeds the temporary character and the preview materials. Option edits only change values held on
 * the options window until ApplyOptionsChanges pushes them to CoreManager and the audio and
 * language handlers. Starting or continuing a game goes through PlayerManager, then either the
 * multiplayer lobby or a loading-screen prefab that loads the target scene.
 */
using System;
using System.Collections;
using Zalbeto.GraphFlow.Runtime;
using MyScripts.GameDesign.Ui;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.KickStarter;
using MyScripts.Multiplayer;
using MyScripts.Platforms;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// One component serves both contexts. Methods that depend on the scene compare sceneMainMenu
    /// with the active scene's name instead of keeping a flag, so sceneMainMenu must match the main
    /// menu scene's name exactly.
    /// </summary>
    public class MainMenu : JokerBehaviour
    {
        #region NEW STORY
        [Header("======== NEW STORY")]
        [SerializeField] private GraphFlowManager _graphFlowManager;
        [SerializeField] private GameObject _newStoryWindowSelect;
        [SerializeField] private GameObject _profileNormalWindow;
        [SerializeField] private GameObject _uiOptionDlc;
        [SerializeField, ReadOnly] private bool _checkNewStorySaves;
        #endregion
        
        #region DLC
        [Header("======== DLC SAVE FILE")]
        [SerializeField] private Toggle _uiDlcSaveFileToggle;
        /// <summary>
        /// False until LoadToUseDlcSaveFile has put the stored preference on the toggle.
        /// CheckUseDlcSaveFile ignores calls until then, so setting isOn during start-up neither
        /// writes the preference back nor reloads profiles.
        /// </summary>
        [SerializeField, ReadOnly] private bool _checkedSavedDlc;
        #endregion
        
        #region DEMO GAME
        [Header("======== GAME DEMO")]
        [Tooltip("Turn on or off based on the game demo bool.")]
        [SerializeField] private GameObject demoText;
        #endregion

        #region REVIEW
        [Header("======== REVIEW")]
        [SerializeField] private string _reviewSupportEmail = "mailto: support@studio.example";
        [SerializeField] private GameObject _reviewPromptWindow;
        #endregion

        #region IN GAME
        [Header("======== IN-GAME RUN ONLY")]
        [SerializeField] private Button _saveGameButton;
        [SerializeField] private GameObject _savedGameMsg;
        [SerializeField] private GameObject _saveGameInstruction;
        /// <summary>
        /// Fetched from the save button in Start. Every close path calls ButtonEnable on it, so
        /// Start must run before any close method.
        /// </summary>
        private UiButtonAnimator _saveGameAnimator;
        #endregion

        #region BASE DATA
        [Header("======== BASE DATA")]
        [Tooltip("Main UI windows for the main menu")]
        [SerializeField] private MainMenuData[] uiMenuWindows;
        [SerializeField] private GameObject uiCanvas;
        [Tooltip("All backgrounds that should appear only in main menu")]
        [SerializeField] private GameObject uiBackgrounds;
        [Tooltip("Audio to be played when user clicks a button")]
        [SerializeField] private AudioSource audioPauseToggle;
        [SerializeField] private AudioSource audioError;
        [SerializeField] private AudioSource audioConfirm;
        [Tooltip("Set the scene name for starting campaign.")]
        [SerializeField] private string sceneCampaign = "Map-Global";
        [Tooltip("Set the scene name for starting campaign.")]
        [SerializeField] private string sceneIntroStory = "Map-IntroStory";
        [Tooltip("Set the scene name for main menu, to enable or disable core main menu UI.")]
        [SerializeField] private string sceneMainMenu = "MainMenu";
        [Tooltip("Prefab to load a new scene and create the fade in/out effect.")]
        [SerializeField] private GameObject loadingScreenPrefab;
        [Tooltip("AudioMixer goes up to -80 for off, so we will fix that with a minimum value.")]
        [SerializeField] private float audioMinVolumeFix = -29f;
        [Tooltip("Works with the above, this is the minimum real value of AudioMixer.")]
        [SerializeField] private float audioMixerMinValue = -80f;
        [Tooltip("We will use this to turn on and off the SSAO.")]
        [SerializeField] private ScriptableRendererData graphicsRenderer;
        /// <summary>
        /// Id of the window opened last. OpenSubMenuWindow and SubMenu_Change find sub windows
        /// through it. OpenMenuWindow reads its previous value to keep the fade background when
        /// returning to window 0 from 3 or 4.
        /// </summary>
        [SerializeField, ReadOnly] private int lastSelectedMenu = 0;
        /// <summary>
        /// Index of the sub window shown inside the window lastSelectedMenu points at.
        /// </summary>
        [SerializeField, ReadOnly] private int lastSelectedSubMenu = 0;
        /// <summary>
        /// Screen.resolutions, captured once in Start. The resolution option is an index into this
        /// array, so it must be filled before LoadOptions or any graphics method runs.
        /// </summary>
        private Resolution[] allResolutions;
        /// <summary>
        /// Language at the time LoadOptions last ran. ApplyOptionsChanges compares it with
        /// LanguageCurrent to decide whether to reload the main menu scene.
        /// </summary>
        private int lastSelectedLanguage;
        /// <summary>
        /// Bounds given to the FOV slider in LoadOptions. The stored FOV is written to the slider
        /// afterwards, so the slider shows it clamped to these bounds.
        /// </summary>
        [SerializeField] private float _fovMin = 40f;
        [SerializeField] private float _fovMax = 60f;
        #endregion

        #region MULTIPLAYER    
        [Header("======== MULTIPLAYER")]
        [Tooltip("The CORE for multiplayer.")]
        [SerializeField] private MultiplayerCore _multiplayerCore;
        [Tooltip("The lobby for multiplayer for connection.")]
        [SerializeField] private MultiplayerLobby _multiplayerLobby;
        #endregion

        #region NEW GAME
        [Header("======== NEW GAME")]
        [Tooltip("The button that player can press to start campaign.")]
        [SerializeField]
        private GameObject campaignStartBtn;
        [SerializeField] private TMP_InputField newGamePlayerName;
        [SerializeField] private TMP_InputField newGamePropertyName;
        [SerializeField] private TMP_InputField newGameTownName;
        [SerializeField] private TMP_InputField newGameRegionName;
        [SerializeField] private TextMeshProUGUI infancyNameTxt;
        [SerializeField] private TextMeshProUGUI infancyDescrTxt;
        [SerializeField] private TextMeshProUGUI gameModeTxt;
        [SerializeField] private GameObject[] gameModeWindows;
        [SerializeField] private Toggle newGameTutorialToggle;
        [SerializeField] private Toggle newGamePlusToggle;
        [SerializeField] private TextMeshProUGUI _startingIslandTxt;
        [SerializeField] private GameObject[] _startingIslandsBg;
        /// <summary>
        /// Character under construction for a new game. The NewGame_ setters and the
        /// Character_Change helpers write into it, and CampaignStart hands it to PlayerManager. It
        /// is created in Start and can be replaced through SetTemporaryCharacter.
        /// </summary>
        private CharacterData temporaryCharacter;
        private GameMode temporaryGameMode;
        /// <summary>
        /// Property id of _BaseColor, looked up once. It is used for both body and hair material
        /// colours.
        /// </summary>
        private readonly int bodyShader = Shader.PropertyToID("_BaseColor");
        /// <summary>
        /// Starting island index (0 or 1) passed to SetupNewGamePlayer. NewGame_SetStartingIsland
        /// keeps it in step with the selection.
        /// </summary>
        private int _temporaryStartingIsland;
        #endregion

        #region SAVED GAME
        [Header("======== SAVED GAME")]
        [SerializeField] private TextMeshProUGUI[] uiSpProfileNames;
        [SerializeField] private TextMeshProUGUI[] uiMpProfileNames;
        [SerializeField] private TextMeshProUGUI[] uiSpPlayerLevel;
        [SerializeField] private TextMeshProUGUI[] uiSpPlayerDays;
        [SerializeField] private TextMeshProUGUI[] uiMpPlayerLevel;
        [SerializeField] private TextMeshProUGUI[] uiMpPlayerDays;
        [SerializeField] private TextMeshProUGUI uiSavedPlayerName;
        [SerializeField] private TextMeshProUGUI uiSavedNamesData;
        [SerializeField] private TextMeshProUGUI uiSavedGameModeTxt;
        [SerializeField] private TextMeshProUGUI uiSavedDate;
        [SerializeField] private GameObject[] _savedGameMaps;
        /// <summary>
        /// Reset to an empty CharacterData on each LoadProfiles and filled from the chosen slot by
        /// LoadDataInUi. Window 4 and the multiplayer continue path read it.
        /// </summary>
        private CharacterData savedCharacter;
        #endregion

        #region MAIN MENU GAME
        [Header("======== MAIN MENU SCENE ONLY")]
        [SerializeField] private MainMenuSupport mainMenuSupport;
        [SerializeField] private GameObject uiExitToMainMenuCheck;
        [SerializeField] private GameObject uiExitGameCheck;
        [SerializeField] private GameObject _fadeBackgroundAnim;
        [SerializeField] private GameObject _languageChangeBlocker;

        public GameObject GetContentWindowRemap => _contentWindowRemap;
        #endregion
      
        #region DELETE PROFILE
        [Header("======== DELETE PROFILE")] 
        [SerializeField] private GameObject uiDeleteCheckWindow;
        #endregion
        
        #region FIXING REMAP
        [Header("======== FIXING REMAP BUG")]
        [Tooltip("The remap window inside 'ReassignKeyToActionModal' gameObject in Main Menu prefab - called 'content'.")]
        [SerializeField] private GameObject _contentWindowRemap;
        #endregion
        
        /// <summary>
        /// Optional sibling component, so GetComponent may leave it null. When present, it receives
        /// the gamepad platform key whenever a sub window of window 3 opens.
        /// </summary>
        private MainMenuNewGameHelper _mainMenuNewGameHelper;

        /// <summary>
        /// Index of the options window in uiMenuWindows. Every option method reads and writes the
        /// pending values held on that entry.
        /// </summary>
        private const int MenuOptionsId = 5;

        /// <summary>
        /// Window reopened after a profile is deleted. Like the options window, opening it reloads
        /// the stored options.
        /// </summary>
        private const int SpMpWindowId = 2;

        public string GetSceneMainMenu => sceneMainMenu;
        
        /// <summary>
        /// Raised at the end of ApplyOptionsChanges, after settings were pushed to CoreManager and
        /// before any language scene reload. Nothing is raised when there are no subscribers.
        /// </summary>
        public static Action OnMainMenuOptionsChanged;
        
        public void Start()
        {
            // Returns null when the helper is not on this object; OpenSubMenuWindow checks for
            // that.
            _mainMenuNewGameHelper = GetComponent<MainMenuNewGameHelper>();

            // Cached before the close calls below, which use it.
            _saveGameAnimator = _saveGameButton.GetComponent<UiButtonAnimator>();
            CoreManager.Instance.GetUiDebugCoreMsgs.SetActive(false);
            CoreManager.Instance.SetParkDlcWorkingToggle(false);
            campaignStartBtn.SetActive(false);
           
            // Starting state: the confirmation dialogs and the fade background are hidden,
            // whatever the prefab had active.
            DeleteProfileCancel();
            ExitChecksClose();
            FadeBgDisable();

            // Slider minimums sit one below the threshold, so the lowest slider position counts as
            // silent in ApplyOptionsChanges. With -29 the range starts at -30.
            uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeOverall.minValue = audioMinVolumeFix - 1f;
            uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeMusic.minValue = audioMinVolumeFix - 1f;
            uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeSfx.minValue = audioMinVolumeFix - 1f;

            // Must be filled before LoadOptions, which indexes it for the resolution label and for
            // Screen.SetResolution.
            allResolutions = Screen.resolutions;
            LoadOptions();

            // The scene name decides the context. The main menu shows its backgrounds, first
            // window and save slots. Any other scene hides the canvas and windows until the game
            // is paused.
            if (sceneMainMenu == SceneManager.GetActiveScene().name)
            {
                uiBackgrounds.SetActive(true);
                uiMenuWindows[0].mainWindow.SetActive(true);
                demoText.SetActive(IsGameDemo);
                LoadProfiles();
            }
            else
            {
                CloseAllMenusAndCanvas();
                uiBackgrounds.SetActive(false);
            }

            // Created before the NewGame_ calls below, which all write into it.
            temporaryCharacter = new CharacterData(PlayerManager.Instance.GetNumberOfSkills,
                PlayerManager.Instance.GetNumberOfBuffers,
                PlayerManager.Instance.GetXpCharacterPerLevel,
                PlayerManager.Instance.GetXpSkillPerLevel);
            // Infancy and game mode take a step, so passing 0 re-applies the current choice and
            // fills their labels. The other calls select entry 0.
            NewGame_SetGender(0);
            NewGame_SetHairType(0);
            NewGame_SetHairColor(0);
            NewGame_SetSkinColor(0);
            NewGame_SetFaceType(0);
            NewGame_SetInfancy(0);
            NewGame_SetGameMode(0);
            
            // Both read or create their PlayerPrefs entries, and the DLC one also unlocks
            // CheckUseDlcSaveFile.
            LoadToUseDlcSaveFile();
            LoadToUseNewStoryFiles();
            
            // Returns early when there is no preview character. In that case the material setup
            // and NewGame_SetStartingIsland below are skipped.
            if (mainMenuSupport == null)
            {
                return;
            }

            if (mainMenuSupport.characterBody.Length > 0 && mainMenuSupport.characterBody[0] == null)
            {
                return;
            }

            // Each material is read through Renderer.material, which gives that renderer its own
            // instance, so later colour changes affect only these preview models.
            if (mainMenuSupport.characterBody.Length != 0 &&
                mainMenuSupport.characterHairMale.Length != 0 &&
                mainMenuSupport.characterHairFemale.Length != 0)
            {
                mainMenuSupport.bodyMaterials = new Material[mainMenuSupport.characterBody.Length];
                for (int i = 0; i < mainMenuSupport.characterBody.Length; i++)
                {
                    SkinnedMeshRenderer rendObj = mainMenuSupport.characterBody[i].GetComponent<SkinnedMeshRenderer>();
                    mainMenuSupport.bodyMaterials[i] = rendObj.material;
                }

                // Female hair is indexed with the male hair count, so characterHairFemale needs at
                // least as many entries as characterHairMale.
                mainMenuSupport.hairMaterialsMale = new Material[mainMenuSupport.characterHairMale.Length];
                mainMenuSupport.hairMaterialsFemale = new Material[mainMenuSupport.characterHairFemale.Length];
                for (int i = 0; i < mainMenuSupport.characterHairMale.Length; i++)
                {
                    SkinnedMeshRenderer rendObj = mainMenuSupport.characterHairMale[i].GetComponent<SkinnedMeshRenderer>();
                    mainMenuSupport.hairMaterialsMale[i] = rendObj.material;

                    rendObj = mainMenuSupport.characterHairFemale[i].GetComponent<SkinnedMeshRenderer>();
                    mainMenuSupport.hairMaterialsFemale[i] = rendObj.material;
                }
            }
            
            // Reached only when the preview checks above passed.
            NewGame_SetStartingIsland(0);
        }
        
        #region GAME STATES
        /// <summary>
        /// Subscribed while enabled and removed in OnDisable, so a disabled or destroyed menu gets
        /// no more state events.
        /// </summary>
        private void OnEnable()
        {
            GameManager.OnGameStateChange += OnGameStateChanged;
        }
       
        private void OnDisable()
        {
            GameManager.OnGameStateChange -= OnGameStateChanged;
        }
       
        /// <summary>
        /// Only Playing and InGamePaused are handled; other states leave the menus as they are.
        /// Playing closes menus and canvas, while pausing opens window 1 and plays the pause sound.
        /// </summary>
        private void OnGameStateChanged()
        {
            switch (GameManager.Instance.GetGameState)
            {
                case GameState.Playing:
                    PauseGameToggle(false);
                    break;
                case GameState.InGamePaused:
                    Debug.Log("Paused!");
                    PauseGameToggle(true);
                    audioPauseToggle.Play();
                    break;
            }
        }
        #endregion
        
        #region SAVE GAME
        /// <summary>
        /// Single-player slot pick: the multiplayer flag is cleared before the slot is set. A slot
        /// whose saved player name is empty opens the new game window (3). Otherwise window 4 shows
        /// the slot's data and the quest graph loads it.
        /// </summary>
        public void SelectProfileSp(int slotNr)
        {
            FadeBgEnable();
            Online_SetMultiplayer(false);
            PlayerManager.Instance.SetSaveSlot(slotNr);
            if (string.IsNullOrEmpty(PlayerManager.Instance.GetSavedDataPlayer.GetPlayerDataName))
            {
                OpenMenuWindow(3);
                _graphFlowManager.ResetQuestTempData();
                return;
            }
            
            OpenMenuWindow(4);
            LoadDataInUi();
            _graphFlowManager.ResetQuestTempData();
            _graphFlowManager.OnLoadEvent();
        }

        /// <summary>
        /// Same flow as SelectProfileSp, with the multiplayer flag set.
        /// </summary>
        public void SelectProfileMp(int slotNr)
        {
            FadeBgEnable();
            Online_SetMultiplayer(true);
            PlayerManager.Instance.SetSaveSlot(slotNr);
            if (string.IsNullOrEmpty(PlayerManager.Instance.GetSavedDataPlayer.GetPlayerDataName))
            {
                OpenMenuWindow(3);
                _graphFlowManager.ResetQuestTempData();
                return;
            }

            OpenMenuWindow(4);
            LoadDataInUi();
            _graphFlowManager.ResetQuestTempData();
            _graphFlowManager.OnLoadEvent();
        }

        /// <summary>
        /// Fills window 4 from PlayerManager's current saved player and world, shows only the saved
        /// island's map, and poses the preview character. Character_ChangeHairType and
        /// Character_ChangeFaceType also copy hair and face into temporaryCharacter.
        /// </summary>
        private void LoadDataInUi()
        {
            savedCharacter = PlayerManager.Instance.GetSavedDataPlayer.GetCharacterData;
            uiSavedPlayerName.text = savedCharacter.GetCharacterName;
            uiSavedNamesData.text = PlayerManager.Instance.GetSavedDataWorld.GetPropertyName + ", " +
                                    PlayerManager.Instance.GetSavedDataWorld.GetTownName + ", " +
                                    PlayerManager.Instance.GetSavedDataWorld.GetRegionName;
            // Localisation key built from the enum's number, for example mode 1 gives gameMode_1.
            uiSavedGameModeTxt.text = Language_GetTextById($"gameMode_{(int)PlayerManager.Instance.GetSavedDataWorld.GetGameModeProfile}");
            // Each part is a localised word followed by its number, joined with commas in the
            // order year, month, day.
            uiSavedDate.text = Language_GetTextById("year") + " " +
                               PlayerManager.Instance.GetSavedDataWorld.GetCurrentDate.year.ToString() + ", " +
                               Language_GetTextById("month") + " " +
                               PlayerManager.Instance.GetSavedDataWorld.GetCurrentDate.month.ToString() + ", " +
                               Language_GetTextById("day") + " " +
                               PlayerManager.Instance.GetSavedDataWorld.GetCurrentDate.day.ToString();

            // All maps are hidden, then the saved island's map is shown, so the island id must be
            // a valid index into _savedGameMaps.
            for (int i = 0; i < _savedGameMaps.Length; i++)
            {
                _savedGameMaps[i].SetActive(false);
            }

            _savedGameMaps[PlayerManager.Instance.GetSavedDataWorld.GetStartingIslandId].SetActive(true);

            Character_ChangeHairType(savedCharacter.GetHairType);
            Character_ChangeHairColor((int)savedCharacter.GetHairColor);
            Character_ChangeSkinColor((int)savedCharacter.GetSkinColor);
            Character_ChangeFaceType(savedCharacter.GetFaceType);
            Character_ChangeGender(savedCharacter.GetGender);
        }
        #endregion

        #region DELETE PROFILE
        public void DeleteProfileCheck()
        {
            uiDeleteCheckWindow.SetActive(true);
        }

        /// <summary>
        /// Clears the quest database through the static DeleteDatabase delegate (skipped when it
        /// has no subscribers) and deletes the profile in PlayerManager. It then rebuilds the slot
        /// labels and reopens SpMpWindowId, so the emptied slot shows as a new game.
        /// </summary>
        public void DeleteProfileConfirm()
        {
            GraphFlowManager.DeleteDatabase?.Invoke();
            Debug.Log("Deleting profile...");
            PlayerManager.Instance.DeleteProfile();
            uiDeleteCheckWindow.SetActive(false);

            LoadProfiles();
            OpenMenuWindow(SpMpWindowId);
        }

        public void DeleteProfileCancel()
        {
            uiDeleteCheckWindow.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Starts the music fade coroutine on this component only when a menu music source is set.
        /// </summary>
        public void FadeMusic()
        {
            if (mainMenuSupport.menuMusic != null)
            {
                StartCoroutine(mainMenuSupport.MusicReduceVolume());
            }
        }

        private void FadeBgEnable()
        {
            _fadeBackgroundAnim.SetActive(true);
        }
        
        private void FadeBgDisable()
        {
            _fadeBackgroundAnim.SetActive(false);
        }

        /// <summary>
        /// When KSManager.Instance is null, the pledge is dropped.
        /// </summary>
        private void KickStarterSetPledge(KickStarterPledge pledge)
        {
            if (KSManager.Instance != null)
            {
                KSManager.Instance.SetPledge(pledge);
            }
        }

        private void Online_SetMultiplayer(bool toggle)
        {
            CoreManager.Instance.SetIsMultiplayer = toggle;
        }

        /// <summary>
        /// In multiplayer, the return to the main menu goes through this disconnect instead of a
        /// direct scene load.
        /// </summary>
        private void Online_Disconnect()
        {
            _multiplayerCore.InGameCall_Disconnect();
        }

        #region LOAD PROFILES
        /// <summary>
        /// Rebuilds the slot labels. PlayerManager.LoadProfiles fills its temporary per-slot
        /// arrays, then each single- and multiplayer row is set from its slot. The loops run over
        /// the label arrays' lengths, so the saved-data and level/day arrays need at least as many
        /// entries.
        /// </summary>
        private void LoadProfiles()
        {
            Debug.Log("Loading saved game data in main menu!");

            savedCharacter = new CharacterData(PlayerManager.Instance.GetNumberOfSkills,
                PlayerManager.Instance.GetNumberOfBuffers,
                PlayerManager.Instance.GetXpCharacterPerLevel,
                PlayerManager.Instance.GetXpSkillPerLevel);
            
            PlayerManager.Instance.LoadProfiles();

            for (int i = 0; i < uiSpProfileNames.Length; i++)
            {
                uiSpPlayerLevel[i].text = "";
                uiSpPlayerDays[i].text = "";

                SaveDataPlayer savedPlayerSp = PlayerManager.Instance.GetTempSpSavedPlayerData[i];
                SaveDataWorld savedWorldSp = PlayerManager.Instance.GetTempSpSavedWorldData[i];

                // An empty player name marks an unused slot, shown as level 0, 0 days and the
                // localised new game label.
                if (string.IsNullOrEmpty(savedPlayerSp.GetPlayerDataName))
                {
                    uiSpPlayerLevel[i].text = "0";
                    uiSpPlayerDays[i].text = "0 " + Language_GetTextById("days");
                    uiSpProfileNames[i].text = Language_GetTextById("newGame");
                }
                else
                {
                    uiSpPlayerLevel[i].text = savedPlayerSp.GetCharacterData.GetLevel.ToString();
                    uiSpPlayerDays[i].text = savedWorldSp.GetCurrentDate.GetTotalDays + " " + Language_GetTextById("days");
                    uiSpProfileNames[i].text = savedPlayerSp.GetPlayerDataName;
                }

                // Every slot that holds a pledge forwards it: single-player slots first, then
                // multiplayer, each in slot order.
                if (savedPlayerSp.GetKickStarterPledge != KickStarterPledge.None)
                {
                    KickStarterSetPledge(savedPlayerSp.GetKickStarterPledge);
                }
            }

            for (int i = 0; i < uiMpProfileNames.Length; i++)
            {
                uiMpPlayerLevel[i].text = "";
                uiMpPlayerDays[i].text = "";

                SaveDataPlayer savedPlayerMp = PlayerManager.Instance.GetTempMpSavedPlayerData[i];
                SaveDataWorld savedWorldMp = PlayerManager.Instance.GetTempMpSavedWorldData[i];
                if (string.IsNullOrEmpty(savedPlayerMp.GetPlayerDataName))
                {
                    uiMpPlayerLevel[i].text = "0";
                    uiMpPlayerDays[i].text = "0 " + Language_GetTextById("days");
                    uiMpProfileNames[i].text = Language_GetTextById("newGame");
                }
                else
                {
                    uiMpPlayerLevel[i].text = savedPlayerMp.GetCharacterData.GetLevel.ToString();
                    uiMpPlayerDays[i].text = savedWorldMp.GetCurrentDate.GetTotalDays + " " + Language_GetTextById("days");
                    uiMpProfileNames[i].text = savedPlayerMp.GetPlayerDataName;
                }

                if (savedPlayerMp.GetKickStarterPledge != KickStarterPledge.None)
                {
                    KickStarterSetPledge(savedPlayerMp.GetKickStarterPledge);
                }
            }
        }
        #endregion

        /// <summary>
        /// Hides every window and marks the run as a loaded save, then hands off. Multiplayer goes
        /// to the lobby coroutine with the saved character's name; single player goes to a loading
        /// screen for the campaign scene.
        /// </summary>
        public void ContinueSavedGame()
        {
            audioConfirm.Play();
            Debug.Log("Continuing a saved campaign... loading...");

            for (int i = 0; i < uiMenuWindows.Length; i++)
            {
                uiMenuWindows[i].mainWindow.SetActive(false);
            }

            PlayerManager.Instance.SetLoadingSavedGame = true;

            if (IsMultiplayer)
            {
                for (int i = 0; i < uiMenuWindows.Length; i++)
                {
                    uiMenuWindows[i].mainWindow.SetActive(false);
                }
                
                // The first argument is false here and true in CampaignFinishPreparation, the
                // new-campaign path.
                StartCoroutine(_multiplayerLobby.PrepareLobby(false, savedCharacter.GetCharacterName));
            }
            else
            {
                FadeMusic();
                // The loading screen is created before LoadingSceneHandler.Instance receives the
                // scene name, the same order used for every scene change in this class.
                Instantiate(loadingScreenPrefab);
                LoadingSceneHandler.Instance.SetSceneName(sceneCampaign);
            }
        }

        #region SAVED DLC FILE
        /// <summary>
        /// The stored value is 0 or 1, and any non-zero value reads as on. With no stored key, the
        /// toggle is set off and 0 is written, so the key exists from then on.
        /// </summary>
        private void LoadToUseDlcSaveFile()
        {
            if (PlayerPrefs.HasKey(PlayerManager.Instance.GetPlayerPrefDlcSaveFile))
            {
                _uiDlcSaveFileToggle.isOn = PlayerPrefs.GetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile) != 0;
            }
            else
            {
                _uiDlcSaveFileToggle.isOn = false;
                PlayerPrefs.SetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile, 0);
            }
            
            _checkedSavedDlc = true;
        }
        
        /// <summary>
        /// Stores the choice and rebuilds the slot list.
        /// </summary>
        private void SetToUseDlcSaveFile(int toggle)
        {
            PlayerPrefs.SetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile, toggle);
            LoadProfiles();
        }

        /// <summary>
        /// Reads the toggle's current state and stores it as 1 or 0, but only after
        /// LoadToUseDlcSaveFile has run.
        /// </summary>
        public void CheckUseDlcSaveFile()
        {
            if (!_checkedSavedDlc)
            {
                return;
            }
            
            SetToUseDlcSaveFile(_uiDlcSaveFileToggle.isOn ? 1 : 0);
        }
        #endregion

        #region NEW STORY SELECT
        /// <summary>
        /// Records the story choice in CoreManager and in PlayerPrefs (1 for new story, 0
        /// otherwise) and rebuilds the slot labels. It then switches from the story picker to the
        /// normal profile window.
        /// </summary>
        public void SelectStoryMode(bool isNewStory)
        {
            Debug.Log($"Player selected new story mode: {isNewStory}");

            CoreManager.Instance.SetNewStoryRunning(isNewStory);

            _profileNormalWindow.SetActive(true);
            SetToUseNewStoryFiles(isNewStory);
            _profileNormalWindow.SetActive(true);
            _newStoryWindowSelect.SetActive(false);
        }

        /// <summary>
        /// Reverses the window switch made in SelectStoryMode.
        /// </summary>
        public void StoryWindowShow()
        {
            _profileNormalWindow.SetActive(false);
            _newStoryWindowSelect.SetActive(true);
        }

        /// <summary>
        /// Goes to window 0, which OpenMenuWindow turns into window 1 while a GameManager exists.
        /// </summary>
        public void CancelStoryMode()
        {
            OpenMenuWindow(0);
        }

        /// <summary>
        /// Only makes sure the key exists, defaulting to 0. Unlike the DLC preference, it sets no
        /// UI.
        /// </summary>
        private void LoadToUseNewStoryFiles()
        {
            if (!PlayerPrefs.HasKey(PlayerManager.Instance.GetPlayerPrefNewStoryFiles))
            {
                PlayerPrefs.SetInt(PlayerManager.Instance.GetPlayerPrefNewStoryFiles, 0);
            }

            _checkNewStorySaves = true;
        }
        
        private void SetToUseNewStoryFiles(bool toggle)
        {
            PlayerPrefs.SetInt(PlayerManager.Instance.GetPlayerPrefNewStoryFiles, toggle ? 1 : 0);
            LoadProfiles();
        }
        #endregion
        
        #region NEW GAME
        /// <summary>
        /// All four name fields must be non-empty. The first empty one sends the player back to sub
        /// window 0 with the error sound, and nothing is set up. Whitespace-only text passes, since
        /// only null or empty is checked.
        /// </summary>
        public void CampaignStart()
        {
            if (string.IsNullOrEmpty(newGamePlayerName.text))
            {
                OpenSubMenuWindow(0);
                audioError.Play();
                return;
            }

            if (string.IsNullOrEmpty(newGamePropertyName.text))
            {
                OpenSubMenuWindow(0);
                audioError.Play();
                return;
            }

            if (string.IsNullOrEmpty(newGameTownName.text))
            {
                OpenSubMenuWindow(0);
                audioError.Play();
                return;
            }

            if (string.IsNullOrEmpty(newGameRegionName.text))
            {
                OpenSubMenuWindow(0);
                audioError.Play();
                return;
            }

            // Marks the run as new rather than loaded, the opposite of ContinueSavedGame.
            PlayerManager.Instance.SetLoadingSavedGame = false;

            temporaryCharacter.SetCharacterName(newGamePlayerName.text);
            PlayerManager.Instance.SetupNewGamePlayer(temporaryCharacter,
                temporaryGameMode,
                newGameTutorialToggle.isOn,
                newGamePlusToggle.isOn,
                newGamePropertyName.text,
                newGameTownName.text,
                newGameRegionName.text,
                _temporaryStartingIsland);
            audioConfirm.Play();
            // The tutorial choice is also stored as a setting, 1 for on and 0 for off.
            CoreManager.Instance.MiscSettings_SetTutorial(newGameTutorialToggle.isOn ? 1 : 0);

            Debug.Log("Starting campaign...");

            for (int i = 0; i < uiMenuWindows.Length; i++)
            {
                uiMenuWindows[i].mainWindow.SetActive(false);
            }

            // The rest runs in a coroutine that waits for PlayerManager's preparation.
            StartCoroutine(CampaignFinishPreparation());
        }

        /// <summary>
        /// Waits until PrepareNewGameProps finishes, so the lobby or scene load starts only
        /// afterwards. Single player loads the intro story scene, not the campaign scene that
        /// ContinueSavedGame uses.
        /// </summary>
        private IEnumerator CampaignFinishPreparation()
        {
            yield return StartCoroutine(PlayerManager.Instance.PrepareNewGameProps(IsMultiplayer));

            if (IsMultiplayer)
            {
                StartCoroutine(_multiplayerLobby.PrepareLobby(true, temporaryCharacter.GetCharacterName));
                _graphFlowManager.OnSaveEvent();
            }
            else
            {
                FadeMusic();
                Instantiate(loadingScreenPrefab);
                LoadingSceneHandler.Instance.SetSceneName(sceneIntroStory);
            }
        }
        #endregion

        #region UPDATE NEW GAME
        /// <summary>
        /// Passes the temporary character's look to mainMenuSupport, with the colour enums cast to
        /// ints.
        /// </summary>
        public void NewGame_UpdateVisual()
        {
            mainMenuSupport.UpdateUiByCharacterVisual(temporaryCharacter.GetGender
                , temporaryCharacter.GetHairType
                , (int)temporaryCharacter.GetSkinColor
                , (int)temporaryCharacter.GetHairColor
                , temporaryCharacter.GetFaceType);
        }

        /// <summary>
        /// Gender goes into temporaryCharacter first and the preview reads it back, so the preview
        /// follows whatever SetGender stored.
        /// </summary>
        public void NewGame_SetGender(int gender)
        {
            temporaryCharacter.SetGender(gender);
            Character_ChangeGender(temporaryCharacter.GetGender);
        }

        /// <summary>
        /// Needs a preview with at least one male hair model; otherwise nothing is stored.
        /// Character_ChangeHairType writes the type together with the current hair colour into
        /// temporaryCharacter.
        /// </summary>
        public void NewGame_SetHairType(int id)
        {
            if (mainMenuSupport == null)
            {
                return;
            }

            if (mainMenuSupport.characterHairMale.Length == 0)
            {
                return;
            }

            mainMenuSupport.hairTypeSelected = id;
            Character_ChangeHairType(mainMenuSupport.hairTypeSelected);
        }

        /// <summary>
        /// Writes hair type and colour together, so the current hairTypeSelected is kept.
        /// </summary>
        public void NewGame_SetHairColor(int id)
        {
            if (mainMenuSupport == null)
            {
                return;
            }

            mainMenuSupport.hairColorSelected = id;
            temporaryCharacter.SetHairDetails(mainMenuSupport.hairTypeSelected, mainMenuSupport.hairColorSelected);
            Character_ChangeHairColor(mainMenuSupport.hairColorSelected);
        }

        public void NewGame_SetSkinColor(int id)
        {
            if (mainMenuSupport == null)
            {
                return;
            }

            mainMenuSupport.skinColorSelected = id;
            temporaryCharacter.SetSkinColor(mainMenuSupport.skinColorSelected);
            Character_ChangeSkinColor(mainMenuSupport.skinColorSelected);
        }

        /// <summary>
        /// The face reaches temporaryCharacter through Character_ChangeFaceType, not directly.
        /// </summary>
        public void NewGame_SetFaceType(int id)
        {
            if (mainMenuSupport == null)
            {
                return;
            }

            mainMenuSupport.faceTypeSelected = id;
            Character_ChangeFaceType(mainMenuSupport.faceTypeSelected);
        }

        /// <summary>
        /// order is a step, not an index: it is added to the current choice and the result is
        /// clamped to 0..5. From 5, a step of +1 stays at 5. Start passes 0 to refresh the labels
        /// without changing the choice.
        /// </summary>
        public void NewGame_SetInfancy(int order)
        {
            if (mainMenuSupport == null)
            {
                return;
            }

            mainMenuSupport.infancySelected += order;
            if (mainMenuSupport.infancySelected < 0)
            {
                mainMenuSupport.infancySelected = 0;
            }

            if (mainMenuSupport.infancySelected > 5)
            {
                mainMenuSupport.infancySelected = 5;
            }

            infancyNameTxt.text = Language_GetTextById("infancy_" + mainMenuSupport.infancySelected.ToString());
            infancyDescrTxt.text = Language_GetTextById("infancyDescr_" + mainMenuSupport.infancySelected.ToString());

            temporaryCharacter.SetInfancy = mainMenuSupport.infancySelected;
        }

        /// <summary>
        /// Same step-and-clamp pattern with the range 0..1. The matching game mode window is shown
        /// and the value is cast to GameMode, so gameModeWindows needs an entry for each value.
        /// </summary>
        public void NewGame_SetGameMode(int order)
        {
            mainMenuSupport.gameModeSelected += order;
            if (mainMenuSupport.gameModeSelected < 0)
            {
                mainMenuSupport.gameModeSelected = 0;
            }

            if (mainMenuSupport.gameModeSelected > 1)
            {
                mainMenuSupport.gameModeSelected = 1;
            }

            gameModeTxt.text = Language_GetTextById("gameMode_" + mainMenuSupport.gameModeSelected.ToString());

            for (int i = 0; i < gameModeWindows.Length; i++)
            {
                gameModeWindows[i].SetActive(false);
            }

            gameModeWindows[mainMenuSupport.gameModeSelected].SetActive(true);

            temporaryGameMode = (GameMode)mainMenuSupport.gameModeSelected;
        }

        /// <summary>
        /// Step-and-clamp to 0..1 like the game mode. _startingIslandsBg needs an entry for each
        /// value, and the choice is copied to _temporaryStartingIsland for CampaignStart.
        /// </summary>
        public void NewGame_SetStartingIsland(int order)
        {
            mainMenuSupport._startingIslandSelected += order;
            if (mainMenuSupport._startingIslandSelected < 0)
            {
                mainMenuSupport._startingIslandSelected = 0;
            }

            if (mainMenuSupport._startingIslandSelected > 1)
            {
                mainMenuSupport._startingIslandSelected = 1;
            }

            _startingIslandTxt.text = Language_GetTextById("island_" + mainMenuSupport._startingIslandSelected.ToString());

            for (int i = 0; i < _startingIslandsBg.Length; i++)
            {
                _startingIslandsBg[i].SetActive(false);
            }

            _startingIslandsBg[mainMenuSupport._startingIslandSelected].SetActive(true);
            _temporaryStartingIsland = mainMenuSupport._startingIslandSelected;
        }
        #endregion

        #region IN-GAME MENU
        /// <summary>
        /// Pausing opens window 1. The save button is enabled only when the last scene's ambient
        /// type is Outdoor, and the save instructions show exactly when it is disabled. Unpausing
        /// closes the menus and the canvas.
        /// </summary>
        public void PauseGameToggle(bool isPaused)
        {
            if (isPaused)
            {
                OpenMenuWindow(1);

                if (GameManager.Instance != null)
                {
                    _saveGameButton.interactable = GameManager.Instance.GetLastSceneAmbientType == SceneAmbientType.Outdoor;
                    _saveGameAnimator.ButtonEnable(_saveGameButton.interactable, true);
                    SavedGameInstructionsToggle(!_saveGameButton.interactable);
                }
            }
            else
            {
                CloseAllMenusAndCanvas();
            }
        }

        /// <summary>
        /// Toggles pause in GameManager. The resulting state change comes back through
        /// OnGameStateChanged, which closes the menu.
        /// </summary>
        public void BackToGame()
        {
            GameManager.Instance.Game_PauseToggle();
        }

        public void ExitToMainMenuCheck()
        {
            uiExitToMainMenuCheck.SetActive(true);
        }

        public void ExitToExitGameCheck()
        {
            uiExitGameCheck.SetActive(true);
        }

        /// <summary>
        /// The first call shows the review prompt and sets the ReviewDone key. Every later call, in
        /// this or any later run, quits directly.
        /// </summary>
        public void ExitToReviewGameCheck()
        {
            var key = "ReviewDone";
            var havePrefMade = PlayerPrefs.HasKey(key);

            if (!havePrefMade)
            {
                _reviewPromptWindow.SetActive(true);
                PlayerPrefs.SetInt(key, 1);
            }
            else
            {
                ExitGameConfirm();
            }
        }

        /// <summary>
        /// Time.timeScale is global and survives scene loads, so it is reset to 1 before leaving.
        /// In multiplayer only the disconnect runs here; single player loads the main menu scene.
        /// </summary>
        public void ExitToMainMenuConfirm()
        {
            Time.timeScale = 1f;

            for (int i = 0; i < uiMenuWindows.Length; i++)
            {
                uiMenuWindows[i].mainWindow.SetActive(false);
            }

            if (IsMultiplayer)
            {
                Online_Disconnect();
            }
            else
            {
                Instantiate(loadingScreenPrefab);
                LoadingSceneHandler.Instance.SetSceneName(sceneMainMenu);
            }
        }

        /// <summary>
        /// Same as ExitToMainMenuConfirm, but it always loads the main menu scene and never
        /// disconnects.
        /// </summary>
        public void ExitToMainMenuFromDisconnect()
        {
            Time.timeScale = 1f;

            for (int i = 0; i < uiMenuWindows.Length; i++)
            {
                uiMenuWindows[i].mainWindow.SetActive(false);
            }

            Instantiate(loadingScreenPrefab);
            LoadingSceneHandler.Instance.SetSceneName(sceneMainMenu);
        }

        public void ExitGameConfirm()
        {
            Application.Quit();
        }

        /// <summary>
        /// Opens the review link for the platform PlatformManager reports, checked in a fixed
        /// order. The game quits afterwards even when no platform matched.
        /// </summary>
        public void ExitGameToReview()
        {
            if (PlatformManager.Instance.PlatformIsSteam)
            {
                Application.OpenURL(mainMenuSupport.GetLinkToReviewSteam);
            }
            else if (PlatformManager.Instance.PlatformIsEgs)
            {
                Application.OpenURL(mainMenuSupport.GetLinkToReviewEgs);
            }
            else if (PlatformManager.Instance.PlatformIsGog)
            {
                Application.OpenURL(mainMenuSupport.GetLinkToReviewGog);
            }
            
            Application.Quit();
        }

        public void ExitChecksClose()
        {
            uiExitToMainMenuCheck.SetActive(false);
            uiExitGameCheck.SetActive(false);
        }

        /// <summary>
        /// Opens the configured support mail link, then quits.
        /// </summary>
        public void ExitToEmailCodeAndExit()
        {
            Application.OpenURL(_reviewSupportEmail);
            Application.Quit();
        }
        #endregion

        #region IN GAME SAVE
        /// <summary>
        /// Works only in a running game: it saves through GameManager with true and shows the saved
        /// message, which CloseAllMenus hides again.
        /// </summary>
        public void InGameSaveGame()
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.Game_Save(true);
                SavedGameMsgToggle(true);
            }
        }

        private void SavedGameMsgToggle(bool toggle)
        {
            _savedGameMsg.SetActive(toggle);
        }

        private void SavedGameInstructionsToggle(bool toggle)
        {
            _saveGameInstruction.SetActive(toggle);
        }
        #endregion

        /// <summary>
        /// Copies stored settings from CoreManager and the audio getters into the options window,
        /// refreshes its labels, then applies graphics. It runs from Start and each time the
        /// options or SpMpWindowId window opens, so unapplied edits are discarded on reopen.
        /// </summary>
        private void LoadOptions()
        {
            // Language changes are blocked outside the main menu scene, where ApplyOptionsChanges
            // can reload the scene on a language change.
            _languageChangeBlocker.SetActive(SceneManager.GetActiveScene().name != sceneMainMenu);

            uiMenuWindows[MenuOptionsId].graphicsOptions.fovSlider.minValue = _fovMin;
            uiMenuWindows[MenuOptionsId].graphicsOptions.fovSlider.maxValue = _fovMax;
            
            // Only the toggle for the current language ends up on.
            for (int i = 0; i < uiMenuWindows[MenuOptionsId].languageOptions.languagesToggle.Length; i++)
            {
                uiMenuWindows[MenuOptionsId].languageOptions.languagesToggle[i].isOn = i == LanguageCurrent;
                lastSelectedLanguage = LanguageCurrent;
            }
            
            // A stored resolution index larger than the number of available resolutions falls back
            // to the last one.
            if (allResolutions.Length < CoreManager.Instance.GraphicsGetResolution)
            {
                Debug.Log("WARNING: wrong resolution was saved.");
                uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue = allResolutions.Length - 1;
            }
            else
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue =
                    CoreManager.Instance.GraphicsGetResolution;
            }
            
            uiMenuWindows[MenuOptionsId].graphicsOptions.fulLScreenValue = CoreManager.Instance.GraphicsGetFullScreen;
            uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue = CoreManager.Instance.GraphicsGetOverall;
            uiMenuWindows[MenuOptionsId].graphicsOptions.aoValue = CoreManager.Instance.GraphicsGetAo;
            uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue = CoreManager.Instance.GraphicsGetAa;
            uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncValue = CoreManager.Instance.GraphicsGetVSync;
            uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue = CoreManager.Instance.GraphicsGetFpsLimit;
            uiMenuWindows[MenuOptionsId].graphicsOptions.fovValue = CoreManager.Instance.GraphicsGetFov;
            // Both the pending value and the slider get the stored FOV.
            uiMenuWindows[MenuOptionsId].graphicsOptions.fovSlider.value = CoreManager.Instance.GraphicsGetFov;
            GraphicsUpdateTexts();
            // Applies the loaded values to the screen and quality settings right away.
            GraphicsUpdateSystem();

            uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeOverall.value = GetAudioOverallVolume;
            uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeMusic.value = GetAudioMusicVolume;
            uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeSfx.value = GetAudioSfxVolume;
            
            uiMenuWindows[MenuOptionsId].gameplayOptions.ShowXpValue = CoreManager.Instance.MiscGetShowXp;
            uiMenuWindows[MenuOptionsId].gameplayOptions.AutoItemDragValue = CoreManager.Instance.MiscGetAutoItemDrag;
            uiMenuWindows[MenuOptionsId].gameplayOptions.HourFormatValue = CoreManager.Instance.MiscGetHourFormat;
            uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue = CoreManager.Instance.MiscGetOnlineRegion;
            uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue2 = CoreManager.Instance.MiscGetOnlineRegion;
            uiMenuWindows[MenuOptionsId].gameplayOptions.AutoSaveValue = CoreManager.Instance.MiscGetAutoSave;
            uiMenuWindows[MenuOptionsId].gameplayOptions.TutorialEnabledValue = CoreManager.Instance.MiscGetTutorialEnabled;
            uiMenuWindows[MenuOptionsId].gameplayOptions.VehicleControlValue = CoreManager.Instance.MiscGetVehicleControlLegacy;
            uiMenuWindows[MenuOptionsId].gameplayOptions.InvertScrollValue = CoreManager.Instance.MiscGetInvertScroll;
            MiscSettingsUpdateTexts();
        }

        /// <summary>
        /// Pushes the options window's pending values in order: language, graphics, audio, then
        /// gameplay. It then raises OnMainMenuOptionsChanged.
        /// </summary>
        public void ApplyOptionsChanges()
        {                    
            // The first toggle that is on wins.
            for (int i = 0; i < uiMenuWindows[MenuOptionsId].languageOptions.languagesToggle.Length; i++)
            {
                if (uiMenuWindows[MenuOptionsId].languageOptions.languagesToggle[i].isOn)
                {
                    Language_CallGlobalChange(i);
                    break;
                }
            }

            CoreManager.Instance.Graphics_SetChange(uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue,
                uiMenuWindows[MenuOptionsId].graphicsOptions.fulLScreenValue,
                uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue,
                uiMenuWindows[MenuOptionsId].graphicsOptions.aoValue,
                uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue,
                uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncValue,
                uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue,
                uiMenuWindows[MenuOptionsId].graphicsOptions.fovValue);
            // Reads back from CoreManager, so it must run after Graphics_SetChange has stored the
            // new values.
            GraphicsUpdateSystem();

            // With the default -29 threshold, a slider value of -29.5 or -30 becomes -80, while
            // -29 or above passes on unchanged.
            var overallVolume = uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeOverall.value;
            if (overallVolume < audioMinVolumeFix)
            {
                overallVolume = audioMixerMinValue;
            }

            var musicVolume = uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeMusic.value;
            if (musicVolume < audioMinVolumeFix)
            {
                musicVolume = audioMixerMinValue;
            }

            var sfxVolume = uiMenuWindows[MenuOptionsId].audioOptions.audioVolumeSfx.value;
            if (sfxVolume < audioMinVolumeFix)
            {
                sfxVolume = audioMixerMinValue;
            }
            
            Audio_CallGlobalChange(overallVolume, musicVolume, sfxVolume);
            
            Misc_SettingsUpdated(uiMenuWindows[MenuOptionsId].gameplayOptions.ShowXpValue,
                uiMenuWindows[MenuOptionsId].gameplayOptions.AutoItemDragValue,
                uiMenuWindows[MenuOptionsId].gameplayOptions.HourFormatValue,
                uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue,
                uiMenuWindows[MenuOptionsId].gameplayOptions.AutoSaveValue,
                uiMenuWindows[MenuOptionsId].gameplayOptions.TutorialEnabledValue,
                uiMenuWindows[MenuOptionsId].gameplayOptions.VehicleControlValue,
                uiMenuWindows[MenuOptionsId].gameplayOptions.InvertScrollValue);

            Debug.Log("Options changes applied!");
            
            OnMainMenuOptionsChanged?.Invoke();

            // The main menu is reloaded only when the language changed and that scene is active;
            // in any other scene no reload happens.
            if (lastSelectedLanguage != LanguageCurrent)
            {
                if (sceneMainMenu == SceneManager.GetActiveScene().name)
                {
                    SceneManager.LoadScene(sceneMainMenu);
                }
            }
        }
        
        /// <summary>
        /// Applies CoreManager's stored graphics values, except resolution, which comes from the
        /// pending window value. An index at or past the end uses the last entry: with 5
        /// resolutions, index 7 gives index 4. Full screen is on for any non-zero value, and
        /// anti-aliasing steps 0, 1, 2 become 0, 4, 8 samples.
        /// </summary>
        private void GraphicsUpdateSystem()
        {
            int maxRes = allResolutions.Length - 1;
            if (allResolutions.Length > uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue)
            {
                maxRes = uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue;
            }

            Screen.SetResolution(allResolutions[maxRes].width, allResolutions[maxRes].height,
                CoreManager.Instance.GraphicsGetFullScreen != 0);
            QualitySettings.SetQualityLevel(CoreManager.Instance.GraphicsGetOverall);
            QualitySettings.vSyncCount = CoreManager.Instance.GraphicsGetVSync;
            QualitySettings.antiAliasing = CoreManager.Instance.GraphicsGetAa * 4;

            // An AO value of 1 enables the first renderer feature, and any other value disables
            // it.
            graphicsRenderer.rendererFeatures[0].SetActive(CoreManager.Instance.GraphicsGetAo == 1);

            CoreManager.Instance.Graphics_SetFpsLimit();
        }

        /// <summary>
        /// Builds labels from the pending window values, not from CoreManager; a resolution shows
        /// as, for example, 1920x1080 (60Hz). Overall 3, 2, 1 map to very high, high and medium,
        /// and anything else to low. FPS steps 1, 2, 3 show 30, 60, 120, and any other value shows
        /// unlimited.
        /// </summary>
        private void GraphicsUpdateTexts()
        {
            int maxRes = allResolutions.Length - 1;
            if (allResolutions.Length > uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue)
            {
                maxRes = uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue;
            }

            uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionText.text =
                allResolutions[maxRes].width + "x" + allResolutions[maxRes].height + " (" +
                allResolutions[maxRes].refreshRate + "Hz)";
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.fulLScreenValue == 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.fullScreenText.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.fullScreenText.text = Language_GetTextById("off");
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue == 3)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.overallText.text = Language_GetTextById("veryHigh");
            }
            else if (uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue == 2)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.overallText.text = Language_GetTextById("high");
            }
            else if (uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue == 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.overallText.text = Language_GetTextById("medium");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.overallText.text = Language_GetTextById("low");
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.aoValue == 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aoText.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aoText.text = Language_GetTextById("off");
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue == 2)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aaText.text = Language_GetTextById("high");
            }
            else if (uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue == 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aaText.text = Language_GetTextById("low");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aaText.text = Language_GetTextById("off");
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncValue == 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncText.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncText.text = Language_GetTextById("off");
            }

            string fpsResult = Language_GetTextById("unlimited");
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue == 1)
            {
                fpsResult = "30";
            }
            else if (uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue == 2)
            {
                fpsResult = "60";
            }
            else if (uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue == 3)
            {
                fpsResult = "120";
            }

            uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitText.text = fpsResult;
            
            // f0 rounds to whole degrees, so 52.6 shows as 53.
            uiMenuWindows[MenuOptionsId].graphicsOptions.fovText.text = uiMenuWindows[MenuOptionsId].graphicsOptions.fovSlider.value.ToString("f0");
        }

        /// <summary>
        /// Resolution steps clamp at both ends instead of wrapping: at index 0, a step of -1 stays
        /// at 0.
        /// </summary>
        public void GraphicsSetResolution(int change)
        {
            uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue += change;
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue < 0)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue = 0;
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue > allResolutions.Length - 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.resolutionValue = allResolutions.Length - 1;
            }

            GraphicsUpdateTexts();
        }

        /// <summary>
        /// Two-state settings wrap: from 1, a step of +1 gives 0, and from 0, a step of -1 gives 1.
        /// </summary>
        public void GraphicsSetFullScreen(int change)
        {
            uiMenuWindows[MenuOptionsId].graphicsOptions.fulLScreenValue += change;
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.fulLScreenValue < 0)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.fulLScreenValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.fulLScreenValue > 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.fulLScreenValue = 0;
            }

            GraphicsUpdateTexts();
        }

        /// <summary>
        /// Clamped to the project's quality levels, 0 up to QualitySettings.names.Length - 1, while
        /// the labels only name levels 0 to 3.
        /// </summary>
        public void GraphicsSetOverall(int change)
        {
            uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue += change;
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue < 0)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue = 0;
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue >= QualitySettings.names.Length)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.overallValue = QualitySettings.names.Length - 1;
            }

            GraphicsUpdateTexts();
        }

        public void GraphicsSetAO(int change)
        {
            uiMenuWindows[MenuOptionsId].graphicsOptions.aoValue += change;
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.aoValue < 0)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aoValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.aoValue > 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aoValue = 0;
            }

            GraphicsUpdateTexts();
        }

        /// <summary>
        /// Wraps over 0..2: from 2, a step of +1 gives 0, and from 0, a step of -1 gives 2.
        /// </summary>
        public void GraphicsSetAA(int change)
        {
            uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue += change;
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue < 0)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue = 2;
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue > 2)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.aaValue = 0;
            }

            GraphicsUpdateTexts();
        }

        public void GraphicsSetVSync(int change)
        {
            uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncValue += change;
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncValue < 0)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncValue > 1)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.vSyncValue = 0;
            }

            GraphicsUpdateTexts();
        }

        /// <summary>
        /// Wraps over 0..maxFpsLimit, so from 3 a step of +1 gives 0 (unlimited).
        /// </summary>
        public void GraphicsSetFpsLimit(int change)
        {
            uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue += change;

            const int maxFpsLimit = 3;
            
            if (uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue < 0)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue = maxFpsLimit;
            }

            if (uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue > maxFpsLimit)
            {
                uiMenuWindows[MenuOptionsId].graphicsOptions.fpsLimitValue = 0;
            }

            GraphicsUpdateTexts();
        }

        /// <summary>
        /// Copies the slider position into the pending FOV value.
        /// </summary>
        public void GraphicsSetFov()
        {
            uiMenuWindows[MenuOptionsId].graphicsOptions.fovValue = uiMenuWindows[MenuOptionsId].graphicsOptions.fovSlider.value;

            GraphicsUpdateTexts();
        }

        /// <summary>
        /// Labels come from the pending gameplay values: 1 shows on and anything else off. Hour
        /// format 1 shows am/pm, and anything else shows 24h.
        /// </summary>
        private void MiscSettingsUpdateTexts()
        {
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.ShowXpValue == 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.showXp.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.showXp.text = Language_GetTextById("off");
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.AutoItemDragValue == 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.autoItemDrag.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.autoItemDrag.text = Language_GetTextById("off");
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.HourFormatValue == 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.hourFormat.text = "am/pm";
            }
            else
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.hourFormat.text = "24h";
            }

            // Region 0 shows the localised all text on both labels. Any other value shows the name
            // of the OnlineRegion enum member with that number.
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue == 0)
            {
                var thisText = Language_GetTextById("all");
                uiMenuWindows[MenuOptionsId].gameplayOptions.onlineRegion.text = thisText;
                uiMenuWindows[MenuOptionsId].gameplayOptions.onlineRegion2.text = thisText;
            }
            else
            {
                string onlineRegionText =
                    ((OnlineRegion)uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue).ToString();
                uiMenuWindows[MenuOptionsId].gameplayOptions.onlineRegion.text = onlineRegionText;
                uiMenuWindows[MenuOptionsId].gameplayOptions.onlineRegion2.text = onlineRegionText;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.AutoSaveValue == 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.autoSave.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.autoSave.text = Language_GetTextById("off");
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.TutorialEnabledValue == 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.tutorialEnabled.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.tutorialEnabled.text = Language_GetTextById("off");
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.VehicleControlValue == 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.vehicleControl.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.vehicleControl.text = Language_GetTextById("off");
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.InvertScrollValue == 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions._invertScroll.text = Language_GetTextById("on");
            }
            else
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions._invertScroll.text = Language_GetTextById("off");
            }
        }

        /// <summary>
        /// Same 0..1 wrap as the graphics toggles. Only the pending value and its label change
        /// until ApplyOptionsChanges runs.
        /// </summary>
        public void MiscSettingsSetShowXp(int change)
        {
            uiMenuWindows[MenuOptionsId].gameplayOptions.ShowXpValue += change;
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.ShowXpValue < 0)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.ShowXpValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.ShowXpValue > 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.ShowXpValue = 0;
            }

            MiscSettingsUpdateTexts();
        }

        public void MiscSettingsAutoItemPickup(int change)
        {
            uiMenuWindows[MenuOptionsId].gameplayOptions.AutoItemDragValue += change;
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.AutoItemDragValue < 0)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.AutoItemDragValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.AutoItemDragValue > 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.AutoItemDragValue = 0;
            }

            MiscSettingsUpdateTexts();
        }

        public void MiscSettingsHourFormat(int change)
        {
            uiMenuWindows[MenuOptionsId].gameplayOptions.HourFormatValue += change;
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.HourFormatValue < 0)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.HourFormatValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.HourFormatValue > 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.HourFormatValue = 0;
            }

            MiscSettingsUpdateTexts();
        }

        /// <summary>
        /// Wraps over 0..9, then mirrors the value into OnlineRegionValue2 so both region fields
        /// stay equal.
        /// </summary>
        public void MiscSettingsOnlineRegion(int change)
        {
            uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue += change;
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue < 0)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue = 9;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue > 9)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue = 0;
            }

            uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue2 =
                uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue;

            MiscSettingsUpdateTexts();
        }

        /// <summary>
        /// Takes the same step, but also applies the region at once through Misc_OnlineRegionOnly,
        /// without the other pending options.
        /// </summary>
        public void MiscSettingsOnlyOnlineRegion(int change)
        {
            MiscSettingsOnlineRegion(change);

            Misc_OnlineRegionOnly(uiMenuWindows[MenuOptionsId].gameplayOptions.OnlineRegionValue2);
        }

        public void MiscSettingsAutoSave(int change)
        {
            uiMenuWindows[MenuOptionsId].gameplayOptions.AutoSaveValue += change;
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.AutoSaveValue < 0)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.AutoSaveValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.AutoSaveValue > 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.AutoSaveValue = 0;
            }

            MiscSettingsUpdateTexts();
        }

        public void MiscSettingsTutorialEnabled(int change)
        {
            uiMenuWindows[MenuOptionsId].gameplayOptions.TutorialEnabledValue += change;
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.TutorialEnabledValue < 0)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.TutorialEnabledValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.TutorialEnabledValue > 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.TutorialEnabledValue = 0;
            }

            MiscSettingsUpdateTexts();
        }

        public void MiscSettingsLegacyVehicleEnabled(int change)
        {
            uiMenuWindows[MenuOptionsId].gameplayOptions.VehicleControlValue += change;
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.VehicleControlValue < 0)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.VehicleControlValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.VehicleControlValue > 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.VehicleControlValue = 0;
            }

            MiscSettingsUpdateTexts();
        }

        public void MiscSettingsInvertScroll(int change)
        {
            uiMenuWindows[MenuOptionsId].gameplayOptions.InvertScrollValue += change;
            if (uiMenuWindows[MenuOptionsId].gameplayOptions.InvertScrollValue < 0)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.InvertScrollValue = 1;
            }

            if (uiMenuWindows[MenuOptionsId].gameplayOptions.InvertScrollValue > 1)
            {
                uiMenuWindows[MenuOptionsId].gameplayOptions.InvertScrollValue = 0;
            }

            MiscSettingsUpdateTexts();
        }
        
        #region MAIN MENU
        /// <summary>
        /// Single entry point for switching windows. It refreshes the gamepad cursor, maps 0 to 1
        /// in a running game, and sets the fade background and preview camera. It then prepares the
        /// preview character and shows only the requested window on its first sub window. windowId
        /// must be a valid index into uiMenuWindows.
        /// </summary>
        public void OpenMenuWindow(int windowId)
        {
            if (UiGamePadHelper.Instance != null)
            {
                UiGamePadHelper.Instance.CheckControllerCursor();
            }

            // While a GameManager exists, the pause window stands in for the main window.
            if (windowId == 0 && GameManager.Instance != null)
            {
                windowId = 1;
            }

            // The fade stays on for windows 3 and 4, and when returning to 0 from either of them.
            // For example, 4 then 0 keeps it on, while 2 then 0 turns it off.
            if ((windowId == 0 && lastSelectedMenu == 3) ||
                (windowId == 0 && lastSelectedMenu == 4) ||
                (windowId == 3) ||
                (windowId == 4))
            {
                FadeBgEnable();
            }
            else
            {
                FadeBgDisable();
            }

            // The new game window starts hair, colour, skin and face from entry 0, but keeps the
            // chosen gender.
            if (windowId == 3)
            {
                NewGame_SetHairType(0);
                NewGame_SetHairColor(0);
                NewGame_SetSkinColor(0);
                NewGame_SetFaceType(0);
                Character_ChangeGender(temporaryCharacter.GetGender);
            }

            // The saved game window poses the preview from savedCharacter, which LoadDataInUi
            // filled.
            if (windowId == 4)
            {
                Character_ChangeHairType(savedCharacter.GetHairType);
                Character_ChangeHairColor((int)savedCharacter.GetHairColor);
                Character_ChangeSkinColor((int)savedCharacter.GetSkinColor);
                Character_ChangeFaceType(savedCharacter.GetFaceType);
                Character_ChangeGender(savedCharacter.GetGender);
            }

            if (mainMenuSupport != null)
            {
                if (windowId == 3 || windowId == 4)
                {
                    if (mainMenuSupport.cameraForTheme != null)
                    {
                        mainMenuSupport.cameraForTheme.MoveToCharacter = true;
                    }
                }
                else
                {
                    if (mainMenuSupport.cameraForTheme != null)
                    {
                        mainMenuSupport.cameraForTheme.MoveToCharacter = false;
                    }
                }
            }

            // Hides every window before the new one is shown, so only one main window is active.
            CloseAllMenus();

            uiCanvas.SetActive(true);
            lastSelectedMenu = windowId;
            uiMenuWindows[windowId].mainWindow.SetActive(true);

            // The options and SpMpWindowId windows reload the stored options each time they open.
            if (windowId == MenuOptionsId || windowId == SpMpWindowId)
            {
                LoadOptions();
            }

            // Every window opens on its first sub window.
            OpenSubMenuWindow(0);
        }

        /// <summary>
        /// Shows one sub window of the current window, so subId must be a valid index there. The
        /// campaign start button appears only on the last sub window: with 3 sub windows, it shows
        /// for subId 2.
        /// </summary>
        public void OpenSubMenuWindow(int subId)
        {
            lastSelectedSubMenu = subId;
            campaignStartBtn.SetActive(false);

            if (uiMenuWindows[lastSelectedMenu].subWindows.Length == 0)
            {
                return;
            }

            for (int i = 0; i < uiMenuWindows[lastSelectedMenu].subWindows.Length; i++)
            {
                uiMenuWindows[lastSelectedMenu].subWindows[i].SetActive(false);
            }

            const int maxNewGameWindow = 3;
            
            uiMenuWindows[lastSelectedMenu].subWindows[lastSelectedSubMenu].SetActive(true);
            if (lastSelectedSubMenu >= uiMenuWindows[lastSelectedMenu].subWindows.Length - 1)
            {
                campaignStartBtn.SetActive(true);
            }
            
            // Window 3 also passes the gamepad platform key to the new game helper, when there is
            // one.
            if (lastSelectedMenu == maxNewGameWindow && _mainMenuNewGameHelper != null)
            {
                _mainMenuNewGameHelper.ToggleHelper(GamepadPlatformSetter.SettedPlatformByKey);
            }

            // Outside the main menu scene, the UI is refreshed from the saved player's look
            // through Special_UpdateVisualWardrobe.
            if (sceneMainMenu != SceneManager.GetActiveScene().name)
            {
                Special_UpdateVisualWardrobe();
            }
        }

        /// <summary>
        /// Moves by a step and clamps. With 3 sub windows, a step of +1 from 2 stays at 2, and a
        /// step of -1 from 0 stays at 0.
        /// </summary>
        public void SubMenu_Change(int toWhere)
        {
            Debug.Log($"Sub menu change: {toWhere}");
            campaignStartBtn.SetActive(false);

            if (uiMenuWindows[lastSelectedMenu].subWindows.Length == 0)
            {
                return;
            }

            lastSelectedSubMenu += toWhere;
            
            if (lastSelectedSubMenu > uiMenuWindows[lastSelectedMenu].subWindows.Length - 1)
            {
                lastSelectedSubMenu = uiMenuWindows[lastSelectedMenu].subWindows.Length - 1;
            }

            if (lastSelectedSubMenu < 0)
            {
                lastSelectedSubMenu = 0;
            }

            OpenSubMenuWindow(lastSelectedSubMenu);
        }

        /// <summary>
        /// Hides the windows and save feedback, disables the save button, and hides the story
        /// picker and profile window. The canvas stays as it is.
        /// </summary>
        public void CloseAllMenus()
        {
            for (int i = 0; i < uiMenuWindows.Length; i++)
            {
                uiMenuWindows[i].mainWindow.SetActive(false);
            }

            SavedGameMsgToggle(false);
            SavedGameInstructionsToggle(false);
            _saveGameButton.interactable = false;
            _saveGameAnimator.ButtonEnable(false, true);
            _newStoryWindowSelect.SetActive(false);
            _profileNormalWindow.SetActive(false);
        }
        
        /// <summary>
        /// Like CloseAllMenus, but it also hides the canvas and leaves the story picker and profile
        /// window untouched.
        /// </summary>
        public void CloseAllMenusAndCanvas()
        {
            uiCanvas.SetActive(false);

            for (int i = 0; i < uiMenuWindows.Length; i++)
            {
                uiMenuWindows[i].mainWindow.SetActive(false);
            }

            SavedGameMsgToggle(false);
            SavedGameInstructionsToggle(false);
            _saveGameButton.interactable = false;
            _saveGameAnimator.ButtonEnable(false, true);
        }

        /// <summary>
        /// Stores the hair type with the current colour selection in temporaryCharacter and hides
        /// every hair model of both genders. It then shows entry hairId in each array, so hairId
        /// must be in range for both.
        /// </summary>
        private void Character_ChangeHairType(int hairId)
        {
            temporaryCharacter.SetHairDetails(hairId, mainMenuSupport.hairColorSelected);
            for (int i = 0; i < mainMenuSupport.characterHairMale.Length; i++)
            {
                if (mainMenuSupport.characterHairMale[i] != null)
                {
                    mainMenuSupport.characterHairMale[i].gameObject.SetActive(false);
                }

                if (mainMenuSupport.characterHairFemale[i] != null)
                {
                    mainMenuSupport.characterHairFemale[i].gameObject.SetActive(false);
                }
            }

            if (mainMenuSupport.characterHairMale[hairId] != null)
            {
                mainMenuSupport.characterHairMale[hairId].gameObject.SetActive(true);
            }

            if (mainMenuSupport.characterHairFemale[hairId] != null)
            {
                mainMenuSupport.characterHairFemale[hairId].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Needs at least two body models. Every cached body material gets the colour at colorNr
        /// from PlayerManager's palette.
        /// </summary>
        private void Character_ChangeSkinColor(int colorNr)
        {
            if (mainMenuSupport == null)
            {
                return;
            }

            if (mainMenuSupport.characterBody.Length < 2)
            {
                return;
            }

            for (int i = 0; i < mainMenuSupport.bodyMaterials.Length; i++)
            {
                mainMenuSupport.bodyMaterials[i].SetColor(bodyShader, PlayerManager.Instance.GetColorFullOptions[colorNr]);
            }
        }

        /// <summary>
        /// Colours male and female hair materials alike, walking the female array with the male
        /// count.
        /// </summary>
        private void Character_ChangeHairColor(int colorNr)
        {
            if (mainMenuSupport == null)
            {
                return;
            }

            for (int i = 0; i < mainMenuSupport.hairMaterialsMale.Length; i++)
            {
                mainMenuSupport.hairMaterialsMale[i].SetColor(bodyShader, PlayerManager.Instance.GetColorFullOptions[colorNr]);
                mainMenuSupport.hairMaterialsFemale[i].SetColor(bodyShader, PlayerManager.Instance.GetColorFullOptions[colorNr]);
            }
        }

        /// <summary>
        /// The face goes only to the gender model shown last (lastGenderSet), not to both.
        /// </summary>
        private void Character_ChangeFaceType(int faceId)
        {
            if (mainMenuSupport.characterGenderScript[0] == null)
            {
                return;
            }

            temporaryCharacter.SetFaceType(faceId);
            mainMenuSupport.characterGenderScript[lastGenderSet].SetFaceType(faceId);
        }
        
        /// <summary>
        /// Gender index last shown by Character_ChangeGender. It starts at 0 and stays unchanged
        /// whenever that method returns early.
        /// </summary>
        private int lastGenderSet;
        /// <summary>
        /// Shows model 0 for gender 0 and model 1 for gender 1, and hides both for any other value.
        /// It runs only in the main menu scene, with at least two gender scripts and a first gender
        /// model present.
        /// </summary>
        private void Character_ChangeGender(int gender)
        {
            if (mainMenuSupport == null)
            {
                return;
            }

            if (mainMenuSupport.characterGenderScript.Length < 2)
            {
                return;
            }

            if (mainMenuSupport.characterGender[0] == null)
            {
                return;
            }

            if (sceneMainMenu != SceneManager.GetActiveScene().name)
            {
                return;
            }
            
            mainMenuSupport.characterGender[0].SetActive(gender == 0);
            mainMenuSupport.characterGender[1].SetActive(gender == 1);
            mainMenuSupport.characterGenderScript[0].Selected(gender == 0);
            mainMenuSupport.characterGenderScript[1].Selected(gender == 1);
            lastGenderSet = gender;
        }

        /// <summary>
        /// Replaces the reference, so later NewGame_ calls and CampaignStart use the passed object.
        /// </summary>
        public void SetTemporaryCharacter(CharacterData tempChar)
        {
            temporaryCharacter = tempChar;
        }
        #endregion

        #region WARDROBE
        /// <summary>
        /// Opens window 3 directly on sub window 1 without going through OpenMenuWindow, so no
        /// fade, camera move or character reset happens. It then fills in the saved data and
        /// updates the look from the saved player.
        /// </summary>
        public void Special_WardrobePrepare()
        {
            if (UiGamePadHelper.Instance != null)
            {
                UiGamePadHelper.Instance.CheckControllerCursor();
            }

            CloseAllMenus();

            uiCanvas.SetActive(true);
            lastSelectedMenu = 3;
            uiMenuWindows[lastSelectedMenu].mainWindow.SetActive(true);

            OpenSubMenuWindow(1);
            LoadDataInUi();
            Special_UpdateVisualWardrobe();
        }

        public void Special_WardrobeClose()
        {
            CloseAllMenusAndCanvas();
        }

        /// <summary>
        /// Reads PlayerManager's saved player, not temporaryCharacter, so new game choices made in
        /// the menu are not shown here.
        /// </summary>
        private void Special_UpdateVisualWardrobe()
        {
            CharacterData tempSc = PlayerManager.Instance.GetSavedDataPlayer.GetCharacterData;
            mainMenuSupport.UpdateUiByCharacterVisual(tempSc.GetGender
                , tempSc.GetHairType
                , (int)tempSc.GetSkinColor
                , (int)tempSc.GetHairColor
                , tempSc.GetFaceType);
        }
        #endregion
    }
}
