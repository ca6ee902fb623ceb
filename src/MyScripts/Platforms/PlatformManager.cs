/*
 * Keeps one persistent object that picks a store platform, holds the player id that platform
 * reports and records whether the copy counts as original. Awake spawns the first assigned
 * platform prefab. On the Steam side, SteamManager calls SetUserIdByPlatform once connected, which
 * stores the id, reports the platform name to CoreManager and marks the copy original. In the
 * editor or in test mode, Start marks the copy original without any platform. The platform is read
 * from which prefab fields are assigned, not from the running store.
 */
using UnityEngine;
using MyScripts.Platforms;
using MyScripts.Platforms.Steam;
using MyScripts.Platforms.Gog;
using MyScripts.Platforms.EpicStore;
using MyScripts.GameCore;
using MyScripts.Utilities;

namespace MyScripts.Platforms
{
    /// <summary>
    /// Manages the game platform connection and stored a unique id for all systems.
    /// </summary>
    public class PlatformManager : JokerBehaviour
    {
        public static PlatformManager Instance { get; private set; }

        [Header("======== DATA")]
        [Tooltip("User ID based on the platform.")]
        [SerializeField] private bool _testMode = false;
        [Tooltip("User ID based on the platform.")]
        [ReadOnly] [SerializeField] private string _uniqueUserId;
        [Tooltip("Is this an original copy of the game? LEAVE IT BLANK FOR RELEASE BUILDS, or mark true for TESTING a build version for testing only.")]
        [ReadOnly] [SerializeField] private bool _isOriginalCopy;

        [Header("======== PLATFORMS")]
        [Tooltip("Use Steam platform API.")]
        [SerializeField] private GameObject _steamPrefab;
        [Tooltip("Use GOG platform API.")]
        [SerializeField] private GameObject _gogPrefab;
        [Tooltip("Use Epic Game Store platform API.")]
        [SerializeField] private GameObject _egsPrefab;

        private void Awake()
        {
            // A second manager, such as one from a scene loaded again, destroys itself before it
            // could spawn a second platform object.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
            // The id stays empty until a platform or SetTestUserId fills it.
            _uniqueUserId = "";

            // Only one platform is spawned: Steam wins over GOG, and GOG over EGS. With none
            // assigned, nothing is spawned and GetPlatformName reports OtherPlatform.
            if (_steamPrefab != null)
            {
                Instantiate(_steamPrefab);
                return;
            }
            if (_gogPrefab != null)
            {
                Instantiate(_gogPrefab);
                return;
            }
            if (_egsPrefab != null)
            {
                Instantiate(_egsPrefab);
                return;
            }
        }

        private void Start()
        {
            Debug.Log("PLAYING VERSION: " + Application.version);

            // Editor runs and test mode skip the platform login, but both set the same flag that a
            // platform login sets.
            if (Application.isEditor || _testMode)
            {
                Debug.Log("Original copy set IN EDITOR!");
                SetOriginalCopy();
            }
            if (_testMode)
            {
                Debug.Log("==== WARNING: _testMode activated ======== ======== ======== =======");
                Debug.Log("==== WARNING: _testMode activated ======== ======== ======== =======");
                Debug.Log("==== WARNING: _testMode activated ======== ======== ======== =======");
            }
        }

        public bool IsInTestMode
        {
            get { return _testMode; }
        }

        public bool IsOriginalCopy
        {
            get { return _isOriginalCopy; }
        }

        /// <summary>
        /// These report which prefab is assigned, so they are true even before, or without, a
        /// successful connection.
        /// </summary>
        public bool PlatformIsSteam
        {
            get { return _steamPrefab != null; }
        }

        public bool PlatformIsGog
        {
            get { return _gogPrefab != null; }
        }

        public bool PlatformIsEgs
        {
            get { return _egsPrefab != null; }
        }

        /// <summary>
        /// Set a new test Id manually.
        /// </summary>
        public void SetTestUserId(string newUserId)
        {
            Debug.Log("New TEST USER ID SET!");
            _uniqueUserId = newUserId;
        }

        /// <summary>
        /// Set a new user unique Id given by the game platform.
        /// </summary>
        public void SetUserIdByPlatform(string newUserId)
        {
            // The id is stored before the platform branch, so it is kept even with no prefab
            // assigned. In that case no version is reported and the copy is not marked original.
            _uniqueUserId = newUserId;

            if (PlatformIsSteam)
            {
                Debug.Log("New PLATFORM USER ID SET (Steam): " + _uniqueUserId);
                CoreManager.Instance.UpdateGameVersion("Steam");
                SetOriginalCopy();
                return;
            }
            if (PlatformIsGog)
            {
                Debug.Log("New PLATFORM USER ID SET (GoG): " + _uniqueUserId);
                CoreManager.Instance.UpdateGameVersion("GoG");
                SetOriginalCopy();
                return;
            }
            if (PlatformIsEgs)
            {
                Debug.Log("New PLATFORM USER ID SET (Epic Game Store): " + _uniqueUserId);
                SetOriginalCopy();
                CoreManager.Instance.UpdateGameVersion("EGS");
                return;
            }
        }

        /// <summary>
        /// Only ever sets the flag to true, so once marked original a copy stays so for the
        /// session.
        /// </summary>
        private void SetOriginalCopy()
        {
            Debug.Log("---------------------------------------------------------");
            if (_testMode)
            {
                Debug.Log("This a TEST mode copy of the game.");
            }
            else
            {
                Debug.Log("This is an original game copy! Thank you.");
            }
            Debug.Log("---------------------------------------------------------");
            _isOriginalCopy = true;
        }

        /// <summary>
        /// Get a PC unique ID related to the platform.
        /// </summary>
        public string GetUserId()
        {
            return _uniqueUserId;
        }

        /// <summary>
        /// Get the actual platform the player uses to play.
        /// </summary>
        public string GetPlatformName()
        {
            // Checked in the order Steam, EGS, GOG.
            if (PlatformIsSteam)
            {
                return "Steam";
            }
            else if (PlatformIsEgs)
            {
                return "EGS";
            }
            else if (PlatformIsGog)
            {
                return "GOG";
            }
            else
            {
                return "OtherPlatform";
            }
        }
    }
}
