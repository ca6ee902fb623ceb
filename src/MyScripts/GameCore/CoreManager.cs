/*
 * Keeps a single persistent manager that owns the game's settings and global flags. It holds
 * audio, graphics, language and general options in serialized data objects and mirrors them in
 * PlayerPrefs. Awake claims the static Instance or destroys a duplicate. Start then schedules
 * delayed loaders, each of which either reads the saved prefs or seeds them from the inspector
 * defaults. Each setter method updates its data object and the matching prefs keys together. The
 * manager also echoes each log message it receives into an on-screen debug text, and it writes the
 * version label.
 */
using System;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace MyScripts.GameCore
{
    public class CoreManager : MonoBehaviour
    {
        #region Static Inicialization
        /// <summary>
        /// Set only in Awake, by the first instance to wake; any later copy destroys its game
        /// object before reaching the assignment.
        /// </summary>
        public static CoreManager Instance { get; private set; } // This is for the singleton, we want its value in the class.
        #endregion
        
        #region Version/Time
        [HideInInspector]
        public string GameVersionTxt; // We only save the version value at first.
        #endregion
        
        #region New Story
        [Header("======== NEW STORY SETUP")]
        [Tooltip("Is this the new story system?")]
        [SerializeField] private bool _isNewStorySetup;
        [Tooltip("Is the new story running?")]
        [SerializeField] private bool _isNewStoryRunning;
        #endregion
        
        #region UI Debug  
        [Header("======== UI DEBUG")]
        [SerializeField] private GameObject uiCanvas; // The masterCanvasUI. Needed to activate after things are loaded.
        /// <summary>
        /// Receives log messages through HandleLog, newest first; it is emptied in Awake and again
        /// whenever it grows past 10000 characters.
        /// </summary>
        [SerializeField] private TextMeshProUGUI uiDebugMessages;
        [SerializeField] private GameObject uiDebugCoreMsgs;
        #endregion

        #region Versioning
        [Header("======== VERSIONING")]
        [Tooltip("We added this to make it work with Photon even if versions are different (after 1.3.7.2 we did it). So 1.3.7.2 could work with 1.3.8.0.")]
        [SerializeField] private string _versionToShow;
        /// <summary>
        /// When true, Awake stores _versionToShow instead of Application.version as the version
        /// string used for display.
        /// </summary>
        [SerializeField] private bool _useVersionToShow;
        [SerializeField] private TextMeshProUGUI uiGameVersion;
        #endregion

        #region Cheats
        [Header("======== CHEATS")]
        [Tooltip("Enable or disables cheats in game.")]
        [SerializeField] private bool _cheatEnabled;
        public bool IsCheatEnabled => _cheatEnabled;
        public void SetCheatToggle(bool toggle) => _cheatEnabled = toggle;
        #endregion
        
        #region Demo
        [Header("======== DEMO?")]
        [Tooltip("To enable game demo: \n- Set to this to true.\n- Change the game name to SOTI Demo.\n- If it is for the full game demo branch, set the 'forMainSteam' bool to true.")]
        [SerializeField] private bool isGameDemo;
        public bool IsGameDemo => isGameDemo;
        #endregion
        
        #region MultiPlayer/Photon
        [Header("======== MULTIPLAYER")]
        [Tooltip("Are we playing multiplayer? Variable to be a helper internally.")]
        [SerializeField, ReadOnly] private bool _isMultiplayer;
        [Tooltip("Is this player the master client?.")]
        [SerializeField, ReadOnly] private bool _isMasterClient;
        
        public bool IsMultiplayer => _isMultiplayer;
        public bool IsMasterClient => _isMasterClient;
        /// <summary>
        /// Write-only properties with no getter, so reads go through IsMultiplayer and
        /// IsMasterClient instead.
        /// </summary>
        public bool SetIsMultiplayer
        {
            set => _isMultiplayer = value;
        }
        public bool SetAsMasterClient
        {
            set => _isMasterClient = value;
        }
        #endregion
        
        #region Options
        [Header("======== GAME OPTIONS")]
        [Tooltip("All data related to input in-game.")]
        [SerializeField] private InputData inputData;
        /// <summary>
        /// Only stored here: SetGamePad writes it and GetGamePadActive reads it, and nothing else
        /// in this class acts on it.
        /// </summary>
        [SerializeField] private bool _gamePadActive;
        
        #region Language
        public InputData GetInputData => inputData;
        public bool GetGamePadActive => _gamePadActive;
        public void SetGamePad(bool gamePad) => _gamePadActive = gamePad;

        [SerializeField] private LanguageData languageInfo;
        /// <summary>
        /// Static, so subscribers can attach without a reference to Instance; the null-conditional
        /// invoke in Language_SetChange makes raising it a no-op when nobody has subscribed.
        /// </summary>
        public static Action OnLanguageChanged;
        public LanguageData GetLanguageInfo => languageInfo;
        /// <summary>
        /// Delegates to the language data object, whose localization Start asks to load.
        /// </summary>
        public bool LanguageLoaded => languageInfo.LanguageLoaded;
        
        [SerializeField] private GamepadSpriteKeys gamepadSpriteKeys;
        public GamepadSpriteKeys GetControlSpriteKeys => gamepadSpriteKeys;
        
        public const string idLanguageCodeGamepadSufix = "_gp";

        /// <summary>
        /// The index is stored in languageInfo and saved under languageSelected before the event
        /// fires, so handlers that read languageInfo already see the new value.
        /// </summary>
        public void Language_SetChange(int langSelected)
        {
            languageInfo.languageSelected = langSelected;

            PlayerPrefs.SetInt("languageSelected", langSelected);
            OnLanguageChanged?.Invoke();
            Debug.Log("Language has been changed to: " + langSelected);
        }
        #endregion
        
        #region ActionGlyphs
        /// <summary>
        /// Applies every key/value pair in turn, replacing all occurrences of each key. Later pairs
        /// work on the output of earlier ones, so a value that itself contains another key can be
        /// replaced again, depending on enumeration order. For example, with one pair {K} to V,
        /// 'Press {K} or {K}' becomes 'Press V or V'. A message containing no keys comes back
        /// unchanged.
        /// </summary>
        public string GetTextReplacedByGamepadCodes(string originalMsg)
        {
            string finalMsg = originalMsg;

            foreach (var glyph in GetControlSpriteKeys.gamepadSpriteKeys)
            {
                finalMsg = finalMsg.Replace(glyph.Key, glyph.Value);
            }

            return finalMsg;
        }

        /// <summary>
        /// Unlike GetTextReplacedByGamepadCodes, this stops at the first key found in the input,
        /// replaces only that key (all of its occurrences), and returns at once; if no key matches,
        /// the input is returned as is.
        /// </summary>
        public string GetTextByGamepadCode(string spriteKey)
        {
            string finalMsg = spriteKey;
            
            foreach (var glyph in GetControlSpriteKeys.gamepadSpriteKeys)
            {
                if (spriteKey.Contains(glyph.Key))
                {
                    finalMsg = finalMsg.Replace(glyph.Key, glyph.Value);
                    return finalMsg;
                }
            }

            return finalMsg;
        }
        #endregion
        
        #region Audio
        [Tooltip("Stores all audio data for the game.")]
        [SerializeField] private AudioData audioInfo;
        /// <summary>
        /// The presence of masterVol alone decides the branch, on the assumption that the music and
        /// sfx keys were saved with it. On first run the inspector values are written to prefs
        /// instead. Either way the three volumes are then pushed to the mixer. Start calls this two
        /// seconds in, so until then the getters return the serialized defaults.
        /// </summary>
        private void Audio_LoadSavedData()
        {
            if (PlayerPrefs.HasKey("masterVol"))
            {
                audioInfo.audioOverallVolume = PlayerPrefs.GetFloat("masterVol");
                audioInfo.audioMusicVolume = PlayerPrefs.GetFloat("musicVol");
                audioInfo.audioSfxVolume = PlayerPrefs.GetFloat("sfxVol");

                Audio_ApplyToMixer(audioInfo.audioOverallVolume, audioInfo.audioMusicVolume, audioInfo.audioSfxVolume);
            }
            else
            {
                PlayerPrefs.SetFloat("masterVol", audioInfo.audioOverallVolume);
                PlayerPrefs.SetFloat("musicVol", audioInfo.audioMusicVolume);
                PlayerPrefs.SetFloat("sfxVol", audioInfo.audioSfxVolume);

                Audio_ApplyToMixer(audioInfo.audioOverallVolume, audioInfo.audioMusicVolume, audioInfo.audioSfxVolume);
            }
        }

        #region Getters
        public float AudioGetVolumeOverall => audioInfo.audioOverallVolume;
        public float AudioGetVolumeMusic => audioInfo.audioMusicVolume;
        public float AudioGetVolumeSfx => audioInfo.audioSfxVolume;
        #endregion
        
        #region Setters
        /// <summary>
        /// The mixer is updated first, then the three values are saved and read back into
        /// audioInfo, so the fields end up equal to what is stored.
        /// </summary>
        public void Audio_SetChange(float volOverall, float volMusic, float volSfx)
        {
            Audio_ApplyToMixer(volOverall, volMusic, volSfx);
        
            PlayerPrefs.SetFloat("masterVol", volOverall);
            PlayerPrefs.SetFloat("musicVol", volMusic);
            PlayerPrefs.SetFloat("sfxVol", volSfx);
            
            audioInfo.audioOverallVolume = PlayerPrefs.GetFloat("masterVol");
            audioInfo.audioMusicVolume = PlayerPrefs.GetFloat("musicVol");
            audioInfo.audioSfxVolume = PlayerPrefs.GetFloat("sfxVol");
        }
        #endregion
        
        /// <summary>
        /// The exposed mixer parameters share their names with the pref keys, and the values pass
        /// through unchanged, so they must already be in whatever units those parameters use.
        /// </summary>
        private void Audio_ApplyToMixer(float volOverall, float volMusic, float volSfx)
        {
            audioInfo.audioMixer.SetFloat("masterVol", volOverall);
            audioInfo.audioMixer.SetFloat("musicVol", volMusic);
            audioInfo.audioMixer.SetFloat("sfxVol", volSfx);
        }
        #endregion
        
        #region Graphics
        [Tooltip("Stores all graphics data for the game.")]
        [SerializeField] private GraphicsData graphicsData;
        
        /// <summary>
        /// PlayerPrefGraphicsOverall2 acts as the marker that graphics prefs exist; the other int
        /// keys are read without their own checks, while the field of view gets a separate check.
        /// Start runs this one second in, and both branches end by applying the frame limit.
        /// </summary>
        private void Graphics_LoadSavedData()
        {
            if (PlayerPrefs.HasKey("PlayerPrefGraphicsOverall2"))
            {
                graphicsData.resolution = PlayerPrefs.GetInt("PlayerPrefGraphicsResolution");
                graphicsData.fullScreen = PlayerPrefs.GetInt("PlayerPrefGraphicsFullScreen");
                graphicsData.overall = PlayerPrefs.GetInt("PlayerPrefGraphicsOverall2");
                graphicsData.ambientOcclusion = PlayerPrefs.GetInt("PlayerPrefGraphicsAo");
                graphicsData.antiAliasing = PlayerPrefs.GetInt("PlayerPrefGraphicsAa");
                graphicsData.vSync = PlayerPrefs.GetInt("PlayerPrefGraphicsVSync");
                graphicsData.FpsLimit = PlayerPrefs.GetInt("PlayerPrefLimitFps");

                // When the fov key is absent, 45 is written to prefs only; graphicsData.Fov keeps
                // its current value until a later load reads that key.
                if (PlayerPrefs.HasKey("PlayerPrefFov"))
                {
                    graphicsData.Fov = PlayerPrefs.GetFloat("PlayerPrefFov");
                }
                else
                {
                    PlayerPrefs.SetFloat("PlayerPrefFov", 45);
                }
            }
            else
            {
                // On first run, finds the index in Screen.resolutions whose width and height match
                // the current screen resolution. With [1280x720, 1920x1080] and a 1920x1080
                // screen, i = 0 fails the width test and i = 1 matches, giving 1; if nothing
                // matches, the index stays 0.
                var resList = Screen.resolutions;
                int resolutionIndex = 0;

                for (int i = 0; i < resList.Length; i++)
                {
                    if (resList[i].width != Screen.currentResolution.width) continue;
                    
                    if (resList[i].height == Screen.currentResolution.height)
                    {
                        resolutionIndex = i;
                        break;
                    }
                }

                // Graphics_SetChange saves these values to prefs, including the marker key, so the
                // next run takes the saved-data branch.
                Graphics_SetChange(resolutionIndex, 1, 3, 1, 2, 0, 0, 45); // Set the graphics to a default, optimized value.
            }
            
            // Applies graphicsData.FpsLimit, which holds either the loaded value or the default 0
            // that was just set.
            Graphics_SetFpsLimit();
        }
        
        #region Getters
        public int GraphicsGetResolution => graphicsData.resolution;
        public int GraphicsGetFullScreen => graphicsData.fullScreen;
        public int GraphicsGetOverall => graphicsData.overall;
        public int GraphicsGetAo => graphicsData.ambientOcclusion;
        public int GraphicsGetAa => graphicsData.antiAliasing;
        public int GraphicsGetVSync => graphicsData.vSync;
        public int GraphicsGetFpsLimit => graphicsData.FpsLimit;
        public float GraphicsGetFov => graphicsData.Fov;
        #endregion
        
        /// <summary>
        /// Copies the eight values into graphicsData and saves each under its pref key without
        /// applying them; of these, only the frame limit is put into effect in this class, by
        /// Graphics_SetFpsLimit, which this method does not call.
        /// </summary>
        public void Graphics_SetChange(int res, int fs, int over, int ao, int aa, int vsync, int fpsLimit, float fov)
        {
            graphicsData.resolution = res;
            graphicsData.fullScreen = fs;
            graphicsData.overall = over;
            graphicsData.ambientOcclusion = ao;
            graphicsData.antiAliasing = aa;
            graphicsData.vSync = vsync;

            graphicsData.FpsLimit = fpsLimit;
            graphicsData.Fov = fov;
            
            PlayerPrefs.SetInt("PlayerPrefGraphicsResolution", graphicsData.resolution);
            PlayerPrefs.SetInt("PlayerPrefGraphicsFullScreen", graphicsData.fullScreen);
            PlayerPrefs.SetInt("PlayerPrefGraphicsOverall2", graphicsData.overall);
            PlayerPrefs.SetInt("PlayerPrefGraphicsAo", graphicsData.ambientOcclusion);
            PlayerPrefs.SetInt("PlayerPrefGraphicsAa", graphicsData.antiAliasing);
            PlayerPrefs.SetInt("PlayerPrefGraphicsVSync", graphicsData.vSync);
            
            PlayerPrefs.SetInt("PlayerPrefLimitFps", graphicsData.FpsLimit);
            PlayerPrefs.SetFloat("PlayerPrefFov", graphicsData.Fov);
        }

        /// <summary>
        /// Maps the stored index to Application.targetFrameRate: 0 gives -1, 1 gives 30, 2 gives 60
        /// and 3 gives 120. Any other index matches no branch and keeps the -1 set on the first
        /// line.
        /// </summary>
        public void Graphics_SetFpsLimit()
        {
            Application.targetFrameRate = -1; // unlimited.

            if (graphicsData.FpsLimit == 0) // Unlimited.
            {
                Application.targetFrameRate = -1; // unlimited.
            }
            else if (graphicsData.FpsLimit == 1) // 30.
            {
                Application.targetFrameRate = 30;
            }
            else if (graphicsData.FpsLimit == 2) // 60.
            {
                Application.targetFrameRate = 60;
            }
            else if (graphicsData.FpsLimit == 3) // 120
            {
                Application.targetFrameRate = 120;
            }
        }
        #endregion
        
        #region General Settings
        [Tooltip("Stores general game settings.")]
        [SerializeField] private GameSettingsData _gameSettingsData;

        #region Getters
        /// <summary>
        /// Each getter returns the int held in _gameSettingsData, which keeps its inspector
        /// defaults until MiscSettings_LoadSavedData runs two seconds after Start.
        /// </summary>
        public int MiscGetShowXp => _gameSettingsData.ShowXp;
        public int MiscGetAutoItemDrag => _gameSettingsData.AutoItemDrag;
        public int MiscGetHourFormat => _gameSettingsData.HourFormat;
        public int MiscGetOnlineRegion => _gameSettingsData.OnlineRegion;
        public int MiscGetAutoSave => _gameSettingsData.AutoSave;
        public int MiscGetTutorialEnabled => _gameSettingsData.TutorialEnabled;
        public int MiscGetVehicleControlLegacy => _gameSettingsData.VehicleControlLegacy;
        public int MiscGetInvertScroll => _gameSettingsData.InvertScroll;
        #endregion
        
        /// <summary>
        /// showXp marks whether the seven general settings were saved: if it exists, all seven are
        /// read; otherwise the current values seed the prefs. The tutorial flag is checked under
        /// its own key, TutorialEnabledMenu, so it is loaded or seeded independently of the other
        /// seven.
        /// </summary>
        private void MiscSettings_LoadSavedData()
        {
            if (PlayerPrefs.HasKey("showXp"))
            {
                _gameSettingsData.ShowXp = PlayerPrefs.GetInt("showXp");
                _gameSettingsData.AutoItemDrag = PlayerPrefs.GetInt("AutoItemDrag");
                _gameSettingsData.HourFormat = PlayerPrefs.GetInt("HourFormat");
                _gameSettingsData.OnlineRegion = PlayerPrefs.GetInt("OnlineRegion");
                _gameSettingsData.AutoSave = PlayerPrefs.GetInt("AutoSave");
                _gameSettingsData.VehicleControlLegacy = PlayerPrefs.GetInt("VehicleControlLegacy");
                _gameSettingsData.InvertScroll = PlayerPrefs.GetInt("InvertScroll");
            }
            else
            {
                PlayerPrefs.SetInt("showXp", _gameSettingsData.ShowXp);
                PlayerPrefs.SetInt("AutoItemDrag", _gameSettingsData.AutoItemDrag);
                PlayerPrefs.SetInt("HourFormat", _gameSettingsData.HourFormat);
                PlayerPrefs.SetInt("OnlineRegion", _gameSettingsData.OnlineRegion);
                PlayerPrefs.SetInt("AutoSave", _gameSettingsData.AutoSave);
                PlayerPrefs.SetInt("VehicleControlLegacy", _gameSettingsData.VehicleControlLegacy);
                PlayerPrefs.SetInt("InvertScroll", _gameSettingsData.InvertScroll);
            }
            
            if (PlayerPrefs.HasKey("TutorialEnabledMenu"))
            {
                _gameSettingsData.TutorialEnabled = PlayerPrefs.GetInt("TutorialEnabledMenu");
            }
            else
            {
                PlayerPrefs.SetInt("TutorialEnabledMenu", _gameSettingsData.TutorialEnabled);
            }
        }
        
        /// <summary>
        /// Overwrites all eight settings and saves each one. vehicleControlType is stored in
        /// VehicleControlLegacy, and the tutorial flag is saved under TutorialEnabledMenu, the same
        /// key the loader reads.
        /// </summary>
        public void MiscSettings_SetSavedData(int showXp, int autoItemDrag, int hourFormat, int onlineRegion, int autoSave, int tutorialEnabled, int vehicleControlType, int invertScroll)
        {
            _gameSettingsData.ShowXp = showXp;
            _gameSettingsData.AutoItemDrag = autoItemDrag;
            _gameSettingsData.HourFormat = hourFormat;
            _gameSettingsData.OnlineRegion = onlineRegion;
            _gameSettingsData.AutoSave = autoSave;
            _gameSettingsData.TutorialEnabled = tutorialEnabled;
            _gameSettingsData.VehicleControlLegacy = vehicleControlType;
            _gameSettingsData.InvertScroll = invertScroll;
            
            PlayerPrefs.SetInt("showXp", _gameSettingsData.ShowXp);
            PlayerPrefs.SetInt("AutoItemDrag", _gameSettingsData.AutoItemDrag);
            PlayerPrefs.SetInt("HourFormat", _gameSettingsData.HourFormat);
            PlayerPrefs.SetInt("OnlineRegion", _gameSettingsData.OnlineRegion);
            PlayerPrefs.SetInt("AutoSave", _gameSettingsData.AutoSave);
            PlayerPrefs.SetInt("TutorialEnabledMenu", _gameSettingsData.TutorialEnabled);
            PlayerPrefs.SetInt("VehicleControlLegacy", _gameSettingsData.VehicleControlLegacy);
            PlayerPrefs.SetInt("InvertScroll", _gameSettingsData.InvertScroll);
        }
        
        // For the networking menu:
        public void MiscSettings_SetOnlineRegionOnly(int onlineRegion)
        {
            // Changes only the region and its pref, leaving the other settings untouched.
            _gameSettingsData.OnlineRegion = onlineRegion;
            PlayerPrefs.SetInt("OnlineRegion", _gameSettingsData.OnlineRegion);
        }
        
        public void MiscSettings_SetTutorial(int toggle)
        {
            // Uses the same key as the loader, so the change survives a restart.
            _gameSettingsData.TutorialEnabled = toggle;
            PlayerPrefs.SetInt("TutorialEnabledMenu", _gameSettingsData.TutorialEnabled);
        }
        
        #endregion
        #endregion
        
        #region Park Related
        [Header("======== PARK DLC")]
        [Tooltip("This should never change, either enable it to upload or not.")]
        [SerializeField] private bool _isParkDlcOriginal;
        
        [Tooltip("This will change in real time, in case the client is playing with a host.")]
        [SerializeField] private bool _isParkDlcSharing; 

        /// <summary>
        /// True when either flag is set, so SetParkDlcWorkingToggle can grant access at runtime but
        /// can never take away _isParkDlcOriginal.
        /// </summary>
        public bool IsParkDlcEnabled => _isParkDlcOriginal || _isParkDlcSharing;

        public void SetParkDlcWorkingToggle(bool toggle) => _isParkDlcSharing = toggle;
        #endregion

        #region Unity Functions
        /// <summary>
        /// Paired with OnDisable, so the log handler is attached only while this component is
        /// enabled and is detached before the component is destroyed.
        /// </summary>
        private void OnEnable()
        {
            Application.logMessageReceived += HandleLog;
        }

        private void OnDisable()
        {
            Application.logMessageReceived -= HandleLog;
        }

        /// <summary>
        /// A second copy destroys its whole game object and returns before touching Instance or the
        /// UI. The surviving instance persists across scene loads, fixes the version string, clears
        /// the debug text, writes the version label and, in the editor, turns cheats on.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }
            
            Instance = this;
            DontDestroyOnLoad(this.gameObject);

            GameVersionTxt = _useVersionToShow ? _versionToShow :  Application.version;
            
            uiDebugMessages.text = string.Empty;
            // Called only after GameVersionTxt is assigned, because the label is built from it.
            UpdateGameVersion(string.Empty);

            if (Application.isEditor)
            {
                _cheatEnabled = true;
            }
        }
        
        /// <summary>
        /// Shows the canvas and starts localization loading at once, then defers the settings
        /// loaders: graphics after one second, audio and general settings after two. Invoke finds
        /// these private methods by name, and nameof keeps those names in step with the
        /// declarations.
        /// </summary>
        private void Start()
        {
            uiCanvas.SetActive(true);

            languageInfo.Language_LoadLocalization();

            Invoke(nameof(Graphics_LoadSavedData), 1f);
            Invoke(nameof(Audio_LoadSavedData), 2f); // Wait a bit for data to load and sound to be set correctly.
            Invoke(nameof(MiscSettings_LoadSavedData), 2f);
        }
        #endregion
        
        #region NEW STORY
        /// <summary>
        /// Both flags come from the inspector; only the running flag has a setter, so the setup
        /// flag stays fixed for the session.
        /// </summary>
        public bool IsItTheNewStory => _isNewStorySetup;
        public bool IsNewStoryRunning => _isNewStoryRunning;
        public void SetNewStoryRunning(bool toggle) => _isNewStoryRunning = toggle;
        #endregion
        
        #region ConsoleLogging
        /// <summary>
        /// Prepends each message so the newest appears on top. Errors are wrapped in a red color
        /// tag and followed by a line-break tag, while other log types get a newline. Stack traces
        /// are ignored, and once the text exceeds 10000 characters it is cleared entirely rather
        /// than trimmed.
        /// </summary>
        private void HandleLog(string logString, string stackTrace, LogType type)
        {
            if (type == LogType.Error)
            {
                uiDebugMessages.text = "<color=red>" + logString + "</color><br>" + uiDebugMessages.text;
            }
            else
            {
                uiDebugMessages.text = logString + "\n" + uiDebugMessages.text;
            }

            if (uiDebugMessages.text.Length > 10000)
            {
                ClearUiLogs();
            }
        }
        
        public GameObject GetUiDebugCoreMsgs => uiDebugCoreMsgs;
        
        public void ClearUiLogs() => uiDebugMessages.text = string.Empty;
        
        public void UpdateGameVersion(string extraTxt)
        {
            // Builds the label from an optional Demo prefix, the version, a space and extraTxt;
            // for example, version 1.2 with an empty extraTxt gives '1.2 ' with a trailing space.
            uiGameVersion.text = ( (isGameDemo ? "Demo " : "") + GameVersionTxt + " " + extraTxt);
        }

        public void GameVersionTextToggle()
        {
            // Flips the label's game object between active and inactive.
            uiGameVersion.gameObject.SetActive(!uiGameVersion.gameObject.activeSelf);
        }
        #endregion
    }
}
