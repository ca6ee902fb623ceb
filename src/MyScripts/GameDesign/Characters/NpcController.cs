/*
 * Runs one town NPC's day. Awake collects the component references and takes the start position as
 * home, Start registers the NPC with NpcManager, and every frame HandleDailyRoutes picks the route
 * for the current game hour. It sends the NavMeshAgent to the scene object named by that route,
 * and on arrival marks the NPC as working or puts it to bed. Chatting, marriage and quest tracks
 * all stop the routes. The _questTracks list is the shared lock: while it holds any tracker,
 * IsControllable is false, routes halt and ChatEnd leaves the agent stopped.
 */
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.Utilities;
using UnityEngine;
using UnityEngine.AI;

namespace MyScripts.GameDesign.Characters
{
    /// <summary>
    /// A town NPC: its logic data (chats, trade, routes), chatting with the player, sleeping, animations and the
    /// quest tracks that keep it at a place with an animation while a quest phase runs.
    /// </summary>
    public class NpcController : JokerBehaviour
    {
        #region Attributes
        [Header("======== NPC")]
        [Tooltip("All the data of this NPC (id, chats, trade).")]
        [SerializeField] private NpcLogicData _npcLogicData;
        [SerializeField] private NavMeshAgent _agent;
        [SerializeField] private Animator _animator;
        [Tooltip("Root of the graphics, it rotates to where the NPC looks.")]
        [SerializeField] private Transform _graphicsRoot;
        [Tooltip("The body, moved to the bed when sleeping.")]
        [SerializeField] private Transform _characterBody;
        [SerializeField] private Collider _collider;
        [Tooltip("Face renderer, its texture changes with the chat face.")]
        [SerializeField] private Renderer _faceRenderer;
        [Tooltip("Face textures in FaceTextureOrder order.")]
        [SerializeField] private Texture[] _faceTextures;

        [Header("======== MOVEMENT")]
        [Tooltip("Below this speed the NPC is idle.")]
        [SerializeField] private float _minSpeedAsIdle = 0.1f;
        /// <summary>
        /// Used as the Slerp factor multiplied by Time.deltaTime, so at 8 and 60 frames per second
        /// each frame covers about 0.13 of the remaining angle.
        /// </summary>
        [SerializeField] private float _rotationSpeed = 8f;
        [Tooltip("How far a married NPC walks around the house.")]
        [SerializeField] private float _marriedWalkRadius = 4f;
        [Tooltip("Seconds a temporary face stays.")]
        [SerializeField] private float _faceTemporaryTime = 3f;
        /// <summary>
        /// Compared with the agent's remainingDistance to decide that a route's place has been
        /// reached.
        /// </summary>
        [Tooltip("Distance considered near enough the route's place.")]
        [SerializeField] private float _nearDefaultDistance = 0.1f;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private bool _isControllable = true;
        [SerializeField, ReadOnly] private bool _isSleeping;
        [SerializeField, ReadOnly] private bool _isGoingToSleep;
        [SerializeField, ReadOnly] private bool _isWorking;
        [SerializeField, ReadOnly] private bool _inChatWithPlayer;
        [SerializeField, ReadOnly] private bool _inChatWithNpc;
        [SerializeField, ReadOnly] private bool _interactedForEvent;
        [SerializeField, ReadOnly] private bool _lookToFinalEventPosition;
        [SerializeField, ReadOnly] private bool _rotateEnabled;
        [Tooltip("Married to the player: lives at the player's home instead of following its routes.")]
        [SerializeField, ReadOnly] private bool _isMarried;
        /// <summary>
        /// While this holds any tracker, IsControllable is false, so daily routes stop and ChatEnd
        /// does not restart the agent.
        /// </summary>
        [SerializeField, ReadOnly] private List<QuestCustomNpcTracker> _questTracks = new List<QuestCustomNpcTracker>();

        /// <summary>
        /// Only used by RotateToTarget, and only while _rotateEnabled is true.
        /// </summary>
        private Vector3 _targetToRotateTo;
        /// <summary>
        /// Starts as the Awake position and is replaced by SetMarriedHome; the centre of a married
        /// NPC's random walks.
        /// </summary>
        private Vector3 _homePosition;
        /// <summary>
        /// Compared by reference each frame to find when the hour's route changes.
        /// </summary>
        private NpcRoutesData _currentRoute;
        /// <summary>
        /// Latches so the arrival step runs once per route, not again on every frame at the place.
        /// </summary>
        private bool _routeArrived;

        /// <summary>
        /// Parameter names are hashed once so the animator calls skip string lookups.
        /// </summary>
        private static readonly int AnimMoveSpeed = Animator.StringToHash("MoveSpeed");
        private static readonly int AnimActionId = Animator.StringToHash("ActionId");
        private static readonly int AnimAction = Animator.StringToHash("Action");
        private static readonly int AnimSleeping = Animator.StringToHash("Sleeping");

        public CharacterIds GetNpcIdType => _npcLogicData.GetNpcId;
        public bool CanTradeAtWork => _npcLogicData.GetCanTradeAtWork;
        public bool GetIsWorking => _isWorking;
        public bool GetIsSleeping => _isSleeping;
        public bool IsGoingToSleep => _isGoingToSleep;
        public bool GetInChatWithPlayer => _inChatWithPlayer;
        public bool GetInChatWithNpc => _inChatWithNpc;
        /// <summary>
        /// Quest tracks override _isControllable: one tracker is enough to make the NPC
        /// uncontrollable.
        /// </summary>
        public bool IsControllable => _isControllable && _questTracks.Count == 0;
        public bool IsInteractedForEvent => _interactedForEvent;
        public bool GetLookToFinalEventPosition => _lookToFinalEventPosition;
        public int GetAnimMoveSpeed => AnimMoveSpeed;
        public float GetMinSpeedAsIdle => _minSpeedAsIdle;
        public Transform GetCharacterBody => _characterBody;
        /// <summary>
        /// Falls back to the NPC's own transform when no graphics root is set.
        /// </summary>
        public Transform GetGraphicsRoot => _graphicsRoot != null ? _graphicsRoot : transform;
        #endregion

        #region Unity Functions
        private void Awake()
        {
            GetReferences();
            _homePosition = transform.position;
        }

        private void Start()
        {
            // The town's NPC manager keeps each spawned NPC by its id.
            NpcManager.Instance.AddControllerToList(this);
        }

        private void Update()
        {
            HandleDailyRoutes();
        }
        #endregion

        #region Setup
        public void GetReferences()
        {
            if (_agent == null) _agent = GetComponent<NavMeshAgent>();
            if (_animator == null) _animator = GetComponentInChildren<Animator>();
            if (_collider == null) _collider = GetComponent<Collider>();
        }
        #endregion

        #region Chat
        public NpcChatData ChatGetChatDataOnInteraction(NpcInteractionResult interaction)
        {
            // Set only while a game event runs; no method of this class sets it back to false.
            if (GameEvents.GameEventsManager.Instance.IsEventRunning)
            {
                _interactedForEvent = true;
            }

            return _npcLogicData.GetTextBasedOnInteraction(interaction);
        }

        /// <summary>
        /// Stops and turns to the player to chat.
        /// </summary>
        public void ChatStartWithPlayer(Vector3 playerPosition, bool stopMoving = true)
        {
            _inChatWithPlayer = true;
            if (stopMoving && _agent != null)
            {
                _agent.isStopped = true;
            }

            // The height difference is dropped so the NPC turns only around the vertical axis.
            Vector3 direction = playerPosition - transform.position;
            direction.y = 0f;
            // Skips the turn when the player is almost on the NPC's spot, where LookRotation would
            // get a zero vector.
            if (direction.sqrMagnitude > 0.0001f)
            {
                GetGraphicsRoot.rotation = Quaternion.LookRotation(direction.normalized);
            }
        }

        public void ChatEnd(bool moveAgain = true)
        {
            _inChatWithPlayer = false;
            _inChatWithNpc = false;
            // A quest tracker keeps the agent stopped even after the chat ends.
            if (moveAgain && _agent != null && _questTracks.Count == 0)
            {
                _agent.isStopped = false;
            }
        }

        public void ChangeFaceTemporary(FaceTextureOrder face)
        {
            SetFace(face);
            // Cancelling first restarts the timer, so after several quick calls the face returns
            // to Normal only _faceTemporaryTime seconds after the last one.
            CancelInvoke(nameof(FaceBackToNormal));
            Invoke(nameof(FaceBackToNormal), _faceTemporaryTime);
        }

        private void FaceBackToNormal()
        {
            SetFace(FaceTextureOrder.Normal);
        }

        private void SetFace(FaceTextureOrder face)
        {
            int id = (int)face;
            if (_faceRenderer == null || id < 0 || id >= _faceTextures.Length) return;
            _faceRenderer.material.mainTexture = _faceTextures[id];
        }
        #endregion

        #region Animation And Rotation
        public void AnimationFloat(int parameterId, float value)
        {
            if (_animator != null) _animator.SetFloat(parameterId, value);
        }

        /// <summary>
        /// The animator gets the action id first and then the trigger, so the trigger fires with
        /// the new id already set.
        /// </summary>
        public void SendAnimationToPlay(int animationId, bool stopMoving = false, bool fromChat = false)
        {
            if (stopMoving && _agent != null) _agent.isStopped = true;
            if (_animator == null) return;
            _animator.SetInteger(AnimActionId, animationId);
            _animator.SetTrigger(AnimAction);
        }

        public void SetTargetToRotateTo(bool rotateEnable, Vector3 target)
        {
            _rotateEnabled = rotateEnable;
            _targetToRotateTo = target;
        }

        public void RotateToTarget()
        {
            if (!_rotateEnabled) return;
            RotateTo(_targetToRotateTo - transform.position);
        }

        public void RotateToNavmeshDirection()
        {
            if (_agent == null) return;
            RotateTo(_agent.velocity);
        }

        private void RotateTo(Vector3 direction)
        {
            direction.y = 0f;
            if (direction.sqrMagnitude < 0.0001f) return;
            // Eases toward the direction instead of snapping; a direction shorter than 0.01 units
            // is ignored.
            GetGraphicsRoot.rotation = Quaternion.Slerp(GetGraphicsRoot.rotation,
                Quaternion.LookRotation(direction.normalized), _rotationSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Married, the NPC moves to the player's home and walks around it from then on.
        /// </summary>
        public void SetMarriedHome(Vector3 home)
        {
            _isMarried = true;
            _homePosition = home;
            // Warp teleports the agent to the home without walking a path there.
            _agent.Warp(home);
        }

        /// <summary>
        /// A married NPC walks to a random point around the house.
        /// </summary>
        public void SetMarriedRandomTarget()
        {
            if (_agent == null) return;
            // With radius 4, an insideUnitCircle value of (0.5, -0.25) gives (2, -1), so the
            // destination is home + (2, 0, -1).
            Vector2 offset = Random.insideUnitCircle * _marriedWalkRadius;
            _agent.isStopped = false;
            _agent.SetDestination(_homePosition + new Vector3(offset.x, 0f, offset.y));
        }
        #endregion

        #region Daily Routes
        /// <summary>
        /// Follows the route of the current hour: walks to its place, then works or sleeps there as the data says.
        /// </summary>
        private void HandleDailyRoutes()
        {
            // Married NPCs, NPCs without routes, NPCs held by a quest or uncontrollable, and NPCs
            // in any chat skip routes entirely.
            if (_isMarried || _npcLogicData.GetRoutes.Length == 0 || !IsControllable || _inChatWithPlayer || _inChatWithNpc) return;

            NpcRoutesData route = Route_GetByHour(GameManager.Instance.GetCurrentTime);
            // On the first frame _currentRoute is null, so the hour's route always starts.
            if (route != _currentRoute)
            {
                Route_Start(route);
            }

            // The agent's speed drives the MoveSpeed animator parameter.
            AnimationFloat(AnimMoveSpeed, _agent.velocity.magnitude);
            RotateToNavmeshDirection();

            // While the path is pending, remainingDistance is not yet valid, so arrival waits for
            // it.
            if (_routeArrived || _agent.pathPending || _agent.remainingDistance > _nearDefaultDistance) return;

            _routeArrived = true;
            // A route whose name is in the working list marks the NPC working; otherwise the bed
            // route chosen in Route_Start puts it to sleep.
            if (System.Array.IndexOf(_npcLogicData.GetWorkingRoutes, route.GetRouteName) != -1)
            {
                _isWorking = true;
            }
            else if (_isGoingToSleep)
            {
                Sleep_Set(true);
                Sleep_ColliderChange(true);
            }
        }

        /// <summary>
        /// The last route started at or before the hour; before the first one, the day's last route goes on.
        /// </summary>
        private NpcRoutesData Route_GetByHour(float hour)
        {
            // Example with routes starting at 6, 12 and 20: hour 14 gives 12, and hour 3 finds
            // none at or before it, so the latest route (20) goes on. Because the comparisons are
            // strict, among equal start hours the first one listed wins.
            NpcRoutesData found = null, last = null;
            foreach (NpcRoutesData route in _npcLogicData.GetRoutes)
            {
                if (last == null || route.GetHourToStart > last.GetHourToStart) last = route;
                if (route.GetHourToStart <= hour && (found == null || route.GetHourToStart > found.GetHourToStart)) found = route;
            }

            return found ?? last;
        }

        private void Route_Start(NpcRoutesData route)
        {
            // Starting any new route wakes a sleeping NPC and gives its collider back.
            if (_isSleeping)
            {
                Sleep_Set(false);
                Sleep_ColliderChange(false);
            }

            _currentRoute = route;
            _routeArrived = false;
            _isWorking = false;
            // The route counts as the bed route when its name equals the bed parent object's name.
            _isGoingToSleep = route.GetRouteName == _npcLogicData.GetBedParentObject;

            // The place is looked up by object name in the scene, and GameObject.Find only sees
            // active objects.
            GameObject place = GameObject.Find(route.GetRouteName);
            if (place == null)
            {
                // _currentRoute is already set, so the error is logged once per route change, and
                // the agent keeps whatever destination it had.
                Debug.LogError("NpcController ERROR: no route place found - " + route.GetRouteName);
                return;
            }

            _agent.isStopped = false;
            _agent.SetDestination(place.transform.position);
        }
        #endregion

        #region Sleep
        public void Sleep_Set(bool toggle)
        {
            _isSleeping = toggle;
            // Clears the going-to-sleep flag both when falling asleep and when waking.
            _isGoingToSleep = false;
            if (_agent != null) _agent.isStopped = toggle;
            if (_animator != null) _animator.SetBool(AnimSleeping, toggle);
            // Goes through the temporary-face timer, so the face returns to Normal after
            // _faceTemporaryTime seconds.
            ChangeFaceTemporary(toggle ? FaceTextureOrder.Closed : FaceTextureOrder.Normal);
        }

        public void Sleep_ColliderChange(bool sleeping)
        {
            // The collider is off while asleep and back on when awake.
            if (_collider != null) _collider.enabled = !sleeping;
        }
        #endregion

        #region Quest Tracks
        /// <summary>
        /// Keeps the NPC for a quest: it goes to the position given (if any) and plays the animation (if any).
        /// Outside the new story it is kept only while the tracker's quest runs at or past its phase, not completed.
        /// </summary>
        public void QuestTrack_Add(QuestCustomNpcTracker tracker, int animationIdToPlay, Transform positionToMove)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                // The saved quest is matched by comparing its id as a string with the tracker's
                // QuestId.
                QuestSaveData save = GameManager.Instance.GetSavedDataWorld.GetQuestsList.Find(x => x.GetQuestId.ToString() == tracker.QuestId);
                // Example: a tracker for phase 2 is not added while the save runs phase 1, nor
                // once the quest is completed.
                if (save == null || save.IsCompleted || save.GetPhaseRunning < tracker.QuestPhase) return;
            }

            _questTracks.Add(tracker);
            if (positionToMove != null)
            {
                // Warp keeps the NavMeshAgent in sync; without an agent the transform is moved
                // directly.
                if (_agent != null) _agent.Warp(positionToMove.position);
                else transform.position = positionToMove.position;
                GetGraphicsRoot.rotation = positionToMove.rotation;
            }

            if (_agent != null) _agent.isStopped = true;
            // -1 means no animation; any other id stops the agent again through
            // SendAnimationToPlay.
            if (animationIdToPlay != -1)
            {
                SendAnimationToPlay(animationIdToPlay, true);
            }
        }

        public void QuestTrack_Remove(string questId)
        {
            // Every tracker with this quest id is removed, and the agent resumes only once no
            // tracker of any quest is left.
            _questTracks.RemoveAll(x => x.QuestId == questId);
            if (_questTracks.Count == 0 && _agent != null) _agent.isStopped = false;
        }

        public void QuestTrack_RemoveAll()
        {
            _questTracks.Clear();
            // Clearing every tracker always lets the agent move again.
            if (_agent != null) _agent.isStopped = false;
        }
        #endregion
    }
}
