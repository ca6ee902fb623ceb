/*
 * Drives a player's pet through a small state machine over CreatureAction, run every frame in
 * Update. In Idle it waits out a timer and then walks back toward the local player, or picks a
 * random point around its home; Wandering returns to Idle on arrival; GoingAfterBall chases a
 * ball, picks it up and goes back to normal. SetupPet must run first, because petting, busy
 * syncing and both event handlers read the saved data it stores. Interacting stops the agent and
 * marks the pet busy, optionally reporting that to other players, and GameManager events bring
 * busy and happiness changes for this pet's unique id.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;
using UnityEngine.AI;

namespace MyScripts.GameDesign.PetsSystem
{
    /// <summary>
    /// A pet owned by the player: wanders around its home, stands still while the player checks it, gets happier
    /// when petted and runs after a ball.
    /// </summary>
    public class PetController : JokerBehaviour
    {
        #region Attributes
        [Header("======== REFERENCES")]
        [SerializeField] private NavMeshAgent _agent;
        [Tooltip("Canvas shown while the player looks at the pet.")]
        [SerializeField] private GameObject _uiCanvas;
        [Tooltip("Where the ball is held in the mouth.")]
        [SerializeField] private Transform _ballHoldPlace;

        [Header("======== WANDERING")]
        [SerializeField] private float _wanderRadius = 5f;
        [SerializeField] private float _idleTime = 3f;
        [Tooltip("Beyond this distance from the player the pet goes after the player.")]
        [SerializeField] private float _followDistance = 4f;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private CreatureAction _petAction = CreatureAction.Idle;
        [SerializeField, ReadOnly] private bool _isBusy;
        [SerializeField, ReadOnly] private bool _hasBall;
        [SerializeField, ReadOnly] private Vector3 _homePosition;
        /// <summary>
        /// Counts down only in Idle; once it reaches zero, the Idle branch chooses where to go
        /// next.
        /// </summary>
        [SerializeField, ReadOnly] private float _idleTimer;

        private PetData _myPetData;
        private PetSaveData _mySavedOwnedData;
        private Transform _ballTarget;

        public CreatureAction GetAnimalAction => _petAction;
        public bool GetPetIsBusy => _isBusy;
        public bool PetHasBall => _hasBall;
        public PetData GetMyPetData => _myPetData;
        public PetSaveData GetMySavedOwnedData => _mySavedOwnedData;
        #endregion

        #region Unity Functions
        private void Awake()
        {
            // Falls back to a NavMeshAgent on the same GameObject; while none is found, Update
            // does nothing.
            if (_agent == null) _agent = GetComponent<NavMeshAgent>();
        }

        private void OnEnable()
        {
            // The handlers are added on enable and removed on disable, so a disabled pet ignores
            // busy and happiness events.
            GameManager.OnPetIsBusy += OnPetIsBusy;
            GameManager.OnPetAddHappiness += OnPetAddHappiness;
        }

        private void OnDisable()
        {
            GameManager.OnPetIsBusy -= OnPetIsBusy;
            GameManager.OnPetAddHappiness -= OnPetAddHappiness;
        }

        private void Update()
        {
            if (_agent == null) return;
            switch (_petAction)
            {
                case CreatureAction.Idle:
                    _idleTimer -= Time.deltaTime;
                    if (_idleTimer > 0f) return;
                    // stays by the player and follows when left behind; with no player, wanders around its home
                    PlayerController owner = GameManager.Instance.GetLocalPlayerController;
                    if (owner != null)
                    {
                        // Reset here as well, so a pet already beside the player checks again only
                        // after another _idleTime, not on every frame.
                        _idleTimer = _idleTime;
                        if (Vector3.Distance(transform.position, owner.transform.position) <= _followDistance)
                        {
                            // back by the player: lets the ball go, ready for the next throw
                            if (_ballHoldPlace != null) _ballHoldPlace.DetachChildren();
                            _hasBall = false;
                            return;
                        }
                        // Aims 1.5 units short of the player, on the pet's side: with the pet at
                        // (10,0,0) and the player at the origin, the direction is (1,0,0) and the
                        // target is (1.5,0,0), so the pet stops beside the player rather than on
                        // them.
                        _agent.SetDestination(owner.transform.position + (transform.position - owner.transform.position).normalized * 1.5f);
                    }
                    else
                    {
                        // A point up to _wanderRadius away on the ground plane; the circle's y
                        // becomes z, so the height stays that of the home.
                        Vector2 offset = Random.insideUnitCircle * _wanderRadius;
                        _agent.SetDestination(_homePosition + new Vector3(offset.x, 0f, offset.y));
                    }

                    _petAction = CreatureAction.Wandering;
                    break;
                case CreatureAction.Wandering:
                    // Within 0.1 units of the destination the pet counts as arrived, and it idles
                    // for another _idleTime.
                    if (_agent.remainingDistance > 0.1f) return;
                    _idleTimer = _idleTime;
                    _petAction = CreatureAction.Idle;
                    break;
                case CreatureAction.GoingAfterBall:
                    // A ball that was destroyed or never set ends the chase without telling other
                    // players.
                    if (_ballTarget == null)
                    {
                        Action_BackToNormal(false);
                        return;
                    }

                    // The destination is renewed every frame, so a rolling ball is still followed.
                    _agent.SetDestination(_ballTarget.position);
                    if (_agent.remainingDistance > 0.3f) return;

                    // got the ball: hold it and bring it back by the player
                    _hasBall = true;
                    if (_ballHoldPlace != null)
                    {
                        // Parenting makes the ball move with the mouth until the Idle branch
                        // detaches it once the pet is back near the player.
                        _ballTarget.SetParent(_ballHoldPlace);
                        _ballTarget.localPosition = Vector3.zero;
                    }

                    // Clearing the target lets the next throw set a new one, while _hasBall stays
                    // true until the pet is back within _followDistance.
                    _ballTarget = null;
                    Action_BackToNormal(false);
                    break;
            }
        }
        #endregion

        #region Setup
        public void SetupPet(PetData petData, PetSaveData savedData, Vector3 homePosition, string petName)
        {
            _myPetData = petData;
            _mySavedOwnedData = savedData;
            _homePosition = homePosition;
            // A null or empty name keeps the name already stored in the saved data.
            if (!string.IsNullOrEmpty(petName))
            {
                _mySavedOwnedData.SetPetName(petName);
            }

            // Starts in Idle with a full timer, so the pet's first move comes one _idleTime after
            // setup.
            _idleTimer = _idleTime;
            _petAction = CreatureAction.Idle;
        }

        public void UiCanvasToggle()
        {
            // Each call restarts the two-second countdown, so the canvas closes two seconds after
            // the last call.
            CancelInvoke(nameof(UiCanvasClose));
            Invoke(nameof(UiCanvasClose), 2f);
            if (_uiCanvas != null) _uiCanvas.SetActive(true);
        }

        private void UiCanvasClose()
        {
            if (_uiCanvas != null) _uiCanvas.SetActive(false);
        }
        #endregion

        #region Actions
        public void Action_Interacting(bool castOnline)
        {
            _petAction = CreatureAction.Interacting;
            if (_agent != null) _agent.isStopped = true;
            SetBusy(true, castOnline);
        }

        public void Action_BackToNormal(bool castOnline)
        {
            _petAction = CreatureAction.Idle;
            _idleTimer = _idleTime;
            if (_agent != null) _agent.isStopped = false;
            SetBusy(false, castOnline);
        }

        public void PetAnimal(float happinessAmount)
        {
            _mySavedOwnedData.AddHappiness(happinessAmount);
        }

        public void SetGoingAfterBall(Transform ball, bool goAfter)
        {
            // A pet that is busy here or on another client ignores throws, as it does when goAfter
            // is false.
            if (!goAfter || _isBusy)
            {
                return;
            }

            _ballTarget = ball;
            _petAction = CreatureAction.GoingAfterBall;
            if (_agent != null) _agent.isStopped = false;
        }

        private void SetBusy(bool isBusy, bool castOnline)
        {
            _isBusy = isBusy;
            // Only a local call with castOnline, in multiplayer, reports the change; OnPetIsBusy
            // on the other side sets _isBusy directly, so the message is not sent back.
            if (castOnline && IsMultiplayer)
            {
                GameManager.Instance.Online_Pet_IsBusy(_mySavedOwnedData.GetPetUniqueId, isBusy);
            }
        }

        private void OnPetIsBusy(int petUniqueId, bool isBusy)
        {
            // Events reach every pet, so the unique id picks out this one, and a pet not yet set
            // up ignores them.
            if (_mySavedOwnedData == null || _mySavedOwnedData.GetPetUniqueId != petUniqueId) return;
            _isBusy = isBusy;
        }

        private void OnPetAddHappiness(int petUniqueId, float amount)
        {
            if (_mySavedOwnedData == null || _mySavedOwnedData.GetPetUniqueId != petUniqueId) return;
            PetAnimal(amount);
        }
        #endregion
    }
}
