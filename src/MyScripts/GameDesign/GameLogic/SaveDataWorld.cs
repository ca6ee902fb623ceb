/*
 * Keeps one world's save state as a single serializable object that gameplay code reads and
 * changes in place: names, mode and date, id counters, everything owned, quests, NPC
 * relationships, messages, tutorials, places and finances. Owned things live in lists searched
 * with List Find, FindAll, Exists and RemoveAll, so lookups are linear and Find returns the first
 * match. The id counters hand out their current value and then advance; VehicleAddBoat draws from
 * one itself, while the other add methods take the id as a parameter. Animals and pets look up
 * their home prop by its owned id, and HandlesChecksData works out each prop's energy from the
 * power generators among the props.
 */
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Messages;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.Vehicles;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// The world's save file of a profile (PlayerManager writes it with BinaryFormatter; in multiplayer only the
    /// host saves it): names and game mode, the date, the unique id counters, everything the player owns
    /// (props, animals, pets, vehicles, staff), quests, NPC relationships, messages, tutorials, finances and
    /// the places discovered.
    /// </summary>
    [Serializable]
    public class SaveDataWorld
    {
        #region Attributes
        /// <summary>
        /// Passed to each new NpcDataSave in NpcAddToList.
        /// </summary>
        private const int NumberOfSeasons = 4;
        /// <summary>
        /// The relationship points that count as maxed, used by NpcAllRelationsMaxed and
        /// NpcMaxRelationships.
        /// </summary>
        private const int MaxRelationship = 100;
        /// <summary> Relationship points of the first heart: from here on the NPC talks as a friend. </summary>
        private const int FirstRelationshipLevel = 25;
        /// <summary>
        /// The name pool for GenerateRandomName. It holds 20 names, so a 21st staff member has to
        /// share a name.
        /// </summary>
        private static readonly string[] RandomNames =
        {
            "Alex", "Bia", "Caio", "Dani", "Edu", "Flora", "Gabi", "Hugo", "Iris", "Joao",
            "Kai", "Lia", "Malu", "Nico", "Olga", "Pedro", "Rita", "Sami", "Teo", "Vera"
        };

        [Header("======== WORLD")]
        [Tooltip("Name of the world file (empty when the slot holds no world).")]
        [SerializeField] private string _worldDataName = "";
        [SerializeField] private GameMode _gameModeProfile;
        [SerializeField] private string _propertyName = "";
        [SerializeField] private string _townName = "";
        [SerializeField] private string _regionName = "";
        [SerializeField] private int _startingIslandId;
        [SerializeField] private bool _tutorialModeEnabled;
        [SerializeField] private bool _isGamePlus;
        [Tooltip("The world's date (TimeWeatherManager advances this same object).")]
        [SerializeField] private DateData _currentDate = new DateData();

        /// <summary>
        /// The player position is kept as three floats, x, y and z, written by SetPlayerPosition.
        /// </summary>
        [Header("======== PLAYER PLACE")]
        [SerializeField] private float[] _playerPosition = new float[3];
        [SerializeField] private WorldScenesAndPoints _worldPointSaved;
        [SerializeField] private int _playerSpawnPointId;

        /// <summary>
        /// Each counter starts at 1, so these counters never hand out 0 as an id.
        /// </summary>
        [Header("======== UNIQUE ID COUNTERS (next id to give)")]
        [SerializeField] private int _nextUniqueItemId = 1;
        [SerializeField] private int _nextOwnedPropId = 1;
        [SerializeField] private int _nextOwnedAnimalId = 1;
        [SerializeField] private int _nextOwnedPetId = 1;
        [SerializeField] private int _nextOwnedVehicleId = 1;
        [SerializeField] private int _nextStaffId = 1;

        /// <summary>
        /// The interacted and destroyed lists hold at most one entry per key, because their add
        /// methods remove any match first.
        /// </summary>
        [Header("======== PROPS")]
        [SerializeField] private List<PropSaveData> _listOfPropsCreated = new List<PropSaveData>();
        [SerializeField] private List<PropInteractedSaveData> _listOfPropsInteracted = new List<PropInteractedSaveData>();
        [SerializeField] private List<PropInteractedSaveData> _listOfSceneryPropsDestroyed = new List<PropInteractedSaveData>();
        [SerializeField] private List<PedestalSaveData> _listOfPedestals = new List<PedestalSaveData>();

        [Header("======== OWNED CREATURES, VEHICLES, STAFF")]
        [SerializeField] private List<AnimalSaveData> _animalList = new List<AnimalSaveData>();
        [SerializeField] private List<PetSaveData> _petList = new List<PetSaveData>();
        [SerializeField] private List<VehicleSaveData> _vehiclesLandList = new List<VehicleSaveData>();
        /// <summary>
        /// A single boat rather than a list. VehicleAddBoat overwrites it, and it is null in a new
        /// world until that method sets it.
        /// </summary>
        [SerializeField] private VehicleSaveData _boat;
        [SerializeField] private List<StaffDataSave> _listOfStaffHired = new List<StaffDataSave>();

        [Header("======== QUESTS, NPCS, MESSAGES, TUTORIALS")]
        [SerializeField] private List<QuestSaveData> _questsList = new List<QuestSaveData>();
        [SerializeField] private List<QuestSaveData> _openQuestsWaitingList = new List<QuestSaveData>();
        [SerializeField] private List<NpcDataSave> _npcInteractedList = new List<NpcDataSave>();
        [SerializeField] private List<MessageSaveData> _messageList = new List<MessageSaveData>();
        [SerializeField] private TutorialSaveData _tutorialSaveData = new TutorialSaveData();
        [SerializeField] private List<string> _placesDiscovered = new List<string>();

        /// <summary>
        /// These arrays are indexed by the FinanceTransaction value cast to int, so they rely on
        /// that enum's values running from 0 upward without gaps, one slot each.
        /// </summary>
        [Header("======== FINANCES (one value per FinanceTransaction)")]
        [SerializeField] private int[] _financeDaily;
        [SerializeField] private int[] _financeMonthly;
        [SerializeField] private int[] _financeYearly;
        /// <summary>
        /// Set only by ResetFinanceYearly, from the year's totals before they are cleared.
        /// </summary>
        [SerializeField] private int _financeLastYear;
        #endregion

        /// <summary>
        /// Only the tutorial and game plus flags are set here; names, date, mode and the rest keep
        /// their field defaults until set. Each finance array gets one zeroed slot per
        /// FinanceTransaction value.
        /// </summary>
        public SaveDataWorld(bool tutorialOn, bool isGamePlus)
        {
            _tutorialModeEnabled = tutorialOn;
            _isGamePlus = isGamePlus;
            int transactions = Enum.GetValues(typeof(FinanceTransaction)).Length;
            _financeDaily = new int[transactions];
            _financeMonthly = new int[transactions];
            _financeYearly = new int[transactions];
        }

        #region WORLD
        public string GetWorldDataName => _worldDataName;
        public string SetWorldDataName { set => _worldDataName = value; }
        public GameMode GetGameModeProfile => _gameModeProfile;
        public GameMode SetGameModeProfile { set => _gameModeProfile = value; }
        public string GetPropertyName => _propertyName;
        public string SetPropertyName { set => _propertyName = value; }
        public string GetTownName => _townName;
        public string SetTownName { set => _townName = value; }
        public string GetRegionName => _regionName;
        public string SetRegionName { set => _regionName = value; }
        public int GetStartingIslandId => _startingIslandId;
        public int SetStartingIsland { set => _startingIslandId = value; }
        public bool GetTutorialModeEnabled => _tutorialModeEnabled;
        public DateData GetCurrentDate => _currentDate;

        public WorldScenesAndPoints SetWorldPointSaved { set => _worldPointSaved = value; }
        public int SetPlayerSpawnPointId { set => _playerSpawnPointId = value; }

        public void SetPlayerPosition(Vector3 position)
        {
            // Stored as a plain float array. SaveFileBinder allows primitives, arrays of them and
            // types from the game's own assembly, and Vector3 comes from Unity's assembly. A new
            // array is made on each call.
            _playerPosition = new[] { position.x, position.y, position.z };
        }

        /// <summary> A name for a new staff member, one not used by the staff already hired when possible. </summary>
        public string GenerateRandomName()
        {
            List<string> free = new List<string>(RandomNames);
            // Starts from every name and drops each one that a hired staff member already has.
            free.RemoveAll(n => _listOfStaffHired.Exists(s => s.GetStaffName == n));
            // When every name is taken, it draws from the full list, so names repeat. Random.Range
            // with ints excludes the upper bound, so the index runs from 0 to Count - 1.
            List<string> pool = free.Count > 0 ? free : new List<string>(RandomNames);
            return pool[UnityEngine.Random.Range(0, pool.Count)];
        }
        #endregion

        #region UNIQUE IDS
        /// <summary>
        /// Post-increment: each call returns the counter's current value and then advances it.
        /// Example: with _nextUniqueItemId at 1, the call returns 1 and leaves 2 for the next call.
        /// </summary>
        public int GetUniqueItemIdAndSetNext() => _nextUniqueItemId++;
        public int GetUniqueOwnedPropIdAndSetNext() => _nextOwnedPropId++;
        public int GetUniqueOwnedAnimalIdAndSetNext() => _nextOwnedAnimalId++;
        public int GetUniqueOwnedPetIdAndSetNext() => _nextOwnedPetId++;
        public int GetUniqueOwnedVehicleIdAndSetNext() => _nextOwnedVehicleId++;
        public int StaffGetUniqueIdAndSetNext() => _nextStaffId++;
        #endregion

        #region PROPS
        public List<PropSaveData> GetListOfPropsCreated => _listOfPropsCreated;
        /// <summary> The owned props that keep items (chests, fridges, aquariums ...). </summary>
        public List<PropSaveData> GetListOfStoragesCreated => _listOfPropsCreated.FindAll(x => x.IsStorage);
        public List<PropInteractedSaveData> GetListOfPropsInteracted => _listOfPropsInteracted;
        public List<PropInteractedSaveData> GetListOfSceneryPropsDestroyed => _listOfSceneryPropsDestroyed;

        /// <summary>
        /// The owned id is not checked for duplicates here; GetUniqueOwnedPropIdAndSetNext is the
        /// counter that gives fresh ids.
        /// </summary>
        public PropSaveData AddNewCreatedProp(int ownedId, int prefabId, DateData dateCreated, Transform propTransform)
        {
            PropSaveData prop = new PropSaveData(ownedId, prefabId, dateCreated, propTransform);
            _listOfPropsCreated.Add(prop);
            return prop;
        }

        /// <summary>
        /// Removes every record with that owned id; an unknown id changes nothing.
        /// </summary>
        public void RemoveCreatedProp(int ownedId) => _listOfPropsCreated.RemoveAll(x => x.GetOwnedId == ownedId);

        /// <summary>
        /// Returns null when no prop has this owned id.
        /// </summary>
        public PropSaveData GetPropByUniqueId(int ownedId) => _listOfPropsCreated.Find(x => x.GetOwnedId == ownedId);

        /// <summary>
        /// Several props can share a prefab id; this returns the first one in the list, or null.
        /// </summary>
        public PropSaveData GetPropByPrefabId(int prefabId) => _listOfPropsCreated.Find(x => x.GetPrefabId == prefabId);

        /// <summary> A random staff house, or null when there is none. </summary>
        public PropSaveData GetRandomStaffProp()
        {
            List<PropSaveData> houses = _listOfPropsCreated.FindAll(x => x.IsStaffHouse);
            return houses.Count == 0 ? null : houses[UnityEngine.Random.Range(0, houses.Count)];
        }

        /// <summary> Hides a used prop for some days (a new use of the same prop starts the days again). </summary>
        public void PropAddAsInteracted(int propId, int ownerId, int days)
        {
            // Removing first keeps one entry per prop and owner pair instead of piling up entries.
            _listOfPropsInteracted.RemoveAll(x => x.GetPropId == propId && x.GetOwnerId == ownerId);
            _listOfPropsInteracted.Add(new PropInteractedSaveData(propId, ownerId, days));
        }

        /// <summary> Days before the prop comes back, 0 when it is not hidden. </summary>
        public int PropCheckInteractedDaysLeft(int propId, int ownerId)
        {
            PropInteractedSaveData found = _listOfPropsInteracted.Find(x => x.GetPropId == propId && x.GetOwnerId == ownerId);
            // Negative days left read as 0, the same as a prop with no entry.
            return found != null ? Mathf.Max(0, found.GetDaysLeft) : 0;
        }

        public void PropSceneryAddAsDestroyed(int propId, int days)
        {
            _listOfSceneryPropsDestroyed.RemoveAll(x => x.GetPropId == propId);
            // Scenery props have no owner, so -1 fills the owner slot, and entries are keyed by
            // prop id alone.
            _listOfSceneryPropsDestroyed.Add(new PropInteractedSaveData(propId, -1, days));
        }

        public int PropCheckSceneryDestroyedDaysLeft(int propId)
        {
            PropInteractedSaveData found = _listOfSceneryPropsDestroyed.Find(x => x.GetPropId == propId);
            return found != null ? Mathf.Max(0, found.GetDaysLeft) : 0;
        }

        /// <summary>
        /// Runs every checker tick: fueled power generators burn fuel, and props near one with fuel have energy.
        /// </summary>
        public void HandlesChecksData(float fuelDecrease, float energyDistance)
        {
            // The && short-circuits, so only power generators call PowerGeneratorBurnFuel, and a
            // generator counts as a source only when that call returns true. Fuel is burned inside
            // the filter, so calling this method twice in one tick burns fuel twice.
            List<PropSaveData> generators = _listOfPropsCreated.FindAll(x => x.IsPowerGenerator && x.PowerGeneratorBurnFuel(fuelDecrease));
            for (int i = 0; i < _listOfPropsCreated.Count; i++)
            {
                PropSaveData prop = _listOfPropsCreated[i];
                // Every prop, generators included, is set again on each tick: true when it is
                // within energyDistance of some source, false otherwise. A source is at distance 0
                // from itself, so it powers itself. The work is one distance test per prop per
                // source.
                prop.SetHasEnergy = generators.Exists(g => Vector3.Distance(g.GetPosition(), prop.GetPosition()) <= energyDistance);
            }
        }

        public List<PedestalSaveData> GetListOfPedestals => _listOfPedestals;

        /// <summary>
        /// Replaces the list with an empty one and drops all pedestal entries.
        /// </summary>
        public void Pedestal_Prepare() => _listOfPedestals = new List<PedestalSaveData>();

        public void Pedestal_AddIntoSave(int pedestalId, int itemId)
        {
            // A null list is replaced with an empty one before the search.
            if (_listOfPedestals == null) Pedestal_Prepare();
            // Updates or inserts by slot id: an existing slot gets the new item id, otherwise a
            // new entry is added.
            PedestalSaveData found = _listOfPedestals.Find(x => x.GetSlotIdSaved == pedestalId);
            if (found != null) found.SetItemIdSaved = itemId;
            else _listOfPedestals.Add(new PedestalSaveData(pedestalId, itemId));
        }
        #endregion

        #region ANIMALS AND PETS
        public List<AnimalSaveData> GetAnimalList => _animalList;
        public List<PetSaveData> GetPetList => _petList;

        public AnimalSaveData AddNewCreatedAnimal(int uniqueId, AnimalIds animalId, DateData date, Transform animalTransform,
            int homePropId, bool isAdult)
        {
            // The home position comes from the home prop when that owned id is found; otherwise
            // the animal's current position also serves as its home.
            PropSaveData home = GetPropByUniqueId(homePropId);
            AnimalSaveData animal = new AnimalSaveData(uniqueId, animalId, _currentDate, animalTransform.position, homePropId,
                home != null ? home.GetAnimalHomePosition() : animalTransform.position, isAdult);
            _animalList.Add(animal);
            return animal;
        }

        public void RemoveAnimal(int uniqueId) => _animalList.RemoveAll(x => x.GetAnimalUniqueId == uniqueId);

        public PetSaveData AddNewCreatedPet(int uniqueId, PetId petId, DateData date, Transform petTransform,
            int homePropId, bool isAdult)
        {
            // Same pattern as animals, using the prop's pet home position.
            PropSaveData home = GetPropByUniqueId(homePropId);
            PetSaveData pet = new PetSaveData(uniqueId, petId, _currentDate, petTransform.position, homePropId,
                home != null ? home.GetPetHomePosition() : petTransform.position, isAdult);
            _petList.Add(pet);
            return pet;
        }

        public void RemovePet(int uniqueId) => _petList.RemoveAll(x => x.GetPetUniqueId == uniqueId);

        /// <summary>
        /// Replaces the list, so every pet record is dropped.
        /// </summary>
        public void ResetPetList() => _petList = new List<PetSaveData>();
        #endregion

        #region VEHICLES
        public List<VehicleSaveData> GetVehiclesLandList => _vehiclesLandList;

        public VehicleSaveData AddNewLandVehicle(int uniqueId, VehicleType vehicleType, int homePropId, float maxResistance,
            float fuelCapacity, Transform vehicleTransform)
        {
            // -1 fills the slot where VehicleAddBoat passes the boat array id, and the vehicle
            // starts at the transform's position.
            VehicleSaveData vehicle = new VehicleSaveData(uniqueId, vehicleType, homePropId, -1, maxResistance, fuelCapacity,
                vehicleTransform.position);
            _vehiclesLandList.Add(vehicle);
            return vehicle;
        }

        public void RemoveVehicle(int uniqueId) => _vehiclesLandList.RemoveAll(x => x.GetUniqueId == uniqueId);

        /// <summary> True when the player owns one land vehicle of every kind. </summary>
        public bool VehicleGetIfAllVehiclesBuilt()
        {
            // Skips None and Boat, then returns false at the first remaining type with no land
            // vehicle. Owning several of one kind does not make up for a missing kind.
            foreach (VehicleType type in Enum.GetValues(typeof(VehicleType)))
            {
                if (type == VehicleType.None || type == VehicleType.Boat) continue;
                if (!_vehiclesLandList.Exists(x => x.GetVehicleType == type)) return false;
            }
            return true;
        }

        /// <summary> The player has one boat: a new one replaces the old one, repaired and with a full tank. </summary>
        public void VehicleAddBoat(VehicleData vehicle)
        {
            // Takes a fresh vehicle id on every call, so replacing the boat still advances the
            // counter. -1 fills the home prop slot, and the position is Vector3.zero.
            _boat = new VehicleSaveData(GetUniqueOwnedVehicleIdAndSetNext(), vehicle.GetVehicleType, -1, vehicle.GetBoatArrayId,
                vehicle.GetMaxResistance, vehicle.GetFuelCapacity, Vector3.zero);
        }

        /// <summary>
        /// Null until a boat has been added.
        /// </summary>
        public VehicleSaveData VehicleGetBoat() => _boat;
        #endregion

        #region STAFF
        public List<StaffDataSave> GetListOfStaffHired => _listOfStaffHired;

        /// <summary>
        /// Replaces the list with an empty one, which drops every hired staff record.
        /// </summary>
        public void StaffSystem_PrepareStaff() => _listOfStaffHired = new List<StaffDataSave>();

        public StaffDataSave StaffSystem_AddNewStaff(int uniqueId, string staffName, int gender, int propHouseId)
        {
            // A null list is created first. The id is not checked for duplicates here.
            if (_listOfStaffHired == null) StaffSystem_PrepareStaff();
            StaffDataSave staff = new StaffDataSave(uniqueId, staffName, gender, propHouseId);
            _listOfStaffHired.Add(staff);
            return staff;
        }
        #endregion

        #region QUESTS
        public List<QuestSaveData> GetQuestsList => _questsList;
        public List<QuestSaveData> GetOpenQuestsWaitingList => _openQuestsWaitingList;

        /// <summary>
        /// Matches a quest of any type by its id.
        /// </summary>
        public bool CheckIfQuestIsInList(int questId) => _questsList.Exists(x => x.GetQuestId == questId);

        /// <summary> Forgets every side quest, so they can be played again. </summary>
        public void QuestsResetAllSides() => _questsList.RemoveAll(x => x.GetQuestType == QuestType.SideQuest);
        #endregion

        #region NPCS
        public List<NpcDataSave> GetNpcInteractedList => _npcInteractedList;

        /// <summary>
        /// Returns the first entry for that NPC id, or null when the NPC has no entry.
        /// </summary>
        public NpcDataSave NpcGetFromListByIdType(CharacterIds npcId) => _npcInteractedList.Find(x => x.GetNpcId == npcId);

        /// <summary>
        /// The first talk with an NPC is the first meeting (saved with today's date when updateData);
        /// after it the NPC waits, or talks as a friend from the first relationship level.
        /// </summary>
        public NpcInteractionResult NpcCheckInteraction(CharacterIds npcId, bool updateData, bool isMultiplayer)
        {
            NpcDataSave npc = NpcGetFromListByIdType(npcId);
            // A missing entry and an entry not yet marked met both count as a first meeting.
            if (npc == null || !npc.GetAlreadyMet)
            {
                // With updateData false nothing is stored, so the same NPC keeps returning
                // JustFirstMet; callers can ask without changing the save.
                if (updateData)
                {
                    // Creates the entry only if it is missing. The first-met date is the world
                    // date held in _currentDate.
                    npc = npc ?? NpcAddToList(npcId);
                    npc.SetAlreadyMet();
                    npc.SetDateOfTheFirstMet(_currentDate);
                }
                return NpcInteractionResult.JustFirstMet;
            }

            // Example: 24 points gives DefaultWaiting, and 25 gives RelationshipLevel_1to5.
            return npc.GetRelationshipLevel >= FirstRelationshipLevel
                ? NpcInteractionResult.RelationshipLevel_1to5
                : NpcInteractionResult.DefaultWaiting;
        }

        public void NpcAddRelationshipPoint(CharacterIds npcId, int points)
        {
            // An NPC gets an entry on its first points even if not yet met, and the entry is not
            // marked met here.
            NpcDataSave npc = NpcGetFromListByIdType(npcId) ?? NpcAddToList(npcId);
            npc.AddRelationshipLevel(points);
        }

        public bool NpcCheckRelationshipLevel(CharacterIds npcId, int level)
        {
            NpcDataSave npc = NpcGetFromListByIdType(npcId);
            // An NPC with no entry gives false for any level.
            return npc != null && npc.GetRelationshipLevel >= level;
        }

        /// <summary>
        /// Compares how many entries are marked met with qtyTownNpcs; it does not check which NPCs
        /// those are.
        /// </summary>
        public bool NpcMetAllTownNpcs(int qtyTownNpcs) => _npcInteractedList.FindAll(x => x.GetAlreadyMet).Count >= qtyTownNpcs;

        /// <summary>
        /// Same counting, for entries with MaxRelationship points or more.
        /// </summary>
        public bool NpcAllRelationsMaxed(int qtyTownNpcs) =>
            _npcInteractedList.FindAll(x => x.GetRelationshipLevel >= MaxRelationship).Count >= qtyTownNpcs;

        /// <summary>
        /// Only NPCs already in the list are affected; NpcMaxRelationships below works the same
        /// way.
        /// </summary>
        public void NpcResetRelationships() => _npcInteractedList.ForEach(x => x.SetRelationshipLevel(0));

        public void NpcMaxRelationships() => _npcInteractedList.ForEach(x => x.SetRelationshipLevel(MaxRelationship));

        private NpcDataSave NpcAddToList(CharacterIds npcId)
        {
            // Each new entry is sized by the season count.
            NpcDataSave npc = new NpcDataSave(NumberOfSeasons);
            npc.SetNpcId(npcId);
            _npcInteractedList.Add(npc);
            return npc;
        }
        #endregion

        #region MESSAGES
        public List<MessageSaveData> GetMessageList => _messageList;

        public bool MessageCheckIfExist(int messageId) => _messageList.Exists(x => x.GetMessageId == messageId);

        public void MessageAddNewInGame(int messageId, DateData dateReceived)
        {
            // Copies year, month, day, hour, minute and season into a new DateData, so the message
            // keeps the received date even if the object passed in changes later, as _currentDate
            // does while time advances.
            DateData date = new DateData { year = dateReceived.year, month = dateReceived.month, day = dateReceived.day,
                hour = dateReceived.hour, minute = dateReceived.minute, season = dateReceived.season };
            _messageList.Add(new MessageSaveData(messageId, date));
        }
        #endregion

        #region TUTORIALS AND PLACES
        public TutorialSaveData GetTutorialSaveData => _tutorialSaveData;

        public void ResetAllTutorials() => _tutorialSaveData.ResetAll();

        /// <summary> True when the place is discovered now for the first time. </summary>
        public bool AddNewPlaceDiscovered(string placeId)
        {
            // Uses an ordinal string match through List.Contains; a repeat returns false and adds
            // nothing.
            if (_placesDiscovered.Contains(placeId)) return false;
            _placesDiscovered.Add(placeId);
            return true;
        }

        public bool CheckIfPlaceWasDiscovered(string placeId) => _placesDiscovered.Contains(placeId);
        #endregion

        #region FINANCES
        /// <summary> A payment or income goes into today's, this month's and this year's totals. </summary>
        public void AddFinanceDailyTransaction(FinanceTransaction transaction, int amount)
        {
            // The index is the transaction's int value. All three rows take the same amount, and a
            // negative amount lowers the totals.
            _financeDaily[(int)transaction] += amount;
            _financeMonthly[(int)transaction] += amount;
            _financeYearly[(int)transaction] += amount;
        }

        /// <summary> Today's staff row shows the wages the staff hired costs per day. </summary>
        public void SetFinanceDailyForStaff(int amount) => _financeDaily[(int)FinanceTransaction.DebitStaff] = amount;

        public int GetFinanceDaily(FinanceTransaction transaction) => _financeDaily[(int)transaction];
        public int GetFinanceMonthly(FinanceTransaction transaction) => _financeMonthly[(int)transaction];
        public int GetFinanceYearly(FinanceTransaction transaction) => _financeYearly[(int)transaction];
        /// <summary>
        /// These return the live arrays, so writes through them change the save.
        /// </summary>
        public int[] GetFinanceDaily() => _financeDaily;
        public int[] GetFinanceMonthly() => _financeMonthly;
        public int[] GetFinanceYearly() => _financeYearly;
        public int GetFinanceLastYear => _financeLastYear;

        /// <summary>
        /// Adds every slot, for example a whole row from GetFinanceYearly; an empty array gives 0.
        /// </summary>
        public int GetFinanceSum(int[] values)
        {
            int sum = 0;
            for (int i = 0; i < values.Length; i++) sum += values[i];
            return sum;
        }

        /// <summary>
        /// Clears only the daily row; the monthly and yearly rows keep their totals.
        /// </summary>
        public void ResetFinanceDaily() => Array.Clear(_financeDaily, 0, _financeDaily.Length);
        public void ResetFinanceMonthly() => Array.Clear(_financeMonthly, 0, _financeMonthly.Length);

        /// <summary> A new year: the year's balance becomes last year's profit. </summary>
        public void ResetFinanceYearly()
        {
            // The sum has to be taken before the clear. Example: yearly slots of 500 and -200 give
            // a last-year profit of 300, and then every yearly slot becomes 0.
            _financeLastYear = GetFinanceSum(_financeYearly);
            Array.Clear(_financeYearly, 0, _financeYearly.Length);
        }
        #endregion
    }
}
