/*
 * Runs one fishing attempt as a timed state machine on this object: StartFishing shows the float
 * and sets a random wait, Update counts it down, picks a fish when it reaches zero and opens a
 * pull window, and then either the pull keys add the fish to the inventory or the window runs out.
 * Both endings call the player controller's FishingEnds, while only EndsFishing clears the fishing
 * state and hides the float.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.Fishing
{
    /// <summary>
    /// The player's fishing: throws the float in front of the character, waits for a fish to bite and gives the fish
    /// if the player pulls (interaction key) while it bites.
    /// </summary>
    public class FishingPlayerHandler : JokerBehaviour
    {
        #region Attributes
        [Header("======== REFERENCES")]
        [SerializeField] private PlayerController _playerController;
        [Tooltip("The float thrown into the water.")]
        [SerializeField] private Transform _fishingFloat;

        [Header("======== SETUP")]
        [Tooltip("How far the float is thrown.")]
        [SerializeField] private float _throwDistance = 3f;
        [Tooltip("Min and max seconds until a fish bites.")]
        [SerializeField] private Vector2 _biteWaitRange = new Vector2(2f, 6f);
        [Tooltip("Seconds the player has to pull when a fish bites, for a fish of difficulty 1.")]
        [SerializeField] private float _pullWindow = 1.5f;
        [Tooltip("Fishes that can be caught.")]
        [SerializeField] private ItemData[] _fishesToCatch;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private bool _isFishing;
        [SerializeField, ReadOnly] private bool _fishBiting;
        [SerializeField, ReadOnly] private float _timer;

        /// <summary>
        /// The fish chosen at the bite; null when no fishes are configured, in which case a pull
        /// catches nothing.
        /// </summary>
        private ItemData _fishOnLine;
        #endregion

        #region Unity Functions
        private void Awake()
        {
            if (_playerController == null)
            {
                _playerController = GetComponent<PlayerController>();
            }
        }

        private void Update()
        {
            if (!_isFishing) return;

            // The same timer serves twice: first as the wait until a bite, then as the pull window
            // once the fish bites.
            _timer -= Time.deltaTime;
            if (!_fishBiting)
            {
                if (_timer > 0f) return;

                // A fish bites: the player has a short time to pull
                _fishBiting = true;
                // Random.Range with ints excludes the upper bound, so every index of the array can
                // come up and none past its end.
                _fishOnLine = _fishesToCatch.Length > 0 ? _fishesToCatch[Random.Range(0, _fishesToCatch.Length)] : null;
                // Example: a pull window of 1.5 and difficulty 3 give 0.5 seconds to pull; a
                // difficulty below 1 is raised to 1, so the window is never longer than the
                // configured one.
                float difficulty = _fishOnLine != null ? Mathf.Max(1f, _fishOnLine.GetFishDifficulty) : 1f;
                _timer = _pullWindow / difficulty;
                _playerController.FishingBiteTheLine();
                return;
            }

            if (KeyInputInteraction || KeyInputAttack)
            {
                if (_fishOnLine != null)
                {
                    GameManager.Instance.InventoryAddItem(_fishOnLine, 1, _fishOnLine.GetBaseResistance);
                }

                _playerController.FishingEnds();
                return;
            }

            if (_timer <= 0f)
            {
                // The fish got away
                _playerController.FishingEnds();
            }
        }
        #endregion

        #region Fishing
        public void StartFishing(ItemData rod, Vector3 direction)
        {
            _isFishing = true;
            _fishBiting = false;
            _fishOnLine = null;
            // Clears the bite state of any earlier attempt; with floats, Random.Range can return
            // either bound of the wait range.
            _timer = Random.Range(_biteWaitRange.x, _biteWaitRange.y);
            if (_fishingFloat != null)
            {
                _fishingFloat.gameObject.SetActive(true);
                // A zero direction normalizes to a zero vector, which leaves the float at the
                // character's own position.
                _fishingFloat.position = transform.position + direction.normalized * _throwDistance;
            }
        }

        public void EndsFishing()
        {
            _isFishing = false;
            _fishBiting = false;
            if (_fishingFloat != null)
            {
                _fishingFloat.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
