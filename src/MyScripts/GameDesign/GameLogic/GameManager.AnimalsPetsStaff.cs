/*
 * Holds the animal, pet and staff parts of the partial GameManager, along with NPC interaction,
 * prop rebase mode and the per-frame choice of build region for creation mode. Animals and pets
 * follow one path: find a home prop that allows the type and still has room, instantiate the
 * prefab at that home, record it in the world save under a unique ID, then hide the wait UI and
 * broadcast it. In multiplayer a non-master client asking for something new only forwards the
 * request and returns, while a call that already carries a unique ID spawns locally. Most staff
 * changes end in StaffUpdateAllJobActions, which clears every seller and house assignment and
 * rebuilds them from scratch.
 */
using MyScripts.Achievements;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.GameDesign.Ui;
using MyScripts.Inventory;
using MyScripts.Minigames.FishingSystem;
using MyScripts.Utilities;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        #region ANIMALS

        #region Public Methods
        /// <summary>
        /// Get the first available prop ID for the specified animal type. Returns -1 if none is found.
        /// </summary>
        public int Animal_GetAvailablePropId(AnimalIds animalId)
        {
            //We get the first available prop
            for (int i = 0; i < GetSavedDataWorld.GetListOfPropsCreated.Count; i++)
            {
                // Props are tried in the order the world save lists them, so the earliest matching
                // home with room wins. Only animal homes with a non-empty allowed list are
                // considered.
                var prop = GetSavedDataWorld.GetListOfPropsCreated[i];
                if (!prop.IsAnimalHome || prop.GetAnimalListIds.Length == 0) { continue; }

                //Check if is valid for the animal
                bool isValid = false;
                // This is a linear search of the prop's allowed animal IDs.
                for (int k = 0; k < prop.GetAnimalListIds.Length; k++)
                {
                    if (prop.GetAnimalListIds[k] == animalId)
                    {
                        isValid = true;
                        break;
                    }
                }
                if (!isValid) { continue; }

                //Check if animals inside prop reached its limit
                int count = 0;
                // Occupancy is counted from the saved animal list by home prop ID, so it follows
                // the world save rather than the scene.
                for (int k = 0; k < GetSavedDataWorld.GetAnimalList.Count; k++)
                {
                    if (GetSavedDataWorld.GetAnimalList[k].GetAnimalHomePropId == prop.GetOwnedId)
                    {
                        count += 1;
                    }
                }

                // Every animal starts with the coop limit. Calves, cows, lambs and sheep switch to
                // the barn limit, and piglets and pigs to the pigsty limit. Example: with a barn
                // limit of 4 and 3 cows already in this barn, 3 < 4 returns this prop; with 4 cows
                // the loop moves on to the next prop.
                int limitAnimals = creaturesManager.GetAnimalMaxSlotsCoop;
                switch(animalId)
                {
                    case AnimalIds.Calf:
                    case AnimalIds.Cow:
                    case AnimalIds.Lamb:
                    case AnimalIds.Sheep:
                        limitAnimals = creaturesManager.GetAnimalMaxSlotsBarn;
                        break;
                    case AnimalIds.Piglet:
                    case AnimalIds.Pig:
                        limitAnimals = creaturesManager.GetAnimalMaxSlotsPigsty;
                        break;
                }

                if (count < limitAnimals) { return prop.GetOwnedId; }
            }

            // No matching home has room, and callers read -1 as "cannot create".
            return -1;
        }

        /// <summary>
        /// Get the quantity od animals inside a building
        /// </summary>
        public int Animal_GetQtyInsideProp(int propUniqueId)
        {
            // Counts the saved animals whose home ID equals the given ID, so an ID that no animal
            // uses gives 0.
            int totalQty = 0;
            for (int i = 0; i < GetSavedDataWorld.GetAnimalList.Count; i++)
            {
                if (GetSavedDataWorld.GetAnimalList[i].GetAnimalHomePropId == propUniqueId)
                {
                    totalQty += 1;
                }
            }

            return totalQty;
        }

        #endregion

        #region Spawning

        /// <summary>
        /// Get all animals spawned by type
        /// </summary>
        public List<AnimalController> Animal_GetAllAnimalsByType(AnimalIds animalType)
        {
            // Builds a new list on each call from the spawned controllers. It therefore holds only
            // animals present in the scene, and it is empty when there are none of that type.
            var newList = new List<AnimalController>();
            for (int i = 0; i < animalsSpawned.Count; i++)
            {
                var item = animalsSpawned[i];
                if (item.GetMyCreatureData.GetAnimalId == animalType)
                {
                    newList.Add(item);
                }
            }

            return newList;
        }

        /// <summary>
        /// Create the animal prefab in the scene
        /// </summary>
        private GameObject CreateAnimal(int animalId, Vector3 pos, Quaternion rot)
        {
            // The AnimalIds value is used directly as an index into the creatures manager's data
            // list, so that list must stay in enum order. The instance is parented under
            // parentForAnimalsByPlayer.
            return Instantiate(creaturesManager.GetAnimalDataList[animalId].GetAnimalPrefab,
                pos, rot, parentForAnimalsByPlayer);
        }

        /// <summary>
        /// Setting up the animal and saving it
        /// </summary>
        public IEnumerator CreationSpawnAnimal(int uniqueId, AnimalData animalData, bool isAdult, string savedName, int propHomeId, bool castOnline, int playerId)
        {
            //In multiplayer, we only allow master client to create an animal and cast it to all players.
            //Getting a new prop ID for the created animal
            if (IsMultiplayer && castOnline && !IsMasterClient && uniqueId == -1)
            {
                // A non-master client asking for a brand-new animal (uniqueId -1) only forwards
                // the animal data and name, then stops. Nothing is spawned or saved locally.
                Debug.Log($"Animal: sending a new animal to create: {animalData.GetAnimalId}");
                Online_Animal_CreationByClient(animalData, savedName);

                yield break;
            }

            //Looks for an available prop to spawn
            if (propHomeId == -1)
            {
                // When no home is given, the first free matching home is used. A failed search
                // ends the coroutine before anything is instantiated.
                var propIdToCreate = Animal_GetAvailablePropId(animalData.GetAnimalId);
                if (propIdToCreate == -1)
                {
                    // The refusal goes back over the network when another player made the request.
                    // Otherwise it is shown locally, which covers single player and the
                    // requester's own calls.
                    if (IsMultiplayer && playerId > -1 && playerId != Online_MyPlayerId)
                    {
                        Online_Build_CantCreate(playerId);
                        yield break;
                    }
                    else
                    {
                        CreationCantBuild();
                        yield break;
                    }
                }

                propHomeId = propIdToCreate;
            }

            //Spawning the animal
            var creationPos = GetSavedDataWorld.GetPropByUniqueId(propHomeId).GetAnimalHomePosition();
            // The animal spawns at its home's animal position with no rotation.
            var animalObj = CreateAnimal((int)animalData.GetAnimalId, creationPos, Quaternion.identity);
            var animalScript = animalObj.GetComponent<AnimalController>();
            // Define uniqueId and save the animal
            if (uniqueId == -1) { uniqueId = GetSavedDataWorld.GetUniqueOwnedAnimalIdAndSetNext(); }
            // A new ID is drawn from the world save only when none was passed in, so a copy built
            // from the master's broadcast keeps the master's ID. The save entry is created before
            // SetupAnimal, which receives it.
            AnimalSaveData saveData = GetSavedDataWorld.AddNewCreatedAnimal(uniqueId, animalData.GetAnimalId, GetCurrentDate, animalObj.transform, propHomeId, isAdult);

            animalScript.SetupAnimal(animalData, saveData, creationPos, savedName);

            // Tracking the controller here is what lets Animal_GetAllAnimalsByType find it.
            animalsSpawned.Add(animalScript);

            //If is the host player or the one that called this order.
            if (Online_MyPlayerId == -1 || Online_MyPlayerId == playerId || playerId == -1)
            {
                // This block runs only for an offline host (online ID -1), the player who made the
                // request, or a call without a requesting player. It clears the wait flag and the
                // sync overlay.
                _multiplayerAnimalWaitingRequest = false;
                _multiplayerUiSyncData.SetActive(false);
                // Only a young animal finishes the spawn process and may reopen the creation menu;
                // for an adult this block does nothing more.
                if (isAdult == false)
                {
                    CreationFinishSpawnProcess(true, false);
                    if (castOnline || Online_MyPlayerId == playerId)
                    {
                        playerHud.CreationMenuToggle(true);
                    }
                }
            }
            // The creation effect plays on every peer that reaches this line.
            VfxSystem.Instance.CallVFx(creationVfxId, creationPos, Quaternion.identity, false);

            if (IsMultiplayer && IsMasterClient && castOnline)
            {
                // Only the master broadcasts, and it passes the chosen ID and home. Receiving
                // peers therefore skip both the home search and the ID draw.
                Online_Animal_Create(playerId, uniqueId, animalData.GetAnimalId, isAdult, savedName, propHomeId);
            }
        }

        /// <summary>
        /// These are read-only pass-throughs of the three capacity limits used by
        /// Animal_GetAvailablePropId.
        /// </summary>
        public int GetMaxAnimalsForCoop => creaturesManager.GetAnimalMaxSlotsCoop;
        public int GetMaxAnimalsForBarn => creaturesManager.GetAnimalMaxSlotsBarn;
        public int GetMaxAnimalsForPigsty => creaturesManager.GetAnimalMaxSlotsPigsty;
        #endregion

        #endregion

        #region PETS
        public void Pet_ShowOptionsMenu(PetController petScript)
        {
            //Cache the animal
            _tempPetScript = petScript;
            // The pet stays cached in _tempPetScript until Pet_CloseMenu or Pet_Sell. That cache
            // is how closing the menu knows which pet to release.
            _tempPetScript.Action_Interacting(true);

            //Update UI!
            playerHud.PetOption_SetPet(_tempPetScript);

            //Activate window and interactions
            playerHud.PetOptionsWindowToggle(true);
            SetGameState(GameState.PetOptions);
            CursorToggle(true, false);
        }

        public void Pet_CloseMenu()
        {
            //Re-activate AI
            if (_tempPetScript != null)
            {
                // Pet_Sell clears the cache before calling this, so a pet that has been destroyed
                // is not told to return to normal.
                _tempPetScript.Action_BackToNormal(true);
            }
            // The game state and the cursor are restored even when no pet is cached.
            SetGameState(GameState.Playing);
            CursorToggle(false, false);
        }

        /// <summary>
        /// Delete pet, move to a salon later
        /// </summary>
        public void Pet_Delete(int animalUniqueId, bool castOnline)
        {
            // The loop stops at the first pet with that unique ID. If none matches, nothing is
            // removed, not even from the save.
            for (int i = 0; i < _petsSpawned.Count; i++)
            {
                if (_petsSpawned[i].GetMySavedOwnedData.GetPetUniqueId == animalUniqueId)
                {
                    // VFX index 3 plays at the pet's position before the object is destroyed.
                    VfxSystem.Instance.CallVFx(3, _petsSpawned[i].transform.position, Quaternion.identity, false);
                    Destroy(_petsSpawned[i].gameObject);
                    // The list is modified inside the loop, which is why the loop breaks right
                    // after.
                    _petsSpawned.RemoveAt(i);
                    GetSavedDataWorld.RemovePet(animalUniqueId);
                    // The delete is sent only when castOnline is set, so a peer applying a
                    // received delete can pass false to avoid sending it again.
                    if (IsMultiplayer)
                    {
                        if (castOnline)
                        {
                            Online_Pet_Delete(animalUniqueId);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Sell a Pet and remove from the scene
        /// </summary>
        public void Pet_Sell(int animalUniqueId, int sellValue)
        {
            //Gives the player money
            PlayerAddOrRemoveCoins(sellValue, FinanceTransaction.IncomeMisc);
            // Coins are booked as miscellaneous income first. The removal is then sent online
            // whenever the game is multiplayer.
            Pet_Delete(animalUniqueId, true);
            Debug.Log($"Pet ID {animalUniqueId} SOLD");

            // The cache is cleared before Pet_CloseMenu, so that method does not call into the
            // destroyed pet.
            _tempPetScript = null;
            Pet_CloseMenu();
        }

        /// <summary>
        /// Check if the pet is able to grow up
        /// </summary>
        public bool Pet_CheckIfItCanGrow(int animalUniqueId)
        {
            // The result is true only when the pet is spawned, not busy and doing nothing. A busy
            // pet returns false at once, and an ID that is not spawned falls through to false.
            bool isAvailable = false;
            for (int i = 0; i < _petsSpawned.Count; i++)
            {
                if (_petsSpawned[i].GetMySavedOwnedData.GetPetUniqueId == animalUniqueId)
                {
                    isAvailable = true;
                    if (_petsSpawned[i].GetPetIsBusy == false &&
                        _petsSpawned[i].GetAnimalAction == PetActions.Nothing)
                    {
                        // The break keeps isAvailable true and jumps to the final return.
                        break;
                    }
                    return false;
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Delete all pets
        /// </summary>
        private void Pet_DeleteAll()
        {
            // Unlike Pet_Delete, nothing is sent online here. The list is cleared once after the
            // loop, so indices stay valid while iterating.
            for (int i = 0; i < _petsSpawned.Count; i++)
            {
                var animalScript = _petsSpawned[i];
                int uniqueId = animalScript.GetMySavedOwnedData.GetPetUniqueId;
                VfxSystem.Instance.CallVFx(3, animalScript.transform.position, Quaternion.identity, false);
                Destroy(animalScript.gameObject);
                GetSavedDataWorld.RemovePet(uniqueId);
            }
            _petsSpawned.Clear();
            Debug.Log("All pets deleted");
        }

        #region Public Methods

        /// <summary>
        /// Get the first available prop ID for the specified animal type. Returns -1 if none is found.
        /// </summary>
        public int Pet_GetAvailablePropId(PetId animalId)
        {
            //We get the first available prop
            for (int i = 0; i < GetSavedDataWorld.GetListOfPropsCreated.Count; i++)
            {
                var prop = GetSavedDataWorld.GetListOfPropsCreated[i];
                // This is the same search as the animal version, but over pet homes, the allowed
                // pet list and the saved pet list.
                if (!prop.IsPetHome || prop.GetPetListIds.Length == 0) { continue; }

                //Check if is valid for the animal
                bool isValid = false;
                for (int k = 0; k < prop.GetPetListIds.Length; k++)
                {
                    if (prop.GetPetListIds[k] == animalId)
                    {
                        isValid = true;
                        break;
                    }
                }
                if (!isValid) { continue; }

                //Check if animals inside prop reached its limit
                int count = 0;
                for (int k = 0; k < GetSavedDataWorld.GetPetList.Count; k++)
                {
                    if (GetSavedDataWorld.GetPetList[k].GetHomePropId == prop.GetOwnedId)
                    {
                        count += 1;
                    }
                }
                
                // Each pet home holds one pet: a count of 0 returns the prop, and a count of 1
                // skips it.
                int limitAnimals = 1;

                if (count < limitAnimals) { return prop.GetOwnedId; }
            }

            return -1;
        }

        /// <summary>
        /// Get the quantity od animals inside a building
        /// </summary>
        public int Pet_GetQtyInsideProp(int propUniqueId)
        {
            // Counts the saved pets whose home ID matches, so an unused ID gives 0.
            int totalQty = 0;
            for (int i = 0; i < GetSavedDataWorld.GetPetList.Count; i++)
            {
                if (GetSavedDataWorld.GetPetList[i].GetHomePropId == propUniqueId)
                {
                    totalQty += 1;
                }
            }

            return totalQty;
        }

        #endregion

        #region Spawning
        /// <summary>
        /// Get all animals spawned by type
        /// </summary>
        public List<PetController> Pet_GetAllPetsByType(PetId animalType)
        {
            // Matches on each spawned pet's saved type, so only pets in the scene are returned.
            var newList = new List<PetController>();
            for (int i = 0; i < _petsSpawned.Count; i++)
            {
                var item = _petsSpawned[i];
                if (item.GetMySavedOwnedData.GetPetTypeId == animalType)
                {
                    newList.Add(item);
                }
            }

            return newList;
        }

        /// <summary>
        /// Pet the animal
        /// </summary>
        public void Pet_PettingTheAnimal(PetController petController)
        {
            // The same grant of 2 is applied locally and sent online with the pet's unique ID, so
            // every peer adds the same amount.
            var grantValue = 2f;
            //Trigger the actions
            petController.PetAnimal(grantValue);
            // The local player plays the crouching pet interaction alongside the pet's reaction.
            GetLocalPlayerController.PetAnimal(CharacterInteraction.PetAnimal_Crouch);

            if (IsMultiplayer)
            {
                Online_Pet_AddHappiness(petController.GetMySavedOwnedData.GetPetUniqueId, grantValue);
            }
        }

        /// <summary>
        /// Create the animal prefab in the scene
        /// </summary>
        private GameObject CreatePet(int animalId, Vector3 pos, Quaternion rot)
        {
            // The PetId value indexes the pets manager's data list directly, so that list must
            // stay in enum order.
            return Instantiate(_petsManager.GetPetDataList[animalId].GetPetPrefab,
                pos, rot, _parentForPetsByPlayer);
        }

        /// <summary>
        /// Setting up the animal and saving it
        /// </summary>
        public IEnumerator CreationSpawnPet(int uniqueId, PetData animalData, bool isAdult, string savedName, int propHomeId, bool castOnline, int playerId)
        {
            //In multiplayer, we only allow master client to create an animal and cast it to all players.
            //Getting a new prop ID for the created animal
            if (IsMultiplayer && castOnline && !IsMasterClient && uniqueId == -1)
            {
                // A non-master client asking for a new pet only forwards the data and name, then
                // stops, as in the animal path.
                Debug.Log($"Pet: sending a new pet to create: {animalData.GetPetId}");
                Online_Pet_CreationByClient(animalData, savedName);

                yield break;
            }

            //Looks for an available prop to spawn
            if (propHomeId == -1)
            {
                // With no home given, the first pet home with a free slot is used. A failed search
                // ends here, and the refusal is sent remotely or shown locally by the same rule as
                // for animals.
                var propIdToCreate = Pet_GetAvailablePropId(animalData.GetPetId);
                if (propIdToCreate == -1)
                {
                    if (IsMultiplayer && playerId > -1 && playerId != Online_MyPlayerId)
                    {
                        Online_Build_CantCreate(playerId);
                        yield break;
                    }
                    else
                    {
                        CreationCantBuild();
                        yield break;
                    }
                }

                propHomeId = propIdToCreate;
            }

            //Spawning the animal
            var creationPos = GetSavedDataWorld.GetPropByUniqueId(propHomeId).GetPetHomePosition();
            // The pet spawns at its home's pet position with no rotation.
            var petObj = CreatePet((int)animalData.GetPetId, creationPos, Quaternion.identity);
            var petScript = petObj.GetComponent<PetController>();
            // Define uniqueId and save the animal
            if (uniqueId == -1) { uniqueId = GetSavedDataWorld.GetUniqueOwnedPetIdAndSetNext(); }
            // A new ID is drawn only when none was passed in. The save record is created before
            // SetupPet receives it.
            PetSaveData saveData = GetSavedDataWorld.AddNewCreatedPet(uniqueId, animalData.GetPetId, GetCurrentDate, petObj.transform, propHomeId, isAdult);

            petScript.SetupPet(animalData, saveData, creationPos, savedName);

            // Tracking the controller here is what Pet_Delete, Pet_CheckIfItCanGrow and
            // Pet_GetAllPetsByType search.
            _petsSpawned.Add(petScript);

            //If is the host player or the one that called this order.
            if (Online_MyPlayerId == -1 || Online_MyPlayerId == playerId || playerId == -1)
            {
                // These run only for an offline host, the requester, or a call without a
                // requester. Only a young pet finishes the spawn process and may reopen the
                // creation menu.
                _multiplayerPetWaitingRequest = false;
                _multiplayerUiSyncData.SetActive(false);
                if (isAdult == false)
                {
                    CreationFinishSpawnProcess(true, false);
                    if (castOnline || Online_MyPlayerId == playerId)
                    {
                        playerHud.CreationMenuToggle(true);
                    }
                }
            }
            VfxSystem.Instance.CallVFx(creationVfxId, creationPos, Quaternion.identity, false);

            if (IsMultiplayer && IsMasterClient && castOnline)
            {
                // Only the master broadcasts, passing the ID and home so peers spawn the same pet
                // without searching.
                Online_Pet_Create(playerId, uniqueId, animalData.GetPetId, isAdult, savedName, propHomeId);
            }
        }
        #endregion

        #endregion

        #region STAFF
        /// <summary>
        /// Create staff: see notes on the class
        /// </summary>
        public void CreateSpawnStaff(int uniqueId, int gender, string staffName, bool castOnline, int playerId)
        {
            //In multiplayer, we only allow master client to create and cast it to all players.
            if (IsMultiplayer && castOnline && !IsMasterClient && uniqueId == -1)
            {
                // A non-master client forwards the gender and name and returns. Only the master or
                // single player creates a new staff member from scratch.
                Debug.Log($"Online Staff: sending a new staff to create, gender: {gender}");
                Online_Staff_CreationByClient(gender, staffName);
                return;
            }

            //Gets a random staff prop
            PropSaveData staffProp = GetSavedDataWorld.GetRandomStaffProp();
            // A random staff prop from the world save is both the spawn point and the home
            // recorded in the save.
            Vector3 creationPos = staffProp.GetStaffHomePosition();

            //Spawning the Staff
            var staffObj = CreateStaffPrefab(gender, creationPos, Quaternion.identity);
            var staffScript = staffObj.GetComponent<StaffController>();

            // Define uniqueId and save the staff
            if (uniqueId == -1) { uniqueId = GetSavedDataWorld.StaffGetUniqueIdAndSetNext(); }

            // The staff member is saved with the staff prop's owned ID, and SetupStaff then
            // receives that saved record.
            StaffDataSave staffSave =
                GetSavedDataWorld.StaffSystem_AddNewStaff(uniqueId, staffName, gender, staffProp.GetOwnedId);
            staffScript.SetupStaff(staffSave);

            // Unlike the animal and pet paths, the wait flag and overlay are cleared on every peer
            // that runs this.
            _multiplayerStaffWaitingRequest = false;
            _multiplayerUiSyncData.SetActive(false);

            VfxSystem.Instance.CallVFx(creationVfxId, creationPos, Quaternion.identity, false);

            Debug.Log($"Online Staff: new staff created by player: {playerId}");
            // The master broadcasts whatever castOnline says, so peers always receive the ID it
            // chose.
            if (IsMultiplayer && IsMasterClient)
            {
                Online_Staff_CreateNew(playerId, uniqueId, gender, staffName);
            }

            //Adding achievement
            AchievementsManager.Instance.AddTouristHired();
            //Updating all staff orders
            StaffUpdateAllJobActions();
        }

        /// <summary>
        /// Create the staff prefab in the scene
        /// </summary>
        private GameObject CreateStaffPrefab(int gender, Vector3 pos, Quaternion rot)
        {
            // The gender value indexes the staff manager's prefab array directly, so it must fall
            // within that array's bounds.
            return Instantiate(_staffManager.GetStaffNpcPrefabs[gender], pos, rot);
        }

        public void StaffChangeJob(StaffDataSave staffSave, StaffType newJob, bool castOnline)
        {
            // The change is sent before it is applied locally. Every assignment is then rebuilt,
            // because a job change can free or fill a shop seat.
            if (IsMultiplayer && castOnline)
            {
                Online_Staff_ChangeJob(staffSave.GetUniqueId, (int)newJob);
            }

            staffSave.SetStaffType = newJob;
            StaffUpdateAllJobActions();
        }

        /// <summary>
        /// Rebuilds every assignment from scratch in order: clear the shop sellers, clear each
        /// staff member's shop and house, clear each staff house's residents, then assign sellers
        /// and finally houses.
        /// </summary>
        public void StaffUpdateAllJobActions()
        {
            //Here we search for staff jobs, starting from shops and then staff living places
            List<PropSaveData> allShops = GetSavedDataWorld.GetListOfPropsCreated.FindAll(x => x.IsShop == true);
            List<StaffDataSave> allStaff = GetSavedDataWorld.GetListOfStaffHired;

            //Cleaning/preparing all staff so they can take new properties
            for (int i = 0; i < allShops.Count; i++)
            {
                // -1 marks a shop without a seller and a staff member without a shop or house,
                // which is what the assignment loops below look for.
                allShops[i].SetShopHasSeller(-1);
            }
            for (int i = 0; i < allStaff.Count; i++)
            {
                allStaff[i].SetShopPropId = -1;
                allStaff[i].SetPropHouseId = -1;
            }
            //Cleaning all staff living places also
            List<PropSaveData> allStaffLivingProp =
                GetSavedDataWorld.GetListOfPropsCreated.FindAll(x => x.IsStaffHouse == true);
            for (int i = 0; i < allStaffLivingProp.Count; i++)
            {
                allStaffLivingProp[i].CleanStaffLivingInside();
            }

            //Now we update all staff actions
            for (int i = 0; i < allShops.Count; i++)
            {
                //Assign sellers
                for (int k = 0; k < allStaff.Count; k++)
                {
                    // Each shop takes the first unassigned ShopWorker in hire order, and shops
                    // beyond the number of shop workers keep -1. Example: 3 shops and 2 shop
                    // workers give the first two shops a seller and leave the third without one.
                    if (allStaff[k].GetShopPropId == -1 && allStaff[k].GetStaffType == StaffType.ShopWorker)
                    {
                        allStaff[k].SetShopPropId = allShops[i].GetOwnedId;
                        allShops[i].SetShopHasSeller((int)allStaff[k].GetStaffType);
                        Debug.Log($"Seller {allStaff[k].GetUniqueId} set to shop {allShops[i].GetOwnedId}");
                        break;
                    }
                }
            }

            //Assigning all living places
            for (int i = 0; i < allStaffLivingProp.Count; i++)
            {
                for (int k = 0; k < allStaff.Count; k++)
                {
                    // Every staff member gets a house whatever their job. Each house fills in hire
                    // order until its resident count reaches its slot count, then the next house
                    // continues. Example: houses with 2 and 3 slots and 4 staff put staff 1 and 2
                    // in the first house and staff 3 and 4 in the second.
                    if (allStaff[k].GetPropHouseId == -1)
                    {
                        allStaff[k].SetPropHouseId = allStaffLivingProp[i].GetOwnedId;
                        allStaffLivingProp[i].AddStaffIdLivingIn(allStaff[k].GetUniqueId);
                        Debug.Log($"Staff ID {allStaff[k].GetUniqueId} set to house {allStaffLivingProp[i].GetOwnedId}");
                        if (allStaffLivingProp[i].GetStaffSlotsAvailable <= allStaffLivingProp[i].GetStaffLivingInside.Count)
                        { break; }
                    }
                }
            }

            //Updating cost
            UpdateStaffCostsDaily();

            //Event
            OnStaffJobsChanged?.Invoke();
        }

        /// <summary>
        /// The argument means different things by path. The non-master path without castOnline
        /// matches it against unique IDs, while the master path uses it as an index into the hired
        /// list.
        /// </summary>
        public void StaffFire(int uniqueOrOrderId, bool castOnline)
        {
            var allStaff = GetSavedDataWorld.GetListOfStaffHired;
            if (IsMultiplayer)
            {
                if (IsMasterClient == false && castOnline == true)
                {
                    // A non-master caller with castOnline forwards the order index to the master
                    // and changes nothing locally.
                    Debug.Log($"Sending Staff to fire for master client, order id: {uniqueOrOrderId}");
                    //Cast to master client fire the staff
                    Online_Staff_FireByOrderId(uniqueOrOrderId);
                    return;
                }
                else if (IsMasterClient == false && castOnline == false)
                {
                    //Fire for client here!!
                    for (int i = 0; i < allStaff.Count; i++)
                    {
                        // On the client side, OnStaffFire is raised before the entry is removed.
                        // An ID that matches nothing removes nothing, but assignments are still
                        // rebuilt.
                        int uniqueId = allStaff[i].GetUniqueId;
                        if (uniqueId == uniqueOrOrderId)
                        {
                            Debug.Log($"Staff fired for client, unique id: {uniqueId}");
                            OnStaffFire?.Invoke(uniqueId);
                            allStaff.RemoveAt(i);
                            break;
                        }
                    }
                    StaffUpdateAllJobActions();
                    return;
                }
            }

            //Code below is for master client.
            if (uniqueOrOrderId >= allStaff.Count)
            {
                // An index equal to or above the list count is rejected with an error, and nothing
                // changes.
                Debug.LogError("GameManager ERROR: cannot fire staff, ID is higher than limit.");
                return;
            }

            // The unique ID is read before RemoveAt, so the event and the broadcast can still name
            // the removed staff member.
            var staffUniqueId = allStaff[uniqueOrOrderId].GetUniqueId;
            OnStaffFire?.Invoke(staffUniqueId);
            allStaff.RemoveAt(uniqueOrOrderId);

            Debug.Log($"Staff fired for master client, unique id: {staffUniqueId}");
            if (IsMultiplayer && castOnline)
            {
                // Clients are sent the unique ID rather than the index, because their path above
                // looks staff up by unique ID.
                Debug.Log($"Sending Staff to fire for client, unique id: {staffUniqueId}");
                //Cast to clients to fire the staff
                Online_Staff_FireByUniqueId(staffUniqueId);
            }
            StaffUpdateAllJobActions();
        }

        private void StaffFireAll()
        {
            Debug.Log("All staff fired!");
            // StaffSystem_PrepareStaff runs on every peer first. A non-master client stops there,
            // without the event or a rebuild.
            GetSavedDataWorld.StaffSystem_PrepareStaff();
            if (IsMultiplayer && IsMasterClient == false)
            {
                return;
            }
            // Only the master or single player raises OnStaffFireAll, tells clients in
            // multiplayer, and rebuilds assignments.
            OnStaffFireAll?.Invoke();
            if (IsMultiplayer)
            {
                //Cast for all players
                Debug.Log("Sending fire all staff for client");
                Online_Staff_FireAll();
            }

            StaffUpdateAllJobActions();
        }
        #endregion

        #region CHARACTERS AND INTERACTIONS

        /// <summary>
        /// Check NPC interaction
        /// </summary>
        public NpcInteractionResult NpcCheckInteraction(CharacterIds npcId, bool updateData = true)
        {
            if (npcId == CharacterIds.Pilot)
            {
                // The Pilot's result is capped: any value ordered after RelationshipLevel_1to5 in
                // the enum is reported as JustFirstMet. This relies on the enum's declaration
                // order.
                var result = GetSavedDataWorld.NpcCheckInteraction(npcId, updateData, IsMultiplayer);
                Debug.Log("Npc result: " + result);
                if (result > NpcInteractionResult.RelationshipLevel_1to5)
                {
                    return NpcInteractionResult.JustFirstMet;
                }
                else
                {
                    return result;
                }
            }
            else
            {
                //Before the regular interaction, check if this is the married partner
                if (GetSavedDataPlayer.GetMarriedToNpc == npcId)
                {
                    //It is the married partner
                    //Married in the morning
                    if (GetCurrentTime > 5 && GetCurrentTime < 12)
                    {
                        // Times above 5 and below 12 count as morning, and 12 up to below 18 as
                        // afternoon. Anything else counts as evening, so 12 gives
                        // Married_Afternoon while 18, 3 and 5 itself give Married_Evening.
                        return NpcInteractionResult.Married_Morning;
                    }
                    //Married in the afternoon
                    else if (GetCurrentTime >= 12 && GetCurrentTime < 18)
                    {
                        return NpcInteractionResult.Married_Afternoon;
                    }
                    //This is night
                    else
                    {
                        return NpcInteractionResult.Married_Evening;
                    }
                }

                // Any NPC who is not the Pilot or the married partner uses the world save's check,
                // which also receives updateData and the multiplayer flag.
                return GetSavedDataWorld.NpcCheckInteraction(npcId, updateData, IsMultiplayer);
            }
        }

        public NpcLogicData NpcGetNpcLogicData(CharacterIds npcId)
        {
            return npcManager.NpcGetNpcLogicData(npcId);
        }

        public void NpcAddRelationshipPoints(CharacterIds npcId, int points)
        {
            GetSavedDataWorld.NpcAddRelationshipPoint(npcId, points);
        }

        /// <summary>
        /// The gift leaves the inventory and adds relationship points: more for the NPC's favourite, and more again on
        /// the NPC's birthday, once.
        /// </summary>
        public void NpcGiveGift(CharacterIds npcId, ItemData gift)
        {
            // Points start at the base gift value, are multiplied for a favourite gift, and are
            // multiplied again on the birthday. Example: a base of 10 with multipliers of 2 and 3
            // gives 60 for a favourite gift on the birthday.
            int points = _giftRelPoints;
            if (npcManager.CheckFavoriteBirthdayPresent(npcId, gift.GetGiftPackageType)) points *= _giftFavoriteMultiplier;

            NpcDataSave npc = GetSavedDataWorld.NpcGetFromListByIdType(npcId);
            // The birthday bonus needs a birthday event for the NPC, today being the birthday, and
            // the NPC's said-happy-birthday flag unset. Setting that flag means a later gift on
            // the same birthday gets no birthday multiplier.
            if (NpcGetNpcLogicData(npcId).GetBirthdayEvent != null && npcManager.CheckIfItIsNpcBirthday(npcId) && !npc.GetIfSaidHappyBirthday)
            {
                points *= _giftBirthdayMultiplier;
                npc.SetSaidHappyBirthday(true);
            }

            // One unit of the gift item leaves the inventory before the points are added.
            InventoryTryDeleteItem(gift.GetItemDataId, 1);
            NpcAddRelationshipPoints(npcId, points);
        }

        public bool NpcIsAtRelationshipLevel(CharacterIds npcId, int level)
        {
            return GetSavedDataWorld.NpcCheckRelationshipLevel(npcId, level);
        }

        #endregion

        #region REBASE METHODS

        /// <summary>
        /// Rebasing the prop
        /// </summary>
        public void RebaseModeEnable(InteractionHandler propToMove)
        {
            // Stores the prop being moved. In multiplayer it tells peers that this prop, named by
            // its owned or scenery ID, is being rebased.
            _rebaseModeOn = true;
            _rebasePropScript = propToMove;
            if (IsMultiplayer && _rebasePropScript != null)
            {
                Online_PropRebase(_rebasePropScript.IsPlayerOwned,
                    _rebasePropScript.GetOwnedIdOrSceneryId, true);
            }
        }

        private void RebaseModeCancel()
        {
            //Send online before setting the script to null
            if (IsMultiplayer && _rebasePropScript != null)
            {
                // Passing false tells peers the rebase has ended, pairing with the true sent by
                // RebaseModeEnable.
                Online_PropRebase(_rebasePropScript.IsPlayerOwned,
                _rebasePropScript.GetOwnedIdOrSceneryId, false);
            }

            _rebaseModeOn = false;
            _rebasePropScript = null;
        }
        #endregion

        /// <summary>
        /// Handles the creation build area so it can dis/enable when allowed/not allowed place
        /// </summary>
        private void HandleCreationBuildArea()
        {
            // In any state other than Playing, CreationBuild or CreationMode, the current region
            // is left as it was.
            if (gameState != GameState.Playing &&
                gameState != GameState.CreationBuild &&
                gameState != GameState.CreationMode)
            {
                return;
            }
            else if (lastWorldScenePoint != WorldScenesAndPoints.ExteriorPoint1)
            {
                // Away from ExteriorPoint1, nothing can be built.
                CreationModeCheckIfCanUse(CreationRegion.CantBuild);
                return;
            }

            // Without a local player transform, the region is not updated this time.
            if (_localPlayerTransform == null) { return; }

            //Checking if player can build in this area, depending on Y (interior or exterior)
            Vector3 playerPos = _localPlayerTransform.position;

            // The Y coordinate picks the band. At or above the exterior minimum Y is treated as
            // exterior, then at or above the interior minimum Y as interior. Below both, the
            // region is not changed.
            if (playerPos.y >= _buildExteriorLimitsMin.y)
            {
                if (GetSavedDataWorld.GetStartingIslandId == 1 &&
                    lastWorldScenePoint == WorldScenesAndPoints.ExteriorPoint1)
                {
                    // On starting island 1 the exterior is enabled without the X/Z bounds test.
                    CreationModeCheckIfCanUse(CreationRegion.ExteriorEnabled);
                }
                //is exterior
                else if (playerPos.x >= _buildExteriorLimitsMin.x && playerPos.x <= _buildExteriorLimitsMax.x
                    && playerPos.z >= _buildExteriorLimitsMin.z && playerPos.z <= _buildExteriorLimitsMax.z)
                {
                    // Elsewhere, X and Z must both lie inside the inclusive exterior box. Example:
                    // with min X and Z of 0 and max of 100, a player at X 100, Z 50 can build, but
                    // one at X 101 cannot.
                    CreationModeCheckIfCanUse(CreationRegion.ExteriorEnabled);
                }
                else
                {
                    CreationModeCheckIfCanUse(CreationRegion.CantBuild);
                }
            }
            else if (playerPos.y >= _buildInteriorLimitsMin.y)
            {
                //Old house only for old house
                if (GetSavedDataWorld.GetStartingIslandId == 1 &&
                   lastWorldScenePoint != WorldScenesAndPoints.ExteriorPoint1)
                {
                    CreationModeCheckIfCanUse(CreationRegion.CantBuild);
                }
                else if (playerPos.x >= _buildInteriorLimitsMin.x && playerPos.x <= _buildInteriorLimitsMax.x
                    && playerPos.z >= _buildInteriorLimitsMin.z && playerPos.z <= _buildInteriorLimitsMax.z)
                {
                    // The interior uses its own inclusive X/Z box, tested the same way as the
                    // exterior one.
                    CreationModeCheckIfCanUse(CreationRegion.InteriorEnabled);
                }
                else
                {
                    CreationModeCheckIfCanUse(CreationRegion.CantBuild);
                }
            }
        }
    }
}
