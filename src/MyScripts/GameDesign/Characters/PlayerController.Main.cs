/*
 * Drives the local player's character each frame. Update runs only on the copy this client owns,
 * recomputes isControllable and then calls the handlers in a fixed order. Movement writes the
 * position directly, driving copies the vehicle's position, and item and key input turn into
 * fishing, attacks, throws, quick slots or build mode. SetInteraction is the single path for prop
 * interactions: it checks for errors, charges stamina and the tired buff, dispatches on the
 * CharacterInteraction, starts the busy timer and clears interactionTarget. The *Temp fields hold
 * the components of the current target, which SetInteraction and ChatWithNpcStart read.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.Fishing;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.Tourists;
using MyScripts.GameDesign.TreasureSystem;
using MyScripts.GameDesign.Vehicles;
using MyScripts.Utilities;
using Photon.Pun;
using TMPro;
using UnityEngine;

namespace MyScripts.GameDesign.Characters
{
    /// <summary>
    /// The player: moves the character, checks what is in front of it to interact with, handles stamina, buffs,
    /// items on hands, fishing, driving and sleeping. The other pieces of this class hold the interactions
    /// (PlayerController.Interactions.cs) and the item, stamina and buff logic (PlayerController.cs).
    /// </summary>
    public partial class PlayerController
    {
        #region Attributes
        [Header("======== REFERENCES")]
        [Tooltip("The character body (graphics, animations, equipped items).")]
        [SerializeField] private CharacterHandler characterSystem;
        [Tooltip("Handles the fishing rod line and the fish bites.")]
        [SerializeField] private FishingPlayerHandler _fishingPlayerHandler;
        [Tooltip("Audio played when an item is collected or used.")]
        [SerializeField] private AudioSource audioGetItem;
        [Tooltip("Audio played when the player levels up.")]
        [SerializeField] private AudioSource _audioLevelUp;
        [Tooltip("VFX shown while poisoned.")]
        [SerializeField] private GameObject vfxPoisoned;
        [Tooltip("VFX shown when the player levels up.")]
        [SerializeField] private GameObject _vfxLevelUp;
        [Tooltip("Where the weather assets (rain, snow) follow the player.")]
        [SerializeField] private Transform _weatherAssetsParent;
        [Tooltip("Camera used by the debug free camera mode.")]
        [SerializeField] private GameObject _debugFreeCamera;

        [Header("======== 3D MESSAGE")]
        [Tooltip("Message window above the character.")]
        [SerializeField] private GameObject _ui3dMessageWindow;
        [SerializeField] private TextMeshProUGUI _ui3dMessageText;
        [Tooltip("How long (seconds) the message stays.")]
        [SerializeField] private float _ui3dMessageTime = 2.5f;
        /// <summary>
        /// Counts down in HandleUi3dMessage; the window is hidden when it reaches zero.
        /// </summary>
        private float _ui3dMessageTimer;

        [Header("======== MOVEMENT")]
        [SerializeField] private float _walkSpeed = 3f;
        [SerializeField] private float _runSpeed = 6f;
        /// <summary>
        /// Units per second, scaled by Time.deltaTime before being passed to the vehicle's Drive.
        /// </summary>
        [SerializeField] private float _drivingSpeed = 9f;

        [Header("======== INTERACTION CHECK")]
        [Tooltip("Layers of the objects the player can interact with.")]
        [SerializeField] private LayerMask _interactionLayers;
        [Tooltip("How far the interaction sphere cast goes.")]
        [SerializeField] private float interactionDistance = 1.5f;
        [Tooltip("Radius of the interaction sphere cast.")]
        [SerializeField] private float interactionRadius = 0.5f;
        [Tooltip("Multiplier of the interaction distance to keep the current target.")]
        [SerializeField] private float interactionActiveDistance = 1.5f;
        [Tooltip("Time between interaction checks (game time).")]
        [SerializeField] private float interactionCheckTimer = 0.1f;
        [Tooltip("Added to the looking direction to check a bit down.")]
        [SerializeField] private Vector3 interactionDirectionDamp = new Vector3(0f, -0.2f, 0f);
        [Tooltip("Radius to attract items on the ground.")]
        [SerializeField] private float itemAttractRadius = 2f;
        [Tooltip("Radius in front of the player that a weapon hits.")]
        [SerializeField] private float _attackRadius = 1.5f;

        [Header("======== INTERACTION TIMERS")]
        [Tooltip("Time the player is busy getting an item.")]
        [SerializeField] private float gettingItemInteractTimer = 1f;
        [Tooltip("Time the player is busy on a standing interaction.")]
        [SerializeField] private float standingInteractTimer = 0.5f;

        [Header("======== STAMINA")]
        [Tooltip("Stamina lost while running (negative), per game time unit.")]
        [SerializeField] private float staminaRunDecrease = -0.5f;
        [Tooltip("Stamina an interaction costs (negative).")]
        [SerializeField] private float staminaInteractionCost = -1f;
        [Tooltip("Time to wait when stamina is depleted (game time).")]
        [SerializeField] private float _depletedStaminaTime = 3f;
        [Tooltip("Time to wait before stamina recharges after using it (game time).")]
        [SerializeField] private float _staminaWaitTime = 1f;
        [Tooltip("Tired buff added by a tiring action.")]
        [SerializeField] private float buffTiredActionCost = 0.5f;

        [Header("======== BUFFS")]
        [Tooltip("How much each buff changes per tick, same order as PlayerBuffs.")]
        [SerializeField] private float[] buffersTempDecreaseSpeed;
        [Tooltip("Time between poison damages (game time).")]
        [SerializeField] private float poisonDamageTimer = 2f;
        [SerializeField] private float _basePoisonDamage = 2f;

        [Header("======== TEXTS")]
        [SerializeField] private string charMsgTooTired = "charMsg_tooTired";
        [SerializeField] private string charMsgInventoryFull = "charMsg_inventoryFull";
        [SerializeField] private string charMsgAnimalIsBusy = "charMsg_animalIsBusy";
        [SerializeField] private string charMsgAnotherPlayerUsing = "charMsg_anotherPlayerUsing";
        [SerializeField] private string charMsgMaxCapacity = "charMsg_maxCapacity";
        [SerializeField] private string charMsg_noStaffHouseAvailable = "charMsg_noStaffHouseAvailable";
        [SerializeField] private string charMsg_vehicleNotDamaged = "charMsg_vehicleNotDamaged";
        [SerializeField] private string charMsg_vehicleRepaired = "charMsg_vehicleRepaired";
        [SerializeField] private string _charMsgNoBait = "charMsg_noBait";

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private int _myPlayerId = -1;
        /// <summary>
        /// Recomputed at the start of every Update from the sleep, free camera and game state.
        /// </summary>
        [SerializeField, ReadOnly] private bool isControllable;
        [SerializeField, ReadOnly] private bool isDriving;
        [SerializeField, ReadOnly] private bool _isFishing;
        [SerializeField, ReadOnly] private bool _isSleeping;
        [SerializeField, ReadOnly] private bool _isFreeCam;
        [SerializeField, ReadOnly] private bool isPoisoned;
        [SerializeField, ReadOnly] private bool _lastBuffSent;
        [SerializeField, ReadOnly] private bool isHoldingTwoHandsItem;
        [SerializeField, ReadOnly] private bool waterCollectEnabled;
        /// <summary>
        /// While above zero, movement and item use are blocked; a weapon swing sets it to the
        /// item's use time.
        /// </summary>
        [SerializeField, ReadOnly] private float attackingTimer;
        [SerializeField, ReadOnly] private float currentInteractionTimerStamp;
        [SerializeField, ReadOnly] private float currentDepletedStaminaTimer;
        [SerializeField, ReadOnly] private float currentStaminaWaitTimer;
        [SerializeField, ReadOnly] private float buffersTimerCount;
        [SerializeField, ReadOnly] private float poisonCheckTimer;
        [SerializeField, ReadOnly] private float itemAttractTimer;

        // Items on hands
        private ItemData itemOnHandsInUse;
        /// <summary>
        /// The save entry of the item in the hands; collecting water resets its resistance.
        /// </summary>
        private ItemSaveData itemToSaveOnHands;

        // Interaction targets
        private Transform interactionTarget;
        private Transform tempObjectCheck;
        private InteractionHandler propScriptTemp;
        private NpcController npcScripTemp;
        private AnimalController animalScriptTemp;
        private PetController _petScriptTemp;
        private TouristController touristScriptTemp;
        private VehicleLandController vehicleScriptTemp;
        /// <summary>
        /// The vehicle being driven, as opposed to vehicleScriptTemp, the vehicle targeted for
        /// interaction.
        /// </summary>
        private VehicleLandController _vehicleDriving;
        /// <summary>
        /// The water trigger that enabled water collection; only leaving this same collider
        /// disables it.
        /// </summary>
        private Collider _propWaterCollectTemp;

        // Casts
        private Transform myTransform;
        private PhotonView _photonView;
        private Vector3 checkOrigin;
        private Vector3 checkDirection;
        private float checkHitDistance;
        /// <summary>
        /// Buffers are allocated once for the NonAlloc physics calls, which cap results at the
        /// array size (10 hits for an attack).
        /// </summary>
        private readonly Transform[] tempInteractionToCheck = new Transform[5];
        private readonly float[] tempInteractionDistances = new float[5];
        private readonly RaycastHit[] rayCastInteractionHits = new RaycastHit[10];
        private readonly Collider[] rayCastHits_items = new Collider[10];
        private readonly Collider[] _attackHits = new Collider[10];

        public ItemData GetItemOnHandsInUse => itemOnHandsInUse;
        public ItemSaveData GetItemToSaveOnHands => itemToSaveOnHands;
        public Vector3 MyPosition => myTransform != null ? myTransform.position : transform.position;
        /// <summary>
        /// No PhotonView counts as owned, so offline play takes the local path.
        /// </summary>
        public bool Online_IsMine => _photonView == null || _photonView.IsMine;
        #endregion

        #region Unity Functions
        private void Awake()
        {
            myTransform = transform;
            _photonView = GetComponent<PhotonView>();
            if (characterSystem == null)
            {
                characterSystem = GetComponent<CharacterHandler>();
            }

            if (_fishingPlayerHandler == null)
            {
                _fishingPlayerHandler = GetComponent<FishingPlayerHandler>();
            }

            _myPlayerId = IsMultiplayer ? GameManager.Instance.Online_MyPlayerId : -1;
        }

        private void Update()
        {
            // Copies owned by other clients run no input or timers here.
            if (!Online_IsMine) return;

            isControllable = !_isSleeping && !_isFreeCam &&
                             GameManager.Instance.GetGameState == GameState.Playing;

            if (attackingTimer > 0f)
            {
                attackingTimer -= Time.deltaTime;
            }

            // The order matters: HandleItemOnHandsInput can set attackingTimer, which blocks
            // HandleMovement from the next frame on.
            HandleMovement();
            HandleDriving();
            HandleStamina();
            HandlePoisonStart();
            HandleBuffs();
            HandleItemsAttraction();
            HandleInteractionsCheck();
            HandleInteractionsInput();
            HandleItemOnHandsInput();
            HandleQuickSlotsInput();
            HandleCreationInput();
            HandleUi3dMessage();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!Online_IsMine) return;
            // Items are collected on touch, and the return keeps an item collider from also
            // counting as water.
            if (other.gameObject.layer == GameLayers.Item)
            {
                CollectItem(other);
                return;
            }

            if (other.CompareTag("Water"))
            {
                waterCollectEnabled = true;
                _propWaterCollectTemp = other;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Leaving any other trigger leaves water collection as it was.
            if (other != _propWaterCollectTemp) return;
            waterCollectEnabled = false;
            _propWaterCollectTemp = null;
        }
        #endregion

        #region Setup
        public void SetupCharacter(int gender, int hairType, Color skinColor, Color hairColor)
        {
            characterSystem.SetupVisual(gender, hairType, skinColor, hairColor);
        }

        public Transform GetWeatherAssetsParent()
        {
            return _weatherAssetsParent != null ? _weatherAssetsParent : transform;
        }

        public void DebugFreeCam(bool toggle)
        {
            _isFreeCam = toggle;
            if (_debugFreeCamera != null)
            {
                _debugFreeCamera.SetActive(toggle);
            }
        }
        #endregion

        #region Movement
        private void HandleMovement()
        {
            // Zero movement is still sent so the character's walk animation stops.
            if (!isControllable || isDriving || _isFishing || attackingTimer > 0f || characterSystem.IsInInteraction)
            {
                characterSystem.SetMovement(Vector3.zero, false);
                return;
            }

            Vector3 direction = new Vector3(KeyInputHorizontalAxis, 0f, KeyInputVerticalAxis);
            // Only vectors longer than 1 are normalized: the diagonal (1, 0, 1) has squared length
            // 2 and becomes about (0.71, 0, 0.71), so diagonals are not faster, while smaller
            // analog inputs keep their size.
            if (direction.sqrMagnitude > 1f)
            {
                direction.Normalize();
            }

            // Running is refused while the depleted-stamina wait is active.
            bool running = KeyInputRun && currentDepletedStaminaTimer <= 0f;
            characterSystem.SetMovement(direction, running);
            // Example: walking at 3 units per second at 60 frames per second moves 0.05 units a
            // frame.
            myTransform.position += direction * ((running ? _runSpeed : _walkSpeed) * Time.deltaTime);
        }

        private void HandleDriving()
        {
            if (!isDriving || _vehicleDriving == null) return;
            if (GameManager.Instance.GetGameState != GameState.Playing) return;

            Vector3 direction = new Vector3(KeyInputHorizontalAxis, 0f, KeyInputVerticalAxis);
            if (direction.sqrMagnitude > 1f)
            {
                direction.Normalize();
            }

            _vehicleDriving.Drive(direction * (_drivingSpeed * Time.deltaTime));
            // The player's transform follows the vehicle so it is in place on exit.
            myTransform.position = _vehicleDriving.transform.position;

            // The interaction key while driving gets out of the vehicle.
            if (KeyInputInteraction)
            {
                DrivingStart(false, _vehicleDriving.GetUniqueId);
            }
        }

        private void DrivingStart(bool toggle, int vehicleUniqueId)
        {
            if (toggle)
            {
                // An unknown vehicle id leaves everything unchanged.
                var vehicle = GameManager.Instance.Vehicle_GetControllerById(vehicleUniqueId);
                if (vehicle == null) return;

                _vehicleDriving = vehicle;
                _vehicleDriving.SetDriver(true);
                isDriving = true;
                // Clears the target so no interaction is pending once driving.
                interactionTarget = null;
                GameManager.Instance.ChatIconSet(0);
                characterSystem.CharacterGraphicsToggle(false);
                GameManager.Instance.PlayerStartDriving(vehicle.GetVehicleSaveData);
                return;
            }

            if (_vehicleDriving != null)
            {
                _vehicleDriving.SetDriver(false);
                // The player is put 1.5 units to the vehicle's right side.
                myTransform.position = _vehicleDriving.transform.position + _vehicleDriving.transform.right * 1.5f;
            }

            _vehicleDriving = null;
            isDriving = false;
            characterSystem.CharacterGraphicsToggle(true);
            GameManager.Instance.PlayerEndsDriving();
        }
        #endregion

        #region Items On Hands
        private void HandleItemOnHandsInput()
        {
            if (!isControllable || isDriving || _isFishing || attackingTimer > 0f) return;
            if (itemOnHandsInUse == null || !KeyInputAttack) return;

            // FISHING ROD: needs its bait in the inventory
            if (itemOnHandsInUse.GetFishingRequiredBait != null)
            {
                if (!GameManager.Instance.InventoryCheckIfItHasItem(itemOnHandsInUse.GetFishingRequiredBait))
                {
                    ShowUi3dMessage(Language_GetTextById(_charMsgNoBait));
                    return;
                }

                // A failed stamina check returns before any stamina is charged.
                if (!CheckStamina(staminaInteractionCost)) return;
                StaminaConsumption(staminaInteractionCost);
                FishingStart();
                return;
            }

            // WEAPONS: hit the creatures in front
            if (itemOnHandsInUse.GetItemType == ItemType.Weapon)
            {
                if (!CheckStamina(staminaInteractionCost)) return;
                StaminaConsumption(staminaInteractionCost);
                // The swing locks movement and item input for the item's use time.
                attackingTimer = itemOnHandsInUse.GetUseTime;
                AttackCreatures();
                return;
            }

            // THROWABLES: thrown in front, such as the pets' ball
            if (itemOnHandsInUse.GetThrowableId > -1)
            {
                Vector3 forward = characterSystem.GetCharacterGraphicsRoot.forward;
                GameManager.Instance.CreateThrowableItem(itemOnHandsInUse.GetThrowableId, myTransform.position + forward, forward);
                return;
            }

            // CONTAINERS: collect water when near it
            if (interactionTarget == null && CheckIfCanCollectWater(false))
            {
                SetInteraction(CharacterInteraction.CollectingWater);
            }
        }

        private void AttackCreatures()
        {
            // The sphere is centred one radius ahead, so with radius 1.5 it covers from the
            // player's position to 3 units in front.
            Vector3 center = myTransform.position + characterSystem.GetCharacterGraphicsRoot.forward * _attackRadius;
            // Only colliders on the EnvAnimal layer are tested, at most 10 per swing.
            int hits = Physics.OverlapSphereNonAlloc(center, _attackRadius, _attackHits, 1 << GameLayers.EnvAnimal);
            for (int i = 0; i < hits; i++)
            {
                // Colliders without a CreatureController are skipped.
                CreatureController creature = _attackHits[i].GetComponent<CreatureController>();
                if (creature != null)
                {
                    creature.TakeHit(GameManager.Instance.GetPlayerDamage());
                }
            }
        }

        /// <summary>
        /// Quick slot keys 1-9 put that slot's item in the hands; the mouse wheel moves to the next slot with an item.
        /// </summary>
        private void HandleQuickSlotsInput()
        {
            if (!isControllable || isDriving || _isFishing) return;

            // Array index i stands for slot i + 1.
            bool[] quickSlotKeys = { KeyQuickSlot1, KeyQuickSlot2, KeyQuickSlot3, KeyQuickSlot4, KeyQuickSlot5, KeyQuickSlot6, KeyQuickSlot7, KeyQuickSlot8, KeyQuickSlot9 };
            for (int i = 0; i < quickSlotKeys.Length; i++)
            {
                if (!quickSlotKeys[i]) continue;
                GameManager.Instance.QuickSlotToggle(i + 1);
                // The first pressed key wins, and the scroll wheel is ignored on that frame.
                return;
            }

            if (KeyScrollWheel != 0f)
            {
                GameManager.Instance.QuickSlotChangeByAxis(KeyScrollWheel);
            }
        }

        /// <summary>
        /// The creation key opens build mode; while a prop is being placed the game manager takes the same key
        /// to cancel it, and the HUD's close button (CreationModeToggle(false)) leaves the menu.
        /// </summary>
        private void HandleCreationInput()
        {
            if (!isControllable || isDriving || _isFishing || !KeyInputCreation) return;
            GameManager.Instance.CreationModeToggle(true);
        }
        #endregion

        #region Stamina And Health
        private void StaminaConsumption(float amount)
        {
            GameManager.Instance.PlayerUpdateStamina(amount);
            // Only a cost resets the recharge wait; a gain does not.
            if (amount < 0f)
            {
                currentStaminaWaitTimer = _staminaWaitTime;
            }

            // The depleted wait and tired state start once, when stamina hits zero and the wait is
            // not already running.
            if (GameManager.Instance.GetPlayerCharacterData.GetCurrentStamina <= 0f && currentDepletedStaminaTimer <= 0f)
            {
                currentDepletedStaminaTimer = _depletedStaminaTime;
                characterSystem.SetTiredToggle(true);
            }
        }

        private void HandlePoisonStart()
        {
            // Latches so the damage timer is set only when poisoning starts.
            if (isPoisoned) return;
            if (GameManager.Instance.GetPlayerCharacterData.GetBuffersList[(int)PlayerBuffs.Poisoned] <= 0f) return;

            isPoisoned = true;
            poisonCheckTimer = poisonDamageTimer;
            vfxPoisoned.SetActive(true);
        }

        private void TakeDamage(float damage)
        {
            // Abs makes any damage value, whatever its sign, reduce health.
            GameManager.Instance.PlayerUpdateHealth(-Mathf.Abs(damage));
        }

        public void RevivePlayer()
        {
            _isSleeping = false;
            isPoisoned = false;
            vfxPoisoned.SetActive(false);
            currentDepletedStaminaTimer = 0f;
            currentStaminaWaitTimer = 0f;
            attackingTimer = 0f;
            characterSystem.SetTiredToggle(false);
            characterSystem.CharacterGraphicsToggle(true);
        }

        public void PlayerLevelUp()
        {
            if (_vfxLevelUp != null)
            {
                // Turning the VFX off before on restarts it even if it is still active.
                _vfxLevelUp.SetActive(false);
                _vfxLevelUp.SetActive(true);
            }

            if (_audioLevelUp != null)
            {
                _audioLevelUp.Play();
            }
        }
        #endregion

        #region Interactions
        /// <summary>
        /// Runs the interaction chosen for the current target.
        /// </summary>
        private void SetInteraction(CharacterInteraction action)
        {
            // An error check comes before anything is charged.
            if (CheckInteractionError(action)) return;

            GameManager.Instance.ChatIconSet(0);
            // Every action that passes the check costs stamina and adds the tired buff, chats
            // included.
            StaminaConsumption(staminaInteractionCost);
            GameManager.Instance.PlayerUpdateBuff(PlayerBuffs.Tired, buffTiredActionCost);

            float timer = standingInteractTimer;
            switch (action)
            {
                case CharacterInteraction.ChatWithMyself:
                    // A prop that holds a letter is read as that letter.
                    StartCoroutine(GameManager.Instance.ChatStartPropChat(propScriptTemp.GetPropChatData, propScriptTemp.GetPropChatData.GetMessageDataRef != null, false, true));
                    break;
                case CharacterInteraction.StorageChecking:
                    GameManager.Instance.StorageStartInteraction(propScriptTemp);
                    break;
                case CharacterInteraction.CraftingChecking:
                    // A finished craft is collected on the spot instead of opening the crafting
                    // window.
                    if (propScriptTemp.GetComponentCrafting.IsCraftFinished) propScriptTemp.GetComponentCrafting.CraftingCollect();
                    else GameManager.Instance.CraftingStartInteraction(propScriptTemp);
                    break;
                case CharacterInteraction.ShopInteraction:
                    GameManager.Instance.ShopStartInteraction(propScriptTemp);
                    break;
                case CharacterInteraction.Park_InteractAttraction:
                    GameManager.Instance.ParkStartInteraction(propScriptTemp);
                    break;
                case CharacterInteraction.MilkStanchionCall:
                    // A cow inside gives its milk; else the cows that are ready are called in.
                    PropComponentMilking milking = propScriptTemp.GetComponentMilking;
                    if (milking.IsThereAnAnimalInside())
                    {
                        GameManager.Instance.InventoryAddItem(milking.GetItemToCreate, 1, milking.GetItemToCreate.GetBaseResistance);
                        milking.ConsumeMilkFromCowAndRemove();
                    }
                    else milking.CheckAnimalsNearby(true);
                    break;
                case CharacterInteraction.CheckingATM:
                    GameManager.Instance.Banking_Open(propScriptTemp);
                    break;
                case CharacterInteraction.OpenCloseObject:
                    GameManager.Instance.MovePlayerInOrOutPrepare(propScriptTemp.GetDoorLeadsTo, propScriptTemp.GetDoorSpawnId);
                    break;
                case CharacterInteraction.Sleeping:
                    GameManager.Instance.PlayerSleepToggle(true);
                    break;
                case CharacterInteraction.CheckingWardrobe:
                    GameManager.Instance.WardRobe_WindowToggle(true);
                    break;
                case CharacterInteraction.BoatInteraction:
                    GameManager.Instance.VehicleInteract(false);
                    break;
                case CharacterInteraction.CheckingSailFromAirship:
                    GameManager.Instance.VehicleInteract(true);
                    break;
                case CharacterInteraction.PedestalCheck:
                    if (propScriptTemp.GetComponentPedestal != null)
                    {
                        propScriptTemp.GetComponentPedestal.TryAddItem(itemOnHandsInUse);
                    }
                    break;
                case CharacterInteraction.CollectingWater:
                    timer = gettingItemInteractTimer;
                    // Filling the container sets its saved resistance back to the item's base
                    // value.
                    itemToSaveOnHands.SetResistance(itemOnHandsInUse.GetBaseResistance);
                    audioGetItem.Play();
                    break;
                case CharacterInteraction.TreasureCheck:
                    timer = gettingItemInteractTimer;
                    TreasureCheck(propScriptTemp.GetComponent<TreasureHandler>());
                    break;
                case CharacterInteraction.PetPropChecking:
                    FeedPetHouse(propScriptTemp);
                    break;
                case CharacterInteraction.AnimalPropChecking:
                    FeedAnimalHouse(propScriptTemp);
                    break;
                case CharacterInteraction.PlantSeedsOrHarvest:
                    timer = gettingItemInteractTimer;
                    PlantSeedsOrHarvest(propScriptTemp);
                    break;
                case CharacterInteraction.GettingItem:
                case CharacterInteraction.InteractingWithTreasure:
                case CharacterInteraction.InteractingWithGround:
                case CharacterInteraction.ShakingTree:
                    // Resource props give their items once and hide for some days
                    timer = gettingItemInteractTimer;
                    // Only GettingItem with an item component adds items; all four kinds mark the
                    // prop as interacted and hide it.
                    if (action == CharacterInteraction.GettingItem && propScriptTemp.GetComponentItem != null)
                    {
                        PropComponentItem item = propScriptTemp.GetComponentItem;
                        GameManager.Instance.InventoryAddItem(item.GetItemData, item.DropQuantity, item.GetItemData.GetBaseResistance);
                    }
                    GameManager.Instance.PropAddAsInteracted(propScriptTemp.GetOwnedIdOrSceneryId, propScriptTemp.GetOwnedIdByPlayer);
                    propScriptTemp.gameObject.SetActive(false);
                    break;
            }

            // A window the interaction opened (sleep, sailing, a door's way in, a prop's window) keeps its own state, and a chat its own until it is read
            if (action != CharacterInteraction.ChatWithMyself && action != CharacterInteraction.PedestalCheck && GameManager.Instance.GetGameState == GameState.Playing)
            {
                StartCoroutine(GameManager.Instance.PlayerExecutingAction(timer));
            }
            characterSystem.SetCharacterInteraction(action, timer, interactionTarget);
            GameManager.Instance.Quest_CheckIfCanCompleteByPlayerInteraction(action);
            // The target is cleared so the same interaction does not fire twice.
            interactionTarget = null;
        }

        /// <summary>
        /// At a treasure place: a shovel in the hands digs it; a treasure that is out is taken (its loot) and the place is freed.
        /// </summary>
        private void TreasureCheck(TreasureHandler treasure)
        {
            if (treasure.IsTreasureOut)
            {
                // The loot is the PropComponentItem found under the treasure object.
                PropComponentItem loot = treasure.GetComponentInChildren<PropComponentItem>();
                GameManager.Instance.InventoryAddItem(loot.GetItemData, loot.DropQuantity, loot.GetItemData.GetBaseResistance);
                GameManager.Instance.PlayerAddNewStats(PlayerStat.TreasuresFound);
                treasure.FinishTreasureDigging();
                return;
            }

            // Digging needs an item that can dig; otherwise nothing happens.
            if (itemOnHandsInUse != null && itemOnHandsInUse.CanDig)
            {
                treasure.DigHit(true);
            }
        }

        /// <summary>
        /// At a crop field: seeds in the hands are planted; a crop that is ready is harvested into the inventory.
        /// </summary>
        private void PlantSeedsOrHarvest(InteractionHandler prop)
        {
            PropComponentCrop crop = prop.GetComponentCrop;
            int propId = prop.GetOwnedIdOrSceneryId;
            // A ready crop is harvested first: the harvest item and quantity come from the seed's
            // data, and the prop state is then updated and passed on with the same prop id.
            if (crop.GetReadyToHarvest)
            {
                ItemData seeds = ItemManager.Instance.GetItemDataById(crop.GetSeedItemId);
                GameManager.Instance.InventoryAddItem(seeds.GetCropItemToHarvest, seeds.CropQtyToHarvest, seeds.GetCropItemToHarvest.GetBaseResistance);
                GameManager.Instance.Online_Receive_PropHarvestCrop(propId);
                GameManager.Instance.Online_PropHarvestCrop(propId);
                return;
            }

            // Nothing is planted when a seed is already in, the hands are empty or the item cannot
            // be planted; on success one of that seed leaves the inventory.
            if (crop.IsSeedPlanted || itemOnHandsInUse == null || !itemOnHandsInUse.CanBePlanted) return;
            ItemData planted = itemOnHandsInUse;
            GameManager.Instance.Online_Receive_PropPlantSeeds(propId, planted.GetItemDataId, planted.CropDaysToHarvest);
            GameManager.Instance.Online_PropPlantSeeds(propId, planted.GetItemDataId, planted.CropDaysToHarvest);
            GameManager.Instance.InventoryTryDeleteItem(planted.GetItemDataId, 1);
        }

        /// <summary>
        /// At a pet house: pet food in the hands goes into the house.
        /// </summary>
        private void FeedPetHouse(InteractionHandler prop)
        {
            // Only pet food counts, and its base power is the amount added to the house.
            if (itemOnHandsInUse == null || !itemOnHandsInUse.IsPetFood) return;
            ItemData food = itemOnHandsInUse;
            GameManager.Instance.Online_Receive_PropPetAddFood(prop.GetOwnedIdByPlayer, food.GetBasePower);
            GameManager.Instance.Online_PropPetAddFood(prop.GetOwnedIdByPlayer, food.GetBasePower);
            GameManager.Instance.InventoryTryDeleteItem(food.GetItemDataId, 1);
        }

        /// <summary>
        /// At a farm animal's house: animal food in the hands goes into the house.
        /// </summary>
        private void FeedAnimalHouse(InteractionHandler prop)
        {
            // Only animal food counts, and its base power is the amount added to the house.
            if (itemOnHandsInUse == null || !itemOnHandsInUse.IsAnimalFood) return;
            ItemData food = itemOnHandsInUse;
            GameManager.Instance.Online_Receive_PropAnimalAddFood(prop.GetOwnedIdByPlayer, food.GetBasePower);
            GameManager.Instance.Online_PropAnimalAddFood(prop.GetOwnedIdByPlayer, food.GetBasePower);
            GameManager.Instance.InventoryTryDeleteItem(food.GetItemDataId, 1);
        }

        public void ChatWithNpcStart()
        {
            if (npcScripTemp == null) return;

            // A ring in the hands proposes: an NPC at the wedding's relationship level gets the proposal, any other refuses and just chats.
            if (itemOnHandsInUse != null && itemOnHandsInUse.IsWeddingRing && !GameManager.Instance.IsPlayerMarried() && !GameManager.Instance.IsPlayerWaitingForWedding())
            {
                if (GameManager.Instance.Wedding_CheckPossibleNpc(npcScripTemp.GetNpcIdType))
                {
                    GameManager.Instance.Wedding_ShowProposalConfirmation(npcScripTemp);
                    return;
                }
                GameManager.Instance.GetPlayerHud.GetAudioItemCantUse.Play();
            }

            // During a game event the event decides the interaction result instead of the
            // relationship check.
            NpcInteractionResult npcInteractionResult = GameEventsManager.Instance.IsEventRunning
                ? GameEventsManager.Instance.GetNpcInteractionForCurrentEvent
                : GameManager.Instance.NpcCheckInteraction(npcScripTemp.GetNpcIdType, true);

            // A gift in the hands is given before the chat.
            if (itemOnHandsInUse != null && itemOnHandsInUse.GetGiftPackageType != GiftPackageType.None && itemOnHandsInUse.GetGiftPackageType != GiftPackageType.notGift)
            {
                GameManager.Instance.NpcGiveGift(npcScripTemp.GetNpcIdType, itemOnHandsInUse);
            }

            StartCoroutine(GameManager.Instance.ChatStartWithNpc(npcScripTemp.GetNpcIdType,
                npcScripTemp.ChatGetChatDataOnInteraction(npcInteractionResult).GetChatPhases, true, npcScripTemp));
            GameManager.Instance.ChatIconSet(0);
            // Stops the NPC and turns it to face the player.
            npcScripTemp.ChatStartWithPlayer(myTransform.position, true);
        }

        public void PetAnimal(CharacterInteraction action)
        {
            // Petting only starts the busy timer and the animation; it costs no stamina.
            StartCoroutine(GameManager.Instance.PlayerExecutingAction(standingInteractTimer));
            characterSystem.SetCharacterInteraction(action, standingInteractTimer, interactionTarget);
            GameManager.Instance.ChatIconSet(0);
        }

        public void Online_Social_PlayInteraction(int interactionId)
        {
            StartCoroutine(GameManager.Instance.PlayerExecutingAction(standingInteractTimer));
            characterSystem.SetSocialInteraction(interactionId);
        }
        #endregion

        #region Sleeping
        public void SleepingConfirm()
        {
            _isSleeping = true;
            // A zero timer is used for the sleep animation.
            characterSystem.SetCharacterInteraction(CharacterInteraction.Sleeping, 0f);
            characterSystem.CharacterGraphicsToggle(false);
        }

        public void SleepingCancel()
        {
            _isSleeping = false;
            characterSystem.CharacterGraphicsToggle(true);
        }

        public void SleepingWakeUp()
        {
            _isSleeping = false;
            characterSystem.CharacterGraphicsToggle(true);
            characterSystem.SetTiredToggle(false);
        }
        #endregion

        #region Windows
        /// <summary>
        /// Closes the player window open (inventory, map, diary...) and goes back to playing.
        /// </summary>
        public void HandleInputCloseWindow()
        {
            GameManager.Instance.Game_ToggleCurrentPlayerWindows();
        }
        #endregion

        #region UI 3D Message
        public void ShowUi3dMessage(string message)
        {
            // Each new message restarts the full display time.
            _ui3dMessageTimer = _ui3dMessageTime;
            if (_ui3dMessageText != null)
            {
                _ui3dMessageText.text = message;
            }

            if (_ui3dMessageWindow != null)
            {
                _ui3dMessageWindow.SetActive(true);
            }
        }

        private void HandleUi3dMessage()
        {
            // Nothing happens once the timer has run out.
            if (_ui3dMessageTimer <= 0f) return;
            _ui3dMessageTimer -= Time.deltaTime;
            if (_ui3dMessageTimer <= 0f && _ui3dMessageWindow != null)
            {
                _ui3dMessageWindow.SetActive(false);
            }
        }
        #endregion
    }
}
