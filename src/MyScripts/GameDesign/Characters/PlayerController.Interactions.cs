/*
 * Picks what the local player is facing and reacts to it, in two steps that share state.
 * HandleInteractionsCheck runs a throttled sphere cast, keeps the nearest hit per layer group,
 * chooses one target by a fixed layer priority, and stores it in interactionTarget with exactly
 * one matching component cached in the temp script fields. HandleInteractionsInput reads that
 * cached state, drops the target if the player has walked too far, and hands off to one Process
 * method for props, NPCs, animals or pets, or tourists; vehicles go to ProcessVehicleInput. Each
 * Process method refreshes the prompt icon through ChatIconSet on every call and usually acts only
 * when the interaction key is pressed and stamina is enough. The check step must have filled the
 * cached fields for the input step to do anything, and CheckIfCanCollectWater is the fallback
 * prompt when nothing is targeted.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.GameDesign.Tourists;
using MyScripts.GameDesign.Vehicles;
using Rewired;
using UnityEngine;

namespace MyScripts.GameDesign.Characters
{
    public partial class PlayerController
    {
        #region Interactions & Building
        
        /// <summary>
        /// Scans for an interaction target and caches its component; it does nothing unless the
        /// player is controllable, on foot, not fishing, and this instance owns the character.
        /// </summary>
        private void HandleInteractionsCheck()
        {
            if (!isControllable || isDriving || _isFishing) return;
            if (!Online_IsMine) return;

            // While an attack is running the prompt is hidden and the method returns before the
            // countdown below, so the scan timer is paused rather than counted down during
            // attacks.
            if (attackingTimer > 0f)
            {
                GameManager.Instance.ChatIconSet(0);
                return;
            }

            // CHEAPER RAYCAST FOR INTERACTION  OR PROP CREATION
            checkOrigin = myTransform.position;
            // The damp vector is added to the facing direction before normalizing, so the cast can
            // lean away from the exact forward direction while staying unit length.
            checkDirection = characterSystem.GetCharacterGraphicsRoot.forward + interactionDirectionDamp;
            checkDirection.Normalize();

            // Throttle: the stamp is reduced by the game time scale on each call instead of by
            // frame time. With interactionCheckTimer 1 and a time scale of 0.5, a scan sets the
            // stamp to 1, the next two calls bring it to 0.5 and then 0, and the call after that
            // scans again.
            if (currentInteractionTimerStamp > 0f)
            {
                // NEXT CHECK
                currentInteractionTimerStamp -= GameManager.Instance.GetGameTimeScale;
                return;
            }

            currentInteractionTimerStamp = interactionCheckTimer;
            
            // Slot index per hit: 0 prop, 1 NPC, 2 animal or pet, 3 tourist, 4 vehicle; both
            // arrays below are indexed by it.
            int layerType = 0;
            // Slots are cleared on every scan so that a target found on an earlier scan cannot
            // survive into this one.
            for (int i = 0; i < tempInteractionToCheck.Length; i++)
            {
                tempInteractionToCheck[i] = null;
            }

            // 999 is a sentinel larger than any real distance, so the first hit in a slot always
            // replaces it.
            for (int i = 0; i < tempInteractionDistances.Length; i++)
            {
                tempInteractionDistances[i] = 999f;
            }

            tempObjectCheck = null;

            // Starts at the full reach and is overwritten with the cast distance of whichever hit
            // last became the nearest in its slot.
            checkHitDistance = interactionDistance;
            
            // The non-allocating cast writes into the preallocated hit buffer, so the number of
            // hits is capped by that buffer's length.
            int hits = Physics.SphereCastNonAlloc(
                checkOrigin,
                interactionRadius,
                checkDirection,
                rayCastInteractionHits,
                interactionDistance,
                _interactionLayers);

            for (int i = 0; i < hits; i++)
            {
                // Objects tagged PropGround are never candidates.
                if (rayCastInteractionHits[i].transform.CompareTag("PropGround")) continue;

                Transform otherTr = rayCastInteractionHits[i].transform;

                // At night animal-layer hits are skipped entirely, which also hides pets since
                // they share that layer.
                if (GameManager.Instance.GetIfItIsNight && otherTr.gameObject.layer == GameLayers.Animal) continue;

                if (otherTr.gameObject.layer == GameLayers.Prop)
                {
                    layerType = 0;
                }
                else if (otherTr.gameObject.layer == GameLayers.Npc)
                {
                    layerType = 1;
                }

                if (otherTr.gameObject.layer == GameLayers.Animal)
                {
                    layerType = 2;
                }

                if (otherTr.gameObject.layer == GameLayers.Tourist)
                {
                    layerType = 3;
                }

                if (otherTr.gameObject.layer == GameLayers.Vehicle)
                {
                    layerType = 4;
                }

                // Nearness is measured from the player's position to each object's pivot, not by
                // the cast's hit distance. For example, two props at 3 and 2 units leave slot 0
                // holding the one at 2.
                float dsToTempInt = tempInteractionDistances[layerType];
                float dsToThisInt = Vector3.Distance(myTransform.position, otherTr.position);
                if (dsToTempInt > dsToThisInt)
                {
                    tempInteractionDistances[layerType] = dsToThisInt;
                    tempInteractionToCheck[layerType] = otherTr;
                    checkHitDistance = rayCastInteractionHits[i].distance;
                }
            }

            // This tests the raw hit count. When there is no hit at all, the target is cleared and
            // the water prompt is offered instead if the held item carries water.
            if (hits == 0)
            {
                //nothing was found
                interactionTarget = null;
                // CHECK IF WATER CAN BE COLLECTED 
                if (!CheckIfCanCollectWater())
                {
                    GameManager.Instance.ChatIconSet(0);
                }

                return;
            }

            // The target is chosen by layer priority, not by distance across layers: vehicle, then
            // NPC, tourist, prop, and animal last. A prop at 1 unit loses to an NPC at 3.
            if (tempInteractionToCheck[4] != null)
            {
                tempObjectCheck = tempInteractionToCheck[4];
            }
            else if (tempInteractionToCheck[1] != null)
            {
                tempObjectCheck = tempInteractionToCheck[1];
            }
            else if (tempInteractionToCheck[3] != null)
            {
                tempObjectCheck = tempInteractionToCheck[3];
            }
            else if (tempInteractionToCheck[0] != null)
            {
                tempObjectCheck = tempInteractionToCheck[0];
            }
            else if (tempInteractionToCheck[2] != null)
            {
                tempObjectCheck = tempInteractionToCheck[2];
            }

            if (tempObjectCheck != null)
            {
                // If the target is unchanged, the cached components from the earlier scan stay
                // valid and no GetComponent calls are needed.
                if (interactionTarget != null && interactionTarget.GetInstanceID() == tempObjectCheck.GetInstanceID())
                {
                    // actually no need to check it  again same results
                    return;
                }

                interactionTarget = tempObjectCheck;
                
                // All cached components are cleared first so that at most one is set.
                // HandleInteractionsInput relies on this because it dispatches on the first
                // non-null field it finds.
                propScriptTemp = null;
                npcScripTemp = null;
                animalScriptTemp = null;
                touristScriptTemp = null;
                vehicleScriptTemp = null;
                _petScriptTemp = null;
                //CheckHit interaction
                if (interactionTarget.gameObject.layer == GameLayers.Prop)
                {
                    propScriptTemp = interactionTarget.GetComponent<InteractionHandler>();
                }
                else if (interactionTarget.gameObject.layer == GameLayers.Npc)
                {
                    npcScripTemp = interactionTarget.GetComponent<NpcController>();
                }
                else if (interactionTarget.gameObject.layer == GameLayers.Animal)
                {
                    animalScriptTemp = interactionTarget.GetComponent<AnimalController>();

                    // The animal layer holds both farm animals and pets, so the pet component is
                    // looked up only when no animal component exists.
                    if (animalScriptTemp == null)
                    {
                        // SEARCH FOR PET SCRIPT TOO
                        _petScriptTemp = interactionTarget.GetComponent<PetController>();
                    }
                }
                else if (interactionTarget.gameObject.layer == GameLayers.Tourist)
                {
                    touristScriptTemp = interactionTarget.GetComponent<TouristController>();
                }
                else if (interactionTarget.gameObject.layer == GameLayers.Vehicle)
                {
                    vehicleScriptTemp = interactionTarget.GetComponent<VehicleLandController>();
                }
            }
        }

        /// <summary>
        /// Runs the cached target's interaction each time it is called, after the same ownership
        /// and control guards as the scan. It does nothing during an attack or when there is no
        /// target.
        /// </summary>
        private void HandleInteractionsInput()
        {
            if (!isControllable || isDriving || _isFishing) return;
            if (!Online_IsMine) return;
            if (interactionTarget == null) return;

            if (attackingTimer > 0f)
            {
                return;
            }

            // The target is kept out to interactionDistance times interactionActiveDistance, so a
            // target found by the cast can be held slightly beyond cast range. For example, 3 ×
            // 1.5 keeps it up to 4.5 units away.
            if ((interactionDistance * interactionActiveDistance) < Vector3.Distance(myTransform.position, interactionTarget.position))
            {
                interactionTarget = null;

                // CHECK IF WATER CAN BE COLLECTED 
                if (!CheckIfCanCollectWater())
                {
                    GameManager.Instance.ChatIconSet(0);
                }
                
                return;
            }

            // Only one cached field is non-null after a scan, so the order of these checks matters
            // only as a safeguard. Each branch returns after its handler.
            if (propScriptTemp != null)
            {
                ProcessPropInput();
                return;
            }

            if (npcScripTemp != null)
            {
                ProcessNpcInput();
                return;
            }

            if (animalScriptTemp != null || _petScriptTemp != null)
            {
                ProcessAnimalInput();
                return;
            }

            if (touristScriptTemp != null)
            {
                ProcessTouristInput();
                return;
            }

            if (vehicleScriptTemp != null)
            {
                ProcessVehicleInput();
                return;
            }
        }

        /// <summary>
        /// Returns true when water collection is enabled, the player is controllable, and the held
        /// item can water plants, water animals or store drinking water. With checkIconToo set, it
        /// also shows the interact icon at the water prop if one is cached, otherwise at the
        /// player. Callers use a false result to clear the icon themselves.
        /// </summary>
        private bool CheckIfCanCollectWater(bool checkIconToo = true)
        {
            // CHECK IF WATER CAN BE COLLECTED 
            if (waterCollectEnabled && isControllable)
            {
                if (itemOnHandsInUse != null)
                {
                    if (itemOnHandsInUse.CanWaterPlants || itemOnHandsInUse.IsAnimalWater ||
                        itemOnHandsInUse.CanStoreWaterToDrink)
                    {
                        if (checkIconToo)
                        {
                            GameManager.Instance.ChatIconSet(2,
                                _propWaterCollectTemp != null ? _propWaterCollectTemp.transform : myTransform);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs each call while a prop is targeted, in three stages: it sets the prompt icon and
        /// toggles prop UI by InteractionType, then handles the rebase key, then handles the
        /// interaction key. A chopped tree returns early, before either key is read.
        /// </summary>
        private void ProcessPropInput()
        {
            // Movable owned props and the player house get the rebase icon first; a later
            // ChatIconSet call in the type branches below can replace it.
            if ((propScriptTemp.CanRebaseOrMove && propScriptTemp.IsPlayerOwned) || propScriptTemp.IsPlayerHouse)
            {
                GameManager.Instance.ChatIconSet(3, interactionTarget);
            }
            
            if (propScriptTemp.InteractionType == InteractionType.StartChat ||
                propScriptTemp.InteractionType == InteractionType.HouseUpgrade)
            {
                GameManager.Instance.ChatIconSet(1, interactionTarget);
            }
            else if (propScriptTemp.InteractionType == InteractionType.ResourceTree)
            {
                // Once chopped, the tree shows no prompt and skips both the rebase and interaction
                // handling below.
                if (propScriptTemp.GetIsTreeChopped)
                {
                    GameManager.Instance.ChatIconSet(0);
                    return;
                }

                GameManager.Instance.ChatIconSet(2, interactionTarget);

                // Fruit trees also show an extra HUD window with their text.
                if (propScriptTemp.GetIsFruitTree)
                {
                    GameManager.Instance.GetPlayerHud.UiExtra_SetTextByPropNameId(propScriptTemp.GetExtraTextForUi);
                    GameManager.Instance.GetPlayerHud.UiExtra_ShowWindow();
                }
            }
            else if (
                propScriptTemp.InteractionType == InteractionType.ResourceTreasures ||
                propScriptTemp.InteractionType == InteractionType.ResourceOrganic ||
                propScriptTemp.InteractionType == InteractionType.GetItemDirectly ||
                propScriptTemp.InteractionType == InteractionType.DoorOrGate ||
                propScriptTemp.InteractionType == InteractionType.BedToSleep ||
                propScriptTemp.InteractionType == InteractionType.Storage ||
                propScriptTemp.InteractionType == InteractionType.PowerGenerator ||
                propScriptTemp.InteractionType == InteractionType.BankingAtm
            )
            {
                GameManager.Instance.ChatIconSet(2, interactionTarget);

                if (propScriptTemp.InteractionType == InteractionType.Storage)
                    propScriptTemp.GetComponentStorage.UiCanvasToggle();
                
                if (propScriptTemp.InteractionType == InteractionType.PowerGenerator)
                    propScriptTemp.GetComponentPowerGenerator.VfxShowToggle();
            }
            else if (propScriptTemp.InteractionType == InteractionType.CropInteraction)
            {
                // The icon is offered for planting when no seed is in the ground or for harvesting
                // when the crop is ready; while it is still growing the icon is hidden.
                if (!propScriptTemp.GetComponentCrop.IsSeedPlanted ||
                    propScriptTemp.GetComponentCrop.GetReadyToHarvest)
                {
                    GameManager.Instance.ChatIconSet(2, interactionTarget);
                }
                else
                {
                    GameManager.Instance.ChatIconSet(0);
                }

                propScriptTemp.GetComponentCrop.UiCanvasToggle();
            }
            else if (propScriptTemp.InteractionType == InteractionType.Crafting)
            {
                // The icon is offered when the crafting item id is -1 or the current craft is
                // finished; otherwise it is hidden while crafting runs.
                if (propScriptTemp.GetOwnedSaveData.GetCraftingItemId == -1 ||
                    propScriptTemp.GetComponentCrafting.IsCraftFinished)
                {
                    GameManager.Instance.ChatIconSet(2, interactionTarget);
                }
                else
                {
                    GameManager.Instance.ChatIconSet(0);
                }
            }
            else if (propScriptTemp.InteractionType == InteractionType.AnimalBuilding)
            {
                GameManager.Instance.ChatIconSet(2, interactionTarget);
                propScriptTemp.GetComponentAnimalProp.UiCanvasToggle();
            }
            else if (propScriptTemp.InteractionType == InteractionType.PetBuilding)
            {
                GameManager.Instance.ChatIconSet(2, interactionTarget);
                propScriptTemp.GetPropComponentPetHouse.UiCanvasToggle();
            }
            else if (propScriptTemp.InteractionType == InteractionType.ItemCreationFromProp)
            {
                GameManager.Instance.ChatIconSet(2, interactionTarget);
                propScriptTemp.GetComponentItemCreation.UiCanvasToggle();
            }
            else if (
                propScriptTemp.InteractionType == InteractionType.MilkingStanchion ||
                propScriptTemp.InteractionType == InteractionType.ShopBuilding ||
                propScriptTemp.InteractionType == InteractionType.SailFromDocks ||
                propScriptTemp.InteractionType == InteractionType.Garage ||
                propScriptTemp.InteractionType == InteractionType.EventInteraction ||
                propScriptTemp.InteractionType == InteractionType.SailFromAirship ||
                propScriptTemp.InteractionType == InteractionType.Park_Attraction)
            {
                GameManager.Instance.ChatIconSet(2, interactionTarget);

                // Within this shared icon group, only shops and park attractions show extra UI.
                if (propScriptTemp.InteractionType == InteractionType.ShopBuilding)
                {
                    // SHOW DECORATIONS PASSIVE BONUS
                    propScriptTemp.GetComponentShop.UiShowDecorationBonusToggle();
                }
                else if (propScriptTemp.InteractionType == InteractionType.Park_Attraction)
                {
                    // SHOW INFORMATION WITH MONEY EARNINGS
                    propScriptTemp.GetComponentPark.UiShowInfo();
                }
            }
            else if (propScriptTemp.InteractionType == InteractionType.OpenQuestLetter ||
                     propScriptTemp.InteractionType == InteractionType.TreasurePlace ||
                     propScriptTemp.InteractionType == InteractionType.PedestalProp)
            {
                GameManager.Instance.ChatIconSet(1, interactionTarget);
            }
            else if (propScriptTemp.InteractionType == InteractionType.StaffHouse)
            {
                propScriptTemp.GetPropComponentStaffHouse.UiShowToggle();
            }
            else if (propScriptTemp.InteractionType == InteractionType.VacancyHouse)
            {
                propScriptTemp.GetPropComponentVacancyHouse.UiShowToggle();
            }
            else if (propScriptTemp.InteractionType == InteractionType.SprinklerType)
            {
                propScriptTemp.GetPropComponentSprinkler.VfxShowToggle();
            }
            else if (propScriptTemp.InteractionType == InteractionType.SitInteraction)
            {
                GameManager.Instance.ChatIconSet(1, interactionTarget);

                // The sit icon is shown first and then hidden again if someone already occupies
                // the seat.
                if (propScriptTemp.IsSomeoneUsingProp())
                {
                    GameManager.Instance.ChatIconSet(0);
                }
            }
            else if (!propScriptTemp.CanRebaseOrMove && !propScriptTemp.IsPlayerOwned && !CheckIfCanCollectWater())
            {
                // Fallback for props that match no branch above, can't be moved and aren't owned.
                // The icon is cleared unless the water check already set its own. Wardrobe and
                // park shop props have no icon branch and arrive here.
                GameManager.Instance.ChatIconSet(0);
            }

            // SPECIAL INTERACTIONS
            if (KeyRebaseObj)
            {
                // Rebase uses the same condition that earned the rebase icon. It is refused while
                // someone is using the prop so an occupied object is not moved.
                if ((propScriptTemp.CanRebaseOrMove && propScriptTemp.IsPlayerOwned) || propScriptTemp.IsPlayerHouse)
                {
                    if (propScriptTemp.IsSomeoneUsingProp())
                    {
                        return;
                    }

                    // The steps run in this order: hide the prompt, pick the creation data (the
                    // player house has its own record; any other prop is looked up by its prefab
                    // instance id), put the prop into rebase mode, open creation mode, then select
                    // the item with its preview object.
                    GameManager.Instance.ChatIconSet(0);

                    // ADDED SUPPORT FOR REBASE PLAYER HOUSE OBJECTS
                    CreationData creationData = !propScriptTemp.IsPlayerHouse
                        ? GameManager.Instance.GetCreationDataByPropId(propScriptTemp.GetPrefabInstanceId)
                        : GameManager.Instance.GetPlayerHouseCreationData;

                    GameManager.Instance.RebaseModeEnable(propScriptTemp);
                    GameManager.Instance.CreationModeToggle(true);

                    GameManager.Instance.CreationSelectItem(
                        creationData,
                        creationData.GetPreVizObj
                    );
                    return;
                }
            }

            // Everything past this point needs the interaction key on this call.
            if (!KeyInputInteraction)
            {
                return;
            }

            // A repair tool used on a park attraction is handled before the stamina check and
            // costs no stamina. When the attraction is not broken, nothing happens.
            if (itemOnHandsInUse != null && itemOnHandsInUse.CanRepairVehicles && propScriptTemp.GetComponentPark != null)
            {
                if (!propScriptTemp.GetComponentPark.IsBroken) return;

                // USING REPAIR TOOL ON ATTRACTIONS
                propScriptTemp.GetComponentPark.SetAttractionFixed();

                VfxSystem.Instance.CallVFx(VfxType.RepairingTool, propScriptTemp.transform.position, Quaternion.identity, true);

                GameManager.Instance.ChatIconSet(0);
                StartCoroutine(GameManager.Instance.PlayerExecutingAction(gettingItemInteractTimer));
                characterSystem.SetCharacterInteraction(CharacterInteraction.GettingItem,
                    gettingItemInteractTimer, interactionTarget);

                // Clearing the target makes the next scan resolve it again instead of taking the
                // same-target early return.
                interactionTarget = null;

                audioGetItem.clip = itemOnHandsInUse.GetAudioClip;
                audioGetItem.Play();

                // The repair tool is used up: the held item's inventory entry is deleted after its
                // sound starts.
                GameManager.Instance.InventoryDeleteItem(itemToSaveOnHands);
                return;
            }

            // CHECK STAMINA ONLY IF YOU ARE GOING TO DO SOME INTERACTION
            if (!CheckStamina(staminaInteractionCost))
            {
                return;
            }

            // The character turns toward the prop before the interaction starts; stamina has
            // already been checked by now.
            characterSystem.SetTargetToRotateTo(interactionTarget);

            if (propScriptTemp.InteractionType == InteractionType.StartChat)
            {
                SetInteraction(CharacterInteraction.ChatWithMyself);
            }
            else if (propScriptTemp.InteractionType == InteractionType.ResourceTreasures)
            {
                SetInteraction(CharacterInteraction.InteractingWithTreasure);
            }
            else if (propScriptTemp.InteractionType == InteractionType.ResourceTree)
            {
                // The tree is marked chopped before the shake starts, so on the next pass the
                // chopped check above hides its prompt.
                propScriptTemp.SetTreeChopped(true);
                SetInteraction(CharacterInteraction.ShakingTree);
            }
            else if (propScriptTemp.InteractionType == InteractionType.ResourceOrganic)
            {
                SetInteraction(CharacterInteraction.InteractingWithGround);
            }
            else if (propScriptTemp.InteractionType == InteractionType.GetItemDirectly)
            {
                SetInteraction(CharacterInteraction.GettingItem);
            }
            else if (propScriptTemp.InteractionType == InteractionType.DoorOrGate)
            {
                SetInteraction(CharacterInteraction.OpenCloseObject);
            }
            else if (propScriptTemp.InteractionType == InteractionType.BedToSleep)
            {
                SetInteraction(CharacterInteraction.Sleeping);
            }
            else if (propScriptTemp.InteractionType == InteractionType.CropInteraction)
            {
                SetInteraction(CharacterInteraction.PlantSeedsOrHarvest);
            }
            else if (propScriptTemp.InteractionType == InteractionType.Storage)
            {
                SetInteraction(CharacterInteraction.StorageChecking);
            }
            else if (propScriptTemp.InteractionType == InteractionType.Crafting)
            {
                SetInteraction(CharacterInteraction.CraftingChecking);
            }
            else if (propScriptTemp.InteractionType == InteractionType.OpenQuestLetter)
            {
                SetInteraction(CharacterInteraction.ActivateOpenQuest);
            }
            else if (propScriptTemp.InteractionType == InteractionType.PowerGenerator)
            {
                SetInteraction(CharacterInteraction.PowerGeneratorCheck);
            }
            else if (propScriptTemp.InteractionType == InteractionType.AnimalBuilding)
            {
                SetInteraction(CharacterInteraction.AnimalPropChecking);
            }
            else if (propScriptTemp.InteractionType == InteractionType.MilkingStanchion)
            {
                SetInteraction(CharacterInteraction.MilkStanchionCall);
            }
            else if (propScriptTemp.InteractionType == InteractionType.ShopBuilding)
            {
                SetInteraction(CharacterInteraction.ShopInteraction);
            }
            else if (propScriptTemp.InteractionType == InteractionType.SailFromDocks)
            {
                SetInteraction(CharacterInteraction.BoatInteraction);
            }
            else if (propScriptTemp.InteractionType == InteractionType.ItemCreationFromProp)
            {
                SetInteraction(CharacterInteraction.PropItemCreationCheck);
            }
            else if (propScriptTemp.InteractionType == InteractionType.Garage)
            {
                SetInteraction(CharacterInteraction.GarageCheck);
            }
            else if (propScriptTemp.InteractionType == InteractionType.EventInteraction)
            {
                SetInteraction(CharacterInteraction.EventCheck);
            }
            else if (propScriptTemp.InteractionType == InteractionType.TreasurePlace)
            {
                SetInteraction(CharacterInteraction.TreasureCheck);
            }
            else if (propScriptTemp.InteractionType == InteractionType.PedestalProp)
            {
                SetInteraction(CharacterInteraction.PedestalCheck);
            }
            else if (propScriptTemp.InteractionType == InteractionType.HouseUpgrade)
            {
                SetInteraction(CharacterInteraction.CheckingHouseUpgrade);
            }
            else if (propScriptTemp.InteractionType == InteractionType.StaffHouse)
            {
                SetInteraction(CharacterInteraction.CheckingStaffHouse);
            }
            else if (propScriptTemp.InteractionType == InteractionType.VacancyHouse)
            {
                SetInteraction(CharacterInteraction.CheckingVacancyHouse);
            }
            else if (propScriptTemp.InteractionType == InteractionType.SailFromAirship)
            {
                SetInteraction(CharacterInteraction.CheckingSailFromAirship);
            }
            else if (propScriptTemp.InteractionType == InteractionType.WardrobeInteraction)
            {
                SetInteraction(CharacterInteraction.CheckingWardrobe);
            }
            else if (propScriptTemp.InteractionType == InteractionType.BankingAtm)
            {
                SetInteraction(CharacterInteraction.CheckingATM);
            }
            else if (propScriptTemp.InteractionType == InteractionType.PetBuilding)
            {
                SetInteraction(CharacterInteraction.PetPropChecking);
            }
            else if (propScriptTemp.InteractionType == InteractionType.Park_Attraction || 
                     propScriptTemp.InteractionType == InteractionType.Park_Shop)
            {
                // Park attractions and park shops share one interaction.
                SetInteraction(CharacterInteraction.Park_InteractAttraction);
            }
            else if (propScriptTemp.InteractionType == InteractionType.SitInteraction)
            {
                SetInteraction(CharacterInteraction.SittingOnChair);
            }
        }

        /// <summary>
        /// Handles a targeted NPC. The prompt is shown unless the NPC is asleep, already chatting,
        /// or is the pending wedding partner. A key press with enough stamina then starts a chat,
        /// or shows trade options when they apply.
        /// </summary>
        private void ProcessNpcInput()
        {
            // An NPC that is asleep or already chatting with anyone can't be approached.
            if (npcScripTemp.GetIsSleeping || npcScripTemp.GetInChatWithPlayer ||
                npcScripTemp.GetInChatWithNpc)
            {
                GameManager.Instance.ChatIconSet(0);
                return;
            }

            // While a wedding is pending with this NPC and not yet done, the prompt stays hidden
            // and no interaction is possible.
            if (GameManager.Instance.GetSavedDataPlayer.IsWaitingWedding &&
                !GameManager.Instance.GetSavedDataPlayer.IsMarried &&
                GameManager.Instance.GetSavedDataPlayer.GetMarriedToNpc ==
                npcScripTemp.GetNpcIdType)
            {
                // player is getting married but must come back home to initialize
                GameManager.Instance.ChatIconSet(0);
                return;
            }

            GameManager.Instance.ChatIconSet(2, interactionTarget);

            if (!KeyInputInteraction)
            {
                return;
            }

            // CHECK STAMINA ONLY IF YOU ARE GOING TO DO SOME INTERACTION
            if (!CheckStamina(staminaInteractionCost))
            {
                return;
            }

            characterSystem.SetTargetToRotateTo(interactionTarget);

            // Quest and trade handling only apply when no game event is running; during an event
            // the key always goes straight to a normal chat.
            if (!GameEventsManager.Instance.IsEventRunning)
            {
                // CHECK IF QUEST INTERACTION IS RUNNING
                if (QuestInteractionRunning())
                {
                    // QUEST IS RUNNING DONT SHOW WORK INTERACTION UI
                    return;
                }

                // Trade options need an NPC that trades at work and is either working now or is
                // the player's spouse. In that case the NPC also starts its side of the chat
                // facing the player's position.
                if (npcScripTemp.CanTradeAtWork &&
                    (npcScripTemp.GetIsWorking ||
                     (GameManager.Instance.GetSavedDataPlayer.IsMarried &&
                      GameManager.Instance.GetSavedDataPlayer.GetMarriedToNpc ==
                      npcScripTemp.GetNpcIdType)))
                {
                    // SHOW CHAT OPTIONS
                    GameManager.Instance.ChatOptions_Show(npcScripTemp);
                    npcScripTemp.ChatStartWithPlayer(myTransform.position, true);
                    return;
                }
            }

            // Every other case opens a normal chat with the NPC.
            ChatWithNpcStart();
        }

        /// <summary>
        /// Animals and pets follow the same steps with their own components. The UI and icon show
        /// unless the creature sleeps, or, for an animal, stands in a milking stanchion. The
        /// options menu opens only on a key press with enough stamina, while the creature is idle
        /// and, in multiplayer, not busy.
        /// </summary>
        private void ProcessAnimalInput()
        {
            if (animalScriptTemp != null)
            {
                if (animalScriptTemp.GetAnimalAction != CreatureAction.Sleeping &&
                    !animalScriptTemp.GetCowInsideStanchion)
                {
                    animalScriptTemp.UiCanvasToggle();
                    GameManager.Instance.ChatIconSet(2, interactionTarget);
                }

                if (!KeyInputInteraction)
                {
                    return;
                }

                // CHECK STAMINA ONLY IF YOU ARE GOING TO DO SOME INTERACTION
                if (!CheckStamina(staminaInteractionCost))
                {
                    return;
                }

                // Only idle creatures accept interaction; any other action hides the prompt and
                // stops here.
                if (animalScriptTemp.GetAnimalAction != CreatureAction.Idle)
                {
                    GameManager.Instance.ChatIconSet(0);
                    return;
                }

                // The busy flag is checked only in multiplayer, where another player may be
                // handling the same animal.
                if (IsMultiplayer && animalScriptTemp.GetAnimalIsBusy)
                {
                    ShowUi3dMessage(Language_GetTextById(charMsgAnimalIsBusy));
                    return;
                }

                characterSystem.SetTargetToRotateTo(interactionTarget);
                GameManager.Instance.Animal_ShowOptionsMenu(animalScriptTemp);
            }
            else
            {
                // HandleInteractionsInput calls this method only when the animal or pet component
                // is set, so reaching here means the pet component is non-null.
                if (_petScriptTemp.GetAnimalAction != CreatureAction.Sleeping)
                {
                    _petScriptTemp.UiCanvasToggle();
                    GameManager.Instance.ChatIconSet(2, interactionTarget);
                }

                if (!KeyInputInteraction)
                {
                    return;
                }

                // CHECK STAMINA ONLY IF YOU ARE GOING TO DO SOME INTERACTION
                if (!CheckStamina(staminaInteractionCost))
                {
                    return;
                }

                if (_petScriptTemp.GetAnimalAction != CreatureAction.Idle)
                {
                    GameManager.Instance.ChatIconSet(0);
                    return;
                }

                if (IsMultiplayer && _petScriptTemp.GetPetIsBusy)
                {
                    ShowUi3dMessage(Language_GetTextById(charMsgAnimalIsBusy));
                    return;
                }

                characterSystem.SetTargetToRotateTo(interactionTarget);
                GameManager.Instance.Pet_ShowOptionsMenu(_petScriptTemp);
            }
        }

        /// <summary>
        /// Handles a targeted tourist. The UI and icon are refreshed unless the tourist is going
        /// home. A key press can finish a waiting sale, or turn the tourist into hired staff when a
        /// work contract is held.
        /// </summary>
        private void ProcessTouristInput()
        {
            if (touristScriptTemp.GetTouristAction != TouristAction.GoingHome)
            {
                touristScriptTemp.UiCanvasToggle();

                // The active icon is shown for a tourist waiting to buy, or when the held item is
                // a work contract; any other case uses icon 0.
                if (touristScriptTemp.GetTouristAction == TouristAction.WaitingForSeller)
                {
                    GameManager.Instance.ChatIconSet(2, interactionTarget);
                }
                else if (itemOnHandsInUse != null)
                {
                    if (itemOnHandsInUse.IsWorkContract)
                    {
                        GameManager.Instance.ChatIconSet(2, interactionTarget);
                    }
                    else
                    {
                        GameManager.Instance.ChatIconSet(0, interactionTarget);
                    }
                }
                else
                {
                    GameManager.Instance.ChatIconSet(0, interactionTarget);
                }
            }

            if (!KeyInputInteraction)
            {
                return;
            }

            // A waiting sale takes priority over contracts, and it is the only tourist action that
            // costs stamina.
            if (touristScriptTemp.GetTouristAction == TouristAction.WaitingForSeller)
            {
                // CHECK STAMINA ONLY IF YOU ARE GOING TO DO SOME INTERACTION
                if (!CheckStamina(staminaInteractionCost))
                {
                    return;
                }

                characterSystem.SetTargetToRotateTo(interactionTarget);
                touristScriptTemp.FinishTheSale();
                return;
            }

            // Tourists inside an attraction can't be hired.
            if (touristScriptTemp.GetTouristAction == TouristAction.InAttraction)
                return;

            if (itemOnHandsInUse == null)
                return;

            if (itemOnHandsInUse.IsWorkContract)
            {
                // Hiring needs a free staff house and a hired count below the staff cap. For
                // example, with a cap of 5 and 5 hired, the capacity message is shown.
                if (!StaffManager.Instance.IsThereStaffHouseAvailable())
                {
                    ShowUi3dMessage(Language_GetTextById(charMsg_noStaffHouseAvailable));
                    return;
                }

                if (StaffManager.Instance.GetMaxStaff <= StaffManager.Instance.TotalStaffHired)
                {
                    ShowUi3dMessage(Language_GetTextById(charMsgMaxCapacity));
                    return;
                }

                // Spawns a staff member with the tourist's gender and a fresh random name for this
                // player. The tourist is then disabled and the contract is removed from the
                // inventory.
                GameManager.Instance.CreateSpawnStaff(-1,
                    touristScriptTemp.GetGender,
                    GameManager.Instance.GetSavedDataWorld.GenerateRandomName(), true, _myPlayerId);
                touristScriptTemp.DisableTourist();

                GameManager.Instance.InventoryDeleteItem(itemToSaveOnHands);
            }
        }

        #endregion
    }
}
