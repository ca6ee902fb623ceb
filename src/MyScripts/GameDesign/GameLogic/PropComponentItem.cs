/*
 * An item prop lying in the world. Set with its item, quantity and resistance, it can be dropped
 * near the player, after which a timer locks it from collection and from attraction. Once
 * unlocked, AttractToPlayer sets a target the item moves toward each frame, and
 * SetCollectedByPlayer stops the movement and marks it taken, also for the online check.
 * DestroyItem removes its object.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// An item lying in the world: what item it is, how many and how worn, flying to the player when attracted,
    /// collected once.
    /// </summary>
    public class PropComponentItem : JokerBehaviour
    {
        #region Attributes
        [Header("======== ITEM")]
        [Tooltip("Item this prop gives.")]
        [SerializeField] private ItemData _itemData;
        [Tooltip("How many items it gives.")]
        [SerializeField] private int _dropQuantity = 1;
        /// <summary>
        /// How worn the item is; set from outside through SetResistanceLeft.
        /// </summary>
        [SerializeField] private float _resistanceLeft;

        [Header("======== DROP AND COLLECT")]
        [Tooltip("Seconds a dropped item can't be collected (so the player doesn't take it back at once).")]
        [SerializeField] private float _collectLockTime = 1.5f;
        [Tooltip("How far from the player a dropped item lands.")]
        [SerializeField] private float _dropDistance = 1f;
        [Tooltip("Speed when flying to the player.")]
        [SerializeField] private float _attractSpeed = 6f;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private float _collectLockedTimer;
        [SerializeField, ReadOnly] private bool _collectedByPlayer;
        /// <summary>
        /// Starts true and only SetCollectedByPlayer clears it.
        /// </summary>
        [SerializeField, ReadOnly] private bool _online_collectAvailable = true;

        /// <summary>
        /// Set by AttractToPlayer and cleared on collection; while null the item stays where it is.
        /// </summary>
        private Transform _attractTarget;

        public ItemData GetItemData => _itemData;
        public int DropQuantity => _dropQuantity;
        public float ResistanceLeft => _resistanceLeft;
        public float CollectLockedTimer => _collectLockedTimer;
        public bool CollectedByPlayer => _collectedByPlayer;
        public bool Online_GetCollectAvailable => _online_collectAvailable;
        #endregion

        #region Unity Functions
        private void Update()
        {
            if (_collectLockedTimer > 0f)
            {
                _collectLockedTimer -= Time.deltaTime;
                // Returns here while locked, so no movement happens until the timer has run out.
                return;
            }

            if (_attractTarget == null || _collectedByPlayer) return;
            // MoveTowards never overshoots: at speed 6 and a 0.02 s frame it moves at most 0.12
            // units, and stops on the target.
            transform.position = Vector3.MoveTowards(transform.position, _attractTarget.position, _attractSpeed * Time.deltaTime);
        }
        #endregion

        #region Item
        public void SetItemData(ItemData item)
        {
            _itemData = item;
        }

        public void SetResistanceLeft(float resistance)
        {
            _resistanceLeft = resistance;
        }

        /// <summary>
        /// Places a dropped item: dropped by the player it lands around the player and can't be collected for a moment.
        /// </summary>
        public void DropItem(int amount, Vector3 playerPosition, bool droppedFromPlayer)
        {
            _dropQuantity = amount;
            // Only the quantity changes when the drop does not come from the player: the position
            // stays and no lock starts.
            if (!droppedFromPlayer) return;

            // A random direction of length one on the ground plane, scaled by the drop distance,
            // so with a distance of 1 the item lands 1 unit away from the player.
            Vector2 offset = Random.insideUnitCircle.normalized * _dropDistance;
            // The height is the player's; only x and z are offset.
            transform.position = playerPosition + new Vector3(offset.x, 0f, offset.y);
            // Starts the lock that Update counts down and that AttractToPlayer checks.
            _collectLockedTimer = _collectLockTime;
        }

        public void AttractToPlayer(Transform player)
        {
            // Ignored while locked, so a dropped item is not pulled straight back.
            if (_collectLockedTimer > 0f) return;
            _attractTarget = player;
        }

        public void SetCollectedByPlayer()
        {
            _collectedByPlayer = true;
            _online_collectAvailable = false;
            // Clearing the target stops the movement in Update, along with the collected flag.
            _attractTarget = null;
        }

        public void DestroyItem()
        {
            Destroy(gameObject);
        }
        #endregion
    }
}
