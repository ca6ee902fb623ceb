/*
 * Applies events received from other players for props, animals, tourists, vehicles, pedestals,
 * treasure, staff, vacancy houses and pets, mostly by re-raising them unchanged as C# events keyed
 * by prop or unique id, and otherwise by calling the shared spawn, delete and trade routines.
 * HandleDebugs polls keys, unlocks cheats after a held key combination and pushes debug checkbox
 * changes to creaturesManager, while the public Debug methods serve the debug window. Banking
 * keeps the prop being used in _tempBankingPropInteracted between Banking_Open and Banking_Close,
 * and folds the interest for the days counted so far into the deposit only when the window opens.
 * The wedding flow runs in order: Wedding_ShowProposalConfirmation stores the NPC,
 * Wedding_ConfirmProposal saves the proposal and starts the chat, Wedding_PrepareCalendar opens
 * the date picker, Wedding_ConfirmDate stores the date and Wedding_Finish marks the player
 * married.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MyScripts.PlayerControl;
using PathologicalGames;
using Rewired;
using MyScripts.AdaptiveMap;
using MyScripts.GameCore;
using MyScripts.UI;
using MyScripts.AudioEngine;
using MyScripts.GameDesign.Sails;
using MyScripts.GameDesign.Characters;
using MyScripts.Cutscenes;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.Fishing;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.GameSave;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.FishSystem;
using MyScripts.InputSystem;
using MyScripts.GameDesign.Hunting;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.Vehicles;
using MyScripts.Shopping;
using Photon.Chat;
using MyScripts.Achievements;
using TallaRel.AdaptiveMap;


namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        #region "Online received methods"
        #region "Receive Prop methods"
            #region "Prop Storage Ones"
            /// <summary>
            /// Like every prop receiver below, passes its arguments unchanged to the matching
            /// event; with no subscribers the null-conditional call does nothing, so a message for
            /// a prop that no listener handles is dropped without an error.
            /// </summary>
            public void Online_Receive_PropStorageAddItem(int propOwnedId, int itemSavedId, int quantity, float resLeft)
            {
                OnPropStorageChestAddItem?.Invoke(propOwnedId, itemSavedId, quantity, resLeft);
            }

            /// <summary>
            /// The event takes removeAll before qty, while the shop version below takes qty before
            /// remAll, so the argument order must follow each event's own signature.
            /// </summary>
            public void Online_Receive_PropStorageRemoveItem(int propId, int itemSavedId, float resLeft, bool removeAll, int qty)
            {
                OnPropStorageChestRemoveItem?.Invoke(propId, itemSavedId, resLeft, removeAll, qty);
            }

            public void Online_Receive_PropStorageChangeName(int propOwnedId, string newName)
            {
                OnPropStorageChestChangeName?.Invoke(propOwnedId, newName);
            }

            public void Online_Receive_PropStorageUnlock(int propOwnedId)
            {
                OnPropStorageChestUnlock?.Invoke(propOwnedId);
            }

            public void Online_Receive_PropStorageRemoveAllItems(int propOwnedId)
            {
                OnPropStorageDeleteAllItems?.Invoke(propOwnedId);
            }
            #endregion
            #region "Prop Shop Ones"
            public void Online_Receive_PropShopAddItem(int propOwnedId, int itemSavedId, int quantity, float resLeft)
            {
                OnPropShopAddItem?.Invoke(propOwnedId, itemSavedId, quantity, resLeft);
            }

            public void Online_Receive_PropShopRemoveItem(int propId, int itemSavedId, float resLeft, int qty, bool remAll)
            {
                OnPropShopRemoveItem?.Invoke(propId, itemSavedId, resLeft,  qty, remAll);
            }

            public void Online_Receive_PropShopOpenToggle(int propOwnedId, bool toggle)
            {
                OnPropShopOpen?.Invoke(propOwnedId, toggle);
            }

            public void Online_Receive_PropShopUpdateDetails(int propId, int detailId, int detailNumber)
            {
                OnPropShopUpdateDetails?.Invoke(propId, detailId, detailNumber);
            }

            public void Online_Receive_PropShopItemSold(int propId, int itemId, int qtySold, int coinsGained)
            {
                OnPropShopItemSold?.Invoke(propId, itemId, qtySold, coinsGained);
            }

            public void Online_Receive_PropShopChangeCoins(int propId, int coinsToChange)
            {
                OnPropShopChangeCoins?.Invoke(propId, coinsToChange);
            }
            #endregion
            #region "Prop Crafting Ones"
            /// <summary>
            /// Both the total and the real amount are forwarded, so listeners receive the two
            /// counts separately.
            /// </summary>
            public void Online_Receive_PropCraftingStartItem(int propId, int itemId, 
                                                             int totalAmount, int realAmount)
            {
                OnPropCraftingStartItem?.Invoke(propId, itemId, totalAmount, realAmount);
            }

            public void Online_Receive_PropCraftingReset(int propId)
            {
                OnPropCraftingReset?.Invoke(propId);
            }
            #endregion
            #region "Prop Animal Food"
            public void Online_Receive_PropAnimalItemReset(int propId)
            {
                OnPropAnimalItemReset?.Invoke(propId);
            }

            public void Online_Receive_PropAnimalAddWater(int propId, float amount)
            {
                OnPropAnimalAddWater?.Invoke(propId, amount);
            }

            public void Online_Receive_PropAnimalAddFood(int propId, float amount)
            {
                OnPropAnimalAddFood?.Invoke(propId, amount);
            }

            /// <summary>
            /// The event takes food before water, although the method name lists water first.
            /// </summary>
            public void Online_Receive_PropAnimalSyncWaterAndFood(int propId, float food, float water)
            {
                OnPropAnimalSyncFoodAndWater?.Invoke(propId, food, water);
            }
            #endregion
            #region "PropMilk Ones"
            public void Online_Receive_PropGoToMilkStanchion(int propId)
            {
                OnPropGoToMilkStanchion?.Invoke(propId);
            }

            public void Online_Receive_PropAnimalIsInMilkStanchion(int propId, int animalUniqueId)
            {
                OnPropAnimalInMilkStanchion?.Invoke(propId, animalUniqueId);
            }

            public void Online_Receive_PropGetMilk(int propId)
            {
                OnPropGetMilk?.Invoke(propId);
            }
            #endregion
            #region "Others"
            public void Online_Receive_PropAddFuelToPowerGenerator(int propId, float amount)
            {
                OnPropAddFuelToPowerGenerator?.Invoke(propId, amount);
            }

            public void Online_Receive_PropWaterPump(bool isPlayerOwned, int propId)
            {
                OnPropWaterPump?.Invoke(isPlayerOwned, propId);
            }

            /// <summary>
            /// The busy flag and the ownership flag travel with the id, so listeners get all three
            /// in a single message.
            /// </summary>
            public void Online_Receive_PropRebase(bool playerOwned, int propId, bool isBusy)
            {
                OnPropWillRebase?.Invoke(playerOwned, propId, isBusy);
            }

            public void Online_Receive_PropSetNewPosition(bool playerOwned, int propId, Vector3 newPos, 
                                                                                        Vector3 newRot)
            {
                OnPropSetNewPosition?.Invoke(playerOwned, propId, newPos, newRot);
            }

            public void Online_Receive_PropItemCreationCraftReset(int propId)
            {
                OnPropItemCraftReset?.Invoke(propId);
            }
            #endregion
        #endregion
        #region "Receive Animals Methods"
        /// <summary>
        /// The animal's kind comes in as an index into creaturesManager's animal data list, and the
        /// peer's unique id and home prop are reused so every client refers to the same animal.
        /// </summary>
        public void Online_Receive_Animal_Create(int playerId, int uniqueId, int animalType, bool adultAnimal,
                                                                            string aName, int homePropId)
        {
            AnimalData aDataTemp = creaturesManager.GetAnimalDataList[animalType];
            // A null entry in the data list stops the spawn here, before any coroutine starts.
            if (aDataTemp == null)
            {
                Debug.LogError("ERROR: animal data is null!");
                return;
            }

            // Creation continues in a coroutine, so the animal may not be in the scene yet when
            // this method returns.
            StartCoroutine(CreationSpawnAnimal(uniqueId, aDataTemp, adultAnimal, aName, homePropId, false, playerId));
        }

        /// <summary>
        /// Unlike Online_Receive_Animal_Create, no unique id or home prop arrives, so -1 is passed
        /// for both, the animal is always spawned as non-adult, and true is passed where the other
        /// path passes false.
        /// </summary>
        public void Online_Receive_Animal_CreateByClient(int playerId, int animalType, string aName)
        {
            Debug.Log("Trying to get animal id: " + animalType);
            AnimalData aDataTemp = creaturesManager.GetAnimalDataList[animalType];
            if (aDataTemp == null)
            {
                Debug.LogError("ERROR: animal data is null!");
                return;
            }

            StartCoroutine(CreationSpawnAnimal(-1, aDataTemp, false, aName, -1, true, playerId));
        }

        /// <summary>
        /// Goes through the same deletion routine as local code, with false in its flag argument.
        /// </summary>
        public void Online_Receive_Animal_Delete(int uniqueId)
        {
            Animal_DeleteAnimal(uniqueId, false);
        }

        public void Online_Receive_Animal_AiSetRandomWp(int animalUniqueId, Vector3 setPosition)
        {
            OnAnimalSetPosition?.Invoke(animalUniqueId, setPosition);
        }

        public void Online_Receive_Animal_AiSetSleep(int animalUniqueId, bool willSleep)
        {
            OnAnimalSetSleep?.Invoke(animalUniqueId, willSleep);
        }

        public void Online_Receive_Animal_GoToMilkStanchion(int animalUniqueId, int propId, Vector3 destination)
        {
            OnAnimalGoToMilkStanchion?.Invoke(animalUniqueId, propId, destination);
        }

        public void Online_Receive_Animal_RemoveFromMilkStanchion(int animalUniqueId, int propId, 
                                                                Vector3 destination, bool consumeMilk)
        {
            OnAnimalRemoveFromMilkStanchion?.Invoke(animalUniqueId, propId, destination, consumeMilk);
        }

        public void Online_Receive_Animal_IsBusy(int animalUniqueId, bool isBusy)
        {
            OnAnimalIsBusy?.Invoke(animalUniqueId, isBusy);
        }

        public void Online_Receive_Animal_ChangeName(int animalUniqueId, string newName)
        {
            OnAnimalChangeName?.Invoke(animalUniqueId, newName);
        }
        #endregion
        #region "Receive building methods"
        public void Online_Receive_Build_CantCreate(int playerId)
        {
            // The message is broadcast, so only the player it names reacts; every other client
            // returns at once.
            if (Online_MyPlayerId != playerId) return;
            
            //This will trigger setting the click speed back to normal.
            CreationCantBuild();
        }
        #endregion
        #region "Receive Tourists methods"
        public void Online_Receive_Tourist_SetToIsland(int numberOfTourists)
        {
            // The count is handed to the tourist manager's coroutine with false, so arrival plays
            // out over frames.
            StartCoroutine(touristManager.TouristsSetToIsland(numberOfTourists, false));
        }
        
        public void Online_Receive_Tourist_BoatDestiny(int boatDestiny)
        {
            // Only 0 and 1 are handled; any other value falls through the switch and does nothing.
            switch (boatDestiny)
            {
                //Boat goes to beach
                case 0:
                    touristManager.BoatsSetToBeach(false);
                    break;
                
                //Boat goes home
                case 1:
                    touristManager.BoatsSetToHome(false);
                    break;
            }
        }
        #region "TOURIST NPC"
        public void Online_Receive_Tourist_NpcBehaviour(int touristId, int behaviourId)
        {
            OnTouristNpcBehaviour?.Invoke(touristId, behaviourId);
        }

        public void Online_Receive_Tourist_NpcGoToBeach(int touristId, int behaviourId, int beachId)
        {
            OnTouristNpcGoToBeach?.Invoke(touristId, behaviourId, beachId);
        }

        public void Online_Receive_Tourist_NpcToShop(int touristId, Vector3 touristDestination)
        {
            OnTouristNpcGoToShop?.Invoke(touristId, touristDestination);
        }

        public void Online_Receive_Tourist_NpcCancelShopping(int touristId, Vector3 destination)
        {
            OnTouristNpcCancelShop?.Invoke(touristId, destination);
        }

        public void Online_Receive_Tourist_NpcInspectItem(int touristId, Vector3 fixPosition, Vector3 shopPosition)
        {
            OnTouristNpcInspectItem?.Invoke(touristId, fixPosition, shopPosition);
        }

        public void Online_Receive_Tourist_NpcRndVisual(int touristId, string rndVisual)
        {
            OnTouristNpcSetRndVisual?.Invoke(touristId, rndVisual);
        }

        /// <summary>
        /// All tourist names arrive packed in one string, and touristManager unpacks them.
        /// </summary>
        public void Online_Receive_Tourist_SendNames(string namesList)
        {
            touristManager.SetTouristNamesOverNetwork(namesList);
        }

        #endregion
        #endregion
        #region "Receive vehicles methods"
        #region "Boat Vehicles"
        /// <summary>
        /// The boat is found by the pair of vehicle type and boat array id, not by its position in
        /// vehiclesList.
        /// </summary>
        public void Online_Receive_Vehicle_BuyNewBoat(int boatArrayId)
        {
            for (int i = 0; i < vehiclesList.Length; i++)
            {
                if (vehiclesList[i].GetVehicleType != VehicleType.Boat) continue;
                if (vehiclesList[i].GetBoatArrayId != boatArrayId) continue;
                
                     // The first match is bought with false, where Debug_BuyBoat passes true, and
                     // the return skips the error log below.
                     TradeBuyBoat(vehiclesList[i], false);
                     return;
            }
            
            Debug.LogError("GameManager ERROR: boat vehicle data synced online is not valid (type or ID).");
        }
        #endregion
        #region "LandVehicles"
        public void Online_Receive_LandVehicle_NewUniqueIdToCreate(int newUniqueId)
        {
            // Only stores the id; nothing here creates a vehicle, so later code reads
            // _multiplayerVehicleRequestId.
            _multiplayerVehicleRequestId = newUniqueId;
        }

        public void Online_Receive_LandVehicle_Delete(int uniqueId)
        {
            Vehicle_DeleteLandVehicle(uniqueId, false);
        }

        /// <summary>
        /// The vehicle type arrives as an int and is cast back to VehicleType; pos and homePropId
        /// go straight to the spawn coroutine.
        /// </summary>
        public void Online_Receive_LandVehicle_Create(int uniqueId, int vehicleType, Vector3 pos, int homePropId)
        {
            VehicleType tempType = (VehicleType)vehicleType;
            VehicleData tempData = null;
            // Only the type is matched, so if several entries share a type, the first one in
            // vehiclesList is used.
            for (int i = 0; i < vehiclesList.Length; i++)
            {
                if (vehiclesList[i].GetVehicleType != tempType) continue;
                            
                tempData = vehiclesList[i];
                break;
            }
                        
            if (tempData == null)
            {
                Debug.LogError("ERROR: vehicle data is null on online receive.");
                return;
            }

            StartCoroutine(CreationSpawnLandVehicle(uniqueId, tempData, pos, homePropId, false));
        }

        public void Online_Receive_LandVehicle_HealthChange(int uniqueId, float amountChanged)
        {
            OnVehicleHealthChanged?.Invoke(uniqueId, amountChanged);
        }

        public void Online_Receive_LandVehicle_Respawn(int uniqueId)
        {
            OnVehicleRespawn?.Invoke(uniqueId);
        }
        #endregion
        #endregion
        #region "Receive Pedestal methods"
        public void Online_Receive_PedestalIsBusy(int pedestalId, bool isBusy)
        {
            OnPedestalReceiveBusy?.Invoke(pedestalId, isBusy);
        }

        /// <summary>
        /// The saved pedestal item is updated first, then the event is raised, so both the save and
        /// the listeners get the same item id.
        /// </summary>
        public void Online_Receive_PedestalSetItem(int pedestalId, int itemId)
        {
            Pedestal_SetSavedItem(pedestalId, itemId);
            OnPedestalSetItem?.Invoke(pedestalId, itemId);
        }
        #endregion
        #region "Receive Treasure methods"
        public void Online_Receive_TreasureTrySpawnItems(int propId)
        {
            OnTreasureTrySpawnItem?.Invoke(propId);
        }
        #endregion
        #region "Receive Staff methods"
        public void Online_Receive_Staff_CreateByClient(int playerId, int gender, string staffName)
        {
            Debug.Log("Trying to create staff by client, gender: " + gender);
            //uniqueId = -1
            CreateSpawnStaff(-1, gender, staffName,false, playerId);
        }
        /// <summary>
        /// Unlike the client-request path above, the peer's unique id is kept so both sides refer
        /// to the same staff member.
        /// </summary>
        public void Online_Receive_Staff_CreateNew(int playerId, int uniqueId, int gender, string sName)
        {
            Debug.Log("Trying to create new staff, gender: " + gender);
            CreateSpawnStaff(uniqueId, gender, sName, false, playerId);
        }

        /// <summary>
        /// Uses the same StaffFire routine as local code, with false in its flag argument.
        /// </summary>
        public void Online_Receive_Staff_Fire(int uniqueId)
        {
            StaffFire(uniqueId, false);
        }

        public void Online_Receive_Staff_SetBehaviour(int staffId, int behaviourId, int propId)
        {
            OnStaffSetBehaviour?.Invoke(staffId, behaviourId, propId);
        }

        public void Online_Receive_Staff_FireAll()
        {
            OnStaffFireAll?.Invoke();
        }

        public void Online_Receive_Staff_ChangeJob(int staffId, int jobId)
        {
            // Looks the staff member up by unique id in the world save's hired list, not in scene
            // objects.
            StaffDataSave tempStaff = GetSavedDataWorld.GetListOfStaffHired.Find(x => x.GetUniqueId == staffId);
            if (tempStaff == null)
            {
                //Don't have an error here, cause sometimes,
                //one player can be already done with this staff
                //while the other one isn't done yet...
                return;
            }

            // The job id is cast straight to StaffType without a range check.
            StaffChangeJob(tempStaff, (StaffType)jobId, false);
        }
        #endregion
        #region "Receive Vacancy methods"
        public void Online_Receive_Vacancy_SetTourist(int propId, bool isInside)
        {
            VacancyHouse_ReceiveOnline(propId, isInside);
        }
        #endregion
        #region "Receive Pets methods"
        #region "Pets"
        /// <summary>
        /// Mirrors the animal creation receiver, but the data comes from the pets manager's list
        /// and the spawn goes through CreationSpawnPet.
        /// </summary>
        public void Online_Receive_Pet_Create(int playerId, int uniqueId, int animalType, bool adultAnimal,
                                                                                    string aName, int homePropId)
        {
            PetData aDataTemp = _petsManager.GetPetDataList[animalType];
            if (aDataTemp == null)
            {
                Debug.LogError("ERROR: animal data is null!");
                return;
            }

            StartCoroutine(CreationSpawnPet(uniqueId, aDataTemp, adultAnimal, aName, homePropId, 
                                                                false, playerId));
        }

        /// <summary>
        /// As with animals, a client request carries no unique id or home prop, so -1 is passed for
        /// both, the pet is non-adult and the flag is true.
        /// </summary>
        public void Online_Receive_Pet_CreateByClient(int playerId, int animalType, string aName)
        {
            Debug.Log("Trying to get Pet id: " + animalType);
            PetData aDataTemp = _petsManager.GetPetDataList[animalType];
            if (aDataTemp == null)
            {
                Debug.LogError("ERROR: animal data is null!");
                return;
            }

            StartCoroutine(CreationSpawnPet(-1, aDataTemp, false, aName, -1, true, playerId));
        }

        public void Online_Receive_Pet_Delete(int uniqueId)
        {
            Pet_Delete(uniqueId, false);
        }

        public void Online_Receive_Pet_AiSetRandomWp(int animalUniqueId, Vector3 setPosition)
        {
            OnPetSetPosition?.Invoke(animalUniqueId, setPosition);
        }

        public void Online_Receive_Pet_AiSetSleep(int animalUniqueId, bool willSleep)
        {
            OnPetSetSleep?.Invoke(animalUniqueId, willSleep);
        }

        public void Online_Receive_Pet_IsBusy(int animalUniqueId, bool isBusy)
        {
            OnPetIsBusy?.Invoke(animalUniqueId, isBusy);
        }

        public void Online_Receive_Pet_ChangeName(int animalUniqueId, string newName)
        {
            OnPetChangeName?.Invoke(animalUniqueId, newName);
        }

        /// <summary>
        /// Forwards the happiness amount to the pet with that unique id through OnPetAddHappiness.
        /// </summary>
        public void Online_Receive_AddHappiness(int animalUniqueId, float hapAmount)
        {
            OnPetAddHappiness?.Invoke(animalUniqueId, hapAmount);
        }

        public void Online_Receive_SyncBall(int animalUniqueId, bool toggle)
        {
            OnPetSyncBall?.Invoke(animalUniqueId, toggle);
        }
        #endregion
        #region "Prop Food"
        public void Online_Receive_PropPetAddWater(int propId, float amount)
        {
            OnPropPetAddWater?.Invoke(propId, amount);
        }

        public void Online_Receive_PropPetAddFood(int propId, float amount)
        {
            OnPropPetAddFood?.Invoke(propId, amount);
        }

        public void Online_Receive_PropPetSyncWaterAndFood(int propId, float food, float water)
        {
            OnPropPetSyncFoodAndWater?.Invoke(propId, food, water);
        }
        #endregion
        #endregion
        #endregion
        /// <summary>
        /// Polled keyboard shortcuts for HUD, cursor, time scale and cheat tools; the cheat actions
        /// check IsCheatEnabled, and several also need debugToggle to be on.
        /// </summary>
        private void HandleDebugs()
        {
            // Returns at once when the application is not in play mode, so none of the checks
            // below run.
            if (!Application.isPlaying)
                return;

            //Main UI debug
            if (Input.GetKeyDown(KeyCode.F11))
            {
                playerHud.MainHudToggle();
            }

            if(Input.GetKeyDown(KeyCode.F5))
            {
                CursorToggle(!Cursor.visible, false);
            }

            // Speeding up time is offered only in single player, where changing Time.timeScale
            // does not have to match other players.
            if (!IsMultiplayer)
            {
                if (Input.GetKeyDown(KeyCode.F2))
                {
                    if (debugToggle.isOn && IsCheatEnabled && Time.timeScale > 0f)
                    {
                        // Each F2 press adds one to the time scale, capped at 8: from 1 it goes 2,
                        // 3 and so on up to 8, where it stays. A paused game with scale 0 is never
                        // sped up.
                        Time.timeScale += 1f;
                        if (Time.timeScale > 8f) Time.timeScale = 8f;
                    }
                }
            }

            //These ones are available only on playing or debug mode only
            if (gameState == GameState.Playing || gameState == GameState.DebugMode)
            {
                if(!IsCheatEnabled)
                {
                    // Cheats unlock only while G, J and L are all held together; Input.GetKey
                    // reports held keys, not presses.
                    if(Input.GetKey(KeyCode.G) && Input.GetKey(KeyCode.J) && Input.GetKey(KeyCode.L))
                    {
                        debugTimerToHoldToCheats += Time.deltaTime;
                        // The held time adds up across frames, so the three keys must stay down
                        // for more than 5 seconds in a row.
                        if (debugTimerToHoldToCheats > 5f)
                        {
                            CoreManager.Instance.SetCheatToggle(true);
                            Debug.Log("CHEATS ENABLED!");
                        }
                    }
                    else
                    {
                        // Releasing any of the three keys sets the timer back to zero, so
                        // interrupted holds do not add up.
                        debugTimerToHoldToCheats = 0f;
                    }
                }

                if (Input.GetKeyDown(KeyCode.F1))
                {
                    DebugModeToggle();
                }

                if (Input.GetKeyDown(KeyCode.F3))
                {
                    if (debugToggle.isOn && IsCheatEnabled)
                    {
                        Debug.Log("GameManager: DEBUG: Recovering all player's stats...");
                        RecoverAllPlayerStats();
                    }
                }

                if (Input.GetKeyDown(KeyCode.F6))
                {
                    if (debugToggle.isOn && IsCheatEnabled)
                    {
                        Debug.Log("GameManager: DEBUG: Giving XP to skill");
                        if (!string.IsNullOrEmpty(debugSkillIdInput.text)) DebugGiveXpSkill();
                    }
                }

                if (Input.GetKeyDown(KeyCode.F7))
                {
                    // DebugFreeCamToggle refuses unless the state is Playing, so pressing F7 while
                    // in DebugMode only logs a message.
                    if (IsCheatEnabled) DebugFreeCamToggle();
                }

                if (Input.GetKeyDown(KeyCode.F8))
                {
                    if (IsCheatEnabled)
                    {
                        DebugMaxRelationships();
                    }
                }
            }

            //Check for creatures methods
            if (debugAnimalGrow.isOn != debugAnimalGrowChanged)
            {
                // The cached copy means creaturesManager is told only on the frame the checkbox
                // changes, not every frame; the two toggles below follow the same pattern.
                debugAnimalGrowChanged = debugAnimalGrow.isOn;
                creaturesManager.SetDebugAnimalGrow(debugAnimalGrowChanged);
            }

            if (debugAnimalItemFast.isOn != debugAnimalItemFastChanged)
            {
                debugAnimalItemFastChanged = debugAnimalItemFast.isOn;
                creaturesManager.SetDebugFastItemGrow(debugAnimalItemFastChanged);
            }

            if (debugCowGiveMilkFast.isOn != debugCowGiveMilkFastChanged)
            {
                debugCowGiveMilkFastChanged = debugCowGiveMilkFast.isOn;
                creaturesManager.SetDebugMilkFast(debugCowGiveMilkFastChanged);
            }
        }

        /// <summary>
        /// Without cheats, only the core message panel flips; the debug window, game state and
        /// cursor stay as they are.
        /// </summary>
        private void DebugModeToggle()
        {
            if (IsCheatEnabled)
            {
                Online_UpdateDebugUi();
                debugUiWindow.SetActive(!debugUiWindow.activeSelf);
                // Playing becomes DebugMode, and any other state, DebugMode included, becomes
                // Playing.
                SetGameState(gameState == GameState.Playing ? GameState.DebugMode : GameState.Playing);
                CursorToggle();
            }

            debugCoreMessages.SetActive(!debugCoreMessages.activeSelf);
        }

        public void DebugCustomSave()
        {
            Debug.Log("GameManager: Saving game by DEBUG!");
            Game_Save(true);
        }

        public void DebugCreateItem()
        {
            // Both fields are parsed as integers; a quantity of zero or less returns before
            // anything is created.
            int itemId = int.Parse(debugItemInput.text);
            int itemQty = int.Parse(debugItemQtyInput.text);
            if (itemQty <= 0) return;

            // Valid ids run from 0 to GetQtyOfItems minus one; with 300 item types, id 300 is
            // refused here.
            if(ItemManager.Instance.GetQtyOfItems <= itemId)
            {
                Debug.Log("GameManager: Wrong ITEM ID");
                return;
            }

            ItemData itemCustom = ItemManager.Instance.GetItemDataById(itemId);
            // The item is placed at the local player's position and given its data's base
            // resistance.
            CreateItemInScene(itemCustom, localPlayerController.transform.position, itemQty, true, 
                                            itemCustom.GetBaseResistance, true);
        }

        private void DebugGiveXpSkill()
        {
            int id = int.Parse(debugSkillIdInput.text);
            // Only ids 0 to 9 are cast to SkillType, and each valid press grants a fixed 50 XP.
            if (id >= 0 && id <= 9)
            {
                PlayerAddXpPoints(50, (SkillType)id);
            }
        }

        /// <summary>
        /// The parsed number goes through as is, so a negative entry is passed to
        /// PlayerAddOrRemoveCoins as a negative amount.
        /// </summary>
        public void DebugGiveCoins()
        {
            int coins = int.Parse(debugCoinsInput.text);
            PlayerAddOrRemoveCoins(coins, FinanceTransaction.IncomeMisc);
        }

        public void DebugGenerateRandomQuest()
        {
            Quest_Random_Generate();
        }

        public void DebugCreateQuestById()
        {
            // Debug quest creation is refused while a new story is running.
            if (MyScripts.GameCore.CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.LogError("Can't create quest by debug, because it is in a new story.");
                return;
            }
            
            int id = int.Parse(debugQuestById.text);
            int phase = int.Parse(debugQuestByIdPhase.text);
            // Only ids whose quest type is OpenQuest are accepted; any other type logs an error
            // and creates nothing.
            if (QuestManager.Instance.GetQuestBasedOnId(id).GetQuestType != QuestType.OpenQuest)
            {
                Debug.LogError("ERROR: this is not an OPEN quest valid ID!");
                return;
            }

            // Closes the debug window and restores the game state before the quest is activated.
            DebugModeToggle();
            Debug.Log("DEBUG: open quest by ID created. Make sure you had ONE interaction with the NPC before.");
            Quest_ActivateQuest(Online_MyPlayerId, id, phase, -1, false, false, false, false, true);
        }

        public void Debug_SolveBridge()
        {
            StartCoroutine(Quest_CompleteQuest(3, false));
        }

        public void Debug_SolvePierQuest()
        {
            StartCoroutine(Quest_CompleteQuest(2, false));
        }

        public void Debug_BuyBoat()
        {
            TradeBuyBoat(_debugBoatToBuy, true);
        }
        
        public void DebugForceRainOrSnow()
        {
            timeWeatherManager.WeatherStartOrStop(1);
        }

        public void DebugForceStopWeather()
        {
            timeWeatherManager.WeatherStartOrStop(2);
        }

        /// <summary>
        /// Flips debugFreeCamera and passes the new value to the player controller, so pressing F7
        /// twice returns to the normal camera.
        /// </summary>
        private void DebugFreeCamToggle()
        {
            if (gameState != GameState.Playing)
            {
                Debug.Log("Free cam can only be activated if GameState = Playing!");
                return;
            }

            debugFreeCamera = !debugFreeCamera;
            localPlayerController.DebugFreeCam(debugFreeCamera);
        }

        public void DebugDeleteAllAnimals()
        {
            Animal_DeleteAllAnimals();
        }

        public void DebugRandomizeCharVisual()
        {
            // Random.Range with integers never returns the upper bound, so the first two arguments
            // are 0 to 1 and 0 to 7, and the colours come from indices 0 to 3 and 0 to 8 of the
            // colour options.
            localPlayerController.SetupCharacter(
                UnityEngine.Random.Range(0, 2),
                UnityEngine.Random.Range(0, 8),
                PlayerManager.Instance.GetColorFullOptions[UnityEngine.Random.Range(0, 4)],
                PlayerManager.Instance.GetColorFullOptions[UnityEngine.Random.Range(0, 9)]
            );
        }

        public void DebugCharVisualToggle()
        {
            playerCharacterHandler.CharacterGraphicsToggle(
                !playerCharacterHandler.GetGraphicsRoot.activeSelf
            );
        }

        public void DebugFpsToggle()
        {
            debugFpsWindow.SetActive(!debugFpsWindow.activeSelf);
        }

        public void DebugGiveRndBadStatBuffer()
        {
            // Picks a PlayerBuffs value from 1 to 3 and a second argument from 5 to 9, since the
            // integer upper bounds are excluded.
            PlayerUpdateBuff(
                (PlayerBuffs)UnityEngine.Random.Range(1, 4),
                UnityEngine.Random.Range(5, 10)
                );
        }

        public void DebugMultiplayerStatsToggle()
        {
            _multiplayerStats.ToggleStats();
        }

        public void DebugResetRelationships()
        {
            Debug.Log("DEBUG: All relationships were reset!");
            GetSavedDataWorld.NpcResetRelationships();
        }

        public void DebugMaxRelationships()
        {
            Debug.Log("DEBUG: All relationships were reset!");
            // Sets every NPC relationship through the world save's NpcMaxRelationships.
            GetSavedDataWorld.NpcMaxRelationships();
        }

        public void DebugResetAllSideQuests()
        {
            Debug.Log("DEBUG: All side quests were reset!");
            GetSavedDataWorld.QuestsResetAllSides();
        }

        public void DebugActivateTreasurePlace()
        {
            Debug.Log("DEBUG: activating a treasure place...");
            _treasurePlaceManager.ActivateRandomTreasurePlace();
        }

        /// <summary>
        /// The debug window is closed first, then sailing starts toward the given island id with 0
        /// for both float arguments and false for the flag.
        /// </summary>
        public void Debug_Teleport(int islandId)
        {
            DebugModeToggle();
            StartCoroutine(
                SailingStart(islandId, 0f, 0f,false)
                );
        }

        public void Debug_ResetAchievements()
        {
            AchievementsManager.Instance.ResetAllAchievements();
        }

        public void Debug_CompleteQuestPhase()
        {
            // Quest id 0 is used in single player and 23 in multiplayer.
            int id = 0;
            if (IsMultiplayer) id = 23;
            
            int currentPhase = Quest_GetCurrentPhase(id);
            // A current phase of -1 means the quest has no running phase, so nothing is finished.
            if (currentPhase == -1) return;
            
            Debug.Log("DEBUG: completing main quest phase for quest id " + id + " and phase " + currentPhase);
            // Passes the phase after the current one, so a quest at phase 2 gets 3.
            Quest_FinishPhase(id, currentPhase + 1, true);
        }

        public void Debug_QuestResetOne()
        {
            // Picks the quest id and passes the next phase in the same way as
            // Debug_CompleteQuestPhase.
            int id = 0;
            if (IsMultiplayer) id = 23;
            
            int currentPhase = Quest_GetCurrentPhase(id);
            if (currentPhase == -1) return;
            
            Debug.Log("DEBUG: completing main quest phase for quest id " + id + " and phase " + currentPhase);
            Quest_FinishPhase(id, currentPhase + 1, true);
        }

        public void Debug_ToggleVersionText()
        {
            CoreManager.Instance.GameVersionTextToggle();
        }

        #region "Banking"
        /// <summary>
        /// Stores the interacted prop so Banking_Close can release it, which means Close must
        /// follow Open for the same prop.
        /// </summary>
        public void Banking_Open(InteractionHandler propTemp)
        {
            _tempBankingPropInteracted = propTemp;
            _tempBankingPropInteracted.GetPropComponentBanking.SetUsing(true);

            // Interest is applied only here, when the window opens, so days pile up in the counter
            // until the next visit.
            if (GetSavedDataPlayer.GetBankDaysPassed > 0)
            {
                // The counter goes back to zero right after the new balance is stored, so the same
                // days are not compounded twice.
                int newBalance = Banking_CalculateRates();
                GetSavedDataPlayer.SetBankCoinsDeposited = newBalance;
                GetSavedDataPlayer.SetBankDaysPassed = 0;
            }

            playerHud.Banking_MainWindowToggle(true);
            SetGameState(GameState.BankingWindow);
            // Opening passes true to Game_ChangeTimeScale, and Banking_Close calls it with no
            // argument to undo that.
            Game_ChangeTimeScale(true);
            // Marks the prop busy for other players, using its owned id or scenery id.
            Online_PropIsBusy(propTemp.GetOwnedIdOrSceneryId, true);
        }

        /// <summary>
        /// Releases the prop, HUD, state and busy flag that Banking_Open set, then clears the
        /// stored prop, so a second Close without a new Open has no prop to release.
        /// </summary>
        public void Banking_Close()
        {
            _tempBankingPropInteracted.GetPropComponentBanking.SetUsing(false);
            playerHud.Banking_MainWindowToggle(false);

            SetGameState(GameState.Playing);
            Game_ChangeTimeScale();
            Online_PropIsBusy(_tempBankingPropInteracted.GetOwnedIdOrSceneryId, false);
            _tempBankingPropInteracted = null;
        }

        public void Banking_AddCoins(int mode, int qty)
        {
            // Mode 0 deposits: the coins are taken from the player and added to the bank balance.
            // Any other mode withdraws.
            if (mode == 0)
            {
                PlayerAddOrRemoveCoins(qty * -1, FinanceTransaction.DebitMisc);
                GetSavedDataPlayer.SetBankCoinsDeposited = GetSavedDataPlayer.GetBankCoinsDeposited + qty;

                return;
            }

            // A withdrawal adds the coins to the player first and then lowers the deposit by the
            // same amount.
            PlayerAddOrRemoveCoins(qty, FinanceTransaction.IncomeMisc);
            GetSavedDataPlayer.SetBankCoinsDeposited = GetSavedDataPlayer.GetBankCoinsDeposited - qty;

            // If the deposit falls below zero after a withdrawal, it is logged and set to zero;
            // the coins already given are not taken back.
            if (GetSavedDataPlayer.GetBankCoinsDeposited < 0)
            {
                Debug.LogError("ERROR: somehow, withdraw left bank with negative value!");
                GetSavedDataPlayer.SetBankCoinsDeposited = 0;
            }
        }

        /// <summary>
        /// Compounds the stored deposit once for each counted day at _bankingDayRates and rounds to
        /// the nearest coin.
        /// </summary>
        private int Banking_CalculateRates()
        {
            float newBalance = GetSavedDataPlayer.GetBankCoinsDeposited;
            for (int i = 0; i < GetSavedDataPlayer.GetBankDaysPassed; i++)
            {
                // Each day adds that day's interest to the running balance: with 1000 coins at a
                // rate of 0.01 over 3 days, the balance goes 1010, 1020.1, 1030.301, and rounding
                // gives 1030.
                newBalance += newBalance * _bankingDayRates;
            }
            Debug.Log("Banking amount updated: " + newBalance);
            // The running balance is a float, so Mathf.Round picks the nearest whole coin before
            // the cast to int.
            return (int)Mathf.Round(newBalance);
        }

        private void Banking_IncreaseDaysPassed()
        {
            // Each call adds one day to the counter that Banking_Open compounds and then resets.
            GetSavedDataPlayer.SetBankDaysPassed = GetSavedDataPlayer.GetBankDaysPassed + 1;
        }
        #endregion
        #region "Wedding"
        public bool IsPlayerWaitingForWedding()
        {
            return GetSavedDataPlayer.IsWaitingWedding;
        }

        public bool IsPlayerMarried()
        {
            return GetSavedDataPlayer.IsMarried;
        }

        public Transform GetMarriedNpcSpawnPoint => _marriedNpcSpawnPoint;

        public bool Wedding_CheckPossibleNpc(CharacterIds npcId)
        {
            // An NPC can be proposed to only when its relationship level passes the check against
            // _weddingMinRelLevel in the world save.
            return GetSavedDataWorld.NpcCheckRelationshipLevel(npcId, _weddingMinRelLevel);
        }

        public void Wedding_ShowProposalConfirmation(NpcController npcToPropose)
        {
            // The chat icon is cleared before the confirmation window opens.
            ChatIconSet(0, null);
            // The NPC is kept so Wedding_ConfirmProposal can act on it; Confirm needs this method
            // to have run first.
            _weddingTemporaryNpc = npcToPropose;

            SetGameState(GameState.WeddingCheckWindow);
            playerHud.Wedding_WindowToggle(true);
            Game_ChangeTimeScale(true);
        }

        public void Wedding_ConfirmProposal()
        {
            playerHud.Wedding_WindowToggle(false);
            // The waiting flag and the chosen NPC are saved before the chat starts, so the
            // proposal is stored even if the chat is cut short.
            GetSavedDataPlayer.SetIsWaitingWedding = true;
            GetSavedDataPlayer.SetMarriedToNpc = _weddingTemporaryNpc.GetNpcIdType;
            Game_ChangeTimeScale();

            NpcInteractionResult response = NpcInteractionResult.WeddingProposal_Yes;
            Debug.Log("Player started to chat with NPC - " + _weddingTemporaryNpc.GetNpcIdType +
                      ", " + response);
            // The chat phases come from the NPC's chat data for the WeddingProposal_Yes result,
            // and the NPC itself is also passed to the coroutine.
            StartCoroutine(ChatStartWithNpc(_weddingTemporaryNpc.GetNpcIdType,
                                            _weddingTemporaryNpc.ChatGetChatDataOnInteraction(response)
                                                                .GetChatPhases,
                                            true, _weddingTemporaryNpc));
            _weddingTemporaryNpc.ChatStartWithPlayer(localPlayerController.transform.position, 
                                            true);
            // Marks that the proposal chat is running; Wedding_PrepareCalendar clears it again.
            _weddingChatCheck = true;
        }

        /// <summary>
        /// Undoes what Wedding_ShowProposalConfirmation set up without changing any saved data; the
        /// stored NPC is left in place.
        /// </summary>
        public void Wedding_CancelProposal()
        {
            Game_ChangeTimeScale();
            SetGameState(GameState.Playing);
            playerHud.Wedding_WindowToggle(false);
        }

        /// <summary>
        /// Opens the date picker and clears the proposal chat flag, slowing time again with the
        /// same call the other windows use.
        /// </summary>
        private void Wedding_PrepareCalendar()
        {
            SetGameState(GameState.WeddingCalendarWindow);
            playerHud.Wedding_CalendarToggle(true);
            _weddingChatCheck = false;
            Game_ChangeTimeScale(true);
        }

        public void Wedding_ConfirmDate(int month, int day)
        {
            // One unit of item 387 is removed from the inventory when the date is confirmed.
            InventoryTryDeleteItem(387, 1, false);
            Debug.Log("Player confirmed wedding date, month: " + month + ", day: " + day);
            // The month and day are stored as given, with no check here that they form a valid
            // date.
            GetSavedDataPlayer.SetWeddingMonth = month;
            GetSavedDataPlayer.SetWeddingDay = day;
            SetGameState(GameState.Playing);
            Game_ChangeTimeScale();
        }

        public void Wedding_Finish()
        {
            // Sets married and clears waiting, so after the wedding both checks above report the
            // new status.
            GetSavedDataPlayer.SetIsMarried = true;
            GetSavedDataPlayer.SetIsWaitingWedding = false;
            npcManager.MarriedNpcCheck(npcManager.GetNpcController(GetSavedDataPlayer.GetMarriedToNpc));
        }
        #endregion
        #region "Game Event"
        public void GameEventSetPrepare()
        {
            SetGameState(GameState.GameEventPrepare);
        }

        /// <summary>
        /// Pauses or resumes only the time and weather simulation, through timeWeatherManager,
        /// without touching the game state.
        /// </summary>
        public void GameEventPauseTimeSimulation(bool toggle)
        {
            timeWeatherManager.SetSimulationPause(toggle);
        }
        #endregion
    }
}
