/*
 * Creates and removes scene objects, advances the world by one day, moves the local player between
 * spawn points, refreshes HUD panels and expands text placeholders. Every spawn or destroy path
 * checks IsMultiplayer first and either sends the request through _multiplayerMatch or
 * instantiates or destroys locally. Owned props carry their owner id after an "@" in their object
 * name, which RemoveOwnedPropFromScene later parses to find them in _listOfAllPropsCreated.
 * DayTurnOver works on the saved world and player data in a fixed order: respawn counters,
 * spoilage, crops, quest deadlines, random quests, wages, then the OnDayPassed event. Moving
 * between scenes is split into Prepare, Execute and Finish, which share lastWorldScenePoint and
 * lastSpawnId.
 */
using UnityEngine;
using Rewired;
using TMPro;
using Photon.Realtime;
using System.Linq;

using System.Collections.Generic;

using Photon.Pun;
using UnityEngine.Rendering;
using Rewired.Integration.UnityUI;
using Cinemachine;
using UnityEngine.Networking;
using System;
using MyScripts.GameEngine;
using UnityEngine.Rendering.Universal;
using MyScripts.GameDesign;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.HEAVY_LOAD;
using MyScripts.GameCore;
using MyScripts.Font;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.Messages;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.GameDesign.StartingMaps;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.DialogueSystem;
using MyScripts.GameDesign.CharacterSystem;
using MyScripts.GameDesign.Ui;
using MyScripts.Audio;
using MyScripts.Settings;
using MyScripts.SceneHandlers;
using MyScripts.Multiplayer;

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        /// <summary>
        /// Spawns a prop from the props manager's prefab list under the player-objects parent and
        /// records it in _listOfAllPropsCreated; castOnline also announces the creation to the
        /// other player.
        /// </summary>
        GameObject CreateObjectProp(int propOrderId, Vector3 pos, Quaternion rot, int ownedId, bool castOnline = true)
        {
            // propOrderId indexes the prefab list directly, so it must be a valid index into
            // GetListOfPropsPrefabs.
            GameObject co = Instantiate(propsManager.GetListOfPropsPrefabs[propOrderId], pos, rot, parentForObjsByPlayer);
            if(ownedId >= 0)
            {
                // The "@id" suffix is what RemoveOwnedPropFromScene splits on, e.g.
                // "Chair(Clone)@12" gives "12". A prop created with a negative ownedId keeps a
                // plain name, and the removal scan logs it as a wrongly named entry.
                co.name = co.name + "@" + ownedId.ToString();
            }
            _listOfAllPropsCreated.Add(co);
            if(castOnline)
            {
                Online_PropCreateFromCreationMode(propOrderId, pos, rot, ownedId);
            }
            return co;
        }
        void CreateQuestProp(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            Instantiate(prefab, pos, rot);
        }
        public void CreateItemInScene(ItemData item, Vector3 position, int quantity, bool stackUp, float resLeft = 0, bool droppedFromPlayer = false)
        {
            // num is how many separate drops are made and amountPerDrop below is the size of each.
            // Example: a stackable item with quantity 5 makes one drop of 5 when stackUp is true
            // and five drops of 1 when it is false. A non-stackable item always makes quantity
            // drops of 1.
            int num = (stackUp) ? 1 : quantity;
            if(!item.IsStackable)
            {
                num = quantity;
            }
            for(int a = 0; a < num; a++)
            {
                int amountPerDrop = (stackUp) ? quantity : 1;
                if(!item.IsStackable)
                {
                    amountPerDrop = 1;
                }
                if(IsMultiplayer)
                {
                    // In multiplayer the match object spawns the item by prefab name and item id.
                    // The other values are the same ones the offline branch applies to the local
                    // instance.
                    _multiplayerMatch.Send_CreateItem(item.GetPrefab.name, position, item.GetItemDataId, resLeft, amountPerDrop, droppedFromPlayer, localPlayerController.transform.position);
                }
                else
                {
                    InteractionHandler interaction = Instantiate(item.GetPrefab, position, Quaternion.identity).GetComponent<InteractionHandler>();
                    interaction.GetComponentItem.SetItemData(item);
                    interaction.GetComponentItem.SetResistanceLeft(resLeft);
                    // The player's position is passed to DropItem together with droppedFromPlayer,
                    // so the drop is placed relative to where the player stands.
                    interaction.GetComponentItem.DropItem(amountPerDrop, localPlayerController.transform.position, droppedFromPlayer);
                }
            }
            // The inventory HUD is redrawn once after all drops, not after each one.
            UpdateInventoryHud();
        }
        public void CreateThrowableWeapon(int throwableId, Vector3 posToSpawn, Vector3 direction)
        {
            if(IsMultiplayer)
            {
                //net instance is casting the spawn of setting the  THROW
                _multiplayerMatch.Send_CreateThrowableItem(throwableItemsPrefabs[throwableId].name, posToSpawn).GetComponent<PropThrowableWeapon>().ThrowSetup(direction);
            }
            else
            {
                Instantiate(throwableItemsPrefabs[throwableId], posToSpawn, Quaternion.identity).GetComponent<PropThrowableWeapon>().ThrowSetup(direction);
            }
           
        }
        /// <summary>
        /// Same flow as CreateThrowableWeapon, except the spawned prefab is set up through its
        /// PropThrowablePetBall component. A prefab without that component would fail when
        /// ThrowSetup is called.
        /// </summary>
        public void CreateThrowableItem(int throwableId, Vector3 posToSpawn, Vector3 direction)
        {
            if (IsMultiplayer)
            {
                _multiplayerMatch.Send_CreateThrowableItem(throwableItemsPrefabs[throwableId].name, posToSpawn).GetComponent<PropThrowablePetBall>().ThrowSetup(direction);
                return;
            }
            Instantiate(throwableItemsPrefabs[throwableId], posToSpawn, Quaternion.identity).GetComponent<PropThrowablePetBall>().ThrowSetup(direction);
        }
        GameObject CreateLandVehicle(int vehicleId, Vector3 pos, Quaternion rot)
        {
            // Only vehicle ids 3, 4 and 5 count toward the vehicle-built achievement, as bicycle,
            // scooter and quadricycle. Every other id spawns without recording anything.
            switch(vehicleId)
            {
                case 3:
                    Achievements.AchievementsManager.Instance.AddVehicleBuilt(VehicleType.Bicycle);
                    break;
                case 4:
                    Achievements.AchievementsManager.Instance.AddVehicleBuilt(VehicleType.Scooter);
                    break;
                case 5:
                    Achievements.AchievementsManager.Instance.AddVehicleBuilt(VehicleType.Quadricycle);
                    break;
            }
            // The vehicle is parented under parentForLandVehiclesByPlayer, apart from the props
            // created by CreateObjectProp.
            return Instantiate(vehiclesList[vehicleId].GetVehiclePrefab, pos, rot, parentForLandVehiclesByPlayer);
        }
        public void DestroyGameObject(GameObject objToDestroy)
        {
            if(IsMultiplayer)
            {
                _multiplayerMatch.DestroyGameObject(objToDestroy);
            }
            else
            {
                Destroy(objToDestroy);
            }
        }
        /// <summary>
        /// This overload identifies the object by its online id, which has meaning only in a match.
        /// Offline it logs an error and does nothing.
        /// </summary>
        public void DestroyGameObject(int onlineObjId)
        {
            if(!IsMultiplayer)
            {
                Debug.LogError("ERROR: online ID should not be destroyed OFFLINE!");
                return;
            }
            _multiplayerMatch.Send_DestroyGameObject(onlineObjId);
        }
        /// <summary>
        /// Deactivates and forgets the first created prop whose name suffix equals propId, then
        /// removes it from the saved world. With syncOnline it also tells the connected peer.
        /// </summary>
        public void RemoveOwnedPropFromScene(int propId, bool syncOnline)
        {
            // Offline, -1 marks a prop with no owner, so there is nothing to look up. In
            // multiplayer the call goes on, but the sync step at the end is skipped for -1.
            if(propId == -1 && !IsMultiplayer)
            {
                Debug.Log("GameManager: Prop to destroy not owned by player");
                return;
            }
            for(int a = 0; a < _listOfAllPropsCreated.Count; a++)
            {
                // Destroyed entries stay in the list as null references; they are logged and
                // skipped instead of being removed here.
                if(_listOfAllPropsCreated[a] == null)
                {
                    Debug.LogError("ERROR: null game object in the list, array position: " + a.ToString());
                    continue;
                }
                string[] ts = _listOfAllPropsCreated[a].name.Split(new char[] { '@' });
                // A name with no "@" has no owner id to compare, which is the case for props
                // created with a negative ownedId.
                if(ts.Length <= 1)
                {
                    Debug.LogError("ERROR: WRONG game object name set in the list, array position: " + a.ToString());
                    continue;
                }
                if(ts[1] == propId.ToString())
                {
                    Debug.Log("LOG: prop removed from _listOfAllPropsCreated");
                    _listOfAllPropsCreated[a].SetActive(false);
                    // Removing while iterating is safe here only because the loop breaks at once,
                    // so only the first matching prop is removed.
                    _listOfAllPropsCreated.RemoveAt(a);
                    break;
                }
            }
            Debug.Log(string.Format("Removing PROP ID {0} from scene and saving!", propId));
            // The saved-world removal runs even when no scene object matched, so the saved data is
            // cleared either way.
            GetSavedDataWorld.RemoveCreatedProp(propId);
            if(syncOnline && Online_IsConnectedAndInRoom && propId != -1)
            {
                Online_PropDestroyOwnedByPlayer(propId);
            }
        }
        /// <summary>
        /// Shows the 3D world map in map, sailing-menu and sailing states and hides it in every
        /// other state.
        /// </summary>
        void WorldMapToggle()
        {
            worldMap3d.SetActive(gameState == GameState.MapMode || gameState == GameState.SailingMenu || gameState == GameState.PlayerSailing);
            // All map covers are hidden first so that at most one stays active after this call.
            for(int a = 0; a < uiMapsCovers.Length; a++)
            {
                uiMapsCovers[a].SetActive(false);
            }
            if(lastWorldScenePoint == WorldScenesAndPoints.Lobby01)
            {
                // The lobby scene has no cover of its own; there StartingMapsManager only
                // re-checks the map, with true.
                StartingMapsManager.Instance.CheckWorldMap(true);
            }
            else
            {
                StartingMapsManager.Instance.CheckWorldMap(false);
                // The cover array is indexed by the WorldScenesAndPoints value cast to int, so it
                // needs one entry per scene point.
                uiMapsCovers[(int)lastWorldScenePoint].SetActive(true);
            }
            // Listeners receive the map's final visibility, read back from the object, not the
            // state checked above.
            OnWorldMapActive?.Invoke(worldMap3d.activeSelf);
        }
        /// <summary>
        /// Advances every day-based counter by one day. forcedPass lets random quests be generated
        /// even when the player is not in SleepMode.
        /// </summary>
        public void DayTurnOver(bool forcedPass)
        {
            Debug.Log("GameManager: A DAY HAS PASSED IN GAME - d/m/y ["+GetCurrentDate.day + "/" + GetCurrentDate.month + "/" + GetCurrentDate.year+"]");
            // This runs on every turnover while the year equals 2, not only on its first day.
            if(GetCurrentDate.year == 2)
            {
                DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_firstYear, "");
            }
            // Every interacted prop first loses a day, and then all entries at zero or below are
            // dropped together, so the list is never changed while the loop indexes it.
            int originalLength = GetSavedDataWorld.GetListOfPropsInteracted.Count;
            for(int a = 0; a < originalLength; a++)
            {
                GetSavedDataWorld.GetListOfPropsInteracted[a].DecreaseDaysLeft();
            }
            GetSavedDataWorld.GetListOfPropsInteracted.RemoveAll(x => x.GetDaysLeft <= 0); //remove days left since interacted without respawn
            originalLength = GetSavedDataWorld.GetListOfSceneryPropsDestroyed.Count;
            for(int a = 0; a < originalLength; a++)
            {
                GetSavedDataWorld.GetListOfSceneryPropsDestroyed[a].DecreaseDaysLeft();
            }
            GetSavedDataWorld.GetListOfSceneryPropsDestroyed.RemoveAll(x => x.GetDaysLeft <= 0); //remove days left since interacted without respawn
            //check if food items should be decreased
            {
                // The count is read once before the loop, but replacing spoiled food can shrink
                // the inventory while the loop runs. The guard below skips indices that no longer
                // exist.
                int numOfItems = playerCharacterData.GetItemsInventory.Count;
                for(int a = 0; a < numOfItems; a++)
                {
                    //organic trash has a possibility to be the last item replaced among the same kind
                    if(a >= playerCharacterData.GetItemsInventory.Count)
                    {
                        Debug.Log("WARNING GameManager: item length is wrong when day turn over.");
                        continue;
                    }
                    ItemSaveData isd = playerCharacterData.GetItemsInventory[a];
                    if(isd.CanSpoil)
                    {
                        ItemData itd = ItemManager.Instance.GetItemDataById(isd.GetItemDataId);
                        // Resistance drops by one per day; the item's base resistance is passed as
                        // the second argument.
                        isd.ChangeResistance(-1, itd.GetBaseResistance);
                        if(isd.GetResistanceLeft <= 0)
                        {
                            //item gets bad
                            InventoryAddItem(itemForOrganicTrash, 1, itemForOrganicTrash.GetBaseResistance, false);
                            //check if it was equipped, otherwise remove
                            InventoryRemoveItemEquipped(itd.GetItemType, isd.GetUniqueSystemId, itd.GetCharacterGraphicId);
                            // Resistance is reset before one unit is removed, so any units left in
                            // the same stack start again at full base resistance. Example: a stack
                            // of 3 that hits 0 becomes a stack of 2 at base resistance plus one
                            // organic trash.
                            isd.SetResistance(itd.GetBaseResistance);
                            if(playerCharacterData.RemoveItem(isd.GetUniqueSystemId, false, 1) == 1) // will be replaced by org.trash
                            {
                                // The entry left the list, so later items moved down one slot; re-read this slot.
                                numOfItems--;
                                a--;
                            }
                        }
                    }
                }
            }
            //check if food items in storages should be decreased
            {
                // Fridges, aquariums, insect houses, wormeries and locked treasure chests are
                // skipped, so food in them never spoils here. An unlocked chest spoils like any
                // other storage.
                List<PropSaveData> allStorages = GetSavedDataWorld.GetListOfStoragesCreated;
                int originalLength2;
                int numOfItems;
                int converted;
                for(int b = 0; b < allStorages.Count; b++)
                {
                    if(!allStorages[b].IsRefrigerator && !allStorages[b].IsAquarium && !allStorages[b].IsInsectHouse && !allStorages[b].IsWormery
                        && (!allStorages[b].IsTreasureChest || allStorages[b].IsTreasureChestUnlocked))
                    {
                        originalLength2 = allStorages[b].GetStorageItemList.Count;
                        numOfItems = originalLength2;
                        for(int a = 0; a < numOfItems; a++)
                        {
                            //orgTrash has possibility to be replaced
                            ItemSaveData isd = allStorages[b].GetStorageItemList[a];
                            if(isd.CanSpoil)
                            {
                                // Storage items lose one point per day like inventory items, with
                                // 999 passed in place of the item's base resistance.
                                isd.ChangeResistance(-1, 999); //as always need to change day resistance
                                if(isd.GetResistanceLeft <= 0)
                                {
                                    //item inside the storage gets bad and is replaced by new org trash:
                                    converted = 1;
                                    // A new organic trash entry gets a fresh unique id from the
                                    // saved world and today's date before it is added to the same
                                    // storage.
                                    ItemSaveData newItSave = PlayerManager.Instance.ItemCopyFromReference(GetSavedDataWorld.GetUniqueItemIdAndSetNext(), itemForOrganicTrash, converted, timeWeatherManager.GetCurrentDate, itemForOrganicTrash.GetBaseResistance);
                                    allStorages[b].AddNewItemToStorage(itemForOrganicTrash, newItSave); //a new org trash is added inside the storage
                                    if(allStorages[b].RemoveItemFromStorage(isd.GetUniqueSystemId, false, 1) == 1) //the old bad one gets removed from the storage
                                    {
                                        // When exactly one unit was removed the entry left the
                                        // list, so every later item moved down one slot.
                                        // Refreshing the count and stepping a back re-reads that
                                        // slot.
                                        numOfItems = allStorages[b].GetStorageItemList.Count; // the length changed so refresh
                                        a--; //array length has changed, must decrease array reading
                                    }
                                    else
                                    {
                                        ItemData itd = ItemManager.Instance.GetItemDataById(isd.GetItemDataId);
                                        // Otherwise only part of a stack was removed; the rest of
                                        // the stack restarts at base resistance, and the index is
                                        // kept.
                                        isd.SetResistance(itd.GetBaseResistance);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //check if it is the time for crops to be ready or watered
            {
                // Props with a crop planted or still marked as watered are collected first, and
                // only these advance their harvest day.
                List<PropSaveData> propsPlanted = GetSavedDataWorld.GetListOfPropsCreated.FindAll(y => y.GetCropItemIdPlanted > -1 || y.IsCropWatered);
                for(int a = 0; a < propsPlanted.Count; a++)
                {
                    propsPlanted[a].CropUpdateHarvestDay();
                }
            }
            creaturesManager.AnimalsDayPassed(GetSavedDataWorld.GetAnimalList);
            //check if there is a quest day to decrease in this day
            if(!CoreManager.Instance.IsNewStoryRunning)
            {
                for(int a = 0; a < GetSavedDataWorld.GetQuestsList.Count; a++)
                {
                    if(GetSavedDataWorld.GetQuestsList[a].GetQuestType == QuestType.OpenQuest && !GetSavedDataWorld.GetQuestsList[a].IsCompleted)
                    {
                        GetSavedDataWorld.GetQuestsList[a].DecreaseDaysLeft();
                        // DecreaseDaysLeft may change the quest list, so the index is checked
                        // again before the quest is read.
                        if(GetSavedDataWorld.GetQuestsList.Count <= a)
                        {
                            Debug.LogError("CRITICAL WARNING: a quest does not exist at given array '" + a.ToString() + "'. CHECK!");
                            break;
                        }
                        // A quest fails once its days left fall below zero, so the last day with
                        // zero days left can still be finished.
                        if(GetSavedDataWorld.GetQuestsList[a].GetDaysLeftToComplete < 0)
                        {
                            Quest_Failed(QuestManager.Instance.GetQuestBasedOnId(GetSavedDataWorld.GetQuestsList[a].GetQuestId), GetSavedDataWorld.GetQuestsList[a].GetPhaseRunning, true, false);
                        }
                    }
                }
                UpdateQuestHud();
            }
            //update storage
            if(tempStorageInteracted != null)
            {
                StorageUpdateHud();
            }
            if(forcedPass || (gameState == GameState.SleepMode && !IsGameDemo))
            {
                // Random quests and staff costs run only offline or on the master client, so they
                // are applied once per match and not once per player.
                if(!IsMultiplayer || IsMasterClient)
                    Quest_Random_Generate();
            }
            UpdateInventoryHud();
            if(!IsMultiplayer || IsMasterClient)
            {
                // With no coins left all staff are fired; otherwise the daily wage total is
                // debited and the next day's cost is recalculated.
                if(playerCharacterData.GetCoins <= 0)
                {
                    StaffFireAll();
                }
                else
                {
                    PlayerAddOrRemoveCoins(_financeStaffDailyDebit, FinanceTransaction.DebitStaff);
                    UpdateStaffCostsDaily();
                }
            }
            VacancyHouse_Run();
            // The achievement is set on every turnover from year 2 on.
            if(GetCurrentDate.year > 1)
            {
                MyScripts.Achievements.AchievementsManager.Instance.SetAchievement(AchievementId.Live_island);
            }
            Banking_IncreaseDaysPassed();
            // The OnDayPassed event fires last, after all saved data for the new day has been
            // updated.
            OnDayPassed?.Invoke();
        }
        void WeatherChanged()
        {
            // Rain or snow marks every created prop as watered; props without a crop go through
            // the same call.
            if(timeWeatherManager.IsRainingOrSnowing)
            {
                for(int a = 0; a < GetSavedDataWorld.GetListOfPropsCreated.Count; a++)
                {
                    GetSavedDataWorld.GetListOfPropsCreated[a].CropSetWatered();
                }
            }
        }
        public void DayCycleAdvanceTime(float hour)
        {
            timeWeatherManager.SetCurrentTimeOfDay(hour);
        }
        /// <summary>
        /// Must run before MovePlayerInOrOutExecute, because it stores the target scene point and
        /// spawn index that Execute reads.
        /// </summary>
        public void MovePlayerInOrOutPrepare(WorldScenesAndPoints point, int idPosition)
        {
            ChatIconSet(0, null);
            SetGameState(GameState.GoingInsideOrOutside);
            lastWorldScenePoint = point;
            lastSpawnId = idPosition;
            // Interiors are loaded or unloaded after the new target is stored, and before the HUD
            // transition coroutine starts.
            Game_LoadOrUnloadInteriors();
            StartCoroutine(playerHud.LoadMovePlayerInOrOutToggle());
        }
        public void MovePlayerInOrOutExecute()
        {
            // myOrgPos is the player's Transform, not a copied position, so the camera call below
            // reads the position as it is after the move request.
            Transform myOrgPos = localPlayerController.transform;
            // The scene point cast to int selects the spawn list, and lastSpawnId selects the
            // transform within it, so both must be in range.
            Transform spawnAt = playerSpawnList[(int)lastWorldScenePoint].SpawnPointsTransform[lastSpawnId];
            if(IsMultiplayer)
            {
                if(IsMasterClient)
                {
                    // In a match the host is placed half a unit to the right of the spawn point
                    // and the guest half a unit to the left, so the two never share the exact
                    // spot.
                    localPlayerController.MovePlayerToPosition(spawnAt.position + Vector3.right / 2);
                }
                else
                {
                    localPlayerController.MovePlayerToPosition(spawnAt.position + (Vector3.right * -1) / 2);
                }
            }
            else
            {
                localPlayerController.MovePlayerToPosition(spawnAt.position);
            }
            Vector3 rot = spawnAt.rotation.eulerAngles;
            // Only the spawn's Y rotation is applied to the character graphics, so the character
            // stays upright.
            playerCharacterHandler.RotateCustomGraphics(new Vector3(0, rot.y, 0));
            CameraController.Instance.MoveToPosition(myOrgPos.position);
            // The ambient type is stored per spawn point, in the same index order as the spawn
            // transforms.
            SceneAmbientType sat = playerSpawnList[(int)lastWorldScenePoint].SpawnSceneAmbientType[lastSpawnId];
            timeWeatherManager.IndoorSceneToggle(sat);
            Game_AudioAdjustBySceneType(sat);
            lastSceneAmbientType = sat;
            // The minimap is shown only when the new spot is outdoors.
            playerHud.MiniMapToggle(lastSceneAmbientType == SceneAmbientType.Outdoor);
        }
        /// <summary>
        /// Returning to Playing ends the GoingInsideOrOutside state set by the prepare step.
        /// </summary>
        public void MovePlayerInOrOutFinish()
        {
            SetGameState(GameState.Playing);
        }

        /// <summary>
        /// Pushes health, stamina and coins to the HUD; it reads current values and does not change
        /// them.
        /// </summary>
        void UpdatePlayerHudFrequently()
        {
            playerHud.UpdateHealth(playerCharacterData.GetCurrentHealth, playerCharacterData.GetMaxHealth);
            playerHud.UpdateStamina(playerCharacterData.GetCurrentStamina, playerCharacterData.GetMaxStamina);
            playerHud.UpdateCoins(playerCharacterData.GetCoins);
        }
        public void UpdateInventoryHud()
        {
            // inventoryMinSlots sets how many slots the inventory HUD shows even when fewer items
            // are held.
            playerHud.InventoryUpdateList(playerCharacterData, inventoryMinSlots);
        }
        void UpdateQuestHud()
        {
            // As with quest deadlines in DayTurnOver, the quest panel is left untouched while a
            // new story is running.
            if(CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            playerHud.QuestItemsReset();
            int orderId = 0;
            bool hasFocusUi = false;
            for(int a = 0; a < GetSavedDataWorld.GetQuestsList.Count; a++)
            {
                // orderId counts rows actually shown, so the cap applies to listed quests, not to
                // list positions.
                if(orderId >= 99)
                {
                    Debug.LogError("ERROR: not possible to have more than 99 active quests");
                    break;
                }
                QuestSaveData qsd = GetSavedDataWorld.GetQuestsList[a];
                QuestData qd = QuestManager.Instance.GetQuestBasedOnId(qsd.GetQuestId);
                // Only one group is listed at a time: incomplete quests by default, or completed
                // ones when questShowCompletedQuests is set.
                if((!qsd.IsCompleted && !questShowCompletedQuests) || (qsd.IsCompleted && questShowCompletedQuests))
                {
                    playerHud.QuestUpdateUi(orderId, qd, qsd.GetPhaseRunning, qsd.GetTimesCompletedSameQuest, qsd.GetDaysLeftToComplete);
                    if(!hasFocusUi)
                    {
                        // The first listed quest receives UI focus; later rows are added without
                        // moving it.
                        playerHud.QuestFocusUi(orderId);
                        hasFocusUi = true;
                    }
                    orderId++;
                }
            }
            Quest_ReadPinedList();
        }
        void UpdateMyStats()
        {
            playerHud.UpdatePlayerStats(GetSavedDataPlayer);
        }
        void UpdateSkillsHud()
        {
            playerHud.UpdateSkillList(playerCharacterData);
        }
        void UpdateMessagesHud()
        {
            playerHud.MessagesUiReset();
            int orderId = 0;
            // Messages are read from the end of the list, so the last stored message takes row 0.
            for(int a = GetSavedDataWorld.GetMessageList.Count - 1; a >= 0; a--)
            {
                MessageSaveData msd = GetSavedDataWorld.GetMessageList[a];
                MessageData md = _gameEventsManager.GetMessageDataById(msd.GetMessageId);
                playerHud.MessageUpdateUi(orderId, md, msd);
                orderId++;
            }
        }
        void UpdateCharacterGraphics()
        {
            // Skin and hair color enums are cast to int and used as indices into the same color
            // table.
            int colorN = (int)GetSavedDataPlayer.GetCharacterData.GetSkinColor;
            localPlayerController.SetupCharacter(GetSavedDataPlayer.GetCharacterData.GetGender, GetSavedDataPlayer.GetCharacterData.GetHairType,
                PlayerManager.Instance.GetColorFullOptions[colorN], PlayerManager.Instance.GetColorFullOptions[(int)GetSavedDataPlayer.GetCharacterData.GetHairColor]);
            for(int a = 0; a < playerCharacterData.GetItemsInventory.Count; a++)
            {
                ItemSaveData isd = playerCharacterData.GetItemsInventory[a];
                ItemData itd = ItemManager.Instance.GetItemDataById(isd.GetItemDataId);
                // A missing item definition ends the whole refresh, so equipped items after it are
                // not drawn.
                if(itd == null)
                {
                    Debug.LogError("GameManager: ERROR updating reading id "  + a + ", item is null in GameManager");
                    return;
                }
                if(isd.IsEquippedInBody)
                {
                    // Only bags, hats and clothes worn on the body and having a graphic id of zero
                    // or more are put on the character model.
                    if(itd.GetItemType == ItemType.Bag || itd.GetItemType == ItemType.Hat || itd.GetItemType == ItemType.Clothes)
                    {
                        if(itd.GetCharacterGraphicId >= 0)
                        {
                            playerCharacterHandler.ItemSetEquipped(itd.GetItemType, itd.GetCharacterGraphicId, false, itd.GetAudioClip, true);
                        }
                    }
                }
            }
        }
        //To inform the world that the player has interacted with a certain prop (so it can dissapear for a given period of time)
        public int PropCheckInteractedDaysLeft(int propId, int ownerId)
        {
            // The saved world returns the days left before the prop shows again.
            return GetSavedDataWorld.PropCheckInteractedDaysLeft(propId, ownerId);
        }
        public void PropAddAsInteracted(int propId, int ownedByPlayerId)
        {
            // Props are hidden for _propItemRespawnInDays days.
            GetSavedDataWorld.PropAddAsInteracted(propId, ownedByPlayerId, _propItemRespawnInDays);
            // The peer is told only for owned props (not -1) and only when the other player is in
            // a different scene.
            if(IsMultiplayer && ownedByPlayerId != -1 && lastWorldScenePoint != _multiplayerMatch.GetOtherPlayerWorldScene)
            {
                Online_Region_PropSync(0, propId);
            }
        }
        public void PropAddAsInteracted_OnlineReceive(int propId)
        {
            // A prop received from the peer is stored with owner -1, so it never leads to another
            // sync.
            GetSavedDataWorld.PropAddAsInteracted(propId, -1, _propItemRespawnInDays);
        }
        public void PropShowLifePoints(float currentLp, float maxLp, Vector3 pos)
        {
            // Values are only cached here. The timer starts at 5 and PropHideLifePoints sets it to
            // 0 and disables the HUD panel at once.
            showPropLpTimer = 5;
            savedPropLpPosition = pos;
            lastPropLp = currentLp;
            lastPropMaxLp = maxLp;
        }
        public void PropHideLifePoints()
        {
            showPropLpTimer = 0;
            playerHud.PropLifePointsDisable();
        }
        public int PropCheckForBeds()
        {
            // Counts created props flagged as beds.
            return GetSavedDataWorld.GetListOfPropsCreated.FindAll(x => x.IsBed).Count;
        }
        public int PropCheckForWorkbenches()
        {
            // Counts created props whose prefab id is 128.
            return GetSavedDataWorld.GetListOfPropsCreated.FindAll(x => x.GetPrefabId == 128).Count;
        }
        //To check scenery props that need to respawn after a given amount of days
        public int PropSceneryCheckIfDestroyed(int propId)
        {
            return GetSavedDataWorld.PropCheckSceneryDestroyedDaysLeft(propId);
        }
        /// <summary>
        /// Records the scenery prop as destroyed and, when the other player is in a different
        /// scene, sends sync mode 1, where interactions use mode 0.
        /// </summary>
        public void PropSceneryAddAsDestroyed(int propId, bool neverRespawn)
        {
            PropSceneryAddAsDestroyed_Set(propId, neverRespawn);
            if(IsMultiplayer && lastWorldScenePoint != _multiplayerMatch.GetOtherPlayerWorldScene)
            {
                Online_Region_PropSync(1, propId); //remove prop from online gameworld here
            }
        }
        public void PropSceneryAddAsDestroyed_Set(int propId, bool neverRespawn)
        {
            // neverRespawn uses 9999 days instead of the normal respawn delay. Calling this method
            // alone records the prop without any online sync.
            GetSavedDataWorld.PropSceneryAddAsDestroyed(propId, neverRespawn ? 9999 : _propDestroyedRespawnInDays);
        }
        public CreationData GetCreationDataByPropId(int propId)
        {
            // Linear search that returns the first creation entry linked to propId, or null when
            // none matches.
            for(int a = 0; a < creationDataObjsList.Length; a++)
            {
                if(creationDataObjsList[a].GetPropIdLinked == propId)
                {
                    return creationDataObjsList[a];
                }
            }
            return null;
        }
        public bool AreThereEnemiesNearby()
        {
            return creaturesManager.AreThereEnemiesNearby();
        }
        //TO GET SOME INFORMATION:
        public DateData GetCurrentDate => timeWeatherManager.GetCurrentDate;
        /// <summary>
        /// The properties below read straight from timeWeatherManager without caching.
        /// </summary>
        public float GetCurrentTime => timeWeatherManager.GetCurrentTimeOfDay;
        public Season GetCurrentSeason => timeWeatherManager.GetCurrentDate.season;
        public string GetDateInString(int year, int month, int day) => timeWeatherManager.GetDateFormat(year, month, day);
        public bool GetIfItIsNight => timeWeatherManager.GetIsItNight;
        public bool GetIfItIsWinter => timeWeatherManager.IsItWinter;
        public bool GetIfItIsRaining => timeWeatherManager.IsRainingOrSnowing;
        public int GetMonthsPerYear => timeWeatherManager.GetMonthsPerYear;
        public int GetDaysPerMonth => timeWeatherManager.GetDaysPerMonth;
        public DateData GetDateBasedInDays(int howManyDays)
        {
            // Adds days to today's date and carries into the next month and year. Example with
            // 30-day months: day 28 of month 12 plus 5 gives 33, which becomes day 3 of month 1 of
            // the next year.
            int monthLength = GetDaysPerMonth;
            DateData td = new DateData();
            int nextDay = GetCurrentDate.day + howManyDays;
            int resDay;
            int resMonth = GetCurrentDate.month;
            int resYear = GetCurrentDate.year;
            if(nextDay > monthLength)
            {
                resDay = nextDay - monthLength;
                resMonth++;
                if(resMonth > GetMonthsPerYear)
                {
                    resMonth = 1;
                    resYear++;
                }
            }
            else
            {
                // No rollover is needed, e.g. day 10 plus 5 stays day 15 of the same month and
                // year.
                resDay = nextDay;
            }
            td.day = resDay;
            td.month = resMonth;
            td.year = resYear;
            return td;
        }
        /// <summary>
        /// Replaces placeholder words in a message with player, place and character names and with
        /// localized input labels, optionally coloring the labels.
        /// </summary>
        public string GetTextReplacedByCodes(bool changeColor, string originalMsg, string originalColor = "")
        {
            string playerName = GetSavedDataPlayer.GetCharacterData.GetCharacterName;
            string pName = GetSavedDataWorld.GetPropertyName;
            string tName = GetSavedDataWorld.GetTownName;
            string rName = GetSavedDataWorld.GetRegionName;
            string marriedTo = GetNpcNameCodeByCharacterId(GetSavedDataPlayer.GetMarriedToNpc);
            // A non-empty originalColor is turned into an opening color tag. Each colored label
            // closes its own color and then reopens this one, so the text after it goes back to
            // its color.
            if (!string.IsNullOrEmpty(originalColor))
            {
                originalColor = "<color=" + originalColor + ">";
            }
            // Example with changeColor true and originalColor "#fff": a label becomes "<color=" +
            // chatFeaturedColor + ">" + text + "</color><color=#fff>". With changeColor false only
            // the localized text is used, plus any trailing space.
            string im = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_movement") + (changeColor ? "</color>" + originalColor : "");
            string ij = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_jump") + " " + (changeColor ? "</color>" + originalColor : "");
            string ir = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_run") + " " + (changeColor ? "</color>" + originalColor : "");
            string ii = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_interaction") + " " + (changeColor ? "</color>" + originalColor : "");
            string id = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_defense") + (changeColor ? "</color>" + originalColor : "");
            string ic = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_action") + (changeColor ? "</color>" + originalColor : "");
            string ib = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + " " + Language_GetTextById("input_building") + (changeColor ? "</color>" + originalColor : "");
            string ib2 = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + " " + Language_GetTextById("input_rebase") + (changeColor ? "</color>" + originalColor : "");
            string iq = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_quests") + " " + (changeColor ? "</color>" + originalColor : "");
            string ist = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_stats") + (changeColor ? "</color>" + originalColor : "");
            string ii2 = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_inventory") + " " + (changeColor ? "</color>" + originalColor : "");
            string im2 = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_map") + " " + (changeColor ? "</color>" + originalColor : "");
            string isq = (changeColor ? "<color=" + chatFeaturedColor + ">" : "") + Language_GetTextById("input_quickSlots") + " " + (changeColor ? "</color>" + originalColor : "");
            // playerName is replaced first, so the PlayerCharacter code met in the character loop
            // below has already been replaced.
            string codeReplaced = originalMsg.Replace("playerName", playerName);
            codeReplaced = codeReplaced.Replace("propertyName", pName);
            codeReplaced = codeReplaced.Replace("townName", tName);
            codeReplaced = codeReplaced.Replace("regionName", rName);
            codeReplaced = codeReplaced.Replace("input_movement", im);
            codeReplaced = codeReplaced.Replace("input_jump", ij);
            codeReplaced = codeReplaced.Replace("input_run", ir);
            codeReplaced = codeReplaced.Replace("input_interaction", ii);
            codeReplaced = codeReplaced.Replace("input_defense", id);
            codeReplaced = codeReplaced.Replace("input_action", ic);
            codeReplaced = codeReplaced.Replace("input_building", ib);
            codeReplaced = codeReplaced.Replace("input_rebase", ib2);
            codeReplaced = codeReplaced.Replace("input_quests", iq);
            codeReplaced = codeReplaced.Replace("input_stats", ist);
            codeReplaced = codeReplaced.Replace("input_inventory", ii2);
            codeReplaced = codeReplaced.Replace("input_map", im2);
            // The "input_shortCuts" placeholder takes the label built from the "input_quickSlots"
            // text id.
            codeReplaced = codeReplaced.Replace("input_shortCuts", isq);
            // marriedTo holds a character's placeholder code, not the name, so it is swapped for
            // that character's displayed name by the loop below, as long as that character's id
            // falls in 0 to 17.
            codeReplaced = codeReplaced.Replace("npcToMarryName", marriedTo);
            // Character ids 0 to 17 are cast to CharacterIds, and each one's code is replaced by
            // the HUD's name at the same index.
            for(int a = 0; a < 18; a++)
            {
                string oldTextToReplace = GetNpcNameCodeByCharacterId((CharacterIds)a);
                codeReplaced = codeReplaced.Replace(oldTextToReplace, playerHud.GetCharactersNames[a]);
            }
            return codeReplaced;
        }
        /// <summary>
        /// Maps each character id to the placeholder word used in message text. Ids without a case
        /// return an empty string.
        /// </summary>
        public string GetNpcNameCodeByCharacterId(CharacterIds charId)
        {
            string res;
            switch(charId)
            {
                case CharacterIds.Artist:
                    res = "artistName";
                    break;
                case CharacterIds.Trader:
                    res = "traderName";
                    break;
                case CharacterIds.PlayerCharacter:
                    res = "playerName";
                    break;
                case CharacterIds.Herbalist:
                    res = "herbalistName";
                    break;
                case CharacterIds.Witch:
                    res = "witchName";
                    break;
                case CharacterIds.Mechanic:
                    res = "mechanicName";
                    break;
                case CharacterIds.Elder:
                    res = "elderName";
                    break;
                case CharacterIds.Captain:
                    res = "captainName";
                    break;
                case CharacterIds.Beggar:
                    res = "beggarName";
                    break;
                case CharacterIds.Doctor:
                    res = "doctorName";
                    break;
                case CharacterIds.Professor:
                    res = "professorName";
                    break;
                case CharacterIds.StudentFemale:
                    res = "studentFName";
                    break;
                case CharacterIds.StudentMale:
                    res = "studentMName";
                    break;
                case CharacterIds.Guard:
                    res = "guardName";
                    break;
                case CharacterIds.PubOwner:
                    res = "pubOwnerName";
                    break;
                case CharacterIds.Fisherman:
                    res = "fishermanName";
                    break;
                case CharacterIds.Pilot:
                    res = "pilotName";
                    break;
                case CharacterIds.PlayerParents:
                    res = "playerParents";
                    break;
                case CharacterIds.Lighthouse:
                    res = "lighthouse";
                    break;
                case CharacterIds.Pirate:
                    res = "pirate";
                    break;
                default:
                    res = "";
                    break;
            }
            return res;
        }
        public string GetNpcRealNameByCharacterId(CharacterIds charId)
        {
            string codeChar = GetNpcNameCodeByCharacterId(charId);
            // Replacing the whole code with a name returns the name from the HUD's character name
            // list at the index of charId.
            return codeChar.Replace(codeChar, playerHud.GetCharactersNames[(int)charId]);
        }

        public void SetUiFocus()
        {
            // Focus is chosen by UiGamePadHelper for the current gameState.
            UiGamePadHelper.Instance.SetFocusForGameState(gameState);
        }
    }
}
