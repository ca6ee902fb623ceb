/*
 * Holds the storage kind flags and treasure id set in the Inspector, and the open or locked
 * animation and sound of one storage prop. Opening or closing sets the animator, plays the open
 * sound only on opening, and can report the busy state online through GameManager. Unlocking a
 * treasure chest happens once per instance: it writes the unlock to the prop's owned save data,
 * can send one online unlock message, and then opens the chest locally. The kind flags are read
 * when an owned prop is saved.
 */
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A prop that stores items: chests, silos, refrigerators, aquariums, insect houses, wormeries and locked treasure chests.
    /// The items themselves are in the prop's saved data.
    /// </summary>
    public class PropComponentStorage : PropComponentUiCanvas
    {
        #region Attributes
        [Header("======== STORAGE TYPE")]
        [SerializeField] private bool _isRefrigerator;
        [SerializeField] private bool _isAquarium;
        [SerializeField] private bool _isInsectHouse;
        [SerializeField] private bool _isWormery;
        [SerializeField] private bool _isSilo;
        [Tooltip("A treasure chest is locked until opened with its key.")]
        [SerializeField] private bool _isTreasureChest;
        [Tooltip("Treasure data id with the items the treasure chest gives.")]
        [SerializeField] private int _treasureIdDataToGet = -1;

        [Header("======== GRAPHICS AND AUDIO")]
        [SerializeField] private Animator _animator;
        [SerializeField] private AudioSource _audioOpen;
        [SerializeField] private AudioSource _audioLocked;
        [SerializeField, ReadOnly] private bool _isOpen;
        [SerializeField, ReadOnly] private bool _isUnlocked;

        /// <summary>
        /// Hashed once for the whole class, so each call passes an int instead of looking up the
        /// parameter name again.
        /// </summary>
        private static readonly int AnimOpen = Animator.StringToHash("Open");
        private static readonly int AnimLocked = Animator.StringToHash("Locked");

        public bool IsRefrigerator => _isRefrigerator;
        public bool IsAquarium => _isAquarium;
        public bool IsInsectHouse => _isInsectHouse;
        public bool IsWormery => _isWormery;
        public bool IsSilo => _isSilo;
        public bool IsTreasureChest => _isTreasureChest;
        public int GetTreasureIdDataToGet => _treasureIdDataToGet;
        #endregion

        #region Storage
        public void StorageOpenToggle(bool open, bool castOnline)
        {
            _isOpen = open;
            if (_animator != null) _animator.SetBool(AnimOpen, open);
            // Only opening plays a sound; closing is silent.
            if (open && _audioOpen != null) _audioOpen.Play();
            // The online message carries the id from GetOwnedIdOrSceneryId, so it is skipped when
            // no InteractionHandler was found in Awake.
            if (castOnline && IsMultiplayer && propScript != null)
            {
                GameManager.Instance.Online_PropIsBusy(propScript.GetOwnedIdOrSceneryId, open);
            }
        }

        /// <summary>
        /// Unlocks the treasure chest (saved) and opens it.
        /// </summary>
        public void TreasureChestUnlock(bool castOnline)
        {
            // Later calls skip the save write and the online message but still open the chest.
            if (!_isUnlocked)
            {
                _isUnlocked = true;
                // Without owned save data the unlock lives only in _isUnlocked of this instance
                // and is not written to any save.
                if (propScript != null && propScript.GetOwnedSaveData != null)
                {
                    propScript.GetOwnedSaveData.SetTreasureChestUnlocked();
                }

                if (castOnline && IsMultiplayer && propScript != null)
                {
                    GameManager.Instance.Online_PropStorageUnlock(propScript.GetOwnedIdOrSceneryId);
                }
            }

            // castOnline is false here, so the only message sent for an unlock is
            // Online_PropStorageUnlock and no busy message follows it.
            StorageOpenToggle(true, false);
        }

        public void TreasureChestPlayLocked()
        {
            if (_animator != null) _animator.SetTrigger(AnimLocked);
            if (_audioLocked != null) _audioLocked.Play();
        }
        #endregion
    }
}
