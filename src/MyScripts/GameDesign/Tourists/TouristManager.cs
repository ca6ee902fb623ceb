/*
 * Runs the daily tourist visit. Start builds a fixed pool of inactive tourist objects and a list
 * of random names. Arrival is checked 6 seconds after Start and again on each
 * GameManager.OnDayPassed. Every frame, the game clock is compared with the arrival and leave
 * hours: boats go to the beach an hour before arrival and back an hour after the leave time, and
 * pooled tourists are activated one by one in a coroutine. The flags touristsWillSpawn,
 * boatsSetToBeach and touristsSetToBeach make each step fire once per day; BoatsSetToHome clears
 * all three. In multiplayer, only the master client drives the schedule, and a castOnline argument
 * decides whether a call is also forwarded through GameManager's online methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameCamera;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Island;
using MyScripts.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

namespace MyScripts.GameDesign.Tourists
{
    public class TouristManager : JokerBehaviour
    {
        /// <summary>
        /// Set by the first instance whose Awake runs; later copies destroy their own GameObject.
        /// </summary>
        public static TouristManager Instance { get; private set; }

        [Header("======== DEBUG")]
        [Tooltip("Force tourists to come even if you don't have the quest ready.")]
        [SerializeField] private bool debugForceTouristsCome;
        [Tooltip("Disable tourists for demo.")]
        [SerializeField] private bool debugDisableTouristsForDemo;
        [Header("======== SETUP")]
        [Tooltip("Quest required to get tourism started.")]
        [SerializeField] private int questIdToEnableTourism = 2;
        [Tooltip("Tells if this day, at a given time, the tourists will come (spawn).")]
        [SerializeField] private bool touristsWillSpawn;
        [Tooltip("This will be the time that tourists will spawn from the ship. 24h format")]
        [SerializeField, Range(0, 23)] private float timeForTouristsToCome = 6f;
        [Tooltip("This will be the time that tourists will go back to the ship. 24h format")]
        [SerializeField, Range(0, 23)] private float timeForTouristsToLeave = 17f;
        [Tooltip("This will be the time that tourists will go back to the ship. 24h format")]
        [SerializeField, Range(0, 23)] private float _timeForTouristsToLeavePark = 22f;
        [Tooltip("Maximum of tourists that can stay at the island.")]
        [SerializeField] private int maxNumberOfTourists = 40;
        [Tooltip("Prefabs to create tourists in the game.")]
        [SerializeField] private GameObject[] touristsPrefabs;

        [Header("======== NAMES")]
        [SerializeField] private string[] _touristsFirstName;
        [SerializeField] private string[] _touristsSurname;
        [SerializeField, ReadOnly] private string[] _touristNamesAvailable;
        [Tooltip("To send over network.")]
        [SerializeField, ReadOnly] private string _touristNamesIdsList;

        [Header("======== BOATS DATA")]
        [SerializeField] private TouristBoat[] touristBoats;

        [Header("======== TOURISTS DATA")]
        [Tooltip("Place where tourists consider as home to go back to, at player island.")]
        [SerializeField] private Transform playerIslandHomePosition;
        [Tooltip("First place that tourists will go to player island.")]
        [SerializeField] private Transform playerIslandFirstDestination;
        [Tooltip("How many tourists will arrive at the day, based on player fame?")]
        [SerializeField, ReadOnly] private int touristsToArrive;
        [Tooltip("The game will change where tourists should spawn, based on player position.")]
        [SerializeField, ReadOnly] private Transform temporaryPlaceToSpawn;
        [Tooltip("Tourists that will be spawned according to player location (home or town).")]
        [SerializeField,ReadOnly] private GameObject[] touristsPooling;
        [SerializeField,ReadOnly] private TouristController[] touristsList;
        [Tooltip("It tells when boats should go to the beach (graphics and animation only, tourists do not depends on this).")]
        [SerializeField, ReadOnly] private bool boatsSetToBeach;
        [Tooltip("It will tell when tourists should spawn to the beach")]
        [SerializeField, ReadOnly] private bool touristsSetToBeach;

        [Header("======== NEW ISLANDS")]
        [Tooltip("Places on the beach that tourists can go (they will search for these places).")]
        [SerializeField] private TouristBeachPlace[] _beachPlacesAtIsland01;
        [Tooltip("Places on the beach that tourists can go (they will search for these places).")]
        [SerializeField] private TouristBeachPlace[] _beachPlacesAtIsland02;
        [Tooltip("Places that tourists can sit, built by players.")]
        [SerializeField] private List<TouristBeachPlace> _customPlacesToSit;
        [Header("======== HARD CHECK ON TOURISTS")]
        [SerializeField, ReadOnly] private int _timesWentToBeach;
        [SerializeField, ReadOnly] private int _timesWentHome;
        
        private GameManager gameManager;
        /// <summary>
        /// Read in Start from saved world data. Id 0 selects the first island's beach places and
        /// any other id selects the second.
        /// </summary>
        private int _islandIdChosen;
        /// <summary>
        /// The effective leave hour, either the normal or the park value, recomputed before each
        /// arrival.
        /// </summary>
        private float _realTimeToLeave;
        
        public TouristController[] GetTouristsList => touristsList;
        public TouristBeachPlace[] GetBeachPlacesToRelax => _islandIdChosen == 0 ? _beachPlacesAtIsland01 : _beachPlacesAtIsland02;
        public List<TouristBeachPlace> GetCustomPlacesToSit => _customPlacesToSit;

        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            // The integer Random.Range excludes its maximum, so with 40 the count lands between 35
            // and 40.
            touristsToArrive = UnityEngine.Random.Range(maxNumberOfTourists - 5, maxNumberOfTourists + 1);
        }

        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps the static events from calling
            // a disabled or destroyed manager.
            GameManager.OnDayPassed += OnDayPass;
            GameManager.OnGameReadyToPlay += SearchPlacesToRelax;
        }

        private void OnDisable()
        {
            GameManager.OnDayPassed -= OnDayPass;
            GameManager.OnGameReadyToPlay -= SearchPlacesToRelax;
        }

        private void Start()
        {
            gameManager = GameManager.Instance;
            
            _islandIdChosen = gameManager.GetSavedDataWorld.GetStartingIslandId;
            
            PrepareTouristsPooling();
            PrepareTouristsNames();

            // The first arrival check is delayed 6 seconds; later checks come from OnDayPass.
            Invoke(nameof(TouristArrivalCheck), 6f);
            
            // Only the chosen island's beach places stay active.
            for (int i = 0; i < _beachPlacesAtIsland01.Length; i++)
            {
                _beachPlacesAtIsland01[i].gameObject.SetActive(_islandIdChosen == 0);
            }
            
            for (int i = 0; i < _beachPlacesAtIsland02.Length; i++)
            {
                _beachPlacesAtIsland02[i].gameObject.SetActive(_islandIdChosen == 1);
            }
            
            CheckRealTimeForTouristsToLeave();
        }

        private void Update()
        {
            HandleBoats();
            HandleTourists();
        }

        private void OnDayPass()
        {
            TouristArrivalCheck();
        }

        /// <summary>
        /// Rebuilds the list of player-built seats on OnGameReadyToPlay. After clearing the list,
        /// it keeps only TouristBeachPlace objects tagged PropNormal whose PropComponentDecoration
        /// reports GetIsChair. FindObjectsOfType only returns active objects.
        /// </summary>
        public void SearchPlacesToRelax()
        {
            _customPlacesToSit.Clear();
            TouristBeachPlace[] placesCast = FindObjectsOfType<TouristBeachPlace>();
            for (var i = 0; i < placesCast.Length; i++)
            {
                if (placesCast[i].CompareTag("PropNormal"))
                {
                    PropComponentDecoration propCast = placesCast[i].GetComponent<PropComponentDecoration>();
                    if(propCast == null) continue;
                    
                    if (propCast.GetIsChair)
                    {
                        _customPlacesToSit.Add(placesCast[i]);
                    }
                }
            }
        }

        /// <summary>
        /// With the default values, this yields 17, or 22 when ParkManager reports a park
        /// attraction.
        /// </summary>
        private void CheckRealTimeForTouristsToLeave()
        {
            _realTimeToLeave = timeForTouristsToLeave;

            if (MyScripts.GameDesign.Park.ParkManager.Instance.IsThereParkAttraction)
            {
                _realTimeToLeave = _timeForTouristsToLeavePark;
            }
        }

        
        /// <summary>
        /// Creates every tourist up front, so arrivals only toggle existing objects. Each one
        /// starts at the home position and is deactivated right after PrepareAndSetup, which
        /// receives its index as id.
        /// </summary>
        private void PrepareTouristsPooling()
        {
            touristsPooling = new GameObject[maxNumberOfTourists];
            touristsList = new TouristController[maxNumberOfTourists];

            var playerSex = 0;
            for (var i = 0; i < maxNumberOfTourists; i++)
            {
                Vector3 posHome = playerIslandHomePosition.position;

                // playerSex cycles through the prefabs in turn, so with two prefabs the tourists
                // alternate 0, 1, 0, 1.
                GameObject createTourist = Instantiate(touristsPrefabs[playerSex], posHome, Quaternion.identity);
                createTourist.name = $"Tourist_ID_{i}";

                touristsPooling[i] = createTourist;
                touristsList[i] = createTourist.GetComponent<TouristController>();
                touristsList[i].PrepareAndSetup(i, posHome);
                touristsPooling[i].SetActive(false);

                playerSex++;
                if (playerSex >= touristsPrefabs.Length)
                {
                    playerSex = 0;
                }
            }

            // Spawning defaults to the first island destination.
            temporaryPlaceToSpawn = playerIslandFirstDestination;
        }

        // Handle boats
        private void HandleBoats()
        {
            // Clients that are not master return here, so only the master or a single player moves
            // the boats.
            if (IsMultiplayer && !IsMasterClient) return;
            if (!touristsWillSpawn) return;
            
            // The window is widened by an hour on each side. With defaults of 6 and 17, boats head
            // to the beach at any time from 5 to 18 and go home once the clock passes 18. The flag
            // keeps each call to one per day.
            if (gameManager.GetCurrentTime >= timeForTouristsToCome - 1f
                && gameManager.GetCurrentTime <= _realTimeToLeave + 1f
                && !boatsSetToBeach)
            {
                BoatsSetToBeach(true);
            }
            else if (gameManager.GetCurrentTime > _realTimeToLeave + 1f && boatsSetToBeach)
            {
                BoatsSetToHome(true);
            }
        }

        // Handle tourists
        private void HandleTourists()
        {
            if (IsMultiplayer && !IsMasterClient) return;
            if (!touristsWillSpawn) return;
            
            // Spawns tourists only between the arrival and leave hours.
            if (gameManager.GetCurrentTime >= timeForTouristsToCome
                && gameManager.GetCurrentTime <= _realTimeToLeave
                && !touristsSetToBeach)
            {
                // StartCoroutine runs the body up to its first yield at once, so
                // touristsSetToBeach is already true next frame and no second coroutine starts.
                StartCoroutine(TouristsSetToIsland(touristsToArrive, true));
            }
        }

        // This will check if tourists can come or not, based on game days
        private void TouristArrivalCheck()
        {
            // Arrivals are skipped unless the debug flag is set, the game is a demo or
            // multiplayer, a new story is running, or the quest questIdToEnableTourism is
            // completed.
            if (!debugForceTouristsCome && !IsGameDemo && !IsMultiplayer
               && !CoreManager.Instance.IsNewStoryRunning
                && !gameManager.Quest_CheckIfHasQuestCompleted(questIdToEnableTourism))
            {
                Debug.Log("No tourists today, the player did not solve the Pier quest yet.");
                return;
            }

            Debug.Log($"Tourists times Went To Beach: {_timesWentToBeach}");
            Debug.Log($"Tourists times Went To Home: {_timesWentHome}");
            
            // Clients that are not master stop after the log lines and never schedule arrivals
            // themselves.
            if (IsMultiplayer && !IsMasterClient) return;

            if (IsGameDemo && debugDisableTouristsForDemo) return;

            // Redraws the day's arrival count in the same 35-to-40 range as Awake, with a maximum
            // of 40.
            touristsToArrive = UnityEngine.Random.Range(maxNumberOfTourists - 5, maxNumberOfTourists + 1);
            if (touristsToArrive > maxNumberOfTourists) touristsToArrive = maxNumberOfTourists;

            // When the stored general stat at index 7 is below today's count, the TouristsRecord
            // stat is raised to that count.
            if (gameManager.GetSavedDataPlayer.GetGeneralStats[7] < touristsToArrive)
            {
                gameManager.PlayerSetStats(PlayerStat.TouristsRecord, touristsToArrive);
            }

            // Clearing touristsSetToBeach lets HandleTourists start a new spawn, and
            // touristsWillSpawn enables both frame handlers.
            touristsSetToBeach = false;
            touristsWillSpawn = true;
        }
        
        
        /// <summary>
        /// touristsQty must not exceed maxNumberOfTourists, since it indexes the pool directly.
        /// </summary>
        public IEnumerator TouristsSetToIsland(int touristsQty, bool castOnline)
        {
            if (IsMultiplayer && castOnline)
            {
                gameManager.Online_Tourist_SetToIsland(touristsQty);
            }
            
            // Recomputed here so a park attraction added since Start extends today's stay.
            CheckRealTimeForTouristsToLeave();
            
            // Set before the first yield, which stops HandleTourists from restarting this
            // coroutine.
            touristsSetToBeach = true;
            _timesWentToBeach++;
            
            for (var i = 0; i < touristsQty; i++)
            {
                touristsPooling[i].SetActive(true);

                Vector3 posHome = playerIslandHomePosition.position;

                // Each tourist starts at temporaryPlaceToSpawn and receives the leave and arrival
                // hours. Between tourists, gameManager.CoroutineShortWait staggers the spawns.
                touristsList[i].SetTouristToIsland(temporaryPlaceToSpawn.position, _realTimeToLeave, timeForTouristsToCome);
                
                VfxSystem.Instance.CallVFx(3, posHome, Quaternion.identity, false);
                
                yield return gameManager.CoroutineShortWait;
            }
            
            yield return new WaitForFixedUpdate();
        }

        public void BoatsSetToBeach(bool castOnline)
        {
            for (var i = 0; i < touristBoats.Length; i++)
            {
                touristBoats[i].SetToBeach();
            }

            boatsSetToBeach = true;
            
            if (IsMultiplayer && castOnline)
            {
                gameManager.Online_Tourist_BoatDestiny(0);
            }
        }

        public void BoatsSetToHome(bool castOnline)
        {
            for (var i = 0; i < touristBoats.Length; i++)
            {
                touristBoats[i].SetToHome();
            }

            // Clears all three flags, ending the day's cycle until the next TouristArrivalCheck.
            boatsSetToBeach = false;
            touristsSetToBeach = false;
            touristsWillSpawn = false;
            _timesWentHome++;
            
            if (IsMultiplayer && castOnline)
            {
                gameManager.Online_Tourist_BoatDestiny(1);
            }
        }

        /// <summary>
        /// Single-player only: it disables every active pooled tourist, then sends the boats home
        /// without a network cast.
        /// </summary>
        public void DisableAllTourists()
        {
            if (IsMultiplayer) return;
            
            for (var i = 0; i < maxNumberOfTourists; i++)
            {
                if (touristsPooling[i].activeSelf)
                {
                    touristsList[i].DisableTourist(false);
                }
            }
            BoatsSetToHome(false);
        }

        private string GetRandomTouristName()
        {
            return _touristsFirstName[UnityEngine.Random.Range(0, _touristsFirstName.Length)] + " "
                   + _touristsSurname[UnityEngine.Random.Range(0, _touristsSurname.Length)];
        }

        private void PrepareTouristsNames()
        {
            // Draws one random name per pool slot; duplicates are possible. The comma-joined list
            // built here is what the Tooltip marks for sending.
            _touristNamesAvailable = new string[maxNumberOfTourists];
            for (int i = 0; i < _touristNamesAvailable.Length; i++)
            {
                _touristNamesAvailable[i] = GetRandomTouristName();
                if (i == 0)
                {
                    _touristNamesIdsList = _touristNamesAvailable[i];
                }
                else
                {
                    _touristNamesIdsList += "," + _touristNamesAvailable[i];
                }
            }
        }

        /// <summary>
        /// Splits the received list on commas into a new array sized to the pool. Fewer names leave
        /// trailing nulls, while more than maxNumberOfTourists throws, and the exception is logged
        /// and rethrown. A name containing a comma would split into two entries.
        /// </summary>
        public void SetTouristNamesOverNetwork(string list)
        {
            _touristNamesIdsList = list;

            try
            {
                string[] tempNames = _touristNamesIdsList.Split(',');
                _touristNamesAvailable = new string[maxNumberOfTourists];
                for (var i = 0; i < tempNames.Length; i++)
                {
                    _touristNamesAvailable[i] = tempNames[i];
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Can't finish creating tourist names over network...");
                Console.WriteLine(e);
                throw;
            }
        }

        public string GetTouristNameById(int id)
        {
            // Only the upper bound is checked; an out-of-range id logs a warning and returns an
            // empty string.
            if (_touristNamesAvailable.Length > id)
            {
                return _touristNamesAvailable[id];
            }
            Debug.LogWarning("Tourist name is null!");
            return "";
        }
    }
}
