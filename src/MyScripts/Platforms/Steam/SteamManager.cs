/*
 * Starts the Steam client for the chosen app id, passes the Steam user id to PlatformManager, and
 * unlocks Steam achievements when AchievementsManager raises one. Start calls
 * InitiateSteamPlatform, which retries every five seconds until the client is valid. Only then
 * does Update begin running callbacks. OnEnable hooks the achievement events, and OnDisable on the
 * live instance unhooks them and shuts the client down.
 */
using UnityEngine;
using Steamworks;
using Steamworks.Data;
using MyScripts.GameCore;
using MyScripts.Utilities;
using MyScripts.Achievements;
using MyScripts.Platforms;
using MyScripts.Platforms.Steam;

namespace MyScripts.Platforms.Steam
{
    /// <summary>
    /// Setup steam, connect the platform user, and other steam features.
    /// </summary>
    public class SteamManager : JokerBehaviour
    {
        [Header("======== SETTINGS")]
        [SerializeField] private bool _useKickstarterVersion = false;
        /// <summary>
        /// Steam app ids; InitiateSteamPlatform decides which one is used.
        /// </summary>
        [SerializeField] private uint _fullGameId = 0;
        [SerializeField] private uint _demoGameId = 0;
        [SerializeField] private uint _kickstarterGameId = 0;
        /// <summary>
        /// Gate for Update; stays false until Init succeeds.
        /// </summary>
        [ReadOnly] [SerializeField] private bool _steamInitialized = false;
        [Header("======== INITIALIZED")]
        [ReadOnly] [SerializeField] private string _mySteamUserId;

        public static SteamManager Instance { get; private set; }

        public void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            InitiateSteamPlatform();
        }

        private void OnEnable()
        {
            AchievementsManager.OnAchievementCall += OnAchievementCheck;
            SteamUserStats.OnAchievementProgress += OnAchievementChanged;
        }

        /// <summary>
        /// Disable all callbacks.
        /// </summary>
        private void OnDisable()
        {
            AchievementsManager.OnAchievementCall -= OnAchievementCheck;
            SteamUserStats.OnAchievementProgress -= OnAchievementChanged;

            // A duplicate destroyed in Awake also gets OnDisable. This check keeps it from
            // clearing the singleton or shutting down the client the live instance owns.
            if (Instance != this)
            {
                return;
            }

            Instance = null;
            SteamClient.Shutdown();
        }

        /// <summary>
        /// Initiate Steam connection and attach the user ID.
        /// </summary>
        private void InitiateSteamPlatform()
        {
            Debug.Log("Trying to use STEAM...");

            uint gameId;
            // The _useKickstarterVersion flag overrides the demo check: when set,
            // _kickstarterGameId is used for every build. Otherwise CoreManager.IsGameDemo picks
            // the demo or full id.
            if (!_useKickstarterVersion)
            {
                if (CoreManager.Instance.IsGameDemo)
                {
                    gameId = _demoGameId;
                }
                else
                {
                    gameId = _fullGameId;
                }
            }
            else
            {
                gameId = _kickstarterGameId;
            }

            try
            {
                SteamClient.Init(gameId, asyncCallbacks: true);
                // An invalid client is turned into an exception so it takes the same retry path as
                // a failed Init.
                if (!SteamClient.IsValid)
                {
                    Debug.LogError("Steam client not valid!");
                    throw new System.Exception();
                }

                _steamInitialized = true;
                _mySteamUserId = SteamClient.SteamId.ToString();
                Debug.Log("Steam running!");
                // Needs PlatformManager.Instance to exist; this call is what sets the platform
                // user id and the original copy flag.
                PlatformManager.Instance.SetUserIdByPlatform(_mySteamUserId);
                // Requests the player's stats so the achievement list read by OnAchievementCheck
                // reflects the server.
                SteamUserStats.RequestCurrentStats();
            }
            catch
            {
                Debug.Log("Steam could not connect, trying to connect again in a few seconds...");
                // Invoke finds the method by name, so renaming InitiateSteamPlatform silently
                // stops the retries.
                Invoke("InitiateSteamPlatform", 5.0f);
            }
        }

        private void Update()
        {
            if (!_steamInitialized)
            {
                return;
            }

            // DEBUG: reset achievements
            if (CoreManager.Instance.IsCheatEnabled && Input.GetKeyDown(KeyCode.O))
            {
                Achievement_ResetAll();
            }

            SteamClient.RunCallbacks();
        }

        /// <summary>
        /// If steam is initialized, we check for achievements and unlock if needed.
        /// </summary>
        private void OnAchievementCheck(AchievementId achievementId)
        {
            if (!_steamInitialized)
            {
                return;
            }

            // The enum name must equal the Steam achievement identifier exactly. An already
            // unlocked achievement returns without storing, and an unmatched name only logs.
            var achievements = SteamUserStats.Achievements;
            string aName = achievementId.ToString();
            foreach (var ac in achievements)
            {
                if (ac.Identifier == aName)
                {
                    if (!ac.State)
                    {
                        Debug.Log("Steam achievement UNLOCKED: " + aName);
                        ac.Trigger(true);
                        Achievement_SaveAll();
                    }
                    return;
                }
            }
            Debug.Log("Achievement " + achievementId.ToString() + " NOT FOUND on Steam!");
        }

        private void OnAchievementChanged(Achievement ach, int currentProgress, int progress)
        {
            if (ach.State)
            {
                Debug.Log(ach.Name + " WAS UNLOCKED!");
            }
        }

        /// <summary>
        /// DEBUG methods.
        /// </summary>
        private void Achievement_ResetAll()
        {
            Debug.Log("Steam achievements all reset!");
            // Passing true resets achievements as well as stats. StoreStats pushes the reset, and
            // RequestCurrentStats reloads the local copy.
            SteamUserStats.ResetAll(true);
            SteamUserStats.StoreStats();
            SteamUserStats.RequestCurrentStats();
        }
        private void Achievement_SaveAll()
        {
            Debug.Log("Steam achievements stored!");
            SteamUserStats.StoreStats();
        }
    }
}
