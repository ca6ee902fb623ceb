/*
 * Drives one farm animal through a small state machine run in Update: it counts down while idle,
 * walks to a random point around its home, and idles again on arrival. Outside calls can stop it
 * to interact, or send it to a milking stanchion, which it asks to take it once it arrives. The
 * busy flag is changed locally through SetBusy and, in multiplayer, sent through GameManager by
 * unique id. Other copies of the same animal pick the flag up from the GameManager event.
 * SetupAnimal must run first, because the home position and save data come from it.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;
using UnityEngine.AI;

namespace MyScripts.GameDesign.Creatures
{
    /// <summary>
    /// A farm animal owned by the player: wanders around its home, stands still while the player checks it,
    /// walks to a milking stanchion when ready to be milked.
    /// </summary>
    public class AnimalController : JokerBehaviour
    {
        #region Attributes
        [Header("======== REFERENCES")]
        [SerializeField] private NavMeshAgent _agent;
        [Tooltip("Canvas shown while the player looks at the animal.")]
        [SerializeField] private GameObject _uiCanvas;

        [Header("======== WANDERING")]
        [Tooltip("How far from home the animal wanders.")]
        [SerializeField] private float _wanderRadius = 4f;
        [Tooltip("Seconds standing idle between walks.")]
        [SerializeField] private float _idleTime = 4f;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private CreatureAction _animalAction = CreatureAction.Idle;
        [SerializeField, ReadOnly] private bool _isBusy;
        [SerializeField, ReadOnly] private bool _cowInsideStanchion;
        [SerializeField, ReadOnly] private Vector3 _homePosition;
        [SerializeField, ReadOnly] private float _idleTimer;

        private AnimalData _myCreatureData;
        private AnimalSaveData _myCreatureOwnedData;
        private PropComponentMilking _stanchion;

        public CreatureAction GetAnimalAction => _animalAction;
        public bool GetAnimalIsBusy => _isBusy;
        public bool GetCowInsideStanchion => _cowInsideStanchion;
        public AnimalData GetMyCreatureData => _myCreatureData;
        public AnimalSaveData GetMyCreatureOwnedData => _myCreatureOwnedData;
        #endregion

        #region Unity Functions
        /// <summary>
        /// If no agent was assigned in the Inspector, the one on this object is used; the rest of
        /// the class still checks for null.
        /// </summary>
        private void Awake()
        {
            if (_agent == null) _agent = GetComponent<NavMeshAgent>();
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable means only enabled animals react to busy
        /// broadcasts.
        /// </summary>
        private void OnEnable()
        {
            GameManager.OnAnimalIsBusy += OnAnimalIsBusy;
        }

        private void OnDisable()
        {
            GameManager.OnAnimalIsBusy -= OnAnimalIsBusy;
        }

        private void Update()
        {
            if (_agent == null) return;
            // Sleeping, Interacting and GoingAfterBall have no branch, so the animal holds still
            // in them until an Action_ method or CowRemoveFromStanchion changes the state.
            switch (_animalAction)
            {
                case CreatureAction.Idle:
                    _idleTimer -= Time.deltaTime;
                    if (_idleTimer > 0f) return;
                    // With a radius of 4 the offset is up to 4 units. The circle's y becomes world
                    // z, so the target stays level with the home position.
                    Vector2 offset = Random.insideUnitCircle * _wanderRadius;
                    _agent.SetDestination(_homePosition + new Vector3(offset.x, 0f, offset.y));
                    _animalAction = CreatureAction.Wandering;
                    break;
                case CreatureAction.Wandering:
                    if (_agent.remainingDistance > 0.1f) return;
                    // Restarting the timer makes the animal wait the full _idleTime, 4 seconds by
                    // default, before its next walk.
                    _idleTimer = _idleTime;
                    _animalAction = CreatureAction.Idle;
                    break;
                case CreatureAction.GoingToMilkingStanchion:
                    if (_agent.remainingDistance > 0.1f) return;
                    // If the cow arrives and there is no stanchion, or the stanchion refuses it,
                    // it returns to normal without broadcasting. If it is accepted, it stays in
                    // Interacting until CowRemoveFromStanchion.
                    if (_stanchion != null && _stanchion.TryToAddToTheMilkingStanchion(this))
                    {
                        _cowInsideStanchion = true;
                        _animalAction = CreatureAction.Interacting;
                        return;
                    }

                    Action_BackToNormal(false);
                    break;
            }
        }
        #endregion

        #region Setup
        /// <summary>
        /// Stores the data and home for the state machine. A non-empty name is written into
        /// savedData, so savedData must not be null in that case; a null or empty name keeps the
        /// saved one. The first walk starts after _idleTime seconds.
        /// </summary>
        public void SetupAnimal(AnimalData animalData, AnimalSaveData savedData, Vector3 homePosition, string animalName)
        {
            _myCreatureData = animalData;
            _myCreatureOwnedData = savedData;
            _homePosition = homePosition;
            if (!string.IsNullOrEmpty(animalName))
            {
                _myCreatureOwnedData.SetAnimalName(animalName);
            }

            _idleTimer = _idleTime;
            _animalAction = CreatureAction.Idle;
        }

        /// <summary>
        /// Cancelling before scheduling means repeated calls keep the canvas open until 2 seconds
        /// after the last call, not the first. Invoke finds UiCanvasClose by its name.
        /// </summary>
        public void UiCanvasToggle()
        {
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
        /// <summary>
        /// Stopping the agent freezes it mid-path. Update has no Interacting branch, so nothing
        /// restarts it until Action_BackToNormal.
        /// </summary>
        public void Action_Interacting(bool castOnline)
        {
            _animalAction = CreatureAction.Interacting;
            if (_agent != null) _agent.isStopped = true;
            SetBusy(true, castOnline);
        }

        /// <summary>
        /// This is also the fallback for a refused stanchion: full idle timer, agent resumed, busy
        /// cleared.
        /// </summary>
        public void Action_BackToNormal(bool castOnline)
        {
            _animalAction = CreatureAction.Idle;
            _idleTimer = _idleTime;
            if (_agent != null) _agent.isStopped = false;
            SetBusy(false, castOnline);
        }

        /// <summary>
        /// The agent is resumed because an earlier Action_Interacting may have stopped it. The
        /// animal counts as busy for the whole walk.
        /// </summary>
        public void Action_GoingToMilkingStanchion(Vector3 stanchionPosition, PropComponentMilking stanchion, bool castOnline)
        {
            _stanchion = stanchion;
            _animalAction = CreatureAction.GoingToMilkingStanchion;
            if (_agent != null)
            {
                _agent.isStopped = false;
                _agent.SetDestination(stanchionPosition);
            }

            SetBusy(true, castOnline);
        }

        /// <summary>
        /// Leaves the milking stanchion, milked (its milk progress starts again) or not.
        /// </summary>
        public void CowRemoveFromStanchion(bool consumeMilk)
        {
            if (consumeMilk)
            {
                _myCreatureOwnedData.ResetMilkProgress();
            }

            _cowInsideStanchion = false;
            // The stanchion frees its slot before the reference is dropped. This path always
            // broadcasts, unlike the refused-arrival path.
            if (_stanchion != null) _stanchion.RemoveCowFromInside();
            _stanchion = null;
            Action_BackToNormal(true);
        }

        private void SetBusy(bool isBusy, bool castOnline)
        {
            _isBusy = isBusy;
            // A broadcast needs both castOnline and multiplayer. The animal's unique id lets the
            // receiving copies match it in OnAnimalIsBusy.
            if (castOnline && IsMultiplayer)
            {
                GameManager.Instance.Online_Animal_IsBusy(_myCreatureOwnedData.GetAnimalUniqueId, isBusy);
            }
        }

        private void OnAnimalIsBusy(int animalUniqueId, bool isBusy)
        {
            // Events for other animals, or arriving before setup, are ignored. Only the flag
            // changes, not the action state.
            if (_myCreatureOwnedData == null || _myCreatureOwnedData.GetAnimalUniqueId != animalUniqueId) return;
            _isBusy = isBusy;
        }
        #endregion
    }
}
