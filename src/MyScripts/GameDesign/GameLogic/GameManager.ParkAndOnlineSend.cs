/*
 * Runs the park attraction menu and forwards most multiplayer traffic for the game manager.
 * ParkStartInteraction stores the chosen prop in _tempParkAttractionInteracted. ParkUpdateDetails,
 * ParkUpdateColor, ParkCollectCoins and ParkIsOpenToggle then act on that stored prop until
 * ParkCloseMenu clears it and returns to Playing. Most Online_ senders do nothing when
 * IsMultiplayer is false and otherwise pass their arguments to the matching Send_ call on
 * _multiplayerMatch. Online_Receive_ methods apply incoming data by calling timeWeatherManager,
 * raising a GameManager event, or starting a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Messages;
using MyScripts.GameDesign.VehicleSystem;
using MyScripts.GameDesign.PetsSystem;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        #region PARK ATTRACTION

        /// <summary>
        /// Opens the attraction menu for one prop. The prop must be stored before the detail and
        /// toggle calls below, because they read _tempParkAttractionInteracted rather than the prop
        /// argument.
        /// </summary>
        public void ParkStartInteraction(InteractionHandler prop)
        {
            // Flags the prop as busy to the other player before anything else happens. The flag is
            // keyed by GetOwnedIdOrSceneryId, and ParkCloseMenu clears it with the same key.
            Online_PropIsBusy(prop.GetOwnedIdOrSceneryId, true);

            // This field is the shared state for the whole menu. Any park method called before
            // this assignment, or after ParkCloseMenu, finds it null.
            _tempParkAttractionInteracted = prop;

            ParkUpdateDetails();
            
            // Restores the HUD toggle and the prop's open state from the saved IsAttractionOpen
            // flag, so the menu opens showing what was last saved.
            ParkIsOpenToggle(_tempParkAttractionInteracted.GetOwnedSaveData.IsAttractionOpen);

            // Switching to CheckingParkAttraction matters to ParkSellTicket, which keeps the
            // stored prop only while the game is in this state.
            SetGameState(GameState.CheckingParkAttraction);

            CursorToggle(true);

            // PLAYER HUD OPEN MENu
            playerHud.GetAudioInventoryOpen.Play();
        }

        /// <summary>
        /// Pushes the stored prop's coins to collect and its available colors to the HUD, then
        /// reapplies the saved color id. Because ParkUpdateColor also sends online, every refresh
        /// in multiplayer resends the color to the other player.
        /// </summary>
        private void ParkUpdateDetails()
        {
            // UPDATE SHOP INFO
            playerHud.ParkUpdateDetails(_tempParkAttractionInteracted.GetOwnedSaveData.GetAttractionCoinsToCollect,
                _tempParkAttractionInteracted.GetComponentPark.GetColorsAvailableForUi);

            // Routes through ParkUpdateColor so the HUD selection and the saved color id stay in
            // step.
            ParkUpdateColor(_tempParkAttractionInteracted.GetOwnedSaveData.GetAttractionColorId);
        }

        /// <summary>
        /// Requires a stored prop, because the first line dereferences
        /// _tempParkAttractionInteracted with no null check. The busy flag is cleared and the
        /// graphics refreshed while the reference is still valid; only then is the field nulled.
        /// </summary>
        public void ParkCloseMenu()
        {
            Online_PropIsBusy(_tempParkAttractionInteracted.GetOwnedIdOrSceneryId, false);

            // Rebuilds the prop's visuals so that color or open-state changes made in the menu
            // become visible after it closes.
            _tempParkAttractionInteracted.GetComponentPark.UpdateGeneralGraphics();

            UpdateInventoryHud();
            // After this line, ParkUpdateColor and ParkCollectCoins would throw, because they
            // dereference the field without checking for null. Only ParkIsOpenToggle guards
            // against it.
            _tempParkAttractionInteracted = null;

            // HUD BOOL
            playerHud.ParkCloseMenu();

            // Returning to Playing also re-enables Online_Social_Interaction, which ignores calls
            // in any other state.
            SetGameState(GameState.Playing);
            CursorToggle(false);

            // PLAYER HUD CLOSE MENu
            playerHud.GetAudioInventoryClose.Play();
            Debug.Log("Park attraction Menu closed");
        }

        /// <summary>
        /// Applies a color id in three places: the HUD highlight, the prop's save data, and, in
        /// multiplayer, the other player. For example, setId 3 selects slot 3 in the HUD, stores 3,
        /// and sends (GetOwnedIdOrSceneryId, 3).
        /// </summary>
        public void ParkUpdateColor(int setId)
        {
            playerHud.ParkSelectColor(setId);

            _tempParkAttractionInteracted.GetOwnedSaveData.SetAttractionColorId(setId);

            #region M.P.
            if (IsMultiplayer)
            {
                // The color update is keyed by GetOwnedIdOrSceneryId, the same id used for the
                // busy flag.
                Online_ParkAttractionUpdateColor(_tempParkAttractionInteracted.GetOwnedIdOrSceneryId, setId);
            }
            #endregion
        }

        /// <summary>
        /// Moves the stored prop's pending coins into the player's money and zeroes the pending
        /// amount. The network message is sent first, while the pending amount still holds its
        /// value.
        /// </summary>
        public void ParkCollectCoins()
        {
            #region M.P.

            if (IsMultiplayer)
            {
                // Skips the network call when nothing is pending, so collecting from an empty
                // attraction sends no message.
                if (_tempParkAttractionInteracted.GetOwnedSaveData.GetAttractionCoinsToCollect > 0)
                {
                    // This message is keyed by GetOwnedIdByPlayer, not by GetOwnedIdOrSceneryId.
                    // The amount is negated, so collecting 30 coins sends -30 as the change.
                    Online_ParkAttractionChangeCoins(_tempParkAttractionInteracted.GetOwnedIdByPlayer,
                        _tempParkAttractionInteracted.GetOwnedSaveData.GetAttractionCoinsToCollect * -1);
                }
            }

            #endregion


            Debug.Log("Collecting coins from the park attraction");
            // Reads the pending amount before the reset below. With 30 pending, the player gains
            // 30 as IncomeMisc and the prop then holds 0. With 0 pending, the player gains 0.
            PlayerAddOrRemoveCoins(_tempParkAttractionInteracted.GetOwnedSaveData.GetAttractionCoinsToCollect,
                FinanceTransaction.IncomeMisc);
            // Zeroing after the payout stops the same coins being collected twice.
            _tempParkAttractionInteracted.GetOwnedSaveData.SetParkAttractionCoinsToCollect(0);

            // The trade sound only plays when the last world scene point is ContinentCentral.
            if (lastWorldScenePoint == WorldScenesAndPoints.ContinentCentral)
            {
                playerHud.AudioTradePlay();
            }

            // Refreshes the HUD so the coin count shows 0. Through ParkUpdateColor, this also
            // resends the color in multiplayer.
            ParkUpdateDetails();
        }

        #region SELL TICKETS
        /// <summary>
        /// Credits ticket income. The coins go to the first prop in _listOfPropsScripts whose
        /// InteractionType is Park_Shop. If there is no such prop, only the trade sound may play
        /// and nothing is credited.
        /// </summary>
        public void ParkSellTicket(InteractionHandler parkProp, int coinsGained)
        {
            if (lastWorldScenePoint == WorldScenesAndPoints.ContinentCentral)
            {
                playerHud.AudioTradePlay();
            }

            var prop = _listOfPropsScripts.Find(x => x.InteractionType == InteractionType.Park_Shop);
            if (prop != null)
            {
                // The true flag is passed as is to ReceiveCoins on the ticket booth's park
                // component.
                prop.GetComponentPark.ReceiveCoins(coinsGained, true);

                // Outside the attraction menu there should be no stored prop, so any leftover
                // reference is dropped here.
                if (gameState != GameState.CheckingParkAttraction)
                {
                    _tempParkAttractionInteracted = null;
                }
                else if (_tempParkAttractionInteracted != null)
                {
                    ParkUpdateDetails();
                }
            }
        }
        #endregion
        /// <summary>
        /// The only park method that tolerates a missing stored prop: it returns without touching
        /// the HUD or the prop. The HUD also gets IsParkShop, so it can present the ticket booth
        /// differently from a ride.
        /// </summary>
        public void ParkIsOpenToggle(bool setValue)
        {
            if (_tempParkAttractionInteracted == null)
                return;
            
            playerHud.ParkIsOpenToggle(setValue, _tempParkAttractionInteracted.GetComponentPark.IsParkShop);

            _tempParkAttractionInteracted.GetComponentPark.PartAttractionOpenToggle(setValue);
        }

        /// <summary>
        /// True when at least one registered prop is a Park_Shop. This is the same test
        /// ParkSellTicket uses to find where ticket coins go.
        /// </summary>
        public bool CheckIfParkHasTicketBooth => _listOfPropsScripts.Any(x => x.InteractionType == InteractionType.Park_Shop);
        #endregion

        // Shortcut to the information variables in MatchManager
        private bool Online_IsConnectedAndInRoom => _multiplayerMatch.IsConnectedAndInRoom;
        private bool Online_IsMasterClient => _multiplayerMatch.IsMasterClient;
        public int Online_MyPlayerId => _multiplayerMatch.MyPlayerId;

        /// <summary>
        /// Hides both sleep panels. Online_Receive_SetToSleepToOthers turns exactly one of them
        /// back on.
        /// </summary>
        private void Online_DisableSleepWarnings()
        {
            _multiplayerUiSleepWaitingOthers.SetActive(false);
            _multiplayerUiSleepGoSleep.SetActive(false);
        }

        public int Online_GetPlayersWaitingToSleep => _multiplayerMatch.GetPlayersWaitingToSleep;

        /// <summary>
        /// Copies the match's network data string into the debug text, but only in multiplayer.
        /// </summary>
        private void Online_UpdateDebugUi()
        {
            if (IsMultiplayer)
            {
                debugMultiplayerData.text = _multiplayerMatch.GetNetworkData;
            }
        }

        // If we have a remote player, this method will set it
        public void Online_SetRemotePlayerController(PlayerController p)
        {
            remotePlayerController = p;
        }

        // Once we create the remote player, we will always know where they are at
        // Since we will update our local control info
        public WorldScenesAndPoints GetOtherPlayerWorldScene => _multiplayerMatch.GetOtherPlayerWorldScene;

        // Distance between players
        public float Online_GetDistanceFromRemotePlayer()
        {
            // Returns 0 when not in multiplayer or when either controller is missing. A 0 result
            // can therefore also mean that no distance was measured.
            if (!IsMultiplayer)
                return 0;

            if (localPlayerController == null || remotePlayerController == null)
                return 0;

            return Vector3.Distance(localPlayerController.MyPosition, remotePlayerController.MyPosition);
        }

        // SPAWN ANOTHER CHARACTER
        private GameObject Online_SpawnPlayer(Vector3 placeToSpawn)
        {
            // Spawns at the given position with no rotation. The created object comes straight
            // from _multiplayerMatch.
            return _multiplayerMatch.Send_CreatePlayer(placeToSpawn, Quaternion.identity);
        }

        /// <summary>
        /// Coroutine that signals readiness to the other player and then yields until the next
        /// fixed update. It must be started with StartCoroutine, not called directly.
        /// </summary>
        private IEnumerator Online_SyncInitialWorld()
        {
            // TELL THE OTHER PLAYER IT CAN START!
            _multiplayerMatch.Send_PlayerReady();
            yield return new WaitForFixedUpdate();
        }

        public void Online_StartPlaying()
        {
            Debug.Log("Online: MATCH STARTING!");

            SetGameState(GameState.Playing);
            // Invoke looks the method up by its string name. Renaming UpdateCharacterGraphics
            // breaks this call without any compile error. The 2 second delay starts after the
            // state has already switched to Playing.
            Invoke("UpdateCharacterGraphics", 2f);
        }

        #region REGION PLAYER SYNC - SYNC INTERNAL AND EXTERNAL REGIONS

        // This is for local player only
        private void Online_Region_PlayerSync(WorldScenesAndPoints worldScene, int spawnPointId)
        {
            // Sends the local player's region and spawn point. The incoming side,
            // Online_Receive_Region_PlayerSync, carries no arguments and only raises
            // OnRegionPlayerSync.
            if (!IsMultiplayer)
                return;
            _multiplayerMatch.Send_Region_PlayerSync(worldScene, spawnPointId);
        }

        #endregion

        // P: PROP; H: HUMAN; A: ANIMAL
        private void Online_Region_PropSync(int syncType, int sceneryPropId)
        {
            // Passes syncType through unchanged; this code does not check its value.
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Region_PropSync(syncType, sceneryPropId);
        }

        #region WEATHER

        public void Online_WeatherSendToggle(bool rainOrSnowToggle)
        {
            if (!IsMultiplayer)
                return;

            // One boolean carries both start and stop. The receiving side maps true to 1 and false
            // to 2 for WeatherStartOrStop.
            _multiplayerMatch.Send_WeatherCall(rainOrSnowToggle);
        }

        public void Online_WeatherThunderSend()
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_WeatherThunderSend();
        }
        #endregion

        #region DAY CYCLE

        /// <summary>
        /// The day change and month change are two separate messages. Their receivers call
        /// UpdateDayNightCycle with mirrored flags.
        /// </summary>
        public void Online_DayCycle_ForceDayChange()
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_DayCycleForceDayChange();
        }

        public void Online_DayCycle_ForceMonthChange()
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_DayCycleForceMonthChange();
        }

        /// <summary>
        /// Sends the time of day as a float for the peer to apply directly through
        /// SetCurrentTimeOfDay.
        /// </summary>
        public void Online_DayCycle_CurrentTimeOfDay(float newTime)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_DayCycleCurrentTimeOfDay(newTime);
        }

        public void Online_DayCycle_SetDay()
        {
            if (!IsMultiplayer)
                return;

            // Sends the value of GetCurrentDate at the moment of the call.
            _multiplayerMatch.Send_DayCycle_SetDay(GetCurrentDate);
        }
        #endregion

        #region MESSAGES
        /// <summary>
        /// Only the message id travels. The receiver looks the message data up again through
        /// _gameEventsManager.
        /// </summary>
        private void Online_SendNewMessageId(int letterId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_AddNewMessage(letterId);
        }
        #endregion

        #region SLEEPING MODE
        /// <summary>
        /// Sends the number of hours to sleep. The receiver shown here,
        /// Online_Receive_SetToSleepToOthers, takes no arguments and only switches the sleep
        /// panels.
        /// </summary>
        private void Online_SetToSleepToOthers(float hoursToSleep)
        {
            _multiplayerMatch.Send_SetToSleepToOthers(hoursToSleep);
        }
        #endregion

        #region SOCIAL INTERACTIONS

        /// <summary>
        /// Plays the social animation on the local player controller, and only while the state is
        /// Playing. It does not call _multiplayerMatch itself.
        /// </summary>
        public void Online_Social_Interaction(int interactionId)
        {
            if (gameState != GameState.Playing)
                return;

            localPlayerController.Online_Social_PlayInteraction(interactionId);
        }
        #endregion

        #region PROPS        
        public void Online_PropCropSetWatered(int propOwnerId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropCropSetWatered(propOwnerId);
        }

        public void Online_PropHealthChange(bool isPlayerOwned, int propId, float healthValue,
            bool cameFromExplosion)
        {
            if (!IsMultiplayer)
                return;

            // Adds the sender's own player id ahead of the caller's arguments, so
            // Online_Receive_PropHealthChange can tell who caused the change.
            var myPlayerId = _multiplayerMatch.MyPlayerId;

            _multiplayerMatch.Send_PropHealthChange(myPlayerId, isPlayerOwned, propId, healthValue,
                cameFromExplosion);
        }

        private void Online_PropDestroyOwnedByPlayer(int idToDestroy)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropDestroyOwnedByPlayer(idToDestroy);
        }

        public void Online_PropInteracted(bool isPlayerOwned, int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropInteracted(isPlayerOwned, propId);
        }

        /// <summary>
        /// Sends the rotation as a Quaternion. The receiver takes a Vector3 of Euler angles and
        /// converts it back with Quaternion.Euler.
        /// </summary>
        private void Online_PropCreateFromCreationMode(int propOrderId, Vector3 pos, Quaternion rot, int ownedId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropCreateFromCreationMode(propOrderId, pos, rot, ownedId);
        }

        /// <summary>
        /// Shows the sync panel and asks for a new prop id. The answer arrives in
        /// Online_Receive_PropNewUniqueIdToCreate, which stores it in _multiplayerPropRequestId.
        /// </summary>
        private void Online_PropRequestIdToCreate()
        {
            if (!IsMultiplayer)
                return;

            _multiplayerUiSyncData.SetActive(true);
            _multiplayerMatch.Send_PropRequestIdToCreate();
        }

        public void Online_PropOpenDoorToggle(bool isPlayerOwned, int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropDoorToggle(isPlayerOwned, propId);
        }

        public void Online_PropPlantSeeds(int propId, int itemId, int daysToHarvest)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropPlantSeeds(propId, itemId, daysToHarvest);
        }

        public void Online_PropFertilizeCrop(int propId, bool upgraded)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropFertilizeCrop(propId, upgraded);
        }

        public void Online_PropHarvestCrop(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropHarvestCrop(propId);
        }

        /// <summary>
        /// Used by the park menu with true on open and false on close. Any caller that sets a prop
        /// busy should clear it with the same id.
        /// </summary>
        public void Online_PropIsBusy(int propId, bool isBusy)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropIsBusy(propId, isBusy);
        }

        private void Online_PropStorageAddItem(int propId, int itemRefId, int quantity, float resLeft)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropStorageAddItem(propId, itemRefId, quantity, resLeft);
        }

        /// <summary>
        /// Parameter order is resLeft, removeAll, qty. Online_PropShopRemoveItem takes resLeft,
        /// qty, removeAll, so arguments copied from one call to the other end up in the wrong
        /// slots.
        /// </summary>
        private void Online_PropStorageRemoveItem(int propId, int itemRefId, float resLeft, bool removeAll, int qty)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropStorageRemoveItem(propId, itemRefId, resLeft, removeAll, qty);
        }

        private void Online_PropStorageChangeName(int propId, string newName)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropStorageChangeName(propId, newName);
        }

        public void Online_PropStorageUnlock(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropStorageUnlock(propId);
        }

        private void Online_PropStorageRemoveAllItems(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropStorageRemoveAllItems(propId);
        }

        private void Online_PropShopAddItem(int propId, int itemRefId, int quantity, float resLeft)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropShopAddItem(propId, itemRefId, quantity, resLeft);
        }

        /// <summary>
        /// Parameter order is resLeft, qty, removeAll. This is the reverse of the storage version,
        /// which takes removeAll before qty.
        /// </summary>
        private void Online_PropShopRemoveItem(int propId, int itemRefId, float resLeft, int qty, bool removeAll)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropShopRemoveItem(propId, itemRefId, resLeft, qty, removeAll);
        }

        /// <summary>
        /// Public, unlike most shop senders, so it can be called from outside GameManager.
        /// </summary>
        public void Online_PropShopOpenToggle(int propId, bool toggle)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropShopOpenToggle(propId, toggle);
        }

        private void Online_PropShopUpdateDetails(int propId, int detailId, int detailNumber)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropShopUpdateDetails(propId, detailId, detailNumber);
        }

        /// <summary>
        /// Reports a sale with the item, the quantity and the coins earned.
        /// Online_PropShopChangeCoins below only sends a coin change.
        /// </summary>
        public void Online_PropShopItemSold(int propId, int itemId, int qtySold, int coinsGained)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropShopItemSold(propId, itemId, qtySold, coinsGained);
        }

        /// <summary>
        /// coinsToChange is a signed change, as in ParkCollectCoins, which sends a negative amount
        /// when coins are collected.
        /// </summary>
        private void Online_PropShopChangeCoins(int propId, int coinsToChange)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropShopChangeCoins(propId, coinsToChange);
        }

        /// <summary>
        /// Sends both totalAmount and realAmount; this code passes them on without comparing them.
        /// </summary>
        private void Online_PropCraftingStartItem(int propId, int itemId, int totalAmount, int realAmount)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropCraftingStartItem(propId, itemId, totalAmount, realAmount);
        }

        public void Online_PropCraftingReset(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropCraftingReset(propId);
        }

        public void Online_PropAnimalItemReset(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropAnimalItemReset(propId);
        }

        public void Online_PropAnimalAddWater(int propId, float amount)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropAnimalAddWater(propId, amount);
        }

        public void Online_PropAnimalAddFood(int propId, float amount)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropAnimalAddFood(propId, amount);
        }

        /// <summary>
        /// Sends absolute food and water levels. The AddWater and AddFood calls above send only the
        /// amount to add.
        /// </summary>
        public void Online_PropAnimalSyncWaterAndFood(int propId, float food, float water)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropAnimalSyncWaterAndFood(propId, food, water);
        }

        public void Online_PropGoToMilkStanchion(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropGoToMilkStanchion(propId);
        }

        public void Online_PropAnimalIsInMilkStanchion(int propId, int animalUniqueId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropAnimalIsInMilkStanchion(propId, animalUniqueId);
        }

        public void Online_PropGetMilk(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropGetMilk(propId);
        }

        public void Online_PropAddFuelToPowerGenerator(int propId, float amount)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropAddFuelToPowerGenerator(propId, amount);
        }

        public void Online_PropWaterPump(bool isPlayerOwned, int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropWaterPump(isPlayerOwned, propId);
        }
        #endregion

        #region PROPS CREATION MODE

        /// <summary>
        /// Sends the busy flag along with the prop, so the rebase and the busy state reach the peer
        /// in one message.
        /// </summary>
        private void Online_PropRebase(bool playerOwned, int propId, bool isBusy)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropRebase(playerOwned, propId, isBusy);
        }

        /// <summary>
        /// Unlike creation, which sends a Quaternion, the rotation here is sent as a Vector3.
        /// </summary>
        public void Online_PropSetNewPosition(bool playerOwned, int propId, Vector3 newPos, Vector3 newRot)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropSetNewPosition(playerOwned, propId, newPos, newRot);
        }

        public void Online_PropItemCreationCraftReset(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropItemCreationCraftReset(propId);
        }
        #endregion

        #region ANIMALS
        /// <summary>
        /// Carries every field needed to build the animal on the other side, including the unique
        /// id and the id of its home prop.
        /// </summary>
        private void Online_Animal_Create(int playerId, int uniqueId, AnimalIds animalId, bool isAdult,
            string aName, int homePropId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Animal_Create(playerId, uniqueId, animalId, isAdult, aName, homePropId);
        }

        /// <summary>
        /// This is the creation of a new animal by a client
        /// </summary>
        /// <param name="animalData"></param>
        /// <param name="savedName"></param>
        private void Online_Animal_CreationByClient(AnimalData animalData, string savedName)
        {
            if (!IsMultiplayer)
                return;

            // The waiting flag is set and the sync panel shown before the request goes out, so
            // both are already in place when the reply is handled.
            _multiplayerAnimalWaitingRequest = true;

            _multiplayerUiSyncData.SetActive(true);
            _multiplayerMatch.Send_Animal_CreationByClient(animalData, savedName);
        }

        private void Online_Animal_Delete(int uniqueId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Animal_Delete(uniqueId);
        }

        /// <summary>
        /// Sends the chosen waypoint position itself, so both sides steer the animal to the same
        /// point.
        /// </summary>
        public void Online_Animal_AiSetRandomWp(int animalUniqueId, Vector3 setPosition)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Animal_AiSetRandomWp(animalUniqueId, setPosition);
        }

        public void Online_Animal_AiSetSleep(int animalUniqueId, bool willSleep)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Animal_AiSetSleep(animalUniqueId, willSleep);
        }

        public void Online_Animal_GoToMilkStanchion(int animalUniqueId, int propId, Vector3 destination)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Animal_GoToMilkStanchion(animalUniqueId, propId, destination);
        }

        /// <summary>
        /// consumeMilk travels with the removal, so the milk outcome is decided by the sender.
        /// </summary>
        public void Online_Animal_RemoveFromMilkStanchion(int animalUniqueId, int propId, Vector3 destination, bool consumeMilk)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Animal_RemoveFromMilkStanchion(animalUniqueId, propId, destination, consumeMilk);
        }

        public void Online_Animal_IsBusy(int animalUniqueId, bool isBusy)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Animal_IsBusy(animalUniqueId, isBusy);
        }

        public void Online_Animal_ChangeName(int animalUniqueId, string newName)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Animal_ChangeName(animalUniqueId, newName);
        }
        #endregion

        #region BUILD MODE
        /// <summary>
        /// Addressed by player id, so the cannot-create notice concerns one player.
        /// </summary>
        private void Online_Build_CantCreate(int playerId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Build_CantCreate(playerId);
        }
        #endregion

        #region TOURIST
        public void Online_Tourist_SetToIsland(int numberOfTourists)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Tourist_SetToIsland(numberOfTourists);
        }

        public void Online_Tourist_BoatDestiny(int boatDestiny)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Tourist_BoatDestiny(boatDestiny);
        }

        /// <summary>
        /// beachId defaults to -1 when the caller does not supply one, and that value is sent as
        /// is.
        /// </summary>
        public void Online_Tourist_NpcBehaviour(int touristId, int behaviourId, int beachId = -1)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Tourist_NpcBehaviour(touristId, behaviourId, beachId);
        }

        public void Online_Tourist_NpcToShop(int touristId, Vector3 shopLocation)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Tourist_NpcToShop(touristId, shopLocation);
        }

        public void Online_Tourist_NpcCancelShopping(int touristId, Vector3 destination)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Tourist_NpcCancelShopping(touristId, destination);
        }

        public void Online_Tourist_NpcInspectItem(int touristId, Vector3 fixPosition, Vector3 shopPosition)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Tourist_NpcInspectItem(touristId, fixPosition, shopPosition);
        }

        /// <summary>
        /// The visual choice travels as a string, so the peer applies the sender's choice instead
        /// of rolling its own.
        /// </summary>
        public void Online_Tourist_NpcRndVisual(int touristId, string rndVisual)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Tourist_NpcRndVisual(touristId, rndVisual);
        }

        /// <summary>
        /// All tourist names travel as a single string.
        /// </summary>
        public void Online_Tourist_SendNames(string namesList)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Tourist_SendNames(namesList);
        }
        #endregion

        #region VEHICLE SYSTEM

        #region BOATS
        /// <summary>
        /// Identifies the boat by its array index only.
        /// </summary>
        private void Online_Vehicle_BuyNewBoat(int boatArrayId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Vehicle_BuyNewBoat(boatArrayId);
        }
        
        #endregion

        #region LAND VEHICLES

        /// <summary>
        /// Requests a new unique id to create a land vehicle
        /// </summary>
        private void Online_LandVehicle_RequestIdToCreate()
        {
            if (!IsMultiplayer)
                return;

            // Shows the same sync panel as the prop id request before asking for a vehicle id.
            _multiplayerUiSyncData.SetActive(true);
            _multiplayerMatch.Send_LandVehicle_RequestIdToCreate();
        }

        private void Online_LandVehicle_Delete(int uniqueId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_LandVehicle_Delete(uniqueId);
        }

        /// <summary>
        /// Sends the unique id, vehicle type, position and home prop id needed to build the vehicle
        /// on the other side.
        /// </summary>
        private void Online_LandVehicle_Create(int uniqueId, VehicleType vType, Vector3 pos, int homePropId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_LandVehicle_Create(uniqueId, vType, pos, homePropId);
        }

        /// <summary>
        /// Sends the amount changed rather than a new total.
        /// </summary>
        public void Online_LandVehicle_HealthChange(int uniqueId, float amountChanged)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_LandVehicle_HealthChange(uniqueId, amountChanged);
        }

        public void Online_LandVehicle_Respawn(int uniqueId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_LandVehicle_Respawn(uniqueId);
        }
        #endregion

        #endregion

        #region PEDESTAL
        /// <summary>
        /// The pedestal busy flag is sent separately from the pedestal item.
        /// </summary>
        private void Online_PedestalIsBusy(int pedestalId, bool isBusy)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PedestalIsBusy(pedestalId, isBusy);
        }

        private void Online_PedestalSetItem(int pedestalId, int itemId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PedestalSetItem(pedestalId, itemId);
        }
        #endregion

        #region TREASURE HUNT
        /// <summary>
        /// The request names only the prop; the items themselves do not travel in this message.
        /// </summary>
        public void Online_TreasureTrySpawnItems(int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_TreasureTrySpawnItems(propId);
        }
        #endregion

        #region STAFF
        private void Online_Staff_CreationByClient(int gender, string savedName)
        {
            if (!IsMultiplayer)
                return;

            // Raises _multiplayerStaffWaitingRequest and shows the sync panel before sending, as
            // the animal and pet creation requests do with their own flags.
            _multiplayerStaffWaitingRequest = true;

            _multiplayerUiSyncData.SetActive(true);
            _multiplayerMatch.Send_Staff_CreationByClient(gender, savedName);
        }

        /// <summary>
        /// Carries the player id, unique id, gender and name needed to create the staff member on
        /// the other side.
        /// </summary>
        private void Online_Staff_CreateNew(int playerId, int uniqueId, int gender, string sName)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Staff_CreateNew(playerId, uniqueId, gender, sName);
        }

        private void Online_Staff_FireByUniqueId(int idValue)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Staff_FireByUniqueId(idValue);
        }

        /// <summary>
        /// Firing can be addressed two ways: by unique id in the method above, or by order id here.
        /// </summary>
        private void Online_Staff_FireByOrderId(int idValue)
        {
            if (!IsMultiplayer)
                return;
            _multiplayerMatch.Send_Staff_FireByOrderId(idValue);
        }

        /// <summary>
        /// Sends behaviour and prop ids together, so the staff member's action and its target
        /// arrive in one message.
        /// </summary>
        public void Online_Staff_SetBehaviour(int staffId, int behaviourId, int propId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Staff_SetBehaviour(staffId, behaviourId, propId);
        }

        private void Online_Staff_FireAll()
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Staff_FireAll();
        }

        private void Online_Staff_ChangeJob(int staffId, int jobId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Staff_ChangeJob(staffId, jobId);
        }
        #endregion

        #region VACANCY
        /// <summary>
        /// isInside reports whether a tourist is inside the given prop.
        /// </summary>
        private void Online_Vacancy_SetTourist(int propId, bool isInside)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Vacancy_SetTourist(propId, isInside);
        }
        #endregion

        #region PETS
        /// <summary>
        /// Same payload shape as Online_Animal_Create, but with a PetId instead of an AnimalIds
        /// value.
        /// </summary>
        private void Online_Pet_Create(int playerId, int uniqueId, PetId animalId, bool isAdult,
            string aName, int homePropId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Pet_Create(playerId, uniqueId, animalId, isAdult, aName, homePropId);
        }

        /// <summary>
        /// This is the creation of a new animal by a client
        /// </summary>
        /// <param name="animalData"></param>
        /// <param name="savedName"></param>
        private void Online_Pet_CreationByClient(PetData animalData, string savedName)
        {
            if (!IsMultiplayer)
                return;

            // Uses its own flag, _multiplayerPetWaitingRequest, separate from the animal and staff
            // flags, so a pending pet request can be told apart.
            _multiplayerPetWaitingRequest = true;

            _multiplayerUiSyncData.SetActive(true);
            _multiplayerMatch.Send_Pet_CreationByClient(animalData, savedName);
        }

        private void Online_Pet_Delete(int uniqueId)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Pet_Delete(uniqueId);
        }

        public void Online_Pet_AiSetRandomWp(int animalUniqueId, Vector3 setPosition)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Pet_AiSetRandomWp(animalUniqueId, setPosition);
        }

        public void Online_Pet_AiSetSleep(int animalUniqueId, bool willSleep)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Pet_AiSetSleep(animalUniqueId, willSleep);
        }

        public void Online_Pet_IsBusy(int animalUniqueId, bool isBusy)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Pet_IsBusy(animalUniqueId, isBusy);
        }

        public void Online_Pet_ChangeName(int animalUniqueId, string newName)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Pet_ChangeName(animalUniqueId, newName);
        }

        /// <summary>
        /// Sends a happiness amount for one pet, identified by its unique id.
        /// </summary>
        private void Online_Pet_AddHappiness(int animalUniqueId, float hapAmount)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Pet_AddHappiness(animalUniqueId, hapAmount);
        }

        /// <summary>
        /// toggle is a boolean state for the ball.
        /// </summary>
        public void Online_Pet_SyncBall(int animalUniqueId, bool toggle)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_Pet_SyncBall(animalUniqueId, toggle);
        }
        /// <summary>
        /// Pet bowl supplies travel through separate Send_PropPet calls, not through the farm
        /// animal ones above.
        /// </summary>
        public void Online_PropPetAddWater(int propId, float amount)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropPetAddWater(propId, amount);
        }

        public void Online_PropPetAddFood(int propId, float amount)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropPetAddFood(propId, amount);
        }

        /// <summary>
        /// Sends absolute food and water levels for a pet prop, like the farm animal sync.
        /// </summary>
        public void Online_PropPetSyncWaterAndFood(int propId, float food, float water)
        {
            if (!IsMultiplayer)
                return;

            _multiplayerMatch.Send_PropPetSyncWaterAndFood(propId, food, water);
        }
        #endregion

        #region RECEIVERS
        /// <summary>
        /// REGION PLAYER SYNC
        /// </summary>
        public void Online_Receive_Region_PlayerSync()
        {
            // Only raises the event. With no subscribers, the null-conditional call does nothing.
            OnRegionPlayerSync?.Invoke();
        }

        public void Online_Receive_WeatherCall(bool rainOrSnowToggle)
        {
            // Maps the boolean to the integers WeatherStartOrStop expects: true becomes 1 and
            // false becomes 2.
            timeWeatherManager.WeatherStartOrStop(rainOrSnowToggle ? 1 : 2);
        }

        public void Online_Receive_WeatherThunderReceive()
        {
            timeWeatherManager.WeatherCastThunder();
        }

        public void Online_Receive_DayCycleForceDayChange()
        {
            // A forced day change calls UpdateDayNightCycle with (false, true). The month version
            // below flips both flags to (true, false).
            timeWeatherManager.UpdateDayNightCycle(false, true);
        }

        public void Online_Receive_DayCycleForceMonthChange()
        {
            timeWeatherManager.UpdateDayNightCycle(true, false);
        }

        public void Online_Receive_DayCycleCurrentTimeOfDay(float newTime)
        {
            // Applies the received time of day directly.
            timeWeatherManager.SetCurrentTimeOfDay(newTime);
        }

        public void Online_Receive_DayCycle_SetDay(int day, int month, int year)
        {
        }

        public void Online_Receive_AddNewMessage(int letterId)
        {
            // Only the id arrives, so the message data is looked up locally and then added with
            // the false flag.
            var newLetter = _gameEventsManager.GetMessageDataById(letterId);
            MessageAddNewToList(newLetter, false);
        }

        public void Online_Receive_SetToSleepToOthers()
        {
            // Shows exactly one sleep panel: the waiting panel if this player is already in
            // SleepMode, otherwise the prompt to go to sleep.
            _multiplayerUiSleepWaitingOthers.SetActive(gameState == GameState.SleepMode);
            _multiplayerUiSleepGoSleep.SetActive(!(gameState == GameState.SleepMode));
        }

        public void Online_Receive_PropCropSetWatered(int propOwnerId)
        {
            // Like the other prop receivers, this one forwards the payload to an event and changes
            // nothing itself.
            OnCropWatered?.Invoke(propOwnerId);
        }

        public void Online_Receive_PropHealthChange(int playerId, bool isPlayerOwned, int propId, float healthValue,
            bool cameFromExplosion)
        {
            // The playerId that Online_PropHealthChange prepended reaches subscribers here as the
            // first argument.
            OnPropHealthChange?.Invoke(playerId, isPlayerOwned, propId, healthValue, cameFromExplosion);
        }

        public void Online_Receive_PropInteracted(bool isPlayerOwned, int propId)
        {
            OnPropSetInteracted?.Invoke(isPlayerOwned, propId);
        }

        public void Online_Receive_PropCreateFromCreationMode(int propOrderId, Vector3 pos, Vector3 rot, int ownedId)
        {
            // Turns the received Euler angles back into a Quaternion and runs CreationSpawnProp as
            // a coroutine, so the spawn can take more than one frame.
            StartCoroutine(CreationSpawnProp(propOrderId, pos, Quaternion.Euler(rot), ownedId));
        }

        public void Online_Receive_PropNewUniqueIdToCreate(int newUniqueProId)
        {
            // Stores the id handed out in answer to Online_PropRequestIdToCreate. It only records
            // the value.
            _multiplayerPropRequestId = newUniqueProId;
        }

        public void Online_Receive_PropDoorToggle(bool isPlayerOwned, int propId)
        {
            // Door toggles carry the isPlayerOwned flag, so subscribers can tell a player-owned
            // prop from a scenery prop with the same id.
            OnPropDoorToggle?.Invoke(isPlayerOwned, propId);
        }

        public void Online_Receive_PropPlantSeeds(int propId, int itemId, int daysToHarvest)
        {
            OnPropPlantSeeds?.Invoke(propId, itemId, daysToHarvest);
        }

        public void Online_Receive_PropFertilizeCrop(int propId, bool upgraded)
        {
            OnPropFertilized?.Invoke(propId, upgraded);
        }

        public void Online_Receive_PropHarvestCrop(int propId)
        {
            OnPropCropHarvest?.Invoke(propId);
        }

        /// <summary>
        /// Receiving end of Online_PropIsBusy, which the park menu uses to mark an attraction as in
        /// use.
        /// </summary>
        public void Online_Receive_PropIsBusy(int propId, bool isBusy)
        {
            OnPropIsBusy?.Invoke(propId, isBusy);
        }
        #endregion
    }
}
