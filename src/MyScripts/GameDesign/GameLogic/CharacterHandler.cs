/*
 * Drives the look of the player's body: which gender body, hair, skin and hair colors, clothes and
 * equipped item graphics are shown, plus the animator parameters for walking, moods, interactions
 * and fishing. Update counts down the current interaction and, when a rotate target is set, eases
 * the graphics root toward it; SetMovement, RotateCustomGraphics and reaching the target each
 * clear that target. Gender and clothes id are stored so SetupVisual and ItemSetEquipped can
 * reapply clothes for the right body. Animator calls are skipped when no animator is assigned, so
 * the graphic toggles still work without one.
 */
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.Utilities;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// The player's body: graphics root, animator, clothes and equipped items, the camera target and the body's audio.
    /// The PlayerController drives it (movement, interactions); the GameManager sets what is worn.
    /// </summary>
    public class CharacterHandler : MonoBehaviour
    {
        #region Attributes
        [Header("======== GRAPHICS")]
        [Tooltip("Root of all the character graphics, it is the one that rotates to where the character looks.")]
        [SerializeField] private Transform _graphicsRoot;
        [Tooltip("Animator of the character graphics.")]
        [SerializeField] private Animator _animator;
        [Tooltip("Target the cameras follow.")]
        [SerializeField] private Transform _cameraTarget;
        /// <summary>
        /// Index 0 and 1 match the gender value passed to SetupVisual; each body is shown only when
        /// its index equals that value.
        /// </summary>
        [Tooltip("Bodies by gender (0 male, 1 female).")]
        [SerializeField] private GameObject[] _bodiesByGender;
        /// <summary>
        /// SetupVisual picks the hair by gender * 8 + hairType, so the male block must fill indices
        /// 0 to 7 before the female block starts at 8.
        /// </summary>
        [Tooltip("Hair graphics by gender: first male hair types then female ones, 8 each.")]
        [SerializeField] private Renderer[] _hairTypes;
        [Tooltip("Renderers that take the skin color.")]
        [SerializeField] private Renderer[] _skinRenderers;
        [Tooltip("Face graphic shown when thinking in a chat.")]
        [SerializeField] private GameObject _chatThinkingObj;
        [Tooltip("How fast the graphics rotate to a target.")]
        [SerializeField] private float _rotationSpeed = 10f;

        [Header("======== CLOTHES AND EQUIPPED ITEMS")]
        [Tooltip("Clothes for male, indexed by the clothes graphic id.")]
        [SerializeField] private GameObject[] _clothesMale;
        [Tooltip("Clothes for female, indexed by the clothes graphic id.")]
        [SerializeField] private GameObject[] _clothesFemale;
        [Tooltip("Items held in hands (tools, weapons...), indexed by the item graphic id.")]
        [SerializeField] private GameObject[] _handItems;
        [Tooltip("Hats, indexed by the item graphic id.")]
        [SerializeField] private GameObject[] _hats;
        [Tooltip("Bags, indexed by the item graphic id.")]
        [SerializeField] private GameObject[] _bags;
        [Tooltip("Accessories, indexed by the item graphic id.")]
        [SerializeField] private GameObject[] _accessories;
        [Tooltip("Boots, indexed by the item graphic id.")]
        [SerializeField] private GameObject[] _boots;
        [Tooltip("Graphic of a container (box, bucket) held with both hands.")]
        [SerializeField] private GameObject _containerHoldingObj;
        [Tooltip("Graphic of the fishing rod line while fishing.")]
        [SerializeField] private GameObject _fishingLineObj;

        [Header("======== AUDIO")]
        [SerializeField] private AudioSource _audioEating;
        [SerializeField] private AudioSource _audioDrinking;
        [Tooltip("Plays the audio of the item equipped in hands when using it.")]
        [SerializeField] private AudioSource _audioItemInHands;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private bool _isMoving;
        [SerializeField, ReadOnly] private bool _isRunning;
        [SerializeField, ReadOnly] private bool _isTired;
        [SerializeField, ReadOnly] private bool _badMood;
        [SerializeField, ReadOnly] private bool _holdingContainer;
        [SerializeField, ReadOnly] private CharacterInteraction _lastInteraction;
        [SerializeField, ReadOnly] private float _interactionTimer;
        /// <summary>
        /// Kept so clothes can be reapplied for the right body when clothes change without a gender
        /// being passed.
        /// </summary>
        [SerializeField, ReadOnly] private int _gender;
        /// <summary>
        /// -1 means no clothes have been set yet, so SetupVisual skips reapplying them.
        /// </summary>
        [SerializeField, ReadOnly] private int _clothesId = -1;

        /// <summary>
        /// Transform the graphics are turning toward; null means no turn is in progress.
        /// </summary>
        private Transform _targetToRotateTo;
        /// <summary>
        /// Graphic id shown per item slot type; written on equip and removed on unequip, while
        /// clothes are not kept here.
        /// </summary>
        private readonly Dictionary<ItemType, int> _equippedGraphics = new Dictionary<ItemType, int>();

        private static readonly int AnimSpeed = Animator.StringToHash("Speed");
        private static readonly int AnimRunning = Animator.StringToHash("Running");
        private static readonly int AnimTired = Animator.StringToHash("Tired");
        private static readonly int AnimBadMood = Animator.StringToHash("BadMood");
        private static readonly int AnimHolding = Animator.StringToHash("HoldingContainer");
        private static readonly int AnimFishing = Animator.StringToHash("Fishing");
        private static readonly int AnimFishBite = Animator.StringToHash("FishBite");
        private static readonly int AnimInteraction = Animator.StringToHash("InteractionId");
        private static readonly int AnimInteract = Animator.StringToHash("Interact");
        private static readonly int AnimThinking = Animator.StringToHash("Thinking");
        private static readonly int AnimSocialId = Animator.StringToHash("SocialId");
        private static readonly int AnimSocial = Animator.StringToHash("Social");

        /// <summary>
        /// Falls back to this object's own transform when no graphics root is assigned, so rotation
        /// and toggling still act on something.
        /// </summary>
        public Transform GetCharacterGraphicsRoot => _graphicsRoot != null ? _graphicsRoot : transform;
        public GameObject GetGraphicsRoot => GetCharacterGraphicsRoot.gameObject;
        public Transform GetCameraTarget => _cameraTarget != null ? _cameraTarget : transform;
        public AudioSource GetAudioEating => _audioEating;
        public AudioSource GetAudioDrinking => _audioDrinking;
        public bool IsMoving => _isMoving;
        public bool IsRunning => _isRunning;
        /// <summary>
        /// True while the timer given to SetCharacterInteraction has not yet run out; a timer of 0
        /// never counts as in interaction.
        /// </summary>
        public bool IsInInteraction => _interactionTimer > 0f;
        #endregion

        #region Unity Functions
        private void Update()
        {
            // Counts down even when there is no rotate target, which is why this runs before the
            // early return below.
            if (_interactionTimer > 0f)
            {
                _interactionTimer -= Time.deltaTime;
            }

            if (_targetToRotateTo == null)
            {
                return;
            }

            // Turn the graphics (only around Y) to the target until it faces it
            Vector3 direction = _targetToRotateTo.position - GetCharacterGraphicsRoot.position;
            // Only the horizontal direction counts, so the body turns around Y and never tilts
            // toward a higher or lower target.
            direction.y = 0f;
            // A target standing on the character's own spot has no usable direction; the turn is
            // dropped instead of calling LookRotation on a zero vector.
            if (direction.sqrMagnitude < 0.0001f)
            {
                _targetToRotateTo = null;
                return;
            }

            Quaternion wanted = Quaternion.LookRotation(direction.normalized);
            // Slerp by rotationSpeed * deltaTime moves a share of the remaining angle each frame:
            // at 10 and 60 frames per second about a sixth, so the turn slows as it nears the
            // target.
            GetCharacterGraphicsRoot.rotation = Quaternion.Slerp(GetCharacterGraphicsRoot.rotation, wanted, _rotationSpeed * Time.deltaTime);
            // Under one degree the rotation snaps exactly to the target and the target is cleared,
            // ending an easing that would otherwise never quite arrive.
            if (Quaternion.Angle(GetCharacterGraphicsRoot.rotation, wanted) < 1f)
            {
                GetCharacterGraphicsRoot.rotation = wanted;
                _targetToRotateTo = null;
            }
        }
        #endregion

        #region Setup
        public void SetPlayerControlled()
        {
            gameObject.tag = "Player";
        }

        /// <summary>
        /// Sets gender body, hair type and the colors of skin and hair.
        /// </summary>
        public void SetupVisual(int gender, int hairType, Color skinColor, Color hairColor)
        {
            _gender = gender;
            for (int i = 0; i < _bodiesByGender.Length; i++)
            {
                _bodiesByGender[i].SetActive(i == gender);
            }

            // Example: gender 1 with hairType 3 gives index 11, the fourth female hair; an index
            // outside the array hides every hair.
            int hairIndex = gender * 8 + hairType;
            for (int i = 0; i < _hairTypes.Length; i++)
            {
                _hairTypes[i].gameObject.SetActive(i == hairIndex);
                if (i == hairIndex)
                {
                    // Reading Renderer.material gives this renderer its own material instance, so
                    // the color change does not reach other renderers sharing the asset.
                    _hairTypes[i].material.color = hairColor;
                }
            }

            for (int i = 0; i < _skinRenderers.Length; i++)
            {
                _skinRenderers[i].material.color = skinColor;
            }

            // Reapplies the stored clothes so they switch to the newly chosen gender's set.
            if (_clothesId >= 0)
            {
                ItemClothes_Set(gender, _clothesId);
            }
        }

        public void CharacterGraphicsToggle(bool toggle)
        {
            GetGraphicsRoot.SetActive(toggle);
        }

        public void RotateCustomGraphics(Vector3 eulerAngles)
        {
            // Clears any pending turn first, otherwise Update would keep slerping the root away
            // from this fixed angle.
            _targetToRotateTo = null;
            GetCharacterGraphicsRoot.localRotation = Quaternion.Euler(eulerAngles);
        }

        public void SetTargetToRotateTo(Transform target)
        {
            _targetToRotateTo = target;
        }
        #endregion

        #region Movement And Mood
        /// <summary>
        /// Movement of this frame: turns the graphics to the direction and animates walking or running.
        /// </summary>
        public void SetMovement(Vector3 direction, bool running)
        {
            // Input below the threshold counts as standing still; running needs movement, so
            // running without movement stays false.
            _isMoving = direction.sqrMagnitude > 0.0001f;
            _isRunning = _isMoving && running;
            if (_isMoving)
            {
                // Manual movement overrides a pending turn to a target and faces the move
                // direction at once, without easing.
                _targetToRotateTo = null;
                direction.y = 0f;
                GetCharacterGraphicsRoot.rotation = Quaternion.LookRotation(direction.normalized);
            }

            if (_animator == null) return;
            // The animator speed is the length of the direction as given, so callers scale the
            // walk animation by the vector they pass; a zero vector sends 0.
            _animator.SetFloat(AnimSpeed, _isMoving ? direction.magnitude : 0f);
            _animator.SetBool(AnimRunning, _isRunning);
        }

        public void SetTiredToggle(bool toggle)
        {
            _isTired = toggle;
            if (_animator != null) _animator.SetBool(AnimTired, toggle);
        }

        public void SetBadMoodToggle(bool toggle)
        {
            _badMood = toggle;
            if (_animator != null) _animator.SetBool(AnimBadMood, toggle);
        }

        public void SetChatThinking()
        {
            if (_chatThinkingObj != null) _chatThinkingObj.SetActive(true);
            if (_animator != null) _animator.SetTrigger(AnimThinking);
        }
        #endregion

        #region Interactions
        /// <summary>
        /// Plays an interaction for a while (0 = just the animation), turning to the target if any and showing the item graphic used, if any.
        /// </summary>
        public void SetCharacterInteraction(CharacterInteraction interaction, float timer, Transform target = null, int itemGraphicId = -1)
        {
            _lastInteraction = interaction;
            _interactionTimer = timer;
            _isMoving = false;
            _isRunning = false;
            if (_chatThinkingObj != null) _chatThinkingObj.SetActive(false);
            if (target != null)
            {
                SetTargetToRotateTo(target);
            }

            // Only an id inside the hand items array shows a graphic, after hiding the others; -1
            // keeps whatever is in hand now.
            if (itemGraphicId >= 0 && itemGraphicId < _handItems.Length)
            {
                ItemDisableAll_HandGraphics();
                _handItems[itemGraphicId].SetActive(true);
            }

            if (_animator == null) return;
            _animator.SetFloat(AnimSpeed, 0f);
            // The interaction enum value is sent as an integer for the animator to choose the
            // animation, and the trigger then starts it.
            _animator.SetInteger(AnimInteraction, (int)interaction);
            _animator.SetTrigger(AnimInteract);
        }

        /// <summary>
        /// Plays a social interaction (wave, dance...) chosen by id.
        /// </summary>
        public void SetSocialInteraction(int socialId)
        {
            if (_animator == null) return;
            _animator.SetInteger(AnimSocialId, socialId);
            _animator.SetTrigger(AnimSocial);
        }

        public void ContainerHoldingToggle(bool toggle)
        {
            _holdingContainer = toggle;
            if (_containerHoldingObj != null) _containerHoldingObj.SetActive(toggle);
            if (_animator != null) _animator.SetBool(AnimHolding, toggle);
        }

        /// <summary>
        /// FishingStart, FishingBiteTheLine and FishingEnds are the visible side of a fishing
        /// session: line shown and Fishing held true from start to end, with FishBite a one-shot
        /// trigger between them.
        /// </summary>
        public void FishingStart()
        {
            if (_fishingLineObj != null) _fishingLineObj.SetActive(true);
            if (_animator != null) _animator.SetBool(AnimFishing, true);
        }

        public void FishingBiteTheLine()
        {
            if (_animator != null) _animator.SetTrigger(AnimFishBite);
        }

        public void FishingEnds()
        {
            if (_fishingLineObj != null) _fishingLineObj.SetActive(false);
            if (_animator != null) _animator.SetBool(AnimFishing, false);
        }
        #endregion

        #region Items
        public void ItemClothes_Set(int gender, int clothesId)
        {
            _gender = gender;
            _clothesId = clothesId;
            // Gender 0 picks the male set; any other value picks the female set, and the other set
            // is hidden entirely.
            GameObject[] wanted = gender == 0 ? _clothesMale : _clothesFemale;
            GameObject[] other = gender == 0 ? _clothesFemale : _clothesMale;
            for (int i = 0; i < other.Length; i++)
            {
                other[i].SetActive(false);
            }

            for (int i = 0; i < wanted.Length; i++)
            {
                // A clothes id outside the array hides all clothes of this gender.
                wanted[i].SetActive(i == clothesId);
            }
        }

        /// <summary>
        /// Shows the graphic of an item put on (clothes, hat, bag...) or held in hands (tools, weapons...).
        /// </summary>
        public void ItemSetEquipped(ItemType itemType, int graphicId, bool hasResistance, AudioClip itemAudio, bool fromLoading = false)
        {
            if (itemType == ItemType.Clothes)
            {
                ItemClothes_Set(_gender, graphicId);
                return;
            }

            // Any item type other than hat, bag, accessory or boots lands in the hand items slot.
            GameObject[] slot = GetSlotGraphics(itemType);
            for (int i = 0; i < slot.Length; i++)
            {
                slot[i].SetActive(i == graphicId);
            }

            _equippedGraphics[itemType] = graphicId;
            // Reference check: the item sound is set only for the hand slot. It plays right away
            // only when the item has resistance and the equip does not come from loading a save,
            // so loading stays silent.
            if (slot == _handItems && _audioItemInHands != null)
            {
                _audioItemInHands.clip = itemAudio;
                if (!fromLoading && hasResistance) _audioItemInHands.Play();
            }
        }

        public void ItemRemoveEquipped(ItemType itemType, int graphicId = -1)
        {
            if (itemType == ItemType.Clothes)
            {
                // without clothes the base ones (id 0) are worn
                ItemClothes_Set(_gender, 0);
                return;
            }

            GameObject[] slot = GetSlotGraphics(itemType);
            for (int i = 0; i < slot.Length; i++)
            {
                // A negative graphicId hides every graphic in the slot; otherwise only the one
                // with that id is hidden.
                if (graphicId < 0 || i == graphicId) slot[i].SetActive(false);
            }

            _equippedGraphics.Remove(itemType);
        }

        public void ItemDisableAll_HandGraphics()
        {
            for (int i = 0; i < _handItems.Length; i++)
            {
                _handItems[i].SetActive(false);
            }
        }

        private GameObject[] GetSlotGraphics(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.Hat: return _hats;
                case ItemType.Bag: return _bags;
                case ItemType.Accessory: return _accessories;
                case ItemType.Boots: return _boots;
                default: return _handItems;
            }
        }
        #endregion
    }
}
