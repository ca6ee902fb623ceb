/*
 * Handles the player's inventory and quest progress on the game manager: removing, repairing and
 * checking saved items, and starting, running, finishing, failing, pinning and generating quests.
 * Item checks read and change playerCharacterData, and item changes end by raising
 * NS_OnInventoryChanged so listeners refresh. A quest starts in Quest_ActivateQuest, which either
 * sends the request online or calls Quest_Prepare; Quest_Prepare fills the shared temp quest
 * fields that the Quest_Run coroutine and Quest_FinishPhase then read. Quest_FinishPhase records
 * progress, pays the reward of the phase just left and may end the story. Most quest entry points
 * do nothing while CoreManager reports a new story running.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.NPC;
using MyScripts.GameDesign.Props;
using MyScripts.GameDesign.Quests;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager
    {
        #region Item
        /// <summary>
        /// Clears every place an equipped item can show, in order: the character graphics for the
        /// item type, the hands of the local controller, and the saved on-hands id, which is set to
        /// -1. It then rechecks the health accessory state before announcing the inventory change.
        /// The default graphic id of -1 is passed through to ItemRemoveEquipped unchanged.
        /// </summary>
        private void InventoryRemoveAnyItemEquipped(ItemType iType, int itemGraphicsOnCharacter = -1) 
        {
            playerCharacterHandler.ItemRemoveEquipped(iType, itemGraphicsOnCharacter); 
            localPlayerController.ItemRemoveEquippedOnHands();
            playerCharacterData.SetItemEquippedOnHands(-1);
            PlayerUpdateIfUsingAccessoryForHealth();
            
            NS_OnInventoryChanged?.Invoke();
        }
        
        /// <summary>
        /// Returns true when the item can be taken. Free space is the bag's slot count plus
        /// inventoryMinSlots; with 10 bag slots and 4 minimum slots, 13 items still leave room,
        /// while 14 items fall through to the other checks.
        /// </summary>
        public bool InventoryCheckIfThereIsSpace(ItemData itemRef)
        {
            // bag still has free slots
            if (playerCharacterData.GetNumberOfItemsInsideBag <
                playerCharacterData.GetItemSlotsByBag + inventoryMinSlots)
                return true;
            
            // Items that turn into coins on pickup never take a slot, so they are accepted even in
            // a full bag.
            if (itemRef.GiveCoinsAndConsume)
                return true;
            
            // A full bag still accepts an item only when a saved item with the same data id is
            // already held and the item is stackable.
            bool findItemOnInventory = false;
            bool thisItemIsStackable = false;
            
            // check if this already exists in the inventory
            for (int i = 0; i < playerCharacterData.GetItemsInventory.Count; i++)
            {
                ItemSaveData _item = playerCharacterData.GetItemsInventory[i];
                
                // Only the data id is compared, so the first saved copy of the item decides the
                // result.
                if (itemRef.GetItemDataId != _item.GetItemDataId) continue;
                
                findItemOnInventory = true;
                thisItemIsStackable = itemRef.IsStackable;
                break;
            }

            if (findItemOnInventory && thisItemIsStackable) return true;
            
            return false;
        }
        
        /// <summary>
        /// Removes qty units of the first saved item with this data id and returns false when none
        /// is held. With forceMaxQty, a request larger than the held amount removes what is there:
        /// 3 held and 5 asked removes 3 and returns true, while without the flag the call returns
        /// false.
        /// </summary>
        public bool InventoryTryDeleteItem(int itemRefId, int qty, bool forceMaxQty = false)
        {
            ItemData itemRef = ItemManager.Instance.GetItemDataById(itemRefId);
            ItemSaveData _itemSave = playerCharacterData.GetSavedItemByItemId(itemRefId);
            
            // A missing save entry ends the call before anything is unequipped.
            if (_itemSave != null)
            {
                // Items worn on the body are taken off through InventoryRemoveAnyItemEquipped,
                // which also clears the hands and raises the inventory event.
                if (_itemSave.IsEquippedInBody)
                {
                    // remove from whoever is using it (character, fire, electronics etc)
                    InventoryRemoveAnyItemEquipped(_itemSave.GetItemType);
                }
            }
            else return false;
            
            // Unequipping from the hands happens before the quantity check below. A call that
            // later returns false for too small a quantity has therefore already cleared the item
            // from the hands.
            if (playerCharacterData.GetItemUniqIdEquippedOnHands == _itemSave.GetUniqueSystemId)
            {
                // Character graphics are removed only when the item has a graphic id of 0 or
                // above; the saved on-hands id is cleared either way.
                if (itemRef.GetCharacterGraphicId >= 0)
                {
                    playerCharacterHandler.ItemRemoveEquipped(itemRef.GetItemType, itemRef.GetCharacterGraphicId);
                    localPlayerController.ItemRemoveEquippedOnHands();
                }
                
                playerCharacterData.SetItemEquippedOnHands(-1);
            }
            
            if (_itemSave.GetQuantity < qty)
            {
                if (forceMaxQty)
                {
                    qty = _itemSave.GetQuantity;
                }
                else
                {
                    return false;
                }
            }

            // The HUD is refreshed and the event is raised only after the saved data has changed,
            // so listeners read the new quantities.
            playerCharacterData.RemoveItem(_itemSave.GetUniqueSystemId, false, qty);
            UpdateInventoryHud();
            NS_OnInventoryChanged?.Invoke();

            return true;
        }
        
        /// <summary>
        /// Restores a damaged tool or weapon by using up one durability point of another held item
        /// that can repair it. Each rejected case plays the can't-use sound and returns false
        /// without changing anything.
        /// </summary>
        public bool InventoryRepairItem(ItemSaveData itemSaved)
        {
            ItemData itemToRepair = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);
            
            if (itemToRepair.GetItemType != ItemType.Tool && itemToRepair.GetItemType != ItemType.Weapon)
            {
                playerHud.GetAudioItemCantUse.Play();
                return false;
            }

            // Tools that water plants are rejected even though their type is Tool.
            if (itemToRepair.CanWaterPlants)
            {
                playerHud.GetAudioItemCantUse.Play();
                return false;
            }
            
            // Items already at or above their base resistance need no repair.
            if (itemSaved.GetResistanceLeft >= itemToRepair.GetBaseResistance)
            {
                playerHud.GetAudioItemCantUse.Play();
                return false;
            }
            
            var items = ItemManager.Instance.GetAllItemsAsRepairable();
            // The item being repaired is passed by its unique id, which lets the search tell it
            // apart from the candidate repairers in the repairable list.
            var itemRepairer = playerCharacterData.GetItemThatCanRepair(items, itemSaved.GetUniqueSystemId);
            if (itemRepairer == null)
            {
                playerHud.GetAudioItemCantUse.Play();
                return false;
            }
            
            ItemData repairerObj = ItemManager.Instance.GetItemDataById(itemRepairer.GetItemDataId);
            // The repairer loses one resistance point, with its own base resistance passed as the
            // second argument, and a single unit of it is deleted once its resistance reaches zero
            // or below.
            itemRepairer.ChangeResistance(-1f, repairerObj.GetBaseResistance);
            
            if (itemRepairer.GetResistanceLeft <= 0)
                InventoryDeleteItem(itemRepairer, 1);
            
            // The repaired item is raised by 1000 with its base resistance passed alongside, the
            // same call shape used for the repairer.
            itemSaved.ChangeResistance(1000, itemToRepair.GetBaseResistance);
            UpdateInventoryHud();
            NS_OnInventoryChanged?.Invoke();
            return true;
        }
        
        /// <summary>
        /// TRUE if item exists
        /// </summary>
        public bool InventoryCheckIfItHasItem(ItemData item) => playerCharacterData.GetSavedItemByItemId(item.GetItemDataId) != null;
        /// <summary>
        /// Same check as InventoryCheckIfItHasItem, but done through the lookup that leaves out
        /// worn items.
        /// </summary>
        public bool InventoryCheckIfItHasItemNoWearing(ItemData item) => playerCharacterData.GetSavedItemByItemIdNotWearing(item.GetItemDataId) != null;
        #endregion

        
        #region Quest
        /// <summary>
        /// True only when every trigger matched a saved quest that is either completed or running
        /// at or above the trigger's minimum phase. For example, with triggers for quest A at phase
        /// 2 and quest B at phase 1, a saved A at phase 3 and no saved B, the count ends at 1,
        /// which is below 2, so the result is false. A completed quest passes whatever its phase.
        /// </summary>
        public bool Quest_CheckIfQuestsAreFinished(QuestTriggerData[] questsTriggers)
        {
            int qTotalPhasesAccounted = 0;
            
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                for (int j = 0; j < questsTriggers.Length; j++)
                {
                    // Any matching quest that falls short returns false at once, without counting
                    // the rest.
                    QuestSaveData _saveData = GetSavedDataWorld.GetQuestsList[i];
                    if (_saveData.GetQuestId == questsTriggers[j].QuestDataRequired.GetQuestId)
                    {
                        // check if quest is not completed yet or phase is lower than required 
                        if (!_saveData.IsCompleted && 
                            _saveData.GetPhaseRunning < questsTriggers[j].MinimumPhaseRequired)
                            return false;
                        
                        // The count grows once for each pair of saved quest and trigger with the
                        // same id. An empty trigger array therefore returns true.
                        qTotalPhasesAccounted++;
                    }
                }
            }

            // finish only if list of triggers are satisfied
            return qTotalPhasesAccounted >= questsTriggers.Length;
        }
        
        /// <summary>
        /// TRUE if the quest is considered completed, otherwise false.
        /// </summary>
        public bool Quest_CheckIfHasQuestCompleted(int questId)
        {
            // The first saved entry with this id decides; an id that was never added counts as not
            // completed.
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                QuestSaveData _saveData = GetSavedDataWorld.GetQuestsList[i];
                if (_saveData.GetQuestId == questId)
                    return _saveData.IsCompleted;
            }
            return false;
        }

        /// <summary>
        /// TRUE if the player got this quest (no matter if it is completed), otherwise false.
        /// </summary>
        public bool Quest_CheckIfHasQuestAdded(int questId)
        {
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                if (GetSavedDataWorld.GetQuestsList[i].GetQuestId == questId)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// TRUE if player already reached this phase before in this quest
        /// </summary>
        public bool Quest_CheckIfPhaseReached(QuestData questToCheck, int phaseToCheck)
        {
            // Only the first saved entry with the quest's id is checked: a running phase at or
            // above phaseToCheck counts as reached, and a quest that was never added returns
            // false.
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                if (GetSavedDataWorld.GetQuestsList[i].GetQuestId == questToCheck.GetQuestId)
                {
                    if (GetSavedDataWorld.GetQuestsList[i].GetPhaseRunning < phaseToCheck)
                        return false;
                    
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// For quest that is attached to a chat. Ex: Meet an NPC.
        /// </summary>
        public void Quest_ActivateQuest(int playerId, int questIdReference, int questPhaseId = 0, int propOwnedId = -1, bool askItemsForQuest = false, 
            bool lockNpcToWaitForAction = false, bool completeWhenTalkToNpc = false, bool talkNpcAndComplete = false, bool castOnline = true)
        {
            // avoid overlap
            if (CoreManager.Instance.IsNewStoryRunning) return;
                
            // The quest asset is loaded before the online branch but is used only in the local
            // branch.
            QuestData quest = QuestManager.Instance.GetQuestBasedOnId(questIdReference);

            // The non-short-circuit & evaluates both flags. When online casting is requested, this
            // client only waits for feedback and sends the request, then returns before the prop
            // removal and chat icon reset below.
            if (IsMultiplayer & castOnline)
            {
                SetGameState(GameState.Online_WaitingQuestFeedback);
                
                // if straight quests
                if (!askItemsForQuest && !lockNpcToWaitForAction && !completeWhenTalkToNpc && !talkNpcAndComplete)
                {
                    QuestManager.Instance.Online_ActivateOpenQuest(
                        questIdReference, questPhaseId, propOwnedId);
                }
                else
                {
                    QuestManager.Instance.Online_ActivateOtherQuests(questIdReference, questPhaseId, propOwnedId,
                        askItemsForQuest, lockNpcToWaitForAction, completeWhenTalkToNpc, talkNpcAndComplete);
                }
                
                return;
            }
            else if (!IsMultiplayer || playerId == Online_MyPlayerId)
            {
                // offline mode
                Quest_Prepare(quest, questPhaseId, askItemsForQuest,
                    lockNpcToWaitForAction, completeWhenTalkToNpc, talkNpcAndComplete);

                // Q creations
                // WARNING: only Masterclient create objects through quests
                PhasePrefabsCreation _creation = quest.GetPrefabsByPhase(questPhaseId);
                if (_creation != null)
                {
                    // Phase props are spawned only offline or on the master client, which keeps
                    // other clients from creating duplicate objects.
                    if (!IsMultiplayer || IsMasterClient)
                    {
                        var spawnPoint = QuestManager.Instance.GetPrefabsSpawnPoints(_creation.GetPosIdForSideQuest);
                        StartCoroutine(CreationSpawnProp(_creation.GetPropIdToCreate, spawnPoint.position, 
                            spawnPoint.rotation, -1, true, true));
                    }
                } 
            }
            
            
            // A value of -1 means no owned prop is tied to this activation.
            if (propOwnedId > -1)
            {
                // if this prop had something, remove it, as now the question was done and should go away
                RemoveOwnedPropFromScene(propOwnedId, true);
            }
            
            ChatIconSet(0, null);   // disable
        }
        
        /// <summary>
        /// Resets and fills the shared temp fields that describe the running quest, so they must be
        /// set before Quest_Run or Quest_FinishPhase reads them. phaseToCheck is used directly as
        /// an index into the quest's phases and must exist.
        /// </summary>
        private void Quest_Prepare(QuestData quest, int phaseToCheck, bool askItemsForQuest, 
            bool lockNpcToWaitForAction, bool completeWhenTalkToNpc, bool talkNpcAndComplete)
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;
            
            Debug.Log("GameManager: Quest activated: "+quest.name + ", phase "+phaseToCheck);
            
            ChatIconSet(0, null);               // disable quests mark
            SetGameState(GameState.RunningQuest);
            CursorToggle(true);
            
            // The step counter starts at zero; Quest_Run uses it to index the phase's prefabs and
            // chat lines.
            questStepsInteraction = 0;
            tempQuestData = quest;
            tempQuestPhase = phaseToCheck;
            tempQuestNrOfInteractions = quest.GetQuestPhases[phaseToCheck].GetNumberOfInteraction();

            tempOnChatFromQuest = false;
            tempAskingItemsForQuest = askItemsForQuest;
            tempItemsForQuestFound = false;
            tempLockNpcForChatInQuest = lockNpcToWaitForAction;
            tempCompletePhaseAfterFinishChat = completeWhenTalkToNpc;
            tempTalkNpcAndComplete = talkNpcAndComplete;
            
            playerHud.QuestAcceptanceWindowToggle(false);
            // A talk-and-complete quest finishes the phase at once with online casting requested,
            // and Quest_Run never starts.
            if (tempTalkNpcAndComplete)
            {
                Quest_FinishPhase(tempQuestData.GetQuestId, tempQuestPhase, true);
                return;
            }

            StartCoroutine(Quest_Run());
        }

        /// <summary>
        /// Sets the flag that Quest_Run polls while a custom move is pending.
        /// </summary>
        private void Quest_OnQuestCustomMoveFinished() => questWaitingCustomMove = true;

        /// <summary>
        /// Runs one step of the current quest phase using the temp fields set by Quest_Prepare and
        /// the step counter questStepsInteraction. A step may spawn a phase prop and wait for the
        /// custom move to finish, then remove the required items and start the phase chat. The
        /// branches that hand off to an NPC chat end the coroutine early without advancing the step
        /// counter.
        /// </summary>
        private System.Collections.IEnumerator Quest_Run()
        {
            Debug.Log("GameManager: ================== Quest Run...");
            
            // wait for UI
            yield return new WaitForFixedUpdate();

            // Both custom move flags are cleared before any prop is created, so a completion left
            // over from an earlier step cannot end the wait below.
            questHasCustomMove = false;
            questWaitingCustomMove = false;
            
            chatWaitingToContinue = false;
            _tempOpenQuestTempAnswer = false;
            
            playerHud.ChatAnswersWindowToggle(false);
            playerHud.ChatContinueButtonToggle(false);
            playerHud.ChatRelationshipBonusToggle(false, 0);
            playerCharacterHandler.SetChatThinking();

            var questCurrentPhase = tempQuestData.GetQuestPhases[tempQuestPhase];
            
            // Check if this is a prop thing like a click to create something
            if (questStepsInteraction < questCurrentPhase.GetQuestPhasePrefab.Length)
            {
                questHasCustomMove = true;
                CreateQuestProp(questCurrentPhase.GetQuestPhasePrefab[questStepsInteraction],
                    Vector3.zero, Quaternion.identity);
            }
            
            // wait to player finish doing its thing
            if (questHasCustomMove)
            {
                // Polls with CoroutineShortWait until Quest_OnQuestCustomMoveFinished sets the
                // flag.
                while (!questWaitingCustomMove)
                    yield return CoroutineShortWait;
            }
            
            // Remove any item from inventory if quest require (currently supports multiple items per phase)
            for (int i = 0; i < questCurrentPhase.GetItemsToRemoveWhenPhaseComplete.Length; i++)
            {
                var item = questCurrentPhase.GetItemsToRemoveWhenPhaseComplete[i].TheItem;
                int qty = questCurrentPhase.GetItemsToRemoveWhenPhaseComplete[i].Quantity;
                
                // Removal uses forceMaxQty, so a player holding fewer than the required quantity
                // loses what they hold instead of the removal failing.
                InventoryTryDeleteItem(item.GetItemDataId, qty, true);
            }
            
            // Run quest chat
            chatTextLoaded = "";
            chatLetterLoaded = "";
            if (questCurrentPhase.GetOnlyPlayerWillSpeak)
            {
                // force only one chat
                if (questCurrentPhase.GetChatPhases.Length > 1)
                {
                    Debug.LogError("GameManager: ERROR: when the quest chat is about the player speaking, " +
                                   "there should be only ONE chatPhase. Ignoring the rest of the chat phases for now.");
                }

                // In player-only phases each step reads the next text code of the first chat
                // phase; once the steps run past the codes, no chat is read.
                if (questStepsInteraction < questCurrentPhase.GetChatPhases[0].GetNpcTextCodes.Length)
                {
                    // This chat read is awaited, unlike the NPC chats below, so execution
                    // continues to the step increment afterwards.
                    yield return StartCoroutine(ChatExecuteRead(CharacterIds.PlayerCharacter, 
                        questCurrentPhase.GetChatPhases[0].GetNpcTextCodes[questStepsInteraction], 
                        false, false));
                }
            }
            else
            {
                // The NPC asks for the missing items with its item-request chat, and the coroutine
                // ends with the step counter unchanged.
                if (tempAskingItemsForQuest)
                {
                    // This is a quest in which the npc asks for an item that the player does not have yet.
                    var npcForQuest = questCurrentPhase.GetNpcAsTarget.NpcId;
                    StartCoroutine(ChatStartWithNpc(npcForQuest, 
                        questCurrentPhase.GetNpcAsTarget.ChatAskingForItems, 
                        true, npcManager.GetNpcController(npcForQuest)));
                    yield break;
                }
                else
                {
                    // A normal quest in which the npc will talk to the player
                    if (questStepsInteraction < questCurrentPhase.GetChatPhases.Length)
                    {
                        tempOnChatFromQuest = true;
                        var npcForQuest = questCurrentPhase.GetNpcAsTarget.NpcId;
                        // The player and the player's parents are refused as the NPC target, and
                        // the run stops with an error.
                        if (npcForQuest == CharacterIds.PlayerCharacter || npcForQuest == CharacterIds.PlayerParents)
                        {
                            Debug.LogError("GameManager: ERROR: quest chats should never start with a player speaking.");
                            yield break;
                        }
                        
                        // The NPC chat gets all chat phases of the current phase at once;
                        // tempOnChatFromQuest, set above, marks it as started by a quest.
                        StartCoroutine(ChatStartWithNpc(npcForQuest, 
                            questCurrentPhase.GetChatPhases, true, npcManager.GetNpcController(npcForQuest)));   
                        yield break;
                    }
                }
                
            }
            
            // wait for UI
            yield return new WaitForFixedUpdate();
            
            // The step advances only on paths that reach this point: player-only phases, and
            // normal phases whose chat steps are used up.
            questStepsInteraction++;
            // With no text loaded the quest continues at once; otherwise it waits for the player
            // to press the continue button.
            if (chatTextLoaded.Length <= 0)
            {
                ChatContinue();
            }
            else
            {
                chatWaitingToContinue = true;
                playerHud.ChatContinueButtonToggle(true);
            }
        }

        /// <summary>
        /// This method is called usually by quests, however it can be also run manually.
        /// </summary>
        public void Quest_FinishPhase(int questId, int questPhase, bool castOnline)
        {
            // With online casting requested in multiplayer, the finish is only sent online and
            // nothing changes locally here.
            if (IsMultiplayer & castOnline)
            {
                QuestManager.Instance.Online_Quest_FinishPhase(questId, questPhase);
                return;
            }
            
            QuestData quest = QuestManager.Instance.GetQuestBasedOnId(questId);
            // Completion is read before QuestAddOrUpdate records the new phase, so this flag
            // reflects the state before this call.
            bool questAlreadyCompleted = PlayerManager.Instance.QuestCheckIfCompleted(quest.GetQuestId);

            Debug.Log("GameManager: Quest [" + quest.name + "] phase [" + questPhase + "] finished!");
            PlayerManager.Instance.QuestAddOrUpdate(quest, questPhase);
            playerHud.ShowQuestMsgUi(Language_GetQuestName(quest.GetQuestNameCode + "title"), questPhase == 0, questAlreadyCompleted); 
            
            // The finished-quest stat and the achievement check run only when the quest was
            // already marked completed before this update.
            if (questAlreadyCompleted)
            {
                PlayerAddNewStats(PlayerStat.QuestsFinished);
                Achievements.AchievementsManager.Instance.CheckQuest_AbandonedHouse();
            }

            // reward player 
            int prevPhase = questPhase - 1;   // phase 0 is beginning, so it can't have a reward
            if (prevPhase >= 0)
            {
                QuestDataPhase phDataPrev = quest.GetQuestPhases[prevPhase];

                if (phDataPrev.GetReward.XpGeneral > 0)
                {
                    Debug.Log("GameManager: Rewards: Reputation points");
                    PlayerAddXpPoints(phDataPrev.GetReward.XpGeneral);
                }

                if (phDataPrev.GetReward.SkillXpQty > 0)
                {
                    Debug.Log("GameManager: Rewards: Skill pts");
                    PlayerAddXpPoints(phDataPrev.GetReward.SkillXpQty, phDataPrev.GetReward.SkillXpType);
                }
                
                if (phDataPrev.GetReward.RelPointsQty > 0)
                {
                    Debug.Log("GameManager: Rewards: Relationship points");
                    NpcAddRelationshipPoints(phDataPrev.GetReward.NpcRelPoints, phDataPrev.GetReward.RelPointsQty);
                }
                
                // Coins
                if (phDataPrev.GetReward.CoinsReward > 0 && !phDataPrev.GetReward.MakeCoinsFromItems)
                {
                    Debug.Log("GameManager: Rewards: "+phDataPrev.GetReward.CoinsReward+" coins");
                    PlayerAddOrRemoveCoins(phDataPrev.GetReward.CoinsReward, FinanceTransaction.IncomeMisc);
                }
                else if (phDataPrev.GetReward.MakeCoinsFromItems)
                {
                    Debug.Log("GameManager: Rewards: sum value of items");
                    int rew = ItemManager.Instance.GetRewardValueOfGivenItems(phDataPrev.GetNpcAsTarget.ItemsToDeliver);
                    PlayerAddOrRemoveCoins(rew, FinanceTransaction.IncomeMisc);
                }

                // Items
                for (var i = 0; i < phDataPrev.GetReward.ItemsToReward.Length; i++)
                {
                    Debug.Log("GameManager: Rewards: Item added.");
                    // Each reward item is added at its base resistance.
                    InventoryAddItem(phDataPrev.GetReward.ItemsToReward[i].TheItem,
                        phDataPrev.GetReward.ItemsToReward[i].Quantity,
                        phDataPrev.GetReward.ItemsToReward[i].TheItem.GetBaseResistance, true);
                }
            }

            // The chat and completion flags are cleared before OnQuestPhaseFinish fires, so
            // listeners see no quest chat pending.
            tempCompletePhaseAfterFinishChat = false;
            tempTalkNpcAndComplete = false;
            tempOnChatFromQuest = false;
            playerHud.QuestAcceptanceWindowToggle(false);
            OnQuestPhaseFinish?.Invoke(quest.GetQuestId, questPhase);
            
            UpdateQuestHud();

            UpdatePlayerHudFrequently();

            // Any multiplayer call with casting requested has already returned above, so this
            // clears tempQuestData only when the game is offline.
            if (!IsMultiplayer | castOnline)
                tempQuestData = null;
            
            // ---------------------- Check if quests is complete and do stuff
            if (!_storyCompletedInGame && Quest_CheckIfHasQuestCompleted(0))
            {
                _storyCompletedInGame = true;
                
                // show the Credits and ask if wants to play again
                EndGamePrepare();
                
                Achievements.AchievementsManager.Instance.SetAchievement(AchievementId.Full_story);
            }
        }

        /// <summary>
        /// Records a failed or cancelled phase, passing true as the extra flag to QuestAddOrUpdate.
        /// The temp quest fields are borrowed for the call and reset afterwards, tempQuestData to
        /// null and tempQuestPhase to -1, which drops any quest Quest_Prepare had stored. showUiMsg
        /// picks between the failed message and a silent cancel.
        /// </summary>
        public void Quest_Failed(QuestData quest, int phase, bool showUiMsg, bool castOnline)
        {
            if (IsMultiplayer & castOnline)
            {
                QuestManager.Instance.Online_Quest_CancelQuest(quest.GetQuestId, phase, showUiMsg);
                return;
            }
            
            tempQuestData = quest;
            tempQuestPhase = phase;
            
            PlayerManager.Instance.QuestAddOrUpdate(tempQuestData, tempQuestPhase, true);
            
            if (showUiMsg)
            {
                Debug.Log("GameManager: Quest [" + tempQuestData.name + "] phase [" + tempQuestPhase + "] FAILED!");
                playerHud.ShowQuestFailedMsgUi(Language_GetQuestName(tempQuestData.GetQuestNameCode + "title"));
            }
            else
            {
                Debug.Log($"GameManager: Quest [{tempQuestData.name}] phase [{tempQuestPhase}] CANCELED!");
            }
            
            UpdateQuestHud();
            
            tempQuestData = null;
            tempQuestPhase = -1;
        }

        /// <summary>
        /// Toggles the pin on the quest last selected in the HUD, then rebuilds the pinned display
        /// from the saved list.
        /// </summary>
        public void Quest_PinToggle() 
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;
            if (playerHud.GetLastSelectedQuest == null)
            {
                Debug.LogError("GameManager: ERROR: no quest selected to pin");
                return;
            }
            
            PlayerManager.Instance.QuestPinToggle(playerHud.GetLastSelectedQuest);
            Quest_ReadPinedList();
        }
        
        public void Quest_ToggleCompletedQuests(bool toggle) 
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;
            
            questShowCompletedQuests = toggle;
            UpdateQuestHud();
        }
        
        /// <summary>
        /// Clears every pinned slot, then fills slots from 0 upward with pinned quests in
        /// saved-list order. It stops at _maxPinedQuests, so pins beyond that limit stay saved but
        /// are not shown.
        /// </summary>
        private void Quest_ReadPinedList()
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;
            
            playerHud.QuestPinedDisableAll();

            int indOfPine = 0;
            
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                if (GetSavedDataWorld.GetQuestsList[i].IsPined)
                {
                    playerHud.QuestPinedSet(indOfPine, QuestManager.Instance.GetQuestBasedOnId(GetSavedDataWorld.GetQuestsList[i].GetQuestId), 
                        GetSavedDataWorld.GetQuestsList[i].GetPhaseRunning, GetSavedDataWorld.GetQuestsList[i].GetDaysLeftToComplete);
                    
                    indOfPine += 1;
                    if (indOfPine >= _maxPinedQuests)
                        break;
                }
            }
        }

        /// <summary>
        /// Drops the current quest reference without recording any progress.
        /// </summary>
        private void Quest_CloseAndDontFinish()
        {
            tempQuestData = null;
            UpdateQuestHud();
        }
        
        /// <summary>
        /// Tries to create one random open quest, leaving early when a dice roll or the
        /// waiting-list size rules it out.
        /// </summary>
        private void Quest_Random_Generate()
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;
                
            int openQuestOnList = GetSavedDataWorld.GetOpenQuestsWaitingList.Count;
            
            /* The following decreases chances of creating open quests if allowed more than 1 quest simultaneously.
             the more open quests the less chance it will create a new one */
            if (!alwaysCreateOpenQuests && openQuestOnList > 1 && Random.Range(0, 15) > chancesToGetOpenQuest)
            {
                Debug.Log("GameManager: no Open Quest created for this day.");
                return;
            }
            
            // Check if there is space for creating an open quest
            if (openQuestOnList >= openQuestSimultaneously)
            {
                Debug.Log("GameManager: too many Open Quests waiting in list, canceling the day creation.");
                return;
            }
            
            // Find a quest based on what the player did so far
            QuestData quest = QuestManager.Instance.GetRandomOpenQuest(GetSavedDataWorld.GetQuestsList);
            if (quest == null)
            {
                Debug.Log("GameManager: Not possible to create RNG Open Quest, player needs to get to know more npcs!");
                return;
            }
            
            if (quest.GetQuestPhases.Length == 0)
            {
                Debug.LogError("GameManager: ERROR: there is no phase to generate");
                return;
            }
            
            int npcForQuest = -1;

            // Every listed NPC character gets the value 139, while the player, the player's
            // parents, Lighthouse and Pirate leave -1 and are rejected below. Any character id not
            // listed throws ArgumentOutOfRangeException.
            switch (quest.GetCharacterId)
            {
                case CharacterIds.Trader:
                case CharacterIds.Herbalist:
                case CharacterIds.Witch:
                case CharacterIds.Mechanic:
                case CharacterIds.Elder:
                case CharacterIds.Captain:
                case CharacterIds.Beggar:
                case CharacterIds.Doctor:
                case CharacterIds.Professor:
                case CharacterIds.StudentFemale:
                case CharacterIds.StudentMale:
                case CharacterIds.Guard:
                case CharacterIds.PubOwner:
                case CharacterIds.Fisherman:
                case CharacterIds.Artist:
                case CharacterIds.Pilot:
                    npcForQuest = 139;
                    break;

                case CharacterIds.PlayerCharacter:
                case CharacterIds.PlayerParents:
                case CharacterIds.Lighthouse:
                case CharacterIds.Pirate:
                    break;

                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            if (npcForQuest == -1)
            {
                Debug.LogError($"GameManager: ERROR: no NPC id found for Open Quest");
                return;
            }
            
            // A starting phase index is picked uniformly from 0 to the phase count minus one.
            int questPhase = Random.Range(0, quest.GetQuestPhases.Length);
            // The unique owned-prop id is read and advanced in a single call, so each generated
            // quest gets a new id.
            int propId = GetSavedDataWorld.GetUniqueOwnedPropIdAndSetNext();
            // npcForQuest is passed in the fourth position, which Quest_CreateOpenQuest uses as
            // the prop id to create.
            Quest_CreateOpenQuest(quest.GetQuestId, propId, questPhase, npcForQuest);
        }
        
        /// <summary>
        /// The execution of this method should only run for Masterclient.
        /// </summary>
        /// <param name="questListId">The ID for the list of quests</param>
        /// <param name="questNewId">The ID for the prop</param>
        public void Quest_CreateOpenQuest(int questListId, int questNewId, int phaseId, int propIdToReference)
        {
            // Adds the open quest to the waiting list, spawns its prop, saves that prop as owned
            // by the player and ties the quest id and phase to it. questNewId becomes the spawned
            // prop's unique id, and propIdToReference is the prop id passed to CreateObjectProp.
            if (CoreManager.Instance.IsNewStoryRunning) return;
                
            QuestData quest = QuestManager.Instance.GetQuestBasedOnId(questListId);   
            // When the waiting list refuses the quest, nothing is spawned.
            if (!PlayerManager.Instance.OpenQuestAddToWaitingList(quest, phaseId, 
                    propIdToReference, questDaysToSolveOpenQuests))
            {
                Debug.Log("GameManager: could not create prop for open quest");
                return;
            }
            
            // position of the letter
            int indPropPos = GetSavedDataWorld.GetOpenQuestsWaitingList.Count - 1;
            // The spawned prop must carry an InteractionHandler, because its prefab instance id
            // goes into the save record.
            GameObject _newPropForQuest = CreateObjectProp(propIdToReference, questLetterSpawnPlaces[indPropPos].position,
                questLetterSpawnPlaces[indPropPos].rotation, questNewId);
            var handler = _newPropForQuest.GetComponent<InteractionHandler>();
            
            // save
            var _save = GetSavedDataWorld.AddNewCreatedProp(questNewId, handler.GetPrefabInstanceId, 
                GetCurrentDate, _newPropForQuest.transform);
            _save.SetQuestDetailsForProp(quest.GetQuestId, phaseId);   
            
            handler.SetOwnedByPlayer(_save);
            
            Debug.Log("GameManager: Random Open Quest created - "+quest.GetQuestId+", NPC: "+quest.GetCharacterId);
            
            // Only the master client forwards the creation; a local creation on other clients is
            // not sent further.
            if (IsMultiplayer && IsMasterClient)
            {
                QuestManager.Instance.Online_CreateOpenQuest(questListId, questNewId, phaseId, propIdToReference);
            }
        }
        
        /// <summary>
        /// Records the quest at the given phase locally first, then sends it online only in
        /// multiplayer and only when sendOnline is true.
        /// </summary>
        public void Quest_CreateSideQuest(QuestData quest, int phaseId = 0, bool sendOnline = true)
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;
                
            PlayerManager.Instance.QuestAddOrUpdate(quest, phaseId);

            Debug.Log("GameManager: Side Quest created - " + quest.GetQuestId);

            if (!IsMultiplayer) return;
            if (!sendOnline) return;

            QuestManager.Instance.Online_Quest_JustAddQuest(quest.GetQuestId, phaseId);
        }
        
        /// <summary>
        /// This method check if any quests have been completed by just collecting a specific item. Usually all is done via
        /// interaction with props, however there will be quests which do not have any interaction other than collect.
        /// </summary>
        private void Quest_CheckIfCanCompleteByItemCollect()
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;
            
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                QuestSaveData _quest = GetSavedDataWorld.GetQuestsList[i];
                if (_quest.IsCompleted || !_quest.CanCompleteByItemCollect) continue;
                
                var questRef = QuestManager.Instance.GetQuestBasedOnId(_quest.GetQuestId);
                QuestDataPhase questPhase = questRef.GetQuestPhases[_quest.GetPhaseRunning];

                // if not completed also not by prop interaction
                if (questPhase.GetCompleteWhenDoInteraction == 0 &&
                    !questPhase.GetCompleteCustomWaterCrop)
                {
                    // Three states: 0 means no item requirement was checked, 1 means something is
                    // missing or short, and 2 means every checked requirement is met. Only 2
                    // finishes the phase, so a phase with no requirement lists stays at 0 and is
                    // never finished here.
                    int found = 0;
                    
                    // check if items exists from savefile
                    if (questPhase.GetCompleteWhenInInventory.ItemsFromCreationData != null)
                    {
                        // Each required item must be held in at least the listed quantity; the
                        // first missing or short item sets 1 and stops the loop.
                        found = 2;
                        var itemsQty = questPhase.GetCompleteWhenInInventory.ItemsFromCreationData.GetItemsRequired;
                        
                        for (int j = 0; j < itemsQty.Length; j++)
                        {
                            var item = playerCharacterData.GetSavedItemByItemId(itemsQty[j].TheItem.GetItemDataId);
                            if (item == null)
                            {
                                found = 1;
                                break;
                            }

                            if (item.GetQuantity >= itemsQty[j].Quantity)
                                continue;

                            found = 1;
                            break;
                        }
                    }
                    
                    // check if normal items exist
                    if (found != 1 && questPhase.GetCompleteWhenInInventory.NormalItemsFromInventory.Length > 0)
                    {
                        found = 2;
                        var itemsQty = questPhase.GetCompleteWhenInInventory.NormalItemsFromInventory;
                        
                        for (int j = 0; j < itemsQty.Length; j++)
                        {
                            var item = playerCharacterData.GetSavedItemByItemId(itemsQty[j].TheItem.GetItemDataId);
                            if (item == null)
                            {
                                found = 1;
                                break;
                            }

                            if (item.GetQuantity >= itemsQty[j].Quantity) continue;

                            found = 1;
                            break;
                        }
                    }
                    
                    if (found == 2)
                    {
                        Debug.Log("Quest " + _quest.GetQuestId + ", phase " + _quest.GetPhaseRunning +
                                  " completed by custom item requirements.");
                        
                        // go to the next phase
                        Quest_FinishPhase(_quest.GetQuestId,
                            _quest.GetPhaseRunning + 1, questRef.IsMultiplayerAvailable);   
                    }
                }
            }
        }

        /// Check if there is any quest completed by "CREATION"
        private void Quest_CheckIfCanCompleteByBuild()
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;
            
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                QuestSaveData _quest = GetSavedDataWorld.GetQuestsList[i];
                if (_quest.IsCompleted || !_quest.CanCompleteByBuildSomething) continue;
                
                var questRef = QuestManager.Instance.GetQuestBasedOnId(_quest.GetQuestId);
                QuestDataPhase questPhase = questRef.GetQuestPhases[_quest.GetPhaseRunning];

                // if quest not completed and not completed by something else
                if (questPhase.GetCompleteWhenDoInteraction == 0 && !questPhase.GetCompleteCustomWaterCrop)
                {
                    var creationData = questPhase.GetCompleteWhenYouBuildCreation;
                    // A phase with no build creation data is never finished here, and one matching
                    // saved prop is enough.
                    if (creationData != null && GetSavedDataWorld.GetPropByPrefabId(creationData.GetPropIdLinked) != null)
                    {
                        Debug.Log($"Quest {_quest.GetQuestId}, phase {_quest.GetPhaseRunning} " +
                                  $"completed by prop built with creation mode.");
                        
                        // go to the next phase
                        Quest_FinishPhase(_quest.GetQuestId, 
                            _quest.GetPhaseRunning + 1, questRef.IsMultiplayerAvailable);   
                    }
                }
            }
        }
        #endregion
    }
}
