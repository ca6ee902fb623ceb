/*
 * Runs the daily routine of the NPC the player married: it wanders between random targets near
 * home and pauses for a random idle time between moves. Nothing happens until
 * NpcManager.MarriedNpcCheck calls ActivateMarriedNpc. Each frame, Update passes the NavMeshAgent
 * speed to the animator, waits while the NPC is busy or still moving, counts down the idle time
 * and then asks NpcController for a new random target. SetInEvent and ResetFromEvent pause and
 * resume this routine around game events. SleepStart and SleepWakeUp move the character body onto
 * _bedFound and back to the graphics root.
 */
using UnityEngine;
using UnityEngine.AI;
using MyScripts.Utilities;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameEvents;

namespace MyScripts.GameDesign.Characters
{
    /// <summary>
    /// To activate this controller, NPC should be pre-assigned in the manager as married. This class is to move the files and routines of the married NPC.
    /// </summary>
    public class NpcMarriedController : JokerBehaviour
    {
        #region SETUP SERIALIZE //|

        [Header("======== BASE")]
        [SerializeField] NpcController _npcController;
        
        [Header("======== RUN TIME")]
        [SerializeField] [ReadOnly] bool _isActive;
        /// <summary>
        /// Seconds left to stand still before a new destination is picked, refilled from the
        /// min/max range below.
        /// </summary>
        [SerializeField] float _timerToStayIdle;
        [SerializeField] float _minTimerIdle = 3;
        [SerializeField] float _maxTimerIdle = 10;
        [SerializeField] [ReadOnly] Transform _bedFound;
        [SerializeField] [ReadOnly] bool _isInGameEvent;

        [Header("======== NAV MESH")]
        [SerializeField] NavMeshAgent navMeshAgent;
        [Tooltip("Distance considered near enough a waypoint.")]
        [SerializeField] float nearDefaultDistance = 0.03f;
        [SerializeField] [ReadOnly] float myVelocity;
        [SerializeField] [ReadOnly] bool shouldRotateToTarget;
        [SerializeField] [ReadOnly] float distanceFromTarget;

        #endregion //|

        #region SETUP ROUTINE //|

        /// <summary>
        /// Gets both components from the same GameObject at Start, replacing anything set in the
        /// Inspector.
        /// </summary>
        private void Start()
        {
            PrepareNpc();
        }
        private void Update()
        {
            HandleMarriedRoutes();
        }

        #endregion //|

        #region SCRIPTS //|

        void PrepareNpc()
        {
            _npcController = GetComponent<NpcController>();
            navMeshAgent = GetComponent<NavMeshAgent>();
        }
        void HandleMarriedRoutes()
        {
            if (!_isActive) return;
            if (_isInGameEvent) return;

            // While the NPC is not controllable, is chatting, or is looking toward an event
            // position, it only turns toward its target and skips movement.
            if (!_npcController.IsControllable || _npcController.GetInChatWithPlayer || _npcController.GetInChatWithNpc || _npcController.GetLookToFinalEventPosition)
            {
                _npcController.RotateToTarget();
                return;
            }

            myVelocity = navMeshAgent.velocity.magnitude;
            distanceFromTarget = navMeshAgent.remainingDistance;

            _npcController.AnimationFloat(_npcController.GetAnimMoveSpeed, myVelocity);

            // While the agent moves faster than the controller's idle speed, the routine waits
            // here.
            if (myVelocity > _npcController.GetMinSpeedAsIdle) return;

            _npcController.RotateToNavmeshDirection();

            // The timer counts down by frame time; for example, 5 seconds at 60 frames per second
            // lasts about 300 frames.
            if (_timerToStayIdle > 0)
            {
                _timerToStayIdle -= Time.deltaTime;
                return;
            }

            // A new destination is picked only when the remaining path is under 2 units; if the
            // agent stopped farther away, it stays until that changes.
            if (distanceFromTarget < 2)
            {
                SetNewRandomDestination();
            }
        }
        /// <summary>
        /// In SITTING and DANCE routes, the NPC will sit on a bed when they arrive.
        /// </summary>
        void HandleSleeping()
        {
            // wait game event news and the chat to finish
            if (GameEventsManager.Instance.IsEventRunning || GameEventsManager.Instance.IsEventStarting) return;

            if (!_npcController.IsControllable) return;
            if (!_npcController.IsGoingToSleep) return;
            if (navMeshAgent.pathPending) return;
            if (_npcController.GetIsSleeping) return;
            if (_isInGameEvent) return;

            distanceFromTarget = navMeshAgent.remainingDistance;

            if (distanceFromTarget <= nearDefaultDistance) // destination found
            {
                SleepStart();
            }
        }

        public void ActivateMarriedNpc()
        {
            _isActive = true;
        }
        /// <summary>
        /// Search for a random waypoint to the NavMesh.
        /// </summary>
        void SetNewRandomDestination()
        {
            // The idle time is drawn before the new target is set, for example a value between 3
            // and 10 seconds with the default range.
            _timerToStayIdle = Random.Range(_minTimerIdle, _maxTimerIdle);

            _npcController.SetMarriedRandomTarget();
        }
        void SetTargetToRotateTo(bool rotateEnable, Vector3 target)
        {
            _npcController.SetTargetToRotateTo(rotateEnable, target);
        }
        void SleepStart()
        {
            // References are refreshed before the sleep state and body parenting change.
            _npcController.GetReferences();
            _npcController.Sleep_Set(true);

            // With zero local position and identity local rotation, the body snaps exactly onto
            // the _bedFound transform.
            _npcController.GetCharacterBody.SetParent(_bedFound);
            _npcController.GetCharacterBody.localPosition = Vector3.zero;
            _npcController.GetCharacterBody.localRotation = Quaternion.identity;

            _npcController.Sleep_ColliderChange(true);

            _npcController.SendAnimationToPlay((int)AnimationName.SeatDownEat);
        }
        public void SleepWakeUp()
        {
            _npcController.GetReferences();
            _npcController.Sleep_Set(false);

            // This reverses SleepStart, putting the body back under the graphics root at its local
            // origin.
            _npcController.GetCharacterBody.SetParent(_npcController.GetGraphicsRoot);
            _npcController.GetCharacterBody.localPosition = Vector3.zero;
            _npcController.GetCharacterBody.localRotation = Quaternion.identity;

            _npcController.Sleep_ColliderChange(false);
        }

        public void SetInEvent()
        {
            // While this is set, HandleMarriedRoutes returns at once until ResetFromEvent clears
            // it.
            _isInGameEvent = true;
        }
        public void ResetFromEvent()
        {
            _isInGameEvent = false;
        }

        #endregion //|
    }
}
