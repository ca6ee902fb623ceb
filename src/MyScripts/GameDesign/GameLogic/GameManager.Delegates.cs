/*
 * Declares one part of the partial GameManager: delegate signatures for networked world events,
 * the serialized tuning values for the game's systems, cached coroutine waits, and a routine that
 * finishes a quest phase by phase. Almost every delegate identifies its target by an integer ID
 * rather than an object reference, so any sender and receiver must agree on those IDs. The quest
 * routine reads the world save data, finishes the next phase, waits 0.2 s and repeats until the
 * saved quest reports completion. The routine has to be started through Quest_FinishCurrentPhase,
 * because it runs as a coroutine on this behaviour.
 */
using Cinemachine;
using MyScripts.Environment;
using MyScripts.Environment.PropEnvironment;
using MyScripts.Environment.PropEnvironment.Farming;
using MyScripts.GameCore;
using MyScripts.GameDesign.Collectables;
using MyScripts.GameDesign.Interaction;
using MyScripts.GameDesign.ProgressionAndMissions;
using MyScripts.GameDesign.Quests;
using MyScripts.Interface;
using MyScripts.Interface.GUI.RPG_Menu.Scripts;
using MyScripts.Managers;
using MyScripts.Networking;
using MyScripts.PlayerCharacter;
using MyScripts.Utilities;
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static MyScripts.GameDesign.GameLogic.EnvironmentWorld;
using static MyScripts.GameDesign.GameLogic.KeyboardHelper;
using static MyScripts.GameDesign.GameLogic.MenuManager;

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        /// <summary>
        /// The delegates below carry only primitive values, IDs, flags and Vector3 positions, so
        /// their arguments map directly onto what a networked event can send. A delegate that drops
        /// or reorders a parameter breaks every handler bound to it.
        /// </summary>
        public delegate void _OnAnimalChangeName(int animalUniqueId, string newName);
        public delegate void _OnAnimalGoToMilkStanchion(int animalUniqueId, int propId, Vector3 destination);
        public delegate void _OnAnimalIsBusy(int animalUniqueId, bool isBusy);
        public delegate void _OnAnimalRemoveFromMilkStanchion(int animalUniqueId, int propId, Vector3 destination, bool consumeMilk);
        public delegate void _OnAnimalSetPosition(int animalUniqueId, Vector3 setPosition);
        public delegate void _OnAnimalSetSleep(int animalUniqueId, bool willSleep);
        public delegate void _OnCropWatered(int propOwnedId);
        public delegate void _OnPedestalReceiveBusy(int pedestalId, bool isBusy);
        public delegate void _OnPedestalSetItem(int pedestalId, int itemId);
        public delegate void _OnPetAddHappiness(int animalUniqueId, float hapAmount);
        public delegate void _OnPetChangeName(int animalUniqueId, string newName);
        public delegate void _OnPetIsBusy(int animalUniqueId, bool isBusy);
        public delegate void _OnPetSetPosition(int animalUniqueId, Vector3 setPosition);
        public delegate void _OnPetSetSleep(int animalUniqueId, bool willSleep);
        public delegate void _OnPropDoorToggle(bool isPlayerOwned, int propId);
        public delegate void _OnPropFertilized(int propId, bool upgraded);
        /// <summary>
        /// Alone among these signatures, this one carries both the acting player's ID and whether
        /// the prop is player-owned, plus a flag for explosion damage.
        /// </summary>
        public delegate void _OnPropHealthChange(int playerId, bool isPlayerOwned, int propId, float healthValue, bool cameFromExplosion);
        public delegate void _OnPropSetInteracted(bool isPlayerOwned, int propId);
        public delegate void _OnPropSetNewPosition(bool playerOwned, int propId, Vector3 newPos, Vector3 newRot);
        public delegate void _OnPropStorageChestUnlock(int propId);
        public delegate void _OnPropWaterPump(bool isPlayerOwned, int propId);
        public delegate void _OnPropWillRebase(bool isPlayerOwned, int propId, bool isBusy);
        public delegate void _OnPropAddFuelToPowerGenerator(int propId, float amount);
        public delegate void _OnPropAnimalAddFood(int propId, float amount);
        public delegate void _OnPropAnimalAddWater(int propId, float amount);
        public delegate void _OnPropAnimalInMilkStanchion(int propId, int animalUniqueId);
        public delegate void _OnPropAnimalItemReset(int propId);
        public delegate void _OnPropAnimalSyncFoodAndWater(int propId, float food, float water);
        public delegate void _OnPropCraftingReset(int propId);
        public delegate void _OnPropCraftingStartItem(int propId, int itemRefId, int totalAmount, int realAmount);
        public delegate void _OnPropCropHarvest(int propId);
        public delegate void _OnPropGetMilk(int propId);
        public delegate void _OnPropGoToMilkStanchion(int propId);
        public delegate void _OnPropIsBusy(int propId, bool isBusy);
        public delegate void _OnPropItemCraftReset(int propId);
        public delegate void _OnPropPetAddFood(int propId, float amount);
        public delegate void _OnPropPetAddWater(int propId, float amount);
        public delegate void _OnPropPetSyncFoodAndWater(int propId, float food, float water);
        public delegate void _OnPropPlantSeeds(int propId, int itemId, int daysToHarvest);
        public delegate void _OnPropShopAddItem(int propId, int itemRefId, int quantity, float resLeft);
        public delegate void _OnPropShopBuilt();
        public delegate void _OnPropShopChangeCoins(int propId, int amount);
        public delegate void _OnPropShopItemSold(int propId, int itemId, int qtySold, int coinsGained);
        public delegate void _OnPropShopOpen(int propId, bool toggle);
        public delegate void _OnPropShopRemoveItem(int propId, int itemRefId, float resLeft, int qty, bool removeAll);
        public delegate void _OnPropShopUpdateDetails(int propId, int detailId, int detailNumber);
        public delegate void _OnPropStorageChestAddItem(int propId, int itemRefId, int quantity, float resLeft);
        public delegate void _OnPropStorageChestChangeName(int propId, string newName);
        public delegate void _OnPropStorageChestRemoveItem(int propId, int itemRefId, float resLeft, bool removeAll, int qty);
        public delegate void _OnPropStorageDeleteAllItems(int propId);
        public delegate void _OnShopSoldItem(int propShopId);
        public delegate void _OnStaffFire(int staffUniqueId);
        public delegate void _OnStaffFireAll();
        public delegate void _OnStaffSetBehaviour(int staffUniqueId, int behaviourId, int propId);
        public delegate void _OnTouristNpcBehaviour(int touristId, int behaviourId);
        public delegate void _OnTouristNpcCancelShop(int touristId, Vector3 newDestination);
        public delegate void _OnTouristNpcGoToBeach(int touristId, int behaviourId, int beachId);
        public delegate void _OnTouristNpcGoToShop(int touristId, Vector3 shopLocation);
        public delegate void _OnTouristNpcInspectItem(int touristId, Vector3 fixNpcPos, Vector3 shopPos);
        public delegate void _OnTouristNpcSetRndVisual(int touristId, string rndVisual);
        public delegate void _OnTreasureTrySpawnItem(int propId);
        public delegate void _OnVehicleHealthChanged(int uniqueId, float amountChanged);
        public delegate void _OnVehicleRespawn(int uniqueId);
        public delegate void _OnWorldMapActive(bool worldMapIsActive);
        /// <summary>
        /// Takes the quest ID together with the number of the phase that was finished.
        /// </summary>
        public delegate void OnQuestPhaseFinished(int questId, int questPhase);
        /// <summary>
        /// A daily fraction; the default 0.015 equals 1.5 percent.
        /// </summary>
        [Header("======== BANKING")]
        [Tooltip("What are the rates per day for banking (amount to make from the bank)")]
        [SerializeField] private float _bankingDayRates = 0.015f;

        [Header("======== WEDDING")]
        [Tooltip("Minimum level required for relationship to be able to marry someone.")]
        [SerializeField] private int _weddingMinRelLevel = 95;

        [Header("======== GIFTS")]
        [Tooltip("Relationship points a gift adds.")]
        [SerializeField] private int _giftRelPoints = 5;
        [Tooltip("The NPC's favourite gift multiplies the points by this.")]
        [SerializeField] private int _giftFavoriteMultiplier = 2;
        [Tooltip("A gift on the NPC's birthday multiplies the points by this, once.")]
        [SerializeField] private int _giftBirthdayMultiplier = 2;
        /// <summary>
        /// A scene name stored as plain text, so it has to match a scene name exactly for any load
        /// by name to find it.
        /// </summary>
        [SerializeField] string _endGameScene = "Map-EndGame";

        /// <summary>
        /// Both request IDs start at -1 and are shown read-only in the inspector.
        /// </summary>
        [Tooltip("Other players will request a PROP unique ID when building a prop.")]
        [SerializeField, ReadOnly] private int _multiplayerPropRequestId = -1;

        [Tooltip("Other players will request a Vehicle unique ID when creating.")]
        [SerializeField, ReadOnly] private int _multiplayerVehicleRequestId = -1;


        /// <summary>
        /// The inspector Range attribute bounds both respawn counts to 0 through 30 days, so 0 is
        /// allowed.
        /// </summary>
        [Tooltip("How many days needs for the prop to re-grow (ONLY SCENERY PROPS)")]
        [SerializeField, Range(0, 30)] private int _propDestroyedRespawnInDays = 20;

        [Tooltip("How many days needs for the fruit/item to respawn")]
        [SerializeField, Range(0, 30)] private int _propItemRespawnInDays = 15;
        [SerializeField] float musicVolumeDamp = 0.01f;

        /// <summary>
        /// Indoor and outdoor music caps are separate values, each bounded to 0 through 1, with the
        /// indoor default lower.
        /// </summary>
        [SerializeField, Range(0.0f, 1f)] float musicMaxVolumeOutdoor = 0.15f;
        [SerializeField, Range(0.0f, 1f)] float musicMaxVolumeIndoor = 0.05f;

        [Tooltip("Minimum amount of items a bag can hold (not to level up).")]
        [SerializeField] int inventoryMinSlots = 6;

        [Tooltip("How much energy player restore per hour slept?")]
        [SerializeField] float energyRestoredPerHourSleep = 12f;

        [Tooltip("How much health player restore per hour slept?")]
        [SerializeField] float healthRestoredPerHourSleep = 10f;

        [Tooltip("How much money player loses when fainted/dead (in percentage)?")]
        [SerializeField, Range(0, 100)] float faintedLostCoins = 30;

        [Tooltip("How much XP the player gains by discovering a new place/location?")]
        [SerializeField] int placeDiscoveredXp = 75;

        [Tooltip("Costs to use airship.")]
        [SerializeField] int _sailingAirshipCost = 2000;

        /// <summary>
        /// Cached once per instance, so coroutines can yield the same WaitForSeconds object again
        /// and again instead of allocating a new one on every wait.
        /// </summary>
        readonly WaitForSeconds _coroutineShortWait = new(.2f);
        readonly WaitForSeconds _coroutineLongWait = new(.9f);
        readonly WaitForSeconds _coroutineVeryLongWait = new(3f);

        /// <summary>
        /// With the defaults, the sell factor 1.5 is above 1 and the buy factor 0.7 is below it.
        /// Their ranges differ: sell may go up to 2, but buy never above 1.
        /// </summary>
        [Header("======== TRADE and SHOP")]

        [Tooltip("Percentage of how much a NPC will give a price to player by default.")]
        [SerializeField, Range(0.1f, 2)] float tradeDefaultSellValue = 1.5f;

        [Tooltip("Percentage of how much a NPC will pay the player by default.")]
        [SerializeField, Range(0.1f, 1f)] float tradeDefaultBuyValue = .7f;

        [Header("======== CREATION MODE")]

        [Tooltip("Ideal height to be able to create a building or something on the terrain (define a limitation).")]
        [SerializeField] float creationHeightAvg = 6;

        /// <summary>
        /// The outside-home limit has a lower default, 4, than the general average, 6.
        /// </summary>
        [Tooltip("Ideal height to be able to create a building or something on the terrain (define a limitation).")]
        [SerializeField] float _creationHeightOutsideHome = 4;

        [Tooltip("VFX to call when we create a new prop/building.")]
        [SerializeField] int creationVfxId = 3;

        /// <summary>
        /// A fixed buffer of ten hits, allocated once with the object and reused.
        /// </summary>
        RaycastHit[] creationRaycastResults = new RaycastHit[10];

        /// <summary>
        /// The move speed is bounded to 0 through 1 by its Range attribute.
        /// </summary>
        [SerializeField] float _pixelScreenTolerance = .1f;
        [SerializeField, Range(0.0f, 1f)] float _pixelMoveSpeed = 0.25f;

        [Header("======== POWER GENERATOR")]
        [Tooltip("How fast it will decrease fuel from all power generator? The lower the slower.")]
        [SerializeField] float powerGeneratorFuelDecrease = 0.03f;

        [Tooltip("Distance of any object to be from the nearest power generator or solar panel.")]
        [SerializeField] float energyDefaultDistance = 11;

        /// <summary>
        /// The open-quest chance is bounded to 0 through 10, so 0 allows no chance and 10 is the
        /// top of the scale. At most 10 open quests and 10 pinned quests can be set.
        /// </summary>
        [Header("======== QUESTS n CHAT")]

        [Tooltip("Chances to get an open quest at the day change, out of 10.")]
        [SerializeField, Range(0, 10)] int chancesToGetOpenQuest = 8;

        [Tooltip("How many open quests the player can have at the same time?")]
        [SerializeField, Range(1, 10)] int openQuestSimultaneously = 3;

        [Tooltip("Max visible pined quests on screen.")]
        [SerializeField, Range(0, 10)] int _maxPinedQuests = 4;

        [Tooltip("How fast the typing effect for texts should show? 0.1 means 10 letters per second.")]
        [SerializeField] float chatTextSpeed = 0.01f;
        [SerializeField] int questDaysToSolveOpenQuests = 3;

        /// <summary>
        /// Both pedestal values start at -1.
        /// </summary>
        int _tempPedestalId = -1;
        int _tempPedestalItemId = -1;

        /// <summary>
        /// Starts the coroutine below, so the caller returns at once and the phases finish over
        /// later frames. castOnline is passed to every phase call unchanged.
        /// </summary>
        public void Quest_FinishCurrentPhase(int questId, bool castOnline = false) => StartCoroutine(ProcessQuestFinishCurrentPhase(questId, castOnline));
        private IEnumerator ProcessQuestFinishCurrentPhase(int questId, bool castOnline)
        {

            // Looks up the saved record by quest ID; Find returns the first match, or null if
            // there is none.
            QuestSaveData qSave = GetSavedDataWorld.GetQuestsList.Find(x => x.GetQuestId == questId);
            // An unknown quest ID only logs a message and ends the coroutine, without throwing.
            if (qSave == null)
            {
                Debug.Log($"GameManager WARNING: no quest found to complete!");
                yield break;
            }

            // A quest that is already complete is refused here. Without this check the loop below
            // would not run, but the caller would not be told why.
            if (qSave.IsCompleted)
            {
                Debug.Log($"GameManager WARNING: trying to complete quest ID {questId}, but it was already complete");
                yield break;
            }

            // The loop condition reads the record found before the loop, so it stops only when
            // that same saved object reports completion. For example, with phase 1 running it asks
            // for phase 2, then on the next pass for phase 3, as long as GetPhaseRunning advances
            // after each call.
            while (!qSave.IsCompleted)
            {
                // The quest is looked up again on every pass, so the phase number comes from the
                // list's current entry.
                var foundQuest = GetSavedDataWorld.GetQuestsList.Find(x => x.GetQuestId == questId);
                Quest_FinishPhase(questId, foundQuest.GetPhaseRunning + 1, castOnline);
                // The 0.2 s pause between phases gives each finish step time to take effect before
                // the next phase is requested and completion is checked again.
                yield return _coroutineShortWait;
            }
        }
    }
}
