using System;
using MyScripts.GameCore;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Tourists;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
  public partial class GameManager
  {
    #region Creation & Build

    /// <summary>
    /// Main loop of creation build. Activated when Game State is on Build Mode
    /// </summary>
    private void HandleCreationBuild()
    {
      if (gameState != GameState.CreationBuild)
        return;

      // -- Failsafe
      if (creationPreVizSelected == null || creationItemSelected == null)
        return;

      // -- INPUT
      if (KeyInputCancelUp || KeyInputCreation || KeyCameraRotateActivationUp)
      {
        //Check if we waiting for a prop to be spawned in multiplayer, so we wait a little bit to go back to activate cam facing
        if (IsMultiplayer)
        {
          if (_multiplayerPropWaitingRequest)
          {
            Debug.Log("WARNING 1: still waiting a prop request to com from master client/host.");
            return;
          }
        }
        CreationCancelBuild();
        return;
      }

      playerHud.CreationRotateInstructionToggle(!creationItemSelected.IsRotateDisabled);
      if (KeyInputRotateBuilding && !creationItemSelected.IsRotateDisabled)
      {
        //-- Rotate the building
        creationPreVizSelected.gameObject.SetActive(false);
        creationPreVizSelected.rotation *= Quaternion.Euler(0, 90, 0);
        creationPreVizSelected.gameObject.SetActive(true);
      }

      // -- GET POS TO CREATE
      if (Math.Abs(Input.mousePosition.sqrMagnitude - _lastMousePos) > _pixelScreenTolerance)
      {
        _lastMousePos = Input.mousePosition.sqrMagnitude;
        _buildPosPixelCoord = Input.mousePosition;
      }

      //-- HANDLE GAMEPAD INPUT TO BUILD IN THE SCREEN
      if (IsGamePadActive)
      {
        var pixelWidthScreen = CameraSystem.CameraController.Instance.GetMyCamera.pixelWidth;
        var padSmooth = pixelWidthScreen * _pixelMoveSpeed * Time.unscaledDeltaTime;
        _buildPosPixelCoord += new Vector3(KeyInputHorizontalAxis, KeyInputVerticalAxis, 0) * padSmooth;
      }

      // -- Raycast from MOUSE or GAMEPAD
      creationRaycastResults = new RaycastHit[10];
      var num = Physics.RaycastNonAlloc(
        CameraSystem.CameraController.Instance.GetMyCamera.ScreenPointToRay(_buildPosPixelCoord), creationRaycastResults, 100f,
        creationItemSelected.GetPropLayersToBuild);

      var highestPoint = 0f;
      for (var i = 0; i < num; i++) // loop to get point if any collider found with region below
      {
        var results = creationRaycastResults[i];
        // If we hit prop or connection
        if (results.transform.CompareTag("PropNormal"))
          continue;

        if (results.transform.CompareTag("BuildConnection") && creationItemSelected.GetConnectionTypeIfAny != CreationConnection.NoConnection && !creationItemSelected.BuildOnWater)
        {
          var connectionScript = results.transform.GetComponent<CreationConnectionTag>();
          if (creationItemSelected.GetConnectionTypeIfAny == connectionScript.GetConnectionType)
            creationPreVizSelected.position = results.transform.position;
        }
        //position normal building
        else
        {
          // If we hit water floor, we loop and find all above but get the one highest
          if (creationRegion == CreationRegion.ExteriorEnabled)
          {
            if (highestPoint < results.point.y)
            {
              highestPoint = results.point.y;
              creationPreVizSelected.position = results.point;
            }
          }
          else
          {
            creationPreVizSelected.position = results.point;
          }
        }
      }

      if (_creationPreVizScript != null)
        _creationPreVizScript.Check_NormalBuild();

      // -- Create building position
      if (KeyInputAttack || KeyInputInteraction)
      {
        //Check if we waiting for a prop to be spawned in multiplayer
        if (IsMultiplayer)
        {
          if (_multiplayerPropWaitingRequest)
          {
            Debug.Log("WARNING 2: still waiting for a prop request to come from master client/host.");
            return;
          }
        }

        // If you try to build out of map or colliding
        if (!creationPositionOkToBuild)
        {
          playerHud.GetAudioItemCantUse.Play();
          return;
        }

        if (creationItemSelected.IsOutsidePropertyOnly)
        {
          if (creationPreVizSelected.position.y <= _creationHeightOutsideHome)
          {
            Debug.Log("CANT build CAMP here, due to lower height!");
            playerHud.GetAudioItemCantUse.Play();
            return;
          }
        }
        else
        {
          if (!creationItemSelected.BuildOnWater)
          {
            var higherMinHeight = creationHeightAvg + 0.2f;
            var lowerMinHeight = creationHeightAvg - 0.2f;

            if (GetSavedDataWorld.GetStartingIslandId == 1)
            {
              higherMinHeight = creationHeightAvg + 0.1f;
              lowerMinHeight = creationHeightAvg - 0.1f;
            }

            // do not build on hills
            if (creationPreVizSelected.position.y > higherMinHeight)
            {
              Debug.Log("CANT build here, due to higher height!");
              playerHud.GetAudioItemCantUse.Play();
              return;
            }

            // do not build under island
            if (creationPreVizSelected.position.y <= lowerMinHeight && creationRegion != CreationRegion.InteriorEnabled)
            {
              Debug.Log("CANT build here, due to lower height!");
              playerHud.GetAudioItemCantUse.Play();
              return;
            }
          }
        }

        //if rebaseMode
        if (_rebaseModeOn)
        {
          //check if has the script of prop rebase
          if (_rebasePropScript != null)
          {
            Debug.Log("Prop " + _rebasePropScript.gameObject.name + " moved to a new position");
            var rebaseTransform = _rebasePropScript.transform;
            rebaseTransform.position = creationPreVizSelected.position;
            rebaseTransform.rotation = creationPreVizSelected.rotation;
            _rebasePropScript.SaveReposition(rebaseTransform.position, rebaseTransform.rotation.eulerAngles, true);
            _rebasePropScript.CheckForUiRotation();

            CreationFinishSpawnProcess(true, false);
          }
          else
          {
            Debug.LogError("ERROR GameManager: no rebase prop script!");
          }

          return;
        }

        // Build stuff around and cost resources
        Debug.Log("Built " + creationItemSelected.GetName);
        if (creationItemSelected.GetMainTypeMenu == CreationMainType.Shops)
        {
          if (creationItemSelected.GetPropIdLinked == 149 || creationItemSelected.GetPropIdLinked == 169 || creationItemSelected.GetPropIdLinked == 170)
            DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_firstShop);
        }

        //achieve the int 5 (3 things built, all categories)
        Achievements.AchievementsManager.Instance.BuildingsBuiltCheck(creationItemSelected.GetPropIdLinked);

        StartCoroutine(CreationSpawnProp(creationItemSelected.GetPropIdLinked, creationPreVizSelected.position, creationPreVizSelected.rotation));

        //Quest: we have to call this after for multiplayer, we need to wait until the prop is created and also send the request to the host
        //for host is quick, for client, not
        Quest_CheckIfCanCompleteByBuild();
      }
    }

    /// <summary>
    /// Set mouse pixel to center and activate reset for gamepad cursor
    /// </summary>
    private void ResetMousePixel()
    {
      var screenWidth = Screen.width;
      var screenHeight = Screen.height;
      _buildPosPixelCoord = new Vector3(screenWidth / 2, screenHeight / 2, 0);

      _lastMousePos = Input.mousePosition.sqrMagnitude;

      if (!IsGamePadActive)
        _buildPosPixelCoord = Input.mousePosition;
    }

    /// <summary>
    /// Check if can use current region and pass data to HUD
    /// </summary>
    /// <param name="toggle">If can build in that region</param>
    private void CreationModeCheckIfCanUse(CreationRegion toggle)
    {
      creationRegion = toggle;
      playerHud.BuildHereUiToggle(creationRegion != CreationRegion.BlocksBuild);
    }

    /// <summary>
    /// Open Build Mode Main HUD or cancel all if already opened
    /// </summary>
    public void CreationModeToggle(bool toggle)
    {
      if (gameState == GameState.CreationBuild)
        return;

      ResetMousePixel();

      if (toggle) //from playing enter
      {
        SetGameState(GameState.CreationMode);
        CursorToggle(); //tab menu camera rotation
      }
      else //from creation mode to playing 
      {
        SetGameState(GameState.Playing);
      }

      playerHud.CreationMenuToggle(gameState == GameState.CreationMode);

      //reset
      if (gameState == GameState.Playing)
      {
        creationItemSelected = null;
        RebaseModeCancel();
        CreationCloseDetails();
      }

      Debug.Log("Calling CreationModeToggle: " + toggle);

      WorldMapToggle();
    }

    /// <summary>
    /// Select an item to build after "click main button"
    /// </summary>
    /// <param name="creationDetails">Information of detail selected</param>
    /// <param name="preVizObject">Prop to build viz</param>
    public void CreationSelectItem(CreationData creationDetails, Transform preVizObject, bool isAnAnimal = false, bool isVehicle = false, bool isPet = false)
    {
      if (IsMultiplayer)
      {
        if (_multiplayerAnimalWaitingRequest || _multiplayerPropWaitingRequest || _multiplayerVehicleWaitingRequest)
        {
          Debug.Log("WARNING: still waiting for a request to com from master client/host.");
          return;
        }
      }

      // Set pre-viz gameobject to place in world
      creationItemSelected = creationDetails;

      //Go to separate cut to not mess here with selecting prop logic
      if (isAnAnimal)
      {
        playerHud.CreationMenuToggle(false);
        StartCoroutine(
          CreationSpawnAnimal(-1, creationItemSelected.GetAnimalData, false, "", -1, true, Online_MyPlayerId));

        return;
      }

      if (isPet)
      {
        playerHud.CreationMenuToggle(false);
        StartCoroutine(
          CreationSpawnPet(-1, creationItemSelected.GetPetData, false, "", -1, true, Online_MyPlayerId));

        return;
      }

      //Go to separate cut to not mess here with selecting prop logic
      if (isVehicle)
      {
        // (Debug) If you dont have a garage prop, cant spawn a vehicle
        if (DebugFreeBuild)
        {
          if (Vehicle_GetAvailableGaragePropId(creationItemSelected.GetVehicleData.GetVehicleType) == -1)
          {
            playerHud.GetAudioItemCantUse.Play();
            return;
          }
        }
        creationPreVizSelected = null;
        _creationPreVizScript = null;
        playerHud.CreationMenuToggle(false);

        var propId = Vehicle_GetAvailableGaragePropId(creationItemSelected.GetVehicleData.GetVehicleType);
        var vehicleHomeSpawn = GetSavedDataWorld.GetPropByUniqueId(propId).GetVehicleHomePosition();

        StartCoroutine(
          CreationSpawnLandVehicle(-1, creationItemSelected.GetVehicleData, vehicleHomeSpawn, propId));
        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_firstVehicle);

        VfxSystem.Instance.CallVFx(creationVfxId, vehicleHomeSpawn, Quaternion.identity);
        playerHud.CreationMenuToggle(true);

        return;
      }

      // SET GAME TO CREATION MODE BUILD PROCESS
      SetGameState(GameState.CreationBuild);
      playerHud.CreationMenuToggle(false); // Close creation hud
      creationPositionOkToBuild = false;
      creationPreVizSelected = preVizObject; //get obj to work on later
      _creationPreVizScript = creationPreVizSelected.GetComponent<CreationPreVizHandler>();
      creationPreVizSelected.rotation = Quaternion.identity; // default rotation on build object
      creationPreVizSelected.gameObject.SetActive(true);
    }

    /// <summary>
    /// Cancel the build point if player changed his mind
    /// </summary>
    private void CreationCancelBuild()
    {
      //opens main menu ui
      playerHud.CreationMenuToggle(true);

      if (creationPreVizSelected != null)
      {
        creationPreVizSelected.gameObject.SetActive(false);
      }

      creationPreVizSelected = null;
      _creationPreVizScript = null;
      creationItemSelected = null;

      SetGameState(GameState.CreationMode);

      ////----------------------------------------------
      //// REBASE MODE
      ////----------------------------------------------
      if (_rebaseModeOn)
      {
        playerHud.CreationMenuToggle(false);
        CreationModeToggle(false);
      }
    }

    /// <summary>
    /// Called when you try to exit camp or cant build something somewhere
    /// </summary>
    private void CreationCantBuild()
    {
      _multiplayerAnimalWaitingRequest = false;
      _multiplayerUiSyncData.SetActive(false);

      playerHud.GetAudioItemCantUse.Play();

      CreationCancelBuild();
    }

    public void CreationPositionToBuildToggle(bool canBuild)
    {
      creationPositionOkToBuild = canBuild;
    }

    public void CreationShowDetails(CreationData creationDetails)
    {
      playerHud.CreationShowDetails(creationDetails);
    }

    public void CreationCloseDetails()
    {
      playerHud.CreationCloseDetails();
    }

    public System.Collections.IEnumerator CreationSpawnProp(int propOrderId, Vector3 pos, Quaternion rot,
      int uniqueId = -1, bool localCast = true, bool createdBySystem = false)
    {
      // If prop ID to instantiate not found, ERROR
      if (propsManager.GetListOfPropsPrefabs.Length <= propOrderId)
      {
        Debug.LogError("GameManager: ERROR: creation prop ID not found! Check PropManager!");
        yield break;
      }

      ////-----------------------
      //cast online to all
      ////-----------------------
      //if we are multiplayer, and I'm the slave player who is building,
      //and if it's a local one, categorize as a special one
      if (IsMultiplayer && localCast && !IsMasterClient)
      {
        if (uniqueId == -1) //manually created
        {
          //generate and send a request to spawn
          Online_PropRequestIdToCreate();

          //once got a new prop ID separated from other players
          while (_multiplayerPropRequestId == -1)
          {
            yield return new WaitForFixedUpdate();
          }
        }
      }

      // (if -1 create new) master already does in multi
      var finalId = uniqueId;
      if (finalId == -1)
      {
        //if we are multiplayer, and I'm the guest, I make a request
        if (IsMultiplayer && !IsMasterClient)
        {
          //if I do normal build, I use my ID request given by master,
          //if is a auto build thru code (like trade blueprint), I use the auto save from master too,
          finalId = _multiplayerPropRequestId;
        }
        //am master or single player
        else
        {
          finalId = GetSavedDataWorld.GetUniqueOwnedPropIdAndSetNext();
        }
      }

      _multiplayerPropRequestId = -1;
      _multiplayerPropWaitingRequest = false; //prevent spam
      _multiplayerUiSyncData.SetActive(false);

      //-----------------------
      //cast locally
      //-----------------------

      // Create prefab in game scene and save variable
      var createdProp = CreateObjectProp(propOrderId, pos, rot, finalId, localCast);

      // Component interactive prop script
      var interact = createdProp.GetComponent<InteractionHandler>();

      // Failsafe to check if has interaction script
      if (interact != null)
      {
        //save in new property data container for save system
        var prop = GetSavedDataWorld.AddNewCreatedProp(finalId, interact.GetPrefabInstanceId, GetCurrentDate, createdProp.transform);

        //save animal home position if it is an animal box prop :)
        if (interact.GetComponentAnimalProp != null)
        {
          prop.SetAnimalHomePosition(interact.GetComponentAnimalProp.GetPlaceToSleep.position);
        }

        if (interact.GetPropComponentPetHouse != null)
        {
          prop.SetPetHomePosition(interact.GetPropComponentPetHouse.GetPlaceToSleep.position);
        }

        // Send that game interaction script to the container as a reference
        interact.SetOwnedByPlayer(prop);

        // Add prop to proper lists
        _listOfPropsScripts.Add(interact);

        // Activate effects on time check on prop
        if (!createdBySystem)
        {
          interact.PropCreatedByCreationMode();
          OnPropShopBuilt?.Invoke();
          OnParkAttractionBuilt?.Invoke();
        }

        // Create VFx in normal creation mode only
        if (creationPreVizSelected != null & localCast)
          VfxSystem.Instance.CallVFx(creationVfxId, creationPreVizSelected.position, Quaternion.identity);

        //checked if called by local
        CreationFinishSpawnProcess(localCast, createdBySystem);

        //PaintThrain
        PaintTerrain(pos, interact.GetTerrainPaintIdIn, interact.GetTerrainPaintIdOut, interact.GetTerrainPaintSize);
      }
    }

    private void CreationFinishSpawnProcess(bool wasLocalCall, bool createdBySystem = false)
    {
      if (createdBySystem)
        return;

      // Check debug button & multiplayer to dont spend resources
      if (!DebugFreeBuild && !IsMultiplayer | wasLocalCall)
      {
        //only flip coins when we are in build camp mode and not rebase mode
        //pay coins
        if (creationItemSelected.GetCoinsRequired != 0 && !_rebaseModeOn)
          PlayerAddOrRemoveCoins(creationItemSelected.GetCoinsRequired, FinanceTransaction.DebitMisc);

        //if dont have items required
        if (!_rebaseModeOn)
          DeleteItemsFromInventoryOrStorage(creationItemSelected.GetItemsRequired, 1);
      }

      if (creationItemSelected != null && creationItemSelected.IsChairToSit)
      {
        TouristManager.Instance.SearchPlacesToRelax();
      }

      //set audio
      if (IsMultiplayer && !wasLocalCall)
      {
        var distance = Online_GetDistanceFromRemotePlayer();
        //if close to other player, play audio
        if (distance < 20)
        {
          playerHud.GetAudioProPlaced.Play();
          CameraSystem.CameraController.Instance.ShakeCamera();
        }
      }
      else //for single player or local/master calling
      {
        playerHud.GetAudioProPlaced.Play();
        CameraSystem.CameraController.Instance.ShakeCamera();
      }

      //if is a local call (no spawn by a remote player too),  in rebase mode we dont reward xp too
      if (wasLocalCall && !_rebaseModeOn && creationItemSelected.GetSkillXpWhenBuilding.Skill != SkillType.NoSkill)
        PlayerAddXpPoints(creationItemSelected.GetSkillXpWhenBuilding.XpToGain, creationItemSelected.GetSkillXpWhenBuilding.Skill);

      //if not free build cancel build after spawning prop
      if (!DebugFreeBuild & wasLocalCall)
        CreationCancelBuild();
    }

    /// <summary>
    /// Deletes required item after build something, if not in free build mode
    /// </summary>
    /// <param name="itemDataQuantity">The items and quantities to subtract</param>
    /// <param name="multiplier">Multiplier applied to each quantity</param>
    private void DeleteItemsFromInventoryOrStorage(ItemDataQuantity[] itemDataQuantity, int multiplier)
    {
      for (var i = 0; i < itemDataQuantity.Length; i++)
      {
        var itemReq = itemDataQuantity[i].TheItem;
        var itemQty = itemDataQuantity[i].Quantity * multiplier;

        //if required item has an item to retrieve, and the we have that item cause player can decide to consume wood or any other item
        //retrieve the item where player is.
        if (itemReq.GetItemToRetrieve != null)
        {
          CreateItemInScene(itemReq.GetItemToRetrieve, localPlayerController.transform.position, itemQty, itemReq.IsStackable,
            itemReq.GetItemToRetrieve.GetBaseResistance, false);
        }

        //check inventory for required items
        //linq copy of a list where the perception of items the id data is equal to the id removed
        var ownedItemList = playerCharacterData.GetItemsInventory.FindAll(x => itemReq.GetItemDataId == x.GetItemDataId);

        // check how many iten we can remove 
        var itemRemoved = 0;

        for (var j = 0; j < ownedItemList.Count; j++)
        {
          if (itemReq.IsStackable)
          {
            var calculateItemLeft = ownedItemList[j].GetQuantity - (itemQty - itemRemoved);
            calculateItemLeft = calculateItemLeft <= 0 ? ownedItemList[j].GetQuantity : itemQty - itemRemoved;
            InventoryDeleteItem(ownedItemList[j], calculateItemLeft);
            itemRemoved += calculateItemLeft;
            if (itemRemoved >= itemQty)
              break;
          }
          else
          {
            InventoryDeleteItem(ownedItemList[j], 1);
            itemRemoved++;

            //for safe!
            if (j + 1 >= itemQty)
              break;
          }
        }
        // check how many we have removed, if did not reach the minimum required
        // search in storage remaining items to checkout also
        if (itemRemoved < itemQty)
        {
          //get remaining items to search
          var qtyLeft = itemQty - itemRemoved;
          Debug.Log("qtyLeft 1: " + qtyLeft);
          Debug.Log("qtyTotal 1: " + itemQty);
          Debug.Log("itemsFound 1: " + itemRemoved);

          var storages = GetSavedDataWorld.GetListOfStoragesCreated;
          for (var j = 0; j < storages.Count; j++)
          {
            var ownedItemInStorage = storages[j].GetStorageItemList.Find(w => itemReq.GetItemDataId == w.GetItemDataId);

            if (ownedItemInStorage != null)
            {
              if (itemReq.IsStackable)
              {
                var calculateItemLeft = qtyLeft - ownedItemInStorage.GetQuantity;
                if (calculateItemLeft > 0)
                {
                  //remove this storage completely
                  storages[j].RemoveItemFromStorage(ownedItemInStorage.GetUniqueSystemId, false, ownedItemInStorage.GetQuantity);
                  qtyLeft = calculateItemLeft;

                  if (IsMultiplayer)
                    Online_PropStorageRemoveItem(storages[j].GetOwnedId, ownedItemInStorage.GetItemDataId,
                      ownedItemInStorage.GetResistanceLeft, false, ownedItemInStorage.GetQuantity);
                }
                else
                {
                  //remove only specified
                  storages[j].RemoveItemFromStorage(ownedItemInStorage.GetUniqueSystemId, false, qtyLeft);

                  if (IsMultiplayer)
                    Online_PropStorageRemoveItem(storages[j].GetOwnedId, ownedItemInStorage.GetItemDataId,
                      ownedItemInStorage.GetResistanceLeft, false, qtyLeft);
                  break;
                }
              }
              else
              {
                //remove this storage item if not stackable
                storages[j].RemoveItemFromStorage(ownedItemInStorage.GetUniqueSystemId, false, 1);
                if (IsMultiplayer)
                  Online_PropStorageRemoveItem(storages[j].GetOwnedId, ownedItemInStorage.GetItemDataId,
                    ownedItemInStorage.GetResistanceLeft, false, 1);

                qtyLeft--;

                //break for mono if already removed required item
                if (qtyLeft > 0)
                {
                  //search the same storage again for more of this item
                  j--;
                  continue;
                }

                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Start interaction with the crafting prop, saves the prop in a temporal variable to interact with and
    /// open the crafting menu. also resets valued previously stored in crafting menu
    /// </summary>
    /// <param name="prop">Source prop to interact with</param>
    public void CraftingStartInteraction(InteractionHandler prop)
    {
      //cache
      tempPropCraftingInteracted = prop;

      //reset
      craftingItemSelected = null;
      craftingAmount = 0;
      craftingTotalOutput = 0;

      //open the menu
      SetGameState(GameState.CraftingMode);
      playerHud.CraftingUpdateItemList(prop.GetComponentCrafting.GetCraftableItems, Language_GetCreationPropsName(prop.GetComponentCrafting.GetPropName));
      playerHud.CraftingMenuToggle(true);
      CursorToggle(true, false);

      //set online factory used
      Online_PropIsBusy(prop.GetOwnedIdOrSceneryId, true);

      WorldMapToggle();
    }

    /// <summary>
    /// Closes the crafting menu and reset the crafting variables
    /// </summary>
    public void CraftingClose()
    {
      if (IsMultiplayer)
      {
        if (tempPropCraftingInteracted != null)
          Online_PropIsBusy(tempPropCraftingInteracted.GetOwnedIdOrSceneryId, false);
        else
          Debug.LogError("GameManager ERROR: cant cast online prop is busy");
      }

      //reset
      tempPropCraftingInteracted = null;
      craftingItemSelected = null;
      craftingAmount = 0;
      craftingTotalOutput = 0;

      //hide
      playerHud.CraftingMenuToggle(false);
      SetGameState(GameState.Playing);
      CursorToggle(false, false);
    }

    /// <summary>
    /// Close crafting details
    /// </summary>
    public void CraftingCloseDetails()
    {
      playerHud.CraftingCloseDetails();
    }

    /// <summary>
    /// Pass chosen info to the main menu
    /// </summary>
    /// <param name="item"></param>
    public void CraftingAddItemToCraft(ItemData item)
    {
      craftingItemSelected = item;
      craftingAmount = 0;
      playerHud.CraftingToggleWarningItemsReq(false);
      CraftingAddItem();
    }

    /// <summary>
    /// Add an item to build if player has the required items
    /// </summary>
    public void CraftingAddItem()
    {
      // 1: Set it to one
      craftingAmount++;
      CraftingCheckItemsQty();
    }

    /// <summary>
    /// Add ten items to build if player has the required items
    /// </summary>
    public void CraftingAdd10Items()
    {
      craftingAmount += 10;
      CraftingCheckItemsQty();
    }

    private void CraftingCheckItemsQty()
    {
      var wasNotEnoughItems = false;

      // If it's more than one -> check if we have enough item to spend
      while (craftingAmount > 1)
      {
        // Check if we have enough items
        if (playerHud.CraftingCheck_RequiredItems(craftingItemSelected,
            craftingAmount) != 0)
        {
          break;
        }

        craftingAmount--;
        wasNotEnoughItems = true;
      }

      // If we wasn't able to build all, warning user
      if (wasNotEnoughItems)
      {
        playerHud.CraftingToggleWarningItemsReq(true);
        playerHud.GetAudioItemCantUse.Play();
      }

      CraftingUpdateOutput();
    }

    /// <summary>
    /// Remove an item to craft, until no items to craft
    /// </summary>
    public void CraftingRemoveItem()
    {
      craftingAmount--;
      if (craftingAmount < 1)
      {
        craftingAmount = 1;
      }
      else
      {
        playerHud.CraftingToggleWarningItemsReq(false);
        CraftingUpdateOutput();
      }
    }

    /// <summary>
    /// Remove ten items to craft, until no items to craft
    /// </summary>
    public void CraftingRemove10Item()
    {
      craftingAmount -= 10;
      if (craftingAmount < 1)
      {
        craftingAmount = 1;
      }

      playerHud.CraftingToggleWarningItemsReq(false);
      CraftingUpdateOutput();
      playerHud.lastFocus.GetComponent<Ui.UiButtonAnimator>().UiSelect();
    }

    public void CraftingResetItems()
    {
      craftingAmount = 1;
      CraftingRemoveItem();
      CraftingUpdateOutput();
      playerHud.CraftingToggleWarningItemsReq(false);
    }

    private void CraftingUpdateOutput()
    {
      //update output
      craftingTotalOutput = craftingAmount * craftingItemSelected.GetRequirementsToCraft.CraftingOutput;
      playerHud.CraftingOutputSet(craftingItemSelected,
        craftingItemSelected.GetRequirementsToCraft.CraftingOutput,
        craftingAmount, craftingTotalOutput);
    }

    /// <summary>
    /// Confirm and build the items required & consume them
    /// </summary>
    public void CraftingConfirmBuild()
    {
      //Client check if he has the items or send will remove past storage item without notification
      if (IsMultiplayer)
      {
        if (playerHud.CraftingCheck_RequiredItems(craftingItemSelected, craftingAmount) == 0)
        {
          playerHud.GetAudioItemCantUse.Play();
          return;
        }
      }

      //remove items
      DeleteItemsFromInventoryOrStorage(craftingItemSelected.GetRequirementsToCraft.RequiredItems, craftingAmount);
      tempPropCraftingInteracted.GetComponentCrafting.SetItemCrafting(craftingItemSelected, craftingTotalOutput, craftingAmount);

      //communication
      Online_PropCraftingStartItem(tempPropCraftingInteracted.GetOwnedIdOrSceneryId, craftingItemSelected.GetItemDataId,
        craftingTotalOutput, craftingAmount);

      //menu
      playerHud.GetAudioProPlaced.Play();
      CameraSystem.CameraController.Instance.ShakeCamera();

      CraftingClose();
    }

    #endregion
  }
}
