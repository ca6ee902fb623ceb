/*
 * Runs the local player's per-tick rules and interaction handlers: repairing or boarding vehicles,
 * stamina drain and recovery, buff ticks with poison damage and bad-mood toggling, pulling nearby
 * pickups toward the player, resolving NPC quest chats, fishing, collecting items and tracking the
 * held item. Most timers drop by GameManager.Instance.GetGameTimeScale on each call, so these
 * handlers expect to be called once per update. The held item is stored as a saved entry and an
 * item definition; ItemSetEquippedOnHands and ItemRemoveEquippedOnHands set these pairs, and
 * repair and fishing read them. vehicleScriptTemp and npcScripTemp must point at the current
 * target before the vehicle or quest handlers run.
 */
using Cinemachine;
using DG.Tweening;
using MyScripts.Achievements;
using MyScripts.Audio;
using MyScripts.GameCore;
using System;
using MyScripts.Compendium;
using MyScripts.Factories;
using MyScripts.GameDesign.Fishing;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Items;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.Tutorial;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesign.WorldSetup;
using MyScripts.Misc;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using MyScripts.Utilities;
using MyScripts.UI.Dialogs;
using MyScripts.Misc.Fun;
using Rewired;
using Scripts.GameDesign.Rewired;
using Random = UnityEngine.Random;

namespace MyScripts.GameDesign.Characters
{
    public partial class PlayerController : JokerBehaviour
    {
        private void ProcessVehicleInput()
        {
            // Chat icon 2 is set for the current target on every call, before the key check, so it
            // is shown even while the interaction key is not pressed.
            GameManager.Instance.ChatIconSet(2, interactionTarget);
            if (!KeyInputInteraction)
                return;
            //if using tools to repair with item in hand
            if (itemOnHandsInUse != null)
            {
                // Only a held item flagged as able to repair vehicles takes the repair branch; any
                // other held item, or none, falls through to the occupancy check and driving.
                if (itemOnHandsInUse.CanRepairVehicles)
                {
                    // A vehicle whose remaining resistance is already at or above its maximum, for
                    // example 100 of 100, is refused with a message and the tool is not consumed.
                    if (vehicleScriptTemp.GetVehicleSaveData.GetResistanceLeft >=
                        vehicleScriptTemp.GetVehicleSaveData.GetMaxResistance)
                    {
                        ShowUi3dMessage(Language_GetTextById(charMsg_vehicleNotDamaged));
                        return;
                    }

                    // A repair restores the vehicle to full health in one step. Later in this
                    // branch the held item's saved entry is deleted from the inventory, so each
                    // repair uses up one tool.
                    vehicleScriptTemp.HealthSetToMax();
                    GameManager.Instance.ChatIconSet(0, null);
                    StartCoroutine(GameManager.Instance.PlayerExecutingAction(gettingItemInteractTimer));
                    characterSystem.SetCharacterInteraction(CharacterInteraction.GettingItem,
                        gettingItemInteractTimer, interactionTarget);
                    // The target is cleared only after it has been passed to
                    // SetCharacterInteraction, which still needs it for the getting-item
                    // animation.
                    interactionTarget = null;
                    audioGetItem.clip = itemOnHandsInUse.GetAudioClip;
                    audioGetItem.Play();
                    GameManager.Instance.InventoryDeleteItem(itemToSaveOnHands);
                    ShowUi3dMessage(Language_GetTextById(charMsg_vehicleRepaired));
                    return;
                }
            }

            // A vehicle that someone else is using cannot be entered; the player only gets a
            // message.
            if (vehicleScriptTemp.IsSomeoneUsing())
            {
                ShowUi3dMessage(Language_GetTextById(charMsgAnotherPlayerUsing));
                return;
            }

            // Boarding is keyed by the vehicle's saved unique id, not by the scene object.
            DrivingStart(true, vehicleScriptTemp.GetVehicleSaveData.GetUniqueId);
        }

        private void HandleStamina()
        {
            // Stamina is simulated only on the owning client, and not at all while driving.
            if (!Online_IsMine) return;
            //if driving, don't run
            if (isDriving)
                return;
            // While buff slot 5 is above zero, stamina is consumed at twice the absolute run rate.
            // This block does not return, so the running drain below is added on top of it.
            if (GameManager.Instance.GetPlayerCharacterData.GetBuffersList[5] > 0)
            {
                StaminaConsumption(GameManager.Instance.GetGameTimeScale * Mathf.Abs(staminaRunDecrease * 2));
            }
            // Running drains stamina only when no depletion wait is active, and it returns before
            // any recovery so stamina does not drain and refill on the same tick.
            if (characterSystem.IsMoving && characterSystem.IsRunning && currentDepletedStaminaTimer <= 0)
            {
                StaminaConsumption(GameManager.Instance.GetGameTimeScale * staminaRunDecrease);
                return;
            }
            //wait for depletion to finish
            if (currentDepletedStaminaTimer > 0)
            {
                // The depletion wait counts down only while the character stands still. For
                // example, a wait of 3 with a time scale of 1 needs three idle calls; moving
                // pauses it.
                if (!characterSystem.IsMoving)
                {
                    currentDepletedStaminaTimer -= GameManager.Instance.GetGameTimeScale;
                }
                // When the depletion wait ends, the recharge delay is also cleared and the tired
                // animation flag is turned off, so recovery starts on the next call.
                if (currentDepletedStaminaTimer <= 0)
                {
                    currentDepletedStaminaTimer = 0;
                    currentStaminaWaitTimer = 0;
                    characterSystem.SetTiredToggle(false);
                }
                return;
            }
            //wait for stamina recharge
            if (currentStaminaWaitTimer > 0)
            {
                // The recharge delay must run out before stamina is restored.
                currentStaminaWaitTimer -= GameManager.Instance.GetGameTimeScale;
                return;
            }
            // The recharge uses the absolute run rate scaled by mode and movement: easy mode gives
            // x4 while moving and x8 while idle, normal mode gives x2 and x4. With a rate of 0.5
            // and a time scale of 1, an idle player in normal mode gets 2 per call.
            if (GameManager.Instance.IsInEasyMode)
            {
                StaminaConsumption(GameManager.Instance.GetGameTimeScale * Mathf.Abs(staminaRunDecrease * (characterSystem.IsMoving ? 4 : 8)));
            }
            else
            {
                StaminaConsumption(GameManager.Instance.GetGameTimeScale * Mathf.Abs(staminaRunDecrease * (characterSystem.IsMoving ? 2 : 4)));
            }
        }

        private void HandleBuffs()
        {
            // Buffs are ticked only by the owner and only while the game state is Playing.
            if (!Online_IsMine) return;
            if (GameManager.Instance.GetGameState != GameState.Playing)
                return;
            //one tick
            buffersTimerCount -= GameManager.Instance.GetGameTimeScale;
            // This accumulator resets to 1, so PlayerUpdateAllBuffs runs once per unit of
            // accumulated time scale. With a time scale of 0.25 per call, it runs every fourth
            // call.
            if (buffersTimerCount <= 0)
            {
                buffersTimerCount = 1;
                GameManager.Instance.PlayerUpdateAllBuffs(buffersTempDecreaseSpeed);
            }
            // While buff slot 4 is above zero, health is updated every call by the time scale.
            if (GameManager.Instance.GetPlayerCharacterData.GetBuffersList[4] > 0f)
            {
                GameManager.Instance.PlayerUpdateHealth(GameManager.Instance.GetGameTimeScale);
            }

            //poisoned
            if (GameManager.Instance.GetPlayerCharacterData.GetBuffersList[(int)PlayerBuffs.Poisoned] > 0f)
            {
                // The poison timer counts down only while it is above zero. When it crosses zero
                // it is reloaded from poisonDamageTimer before the damage is dealt, so one
                // base-poison hit lands per interval.
                if (poisonCheckTimer > 0)
                {
                    poisonCheckTimer -= GameManager.Instance.GetGameTimeScale;
                    if (poisonCheckTimer <= 0)
                    {
                        poisonCheckTimer = poisonDamageTimer;
                        TakeDamage(_basePoisonDamage);
                    }
                }
            }
            else if (isPoisoned)
            {
                // Once the poison buff reaches zero, the poisoned flag and its VFX are cleared one
                // time. The else-if stops this from repeating on later calls.
                isPoisoned = false;
                vfxPoisoned.SetActive(false);
            }

            //set mood
            if (GameManager.Instance.GetPlayerCharacterData.GetBuffersList[(int) PlayerBuffs.Poisoned] >=
                GameManager.Instance.GetPlayerBuffLimits[(int) PlayerBuffs.Poisoned] ||
                GameManager.Instance.GetPlayerCharacterData.GetBuffersList[(int) PlayerBuffs.Cold] >=
                GameManager.Instance.GetPlayerBuffLimits[(int) PlayerBuffs.Cold] ||
                GameManager.Instance.GetPlayerCharacterData.GetBuffersList[(int) PlayerBuffs.Hunger] >=
                GameManager.Instance.GetPlayerBuffLimits[(int) PlayerBuffs.Hunger] ||
                GameManager.Instance.GetPlayerCharacterData.GetBuffersList[(int) PlayerBuffs.Hydration] >=
                GameManager.Instance.GetPlayerBuffLimits[(int) PlayerBuffs.Hydration])
            {
                // The bad mood turns on when any of poisoned, cold, hunger or hydration is at or
                // above its limit. _lastBuffSent makes sure the toggle is only sent when the state
                // changes, not on every call.
                if (!_lastBuffSent)
                {
                    characterSystem.SetBadMoodToggle(true);
                    _lastBuffSent = true;
                }
            }
            else if (_lastBuffSent)
            {
                // The bad mood is cleared only after all four buffs drop below their limits.
                characterSystem.SetBadMoodToggle(false);
                _lastBuffSent = false;
            }
            
            //if driving, handle character stats
            if (isDriving)
            {
                // While driving, GameManager also applies its own per-tick driving changes to the
                // character's stats.
                GameManager.Instance.PlayerDrivingUpdate();
            }
        }

        private void HandleItemsAttraction()
        {
            // The timer limits the physics scan to about once per unit of accumulated time scale.
            if (!isControllable) return;
            if (itemAttractTimer > 0)
            {
                itemAttractTimer -= GameManager.Instance.GetGameTimeScale;
                return;
            }
            // The mask covers only the Item layer.
            int giveMeItemsLayerMask = 1 << GameLayers.Item;
            // The non-allocating overlap writes into the preallocated rayCastHits_items buffer, so
            // the number of hits is capped by that buffer's length.
            var hits = Physics.OverlapSphereNonAlloc(checkOrigin,itemAttractRadius,rayCastHits_items,giveMeItemsLayerMask);
            for (int i = 0; i < hits; i++)
            {
                var item = rayCastHits_items[i].transform.GetComponent<InteractionHandler>();
                //cheap optimization to check if the player has space to collect only once
                if (!GameManager.Instance.InventoryCheckIfThereIsSpace(item.GetComponentItem.GetItemData))
                {
                    return;
                }
                item.GetComponentItem.AttractToPlayer(myTransform);
            }

            // The timer is reset only after every hit has been pulled toward the player.
            itemAttractTimer = 1;
        }
        

        /// <summary>
        /// Returns true only when this method started a chat with npcScripTemp. False means no chat
        /// was started here, including the case where it advanced a phase without opening a chat.
        /// </summary>
        private bool QuestInteractionRunning()
        {
            //if there is a story quest running, the side quest shouldn't show, otherwise something wrong
            if (CoreManager.Instance.IsNewStoryRunning)
                return false;
            // quest progress checks
            //check if the player is running a quest with this NPC											
            for (int i = 0; i < GameManager.Instance.GetSavedDataWorld.GetQuestsList.Count; i++)//get through all quests saved data
            {
                // Completed quests are skipped; only quests in progress can match this NPC.
                QuestSaveData questSaveData = GameManager.Instance.GetSavedDataWorld.GetQuestsList[i];//current saved quest in loop
                if (questSaveData.IsCompleted) continue;//if completed, forget it
                QuestData questRef = QuestManager.Instance.GetQuestBasedOnId(questSaveData.GetQuestId);//reference to quest
                Debug.Log("Checking quest running: "+questRef.GetQuestId);
                // The phase loop only finds the running phase, and the break after that phase's
                // checks ends it. Only the running phase's rules apply, in order, and the first
                // one that matches wins.
                for (int j = 0; j < questRef.GetQuestPhases.Length; j++)//check npcs in each quest phase
                {
                    // The saved phase index is matched against the definition's phase array.
                    if (questSaveData.GetPhaseRunning == j)
                    {
                        QuestDataPhase questPhase = questRef.GetQuestPhases[j];
                        //here will check if this task is to talk to an npc and a specific one
                        //special case where this npc has 2 phases that talks, this first one checks if both share the same npc
                        if (questRef.GetCharacterId == npcScripTemp.GetNpcIdType && questPhase.GetTalkToNpcAndShowChatToComplete)
                        {
                            // In this branch the next phase (j + 1) is activated and false is
                            // returned, so no chat is started here even though the phase advanced.
                            Debug.Log("Completing quest phase and calling the normal NPC chat, "+npcScripTemp.GetNpcIdType);
                            //next phase is ID + 1
                            GameManager.Instance.Quest_ActivateQuest(_myPlayerId, questRef.GetQuestId, j + 1, -1, false, false, false, true);
                            //proceed to status of the quest
                            return false;
                        }
                        //special case where this npc has 2 phases that talks, this one wont change 
                        if (questRef.GetCharacterId == npcScripTemp.GetNpcIdType && questPhase.GetAdvanceWhenTalkToNpcFromThisPhase)
                        {
                            // Here the phase advances to j + 1 and the chat is started at once
                            // with the same NPC.
                            Debug.Log("Completing quest phase and calling THE SAME ONE for NPC " + npcScripTemp.GetNpcIdType);
                            //next phase is ID + 1
                            GameManager.Instance.Quest_ActivateQuest(_myPlayerId, questRef.GetQuestId, j + 1, -1, false, false, true);
                            //proceed to status of the quest
                            npcScripTemp.ChatStartWithPlayer(myTransform.position, true);
                            return true;
                        }
                        //check if the quest requires completion or items delivery
                        if(questPhase.GetNpcAsTarget.NpcId == npcScripTemp.GetNpcIdType)
                        {
                            //check if this quest completes when talking to NPC
                            if (questPhase.GetCompleteWhenTalkToNpc)
                            {
                                //next phase is ID + 1
                                Debug.Log("Completing quest phase and calling the next one for NPC " + npcScripTemp.GetNpcIdType);
                                // The phase completes by talking to its target NPC, so it moves on
                                // to j + 1 before the chat opens.
                                GameManager.Instance.Quest_ActivateQuest(_myPlayerId, questRef.GetQuestId, j + 1, -1,
                                    false, false, true);
                                //proceed to status of the quest
                                npcScripTemp.ChatStartWithPlayer(myTransform.position, true);
                                return true;
                            }
                            //check if it requires delivery, and try to deliver 
                            if (questPhase.GetNpcAsTarget.ShouldDeliverItems)
                            {
                                // Delivery keeps the current phase j and passes the delivery flag,
                                // so the phase waits for the items instead of advancing.
                                Debug.Log("NPC " + npcScripTemp.GetNpcIdType + " will ask for items");
                                //chat with npc for delivery, will need to finish this phase but bellow the new one will update
                                GameManager.Instance.Quest_ActivateQuest(_myPlayerId, questRef.GetQuestId, j, -1,
                                    true);
                                //proceed to status of the quest
                                npcScripTemp.ChatStartWithPlayer(myTransform.position, true);
                                return true;
                            }

                            //case where NPC is "locked" while a talk chat is needed and another action, example Brutus, needs character to be equipping the net.
                            if (questPhase.GetLockNpcToChat)
                            {
                                // A locked NPC keeps phase j with the lock flag set and chats
                                // while waiting for the other required action.
                                Debug.Log("NPC " + npcScripTemp.GetNpcIdType + " is waiting for another action");
                                GameManager.Instance.Quest_ActivateQuest(_myPlayerId, questRef.GetQuestId, j, -1, false,
                                    true);
                                npcScripTemp.ChatStartWithPlayer(myTransform.position, true);
                                return true;
                            }
                        }
                        // Once the running phase is found and none of its rules matched, the
                        // remaining phases of this quest are not checked.
                        break;
                    } 
                }
            }
            //if the NPC/events checks failed before, also perform quest triggers
            //check event chat first
            NpcInteractionResult npcInteractionResult = GameEventsManager.Instance.IsEventRunning ? GameEventsManager.Instance.GetNpcInteractionForCurrentEvent : GameManager.Instance.NpcCheckInteraction(npcScripTemp.GetNpcIdType);
            Debug.Log("NPC interaction check: "+npcInteractionResult);
            QuestData sideQuestData = QuestManager.Instance.GetSideQuestByNpc(npcScripTemp.GetNpcIdType, npcInteractionResult);
            if (sideQuestData != null)
            {
                //check side quest, cant be if already added, it needs to be from the final chat
                const int boatFixQuestId = (int) Quests.QuestIds.ChuggyBoatFix;
                // The Captain quietly adds the boat-fix side quest if no new story is running and
                // it is not already in the world quest list.
                if (!CoreManager.Instance.IsNewStoryRunning && npcScripTemp.GetNpcIdType == CharacterIds.Captain && !GameManager.Instance.GetSavedDataWorld.CheckIfQuestIsInList(boatFixQuestId))
                {
                    GameManager.Instance.Quest_CreateSideQuest(QuestManager.Instance.GetQuestBasedOnId(boatFixQuestId));
                }
                Debug.Log("Found quest that might trigger, ID: "+sideQuestData.GetQuestId);
                //maybe quest was done before and already talked to NPC, and since is a side one, is repeatable after player finishes the game
                if (!GameManager.Instance.Quest_CheckIfHasQuestAdded(sideQuestData.GetQuestId))
                {
                    //check if this quest was completed, to talk as normal
                    if (!GameManager.Instance.Quest_CheckIfHasQuestCompleted(sideQuestData.GetQuestId))
                    {
                        // A side quest that is neither added nor completed is activated first, so
                        // the chat that follows can use its data.
                        Debug.Log("Activating quest before CHAT phase...");
                        //activate quest to store with player save data side quests and talk with this NPC
                        GameManager.Instance.Quest_ActivateQuest(_myPlayerId, sideQuestData.GetQuestId);
                        npcScripTemp.ChatStartWithPlayer(myTransform.position, true);
                        return true;
                    }
                    //if it's completed and NPC didnt changed, give something random
                    else
                    {
                        // A completed side quest makes the NPC give its default waiting chat. The
                        // quest is not activated again.
                        Debug.Log("NPC giving default answer since quest is already active...");
                        npcInteractionResult = NpcInteractionResult.DefaultWaiting;
                        //every time calls to default waiting, it ignores the saved quest chat activation
                        StartCoroutine(GameManager.Instance.ChatStartWithNpc(npcScripTemp.GetNpcIdType,
                                npcScripTemp.ChatGetChatDataOnInteraction(npcInteractionResult).GetChatPhases, true, npcScripTemp));
                        GameManager.Instance.ChatIconSet(0, null);
                        npcScripTemp.ChatStartWithPlayer(myTransform.position, true);
                        return true;
                    }
                }
            }

            return false;
        }
        private void FishingStart()
        {
            // Fishing sets the busy flags and charges the tired cost before the cast starts, in
            // the held rod's facing direction.
            _isFishing = true;
            attackingTimer = 2;
            GameManager.Instance.PlayerUpdateBuff(PlayerBuffs.Tired, buffTiredActionCost);
            //tell player is fishing
            characterSystem.FishingStart();
            //loadFishingPlayer
            _fishingPlayerHandler.StartFishing(itemOnHandsInUse, characterSystem.GetCharacterGraphicsRoot.forward);
        }
        
        public void FishingBiteTheLine()
        {
            // One unit of the held rod's required bait is removed when a fish bites. This needs
            // itemOnHandsInUse to still be that rod.
            characterSystem.FishingBiteTheLine();
            GameManager.Instance.InventoryTryDeleteItem(itemOnHandsInUse.GetFishingRequiredBait.GetItemDataId, 1, false);
        }
        
        public void FishingEnds()
        {
            // Ending a fishing session clears the fishing state and then blocks the player for the
            // standing-interaction time.
            attackingTimer = 1;
            _isFishing = false;
            characterSystem.FishingEnds();
            _fishingPlayerHandler.EndsFishing();
            StartCoroutine(GameManager.Instance.PlayerExecutingAction(standingInteractTimer));
        }
        

        private void CollectItem(Component itemToCollect)
        {
            // Objects without a PropComponentItem are ignored.
            var comp = itemToCollect.GetComponent<PropComponentItem>();
            if (comp == null)
                return;

            // Items still inside their collect lock time cannot be picked up yet.
            if (comp.CollectLockedTimer > 0)
                return;
            if (IsMultiplayer)
            {
                // In multiplayer, an item must be marked available online and not already taken by
                // a player, so two players cannot collect the same one.
                if (!comp.Online_GetCollectAvailable) return;
                if (comp.CollectedByPlayer) return;
            }
            //getting data
            var itemData = comp.GetItemData;
            //check if player has space
            if (!GameManager.Instance.InventoryCheckIfThereIsSpace(itemData))
            {
                // A full inventory plays the can't-use sound and shows a message. The full-storage
                // tutorial opens only if it has not been done and the item is not the fiber
                // resource.
                GameManager.Instance.GetPlayerHud.GetAudioItemCantUse.Play();
                ShowUi3dMessage(Language_GetTextById(charMsgInventoryFull));
                if (!TutorialSystem.Instance.CheckIfTutorialIsDone((int)TutorialIds.InventoryStorageFull) && itemData.GetItemDataId != (int)ItemIds.FiberResource)
                {
                    TutorialSystem.Instance.OpenTutorial((int) TutorialIds.InventoryStorageFull, true);
                }
                return;
            }
            //add SFX
            audioGetItem.clip = itemData.GetAudioClip;
            // The stored quantity and remaining resistance carry over into the inventory entry.
            audioGetItem.Play();
            //add to inventory
            GameManager.Instance.InventoryAddItem(itemData, comp.DropQuantity, comp.ResistanceLeft);
            //add vfx
            var tempTransform = comp.transform;
            VfxSystem.Instance.CallVFx(VfxID.ItemCollect, tempTransform.position, tempTransform.rotation);
            AchievementsManager.Instance.AddItemTreasureCollected(itemData);
            if (comp.GetItemData.GetItemDataId == (int) ItemIds.TwigsItem)
            {
                TutorialSystem.Instance.OpenTutorial((int)TutorialIds.CollectTwigs, true);
            }
            
            // The item is marked as collected before it is destroyed, so it cannot be claimed
            // again.
            comp.SetCollectedByPlayer(); 
            //destroy on map
            comp.DestroyItem();
        }
        
        public void ItemSetEquippedOnHands(ItemSaveData itemSaved, ItemData itemRef)
        {
            // The saved inventory entry and the item definition are stored as a pair; repair and
            // resistance changes depend on both.
            itemToSaveOnHands = itemSaved;
            itemOnHandsInUse = itemRef;
            if (itemOnHandsInUse != null)
            {
                isHoldingTwoHandsItem = itemOnHandsInUse.GetTwoHandsHold;
                characterSystem.ContainerHoldingToggle(itemOnHandsInUse.GetTwoHandsHold);
            }
            else
            {
                // Passing a null definition clears the two-hand hold. Unlike
                // ItemRemoveEquippedOnHands, it leaves the hand graphics as they are.
                isHoldingTwoHandsItem = false;
                characterSystem.ContainerHoldingToggle(false);
            }
            
        }

        public void ItemRemoveEquippedOnHands()
        {
            itemToSaveOnHands = null;
            itemOnHandsInUse = null;
            isHoldingTwoHandsItem = false;
            characterSystem.ContainerHoldingToggle(false);
            // Removing the held item also hides every hand graphic.
            characterSystem.ItemDisableAll_HandGraphics();
        }

        public void ItemOnHandsDecreaseResistance(int amount)
        {
            // Both halves of the held-item pair must be set; otherwise the call is logged as an
            // error and nothing changes.
            if (itemToSaveOnHands == null || itemOnHandsInUse == null)
            {
                Debug.LogError("ERROR: no items on hands to decrease resistance!");
                return;
            }
            // The definition's base resistance is passed as the bound for the change.
            itemToSaveOnHands.ChangeResistance(amount, itemOnHandsInUse.GetBaseResistance);
        }

        public void MovePlayerToPosition(Vector3 newPosition)
        {
            myTransform.position = newPosition;
            // Teleporting also resets the rotation to identity.
            myTransform.rotation = Quaternion.identity;
        }
        
        /// <summary>
        /// Checks if the character has stamina to do the action, otherwise shows a message a return false.
        /// </summary>
        /// <param name="staminaCost"></param>
        /// <returns></returns>
        private bool CheckStamina(float staminaCost)
        {
            // The cost is compared as an absolute value, so a cost of -10 with 8 stamina left is
            // refused and shows the too-tired message.
            if (GameManager.Instance.GetPlayerCharacterData.GetCurrentStamina < Mathf.Abs(staminaCost))
            {
                ShowUi3dMessage(Language_GetTextById(charMsgTooTired));
                return false;
            }

            return true;
        }

        private bool CheckInteractionError(CharacterInteraction action)
        {
            // A true result signals an error. Collecting water needs no prop target, so it never
            // counts as one.
            if (action == CharacterInteraction.CollectingWater) return false;
            if (propScriptTemp != null)
                return false;
            Debug.LogError("PlayerController ERROR: no temporary interaction script in '"+action+"'");
            return true;
        }
    }

}
