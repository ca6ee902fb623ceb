/*
 * Runs the day-to-day gameplay rules on one shared controller: it ends festival events and sends
 * the player home, pays holiday-house rent and rolls guest arrivals and departures, books every
 * coin change into the daily finance log, and fills museum pedestals. It also shows one-time tab
 * tutorials, repairs, refuels and spawns vehicles, runs boat and airship trips, and handles farm
 * animals. Most flows open a window by calling SetGameState plus CursorToggle(true), then close it
 * by going back to GameState.Playing with the cursor off. In multiplayer, the master client
 * decides random and id-granting outcomes, and the matching Online_* call copies each local change
 * to the other players.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.Creatures;
using UnityEngine;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameCharacter;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.Achievements;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary> 中 MANAGER and CONTROLLER scripts for the game! This is the main script for the game. </summary>
    public partial class GameManager : JokerBehaviour
    {
        /// <summary> ■ GameEvents behaviour </summary>

        public void GameEventFinishedPreparation(AudioClip music)
        {
            // Fades the music over to the clip the event has supplied, as a coroutine, so the
            // method returns at once.
            StartCoroutine(Game_AudioMusicSmoothChange(true, music));
        }

        public void GameEventCarryOn()
        {
            // Gives control back to the player during an event without ending the event.
            SetGameState(GameState.Playing);
        }
        
        public void GameEventFinishForTheDay()
        {
            // The festival stat is counted on each call, before any check on the network side, so
            // each press adds one visit.
            PlayerAddNewStats(PlayerStat.FestivalsVisited, 1);
            // In multiplayer the finish is only requested here, and the event does not close until
            // the match answers. Single player skips the wait and finishes at once, after the
            // state has already moved to GameEventFinishing.
            if (IsMultiplayer)
            {
                _multiplayerMatch.Send_GameEvent_TryToFinish();
                SetGameState(GameState.GameEventFinishing);
            }
            else
            {
                SetGameState(GameState.GameEventFinishing);
                GameEventFinishExecute();
            }
        }

        public void GameEventFinishExecute()
        {
            // This is the point where both the single-player path and the multiplayer reply start
            // the actual close of the event.
            _gameEventsManager.PrepareToFinishEvent();
        }

        public IEnumerator GameEventMovePlayerBack()
        {
            // Waits until the island scene has fully loaded, because the spawn point, player move
            // and camera move below all need it.
            yield return StartCoroutine(Game_RunTransitionScene(WorldScenesAndPoints.PlayerIsland, 1));
            // Passing null as the clip lets the music fade back to the default track, as the
            // sailing trip also does.
            StartCoroutine(Game_AudioMusicSmoothChange(true, null));
            GameEventPauseTimeSimulation(false);
            ChatIconSet(0);
            // Always uses spawn entry 0, point 1, whatever scene the event took place in.
            Transform playerSpawn = playerSpawnList[0].SpawnPointsTransform[1];
            if (IsMultiplayer)
            {
                if (!IsMasterClient)
                {
                    // A non-master client is placed one unit back along -Z from the point the
                    // master client uses, so the two players do not stand on the same spot.
                    localPlayerController.MovePlayerToPosition(playerSpawn.position - Vector3.forward);
                }
                else
                {
                    localPlayerController.MovePlayerToPosition(playerSpawn.position);
                }
            }
            else
            {
                localPlayerController.MovePlayerToPosition(playerSpawn.position);
            }

            // The camera is moved after the player so that it lands on the new position, not the
            // old one.
            CameraController.Instance.MoveToPosition(localPlayerController.transform.position);
            SetGameState(GameState.Playing);
        }

        /// <summary> ■ Vacancy House behaviour </summary>
        
        private void VacancyHouse_Run()
        {
            // Only the master client (or a single player) rolls rent and guests. Other clients get
            // the result through VacancyHouse_ReceiveOnline.
            if (IsMultiplayer && !IsMasterClient) return;
            // Works on every created prop marked as a vacancy house. An empty list pays nothing
            // and rolls nothing.
            var rentedHouses = GetSavedDataWorld.GetListOfPropsCreated.FindAll(x => x.IsVacancyHouse);
            var dayEarnings = 0;
            // Rent is added up before any guest moves in or out, so a guest who arrives this run
            // pays from the next run onward. Example: 3 occupied houses with a rent of 50 make 150
            // coins.
            for (var i = 0; i < rentedHouses.Count; i++)
            {
                if (!rentedHouses[i].IsGuestInside) continue;
                dayEarnings += _vacancyHouseManager.GetRentPayment;
            }

            if (dayEarnings > 0)
            {
                // Booked as IncomeRents, so the sum goes into the daily finance log and counts
                // toward the coins achievement.
                PlayerAddOrRemoveCoins(dayEarnings, FinanceTransaction.IncomeRents);
                if (lastWorldScenePoint == WorldScenesAndPoints.PlayerIsland)
                {
                    // The trade sound plays only while the player is on their own island, but the
                    // coins are paid wherever the player is.
                    playerHud.AudioTradePlay();
                }
            }

            for (var i = 0; i < rentedHouses.Count; i++)
            {
                if (!rentedHouses[i].IsGuestInside)
                {
                    // Random.Range with int bounds gives 0 to 99, so a chance of 30 succeeds on 30
                    // of 100 values. A chance of 0 never succeeds, and a chance of 100 or more
                    // always does.
                    if (Random.Range(0, 100) < _vacancyHouseManager.GetChanceToRent)
                    {
                        rentedHouses[i].SetGuestInsideVacancyHouse(true);
                        // Each change of occupancy is sent by its owned id, so other clients
                        // update the same house.
                        Online_Vacancy_SetTourist(rentedHouses[i].GetOwnedId, true);
                    }
                }
                else
                {
                    if (Random.Range(0, 100) < _vacancyHouseManager.GetChanceToLeave)
                    {
                        rentedHouses[i].SetGuestInsideVacancyHouse(false);
                        Online_Vacancy_SetTourist(rentedHouses[i].GetOwnedId, false);
                    }
                }
            }
            
            // Runs after all occupancy changes so it sees the final state of this run.
            _vacancyHouseManager.VacancyHouseCheck();
        }

        /// <summary>
        /// Applies one house's occupancy as received from the master client. Only the first prop
        /// with that owned id is changed, and nothing happens if no prop matches.
        /// </summary>
        private void VacancyHouse_ReceiveOnline(int propId, bool isInside)
        {
            var rentedHouses = GetSavedDataWorld.GetListOfPropsCreated.FindAll(x => x.IsVacancyHouse);
            for (var i = 0; i < rentedHouses.Count; i++)
            {
                if (rentedHouses[i].GetOwnedId != propId) continue;
                rentedHouses[i].SetGuestInsideVacancyHouse(isInside);
                break;
            }
            // This check runs even when no house matched the id.
            _vacancyHouseManager.VacancyHouseCheck();
        }

        /// <summary> ■ House Upgrade </summary>
        
        public void HouseUpgrade_Toggle(bool toggle)
        {
            // The same flag opens or closes the window, sets the matching state and shows or hides
            // the cursor, so all three always stay in step.
            PlayerHouseManager.Instance.UiUpgradeWindowToggle(toggle);
            if (toggle)
            {
                SetGameState(GameState.HouseUpgradeWindow);
            }
            else
            {
                SetGameState(GameState.Playing);
            }
            CursorToggle(toggle);
        }

        /// <summary> ■ PLAYER STATUS </summary>
        
        public void PlayerAddOrRemoveCoins(int coinsAmount, FinanceTransaction tType)
        {
            // Only the three debit types are forced to a negative amount. Every other type keeps
            // the sign of the caller's value, so an income booked with a negative amount still
            // removes coins.
            switch (tType)
            {
                case FinanceTransaction.DebitMisc:
                case FinanceTransaction.DebitStaff:
                case FinanceTransaction.DebitTaxes:
                    //we make sure here that the amount is a debit and not a credit 
                    //(if 'debit' has the name on the code, but the amount is positive, 
                    //we make it negative)
                    if (coinsAmount > 0) coinsAmount *= -1;
                    break;
            }
            // The balance and the daily finance log both get the same signed amount, so the log
            // always matches the wallet.
            playerCharacterData.AddOrRemoveCoins(coinsAmount);
            GetSavedDataWorld.AddFinanceDailyTransaction(tType, coinsAmount);
            
            //add special achievement progress
            if (coinsAmount > 0)
            {
                // Only gains count toward the coins achievement. Zero and losses are skipped.
                AchievementsManager.Instance.AddCoinsCollected(coinsAmount);
            }
        }
        
        private void PlayerAddOrRemoveCoinsPercent(float percentage, FinanceTransaction tType)
        {
            // Takes a share of the current balance, rounded to the nearest coin. Example: 1000
            // coins at 15 gives 150, and with DebitTaxes the call below turns that into -150. Any
            // other type adds the 150 instead.
            var amountToRemove = Mathf.RoundToInt(playerCharacterData.GetCoins * (percentage / 100));
            PlayerAddOrRemoveCoins(amountToRemove, tType);
        }

        public void PlayerFinanceResetDaily()
        {
            // Clears the daily finance totals in the world save. The monthly and yearly versions
            // below do the same for their periods.
            GetSavedDataWorld.ResetFinanceDaily();
        }

        public void PlayerFinanceResetMonthly()
        {
            GetSavedDataWorld.ResetFinanceMonthly();
        }

        public void PlayerFinanceResetYearly()
        {
            GetSavedDataWorld.ResetFinanceYearly();
        }

        public void PlayerDropCoins(int amount)
        {
            // The coins first leave the wallet as a negative DebitMisc entry. Then a coin pickup
            // of the same positive amount is spawned at the player's feet.
            PlayerAddOrRemoveCoins(amount, FinanceTransaction.DebitMisc);
            CreateItemInScene(_itemAsCoinsToDrop, localPlayerController.transform.position, amount, true);
        }

        /// <summary> Finance Mode </summary>
        
        private void UpdateStaffCostsDaily()
        {
            var staffList = GetSavedDataWorld.GetListOfStaffHired;
            // Adds up the salary of each hired staff member, looked up by the member's staff type
            // used as an array index. Example: two staff paid 40 and 60 make 100. An empty list
            // makes 0.
            _financeStaffDailyDebit = staffList.Sum(t => StaffManager.Instance.GetStaffSalaries[(int)t.GetStaffType]);
            // The total is kept positive in the field for display, but saved as a negative number,
            // because it is a cost.
            GetSavedDataWorld.SetFinanceDailyForStaff(_financeStaffDailyDebit * -1);
        }
        /// <summary>
        /// The last value worked out by UpdateStaffCostsDaily, or the field's earlier value if that
        /// method has not run.
        /// </summary>
        public int GetFinanceStaffDailyDebit => _financeStaffDailyDebit;

        /// <summary> ■ PEDESTAL SYSTEM </summary>

        public int Pedestal_GetSavedItemFromId(int pedestalId)
        {
            // Returns the item id stored for the first pedestal slot that matches, or -1 when
            // there is none. If reading the list throws, the pedestal save data is prepared and -1
            // is returned.
            try
            {
                for (var i = 0; i < GetSavedDataWorld.GetListOfPedestals.Count; i++)
                {
                    var ped = GetSavedDataWorld.GetListOfPedestals[i];
                    if (ped.GetSlotIdSaved == pedestalId)
                    {
                        return ped.GetItemIdSaved;
                    }
                }
            }
            catch
            {
                GetSavedDataWorld.Pedestal_Prepare();
            }
            return -1;
        }
        
        private void Pedestal_SetSavedItem(int pedestalId, int itemId)
        {
            // Writes the pedestal's slot and item pair into the world save.
            GetSavedDataWorld.Pedestal_AddIntoSave(pedestalId, itemId);
        }

        public void Pedestal_PromptToAddItem(int pedestalId, int itemId, PropComponentPedestal prop)
        {
            // The three temp fields carry the choice until the player confirms or cancels in the
            // prompt.
            _tempPedestalId = pedestalId;
            _tempPedestalItemId = itemId;
            _tempPropPedestalScript = prop;
            CursorToggle(true);
            playerHud.PedestalShowPrompt();
            SetGameState(GameState.PedestalWindow);
            if (IsMultiplayer)
            {
                // Marks the pedestal busy for other players while this prompt is open.
                Online_PedestalIsBusy(pedestalId, true);
            }
        }

        public void Pedestal_CancelAddingItem()
        {
            // Clears the busy mark, hides the cursor and goes back to Playing. The confirm path
            // runs this too, so closing always happens the same way.
            if (IsMultiplayer)
            {
                Online_PedestalIsBusy(_tempPedestalId, false);
            }
            CursorToggle(false);
            SetGameState(GameState.Playing);
        }
        
        public void Pedestal_ConfirmAddItem()
        {
            // The window is closed first, so it also closes when the item can't be taken.
            Pedestal_CancelAddingItem();

            // Stops if any temp field was never filled. The fields are not reset afterwards, so
            // they keep the last prompt's values.
            if (_tempPedestalId == -1 || _tempPedestalItemId == -1 || _tempPropPedestalScript == null) return;
            // The item is saved, announced and sent online only if one copy could be taken from
            // the inventory.
            if (InventoryTryDeleteItem(_tempPedestalItemId, 1))
            {
                Pedestal_SetSavedItem(_tempPedestalId, _tempPedestalItemId);
                OnPedestalSetItem?.Invoke(_tempPedestalId, _tempPedestalItemId);
                if (IsMultiplayer)
                {
                    Online_PedestalSetItem(_tempPedestalId, _tempPedestalItemId);
                }
            }
            // Runs the museum check even when no item was placed.
            Pedestal_CheckIfCollectedAll();
        }

        private void Pedestal_CheckIfCollectedAll()
        {
            // Passes only the number of saved pedestal entries. The achievement logic decides what
            // that number means.
            AchievementsManager.Instance.CheckMuseumItems(GetSavedDataWorld.GetListOfPedestals.Count);
        }

        /// <summary> ■ Treasures Behaviours </summary>

        public void Treasure_CouldNotActivateMap()
        {
            // The map could not be used, so play goes on and the can't-use sound plays.
            Debug.Log("Could not activate map!");
            SetGameState(GameState.Playing);
            playerHud.GetAudioItemCantUse.Play();
        }

        public void Treasure_ActivatedMap()
        {
            Debug.Log("Map activated!");
            SetGameState(GameState.Playing);
        }
        
        /// <summary> ■ NEW TUTORIAL WINDOW </summary>

        public void TutorialNew_PauseGameToggle(bool toggle)
        {
            // The same flag changes the time scale and moves into the tutorial state. When
            // closing, it goes back to whatever state was stored as the previous one, not always
            // to Playing.
            Game_ChangeTimeScale(toggle);
            SetGameState(toggle ? GameState.InNewTutorial : _previousGameState);
        }

        public void TutorialNew_ResetAll()
        {
            Debug.Log("All tutorials reset!");
            // Clears every saved tutorial flag, so the tab tutorials can show again.
            GetSavedDataWorld.ResetAllTutorials();
        }
        
        /// <summary>
        /// When the given tab state has a tutorial that is not done yet, its messages are shown,
        /// the tutorial is saved as done and true is returned. Otherwise false is returned. Marking
        /// it done right away means each tab tutorial shows only once per world save.
        /// </summary>
        private bool Tutorial_CheckTabsForTutorials(GameState gState)
        {
            if (!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Quests)
                && gState == GameState.QuestsMode)
            {
                // The first message shown in each group turns on the background, and the later
                // ones go without it, added from the highest-numbered message down.
                Tutorial_ShowDirectMsg("quests_1", true);
                Tutorial_ShowDirectMsg("quests_0", false);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Quests);
                return true;
            }
            else if (!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Stats) 
                     && gState == GameState.StatsMode)
            {
                Tutorial_ShowDirectMsg("stats_2", true);
                Tutorial_ShowDirectMsg("stats_1", false);
                Tutorial_ShowDirectMsg("stats_0", false);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Stats);
                return true;
            }
            else if (!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Inventory) 
                     && gState == GameState.InventoryMode)
            {
                Tutorial_ShowDirectMsg("items_2", true);
                Tutorial_ShowDirectMsg("items_1", false);
                Tutorial_ShowDirectMsg("items_0", false);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Inventory);
                return true;
            }
            else if (!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Skills) 
                     && gState == GameState.SkillsMode)
            {
                Tutorial_ShowDirectMsg("skills_0", true);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Skills);
                return true;
            }
            else if (!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Messages) 
                     && gState == GameState.MessagesMode)
            {
                Tutorial_ShowDirectMsg("messages_0", true);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Messages);
                return true;
            }
            else if (!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Map) 
                     && gState == GameState.MapMode)
            {
                Tutorial_ShowDirectMsg("map_0", true);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Map);
                return true;
            }
            else if (!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Calendar) 
                     && gState == GameState.CalendarMode)
            {
                Tutorial_ShowDirectMsg("calendar_0", true);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Calendar);
                return true;
            }
            else if(!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Diary) 
                    && gState == GameState.DiaryMode)
            {
                Tutorial_ShowDirectMsg("diary_0", true);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Diary);
                return true;
            }
            else if(!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Npcs) 
                    && gState == GameState.RelationshipMode)
            {
                Tutorial_ShowDirectMsg("npcs_0", true);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Npcs);
                return true;
            }
            else if (!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.Tab_Finance) 
                     && gState == GameState.FinanceMode)
            {
                Tutorial_ShowDirectMsg("finance_0", true);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.Tab_Finance);
                return true;
            }
            else if(!GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(TutorialType.StaffSystem) 
                    && gState == GameState.StaffWindowMode)
            {
                Tutorial_ShowDirectMsg("staff_0", true);
                GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(TutorialType.StaffSystem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queues the message. DirectMsg types are never saved as done, so they can show again,
        /// while every other type is saved at once.
        /// </summary>
        public void Tutorial_SendMsgToShow(string msgId, TutorialType tType)
        {
            tutorialManager.AddTutorialMessage(msgId);
            if(tType == TutorialType.DirectMsg) return;
            GetSavedDataWorld.GetTutorialSaveData.AddTutorialSaved(tType);
        }

        public void Tutorial_PauseGameAndShow()
        {
            // Opens the tutorial state with the cursor shown. Tutorial_Close is the matching call
            // that ends it.
            SetGameState(GameState.TutorialVisible);
            CursorToggle(true);
        }

        public void Tutorial_Close(bool wasShowingDirectMsg)
        {
            // Closing a direct message leaves the state and cursor alone, because direct messages
            // do not set the tutorial state on their way in.
            if(wasShowingDirectMsg) return;
            SetGameState(GameState.Playing);
            CursorToggle(false);
        }

        private void Tutorial_ShowDirectMsg(string msgId, bool showBackground)
        {
            tutorialManager.ShowDirectTutorialMsg(msgId, showBackground);
        }

        /// <summary>
        /// True while the tutorial manager has any message open, or while the new-style tutorial
        /// state is active.
        /// </summary>
        public bool IsAnyTutorialOpen => tutorialManager.IsAnyTutorialOpen || GetGameState == GameState.InNewTutorial;

        /// <summary> VEHICLE SYSTEM </summary>
        
        private void VehicleLoadPlayerBoat()
        {
            // Hides every pier boat first, so at most one stays visible afterward.
            for (var i = 0; i < boatsAtThePier.Length; i++)
            {
                boatsAtThePier[i].SetActive(false);
            }
            var boatInv = GetSavedDataWorld.VehicleGetBoat();
            // Without a saved boat, the pier stays empty.
            if (boatInv == null) return;
            // The saved boat's array id chooses which pier model to show, so it must be a valid
            // index into boatsAtThePier.
            boatsAtThePier[boatInv.GetBoatArrayId].SetActive(true);
        }
        
        public void VehicleInteract(bool isAirship)
        {
            // The airship has no saved vehicle, so the window gets null for it.
            playerHud.SailingPrepareWindow( isAirship ? null : GetSavedDataWorld.VehicleGetBoat(), isAirship );
            playerHud.GetAudioInventoryOpen.Play();
            SetGameState(GameState.SailingMenu);
            CursorToggle(true);
            // Opens the world map together with the sailing menu so a destination can be picked.
            WorldMapToggle();
        }

        public void VehicleRepair(VehicleSaveData vehicle)
        {
            // A repair uses up one repair kit. Without one the vehicle is left as it is and the
            // HUD reports that no kit was found.
            if (InventoryTryDeleteItem(vehicleRepairKitId, 1))
            {
                vehicle.RepairVehicle();
                playerHud.VehicleRepaired(vehicle.GetVehicleType);
            }
            else
            {
                playerHud.VehicleNoRepairKit(vehicle.GetVehicleType);
            }
        }

        public void VehicleRefuel(VehicleSaveData vehicle)
        {
            // A refuel uses up one fuel item, in the same way as a repair uses a kit.
            if (InventoryTryDeleteItem(vehicleFuelId, 1))
            {
                vehicle.RefuelVehicle();
                playerHud.VehicleRefueled(vehicle.GetVehicleType);
            }
            else
            {
                playerHud.VehicleNoFuel(vehicle.GetVehicleType);
            }
        }

        public void VehicleMenuClose()
        {
            // Closes the sailing menu and gives control back, undoing the state and cursor that
            // VehicleInteract set.
            playerHud.SailingCloseMenu();
            SetGameState(GameState.Playing);
            CursorToggle(false);
        }
        
        private void VehicleBoatIslandReposition()
        {
            // Looks up the scene object by the name stored in the spawn entry for the current
            // scene point.
            var islandPoint = GameObject.Find(playerSpawnList[(int)lastWorldScenePoint].BoatToRePosition);

            if (islandPoint == null)
            {
                Debug.LogError("GameManager ERROR: did not find boat position");
                return;
            }
            // Parents the boat graphics to that point and zeroes the local pose, so the boat
            // follows the point exactly.
            boatGraphicsRoot.SetParent(islandPoint.transform);
            boatGraphicsRoot.localPosition = Vector3.zero;
            boatGraphicsRoot.localRotation = Quaternion.identity;
        }

        /// <summary> LAND VEHICLES </summary>

        public int Vehicle_GetAvailableGaragePropId(VehicleType vehicleType)
        {
            // Returns the owned id of the first garage that fits and holds no vehicle, or -1 when
            // none does.
            for (var i = 0; i < GetSavedDataWorld.GetListOfPropsCreated.Count; i++)
            {
                var prop = GetSavedDataWorld.GetListOfPropsCreated[i];
                if (prop.IsGarageSmall || prop.IsGarageBig)
                {
                    // Quadricycles skip small garages, so they only go into big ones. All other
                    // vehicle types skip big garages, so they only go into small ones.
                    if (vehicleType == VehicleType.Quadricycle && prop.IsGarageSmall)
                    {
                        continue;
                    }
                    if (vehicleType != VehicleType.Quadricycle && prop.IsGarageBig)
                    {
                        continue;
                    }
                    
                    //check if there is vehicle on the garage already
                    var qtyVehicles = 0;
                    // Counts the land vehicles whose home is this garage. One vehicle is enough to
                    // mark it as full.
                    for (var e = 0; e < GetSavedDataWorld.GetVehiclesLandList.Count; e++)
                    {
                        if (GetSavedDataWorld.GetVehiclesLandList[e].GetPropHomeId == prop.GetOwnedId)
                        {
                            qtyVehicles++;
                        }
                    } 
                    if(qtyVehicles >= 1) continue;

                    return prop.GetOwnedId;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the unique id of the first land vehicle whose home prop is the given one, or -1
        /// when no vehicle has it as home.
        /// </summary>
        public int Vehicle_GetQtyInsideGarage(int propUniqueId)
        {
            for (var i = 0; i < GetSavedDataWorld.GetVehiclesLandList.Count; i++)
            {
                if (GetSavedDataWorld.GetVehiclesLandList[i].GetPropHomeId == propUniqueId)
                {
                    return GetSavedDataWorld.GetVehiclesLandList[i].GetUniqueId;
                }
            }

            return -1;
        }

        /// <summary>
        /// Spawns a land vehicle and saves it. An id of -1 asks for a new unique id. When
        /// castOnline is false the call comes from a received message, so it waits for nothing and
        /// sends nothing back.
        /// </summary>
        private IEnumerator CreationSpawnLandVehicle(int uniqueId, VehicleData vData, Vector3 pos, int homePropId, bool castOnline = true)
        {
            if (IsMultiplayer && castOnline)
            {
                if (!IsMasterClient && uniqueId == -1)
                {
                    // A non-master client can't hand out ids, so it asks the master client for one
                    // and checks every fixed step until the reply fills the field.
                    Online_LandVehicle_RequestIdToCreate();
                    while (_multiplayerVehicleRequestId == -1)
                    {
                        yield return new WaitForFixedUpdate();
                    }
                }
            }
            var currentId = -1;
            // Picks the first prefab entry whose vehicle type matches the data.
            for (var i = 0; i < vehiclesList.Length; i++)
            {
                if (vehiclesList[i].GetVehicleType != vData.GetVehicleType) continue;
                currentId = i;
                break;
            }

            if (currentId == -1)
            {
                Debug.LogError("ERROR: wrong vehicle ID on array list!");
                yield break;
            }
            // Every land vehicle spawns turned 40 degrees around Y.
            var carObj = CreateLandVehicle(currentId, pos, Quaternion.Euler(0, 40, 0));
            var carScript = carObj.GetComponent<VehicleLandController>();
            //vehicle var register unique ID
            var newUniqueId = uniqueId;
            if (newUniqueId == -1)
            {
                // A non-master client uses the id the master client granted. The master client and
                // single player take the next id from the world save and move the counter on.
                if (IsMultiplayer && !IsMasterClient)
                {
                    newUniqueId = _multiplayerVehicleRequestId;
                }
                else
                {
                    newUniqueId = GetSavedDataWorld.GetUniqueOwnedVehicleIdAndSetNext();
                }
            }

            // Clears the request state so the next spawn on this client starts a fresh request.
            _multiplayerVehicleRequestId = -1;
            _multiplayerVehicleWaitingRequest = false;
            _multiplayerUiSyncData.SetActive(false);
            // The save entry starts at the full resistance and fuel capacity from the vehicle
            // data.
            var saveData = GetSavedDataWorld.AddNewLandVehicle(newUniqueId, vData.GetVehicleType, homePropId, vData.GetMaxResistance, vData.GetFuelCapacity, carObj.transform);
            //boat in game script needs the save data
            carScript.PrepareVehicle(saveData);
            vehiclesSpawned.Add(carScript);
            CreationFinishSpawnProcess(castOnline);
            //vfx
            VfxSystem.Instance.CallVFx(creationVfxId, pos, Quaternion.identity);
            // The vehicles achievement is checked after every spawn, including spawns received
            // from other players.
            if (GetSavedDataWorld.VehicleGetIfAllVehiclesBuilt())
            {
                AchievementsManager.Instance.SetAchievement(AchievementId.Vehicles);
            }

            if (castOnline)
            {
                // Broadcasts the final id, so every client saves the vehicle under the same unique
                // id.
                Online_LandVehicle_Create(newUniqueId, vData.GetVehicleType, pos, homePropId);
            }
        }

        public void Vehicle_DeleteLandVehicle(int vehicleUniqueId, bool castOnline)
        {
            // Removes only the first spawned vehicle with that unique id, along with its scene
            // object and its save entry, then stops. Nothing happens if none matches.
            for (var i = 0; i < vehiclesSpawned.Count; i++)
            {
                if (vehiclesSpawned[i].GetVehicleSaveData.GetUniqueId != vehicleUniqueId) continue;
                VfxSystem.Instance.CallVFx(3, vehiclesSpawned[i].transform.position, Quaternion.identity);
                Destroy(vehiclesSpawned[i].gameObject);
                vehiclesSpawned.RemoveAt(i);
                GetSavedDataWorld.RemoveVehicle(vehicleUniqueId);
                if (IsMultiplayer)
                {
                    // Messages received from other players pass castOnline as false, so the delete
                    // is not sent back again.
                    if (castOnline)
                    {
                        Online_LandVehicle_Delete(vehicleUniqueId);
                    }
                }
                return;
            }
        }

        public VehicleLandController Vehicle_GetControllerById(int vehicleId)
        {
            for (var i = 0; i < vehiclesSpawned.Count; i++)
            {
                if(vehiclesSpawned[i].GetUniqueId != vehicleId) continue;
                return vehiclesSpawned[i];
            }
            // Callers get null when no spawned vehicle has the id.
            Debug.LogError("ERROR GameManager: vehicle not found to return.");
            return null;
        }
        
        /// <summary> SAILING </summary>
        
        public bool IsSailingAvailable(int mapId)
        {
            // Reads whether boats may sail to this map from the spawn entry at that index.
            return playerSpawnList[mapId].BoatSailAvailable;
        }

        public IEnumerator SailingStart(int mapId, float fuel, float res, bool isAirship)
        {
            var destination = (WorldScenesAndPoints) mapId; //local to use only

            _isUsingAirship = isAirship;
            if (_isUsingAirship)
            {
                // An airship trip costs the fixed fare, except when mapId is 0.
                if(mapId != 0) PlayerAddOrRemoveCoins(_sailingAirshipCost, FinanceTransaction.DebitMisc);
            }
            else
            {
                var boat = GetSavedDataWorld.VehicleGetBoat();
                // The boat loses the fuel and resistance amounts that were passed in. When no boat
                // is saved, nothing is taken.
                boat?.RemoveFuelAndResistance(fuel, res);
                // Trips to the player island or to TownMaluhia do not count as boat travels.
                if (destination != WorldScenesAndPoints.PlayerIsland && destination != WorldScenesAndPoints.TownMaluhia)
                {
                    PlayerAddNewStats(PlayerStat.BoatTravels, 1);
                }
            }
            // The sailing state is set before any wait, so the rest of the game sees the trip as
            // started right away.
            SetGameState(GameState.PlayerSailing);
            StartCoroutine(Game_AudioMusicSmoothChange(true, null));
            yield return CoroutineLongWait;
            StartCoroutine(playerHud.RevivePlayerFadeIn());
            yield return CoroutineLongWait;
            touristManager.DisableAllTourists();
            if (destination == WorldScenesAndPoints.PlayerIsland)
            {
                // The value passed with the transition differs for the home island (18 by airship,
                // 10 by boat) and is 0 for every other place.
                yield return StartCoroutine(Game_RunTransitionScene(destination, _isUsingAirship ? 18 : 10));
            }
            else
            {
                yield return StartCoroutine(Game_RunTransitionScene(destination, 0));
            }
            
            ChatIconSet(0);
            
            var playerTransform = localPlayerController.transform;
            // Reads the scene point and spawn id after the transition has finished, and places the
            // player, camera and indoor or outdoor ambience from that spawn entry.
            var spawnPoint = playerSpawnList[(int)lastWorldScenePoint].SpawnPointsTransform[lastSpawnId];
            playerTransform.position = spawnPoint.position;
            playerTransform.rotation = Quaternion.identity;
            CameraController.Instance.MoveToPosition(playerTransform.position);
            timeWeatherManager.IndoorSceneToggle(playerSpawnList[(int) lastWorldScenePoint].SpawnSceneAmbientType[lastSpawnId]);

            yield return CoroutineVeryLongWait;
            // The trip is not over until the arrival steps have run.
            yield return StartCoroutine(SailingFinishTravel());
            yield return new WaitForFixedUpdate();
        }

        private IEnumerator SailingFinishTravel()
        {
            if (!_isUsingAirship)
            {
                // Only boat trips move the boat model to the arrival island. An airship leaves it
                // where it was.
                VehicleBoatIslandReposition();
            }
            yield return CoroutineLongWait;
            playerHud.TransitionMapsToggle(false);
            yield return new WaitForFixedUpdate();
            VfxSystem.Instance.CallVFx(3, localPlayerController.transform.position, Quaternion.identity);
            // Every arrival restores stamina to 100.
            playerCharacterData.UpdateStamina(100f);
            PlayerCheckBuffsIcons();
            SetGameState(GameState.Playing);
            yield return new WaitForFixedUpdate();
            StartCoroutine(playerHud.RevivePlayerFadeOut());
            // The airship flag is cleared last, because SailingStart's trip and this method both
            // read it.
            _isUsingAirship = false;
        }

        public float SailingGetFuelRealCosts(float normalCost)
        {
            // The Sailing skill level cuts the fuel use. Example: a cost of 25 drops to 15 at
            // level 5 and to 20 at level 4, and levels below 4 pay the full 25.
            if (GetPlayerCharacterData.GetSkillListLevel[(int)SkillType.Sailing] >= 5)
            {
                //reduced by 40%
                return Mathf.Round(normalCost - normalCost * 0.4f);
            }
            if (GetPlayerCharacterData.GetSkillListLevel[(int)SkillType.Sailing] >= 4)
            {
                //reduced by 20%
                return Mathf.Round(normalCost - normalCost * 0.2f);
            }
            return normalCost;
        }
        
        public float SailingGetDmgRealCosts(float normalCost)
        {
            // Works in the same way for damage. Example: a cost of 40 drops to 20 at level 5 and
            // to 30 at level 4.
            if (GetPlayerCharacterData.GetSkillListLevel[(int)SkillType.Sailing] >= 5)
            {
                //reduced by 50%
                return Mathf.Round(normalCost - normalCost * 0.5f);
            }
            if (GetPlayerCharacterData.GetSkillListLevel[(int)SkillType.Sailing] >= 4)
            {
                //reduced by 25%
                return Mathf.Round(normalCost - normalCost * 0.25f);
            }
            return normalCost;
        }

        public int SailingGetAirshipCost()
        {
            return _sailingAirshipCost;
        }

        public bool SailingCanUseAirship()
        {
            // True only when the balance covers the whole fare. A balance equal to the fare is
            // enough.
            return GetSavedDataPlayer.GetCharacterData.GetCoins >= _sailingAirshipCost;
        }

        /// <summary> Animals behaviours </summary>
        
        public void Animal_ShowOptionsMenu(AnimalController animalScript)
        {
            // The chosen animal is kept so that Animal_CloseMenu can later return it to its normal
            // behaviour.
            tempAnimalScript = animalScript;
            tempAnimalScript.Action_Interacting(true);
            playerHud.AnimalOption_SetAnimal(tempAnimalScript.GetMyCreatureData, tempAnimalScript.GetMyCreatureOwnedData);
            playerHud.AnimalOptionsWindowToggle(true);
            SetGameState(GameState.AnimalOptions);
            CursorToggle(true);
        }
        
        public void Animal_CloseMenu()
        {
            // A null check, because selling clears the kept animal before closing.
            if (tempAnimalScript != null)
            {
                tempAnimalScript.Action_BackToNormal(true);
            }
            SetGameState(GameState.Playing);
            CursorToggle(false);
        }

        public void Animal_DeleteAnimal(int animalUniqueId, bool castOnline)
        {
            // Deletes only the first spawned animal with that unique id, along with its scene
            // object and its save entry, then stops. Messages received from other players pass
            // castOnline as false, so the delete is not sent back.
            for (var i = 0; i < animalsSpawned.Count; i++)
            {
                if (animalsSpawned[i].GetMyCreatureOwnedData.GetAnimalUniqueId != animalUniqueId) continue;
                VfxSystem.Instance.CallVFx(3, animalsSpawned[i].transform.position, Quaternion.identity);
                Destroy(animalsSpawned[i].gameObject);
                animalsSpawned.RemoveAt(i);
                GetSavedDataWorld.RemoveAnimal(animalUniqueId);
                if (IsMultiplayer)
                {
                    if (castOnline)
                    {
                        Online_Animal_Delete(animalUniqueId);
                    }
                }
                return;
            }
        }

        public void Animal_SellAnimal(int animalUniqueId, int sellValue)
        {
            // The sale price is booked as misc income before the animal is removed.
            PlayerAddOrRemoveCoins(sellValue, FinanceTransaction.IncomeMisc);
            Animal_DeleteAnimal(animalUniqueId, true);
            Debug.Log("Animal ID " + animalUniqueId + " SOLD");
            // Cleared before closing so that Animal_CloseMenu does not try to restore the animal
            // it just destroyed.
            tempAnimalScript = null;
            Animal_CloseMenu();
        }

        /// <summary>
        /// Returns true only when the animal is spawned, not busy and standing idle. It returns
        /// false when the animal is not spawned or is doing something else.
        /// </summary>
        public bool Animal_CheckIfItCanGrow(int animalUniqueId)
        {
            var hasAnimalSpawned = false;
            for (var i = 0; i < animalsSpawned.Count; i++)
            {
                if (animalsSpawned[i].GetMyCreatureOwnedData.GetAnimalUniqueId != animalUniqueId) continue;
                hasAnimalSpawned = true;
                if (!animalsSpawned[i].GetAnimalIsBusy 
                    && animalsSpawned[i].GetAnimalAction == AnimalActionOnLand.Idle)
                {
                    break;
                }
                return false;
            }

            return hasAnimalSpawned;
        }
        
        private void Animal_DeleteAllAnimals()
        {
            // Destroys every spawned animal and removes its save entry, then clears the list in
            // one step, so indices don't shift during the loop. Nothing is sent online.
            for (var i = 0; i < animalsSpawned.Count; i++)
            {
                var uniqueId = animalsSpawned[i].GetMyCreatureOwnedData.GetAnimalUniqueId;
                VfxSystem.Instance.CallVFx(3, animalsSpawned[i].transform.position, Quaternion.identity);
                Destroy(animalsSpawned[i].gameObject);
                GetSavedDataWorld.RemoveAnimal(uniqueId);
            }

            animalsSpawned.Clear();
        }
    }
}
