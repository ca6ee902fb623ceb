/*
 * Drives one pooled tourist NPC through a per-frame state machine keyed on touristAction, moving
 * it with a NavMeshAgent between a first waypoint, beach places or custom chairs, shops, park
 * attractions and home, within its arrival and leave times. Offline or on the multiplayer master
 * client, HandleAI picks the transitions and calls methods with castOnline true, which broadcast a
 * behaviour id or position through GameManager. Other clients get those through the events
 * subscribed in OnEnable and replay the same methods with castOnline false, so nothing is sent
 * twice. Setup runs PrepareAndSetup first, then SetTouristToIsland.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;
using UnityEngine.UI;
using MyScripts.GameCore;
using TMPro;
using MyScripts.Utilities;
using MyScripts.GameDesign.GameLogic;
using Random = UnityEngine.Random;

namespace MyScripts.GameDesign.Tourists {
    /// <summary>
    /// Tourists flagged _touristForEventsOnly return early from almost every movement and behaviour
    /// method, and HandleAI pins their agent speed at zero. They only pose and animate through
    /// GameEventSet and GameEventChange.
    /// </summary>
    public class TouristController : JokerBehaviour {
        /// <summary>
        /// The first two debug toggles are polled and cleared in HandleAI only on the offline or
        /// master path. They also only fire when the tourist is inside its time window and is
        /// WalkingRandomly or Relaxing, so setting one at another moment waits until those
        /// conditions hold.
        /// </summary>
        [Header("======== DEBUG")]
        [Tooltip("Make the tourist force to search a beach place (run time only)")]
        [SerializeField] private bool debugSearchBeachPlace;
        [Tooltip("Make the tourist force to go to first waypoint(run time only)")]
        [SerializeField] private bool debugForceFirstWaypoint;
        [Tooltip("If set to true, it will always buy an item after inspecting")]
        [SerializeField] private bool debugForceBuyItem;
        [Tooltip("Show extra logs about this tourist.")]
        [SerializeField] private bool debugShowExtraLogs;
        [Header("======== PARK")]
        [Tooltip("Tourists will first buy a ticket before going to rides.")]
        [SerializeField] private bool _hasParkTicket;
        [Header("======== EXCLUSIVE TO EVENTS")]
        [Tooltip("If this tourists will be used for a single event, created by the prefab there.")]
        [SerializeField] private bool _touristForEventsOnly;
        [Tooltip("In case this tourist needs to animate during an event.")]
        [SerializeField] private int _eventsAnimId = -1;
        
        [Header("======== SETUP")][Tooltip("It will be auto set.")]
        [ReadOnly][SerializeField] private string _myTouristName;
        [Tooltip("Gender set manually.")]
        [SerializeField] private int _gender;
        [Tooltip("Generated when first created by the pooling system.")]
        [ReadOnly][SerializeField] private int _touristId;
        [Tooltip("Can this npc move?")]
        [ReadOnly][SerializeField] private bool isControllable;
        [Tooltip("What is the current action of this tourist?")]
        [ReadOnly][SerializeField] private TouristAction touristAction;
        [Tooltip("What time should the NPC arrive.")]
        [ReadOnly][SerializeField] private float _timeArriving;
        [Tooltip("What time should the NPC go back home.")]
        [ReadOnly][SerializeField] private float timeToGoBackHome;
        [Tooltip("If the tourist becomes bored, he/she can go home sooner.")]
        [ReadOnly][SerializeField] private float boredomLevel;
        [Tooltip("How fast should the boredom level increase?")]
        [Range(0.1f, 2f)][SerializeField] private float boredIncreaseFactor = 0.5f;
        [Header("======== SHOPPING")]
        [Tooltip("If there is a shop to go, it will be set here.")]
        [ReadOnly][SerializeField] private PropComponentShop propShopTarget;
        [Tooltip("Minimum chance of buying an item, 0 to 100%. Decoration factors can increase this value.")]
        [Range(1, 100)][SerializeField] private float shopMinChanceToBuy = 5f;
        [Tooltip("Max chance of buying an item, 0 to 100%. Decoration factors will NOT IMPACT this value.")]
        [Range(1, 100)][SerializeField] private float shopMaxChanceToBuy = 90f;
        [Tooltip("Minimum amount of items that a tourist can buy.")]
        [Range(1, 10)][SerializeField] private int shopMinQtyToBuy = 1;
        [Tooltip("Maximum amount of items that a tourist can buy.")]
        [Range(1, 10)][SerializeField] private int shopMaxQtyToBuy = 5;
        [Tooltip("Each given timer here the tourist will try to buy the item, with a random factor.")]
        [SerializeField] private float shopInspectBuyingTimer = 3f;
        [Tooltip("After checking a store, this tourist will not want to go back for a given time.")]
        [SerializeField] private float shopWaitToBuyAgainTimer = 10f;
        [Tooltip("This value will change based on the decorations this tourist will find while shopping.")]
        [ReadOnly][SerializeField] private float shopChanceToBuyFactor;
        [Tooltip("Works with the buying timer.")]
        [ReadOnly] [SerializeField] private float shopCurrentInspectTimer;
        [Tooltip("After checking a store, this tourist will not want to go back for a given time.")]
        [ReadOnly] [SerializeField] private float shopWaitToBuyAgain;
        [Header("======== PLACES TO GO")]
        [Tooltip("Options of places to go to relax.")]
        [ReadOnly] [SerializeField] private TouristBeachPlace[] beachPlacesToGo;
        [Tooltip("ID in the array of beach places.")]
        [ReadOnly] [SerializeField] private int beachPlaceId;
        [Tooltip("ID in the array of chairs to sit.")]
        [ReadOnly] [SerializeField] private int _customChairToSitId;
        /// <summary>
        /// Stored by SetFirstDestinationPoint and left at -1 when the caller passes no booth id.
        /// </summary>
        [ReadOnly] [SerializeField] private int _idOfTicketBooth = -1;
        [Tooltip("Options of places to go to relax.")]
        [ReadOnly] [SerializeField] private List<TouristBeachPlace> _customChairsList;
        [Header("======== PATHFINDING")]
        [SerializeField] private NavMeshAgent navMeshAgent;
        [Tooltip("Speed that we want.")]
        [SerializeField] private float desiredSpeed;
        [Tooltip("Max moving speed.")]
        [SerializeField] private float maxVelocity = 1f;
        [Tooltip("Max distance to search for waypoints on X and Z position (here Y = Z).")]
        [SerializeField] private Vector2 wpMaxDistance;
        [Header("======== WAYPOINTS")]
        [Tooltip("Minimum time to change waypoint. If it is too low, it may increase performance. Called in Start.")]
        [Range(1, 20)][SerializeField] private float minTimeToChangeWp = 10f;
        [Tooltip("Maximum time to change waypoint. If it is too low, it may increase performance. Called in Start.")]
        [Range(1, 20)][SerializeField] private float maxTimeToChangeWp = 30f;
        [Tooltip("Original spawn place, where this npc should go back to.")]
        [ReadOnly] [SerializeField] Vector3 homePosition;
        [Tooltip("Place that this tourist will go before trying to find something to do.")]
        [ReadOnly] [SerializeField] private Vector3 touristInitialDestination;
        [Tooltip("Current destination waypoint.")]
        [ReadOnly] [SerializeField] private Vector3 wpDestination;
        [Tooltip("How long should the npc stay in the same position.")]
        [ReadOnly] [SerializeField] private float wpTimerToChange;
        [Tooltip("Min distance to consider to move the NPC to another place and change behaviour or graphics.")]
        [SerializeField] private float wpMinDistance = 1.5f;
        /// <summary>
        /// Multiplies the agent's actual velocity before it is written to the MoveSpeed animator
        /// float. For example, 0.8 m/s with a factor of 2 sends 1.6.
        /// </summary>
        [SerializeField] private float animationFixSpeed = 2f;
        [ReadOnly] [SerializeField] private float myVelocity;
        [ReadOnly] [SerializeField] private float wpDistance;
       
        /// <summary>
        /// Parameter names are hashed once so the per-frame animator calls avoid string lookups.
        /// </summary>
        private readonly int animMoveSpeed = Animator.StringToHash("MoveSpeed");
        private readonly int animAction = Animator.StringToHash("ActionId");
        [Header("======== UI")]
        [SerializeField] private GameObject uiCanvas;
        [SerializeField] private TextMeshProUGUI uiInfo;
        [SerializeField] private GameObject uiWaitingVendor;
        
        [Header("======== GRAPHICS")]
        [SerializeField] private GameObject graphicsRoot;
        [SerializeField] private SkinnedMeshRenderer faceRenderer;
        [SerializeField] private SkinnedMeshRenderer graphics_Body;
        [SerializeField] private SkinnedMeshRenderer graphics_Shirt;
        [Tooltip("Hats can have first array entry as null / empty.")]
        [SerializeField] private GameObject[] graphics_Hat;
        [Tooltip("Glasses can have first array entry as null / empty.")]
        [SerializeField] private GameObject[] graphics_Glasses;
        [SerializeField] private SkinnedMeshRenderer[] graphics_Hair;
        [Tooltip("Glasses can have first array entry as null / empty.")]
        [SerializeField] private SkinnedMeshRenderer[] graphics_Beard;
        [SerializeField] private GameObject[] graphics_MiscObjects;
        [SerializeField] private Texture[] randomSkins;
        [SerializeField] private Texture[] randomShirts;
        [SerializeField] private Texture[] randomHair;
        [Tooltip("Order should be the same for all NPCs, check enum ")]
        [SerializeField] private Texture[] faceTextures;
        [SerializeField] private bool blinkingEnabled;
        [SerializeField] private GameObject _iconForWandering;
        [SerializeField] private GameObject _iconForWaitingToBuy;
        
        /// <summary>
        /// Time left in the current blink phase. It is 0.2 s while the eyes are closed and a random
        /// 2 to 4 s while they are open.
        /// </summary>
        [ReadOnly] [SerializeField] private float blinkingTimer;
        [ReadOnly] [SerializeField] private FaceTextureOrder blinkOrder;
        /// <summary>
        /// Property id for the face material's base texture, resolved once and shared by all
        /// tourists.
        /// </summary>
        private static readonly int ShaderBaseMap = Shader.PropertyToID("_BaseMap");
        [ReadOnly] [SerializeField] private int _bodySkinChosen;
        [ReadOnly] [SerializeField] private int _bodyClothesTexChosen;
        
        [Header("======== GRAPHICS WINTER")]
        [SerializeField] private SkinnedMeshRenderer _graphics_BodyWinter;
        [SerializeField] private SkinnedMeshRenderer _graphics_ShirtWinter;
        [SerializeField] private Texture[] _randomShirtsWinter;
        
        [Header("======== FIX GRAPHICS")]
        [Tooltip("What is considered a ground layer, so we can fix the graphics for NPC? The AI baking will not get.")]
        [SerializeField] private LayerMask groundLayersToFix;
        /// <summary>
        /// The ground raycast starts this far above the tourist's position, so a surface the
        /// tourist slightly sinks into is still hit from above.
        /// </summary>
        [SerializeField] private Vector3 groundDampFix = new Vector3(0, 0.5f, 0);
        /// <summary>
        /// Height the graphics root is lifted above the agent on sidewalks. Roads get half of it,
        /// e.g. 0.15 on a sidewalk and 0.075 on a road.
        /// </summary>
        [SerializeField] private float groundPosYFix = 0.15f;
        [ReadOnly][SerializeField] private float groundFixTimer;
        /// <summary>
        /// Instance id of the last ground object processed. The offset is only recomputed when the
        /// ray hits a different object, and it is reset to -1 when nothing is hit.
        /// </summary>
        private int lastGroundCheckId;

        private Transform myTransform;
        private Animator myAnimator;
        private float faceTemporaryTimer;
        /// <summary>
        /// Set only on the offline or master path and by event tourists, so that a pooled tourist
        /// keeps the same look across visits.
        /// </summary>
        private bool visualRandomized;

        [Header("======== PARK STUFF")]
        [Tooltip("If there is a park attraction to go, it will be set here.")]
        [ReadOnly][SerializeField] private PropComponentPark _propParkTarget;
        [Tooltip("Timer to wait to check another ride again")]
        [ReadOnly][SerializeField] private float _timerToWaitForPark;
        /// <summary>
        /// Base delay added to a random 0 to 1 s when a ride starts, giving a 1 to 2 s cooldown
        /// before other rides are considered.
        /// </summary>
        private const float _minTimerToWaitForPark = 1f;
        
        public bool HasParkTicket => _hasParkTicket;
        public int GetTouristId => _touristId;
        public TouristAction GetTouristAction => touristAction;
        public PropComponentShop GetPropShopTarget => propShopTarget;
        public float GetShopWaitToBuyAgain => shopWaitToBuyAgain;
        public PropComponentPark GetPropParkTarget => _propParkTarget;
        public float GetTimerToWaitForPark => _timerToWaitForPark;
        
        #region EVENTS
        /// <summary>
        /// OnDisable removes every one of these subscriptions. Because DisableTourist deactivates
        /// the GameObject, a tourist sent home gets no network events until it is enabled again.
        /// </summary>
        private void OnEnable() {
            GameManager.OnGameStateChange += OnGameStateChanged;
            GameManager.OnTouristNpcBehaviour += OnTouristBehaviour;
            GameManager.OnTouristNpcGoToBeach += OnTouristGoToBeach;
            GameManager.OnTouristNpcGoToShop += OnTouristGoToShop;
            GameManager.OnTouristNpcCancelShop += OnTouristCancelShop;
            GameManager.OnTouristNpcInspectItem += OnTouristInspectItem;
            GameManager.OnTouristNpcSetRndVisual += OnTouristSetRndVisual;
            GameManager.OnShopSoldItem += OnTouristBoughtItem;
            GameManager.OnTouristToParkAttraction += OnTouristGoToParkAttraction;
            GameManager.OnTouristCancelParkAttraction += OnTouristCancelParkAttraction;
        }

        private void OnDisable() {
            GameManager.OnGameStateChange -= OnGameStateChanged;
            GameManager.OnTouristNpcBehaviour -= OnTouristBehaviour;
            GameManager.OnTouristNpcGoToBeach -= OnTouristGoToBeach;
            GameManager.OnTouristNpcGoToShop -= OnTouristGoToShop;
            GameManager.OnTouristNpcCancelShop -= OnTouristCancelShop;
            GameManager.OnTouristNpcInspectItem -= OnTouristInspectItem;
            GameManager.OnTouristNpcSetRndVisual -= OnTouristSetRndVisual;
            GameManager.OnShopSoldItem -= OnTouristBoughtItem;
            GameManager.OnTouristToParkAttraction -= OnTouristGoToParkAttraction;
            GameManager.OnTouristCancelParkAttraction -= OnTouristCancelParkAttraction;
        }
        
        /// <summary>
        /// Clears the name label, caches components, and turns event-only tourists into posed event
        /// characters before any AI runs. It also clears the park ticket.
        /// </summary>
        private void Start() {
            uiInfo.text = "";
            
            GetReferences();

            if (_touristForEventsOnly) {
                GameEventSet();
            }
            
            ParkTicketToggle(false);
        }
        
        /// <summary>
        /// In multiplayer, a state other than Playing leaves isControllable unchanged, so tourists
        /// keep moving. Offline, any state but Playing freezes them through HandleAI's early
        /// return.
        /// </summary>
        private void OnGameStateChanged() {
            if (GameManager.Instance.GetGameState == GameState.Playing) {
                isControllable = true;
            } else {
                // Keep tourists in a fixed position in multiplayer.
                if (IsMultiplayer) {
                    return;
                }
                
                isControllable = false;
            }
        }

        /// <summary>
        /// Raised for every sale in any shop. Only a tourist targeting the same shop reacts, and
        /// only when that sale left the shop's item list empty. It then abandons the shop and looks
        /// for a beach place.
        /// </summary>
        private void OnTouristBoughtItem(int shopId) {
            if (propShopTarget == null) {
                return;
            }
            
            if (propShopTarget.GetPropScript.GetOwnedIdOrSceneryId == shopId
                && propShopTarget.GetPropScript.GetOwnedSaveData.GetShopItemList.Count <= 0) {
                SearchBeachPlace();
            }
        }
        
        // All online events for the tourist
        #region ONBEHAVIOUR
        private void OnTouristBehaviour(int touristId, int behaviourId) {
            // Every branch below runs the local variant (castOnline false), so replaying a
            // received behaviour never triggers a new broadcast.
            if (_touristId != touristId) {
                // Not my NPC
                return;
            }

            // Skip MASTER / SERVER EVENTS
            if (behaviourId == 6) {
                // Id 6 asks the master to finish a sale on a non-master client's behalf, so only
                // the master acts on it.
                if (!IsMasterClient) {
                    return;
                }
            }

            // Run the local version of the function
            switch (behaviourId) {
                // Ids map to the states the sender entered: 0 first waypoint, 1 home, 2 disable, 4
                // relax, 5 waiting for seller, 6 finish sale, 7 waiting for ride, 8 and 9 ride
                // started (9 when the attraction is a shop), 11 relax on a custom chair. Ids 3 and
                // 10 need a place index and arrive through OnTouristGoToBeach instead, so they are
                // logged as errors here.
                case 0:
                    SetFirstWaypoint(false);
                    break;
                case 1:
                    SetHomeWaypoint(false);
                    break;
                case 2:
                    DisableTourist(false);
                    break;
                case 3:
                    Debug.LogError("TouristController ERROR: should not receive NPC behaviour here");
                    break;
                case 4:
                    SetTouristToRelax(false, false);
                    break;
                case 5:
                    SetWaitingForSeller(false);
                    break;
                case 6:
                    FinishTheSale(false);
                    break;
                case 7:
                    ParkSetWaitingAttractionToStart(false);
                    break;
                case 8:
                    ParkSetRideStarted(false, false);
                    break;
                case 9:
                    ParkSetRideStarted(false, true);
                    break;
                case 10:
                    // Go to beach and idle
                    Debug.LogError("TouristController ERROR: should not receive NPC behaviour here");
                    break;
                case 11:
                    // Setup ready to idle
                    SetTouristToRelax(false, true);
                    break;
            }
        }
        
        /// <summary>
        /// Receives the place-bearing behaviours: 3 sends the tourist to a beach place and 10 to a
        /// custom chair. The index is resolved against this client's own beachPlacesToGo or
        /// _customChairsList.
        /// </summary>
        private void OnTouristGoToBeach(int touristId, int behaviourId, int placeToGoId) {
            
            if (_touristId != touristId) {
                // Not my NPC
                return;
            }

            // A negative index or any other behaviour id only logs an error.
            if (behaviourId == 3 && placeToGoId >= 0) {
                GoToDefinedBeachPlace(placeToGoId, false);
            }else if (behaviourId == 10 && placeToGoId >= 0) {
                GoToCustomChairToSit(placeToGoId, false);
            } else {
                Debug.LogError("TouristController ERROR: should not receive NPC go to beach here");
            }
        }

        /// <summary>
        /// The shop position comes from the sender. This client applies its own random scatter in
        /// SetGoToShop.
        /// </summary>
        private void OnTouristGoToShop(int touristId, Vector3 shopLocation) {
            if (_touristId != touristId) {
                // Not my NPC
                return;
            }
            
            SetGoToShop(shopLocation, false);
        }

        // Called when the tourist stops going to a shop
        private void OnTouristCancelShop(int touristId, Vector3 newDestination) {
            if (_touristId != touristId) {
                // Not my NPC
                return;
            }
            
            // forceRemove is true on receiving clients, so their copy of the shop also drops this
            // tourist as a customer. The sender skipped that step in CancelShopping.
            CancelShoppingDestination(newDestination, true);
        }

        private void OnTouristInspectItem(int touristId, Vector3 fixPos, Vector3 shopPos) {
            if (_touristId != touristId) {
                // Not my NPC
                return;
            }
            
            // The rotation is computed first from the current position, then the agent is warped
            // to the master's position, so the final position matches the master.
            SetInspectingItem(shopPos, false);
            navMeshAgent.Warp(fixPos);
        }

        private void OnTouristSetRndVisual(int touristId, string rndVisual) {
            if (_touristId != touristId) {
                // Not my NPC
                return;
            }
            
            // Convert string into int array.
            int[] rndVal = new int[8];
            // The string is the comma list built by RandomizeAppearance, e.g. "2,0,1,3,1,0,4,2". A
            // value that fails to parse, or a missing eighth entry, falls into the catch and
            // becomes 0.
            string[] visualArray = rndVisual.Split(',');
            for (int i = 0; i < rndVal.Length; i++) {
                try {
                    rndVal[i] = int.Parse(visualArray[i]);
                }
                catch {
                    rndVal[i] = 0;
                }
            }
            
            SetAppearance(rndVal);
        }

        // Triggered when there is an park attraction to go to
        private void OnTouristGoToParkAttraction(int touristId, Vector3 parkLocation) {
            if (_touristId != touristId) {
                // Not my NPC
                return;
            }
            
            // Mirrors SetGoToShop for park attractions, using the position the master sent.
            ParkSetToGo(parkLocation, false);
        }

        // Called when the tourist stops going to a park attraction
        private void OnTouristCancelParkAttraction(int touristId, Vector3 newDestination) {
            if (_touristId != touristId) {
                // Not my NPC
                return;
            }
            
            // As with shops, receiving clients force-release this tourist from their copy of the
            // attraction.
            ParkCancelDestination(newDestination, true);
        }

        #endregion ONBEHAVIOUR
        #endregion EVENTS
        
        /// <summary>
        /// Blinking runs even when HandleAI has frozen the tourist, so idle or event tourists still
        /// blink.
        /// </summary>
        private void Update() {
            HandleAI();
            HandleBlinkingAnimation();
        }

        #region DEBUG
        /// <summary>
        /// Draws the current waypoint in the editor when this tourist is selected.
        /// </summary>
        private void OnDrawGizmosSelected() {
            Gizmos.DrawSphere(wpDestination, 0.3f);
        }

        #endregion DEBUG

        /// <summary>
        /// Called from Start and from PrepareAndSetup. The null checks let the second call reuse
        /// cached components, while the beach place array is fetched from TouristManager again on
        /// each call.
        /// </summary>
        private void GetReferences() {
            
            if (myTransform == null) {
                myTransform = GetComponent<Transform>();
            }
            
            if (myAnimator == null) {
                myAnimator = GetComponentInChildren<Animator>();
            }

            if (navMeshAgent == null) {
                navMeshAgent = GetComponent<NavMeshAgent>();
            }
            
            // Only logs the missing agent. HandleAI dereferences navMeshAgent every frame.
            if (navMeshAgent == null) {
                Debug.LogError("TouristController ERROR: AI Navmesh not found!");
            }
            
            // Get the places and graphics links
            beachPlacesToGo = TouristManager.Instance.GetBeachPlacesToRelax;

            // Force the tourist to be controllable. It will be set to false if in Master client, or if going thru points (auto movement)
            if (IsMultiplayer) {
                // Multiplayer clients start controllable regardless of game state, in line with
                // OnGameStateChanged leaving the flag alone in multiplayer.
                isControllable = true;
            }
        }

        private void SearchCustomChairs() {
            // Replaces the list with the manager's current one. ResetBeachPlace calls this, so
            // chairs placed since the last search are found on the next SearchBeachPlace.
            _customChairsList = TouristManager.Instance.GetCustomPlacesToSit;
        }

        // Gender set by tourist manager.
        public int GetGender {
            get {
                return _gender;
            }
        }

        // Place that the tourist will go before searching for action.
        public void SetFirstDestinationPoint(Vector3 firstDest, int ticketBoothId = -1) {
            // Must run before SetFirstWaypoint, CancelShopping or ParkCancelRide, which all
            // scatter their targets around touristInitialDestination.
            _idOfTicketBooth = ticketBoothId;
            touristInitialDestination = firstDest;
        }
        
        // two setup functions for first time activating, on prefab and on play mode
        public void PrepareAndSetup(int tId, Vector3 homeSpawn) {
            // First-time setup from the pool. homePosition set here is where SetTouristToIsland
            // later teleports the tourist and where it walks back to.
            GetReferences();
            
            // Setup the person
            _touristId = tId;
            myTransform.position = homeSpawn;
            homePosition = homeSpawn;
        }

        // Setup when going to an island, including time to leave.
        public void SetTouristToIsland(Vector3 firstDestination, float timeToLeave, float timeToCome) {
            // The order here matters. The destination and times are stored before
            // SetFirstWaypoint, which checks the time window and reads touristInitialDestination.
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to island");
            }
            SetFirstDestinationPoint(firstDestination);
            // Teleports back to the spawn point, since a pooled tourist may still be wherever it
            // was disabled last visit.
            myTransform.position = homePosition;
            
            timeToGoBackHome = timeToLeave;
            _timeArriving = timeToCome;
            boredomLevel = 0f;
            beachPlaceId = -1;
            _customChairToSitId = -1;
            // Releases any shop customer slot and park guest slot left from a previous visit
            // before the new one starts.
            ResetShopAsCustomer();
            ParkResetAsGuest();
            shopCurrentInspectTimer = shopInspectBuyingTimer;
            UiCanvasToggle(false);
            // castOnline is false, so this first placement is not broadcast. If the time window
            // already excludes the tourist, SetFirstWaypoint sends it home instead.
            SetFirstWaypoint(false);
            isControllable = true;
            GraphicsToggle(true);
            
            // Update the clothes based on the season
            ChangeClothesBasedOnSeason();
            
            // Online slave is here
            if (IsMultiplayer && !IsMasterClient) {
                // Non-master clients stop here and get their appearance through
                // OnTouristSetRndVisual from the master.
                return;
            }
            
            // Only do it once per tourist
            if (!visualRandomized) {
                // Guarded so a pooled tourist keeps one look for all its visits.
                visualRandomized = true;
                RandomizeAppearance();
            }
        }
        
        private void HandleAI() {
            // A frozen or event-only tourist has its agent speed zeroed every frame, so it stays
            // in place even if it still has a path.
            if (!isControllable || _touristForEventsOnly) {
                navMeshAgent.speed = 0f;
                return;
            }
            
            // Run every now and then
            groundFixTimer -= Time.deltaTime;
            // The ground check runs once every 1 to 2 s rather than every frame. The interval is
            // re-randomized on each run, so tourists do not all check on the same frame.
            if (groundFixTimer <= 0) {
                groundFixTimer = Random.Range(1f, 2f);
                
                // Is the NPC close to the ground?
                if (Physics.Raycast(myTransform.position + groundDampFix, Vector3.up * -1f, out var hit, 2f, groundLayersToFix)) {
                    // Visual aid only. It draws the hit distance down from the tourist's position
                    // in the Scene view.
                    Debug.DrawRay(myTransform.position, -1f * hit.distance * Vector3.up, Color.red);

                    // Valid layer to route NPCs to.
                    
                    // Do it only if we detected a new object to run the fix
                    if (hit.transform.GetInstanceID() != lastGroundCheckId) {
                        // Only a change of ground object reaches the offset logic. Walking along
                        // one road piece costs a raycast but no component lookup.
                        lastGroundCheckId = hit.transform.GetInstanceID();

                        // If there is a road prop, get if it is road or side walk.
                        var propRoad = hit.transform.GetComponent<PropComponentRoad>();
                        // Ground on the fix layers without a PropComponentRoad keeps whatever
                        // offset the graphics already had.
                        if (propRoad != null) {
                            if (propRoad.IsSideWalk) {
                                graphicsRoot.transform.localPosition = new Vector3(0, groundPosYFix, 0);
                            } else {
                                graphicsRoot.transform.localPosition = new Vector3(0, groundPosYFix / 2f, 0);
                            }
                        }
                    }
                } else {
                    // No ground fix needed
                    lastGroundCheckId = -1;
                    // With no fix-layer ground below, the graphics return to the agent's own
                    // height.
                    graphicsRoot.transform.localPosition = new Vector3(0f, 0f, 0f);
                }
            }
            
            // The real agent speed drives the walk animation, so a blocked or decelerating agent
            // animates slower than desiredSpeed.
            myVelocity = navMeshAgent.velocity.magnitude;
            myAnimator.SetFloat(animMoveSpeed, myVelocity * animationFixSpeed);

            // Computed on all clients, but only the master or offline path below uses it to detect
            // arrival.
            wpDistance = Vector3.Distance(myTransform.position, wpDestination);
            navMeshAgent.speed = desiredSpeed;
            
            // Add to shop wait to buy timer
            if (shopWaitToBuyAgain > 0f) {
                // Both cooldowns run on every client, so the values shops and attractions read
                // locally stay current even on non-master clients.
                shopWaitToBuyAgain -= Time.deltaTime;
            }
            
            // Park timers
            if (touristAction != TouristAction.GoingToParkAttraction
                && touristAction != TouristAction.WaitingAttractionToStart
                && touristAction != TouristAction.InAttraction) {
                // Remove timer to change to another ride (so we check all rides once per timer)
                if (_timerToWaitForPark > 0f) {
                    // The park cooldown is frozen while the tourist is heading to, waiting for or
                    // riding an attraction. It only runs down after leaving.
                    _timerToWaitForPark -= Time.deltaTime;
                }
            }
            
            // No calculation after here when in multiplayer and not master client
            if (IsMultiplayer && !IsMasterClient) {
                // Everything past here changes state and broadcasts it. Non-master clients only
                // animate and follow the destinations they are sent. Beyond the arrival distance
                // the tourist keeps moving at maxVelocity; within it, the branches below handle
                // arrival by state.
                return;
            }
            
            // This tourist will be processed by either the game server (offline) or by the master of the scene (multiplayer).
            #region SERVER DEPENDENT CODE
            // CHECK CONSTANTLY IF TOURIST REACHED THE DESTINATION WAYPOINT
            if (wpDistance > wpMinDistance) {
                // Tourist is going to the place whatever reason it is.
                desiredSpeed = maxVelocity;
            } else {
                // Reached final destination or waypoint
                if (touristAction == TouristAction.GoingHome) {
                    // Reached the home destination
                    DisableTourist(true);
                } else if (touristAction == TouristAction.GoingToRelax) {
                    // Arrival at a claimed beach place or chair switches to the relaxing pose. A
                    // set chair id picks the custom-chair branch.
                    SetTouristToRelax(true, _customChairToSitId > -1);
                }
                else if (touristAction == TouristAction.GoingToStore) {
                    // Arriving at a shop starts inspection facing the shop's tourist spot. Without
                    // a target shop it faces the world origin.
                    if (propShopTarget != null) {
                        SetInspectingItem(propShopTarget.GetTouristDestination.position, true);
                    } else {
                        SetInspectingItem(Vector3.zero, true);
                    }
                }
                else if (touristAction == TouristAction.InspectingItem) {
                    // shopCurrentInspectTimer counts down from shopInspectBuyingTimer. Each time
                    // it expires the tourist rolls once to buy, then starts a fresh countdown if
                    // it stays inspecting.
                    shopCurrentInspectTimer -= Time.deltaTime;
                    if (shopCurrentInspectTimer <= 0f) {
                        // Returning here skips the desiredSpeed reset for this frame. The tourist
                        // is already within the stop distance.
                        CheckIfItWillBuyAnItem();
                        return;
                    }
                
                    // While inspecting, tourist can search for another place
                    wpTimerToChange -= Time.deltaTime;
                    // The longer wpTimerToChange set in SetGoToShop (maxTimeToChangeWp to three
                    // times that) bounds how long a tourist keeps inspecting without buying before
                    // it leaves for the beach.
                    if (wpTimerToChange <= 0f) {
                        SearchBeachPlace();
                    }
                }
                else if (touristAction == TouristAction.WaitingForSeller) {
                    // After inspecting a shop, the tourist can search for another place
                    wpTimerToChange -= Time.deltaTime;
                    // A tourist waiting for a seller gives up the same way when the timer runs
                    // out. SearchBeachPlace then releases the shop through the beach or
                    // first-waypoint setup.
                    if (wpTimerToChange <= 0f) {
                        SearchBeachPlace();
                    }
                }
                else if (touristAction == TouristAction.GoingToParkAttraction) {
                    // Reached the park attraction to wait for the ride
                    if (_propParkTarget != null) {
                        // Arrival at the attraction moves to waiting. With castOnline true, that
                        // also asks the attraction whether the ride can start.
                        ParkSetWaitingAttractionToStart(true);
                    }
                    else {
                        // Something went wrong, cancel
                        SearchBeachPlace();
                    }
                }
                else if (touristAction == TouristAction.WaitingAttractionToStart) {
                    
                    // If the prop is missing, something went wrong
                    if (_propParkTarget == null) {
                        // While waiting, nothing happens here unless the attraction reference is
                        // lost. The ride start is signalled from outside through
                        // ParkSetRideStarted.
                        SearchBeachPlace();
                    }
                }
                else if (touristAction == TouristAction.InAttraction) {
                    // Reached the park attraction to wait for the ride
                    if (_propParkTarget == null) {
                        // Something went wrong, cancel
                        SearchBeachPlace();
                    }

                    // Returning keeps desiredSpeed unchanged while in a ride, unlike the other
                    // arrival branches which fall through to zero it.
                    return;
                } 
            
                // Reset the destination if not doing anything.
                desiredSpeed = 0f;
            }
            
            // If it is going home, there is nothing else to check
            if (touristAction == TouristAction.GoingHome) {
                // Nothing else to do.
                return;
            }
            
            // Check the day time.

            // Think if we should force to go home
            if (GameManager.Instance.GetCurrentTime < _timeArriving ||
                GameManager.Instance.GetCurrentTime >= timeToGoBackHome) {
                // Outside [arrival, leave) the tourist drops whatever it is doing and heads home,
                // and this path broadcasts it.
                SetHomeWaypoint(true);
                return;
            }
            
            // Only wandering or relaxing tourists look for something else to do
            if (touristAction != TouristAction.WalkingRandomly
                && touristAction != TouristAction.Relaxing) {
                // Tourists busy with a shop, ride or relax transition wait for their own timers
                // above. Only idle states look for new activities.
                return;
            }
            
            // Search for a feasible stuff to do.
            if (touristAction == TouristAction.WalkingRandomly
                || touristAction == TouristAction.Relaxing) {
                // When the wander or relax timer runs out, the next activity is chosen in this
                // order: a park target first, then a shop target, then the beach. The targets are
                // set from outside by ParkSetDirection and SetShopDirection.
                wpTimerToChange -= Time.deltaTime;
                if (wpTimerToChange <= 0f) {
                    // Go do a shop or park thing
                    if (propShopTarget == null && _propParkTarget == null) {
                        // With no shop or park target, the tourist tries for a beach spot again.
                        // If none is free, SearchBeachPlace sends it back to a new first waypoint.
                        SearchBeachPlace();
                    } else if (_propParkTarget != null) {
                        // The attraction's tourist spot is taken fresh here, so a moved attraction
                        // still gets the right destination.
                        ParkSetToGo(_propParkTarget.GetTouristDestination.position, true);
                    } else if (propShopTarget != null) {
                        SetGoToShop(propShopTarget.GetTouristDestination.position, true);
                    }
                }
            }
            #endregion SERVER DEPENDENT CODE END
            
            #region RUNTIME DEBUG
            // Each toggle fires once and clears itself, so it can be ticked again in the inspector
            // at run time.
            if (debugSearchBeachPlace) {
                debugSearchBeachPlace = false;
                SearchBeachPlace();
            }

            if (debugForceFirstWaypoint) {
                debugForceFirstWaypoint = false;
                SetFirstWaypoint(true);
            }
            #endregion RUNTIME DEBUG
            
            // Update the bored one
            if (touristAction != TouristAction.WalkingRandomly) {
                // Boredom builds only while wandering. Relaxing, shopping and riding never raise
                // it.
                return;
            }
            // The increase is per frame and scaled by game time scale, not delta time. With scale
            // 1 and factor 0.5 it reaches 99 after 198 wandering frames.
            boredomLevel += GameManager.Instance.GetGameTimeScale * boredIncreaseFactor;
            if (boredomLevel >= 99f) {
                // Go home.
                SetHomeWaypoint(true);
            }
        }

        #region FIRST AND HOME WAYPOINT
        /// <summary>
        /// Sends the tourist to a scattered point near its initial destination, first releasing any
        /// shop, park and beach claim and re-parenting the graphics to itself.
        /// </summary>
        private void SetFirstWaypoint(bool castOnline) {
            if (_touristForEventsOnly) {
                return;
            }
            // Skip if the time not fitting
            if (GameManager.Instance.GetCurrentTime < _timeArriving ||
                GameManager.Instance.GetCurrentTime >= timeToGoBackHome) {
                // The time check comes before any reset, so a tourist outside its window goes
                // straight home with the same castOnline flag.
                SetHomeWaypoint(castOnline);
                return;
            }
            
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to first waypoint");
            }
            // Each reset clears its own claim: shop customer slot, park guest slot, graphics
            // parent and pose, then beach place or chair, which also refreshes the chair list.
            ResetShopAsCustomer();
            ParkResetAsGuest();
            ResetGraphicsPositions();
            ResetBeachPlace();
            
            touristAction = TouristAction.WalkingRandomly;
            
            // Some randomness in final waypoint.
            float xPosFinal = Random.Range((wpMaxDistance.x) * -1, wpMaxDistance.x) + touristInitialDestination.x;
            // The x offset spans ±wpMaxDistance.x, while z always moves back between -0.2 and
            // -wpMaxDistance.y. With (3, 2) and a destination at (10, 0, 5), the result lies
            // between x 7 and 13 and z 3 and 4.8.
            float yPosFinal = Random.Range(-0.2f, (wpMaxDistance.y) * -1) + touristInitialDestination.z;
            wpDestination = new Vector3(xPosFinal, touristInitialDestination.y, yPosFinal);
            
            // How long the tourist wanders before HandleAI looks for another activity, e.g. 10 to
            // 30 s with the default range.
            wpTimerToChange = Random.Range(minTimeToChangeWp, maxTimeToChangeWp);
            navMeshAgent.SetDestination(wpDestination);
            desiredSpeed = maxVelocity;

            if (IsMultiplayer && castOnline) {
                // Id 0 makes receiving clients run this method themselves, each with its own
                // random scatter, so positions can differ slightly between clients.
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, 0);
            }
        }

        // The tourist will stop doing activity (if any) and go back home.
        private void SetHomeWaypoint(bool castOnline) {
            // Unlike the other routes, this one has no time check. It releases every claim, walks
            // back to homePosition, and HandleAI disables the tourist on arrival.
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to home waypoint");
            }
            ResetShopAsCustomer();
            ParkResetAsGuest();
            ResetGraphicsPositions();
            ResetBeachPlace();
            
            touristAction = TouristAction.GoingHome;
            wpDestination = homePosition;
            navMeshAgent.SetDestination(wpDestination);
            desiredSpeed = maxVelocity;
            // Going home also removes the park ticket, so a returning tourist must buy a new one.
            ParkTicketToggle(false);

            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, 1);
            }
        }
        
        // Disable the whole tourist thing and spawn a VFX
        public void DisableTourist(bool castOnline = true) {
            // Deactivating the object stops Update and, through OnDisable, unsubscribes all
            // events, so a disabled tourist is inert until reused from the pool.
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist: disabling tourist " + gameObject.name);
            }
            GraphicsToggle(false);
            gameObject.SetActive(false);
            // myTransform still points at the now inactive object, so the effect spawns where the
            // tourist vanished.
            VfxSystem.Instance.CallVFx(3, myTransform.position, Quaternion.identity);
            
            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, 2);
            }
        }
        #endregion FIRST AND HOME WAYPOINT
        
        #region BEACH STUFF
        // Called by AI Script and Manager Spawner
        private void SearchBeachPlace() {
            // Claims the first free spot, trying custom chairs first and then beach places. In
            // winter, or when every spot is full, the tourist wanders to a new first waypoint
            // instead.
            if (_touristForEventsOnly) {
                return;
            }
            // Skip if the time not fitting
            if (GameManager.Instance.GetCurrentTime < _timeArriving ||
                GameManager.Instance.GetCurrentTime >= timeToGoBackHome) {
                SetHomeWaypoint(true);
                return;
            }
            
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' searching for a beach place");
            }
            // Search for a spot not occupied in the beach if it not winter
            if (GameManager.Instance.GetCurrentSeason != Season.Winter) {
                // Search for custom places to sit
                for (int i = 0; i < _customChairsList.Count; i++) {
                    // Ask the beach place if there is space
                    if (_customChairsList[i].TryToAddTouristIn(_touristId)) {
                        // Send this tourist to the place
                        GoToCustomChairToSit(i, true);
                        return;
                    }
                }
                
                // Beach places are scanned in array order, so lower indices fill first.
                for (int i = 0; i < beachPlacesToGo.Length; i++) {
                
                    // Ask the beach place if there is space
                    if (beachPlacesToGo[i].TryToAddTouristIn(_touristId)) {
                    
                        // Send this tourist to the place
                        GoToDefinedBeachPlace(i, true);
                        return;
                    }
                }    
            }
            
            
            // Go back to first waypoint to search again.
            SetFirstWaypoint(true);
        }
        
        // Called by the OnTouristBehaviour event
        private void GoToDefinedBeachPlace(int placeId, bool castOnline) {
            // ResetBeachPlace runs before beachPlaceId is updated. It releases the previous place,
            // not the one just claimed in SearchBeachPlace.
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' going to defined beach place");
            }
            ResetBeachPlace();
            ResetShopAsCustomer();
            ParkResetAsGuest();
            ResetGraphicsPositions();
            
            // Update the place id
            beachPlaceId = placeId;
            // desiredSpeed is not set here. HandleAI raises it to maxVelocity on its next frame
            // because the new destination is beyond wpMinDistance.
            wpDestination = beachPlacesToGo[beachPlaceId].transform.position;
            touristAction = TouristAction.GoingToRelax;
            navMeshAgent.SetDestination(wpDestination);
            // Set a new direction timer
            wpTimerToChange = Random.Range(minTimeToChangeWp, maxTimeToChangeWp);
            
            // Send tourist to another place
            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, 3, beachPlaceId);
            }
        }
        
        // Called by the OnTouristBehaviour event
        private void GoToCustomChairToSit(int ownedPropId, bool castOnline) {
            // On receiving clients, ownedPropId indexes their own _customChairsList, so a chair is
            // only found if that list holds the same order.
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' going to custom chair to sit");
            }
            ResetBeachPlace();
            ResetShopAsCustomer();
            ParkResetAsGuest();
            ResetGraphicsPositions();
            
            // Update the place id
            _customChairToSitId = ownedPropId;
            // The list was refreshed by ResetBeachPlace just above, so the index is read from the
            // current chair list.
            wpDestination = _customChairsList[_customChairToSitId].transform.position;
            touristAction = TouristAction.GoingToRelax;
            navMeshAgent.SetDestination(wpDestination);
            // Set a new direction timer
            wpTimerToChange = Random.Range(minTimeToChangeWp, maxTimeToChangeWp);
            
            // Send tourist to another place
            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, 10, _customChairToSitId);
            }
        }

        // Activated by the game server or Master Client after reaching the place
        private void SetTouristToRelax(bool castOnline, bool isCustomChair) {
            // Runs on arrival at a beach place or chair. It re-checks the time window, then poses
            // the graphics on the place and marks the tourist as Relaxing.
            if (_touristForEventsOnly) {
                return;
            }
            // Skip if the time not fitting
            if (GameManager.Instance.GetCurrentTime < _timeArriving ||
                GameManager.Instance.GetCurrentTime >= timeToGoBackHome) {
                SetHomeWaypoint(castOnline);
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to relax");
            }

            // Attempt to relax in the place targeted
            if (beachPlaceId != -1 && !isCustomChair) {
                
                // The place shows its own graphics once someone is on it. ResetPlace in
                // ResetBeachPlace is the counterpart.
                beachPlacesToGo[beachPlaceId].GraphicsToggle(true);
                if (beachPlacesToGo[beachPlaceId].IsBeachChair) {
                    // ActionId 2 is used for beach chairs and custom chairs, 3 for umbrellas. Any
                    // other beach place kind leaves the pose as it was.
                    myAnimator.SetInteger(animAction, 2);
                }else if (beachPlacesToGo[beachPlaceId].IsUmbrella) {
                    myAnimator.SetInteger(animAction, 3);
                }
                
                // The graphics become a child of the place's anchor so the pose lines up with the
                // prop. ResetGraphicsPositions moves them back under the tourist before any other
                // move.
                graphicsRoot.transform.SetParent(beachPlacesToGo[beachPlaceId].GetPositionForGraphics);
            }else if (_customChairToSitId != -1 && isCustomChair) {
                _customChairsList[_customChairToSitId].GraphicsToggle(true);
                myAnimator.SetInteger(animAction, 2);
                graphicsRoot.transform.SetParent(_customChairsList[_customChairToSitId].GetPositionForGraphics);
            }

            // Snaps onto the anchor just set. If neither branch matched, this zeroes the offset
            // under whatever parent the graphics already had.
            graphicsRoot.transform.localPosition = Vector3.zero;
            graphicsRoot.transform.localRotation = Quaternion.identity;
            touristAction = TouristAction.Relaxing;
            
            if (IsMultiplayer && castOnline) {
                // Id 11 replays the custom-chair branch and 4 the beach-place branch on other
                // clients.
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, isCustomChair ? 11 : 4);
            }
        }
        
        private void ResetBeachPlace() {
            // An index beyond the current array or list logs an error and returns early, without
            // releasing anything or clearing either id. Both ids then stay set until a later call
            // passes this check.
            if (beachPlaceId > -1 && beachPlacesToGo.Length <= beachPlaceId) {
                Debug.LogError("TouristController ERROR: beach Places length is wrong, beachPlaceId: " + beachPlaceId);
                return;
            }
            
            if (_customChairToSitId > -1 && _customChairsList.Count <= _customChairToSitId) {
                Debug.LogError("TouristController ERROR: chairs list length is wrong, _customChairToSitId: " + _customChairToSitId);
                return;
            }

            // Releases whichever place is held. Both ids are cleared afterwards, so calling this
            // twice releases nothing the second time.
            if (beachPlaceId > -1) {
                beachPlacesToGo[beachPlaceId].ResetPlace();
            }

            if (_customChairToSitId > -1) {
                _customChairsList[_customChairToSitId].ResetPlace();
            }

            beachPlaceId = -1;
            _customChairToSitId = -1;
            
            // Update the custom chairs list after laying down or starting a new search
            SearchCustomChairs();
        }

        #endregion BEACH STUFF
        
        #region PARK STUFF
        // Called when this tourists buys a ticket from an attraction.
        public void ParkTicketToggle(bool toggle) {
            // Public so attractions can grant or revoke the ticket. This class only ever clears
            // it.
            _hasParkTicket = toggle;
        }
        
        // Called from attraction that the player did buy a ticket.
        public void ParkSetDirection(PropComponentPark parkComp) {
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to park direction");
            }
            // Only records the attraction. The tourist walks there the next time its wander or
            // relax timer expires in HandleAI, and only if it is still wandering or relaxing then.
            _propParkTarget = parkComp;
        }
        
        // Called by event
        private void ParkSetToGo(Vector3 destiny, bool castOnline) {
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to go to park attraction");
            }

            // State is set before the scatter so that a later HandleAI frame treats arrival as
            // reaching the attraction.
            touristAction = TouristAction.GoingToParkAttraction;

            // Some randomness in final waypoint.
            float xPosFinal = Random.Range(-1, 1) + destiny.x;
            // The integer Random.Range just above yields -1 or 0 for the x offset, while z gets a
            // float between -0.5 and 0.5.
            float yPosFinal = Random.Range(-0.5f, 0.5f) + destiny.z; 
            wpDestination = new Vector3(xPosFinal, destiny.y, yPosFinal);

            // A long budget, e.g. 30 to 90 s for a maximum of 30, that keeps running through the
            // later stages of the visit.
            wpTimerToChange = Random.Range(maxTimeToChangeWp, maxTimeToChangeWp * 3f);
            navMeshAgent.SetDestination(wpDestination);
            desiredSpeed = maxVelocity;
            // The graphics are re-parented and the beach claim released after the move is set, so
            // a relaxing tourist gets up and frees its spot for others.
            ResetGraphicsPositions();
            ResetBeachPlace();
            
            if (IsMultiplayer && castOnline) {
                // Sends the attraction's raw position. Receivers scatter it themselves in their
                // own ParkSetToGo.
                GameManager.Instance.Online_Tourist_ToParkAttraction(_touristId, destiny);
            }
        }

        private void ParkResetAsGuest() {
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' reset as attraction guest");
            }

            if (_propParkTarget != null) {
                // Tells the attraction to drop this tourist before the reference is cleared. With
                // no attraction nothing is sent.
                _propParkTarget.ResetTouristAsGuest(_touristId);
            }

            _propParkTarget = null;
        }
        
        // Called by event
        private void ParkSetWaitingAttractionToStart(bool castOnline) {
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to inside attraction");
            }
            
            // Only the caller that broadcasts (master or offline) asks the attraction to start. A
            // closed attraction returns before the broadcast, so other clients are not told about
            // the waiting state.
            touristAction = TouristAction.WaitingAttractionToStart;

            if (_propParkTarget != null && castOnline) {
                // If it is closed, stop trying to check if it can start the ride
                if (!_propParkTarget.IsAttractionOpen) {
                    return;
                }

                // Lets the attraction decide whether enough guests are waiting. If so, it is
                // expected to call ParkSetRideStarted.
                _propParkTarget.CheckIfItCanStartRide();
            }
            
            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, 7);
            }
        }

        public void ParkCancelRide(bool castOnline) {
            // Uses the same scatter rule as SetFirstWaypoint, but the point is computed once here
            // so the same destination is sent to everyone.
            float xPosFinal = Random.Range((wpMaxDistance.x) * -1, wpMaxDistance.x) + touristInitialDestination.x;
            float yPosFinal = Random.Range(-0.2f, (wpMaxDistance.y) * -1) + touristInitialDestination.z;
            Vector3 newDestination = new Vector3(xPosFinal, touristInitialDestination.y, yPosFinal);;
            
            // The local call does not force-release the attraction slot. Receivers get forceRemove
            // true through OnTouristCancelParkAttraction.
            ParkCancelDestination(newDestination, false);

            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_CancelParkAttraction(_touristId, newDestination);
            }
        }
            
        // Called by event OnTouristCancelPark
        private void ParkCancelDestination(Vector3 newDestination, bool forceRemove) {
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' canceled attraction destination");
            }
            // Graphics are switched back on because ParkSetRideStarted hides them for non-shop
            // rides.
            GraphicsToggle(true);
            ResetBeachPlace();
            ResetGraphicsPositions();

            if (_propParkTarget != null && forceRemove) {
                _propParkTarget.ResetTouristAsGuest(_touristId);    
            }
            _propParkTarget = null;

            wpDestination = newDestination;

            touristAction = TouristAction.WalkingRandomly;
            // A short wander before looking for something else, e.g. 2 to 10 s with a minimum of
            // 10.
            wpTimerToChange = Random.Range(minTimeToChangeWp / 5f, minTimeToChangeWp);
            navMeshAgent.SetDestination(wpDestination);
            desiredSpeed = maxVelocity;
        }

        // Called by the park attraction when the ride or shop started
        public void ParkSetRideStarted(bool castOnline, bool isShop) {
            // Once InAttraction, HandleAI returns early on arrival. The tourist stays put until
            // the attraction or a cancel moves it on.
            touristAction = TouristAction.InAttraction;

            if (!isShop) {
                // Riders of a real ride disappear. Shop-type attractions keep the tourist visible.
                GraphicsToggle(false);
            }

            // Sets the cooldown, which only starts running once the tourist leaves the attraction
            // states.
            _timerToWaitForPark = _minTimerToWaitForPark + Random.Range(0f, 1f);
            
            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, isShop ? 9 : 8);
            }
        }

        #endregion PARK STUFF
        
        #region SHOP STUFF
        // Called from shop that the player wants to visit it.
        public void SetShopDirection(PropComponentShop shopComp) {
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to shop direction");
            }
            // Only records the shop. The trip starts in HandleAI when the wander or relax timer
            // expires, if no park target takes priority.
            propShopTarget = shopComp;
        }
        
        // Called by event from player
        private void SetGoToShop(Vector3 shopLocation, bool castOnline) {
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to go to shop");
            }

            touristAction = TouristAction.GoingToStore;

            // Some randomness in final waypoint.
            Vector3 d = shopLocation;
            // Same scatter as ParkSetToGo: x shifts by -1 or 0 and z by a float within ±0.5 of the
            // shop's tourist spot.
            float xPosFinal = Random.Range(-1, 1) + d.x;
            float yPosFinal = Random.Range(-0.5f, 0.5f) + d.z; 
            wpDestination = new Vector3(xPosFinal, d.y, yPosFinal);

            // Also the time the tourist may spend inspecting or waiting after arrival before
            // HandleAI sends it to the beach.
            wpTimerToChange = Random.Range(maxTimeToChangeWp, maxTimeToChangeWp * 3f);
            navMeshAgent.SetDestination(wpDestination);
            desiredSpeed = maxVelocity;
            ResetGraphicsPositions();
            ResetBeachPlace();
            
            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcToShop(_touristId, shopLocation);
            }
        }
        
        private void ResetShopAsCustomer() {
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' reset as shop customer");
            }

            if (propShopTarget != null) {
                // Releases this tourist's customer slot at the shop. It also restores the
                // wandering icon through UiWaitingVendor.
                propShopTarget.ResetTouristAsCustomer(_touristId);
            }
            
            propShopTarget = null;
            UiWaitingVendor(false);
        }
        
        // Called from the tourist itself
        private void CheckIfItWillBuyAnItem() {
            // The inspect countdown restarts on every roll, so a tourist that does not buy rolls
            // again after shopInspectBuyingTimer seconds.
            shopCurrentInspectTimer = shopInspectBuyingTimer;

            // If it found a shop with items, it has a chance to be better.
            if (propShopTarget != null) {
                shopChanceToBuyFactor = propShopTarget.GetDecorationBonus;
            }
            
            // Limits of min and max
            float finalChance = shopMinChanceToBuy + shopChanceToBuyFactor;
            if (finalChance > shopMaxChanceToBuy) {
                finalChance = shopMaxChanceToBuy;
            }
            
            // Rolling to wait
            if (Random.Range(0, 100) < finalChance || debugForceBuyItem) {
                // finalChance is the minimum plus the decoration bonus, capped at the maximum.
                // With 5 and a bonus of 30 it is 35, and Random.Range(0, 100) returns an integer 0
                // to 99, so 35 of 100 outcomes buy. A bonus of 100 caps at 90.
                SetWaitingForSeller(true);
            }
        }

        // Called by behaviour code
        private void SetWaitingForSeller(bool castOnline) {
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to waypoint for seller");
            }
            // The state and waiting icon are set before the shop checks, so a closed shop still
            // leaves the tourist waiting until its wpTimerToChange runs out.
            touristAction = TouristAction.WaitingForSeller;
            UiWaitingVendor(true);
            
            // If shop closed, look for another
            if (propShopTarget != null && castOnline) {
                // If the shop is closed, stop trying
                if (!propShopTarget.IsShopOpen) {
                    // A closed shop returns without broadcasting.
                    return;
                }
                
                // Short way of the online event, if the store has a seller.
                if (propShopTarget.HasSeller()) {
                    // With a seller present, the sale completes at once and no id 5 is sent. Other
                    // clients learn the new state from what FinishTheSale triggers.
                    FinishTheSale(true);
                    // Some logic is made there.
                    return;
                }
            }
            
            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, 5);
            }
        }

        // Called by the shop if there is a seller available during this time.
        public void FinishTheSale(bool castOnline = true) {
            // A non-master client forwards id 6 and stops. The master handles it in
            // OnTouristBehaviour and calls this with castOnline false, running the sale there.
            if (IsMultiplayer) {
                    
                // This version can only be cancelled by the server
                if (!IsMasterClient && castOnline) {
                    GameManager.Instance.Online_Tourist_NpcBehaviour(_touristId, 6);
                    return;
                }
            }

            // Server only code
            UiWaitingVendor(false);
            
            // Runs offline or on the master. Without a shop, the waiting icon is already cleared
            // and the tourist is left in its current state.
            if (propShopTarget == null) {
                Debug.Log("TouristController ERROR: no shop for tourist to buy item already set to buy...");
                return;
            }
            
            // One of the players will control the selling value
            GameManager.Instance.ShopSellItem(propShopTarget.GetPropScript, shopMinQtyToBuy, shopMaxQtyToBuy);

            // Probably not a good idea to spam it in the network.
            SearchBeachPlace();
            
            // The cooldown starts after SearchBeachPlace has moved the tourist on, so it holds for
            // shopWaitToBuyAgainTimer seconds from the sale.
            shopWaitToBuyAgain = shopWaitToBuyAgainTimer;
        }
        #endregion SHOP STUFF
        
        // Cancel any tourist activity with a shop or park
        public void CancelShopping(bool castOnline) {
            // Public entry used when the tourist must leave its shop. It computes one scattered
            // point near the initial destination, applies it locally without force-releasing the
            // shop, and broadcasts it.
            Debug.Log($"Shopping canceled for tourist {_touristId}");
            // One of the players is the master, all the NPCs in the area will be turned off by this event.
            float xPosFinal = Random.Range((wpMaxDistance.x) * -1, wpMaxDistance.x) + touristInitialDestination.x;
            float yPosFinal = Random.Range(-0.2f, (wpMaxDistance.y) * -1) + touristInitialDestination.z;
            Vector3 newDestination = new Vector3(xPosFinal, touristInitialDestination.y, yPosFinal);;
            
            // Receivers run CancelShoppingDestination with forceRemove true, so their copy of the
            // shop drops the customer.
            CancelShoppingDestination(newDestination, false);

            if (IsMultiplayer && castOnline) {
                GameManager.Instance.Online_Tourist_NpcCancelShopping(_touristId, newDestination);
            }
        }
        
        // To cancel the shop when the store is destroyed or closed
        private void CancelShoppingDestination(Vector3 newDestination, bool forceRemove) {
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' canceled shop destination");
            }
            // Any beach claim is released and the graphics reset before the shop reference is
            // cleared.
            ResetBeachPlace();
            ResetGraphicsPositions();

            if (propShopTarget != null && forceRemove) {
                propShopTarget.ResetTouristAsCustomer(_touristId);    
            }
            propShopTarget = null;
            UiWaitingVendor(false);
            wpDestination = newDestination;

            touristAction = TouristAction.WalkingRandomly;
            wpTimerToChange = Random.Range(minTimeToChangeWp / 5f, minTimeToChangeWp);
            navMeshAgent.SetDestination(wpDestination);
            desiredSpeed = maxVelocity;
            
            // A cancelled visit also starts the re-buy cooldown, like a completed sale.
            shopWaitToBuyAgain = shopWaitToBuyAgainTimer;
        }

        private void SetInspectingItem(Vector3 targetToRotate, bool castOnline) {
            if (_touristForEventsOnly) {
                return;
            }
            if (debugShowExtraLogs) {
                Debug.Log("Tourist '" + gameObject.name + "' set to inspect item");
            }

            // ActionId 4 is the inspecting pose. The rotation faces the given point along the full
            // direction, including any height difference.
            myAnimator.SetInteger(animAction, 4);
            touristAction = TouristAction.InspectingItem;
                        // Convert the angle into a quaternion
            Quaternion dir = Quaternion.LookRotation((targetToRotate - myTransform.position).normalized);
            // Fix the rotation
            myTransform.rotation = dir;

            // Sends this tourist's own position so receivers can warp to it in
            // OnTouristInspectItem, plus the shop spot to face. With no shop, the origin is sent.
            if (IsMultiplayer && castOnline) {
                if (propShopTarget != null) {
                    GameManager.Instance.Online_Tourist_NpcInspectItem(_touristId, myTransform.position, propShopTarget.GetTouristDestination.position);
                } else {
                    GameManager.Instance.Online_Tourist_NpcInspectItem(_touristId, myTransform.position, Vector3.zero);
                }
            }
        }
        #region FACE BLINKING
        /// <summary>
        /// A temporary face from faceTemporaryTimer takes priority and pauses blinking. When it
        /// expires, the normal face returns and blinking resumes on the next frame.
        /// </summary>
        private void HandleBlinkingAnimation() {
            // For emotional reaction
            if (faceTemporaryTimer > 0f) {
                faceTemporaryTimer -= Time.deltaTime;
                if (faceTemporaryTimer <= 0f) {
                    ChangeFaceGraphic(FaceTextureOrder.Normal);
                }
                return;
            }

            if (!blinkingEnabled) {
                return;
            }
            // Continuously check for blinking
            blinkingTimer -= Time.deltaTime;
            // Toggles between closed for 0.2 s and open for an integer 2, 3 or 4 s, because
            // Random.Range with ints excludes its maximum.
            if (blinkingTimer <= 0f) {
                
                // Change face and timer accordingly
                if (blinkOrder == FaceTextureOrder.Normal) {
                    blinkOrder = FaceTextureOrder.Closed;
                    blinkingTimer = 0.2f;
                } else {
                    blinkOrder = FaceTextureOrder.Normal;
                    blinkingTimer = Random.Range(2, 5);
                }

                ChangeFaceGraphic(blinkOrder);
            }
        }
        #endregion FACE BLINKING

        private void ChangeFaceGraphic(FaceTextureOrder textureOrder) {
            // faceTextures is indexed by the FaceTextureOrder value, so the array order has to
            // follow that enum. Renderer.material gives this renderer its own material instance,
            // so only this tourist changes.
            faceRenderer.material.SetTexture(ShaderBaseMap, faceTextures[(int)textureOrder]);
        }

        #region UI CONTROLS
        /// <summary>
        /// Opening restarts a 5 s auto-close, so repeated opens keep the name visible. While the
        /// tourist is InAttraction, opening is ignored, but closing still works.
        /// </summary>
        public void UiCanvasToggle(bool toggle = true) {
            if (toggle) {
                if (touristAction == TouristAction.InAttraction) {
                    // Cannot show if the tourist is at a ride.
                    return;
                }
                
                CancelInvoke(nameof(UiCanvasClose));
                Invoke(nameof(UiCanvasClose), 5f);

                // Setup name
                _myTouristName = TouristManager.Instance.GetTouristNameById(_touristId);
                uiInfo.text = _myTouristName;
            }
            
            uiCanvas.SetActive(toggle);
        }

        // Called by the invoke command
        private void UiCanvasClose() {
            // Target of the delayed Invoke in UiCanvasToggle. GraphicsToggle and GameEventSet also
            // call it directly.
            uiCanvas.SetActive(false);
        }
        #endregion UI CONTROLS
        
        #region GRAPHIC FUNCTIONS
        private void GraphicsToggle(bool setValue) {
            // Hiding the graphics always closes the name canvas too, so no floating label is left
            // without a body.
            graphicsRoot.SetActive(setValue);
            
            // Also close the canvas if everything went off
            if (!setValue) {
                UiCanvasClose();
            }
        }

        #region APPEARANCE
        private void RandomizeAppearance() {
            // Get a random value and avoid using the array size 0 in case we accidentally not have one graphic on list
            int[] rndVal = new int[8];
            // Integer Random.Range excludes the upper bound, so every index fits its array. An
            // empty array yields 0, which SetAppearance still uses as an index for the skin, hair
            // texture and shirt.
            rndVal[0] = Random.Range(0, randomSkins.Length); 
            rndVal[1] = Random.Range(0, graphics_Hat.Length); 
            rndVal[2] = Random.Range(0, graphics_Glasses.Length); 
            rndVal[3] = Random.Range(0, randomHair.Length); 
            rndVal[4] = Random.Range(0, graphics_Hair.Length); 
            rndVal[5] = Random.Range(0, graphics_Beard.Length);
            rndVal[6] = Random.Range(0, randomShirts.Length);
            rndVal[7] = Random.Range(0, graphics_MiscObjects.Length);
            
            // Online code has to be here
            if (IsMultiplayer && !_touristForEventsOnly) {
                // Packs the eight picks as a comma list for OnTouristSetRndVisual. The master
                // shares its own roll so every client shows the same look.
                string finalString = "";
                for (int i = 0; i < rndVal.Length; i++) {
                    if (i == 0) {
                        finalString = rndVal[i].ToString();
                    }
                    else {
                        finalString = finalString + "," + rndVal[i];
                    }
                }
                GameManager.Instance.Online_Tourist_NpcRndVisual(_touristId, finalString);
            }
            
            // Set the values locally now
            SetAppearance(rndVal);
        }
        
        // Receive a number array (usually randomized values from master client)
        private void SetAppearance(int[] appearanceRndArray) {
            // Entries 0 and 6 are only stored here. ChangeClothesBasedOnSeason applies them to
            // whichever body and shirt meshes fit the season.
            _bodySkinChosen = appearanceRndArray[0];

            _bodyClothesTexChosen = appearanceRndArray[6];
            ChangeClothesBasedOnSeason();
            
            // Clear visuals
            for (var i = 0; i < graphics_Hat.Length; i++) {
                if (graphics_Hat[i] != null) {
                    graphics_Hat[i].SetActive(false);
                }
            }            
            // For hats, glasses and beards, index 0 means none. Only a positive index turns an
            // item on.
            if (appearanceRndArray[1] > 0) {
                graphics_Hat[appearanceRndArray[1]].SetActive(true);
            }
            
            for (int i = 0; i < graphics_Glasses.Length; i++) {
                if (graphics_Glasses[i] != null) {
                    graphics_Glasses[i].SetActive(false);    
                }
            }            
            if (appearanceRndArray[2] > 0) {
                graphics_Glasses[appearanceRndArray[2]].SetActive(true);
            }

            for (int i = 0; i < graphics_Hair.Length; i++) {
                if (graphics_Hair[i] != null) {
                    graphics_Hair[i].gameObject.SetActive(false);
                    // Entry 3 picks one hair texture shared by all hair meshes and, below, by the
                    // beards. Entry 4 picks which hair mesh is shown.
                    graphics_Hair[i].material.mainTexture = randomHair[appearanceRndArray[3]];
                }
            }            
            if (graphics_Hair.Length > 0) {
                // Unlike hats and beards, a hair mesh is shown even for index 0 whenever the array
                // has entries.
                graphics_Hair[appearanceRndArray[4]].gameObject.SetActive(true);
            }

            for (int i = 0; i < graphics_Beard.Length; i++) {
                if (graphics_Beard[i] != null) {
                    graphics_Beard[i].gameObject.SetActive(false);    
                    // Same for texture for hair
                    graphics_Beard[i].material.mainTexture = randomHair[appearanceRndArray[3]];
                }
            }            
            if (graphics_Beard.Length > 0) {
                // The length check comes first so the index is never used against an empty beard
                // array.
                if (appearanceRndArray[5] > 0) {
                    graphics_Beard[appearanceRndArray[5]].gameObject.SetActive(true);                
                }
            }

            for (int i = 0; i < graphics_MiscObjects.Length; i++) {
                if (graphics_MiscObjects[i] != null) {
                    graphics_MiscObjects[i].SetActive(false);
                }
            }
            // Misc objects have no "none" index. A null entry at the chosen index just leaves them
            // all hidden.
            if (graphics_MiscObjects.Length > 0 && graphics_MiscObjects[appearanceRndArray[7]] != null) {
                graphics_MiscObjects[appearanceRndArray[7]].SetActive(true);
            }
        }
        
        #endregion APPEARANCE

        #region SEASONAL CLOTHES
        // change the graphics based on the season.
        private void ChangeClothesBasedOnSeason() {
            // If it is not winter, the tourist can sit on the beach
            if (GameManager.Instance.GetCurrentSeason != Season.Winter) {
                // Turn the normal models on
                graphics_Body.gameObject.SetActive(true);
                // The summer and winter models are both toggled on each call, so calling this
                // again after a season change swaps the outfit.
                graphics_Shirt.gameObject.SetActive(true);
            
                // Turn the winter ones off
                _graphics_BodyWinter.gameObject.SetActive(false);
                _graphics_ShirtWinter.gameObject.SetActive(false);
                
                // The skin index is shared between summer and winter bodies, and the same shirt
                // index reads either randomShirts or _randomShirtsWinter. Since the index is
                // rolled against randomShirts, _randomShirtsWinter needs at least as many entries.
                graphics_Body.material.mainTexture = randomSkins[_bodySkinChosen];
                graphics_Shirt.material.mainTexture = randomShirts[_bodyClothesTexChosen];
            }
            else {
                // Turn the normal models off
                graphics_Body.gameObject.SetActive(false);
                graphics_Shirt.gameObject.SetActive(false);
                
                // Turn the winter ones on
                _graphics_BodyWinter.gameObject.SetActive(true);
                _graphics_ShirtWinter.gameObject.SetActive(true);
                
                _graphics_BodyWinter.material.mainTexture = randomSkins[_bodySkinChosen];
                _graphics_ShirtWinter.material.mainTexture = _randomShirtsWinter[_bodyClothesTexChosen];
            }
        }
        
        #endregion SEASONAL CLOTHES

        private void ResetGraphicsPositions() {
            // Clears the pose and moves the graphics back under the tourist. It undoes
            // SetTouristToRelax's re-parenting before any other destination is set.
            myAnimator.SetInteger(animAction, -1);
            graphicsRoot.transform.SetParent(myTransform);
            graphicsRoot.transform.localPosition = Vector3.zero;
            graphicsRoot.transform.localRotation = Quaternion.identity;
        }

        private void UiWaitingVendor(bool toggle) {
            // Shows the waiting marker and swaps the overhead icon between wandering and waiting
            // to buy.
            uiWaitingVendor.SetActive(toggle);
            UiSetIconForWaitToBuy(toggle);
        }
        
        private void UiSetIconForWaitToBuy(bool toggle) {
            // The two icons are kept mutually exclusive.
            _iconForWandering.SetActive(!toggle);
            _iconForWaitingToBuy.SetActive(toggle);
        }
        #endregion GRAPHIC FUNCTIONS
        
        #region EVENTS
        private void GameEventSet() {
            // Marks the look as chosen so SetTouristToIsland never re-rolls it.
            // RandomizeAppearance skips the network broadcast for event tourists.
            visualRandomized = true;
            touristAction = TouristAction.EnjoyingEvent;
            UiCanvasClose();
            UiWaitingVendor(false);
            RandomizeAppearance();

            // Applies the configured event animation, if any, after the appearance is set.
            if (_eventsAnimId >= 0) {
                myAnimator.SetInteger(animAction, _eventsAnimId);
            }
        }

        public void GameEventChange(Vector3 targetToLook) {
            // Clears the event pose and turns the tourist toward a point, keeping only the yaw so
            // it stays upright.
            myAnimator.SetInteger(animAction, -1);
            
            // Some calculation for tourists facing the camera
            Quaternion targetRotation = Quaternion.LookRotation((targetToLook - myTransform.position).normalized);
            Quaternion myRot = myTransform.rotation;
            // Quaternion.Slerp clamps t to 1, so a value of 100 gives targetRotation directly. The
            // next line then drops pitch and roll.
            myRot = Quaternion.Slerp(myRot, targetRotation, 100f);
            myRot = Quaternion.Euler(0f, myRot.eulerAngles.y, 0f);
            myTransform.rotation = myRot;
        }

        #endregion EVENTS
    }
}
