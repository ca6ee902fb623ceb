using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using MyScripts.Achievements;
using MyScripts.GameCore;
using MyScripts.GameDesign.Audio;
using MyScripts.GameDesign.Basics;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.GameDesign.EnvironmentSystem;
using MyScripts.GameDesign.EruptionSystem;
using MyScripts.GameDesign.InputSystem;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.LandIslandSystem;
using MyScripts.GameDesign.Materials;
using MyScripts.GameDesign.Menus;
using MyScripts.GameDesign.PhysicsSystem;
using MyScripts.GameDesign.PlantSystem;
using MyScripts.GameDesign.PropsPlacement;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.TutorialTransformer;
using MyScripts.GameDesign.UI;
using MyScripts.GameDesign.VehiclesSystem;
using MyScripts.GameDesign.WeddingSystem;
using MyScripts.MultiplayerConfiguration;
using Photon.Pun;
using Photon.Realtime;
using Rewired;
using TMPro;
using UDEV.ProceduralSpaceLayout;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// GLOBAL GAME MANAGER: Local player actions only.
    /// Setups and transforms, UI menus and animations, chats, tasks and diary, multiplayer messages.
    /// </summary>
    public partial class GameManager : JokerBehaviour
    {
        public void Quest_CheckIfCanCompleteByPlayerInteraction(CharacterInteraction playerInteraction)
        {
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }

            // Check if can finish a quest phase
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                // Check only quests not completed
                var questSaveData = GetSavedDataWorld.GetQuestsList[i];

                if (!questSaveData.IsCompleted)
                {
                    // Get the quest data to check conditions
                    var questData = QuestManager.Instance.GetQuestBasedOnId(questSaveData.GetQuestId);
                    // Get the quest phase data to check conditions
                    var questPhaseData = questData.GetQuestPhases[questSaveData.GetPhaseRunning];

                    if (!questPhaseData.GetCompleteCustomWaterCrop)
                    {
                        if (questPhaseData.GetCompleteWhenDoInteraction == playerInteraction)
                        {
                            Debug.Log("Quest phase finish by player interaction: " + playerInteraction);

                            // Call quest finish phase
                            Quest_FinishPhase(questSaveData.GetQuestId, (questSaveData.GetPhaseRunning + 1),
                                questData.IsMultiplayerAvailable);
                        }
                    }
                }
            }
        }

        // Called on plant logics
        public void Quest_CheckIfCanCompleteByCustom_WaterCrop()
        {
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }

            // Check if can finish a quest phase
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                // Check only quests not completed
                var questSaveData = GetSavedDataWorld.GetQuestsList[i];

                if (!questSaveData.IsCompleted)
                {
                    // Get the quest data to check conditions
                    var questData = QuestManager.Instance.GetQuestBasedOnId(questSaveData.GetQuestId);
                    // Get the quest phase data to check conditions
                    var questPhaseData = questData.GetQuestPhases[questSaveData.GetPhaseRunning];

                    if (questPhaseData.GetCompleteCustomWaterCrop)
                    {
                        Debug.Log("Quest phase finish by watering crop...");

                        // Call quest finish phase
                        Quest_FinishPhase(questSaveData.GetQuestId, (questSaveData.GetPhaseRunning + 1),
                            questData.IsMultiplayerAvailable);
                    }
                }
            }
        }

        /// <summary>
        /// When calling, it will try and complete a quest phase by the quest ID
        /// </summary>
        /// <param name="questId"> Quest to complete</param>
        /// <param name="castOnline"> If you should cast this message to players on multiplayer</param>
        public IEnumerator Quest_CompleteQuest(int questId, bool castOnline)
        {
            // Check if can finish a quest phase
            for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                var questSaveData = GetSavedDataWorld.GetQuestsList[i];

                // Quest_Id
                if (questSaveData.GetQuestId == questId)
                {
                    // Check if current quest running is not completed
                    if (questSaveData.IsCompleted)
                    {
                        yield break;
                    }

                    Do_Log(LogEvents.Quests,
                        "Quest phase completed (Id#" + questId + ", Phase count: " +
                        (questSaveData.GetPhaseRunning + 1) + ")");

                    // * SAVE DATA OR CHECK IF MULTIPLAYER
                    if (castOnline)
                    {
                        // ONLINE: IF NOT THIS CLIENT, CHECK IF AVAILABLE ON ALL PLAYERS, THEN UPDATE OTHERS
                        CallQuestPhaseUpdateOnAllClients(questId, (questSaveData.GetPhaseRunning + 1));
                    }
                    else
                    {
                        if (questSaveData.GetPhaseRunning >=
                            (QuestManager.Instance.GetQuestBasedOnId(questSaveData.GetQuestId).GetQuestPhases.Length -
                             1))
                        {
                            // Quest done, put on completed list and remove from list
                            DatabaseManager.Instance.CompleteQuestOnList(questId);
                        }
                        else
                        {
                            // Quest with a next phase
                            questSaveData.SetPhaseRunning = questSaveData.GetPhaseRunning + 1;
                            DatabaseManager.Instance.UpdateQuestOnList(questSaveData.GetQuestId, questSaveData);
                        }
                    }

                    break;
                }
            }

            // Rebuild quest HUD list
            playerHud.Quest_RebuildQuestList();

            Do_Log(LogEvents.Quests, "Quest id# " + questId + " completion...");
        }

        private int Quest_GetCurrentPhase(int questId)
        {
            var questsList = GetSavedDataWorld.GetQuestsList;
            for (var i = 0; i < questsList.Count; i++)
            {
                if (questsList[i].GetQuestId == questId)
                {
                    if (!questsList[i].IsCompleted)
                    {
                        return questsList[i].GetPhaseRunning;
                    }
                }
            }

            return -1;
        }

        #region CHAT

        /// <summary>
        /// Start chat interaction with a NPC:
        /// Get NPC chat data, and start UI interface;
        /// Call between each dialog (chats can have multiple dialogs)
        /// </summary>
        /// <param name="npcId">target npcId</param>
        /// <param name="npcChatPhaseArray">target chat data to analise</param>
        /// <param name="firstStart">start the chat if is the first time start</param>
        /// <param name="npcController">npc controller to save after</param>
        public IEnumerator ChatStartWithNpc(CharacterIds npcId, NpcChatPhase[] npcChatPhaseArray, bool firstStart,
            NpcController npcController)
        {
            // Execute chat phase interaction
            Debug.Log("GameManager: ================== Chat start with NPC");

            if (firstStart)
            {
                // If is the first time start, show the chat window, set NPC chat data, etc
                tempNpcId = npcId;
                tempNpcChatData = npcChatPhaseArray;
                tempNpcController = npcController;

                tempNpcChatPhaseOrder = 0;
                tempNpcChatTextOrder = 0;
                tempNpcReplyOrder = -1;

                tempNpcChatWaitingAnswer = false;
                _tempOpenQuestTempAnswer = false;

                SetGameState(GameState.RunningNpcChat);

                playerHud.ChatRelationshipBonusToggle(false);

                // Unlock cursor
                CursorToggle(true, false);
            }

            yield return new WaitForFixedUpdate();

            // Reset the wait check for press continue
            chatWaitingToContinue = false;
            // Turn off the answers window and the continue button
            playerHud.ChatAnswersWindowToggle();
            playerHud.ChatContinueButtonToggle(false);

            // Play animation for the npc on chat
            if (!tempNpcChatData[tempNpcChatPhaseOrder].GetDoNotChangeNpcAnimation)
            {
                tempNpcController.SendAnimationToPlay(tempNpcChatData[tempNpcChatPhaseOrder].GetAnimationActionId,
                    true, true);
            }

            yield return new WaitForFixedUpdate();

            // Change npc face
            tempNpcController.ChangeFaceTemporary(tempNpcChatData[tempNpcChatPhaseOrder].GetFaceToChat);

            // If NPC has reply text (specific order), execute it instead
            if ((tempNpcReplyOrder >= 0) && (tempNpcChatData[tempNpcChatPhaseOrder].GetNpcReplyTextCodes.Length > 0))
            {
                Debug.Log("Chat check: npc has reply order and npc has text codes to reply.");

                if (tempAskingItemsForQuest)
                {
                    Debug.Log("Chat check: asking for items for quest.");

                    int itemsCheck = 0;
                    int itemsToCheck = tempQuestData.GetQuestPhases[tempQuestPhase].GetNpcAsTarget.ItemsToDeliver.Length;
                    List<ItemSaveData> itemsIdToRemove = new List<ItemSaveData>();
                    List<int> itemsQtyToRemove = new List<int>();
                    for (int i = 0; i < itemsToCheck; i++)
                    {
                        var itemId = tempQuestData.GetQuestPhases[tempQuestPhase].GetNpcAsTarget.ItemsToDeliver[i]
                            .TheItem;
                        var itemQty = tempQuestData.GetQuestPhases[tempQuestPhase].GetNpcAsTarget.ItemsToDeliver[i]
                            .Quantity;
                        int itemFoundQty = 0;

                        if (!_debugSolveOpenQuest.isOn)
                        {
                            for (var z = 0; z < playerCharacterData.GetItemsInventory.Count; z++)
                            {
                                var itemsInv = playerCharacterData.GetItemsInventory[z];

                                if (itemId.GetItemDataId == itemsInv.GetItemDataId)
                                {
                                    // Check if is stackable and has the same qty amount, or check if the qty of invetory items
                                    // is same/bigger than the required qty
                                    if (itemId.IsStackable)
                                    {
                                        // If the items are stackable, check if qty is enough
                                        if (itemQty > itemsInv.GetQuantity)
                                        {
                                            continue;
                                        }

                                        // Items found, but use later
                                        itemsIdToRemove.Add(itemsInv);
                                        itemsQtyToRemove.Add(itemQty);

                                        itemsCheck++;
                                        break;
                                    }
                                    else
                                    {
                                        itemsIdToRemove.Add(itemsInv);
                                        itemsQtyToRemove.Add(1);
                                        itemFoundQty++;

                                        // Check if enough items to complete quest
                                        if (itemFoundQty >= itemQty)
                                        {
                                            itemsCheck++;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Adding all itens to check
                            itemsCheck++;
                        }
                    }

                    // If items found, check response:
                    if (itemsCheck >= itemsToCheck && tempNpcReplyOrder == 0)
                    {
                        Debug.Log("Quest check in npc chat: all items found.");

                        // Update flag
                        tempItemsForQuestFound = true;

                        // Then the reply codes should have only two answers:
                        // Items found
                        yield return StartCoroutine(ChatExecuteRead(tempNpcId,
                            tempNpcChatData[tempNpcChatPhaseOrder].GetNpcReplyTextCodes[0], true, false,
                            npcManager.GetNpcAvatarByFaceId(tempNpcId,
                                tempNpcChatData[tempNpcChatPhaseOrder].GetFaceToChat)));

                        // If found all items, Remove them from inventory:
                        if (!_debugSolveOpenQuest.isOn)
                        {
                            Debug.Log("Deleting items for quest: " + itemsIdToRemove.Count);
                            for (var i = 0; i < itemsIdToRemove.Count; i++)
                            {
                                Debug.Log("Deleting item " + i + ": " + itemsIdToRemove[i].GetItemDataId);
                                InventoryDeleteItem(itemsIdToRemove[i], itemsQtyToRemove[i]);
                            }
                        }
                    }
                    else
                    {
                        // Update flag:
                        tempItemsForQuestFound = false;

                        // Items not found
                        Debug.Log("Quest check in npc chat: still items missing for quest.");

                        if (tempNpcReplyOrder == 0)
                        {
                            yield return StartCoroutine(ChatExecuteRead(tempNpcId,
                                tempQuestData.GetQuestPhases[tempQuestPhase].GetNpcAsTarget.TextIdOverallUse, true,
                                false, npcManager.GetNpcAvatarByFaceId(tempNpcId, FaceTextureOrder.Normal)));
                        }
                        else
                        {
                            yield return StartCoroutine(ChatExecuteRead(tempNpcId,
                                tempNpcChatData[tempNpcChatPhaseOrder].GetNpcReplyTextCodes[1], true, false,
                                npcManager.GetNpcAvatarByFaceId(tempNpcId,
                                    tempNpcChatData[tempNpcChatPhaseOrder].GetFaceToChat)));
                        }
                    }
                }
                else
                {
                    // Else a normal reply happens
                    Debug.Log("Check npc chat: execute normal chat text (show text)...");

                    yield return StartCoroutine(ChatExecuteRead(tempNpcId,
                        tempNpcChatData[tempNpcChatPhaseOrder].GetNpcReplyTextCodes[tempNpcReplyOrder], true, false,
                        npcManager.GetNpcAvatarByFaceId(tempNpcId,
                            tempNpcChatData[tempNpcChatPhaseOrder].GetFaceToChat)));
                }

                // Check if the reply has a loop question
                if (tempNpcChatData[tempNpcChatPhaseOrder].GetNpcLoopQuestion.Length > 0)
                {
                    try
                    {
                        if (tempNpcChatData[tempNpcChatPhaseOrder].GetNpcLoopQuestion[tempNpcReplyOrder])
                        {
                            tempNpcChatPhaseOrder -= 1;
                            tempNpcChatTextOrder = 0;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("GameManager: ERROR: npc reply loop order is wrong (" +
                                       tempNpcController.GetNpcIdType + "), maybe array null - " + e);
                    }
                }

                // After that, wait to press continue and open new dialogs
                Debug.Log("Check npc chat: finished showing texts and show continue button.");
                yield return new WaitForFixedUpdate();

                // Clear the next npc replay order
                tempNpcReplyOrder = -1;
                chatWaitingToContinue = true;

                // Show continue button
                playerHud.ChatContinueButtonToggle(true);
                tempNpcChatWaitingAnswer = false;
            }
            else
            {
                Debug.Log("Chat check: npc has no reply order, executing show texts...");

                // Execute and show all talk!

                // Clear the reply text code (not used) and show texts
                tempNpcReplyOrder = -1;

                yield return StartCoroutine(ChatExecuteRead(tempNpcId,
                    tempNpcChatData[tempNpcChatPhaseOrder].GetNpcTextCodes[tempNpcChatTextOrder], true, false,
                    npcManager.GetNpcAvatarByFaceId(tempNpcId,
                        tempNpcChatData[tempNpcChatPhaseOrder].GetFaceToChat)));

                yield return new WaitForFixedUpdate();
                chatWaitingToContinue = true;

                // Check if can show answers of the player
                if ((tempNpcChatTextOrder >=
                     (tempNpcChatData[tempNpcChatPhaseOrder].GetNpcTextCodes.Length - 1)) &&
                    (tempNpcChatData[tempNpcChatPhaseOrder].GetAnswersTextCodes.Length > 0))
                {
                    Debug.Log("Chat check: showing answers to player...");

                    // Show player answers ( and block chat text until):
                    var answersArray = new string[tempNpcChatData[tempNpcChatPhaseOrder].GetAnswersTextCodes.Length];
                    for (int i = 0; i < answersArray.Length; i++)
                    {
                        answersArray[i] = Language_GetNpc(tempNpcId,
                            tempNpcChatData[tempNpcChatPhaseOrder].GetAnswersTextCodes[i]);
                        answersArray[i] = GetTextReplacedByCodes(true, answersArray[i], chatDefaultColor);
                    }

                    playerHud.ChatAnswersWindowToggle(true, answersArray);
                    tempNpcChatWaitingAnswer = true;
                }
                else
                {
                    Debug.Log("Chat check: no answers to show to player, show continue button...");

                    // If no answers, and no replay order, show continue button, change only if not quest
                    playerHud.ChatContinueButtonToggle(true);
                    tempNpcChatWaitingAnswer = false;

                    // Check if quest and not ending
                    if (tempQuestData != null)
                    {
                        // If quest, don't show chat continue button, but open quest answer window
                        // YES, NO to accept quest
                        if (tempQuestData.GetQuestType == QuestType.OpenQuest)
                        {
                            playerHud.ChatContinueButtonToggle(false);
                            playerHud.QuestAcceptanceWindowToggle(true);
                        }
                    }
                }
            }
        }

        // Chat with a prop that doesn't change (ex. read tutorials)
        public IEnumerator ChatStartPropChat(PropChatData propChatDataArray, bool isLetter, bool fromItem, bool start)
        {
            // Save values if is the first time start
            if (start)
            {
                tempPropChatDataArray = propChatDataArray;
                tempPropChatDataIsLetter = isLetter;

                tempPropChatDataOrder = 0;

                SetGameState(GameState.RunningPropChat);

                playerHud.ChatRelationshipBonusToggle(false);

                // Unlock cursor
                CursorToggle(true, false);
            }

            Debug.Log("Starting a prop chat...");
            yield return new WaitForFixedUpdate();


            // Reset the wait check for press continue
            chatWaitingToContinue = false;
            // Turn off the answers window and the continue button
            playerHud.ChatAnswersWindowToggle();
            playerHud.ChatContinueButtonToggle(false);


            // If is a letter, use another method to read text
            if (tempPropChatDataIsLetter)
            {
                yield return StartCoroutine(ChatExecuteRead(tempPropChatDataArray.GetMessageDataRef.GetCharacterId,
                    tempPropChatDataArray.GetMessageDataRef.GetTextCodes[tempPropChatDataOrder], false, false));
            }
            else
            {
                // Should be something other than a letter (normal text)
                yield return StartCoroutine(ChatExecuteRead(CharacterIds.PlayerCharacter,
                    tempPropChatDataArray.GetChatTextCodes[tempPropChatDataOrder], false, fromItem));
            }

            yield return new WaitForFixedUpdate();

            // After that, wait to press continue and open new dialogs
            chatWaitingToContinue = true;

            // Show continue button
            playerHud.ChatContinueButtonToggle(true);
        }

        public IEnumerator ChatExecuteRead(CharacterIds charId, string textCode, bool isNpc, bool isItem,
            Sprite npcAvatar = null)
        {
            chatTextLoaded = "";
            chatLetterLoaded = "";
            playerHud.ChatWindowToggle(true);
            playerHud.ChatNpcWindowToggle(true);
            showingChatLetters = true;

            // Set the image
            playerHud.ChatNpcCharacterName(charId, npcAvatar);

            if (isItem)
            {
                chatTextLoaded = Language_GetItemDescription(textCode);
            }
            else
            {
                chatTextLoaded = isNpc ? Language_GetNpc(charId, textCode) : Language_GetDialogues(textCode);
            }

            chatTextLoaded = GetTextReplacedByCodes(true, chatTextLoaded, chatAnswerColor);
            // Start co-routine to animate text per letter or word
            yield return StartCoroutine("ChatShowTextLetterByLetter");
        }

        internal IEnumerator ChatShowTextLetterByLetter()
        {
            // Variables created to treat and skip string values (ex. add names only)
            bool skip = false;

            foreach (char letter in chatTextLoaded.ToCharArray())
            {
                if (!showingChatLetters)
                {
                    // Break the loop and load the entire text:
                    chatLetterLoaded = "";
                    chatLetterLoaded = chatTextLoaded;
                    playerHud.ChatSetText(chatLetterLoaded);
                    yield break;
                }

                chatLetterLoaded += letter;

                if (letter != char.Parse("<") && !skip)
                {
                    playerHud.ChatSetText(chatLetterLoaded);
                    yield return new WaitForSeconds(chatTextSpeed);
                }
                else
                {
                    // Do not show like a letter by letter.
                    skip = true;

                    if (letter == char.Parse(">"))
                    {
                        skip = false;
                    }
                }
            }
        }

        public void ChatContinue_CancelQuest()
        {
            _tempOpenQuestTempAnswer = true;

            ChatContinue();
        }

        /// <summary>
        /// Manages chat NPCs to advance interaction
        /// Call when pressing chat next button
        /// </summary>
        public void ChatContinue()
        {
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                if (gameState == GameState.RunningPropChat)
                {
                    ChatContinueIfProp(true);
                }

                return;
            }

            if (gameState == GameState.RunningQuest)
            {
                if ((questStepsInteraction < tempQuestNrOfInteractions))
                {
                    Debug.Log("Chat CONTINUE: running quest call again, there are more steps...");
                    StartCoroutine(Quest_Run());
                    return;
                }

                // If was a quest with the player, complete the phase quest
                Debug.Log("Chat CONTINUE: running quest check...");

                if (!tempLockNpcForChatInQuest)
                {
                    Debug.Log("Chat CONTINUE: finishing quest phase (accepted)!");
                    Quest_FinishPhase(tempQuestData.GetQuestId, tempQuestPhase, true);
                }

                tempLockNpcForChatInQuest = false;
            }
            else if (gameState == GameState.RunningPropChat)
            {
                ChatContinueIfProp(false);
            }
            else if (gameState == GameState.RunningNpcChat)
            {
                Debug.Log("Chat CONTINUE: CHAT RunningNpcChat check...");

                // Check if there are more dialogs
                if (tempNpcReplyOrder >= 0 && tempNpcChatData[tempNpcChatPhaseOrder].GetNpcReplyTextCodes.Length > 0)
                {
                    Debug.Log("Chat CONTINUE: NPC has something to say...!");
                    StartCoroutine(ChatStartWithNpc(tempNpcId, tempNpcChatData, false, tempNpcController));
                    return;
                }
                else
                {
                    if (tempNpcChatTextOrder >= tempNpcChatData[tempNpcChatPhaseOrder].GetNpcTextCodes.Length - 1)
                    {
                        // If the chat has another phase, show it
                        Debug.Log("Chat CONTINUE: Finished NPC chat texts, checking phases!");

                        if (tempNpcChatPhaseOrder >= tempNpcChatData.Length - 1)
                        {
                            // Finish chat!!!
                            Debug.Log("Chat CONTINUE: Finished NPC chat phases too!");
                        }
                        else
                        {
                            tempNpcChatPhaseOrder += 1;
                            tempNpcChatTextOrder = 0;
                            StartCoroutine(ChatStartWithNpc(tempNpcId, tempNpcChatData, false, tempNpcController));
                            return;
                        }
                    }
                    else
                    {
                        // Else move to next dialog
                        tempNpcChatTextOrder += 1;
                        Debug.Log("Chat CONTINUE: npc chat order increased");
                        StartCoroutine(ChatStartWithNpc(tempNpcId, tempNpcChatData, false, tempNpcController));
                        return;
                    }

                    // Special case: Quest given by NPC, move on
                    if (tempOnChatFromQuest && !tempCompletePhaseAfterFinishChat)
                    {
                        Debug.Log("Chat CONTINUE: Moving on quest after chat interaction!");
                        // Turn off cancel quest answer, if used
                        tempOnChatFromQuest = false;

                        // Check if answer was cancel
                        if (_tempOpenQuestTempAnswer)
                        {
                            Debug.Log("Chat CONTINUE: finishing quest phase (CANCELED)!");
                            Quest_Failed(tempQuestData, tempQuestPhase, false, true);
                            ChatFinish();
                            _tempOpenQuestTempAnswer = false;
                            return;
                        }

                        SetGameState(GameState.RunningQuest);

                        // Lock cursor
                        CursorToggle(true, false);

                        questStepsInteraction += 1;
                        StartCoroutine(Quest_Run());
                        return;
                    }

                    // Special case: Quest waiting for NPC answer before items are checked
                    if (tempAskingItemsForQuest)
                    {
                        Debug.Log("Chat CONTINUE: Moving on quest after items checked!");
                        tempAskingItemsForQuest = false;
                        questStepsInteraction += 1;

                        // If has the items
                        if (!tempItemsForQuestFound)
                        {
                            Quest_CloseAndDontFinish();
                        }
                        else
                        {
                            tempItemsForQuestFound = false;
                            tempQuestPhase += 1;
                            Quest_FinishPhase(tempQuestData.GetQuestId, tempQuestPhase, true);
                        }
                    }

                    if (tempQuestData != null)
                    {
                        Debug.Log("Chat CONTINUE: Checking quest phase to finish (tempQuestData not null...");
                    }
                    else
                    {
                        Debug.Log("Chat CONTINUE: Checking quest phase to finish (tempQuestData IS NULL...");
                    }

                    // Check if need to end quest by talking with NPC
                    var questToCheck = tempNpcChatData[tempNpcChatPhaseOrder].GetQuestIdToInteract;
                    var questPhaseToComplete = tempNpcChatData[tempNpcChatPhaseOrder].GetQuestPhaseToComplete;
                    if ((questToCheck >= 0 && questPhaseToComplete >= 0) || tempCompletePhaseAfterFinishChat)
                    {
                        Debug.Log("Chat CONTINUE: Quest finished by talking to NPC");

                        if (!tempCompletePhaseAfterFinishChat)
                        {
                            if (questToCheck >= 0)
                            {
                                Debug.Log("Chat CONTINUE: Trying to get quest based on ID...");
                                tempQuestData = QuestManager.Instance.GetQuestBasedOnId(questToCheck);
                                tempQuestPhase = questPhaseToComplete + 1;
                            }
                        }

                        if ((tempQuestData != null) && (tempQuestPhase >= 0))
                        {
                            // If success, call finish the quest phase
                            Quest_FinishPhase(tempQuestData.GetQuestId, tempQuestPhase, true);
                        }
                        else
                        {
                            Debug.Log("WARNING: quest data to check was NULL or tempQuestPhase was -1!");
                        }
                    }
                }
            }

            // Finish chat if no answers or other NPC dialogs left
            ChatFinish();
        }

        private void ChatContinueIfProp(bool callChatFinish)
        {
            // Special chat with objects and not npcs
            Debug.Log("Chat CONTINUE: CHAT RunningPropChat check...");

            int textListMaxPosition = tempPropChatDataArray.GetChatTextCodes.Length;
            if (tempPropChatDataIsLetter)
            {
                // Change text list position to letter value
                textListMaxPosition = tempPropChatDataArray.GetMessageDataRef.GetTextCodes.Length;
            }

            if (tempPropChatDataOrder >= (textListMaxPosition - 1))
            {
                Debug.Log("Chat CONTINUE: Finished PROP chat interaction, checking letter...");

                // Check if the target is a message data object, in order to add to the list
                if (tempPropChatDataIsLetter)
                {
                    // Add message to the list
                    Debug.Log("Chat CONTINUE: Added message/letter to list!");
                    MessageAddNewToList(tempPropChatDataArray.GetMessageDataRef, true);
                }
            }
            else
            {
                Debug.Log("Chat CONTINUE: increased order, continuing to chat prop...");
                // Continue reading the next chat from object
                tempPropChatDataOrder += 1;
                StartCoroutine(ChatStartPropChat(tempPropChatDataArray, tempPropChatDataIsLetter, false, false));
                return;
            }

            if (callChatFinish)
            {
                ChatFinish();
            }
        }

        private void ChatFinish()
        {
            playerHud.ChatWindowToggle(false);

            if (tempNpcController != null)
            {
                // Check npc id and add to diary
                switch (tempNpcController.GetNpcIdType)
                {
                    case CharacterIds.Artist:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metArtist, "");
                        break;
                    case CharacterIds.Beggar:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metBeggar, "");
                        break;
                    case CharacterIds.Trader:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metTrader, "");
                        break;
                    case CharacterIds.Herbalist:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metHerbalist, "");
                        break;
                    case CharacterIds.Witch:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metWitch, "");
                        break;
                    case CharacterIds.Mechanic:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metMechanic, "");
                        break;
                    case CharacterIds.Elder:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metElder, "");
                        break;
                    case CharacterIds.Captain:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metCaptain, "");
                        break;
                    case CharacterIds.Doctor:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metDoctor, "");
                        break;
                    case CharacterIds.Professor:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metProfessor, "");
                        break;
                    case CharacterIds.StudentFemale:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metStudentFemale, "");
                        break;
                    case CharacterIds.StudentMale:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metStudentMale, "");
                        break;
                    case CharacterIds.Guard:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metGuard, "");
                        break;
                    case CharacterIds.PubOwner:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metPubOwner, "");
                        break;
                    case CharacterIds.Fisherman:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metFisherman, "");
                        break;
                    case CharacterIds.Pilot:
                        DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_metPilot, "");
                        NpcAddRelationshipPoints(CharacterIds.Pilot, 100);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                    case CharacterIds.PlayerParents:
                        break;
                }

                tempNpcController.ChatEnd(true);
                tempNpcController = null;
            }

            tempPropChatDataArray = null;
            tempNpcChatData = null;
            tempQuestData = null;

            playerHud.QuestAcceptanceWindowToggle(false);

            Debug.Log("GameManager: CHAT finished...");

            playerHud.ChatNpcWindowToggle(false);

            // See if this event was on
            if ((_gameEventsManager.IsEventRunning) && (tempNpcId == CharacterIds.Elder))
            {
                playerHud.GameEventShowPrompt();
                return;
            }

            if (_weddingChatCheck)
            {
                Wedding_PrepareCalendar();
                return;
            }

            SetGameState(GameState.Playing);

            // Lock cursor
            if (!_storyCompletedInGame)
            {
                CursorToggle(false, false);
            }
            else
            {
                if ((lastWorldScenePoint != WorldScenesAndPoints.IslandOfSix))
                {
                    CursorToggle(false, false);
                }
            }

            // If all npcs are greeted and maxed out, complete achievement
            if (PlayerMetAllNpcs())
            {
                AchievementsManager.Instance.SetAchievement(AchievementId.All_NPC);
            }

            if (PlayerMaxedOutRelationshipsWithNpcs())
            {
                AchievementsManager.Instance.SetAchievement(AchievementId.Smooth_talker);
            }
        }

        public void ChatChooseAnswer(int choice)
        {
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.LogFormat("<color=magenta>CHAT ANSWER</color>");
                return;
            }

            tempNpcReplyOrder = choice;

            // Avoid bonus if doing quest
            if (tempAskingItemsForQuest)
            {
                ChatContinue();
                return;
            }

            // Add relationship points
            if (tempNpcChatData[tempNpcChatPhaseOrder].GetAnswersTextCodes.Length !=
                tempNpcChatData[tempNpcChatPhaseOrder].GetRelationshipPoints.Length)
            {
                Debug.LogError("GameManager: ERROR: wrong array for chat and answers.");
                return;
            }

            var thePoints = (int)tempNpcChatData[tempNpcChatPhaseOrder].GetRelationshipPoints[choice];

            if (thePoints != 0)
            {
                playerHud.ChatRelationshipBonusToggle(true, thePoints);
                NpcAddRelationshipPoints(tempNpcId, thePoints);
            }

            ChatContinue();
        }

        public void ChatIconSet(int iconType, Transform iconTarget = null)
        {
            if (iconType == (int)NpcAdvertisementIcons.NoIcon)
            {
                playerHud.InteractIconDisable();
                return;
            }
            else if ((iconType == (int)NpcAdvertisementIcons.Talk) ||
                     (iconType == (int)NpcAdvertisementIcons.Write))
            {
                // Check if the target transform is null, then this is an icon from interaction hints
                if (iconTarget != null)
                {
                    // Disable icons (in case there are overlaps)
                    playerHud.InteractIconDisable();

                    // Play the icon
                    playerHud.IconInteractReposition(
                        CameraController.Instance.ConvertPositionToCanvas(iconTarget.position));
                }
            }
            else if (iconType == (int)NpcAdvertisementIcons.Rebase)
            {
                // Only use it in the other value is not null
                if (iconTarget != null)
                {
                    playerHud.IconRebaseReposition(
                        CameraController.Instance.ConvertPositionToCanvas(iconTarget.position));
                }
            }
        }

        public void ChatOptions_Show(NpcController npc)
        {
            tempNpcController = npc;
            SetGameState(GameState.ChatTrade);
            CursorToggle(true, false);
        }

        public void ChatOptions_SetChat()
        {
            localPlayerController.ChatWithNpcStart();
        }

        // Show trade menu:
        public void ChatOptions_SetTrade()
        {
            TradeStartInteraction(tempNpcController.GetNpcIdType);
        }

        public void ChatOptions_SetCancel()
        {
            tempNpcController.ChatEnd(true);
            tempNpcController = null;
            SetGameState(GameState.Playing);
            CursorToggle(false, false);
        }

        #endregion CHAT

        // This is called notifier, to keep watching some variables and set values

        private void Handle_EveryTimeCheckers()
        {
            // Update timers
            everyCheckersGlobalTimer -= GetGameTimeScale;
            if (everyCheckersGlobalTimer <= 0f)
            {
                GetSavedDataWorld.HandlesChecksData(powerGeneratorFuelDecrease, energyDefaultDistance);
                // Reset timer
                everyCheckersGlobalTimer = 1f;
            }

            if (GetGameState == GameState.Playing)
            {
                _globalRunTimer += GetGameTimeScale;
            }
        }

        /// <summary>
        /// Turns the prop life points icon on and updates if received a new LP
        /// </summary>
        private void HandlePropLifePoints()
        {
            if (showPropLpTimer > 0f)
            {
                // Decrease 
                showPropLpTimer -= Time.deltaTime;

                playerHud.PropShowLifePoints(lastPropLp, lastPropMaxLp,
                    CameraController.Instance.ConvertPositionToCanvas(savedPropLpPosition));

                if (showPropLpTimer <= 0f)
                {
                    // Turn off
                    PropHideLifePoints();
                }
            }
        }


        #region MULTIPLAYER SPAWNING

        private GameObject CreateLocalPlayer(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            return Instantiate(prefab, pos, rot);
        }

        #endregion MULTIPLAYER SPAWNING
    }
}
