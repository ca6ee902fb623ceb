/*
 * Rebuilds a session from the world save and runs region changes, menu windows and music in this
 * part of GameManager. Saved props, pets, animals, land vehicles and staff are spawned in
 * coroutines that pause for fixed-update steps, and terrain is then painted under the props
 * collected on the way. A region change enables the target terrains, additively loads the new
 * sub-scene, unloads the old one, and waits for Game_PreLoadInteriors to report interiors ready
 * before returning to Playing. Window toggling maps game states to HUD tabs, sounds, tutorials and
 * world time, while all music changes go through one fading coroutine. Park-attraction and tourist
 * methods forward actions to the multiplayer match when online and raise events when messages
 * arrive.
 */
using System.Collections;
using Cinemachine;
using Facepunch.Steamworks;
using MyScripts.GameCore;
using MyScripts.GameDesign.Assets_Scripts.Data;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.FishSystem;
using MyScripts.GameDesign.FishSystem.Scriptables;
using MyScripts.GameDesign.GameLogic.HUD;
using MyScripts.GameDesign.Inputs;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Messages;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.PlayerSystem;
using MyScripts.GameDesign.QuestResearchSystem;
using MyScripts.GameDesign.Separated_scripts.AnimationLib;
using MyScripts.GameDesign.Separated_scripts.EventsHappening;
using MyScripts.GameDesign.Separated_scripts.Indoors;
using MyScripts.GameDesign.Separated_scripts.Skills;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.GameDesign.StartingMaps;
using MyScripts.GameDesign.Tutorial;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesign.VFXsystem;
using MyScripts.KickStarter;
using Photon.Pun;
using Photon.Realtime;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        /// <summary>
        /// Spawns saved world objects in a fixed order: it first drops props tied to letters, then
        /// spawns props, pets, animals, land vehicles and staff. _listOfPropsScripts is replaced
        /// here and filled with each spawned prop that has an InteractionHandler, so
        /// Game_LoadPropsTerrainTexture must run only after this coroutine has finished.
        /// </summary>
        private IEnumerator Game_PrepareLoadSavedProps()
        {
            // Objects
            _listOfPropsScripts = new System.Collections.Generic.List<InteractionHandler>();

            // REMOVE PROPS BEFORE CREATING THEM
            // REMOVE PROPS BEFORE CREATING THEM
        
            // Remove props by messages
            for (int i = 0, len = _gameEventsManager.GetQuantityOfLetters; i < len; i++)
            {
                // Any saved prop whose prefab id matches a letter's PropIdReference is removed
                // from the save before the spawn loop, so the loop below never recreates it.
                var msgData = _gameEventsManager.GetMessageDataById(i);
                var psd = GetSavedDataWorld.GetPropByPrefabId(msgData.PropIdReference);
                if (psd != null)
                {
                    // Removal uses the owned id, the per-instance key, even though the lookup was
                    // done by prefab id.
                    GetSavedDataWorld.RemoveCreatedProp(psd.GetOwnedId);
                }
            }
        
            // Create props and Assign
            var pslCount = GetSavedDataWorld.GetListOfPropsCreated.Count;
            // Counts props spawned since the last pause; once it passes 20 the coroutine waits one
            // fixed update and resets, so 50 props pause after the 21st and the 42nd.
            var counter = 0;
            for (int i = 0; i < pslCount; i++)
            {
                var prefabId = GetSavedDataWorld.GetListOfPropsCreated[i].GetPrefabId;
                var ownedId = GetSavedDataWorld.GetListOfPropsCreated[i].GetOwnedId;
                var position = GetSavedDataWorld.GetListOfPropsCreated[i].GetPosition();
                var rotation = GetSavedDataWorld.GetListOfPropsCreated[i].GetRotation();

                // The saved owned id is passed to the spawn, so the new instance carries the same
                // key it was saved with.
                var propCreated = CreateObjectProp(prefabId, position, rotation, ownedId, castOnline: false);
                // Size is applied separately after creation because the spawn call takes only
                // position and rotation.
                propCreated.transform.localScale = GetSavedDataWorld.GetListOfPropsCreated[i].GetSize();

                var propScript = propCreated.GetComponent<InteractionHandler>();
                // Props without an InteractionHandler are still spawned but are not linked to
                // their save entry or listed, so they get no terrain paint later.
                if(propScript != null)
                {
                    propScript.SetOwnedByPlayer(GetSavedDataWorld.GetListOfPropsCreated[i]);
                    _listOfPropsScripts.Add(propScript);
                }

                counter++;
                if (counter > 20)
                {
                    yield return new WaitForFixedUpdate();
                    counter = 0;
                }
            }
        
            // A missing pet list is created before Count is read, so a save without pets loads as
            // an empty list.
            if (GetSavedDataWorld.GetPetList == null)
            {
                GetSavedDataWorld.ResetPetList();
            }
            var petsLen = GetSavedDataWorld.GetPetList.Count;
            var asDone_pets = false;
            for (int i = 0; i < petsLen; i++)
            {
                // The pet type is cast to int and used both as the prefab index for CreatePet and
                // as the index into the pets manager's data list, so both must follow the enum
                // order.
                var id = (int) GetSavedDataWorld.GetPetList[i].GetPetTypeId;
                var pos = GetSavedDataWorld.GetPetList[i].GetPosition();
                var homePos = GetSavedDataWorld.GetPetList[i].GetHomePosition();
                var petCreated = CreatePet(id, pos, Quaternion.identity);
                var petScript = petCreated.GetComponent<PetController>();
                // The pet receives its data entry, its save entry and its saved home position; the
                // empty string is passed as the last argument.
                petScript.SetupPet(_petsManager.GetPetDataList[id],GetSavedDataWorld.GetPetList[i],homePos, "");
                
                _petsSpawned.Add(petScript);
                asDone_pets = true;
            
                // One fixed update passes after each pet is spawned.
                if (asDone_pets) yield return new WaitForFixedUpdate();
            }
        
            var animalsLen = GetSavedDataWorld.GetAnimalList.Count;
            var asDone_ani = false;
            for (int i = 0; i < animalsLen; i++)
            {
                // Animals follow the same pattern as pets: the enum value indexes both the prefab
                // for CreateAnimal and creaturesManager's data list.
                var id = (int) GetSavedDataWorld.GetAnimalList[i].GetAnimalId;
                var pos = GetSavedDataWorld.GetAnimalList[i].GetPosition();
                var homePos = GetSavedDataWorld.GetAnimalList[i].GetHomePosition();
                var animalCreated = CreateAnimal(id, pos, Quaternion.identity);
                var animalScript = animalCreated.GetComponent<AnimalController>();
                animalScript.SetupAnimal(creaturesManager.GetAnimalDataList[id],GetSavedDataWorld.GetAnimalList[i], homePos, "");
                
                animalsSpawned.Add(animalScript);
                asDone_ani = true;
            
                // One fixed update passes after each animal.
                if (asDone_ani) yield return new WaitForFixedUpdate();
            }
        
        
            var vehiclesLen = GetSavedDataWorld.GetVehiclesLandList.Count;
        
            for (int i = 0; i < vehiclesLen; i++)
            {
                // Setup vehicles
                var vsd = GetSavedDataWorld.GetVehiclesLandList[i];

                // Entries of type None are skipped entirely, with no spawn and no pause.
                if (vsd.GetVehicleType != VehicleType.None)
                {
                    // Object instantiation
                    var listIndex = -1;
                    // A linear search finds the first vehiclesList entry whose type matches the
                    // saved one; its position in the array, not the type value, selects the
                    // prefab.
                    for (int j = 0; j < vehiclesList.Length; j++)
                    {
                        if(vehiclesList[j].GetVehicleType != vsd.GetVehicleType) continue;
                    
                        listIndex = j;
                        break;
                    }
                    // A type with no matching entry is logged and that saved vehicle is not
                    // spawned.
                    if(listIndex == -1)
                    {
                        Debug.Log("ERROR: wrong vehicle ID to create from loading!");
                        continue;
                    }

                    var positionToSpawn = vsd.GetPosition;
                    // Every loaded land vehicle spawns with the same 40-degree yaw; only the saved
                    // position is read here.
                    var tractorCreation = CreateLandVehicle(listIndex, positionToSpawn , Quaternion.Euler(0, 40f, 0));
                    var tractorScript = tractorCreation.GetComponent<VehicleLandController>();
                    // The whole save entry is handed to PrepareVehicle, after spawning, to restore
                    // the vehicle's state.
                    tractorScript.PrepareVehicle(vsd);
                    
                    vehiclesSpawned.Add(tractorScript);
                    
                    yield return new WaitForFixedUpdate();
                }
            }

            // A missing staff list is prepared before Count is read.
            if (GetSavedDataWorld.GetListOfStaffHired == null)
            {
                GetSavedDataWorld.StaffSystem_PrepareStaff();
            }
            var staffLen = GetSavedDataWorld.GetListOfStaffHired.Count;
            for (int i = 0; i < staffLen; i++)
            {
                // Get data
                var staff_data = GetSavedDataWorld.GetListOfStaffHired[i];
                var intType = (int) staff_data.GetStaffType;
                // Each staff member stands at the home position of the prop whose unique id is
                // saved; -1 means no home, so that member spawns at the world origin instead.
                var homeUsed = staff_data.GetPropHouseId;
            
                //Get house by unique id
                if (homeUsed == -1)
                {
                    Debug.Log("ERROR: home id is invalid!");

                    var staffCreation = CreateStaffPrefab(intType, Vector3.zero, Quaternion.identity);
                    var staffScript = staffCreation.GetComponent<StaffController>();
                    staffScript.SetupStaff(staff_data);
                    yield return new WaitForFixedUpdate();
                    continue;
                }
                // The home is looked up by unique id, a different key from the prefab and owned
                // ids used above.
                var HP = GetSavedDataWorld.GetPropByUniqueId(homeUsed);
                var staffCreationOverride = CreateStaffPrefab(intType, HP.GetStaffHomePosition(), Quaternion.identity);
                var staffScriptOverride = staffCreationOverride.GetComponent<StaffController>();
                staffScriptOverride.SetupStaff(staff_data);
                Debug.Log("GameManager: staff loaded: " + staffCreationOverride.name);
            
                yield return new WaitForFixedUpdate();
            }

            // One last fixed update runs before the caller continues.
            yield return new WaitForFixedUpdate();
        }
        
        /// <summary>
        /// Paints the terrain under each prop collected by Game_PrepareLoadSavedProps, using that
        /// prop's inner and outer layer ids and paint size. It pauses one fixed update after every
        /// 21 painted props. Destroyed props compare equal to null in Unity and are skipped without
        /// counting toward the batch.
        /// </summary>
        private IEnumerator Game_LoadPropsTerrainTexture()
        {
            var count = _listOfPropsScripts.Count;
            var counter = 0;
            for (var i = 0; i < count; i += 1)
            {
                var prop = _listOfPropsScripts[i];
                if (prop == null) continue;
            
                PaintTerrain(prop.transform.position, prop.GetTerrainPaintIdIn, prop.GetTerrainPaintIdOut, prop.GetTerrainPaintSize);
                
                counter ++;
                if (counter > 20)
                {
                    yield return new WaitForFixedUpdate();
                    counter = 0;
                }
            }
        }

        private void Game_PrepareFinishIntro()
        {
            // Camera FX
            miniMapCam.SetTarget(localPlayerController.transform);
            // The minimap is shown only when the last ambient type is Outdoor, and its camera
            // follows the local player.
            playerHud.MiniMapToggle(lastSceneAmbientType == SceneAmbientType.Outdoor);
        }

        public void Game_QuestsInitialChecked()
        {
            // Sets the flag that records that the quest manager's initial check has run.
            questManagerInitialCheck = true;
        }
        
        /// <summary>
        /// Shows the target region's terrains, additively loads its sub-scene, syncs the online
        /// region and then raises OnSubMapLoaded. The enum value is also the index into
        /// playerSpawnList, so that list must follow the order of WorldScenesAndPoints.
        /// </summary>
        private IEnumerator Game_LoadSubMap(WorldScenesAndPoints pointToLoad)
        {
            OnSubMapLoadStart?.Invoke();
        
            // General islands
            var point = (int) pointToLoad;
            
            for (var i = 0; i < playerSpawnList.Length; i++)
            {
                // The starter island's terrains are handled by StartingMapsManager; every other
                // entry switches its own Terrains on only when its index equals the target. Each
                // entry is followed by one fixed update.
                if (playerSpawnList[i].WorldScenePoint == WorldScenesAndPoints.ttp_starter_island)
                {
                    StartingMapsManager.Instance.CheckTerrains(point == i);
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    for (var a = 0; a < playerSpawnList[i].Terrains.Length; a++)
                    {
                        playerSpawnList[i].Terrains[a].SetActive(point == i);
                    }
                    yield return new WaitForFixedUpdate();
                }

            }
            
            // Make objects manager appear
            parentForObjsByPlayer.gameObject.SetActive(true);
            // The parents for player-built objects and animals are activated before the sub-scene
            // loads.
            parentForAnimalsByPlayer.gameObject.SetActive(true);
            
            // The sub-scene is skipped only when _doNotLoadSubmap is set and the game runs in the
            // editor; a build always loads it.
            if(!_doNotLoadSubmap || !Application.isEditor)
            {
                if (pointToLoad != WorldScenesAndPoints.ttp_starter_island)
                {
                    yield return StartCoroutine( Game_LoadSubScene(playerSpawnList[point].SceneName));
                }
                else if (GetSavedDataWorld.GetStartingIslandId == 0)
                {
                    // On the starter island, a StartingIslandId of 0 loads the scene named in the
                    // spawn list, and any other id loads the second name in StartingMapsManager's
                    // scene list.
                    yield return StartCoroutine( Game_LoadSubScene(playerSpawnList[point].SceneName));
                }
                else
                {
                    yield return StartCoroutine( Game_LoadSubScene(StartingMapsManager.Instance.GetAllPlayerScenesNames[1]));
                }
            }
            else
            {
                Debug.Log("Skipping submap to load... (DEBUG ONLY)");
            }

            // The region sync reads lastWorldScenePoint and lastSpawnId, which
            // Game_RunTransitionScene sets before calling this coroutine.
            Online_Region_PlayerSync(lastWorldScenePoint, lastSpawnId);
        
            yield return new WaitForFixedUpdate();
            
            Debug.Log("GameManager: Sub-maps done!");
            OnSubMapLoaded?.Invoke();
        }
    
        /// <summary>
        /// Loads a scene additively next to the open ones and checks once per frame until the
        /// operation reports done.
        /// </summary>
        private IEnumerator Game_LoadSubScene(string sceneName)
        {
            // Preloaded operation start
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // Allow activation on await
            asyncLoad.allowSceneActivation = true;
        
            // Check if the scene is loaded
            while (!asyncLoad.isDone)
            {
                // Waiting one frame per check keeps the main loop running while the scene streams
                // in.
                yield return null;
            }
        }
    
        public void Game_TransitionScene(WorldScenesAndPoints point, int spawnPointId)
        {
            // The world map is toggled straight after the coroutine starts, without waiting for
            // loading to end.
            StartCoroutine(Game_RunTransitionScene(point, spawnPointId));
            
            // Close world map
            WorldMapToggle();
        }

        /// <summary>
        /// Switches regions by loading the new sub-map first and unloading the old one afterwards,
        /// so both are loaded for a short time. The previous point is kept in lastPoint before
        /// lastWorldScenePoint and lastSpawnId are overwritten, because the load reads the new
        /// values and the unload needs the old one.
        /// </summary>
        private IEnumerator Game_RunTransitionScene(WorldScenesAndPoints point, int spawnPointId = 0)
        {
            // Clearing the flag makes the wait below hold until Game_PreLoadInteriors sets it
            // again for the new region.
            islandInteriorsLoaded = false;
            // The fainted state is read before SetGameState replaces it. When the player had
            // fainted, the transition screen shows the recovering text, and the interior wait, the
            // return to Playing and the music change are left out.
            var playerWasDead = gameState == GameState.PlayerFainted;
            Debug.Log("GameManager: Loading new region: " + point.ToString());
        
            // Current scene unload
            var lastPoint = lastWorldScenePoint;

            lastWorldScenePoint = point;
            lastSpawnId = spawnPointId;
        
            // Set state
            SetGameState(GameState.LoadingSubMaps);
            playerHud.TransitionMapsToggle(true);
            if (playerWasDead)
            {
                playerHud.TransitionMapsSetText(Language_GetTextById("recovering"));
            }
            
            yield return StartCoroutine(Game_LoadSubMap(lastWorldScenePoint));
            
            //Separated in two steps
            string sceneToUnload;
            // The scene to unload follows the same rule as the load: only when a starting island
            // id is set and the old point was the starter island is StartingMapsManager's second
            // scene name used.
            if (GetSavedDataWorld.GetStartingIslandId == 0)
            {
                sceneToUnload = playerSpawnList[(int) lastPoint].SceneName;
            }
            else
            {
                if (lastPoint == WorldScenesAndPoints.ttp_starter_island)
                {
                    sceneToUnload = StartingMapsManager.Instance.GetAllPlayerScenesNames[1];
                }
                else
                {
                    sceneToUnload = playerSpawnList[(int) lastPoint].SceneName;
                }
            }
            
            // The old region is unloaded asynchronously and checked once per frame until done.
            AsyncOperation asyncLoad = SceneManager.UnloadSceneAsync(sceneToUnload);
            asyncLoad.allowSceneActivation = true;
            // Check if the scene is unloaded
            while (!asyncLoad.isDone)
            {
                yield return null;
            }
            
            // Only a player who had not fainted waits for the interiors, polling with
            // CoroutineLongWait, then returns to Playing, hides the transition screen and sets day
            // or night music.
            if (!playerWasDead)
            {
                //Wait Interiors
                while (islandInteriorsLoaded != true)
                {
                    yield return CoroutineLongWait;
                }
                
                SetGameState(GameState.Playing);
                playerHud.TransitionMapsToggle(false);

                Game_AudioMusicDayNightSet();
            }

            // if map is from Boat, it may require minor fix
            VehicleBoatIslandReposition();
        }

        public void Game_PauseToggle()
        {
            // Nothing happens while the input remap window is open.
            if (_mainMenu.GetContentWindowRemap.activeSelf) return;
        
            // Pausing goes through the same toggle as the other windows, so a second call while
            // paused returns to Playing.
            Game_TogglePlayerWindows(GameState.InGamePaused);
            
            // The date and hour display is refreshed after the state change.
            timeWeatherManager.UpdateDateAndHourUi();
        }

        public void Game_Save(bool fromMenu)
        {
            // Stores the player position, region and spawn id in the world save before saving.
            // With no local player, the position saved is Vector3.zero.
            GetSavedDataWorld.SetPlayerPosition(localPlayerController == null ? Vector3.zero : localPlayerController.transform.position);
            
            GetSavedDataWorld.SetWorldPointSaved = lastWorldScenePoint;
            GetSavedDataWorld.SetPlayerSpawnPointId = lastSpawnId;

            if (!IsMultiplayer)
            {
                // Offline, true is always passed to the save event and to SaveGame; online, only
                // the master client passes true.
                NS_OnGameSave?.Invoke(true);
                PlayerManager.Instance.SaveGame(true);
            }
            else
            {
                NS_OnGameSave?.Invoke(IsMasterClient);
                PlayerManager.Instance.SaveGame(IsMasterClient);
            }

            // Only a master client saving from the menu, and still connected and in a room, sends
            // the game-to-save message through the match.
            if (fromMenu && IsMultiplayer && IsMasterClient)
            {
                if (Online_IsConnectedAndInRoom)
                {
                    _multiplayerMatch.Send_GameToSave();
                }
            }

            // New story
            NewStorySystem.NewStorySystemManager.Instance.SaveNewStoryGame();
        }

        /// <summary>
        /// Switches between Playing and a window state. Asking for a different state switches to
        /// it, while asking for the state already active returns to Playing. For example,
        /// InventoryMode while in InventoryMode goes to Playing, and StatsMode while in
        /// InventoryMode goes to StatsMode.
        /// </summary>
        public void Game_TogglePlayerWindows(GameState gState)
        {
            // Nothing changes while any tutorial is open.
            if (IsAnyTutorialOpen) return;
        
            // Clean for Quick select
            if (gameState == GameState.StatsMode || gState == GameState.StatsMode ||
                gameState == GameState.InventoryMode || gState == GameState.InventoryMode)
            {
                // These checks read the state before the change, so opening or leaving stats or
                // inventory both turn the quick slots on and refresh the stats.
                TouchQuickSlotsHandler.instance.ToggleAllQuickSlots(true);
                UpdateMyStats();
            }

            if (gameState == GameState.SkillsMode || gState == GameState.SkillsMode)
            {
                UpdateSkillsHud();
            }

            // The close sound plays when leaving a menu state for a non-menu one. The open sound
            // and hiding the quick slots happen only when opening straight from Playing, so moving
            // between two menus does neither.
            if (IsInMenuGameState(gameState) && !IsInMenuGameState(gState))
            {
                playerHud.GetAudioInventoryClose.Play();
            }
            else if (IsInMenuGameState(gState) && gameState == GameState.Playing)
            {
                playerHud.GetAudioInventoryOpen.Play();
                TouchQuickSlotsHandler.instance.ToggleAllQuickSlots(false);

            }

            if (gState != gameState)
            {
                // A new state is applied directly; the else branch handles asking for the state
                // already active.
                SetGameState(gState);
            }
            else
            {
                SetGameState(gameState == GameState.Playing ? gState : GameState.Playing);
            }
        
            WorldMapToggle();

            // The tab index is the state's enum value minus 3, used only when it falls between 0
            // and 10; an enum value of 5 lights tab 2, and values below 3 or above 13 change no
            // tab.
            int tabMenu = (int) gameState - 3;
            if (tabMenu >= 0 && tabMenu <= 10)
            {
                playerHud.TopMenusBgToggle(tabMenu);
            }
        
            CursorToggle();
        
            // Listeners are told after the state, map, tab and cursor have all been updated.
            OnGameStateChange?.Invoke();
        
            if (gameState == GameState.QuestsMode)
            {
                // The quest HUD is rebuilt only when the resulting state is QuestsMode.
                UpdateQuestHud();
            }
            
            // Check for tutorials opened
            if (gameState != GameState.Playing)
            {
                // With tutorial mode on, the tab tutorial check comes first. Only when it returns
                // false is the spoiled-item tip considered, and it opens only if it is not yet
                // done and the character holds a spoiled item.
                if (GetSavedDataWorld.GetTutorialModeEnabled)
                {
                    if (!Tutorial_CheckTabsForTutorials(gState))
                    {
                        if (!TutorialSystem.Instance.CheckIfTutorialIsDone(((int) TutorialsTips.Q_Spoiled)))
                        {
                            if (GetSavedDataPlayer.GetCharacterData.GetSpoiledItem())
                            {
                                TutorialSystem.Instance.OpenTutorial(((int) TutorialsTips.Q_Spoiled), true);
                            }
                        }
                    }
                }
            }

            // Adjusting for world time and pausing the game
            if (gameState == GameState.QuestsMode || gameState == GameState.StatsMode ||
                gameState == GameState.InventoryMode || gameState == GameState.SkillsMode ||
                gameState == GameState.MessagesMode || gameState == GameState.MapMode ||
                gameState == GameState.CalendarMode || gameState == GameState.DiaryMode ||
                gameState == GameState.RelationshipMode || gameState == GameState.FinanceMode ||
                gameState == GameState.StaffWindowMode || gameState == GameState.CatalogueWindow || gameState == GameState.InGamePaused)
            {
                // Listed window states and pause call Game_ChangeTimeScale with true, and every
                // other state calls it with false; this runs after the state change, so the new
                // state decides.
                Game_ChangeTimeScale(true, false);
            }
            else
            {
                Game_ChangeTimeScale(false, false);
            }
        }

        public void Game_ToggleCurrentPlayerWindows()
        {
            // Passing the current state always takes the equal-state branch, so an open window
            // returns to Playing and Playing stays Playing.
            Game_TogglePlayerWindows(gameState);
        }

        /// <summary>
        /// Fades the music out by musicVolumeDamp per fixed update, waits one more step, swaps and
        /// restarts the clip only when changeClip is set and the clip differs, then fades back up.
        /// With a damp of 0.1, a volume of 0.35 takes four steps to reach zero, and the last step
        /// clamps at 0. With changeClip false, the same clip fades out and back in.
        /// </summary>
        private IEnumerator Game_AudioMusicSmoothChange(bool changeClip, AudioClip clip = null)
        {
            // OUT
            while (audioForMusic.volume > 0)
            {
                audioForMusic.volume -= musicVolumeDamp;
                if (audioForMusic.volume < 0)
                {
                    audioForMusic.volume = 0;
                }
                yield return new WaitForFixedUpdate();
            }
        
            yield return new WaitForFixedUpdate();
        
            // Change
            if (changeClip && clip != audioForMusic.clip)
            {
                audioForMusic.clip = clip;
                audioForMusic.Play();
            }
        
            // IN
            float maxVol = lastSceneAmbientType == SceneAmbientType.IndoorHouse ? musicMaxVolumeIndoor : musicMaxVolumeOutdoor;
            while (audioForMusic.volume < maxVol)
            {
                audioForMusic.volume += musicVolumeDamp;
                if (audioForMusic.volume >= maxVol)
                {
                    audioForMusic.volume = maxVol;
                }
                yield return new WaitForFixedUpdate();
            }
        }

        public void Game_AudioMusicDayNightSet()
        {
            // Event music takes priority, so nothing changes while an event is starting or
            // running.
            if (_gameEventsManager.IsEventStarting || _gameEventsManager.IsEventRunning)
                return;
        
            if (lastWorldScenePoint == WorldScenesAndPoints.ttp_starter_island)
            {
                // On the starter island a null clip is passed at night; by day the season's clip
                // is used, indexed by the season value.
                StartCoroutine(GetIfItIsNight ? Game_AudioMusicSmoothChange(true, null) : Game_AudioMusicSmoothChange(true, _audioForSeasons[(int) GetCurrentSeason]));
            }
            else
            {
                // Other regions use their spawn entry's night or day soundtrack, indexed by the
                // region's enum value.
                StartCoroutine(GetIfItIsNight ? Game_AudioMusicSmoothChange(true,playerSpawnList[(int)lastWorldScenePoint].SoundTrackNight) : Game_AudioMusicSmoothChange(true,playerSpawnList[(int) lastWorldScenePoint].SoundTrackDay));
            }
        }
    
        /// <summary>
        /// Picks music for an ambient type by comparing it with lastSceneAmbientType. Crossing
        /// between outdoor and house only fades the current clip out and back in. Staying outdoors
        /// or staying in a house reapplies day or night music, while caves always switch to the
        /// cave clip.
        /// </summary>
        private void Game_AudioAdjustBySceneType(SceneAmbientType sat)
        {
            if (_gameEventsManager.IsEventStarting || _gameEventsManager.IsEventRunning)
                return;
        
            // A point-of-interest clip overrides the scene rules, but only by day; at night, while
            // an override is set, the music does not change.
            if (audioChangedByPoi)
            {
                if (!GetIfItIsNight) StartCoroutine(Game_AudioMusicSmoothChange(true, audioByPoi));
            }
            else
            {
                if (sat == SceneAmbientType.IndoorCave)
                {
                    StartCoroutine(Game_AudioMusicSmoothChange(true, audioForCaves));
                }
                
                //  out of interior
                else if(sat == SceneAmbientType.Outdoor && lastSceneAmbientType == SceneAmbientType.IndoorHouse)
                {
                    StartCoroutine(Game_AudioMusicSmoothChange(false));
                }
                else if (sat == SceneAmbientType.Outdoor)
                {
                    Game_AudioMusicDayNightSet();
                }
                // to interior
                else if(sat == SceneAmbientType.IndoorHouse && lastSceneAmbientType == SceneAmbientType.Outdoor)
                {
                    StartCoroutine(Game_AudioMusicSmoothChange(false));
                }
                else if (sat == SceneAmbientType.IndoorHouse)
                {
                    Game_AudioMusicDayNightSet();
                }
            }
        }

        public void Game_AudioCheckPoi(bool setNewMusic, AudioClip newAudio = null)
        {
            // Ignored inside a house; otherwise the override is stored and reapplied for the
            // current ambient type.
            if (lastSceneAmbientType == SceneAmbientType.IndoorHouse) return;
            // Passing false clears the override, so outdoors the next adjustment returns to day or
            // night music.
            audioChangedByPoi = setNewMusic;
            audioByPoi = newAudio;
            Game_AudioAdjustBySceneType(lastSceneAmbientType);
        }

        public void Game_ShowPoiMessage(string poiId, bool isCave)
        {
            // Is new ?
            bool isNew = GetSavedDataWorld.AddNewPlaceDiscovered(poiId);
            if (isNew)
            {
                PlayerAddNewStats(PlayerStat.PlacesDiscovered,1);
                PlayerAddXpPoints(placeDiscoveredXp, placeDiscoveredSkill);

                if (isCave)
                {
                    PlayerAddNewStats(PlayerStat.CavesFound,1);
                }
            }
        
            // The banner shows on every visit, with isNew deciding how it is flagged.
            playerHud.PoiTriggerShow(GetTextReplacedByCodes(false,Language_GetPoi(poiId),chatAnswerColor),isNew);
        }

        public bool Game_CheckIfPoiWasDiscovered(string placeName)
        {
            return GetSavedDataWorld.CheckIfPlaceWasDiscovered(placeName);
        }

        /// <summary>
        /// Does nothing when the current spawn's ambient type is Outdoor. Otherwise, in single
        /// player, other interiors are deactivated, and the interior at lastSpawnId is activated in
        /// every mode.
        /// </summary>
        private void Game_LoadOrUnloadInteriors()
        {
            var planeToLoad = (int)lastWorldScenePoint;
            // lastSpawnId indexes both the spawn ambient types and the interiors, so one interior
            // slot per spawn point is expected; a mismatch is only logged.
            if (playerSpawnList[planeToLoad].SpawnSceneAmbientType.Length != islandInteriorsToLoad.Length)
            {
                Debug.Log("GameManager WARNING: number of island interiors is zero!");
            }

            if(playerSpawnList[planeToLoad].SpawnSceneAmbientType[lastSpawnId] != SceneAmbientType.Outdoor)
            {

                // Not multiplayer - unload other interiors
                if(!IsMultiplayer)
                {
                    // unloading all interiors
                    for (int i = 0; i < islandInteriorsToLoad.Length; i++)
                    {
                        // An interior that is the same object as the spawn's interior stays
                        // active; when the spawn's slot is null, every non-null interior is turned
                        // off.
                        if (islandInteriorsToLoad[i] != null && islandInteriorsToLoad[lastSpawnId] != null)
                        {
                            if (islandInteriorsToLoad[i] != islandInteriorsToLoad[lastSpawnId])
                            {
                                // Single player disable
                                // Disabling for coop was make instance checks in onEnable
                                // Destroying doesnt work because it sends data that needs to be received, once the day changes data are sent
                                // but script is not prepared to receive
                                islandInteriorsToLoad[i].SetActive(false);
                            }
                        }
                        else if (islandInteriorsToLoad[i] != null)
                        {
                            islandInteriorsToLoad[i].SetActive(false);
                        }
                    }
                }
                

                // loading spawn interior

                if (islandInteriorsToLoad.Length != 0)
                {
                    // A null slot for the current spawn is logged as an error and nothing is
                    // activated.
                    if (islandInteriorsToLoad[lastSpawnId] != null)
                    {
                        if (!islandInteriorsToLoad[lastSpawnId].activeSelf)
                        {
                            islandInteriorsToLoad[lastSpawnId].SetActive(true);
                        }
                    }
                    else
                    {
                        Debug.LogError("GameManager: ERROR: no interior ID to load");
                    }
                }
                else
                {
                    Debug.Log("GameManager: WARNING - no interiors to load");
                }
            }
        }

        public void Game_PreLoadInteriors(GameObject[] interiors)
        {
            // The array passed in replaces the previous region's interiors before they are
            // applied.
            islandInteriorsToLoad = interiors;
            Game_LoadOrUnloadInteriors();
            // Setting the flag after the interiors are applied lets the wait in
            // Game_RunTransitionScene move on.
            islandInteriorsLoaded = true;
        }

        public ItemDataForTreasures Game_GetTreasureDataList(int treasureId)
        {
            if (treasureId == -1)
                Debug.LogError("ERROR: wrong Id for treasure list");
            return _treasureDataList[treasureId];
        }

        public void Game_PlaySecretStinger()
        {
            _audioForSecret.Play();
        }

        public void Game_BackToGame()
        {
            // Sets Playing directly, skipping the sounds, HUD, tutorials and time-scale steps of
            // Game_TogglePlayerWindows.
            SetGameState(GameState.Playing);
        }
        
        // INPUT HANDLING
        private void HandleGameInputs()
        {
            // Input is ignored while loading; otherwise the HUD is refreshed on every call.
            if (gameState == GameState.Loading) return;
        
            // PlayerHud things
            UpdatePlayerHudFrequently();

            //Text related things
            var chatState = gameState == GameState.RunningPropChat || gameState == GameState.RunningQuest || gameState == GameState.RunningNpcChat;
            if (chatState)
            {
                // While chat letters are still being revealed, interaction or attack stops the
                // reveal.
                if (showingChatLetters)
                {
                    if(KeyInputInteraction || KeyInputAttack)
                        showingChatLetters = false;
                }
                
                if (chatWaitingToContinue)
                {
                    if(KeyInputInteraction)
                    {
                        // Continuing is blocked while an NPC chat awaits an answer or a quest
                        // answer is open, and also when a gamepad is active with the HUD continue
                        // button showing.
                        if (gameState == GameState.RunningNpcChat && tempNpcChatWaitingAnswer || _tempOpenQuestTempAnswer) return;
                        if (IsGamePadActive && playerHud.IsChatContinueButtonActive()) return;
                        // The waiting flag is cleared before ChatContinue, so one press advances
                        // only once.
                        chatWaitingToContinue = false;
                        ChatContinue();
                    }
                }
            }

            if (gameState == GameState.InventoryMode)
            {
                // Only the first quick-slot key pressed, from 1 to 9, is assigned per call; the
                // delete prompt is checked separately.
                if (KeyQuickSlot1)
                {
                    playerHud.QuickSlotAssign(1);
                }
                else if (KeyQuickSlot2)
                {
                    playerHud.QuickSlotAssign(2);
                }
                else if (KeyQuickSlot3)
                {
                    playerHud.QuickSlotAssign(3);
                }
                else if (KeyQuickSlot4)
                {
                    playerHud.QuickSlotAssign(4);
                }
                else if (KeyQuickSlot5)
                {
                    playerHud.QuickSlotAssign(5);
                }
                else if (KeyQuickSlot6)
                {
                    playerHud.QuickSlotAssign(6);
                }
                else if (KeyQuickSlot7)
                {
                    playerHud.QuickSlotAssign(7);
                }
                else if (KeyQuickSlot8)
                {
                    playerHud.QuickSlotAssign(8);
                }
                else if (KeyQuickSlot9)
                {
                    playerHud.QuickSlotAssign(9);
                }

                if (KeyDeleteInput)
                {
                    playerHud.DeleteItemPrompt();
                }
            }

            if(gameState == GameState.CraftingMode)
            {
                // Crafting and creation modes both send the scroll wheel value to every HUD
                // scroll.
                playerHud.ChangeAllScrolls(KeyScrollWheel);
            }
        
            if(gameState == GameState.CreationMode)
            {
                playerHud.ChangeAllScrolls(KeyScrollWheel);
            }
        }

        public ItemSaveData GetItemCopyWithUniqueIdFromId(ItemData refItem, int quantity)
        {
            DateData currentPlayerHour = timeWeatherManager.GetCurrentDate;
            // The unique id comes from GetUniqueItemIdAndSetNext on the world save, and the copy
            // is stamped with the current game date and the item's base resistance.
            return PlayerManager.Instance.ItemCopyFromReference(GetSavedDataWorld.GetUniqueItemIdAndSetNext(), refItem, quantity, currentPlayerHour, refItem.GetBaseResistance);
        }

        public ItemSaveData GetItemClonedTempFromId(int itemId)
        {
            // Builds a temporary item with no unique id, its quantity set to
            // SET_ITEM_QUANTITY_TO_ONE and its flags copied from the item data.
            ItemData idd = ItemManager.Instance.GetItemDataById(itemId);
            var item = new ItemSaveData()
            {
                SetItemDataId = itemId
            };
            item.SetResistance(idd.GetBaseResistance);
            item.SetQuantity = SET_ITEM_QUANTITY_TO_ONE;
            item.SetItemType = idd.GetItemType;
            item.SetSubType = idd.GetItemSubType;
            item.SetCanSpoil = idd.CanSpoil;
            // An item counts as a fish when its fish difficulty is above zero.
            item.SetIsFish = idd.GetFishDifficulty > 0f;
            item.SetIsInsect = idd.IsInsect;
            item.SetIsWorm = idd.IsWorm;
            return item;
        }

        /// <summary>
        /// Frame time scaled by the full-day factor; a deltaTime of 0.02 with a factor of 3 gives
        /// 0.06.
        /// </summary>
        public float GetGameTimeScale => Time.deltaTime * timeWeatherManager.GetFullDayTimeScale;
        
        /// <summary>
        /// The same scaling applied to the fixed step, for use in physics-rate updates.
        /// </summary>
        public float GetGameFixedTimeScale => Time.fixedDeltaTime * timeWeatherManager.GetFullDayTimeScale;

        public bool IsInEasyMode => GetSavedDataWorld.GetGameModeProfile == GameMode.easy_explorer;
    
        private void PaintTerrain(Vector3 posToPaint, int terrainLayerIdIn, int terrainLayerIdOut, float paintSize)
        {
            // Painting is skipped when it is switched off, and also when either layer id is
            // negative, which is how props without paint data are passed over.
            if (doNotPaintTerrain) return;
            if (terrainLayerIdIn < 0 || terrainLayerIdOut < 0) return;
        
            TerrainLayer[] terLayer;
            // Spring and summer share the normal layer set, fall has its own, and every other
            // season uses snow; the ids index into whichever set applies.
            if (GetCurrentSeason == Season.Spring || GetCurrentSeason == Season.Summer)
            {
                terLayer = timeWeatherManager.GetTerrainLayersNormal;
            }
            else if (GetCurrentSeason == Season.Fall)
            {
                terLayer = timeWeatherManager.GetTerrainLayersFall;
            }
            else
            {
                terLayer = timeWeatherManager.GetTerrainLayersSnow;
            }
            terrainPainter.PaintSpot(posToPaint, paintSize, terLayer[terrainLayerIdIn], terLayer[terrainLayerIdOut]);
        }

        private void KickStarterPrepare()
        {
            // Does nothing without a KSManager instance.
            if (KSManager.Instance != null)
            {
                // See if game has distributed a pledge level (set on menu) - it may have set from the KS Menu
                if (KSManager.Instance.GetBackerPledge != BackerPledge.NO_PLEDGE)
                {
                    // A pledge already held by KSManager is written to the player save and wins
                    // over the saved one.
                    GetSavedDataPlayer.SetKickStarterPledge = KSManager.Instance.GetBackerPledge;
                    return;
                }

                // Othwerise retrieve ks pledge level from saved data 
                if (GetSavedDataPlayer.GetKickStarterPledge != BackerPledge.NO_PLEDGE)
                {
                    // Otherwise, a pledge found in the save is pushed back into KSManager.
                    KSManager.Instance.SetPledge(GetSavedDataPlayer.GetKickStarterPledge);
                }
            }
        }


        // Multiplayer - Park Attraction!

        public void Online_ParkAttractionOpenToggle(int propId, bool toggle)
        {
            // Send methods do nothing offline and only forward the call to the match.
            if(!IsMultiplayer) return;
            _multiplayerMatch.Send_ParkAttractionOpenToggle(propId, toggle);
        }
        
        private void Online_ParkAttractionUpdateColor(int propId, int colorId)
        {
            if(!IsMultiplayer) return;
            _multiplayerMatch.Send_ParkAttractionUpdateColor(propId, colorId);
            
        }
        
        public void Online_ParkAttractionChangeCoins(int propId, int coinsToChange)
        {
            if(!IsMultiplayer) return;
             _multiplayerMatch.Send_ParkAttractionChangeCoins(propId, coinsToChange);
        }
        
        public void Online_ParkAttractionStartRide(int propId)
        {
            if(!IsMultiplayer) return;
             _multiplayerMatch.Send_ParkAttractionStartRide(propId);
        }
        
        public void Online_ParkAttractionMaintenance(int propId, bool isBroken)
        {
            if(!IsMultiplayer) return;
             _multiplayerMatch.Send_ParkAttractionMaintenance(propId, isBroken);
        }

        public void Online_Receive_ParkAttractionOpenToggle(int propOwnedId, bool toggle)
        {
            // Receive methods only raise the matching event for listeners and do not check
            // IsMultiplayer.
            OnParkAttractionOpen?.Invoke(propOwnedId, toggle);
        }

        public void Online_Receive_ParkAttractionUpdateColor(int propId, int colorNumber)
        {
            OnParkAttractionUpdateColor?.Invoke(propId, colorNumber);
        }

        public void Online_Receive_ParkAttractionChangeCoins(int propId, int coinsToChange)
        {

            OnParkAttractionReceiveCoins?.Invoke(propId, coinsToChange);
        }
        
        public void Online_Receive_ParkAttractionStartRide(int propId)
        {
            
            OnParkAttractionRideStarted?.Invoke(propId);
        }
        
        public void Online_Receive_ParkAttractionMaintenance(int propId, bool isBroken)
        {
            
            OnParkAttractionMaintenance?.Invoke(propId, isBroken);
        }

        public void Online_Tourist_ToParkAttraction(int touristId, Vector3 parkLocation)
        {
            // Parks
            if(!IsMultiplayer) return;
            // Tourist moves are sent with the destination position only when online.
            _multiplayerMatch.Send_Tourist_ToParkAttraction(touristId, parkLocation);
        }

        public void Online_Tourist_CancelParkAttraction(int touristId, Vector3 destination)
        {
            if(!IsMultiplayer) return;
            _multiplayerMatch.Send_Tourist_CancelParkAttraction(touristId, destination);
        }

        public void Online_Receive_Tourist_ToParkAttraction(int touristId, Vector3 touristDestination)
        {
            
            // An incoming tourist move is passed to listeners with its destination.
            OnTouristToParkAttraction?.Invoke(touristId, touristDestination);
        }

        public void Online_Receive_Tourist_CancelAttraction(int touristId,Vector3 destination)
        {
            OnTouristCancelParkAttraction?.Invoke(touristId, destination);
        }
    }
}
