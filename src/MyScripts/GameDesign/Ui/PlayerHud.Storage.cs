/*
 * Drives the HUD windows for building creations, NPC relationships, messages, storage and trading,
 * turning game data from GameManager into UI text, buttons and focus. The creation panel is
 * rebuilt from an empty string on each call, with each requirement section appended in a fixed
 * order and wrapped in colour tags. The storage and trade screens share selection state: lastFocus
 * remembers the button focused before a popup opens, lastSavedItemSelected is the entry that move
 * actions act on, and lastUniqueItemIdSelected carries that entry's id across a list refresh. When
 * the rows are refreshed through the StorageUpdate…ItemUi methods, the row with that id is
 * selected again. Gamepad focus is restored after popups close or after storage actions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using MyScripts.GameCore;
using MyScripts.GameDesign.Audio;
using MyScripts.GameDesign.GameLogic;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using MyScripts.GameDesign.Characters;
using UnityEngine.Rendering.Universal;
using UnityEngine.Serialization;
using MyScripts.GameDesign.CraftingSystem;
using MyScripts.GameDesign.Cutscene;
using MyScripts.GameDesign.Decorations;
using MyScripts.GameDesign.HintSystem;
using MyScripts.GameDesign.Interactions;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Messages;
using MyScripts.GameDesign.Pause;
using MyScripts.GameDesign.PlayerSetup;
using MyScripts.GameDesign.Starter_Assets;
using MyScripts.GameDesign.Tutorials;
using Rewired;
using MyScripts.GameDesign.SaveLoad;

namespace MyScripts.GameDesign.Ui
{
    public partial class PlayerHud : JokerBehaviour
    {
        /// <summary>
        /// Rebuilds the requirements text in this order: demo note, region warning, coins, skill
        /// level, animal, pet or vehicle housing, prop details, slot count, then required items.
        /// </summary>
        public void CreationShowDetails(CreationData creationDetails)
        {
            uiCreationReqItemsWindow.SetActive(true);
            // Cleared first because every later line appends with +=, so text from the previously
            // shown creation would otherwise remain.
            uiCreationItemDescription.text = "";
            if (IsGameDemo && creationDetails.IsDemoUnavailable)
            {
                uiCreationItemDescription.text += "<color=red>" + Language_GetTextById("demoUnavailable") + "</color>\n\n";
            }
            
            // A warning is added only when the creation needs one region and the current region is
            // the other one. For example, an ExteriorEnabled creation shown while the region is
            // InteriorEnabled gets the buildOnlyOutside line. Any other combination adds nothing.
            if (creationDetails.GetBuildRegion == CreationRegion.ExteriorEnabled)
            {
                if(GameManager.Instance.GetCreationRegion == CreationRegion.InteriorEnabled)
                {
                    uiCreationItemDescription.text += "<color=red>" + Language_GetTextById("buildOnlyOutside") + "</color>\n";
                }
            }
            else if (creationDetails.GetBuildRegion == CreationRegion.InteriorEnabled)
            {
                if(GameManager.Instance.GetCreationRegion == CreationRegion.ExteriorEnabled)
                {
                    uiCreationItemDescription.text += "<color=red>" + Language_GetTextById("buildOnlyInside") + "</color>\n";
                }
            }
            
            // Creations that cost 0 coins get no coins line at all.
            if (creationDetails.GetCoinsRequired > 0)
            {
                var tempPlayerCoins = GameManager.Instance.GetPlayerCharacterData.GetCoins;
                uiCreationItemDescription.text += Language_GetTextById("requiredCoins") + ": ";
                // The colour string from GameManager is inserted as the opening of a coloured span
                // that the next line closes with </color>. Example: a cost of 100 with 150 coins
                // uses the confirm colour, while 80 coins uses the featured colour.
                uiCreationItemDescription.text += creationDetails.GetCoinsRequired <= tempPlayerCoins ? 
                    GameManager.Instance.GetChatConfirmColor : GameManager.Instance.GetChatFeaturedColor;
                uiCreationItemDescription.text += "$" + creationDetails.GetCoinsRequired.ToString() + " " + Language_GetTextById("coins") + "</color>\n";
            }
            
            // Called after the coins line, so anything it adds to the description comes after that
            // line.
            CreationCheck_RequiredSkillLevel(creationDetails, false);
            
            // Housing is checked only for creations with no linked prop (-1) that carry animal
            // data. Availability means the animal prop lookup did not return -1.
            if (creationDetails.GetPropIdLinked == -1 && creationDetails.GetAnimalData != null)
            {
                var animalToCreate = creationDetails.GetAnimalData.GetAnimalId;
                var isSpaceAvailable =
                    GameManager.Instance.Animal_GetAvailablePropId(animalToCreate) !=
                    -1; // Checks if the prop is available.
                uiCreationItemDescription.text += isSpaceAvailable
                    ? GameManager.Instance.GetChatConfirmColor
                    : GameManager.Instance.GetChatFeaturedColor;
                
                // The animal id picks coop, barn or pigsty text. An id outside these three groups
                // gets only the colour tag and the closing tag, which leaves an empty coloured
                // line.
                if (animalToCreate == AnimalIds.Chick || animalToCreate == AnimalIds.Chicken)
                {
                    if (isSpaceAvailable)
                    {
                        uiCreationItemDescription.text += Language_GetTextById("coopAvailable");
                    }
                    else
                    {
                        uiCreationItemDescription.text += Language_GetTextById("coopNotAvailable");
                    }

                }
                else if (animalToCreate == AnimalIds.Calf || animalToCreate == AnimalIds.Cow || animalToCreate == AnimalIds.Lamb || animalToCreate == AnimalIds.Sheep)
                {
                    if (isSpaceAvailable)
                    {
                        uiCreationItemDescription.text += Language_GetTextById("barnAvailable");
                    }
                    else
                    {
                        uiCreationItemDescription.text += Language_GetTextById("barnNotAvailable");
                    }
                }
                else if (animalToCreate == AnimalIds.Piglet || animalToCreate == AnimalIds.Pig)
                {
                    if (isSpaceAvailable)
                    {
                        uiCreationItemDescription.text += Language_GetTextById("pigstyAvailable");
                    }
                    else
                    {
                        uiCreationItemDescription.text +=  Language_GetTextById("pigstyNotAvailable");
                    }
                }
                uiCreationItemDescription.text += "</color>\n\n";
            }

            // Same pattern as the animal block, but a single pet house text pair covers every pet
            // id.
            if (creationDetails.GetPropIdLinked == -1 && creationDetails.GetPetData != null)
            {
                var petToCreate = creationDetails.GetPetData.GetPetId;
                var isSpaceAvailable =
                    GameManager.Instance.Pet_GetAvailablePropId(petToCreate) !=
                    -1; // Checks if the prop is available.

                uiCreationItemDescription.text += isSpaceAvailable
                    ? GameManager.Instance.GetChatConfirmColor
                    : GameManager.Instance.GetChatFeaturedColor;

                if (isSpaceAvailable)
                {
                    uiCreationItemDescription.text += Language_GetTextById("pet_houseAvailable");
                }
                else
                {
                    uiCreationItemDescription.text += Language_GetTextById("pet_houseNotAvailable");
                }
                
                uiCreationItemDescription.text += "</color>\n\n";
            }

            // Vehicles look for a free garage prop of their type. A result of -1 means none is
            // available.
            if (creationDetails.GetPropIdLinked == -1 && creationDetails.GetVehicleData != null)
            {
                var vehicleType = creationDetails.GetVehicleData.GetVehicleType;
                var tempAvailableProp =
                    GameManager.Instance.Vehicle_GetAvailableGaragePropId(
                        vehicleType); // Checks if any prop is available.
                var isGarageAvailable =
                    tempAvailableProp !=
                    -1;
                uiCreationItemDescription.text += isGarageAvailable
                    ? GameManager.Instance.GetChatConfirmColor
                    : GameManager.Instance.GetChatFeaturedColor;
                
                if (isGarageAvailable)
                {
                    // Quadricycle uses the big-garage text, and every other vehicle type uses the
                    // small-garage text.
                    if (vehicleType == VehicleType.Quadricycle)
                    {
                        uiCreationItemDescription.text +=  Language_GetTextById("bigGarageAvailable");
                    }
                    else
                    {
                        uiCreationItemDescription.text += Language_GetTextById("smallGarageAvailable");
                    }
                }
                else
                {
                    if (vehicleType == VehicleType.Quadricycle)
                    {
                        uiCreationItemDescription.text += Language_GetTextById("bigGarageNotAvailable");
                    }
                    else
                    {
                        uiCreationItemDescription.text += Language_GetTextById("smallGarageNotAvailable");
                    }
                }
                uiCreationItemDescription.text += "</color>\n\n";
            }

            uiCreationItemDescription.text += Language_GetCreationPropsDetails(creationDetails.GetName);
            
            // Example: a storage space of 12 appends "(12 " plus the localized totalSlots word and
            // ")". A value of 0 or less appends nothing.
            if (creationDetails.GetStorageSpace > 0)
                uiCreationItemDescription.text += "(" + creationDetails.GetStorageSpace.ToString() + " " + Language_GetTextById("totalSlots") + ")";
            
            // Runs last, so whatever it writes follows the prop details and slot count.
            CreationCheck_RequiredItems(creationDetails, 1, false);
        }

        public void CreationCloseDetails()
        {
            uiCreationReqItemsWindow.SetActive(false);
        }

        public void CreationRotateInstructionToggle(bool toggle)
        {
            _uiRotateInstruction.SetActive(toggle);
        }

        public void SelectCreationToBuild(UiCreationSelectHandler creation)
        {
            creationToBuild = creation;
        }

        /// <summary>
        /// Does nothing until SelectCreationToBuild has stored a handler. The build itself is
        /// delegated to that handler.
        /// </summary>
        public void BuildCreation()
        {
            if (creationToBuild != null)
            {
                creationToBuild.BuildCreation();
            }
        }

        /// <summary>
        /// Each NPC in the saved interacted list has its relationship entry uncovered and filled
        /// in. The NPC id cast to int is used as the index into both uiNpcRelationshipsList and
        /// charactersNames, so both must have an entry for every id that can appear.
        /// </summary>
        private void RelationshipUpdate()
        {
            for (int i = 0; i < GameManager.Instance.GetSavedDataWorld.GetNpcInteractedList.Count; i++)
            {
                NpcDataSave data = GameManager.Instance.GetSavedDataWorld.GetNpcInteractedList[i];
                uiNpcRelationshipsList[(int)data.GetNpcId].ToggleNpcCover(false);
                uiNpcRelationshipsList[(int)data.GetNpcId].SetNpcInformation(data.GetRelationshipLevel, charactersNames[(int)data.GetNpcId]);
            }
        }
        
        public void RelationshipSelect(int idCharacter)
        {
            // Selection is ignored while any tutorial is open, so the detail window cannot open
            // over it.
            if (GameManager.Instance.IsAnyTutorialOpen)
            {
                return;
            }

            NpcDataSave chosenNpc = GameManager.Instance.GetSavedDataWorld.NpcGetFromListByIdType((CharacterIds)idCharacter);
            // Ids with no saved NPC entry do nothing, with no sound and no window.
            if (chosenNpc != null)
            {
                audioItemSelect.Play();
                NpcLogicData npcLogicData = GameManager.Instance.NpcGetNpcLogicData(chosenNpc.GetNpcId);
                
                uiNpcDetailWindow.SetActive(true);

                uiNpcDetailName.text = charactersNames[idCharacter];
                uiNpcDetailRelPoints.text  = chosenNpc.GetRelationshipLevel.ToString() + "%";
                uiNpcDetailFavFood.sprite = GameManager.Instance.NpcGetNpcLogicData(chosenNpc.GetNpcId).GetFavoriteFood.GetPicture;
                uiNpcDetailPicture.sprite = npcLogicData.GetPicture;
                // The test is strictly above 50, so at exactly 50 the icon stays black even though
                // the sb_1 line below already appears.
                uiNpcDetailFavFood.color =
                    chosenNpc.GetRelationshipLevel > 50 ? Color.white : Color.black; // Favorite food black icon
                // Each threshold adds one more line. Example: level 80 shows sb_0, sb_1 and sb_2
                // separated by newlines, level 95 or more shows all four, and anything below 25
                // shows only the discoverMore text.
                if (chosenNpc.GetRelationshipLevel >= 25)
                {
                    uiNpcDetailDescription.text = Language_GetNpc(chosenNpc.GetNpcId, "sb_0");
                    if (chosenNpc.GetRelationshipLevel >= 50)
                        uiNpcDetailDescription.text += "\n" + Language_GetNpc(chosenNpc.GetNpcId, "sb_1");
                    if (chosenNpc.GetRelationshipLevel >= 75)
                        uiNpcDetailDescription.text += "\n" + Language_GetNpc(chosenNpc.GetNpcId, "sb_2");
                    if (chosenNpc.GetRelationshipLevel >= 95)
                        uiNpcDetailDescription.text += "\n" + Language_GetNpc(chosenNpc.GetNpcId, "sb_3");

                    // Code replacement runs once on the assembled text, after all lines have been
                    // joined.
                    uiNpcDetailDescription.text =
                        GameManager.Instance.GetTextReplacedByCodes(false, uiNpcDetailDescription.text, "");
                }
                else
                {
                    uiNpcDetailDescription.text = Language_GetTextById("discoverMore");
                }
            }
        }

        public void RelationshipDetailClose()
        {
            uiNpcDetailWindow.SetActive(false);
        }

        /// <summary>
        /// Hides every message button. MessageUpdateUi then turns back on only the slots it is
        /// given, so leftover slots from a longer earlier list stay hidden.
        /// </summary>
        public void MessagesUiReset()
        {
            uiMsgsDetailsWindow.SetActive(false);
            for (int i = 0; i < uiMsgsButtons.Length; i++)
            {
                uiMsgsButtons[i].gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// arrayOrder indexes uiMsgsButtons and uiMsgsHandlers in parallel, so the two arrays must
        /// line up slot for slot.
        /// </summary>
        public void MessageUpdateUi(int arrayOrder, MessageData msgData, MessageSaveData msgSaved)
        {
            uiMsgsButtons[arrayOrder].gameObject.SetActive(true);
            uiMsgsHandlers[arrayOrder].SetupMsgData(msgData, msgSaved);
            
            uiMsgsDetails.ButtonDelete.SetActive(false);
        }

        public void SelectMessage(MessageData msgData, MessageSaveData msgSaveData)
        {
            uiMsgsDetails.MsgTitle.text = Language_GetDialogues(msgData.GetTitleCode);
            // The sender name comes from the saved player name for the player, from a localized
            // label for the parents, and otherwise from charactersNames indexed by the character
            // id.
            if (msgData.GetCharacterId == CharacterIds.Player)
                uiMsgsDetails.CharacterName.text = GameManager.Instance.GetSavedDataPlayer.GetPlayerDataName;
            else if (msgData.GetCharacterId == CharacterIds.PlayerParents)
                uiMsgsDetails.CharacterName.text = Language_GetTextById("yourParents");
            else
                uiMsgsDetails.CharacterName.text = charactersNames[(int)msgData.GetCharacterId];
            uiMsgsDetails.DateField.text = GameManager.Instance.GetDateInString(msgSaveData.GetDateReceived.year,
                msgSaveData.GetDateReceived.month, msgSaveData.GetDateReceived.day);
                
            uiMsgsDetails.TextMessage.text = "";
            // Every text code becomes one paragraph followed by a blank line, then code
            // replacement runs once over the whole body.
            for (int i = 0; i < msgData.GetTextCodes.Length; i++)
            {
                uiMsgsDetails.TextMessage.text += Language_GetDialogues(msgData.GetTextCodes[i]) + "\n \n";
            }
            uiMsgsDetails.TextMessage.text = GameManager.Instance.GetTextReplacedByCodes(true, uiMsgsDetails.TextMessage.text, "white");
            uiMsgsDetailsWindow.SetActive(true);
            audioItemSelect.Play();
        }
        
        public void MessagesShowNewUi(string msg)
        {
            uiMessagesShowUi.SetActive(true);
            uiMessagesName.text = msg;

            // Cancelling first makes repeated notifications restart the 5 second timer. Without
            // it, an earlier pending close would hide a newer message before its full 5 seconds.
            CancelInvoke(nameof(CloseMessagesShowNewUi));
            Invoke(nameof(CloseMessagesShowNewUi), 5f);
        }

        private void CloseMessagesShowNewUi()
        {
            uiMessagesShowUi.SetActive(false);
        }

        /// <summary>
        /// Waits for the WaitForTutorials coroutine to finish, then selects only if the game is
        /// still in the storage state. A storage screen closed during the wait is left alone.
        /// </summary>
        IEnumerator WaitAndSelectFirstStorageItem()
        {
            yield return StartCoroutine(WaitForTutorials());
            if (GameManager.Instance.GetGameState == GameState.CheckingStorage)
            {
                SelectFirstStorageItem();
            }
        }
        
        /// <summary>
        /// The button animation on the previous focus is cleared for mouse users too. Only with a
        /// gamepad is a new selection made, in this order: the remembered lastFocus if still
        /// active, else the first active inventory slot, else the first active chest slot, else
        /// nothing.
        /// </summary>
        public void SelectFirstStorageItem()
        {
            if (lastFocus != null && lastFocus.gameObject.activeSelf)
                lastFocus.GetComponent<UiButtonAnimator>()?.UiUnselect();

            if (!GamepadPlatformSetter.UsingGamepad)
            {
                return;
            }
            
            // Clearing the selection first means that selecting the same button again still counts
            // as a new selection in the EventSystem.
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
            
            if (lastFocus != null && lastFocus.gameObject.activeSelf)
            {
                lastFocus.Select();
                return;
            }

            for (int i = 0; i < uiStorageInventoryItems.Length; i++)
            {
                if (uiStorageInventoryItems[i].gameObject.activeSelf)
                {
                    uiStorageInventoryItems[i].Select();
                    return;
                }
            }
            
            for (int i = 0; i < uiStorageChestItems.Length; i++)
            {
                if (uiStorageChestItems[i].gameObject.activeSelf)
                {
                    uiStorageChestItems[i].Select();
                    return;
                }
            }
        }
        
        public void ManagementStorageItemPopup()
        {
            // Remembers the focused button so focus can return to it when the popup closes. It
            // becomes null when nothing is selected or the selection has no Button.
            lastFocus = EventSystem.current.currentSelectedGameObject?.GetComponent<Button>();
            _uiStorageActions.SetActive(true);
            _uiPopupManagementStorageItem.SetActive(true);
        }

        public void SetLastFocus()
        {
        }
        
        public void CloseStorageItemPopup()
        {
            // Acts only when the popup is open, so extra calls do not move focus.
            if (_uiPopupManagementStorageItem.activeSelf)
            {
                _uiStorageActions.SetActive(false);
                _uiPopupManagementStorageItem.SetActive(false);
                SelectFirstStorageItem();
            }
        }
        
        
        /// <summary>
        /// Hides the details window, every slot row, all four move buttons and the selection
        /// marker, so the rows can be repopulated from scratch.
        /// </summary>
        public void StorageItemsReset()
        {
            uiStorageDetailsWindow.SetActive(false);
            for (int i = 0; i < uiStorageInventoryItems.Length; i++)
            {
                uiStorageInventoryItems[i].gameObject.SetActive(false);
            }
            
            for (int i = 0; i < uiStorageChestItems.Length; i++)
            {
                uiStorageChestItems[i].gameObject.SetActive(false);
            }
            
            uiStorageAddToInventoryButton.SetActive(false);
            uiStorageAddToChestButton.SetActive(false);
            uiStorageAddToInventoryButtonAll.SetActive(false);
            uiStorageAddToChestButtonAll.SetActive(false);
            uiStorageDetailsData.UiItemSelected.SetActive(false);
        }
        
        public void StorageUpdateInventoryItemUi(int arrayOrder, ItemSaveData itemSaved, ItemData itemRef)
        {
            // Items equipped on the body keep their data in the slot, but their row is hidden.
            uiStorageInventoryItems[arrayOrder].gameObject.SetActive(!itemSaved.IsEquippedInBody);
            uiStorageInventoryHandlers[arrayOrder].SetupItemData(itemSaved, itemRef, itemSaved.GetQuantity, true, false, false,
                false, false, false);

            // This reselects the entry moved by StorageAddToChest or StorageAddToInventory once
            // its row is rebuilt. The id is reset to -1 so that later refreshes do not reselect it
            // again.
            if (lastUniqueItemIdSelected == itemSaved.GetUniqueSystemId)
            {
                StorageSelectInventoryItem(itemSaved, true, false);
                lastUniqueItemIdSelected = -1;
            } 
        }
        
        public void StorageUpdateChestItemUi(int arrayOrder, ItemSaveData itemSaved, ItemData itemRef)
        {
            uiStorageChestItems[arrayOrder].gameObject.SetActive(!itemSaved.IsEquippedInBody);
            uiStorageChestHandlers[arrayOrder].SetupItemData(itemSaved, itemRef, itemSaved.GetQuantity, false, true,  false,
                false, false, false);

            if (lastUniqueItemIdSelected == itemSaved.GetUniqueSystemId)
            {
                StorageSelectChestItem(itemSaved, true, false);
                lastUniqueItemIdSelected = -1;
            } 
        }

        /// <summary>
        /// The details are filled in first. With highlightOnly, nothing else changes. Otherwise, an
        /// inventory item offers only the to-chest buttons, and the slider is set to the range
        /// 1..quantity.
        /// </summary>
        public void StorageSelectInventoryItem(ItemSaveData item, bool updatingUi, bool highlightOnly)
        {
            ReadItemDataAndReturn(uiStorageDetailsData, item, 0, highlightOnly);

            if (highlightOnly)
            {
                return;
            }
            
            uiStorageAddToInventoryButton.SetActive(false);
            uiStorageAddToChestButton.SetActive(true);
            uiStorageAddToInventoryButtonAll.SetActive(false);
            uiStorageAddToChestButtonAll.SetActive(true);
            Storage_SetSlider(1, item.GetQuantity);
            // During a UI refresh, the recorded selection ids are left untouched.
            if (updatingUi)
            {
                return;
            }
            // Inventory and chest selections exclude each other: recording one resets the other to
            // -1.
            lastStorageInvItemIdSelected = item.GetUniqueSystemId;
            lastStorageChestItemIdSelected = -1;
        }
        
        /// <summary>
        /// Mirror of StorageSelectInventoryItem. A chest item offers only the to-inventory buttons,
        /// and recording it clears the inventory id.
        /// </summary>
        public void StorageSelectChestItem(ItemSaveData item, bool updatingUi, bool highlightOnly)
        {
            ReadItemDataAndReturn(uiStorageDetailsData, item, 0, highlightOnly);

            if (highlightOnly)
            {
                return;
            }
            uiStorageAddToInventoryButton.SetActive(true);
            uiStorageAddToChestButton.SetActive(false);
            uiStorageAddToInventoryButtonAll.SetActive(true);
            uiStorageAddToChestButtonAll.SetActive(false);
            Storage_SetSlider(1, item.GetQuantity);
            if (updatingUi)
            {
                return;
            }
            lastStorageChestItemIdSelected = item.GetUniqueSystemId;
            lastStorageInvItemIdSelected = -1;
        }
        
        
        public void StorageSetInventoryBagLevel(int current, int max)
        {
            // The "00" format pads to at least two digits, so 5 shows "05" while 120 stays "120".
            uiStorageInvBagLevelCurrent.text = current.ToString("00");
            uiStorageInvBagLevelMax.text = max.ToString("00");

            var length = uiStorageInvSlotMasks.Length;
            for (int i = 0; i < length; i++)
            {
                // Masks with an index below max are enabled. Example: max 8 with 20 masks enables
                // masks 0–7 and disables masks 8–19.
                uiStorageInvSlotMasks[i].ToggleSlot(i < max);
            }
        }
        
        public void StorageSetChestBagLevel(int current, int max)
        {
            uiStorageChestBagLevelCurrent.text = current.ToString("00");
            uiStorageChestBagLevelMax.text = max.ToString("00");

            var length = uiStorageChestSlotMasks.Length;
            for (int i = 0; i < length; i++)
            {
                uiStorageChestSlotMasks[i].ToggleSlot(i < max);
            }
        }

        public void StorageClose()
        {
            uiStorageAddToInventoryButton.SetActive(false);
            uiStorageAddToChestButton.SetActive(false);
            uiStorageAddToInventoryButtonAll.SetActive(false);
            uiStorageAddToChestButtonAll.SetActive(false);
            uiStorageWindow.SetActive(false);

            _uiStorageItemSelQty.gameObject.SetActive(false);
            _uiStorageSlider.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// The item's id is saved before the move so that its rebuilt row can be selected again.
        /// Selection, details and popup are cleared when the whole stack was moved or the entry is
        /// gone or empty. Otherwise they stay open so more of the stack can be moved.
        /// </summary>
        public void StorageAddToChest(bool all)
        {
            if (lastSavedItemSelected == null)
            {
                Debug.Log("ERROR: item NOT found to ADD to CHEST!");
                return;
            }

            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            
            // The slider value is cast to int, which truncates it; for example, 3.7 would become
            // 3.
            GameManager.Instance.StorageAddItemToChest( lastSavedItemSelected, all, (int)_uiStorageSlider.value);
            if (all || lastSavedItemSelected == null || lastSavedItemSelected.GetQuantity <= 0)
            {
                lastSavedItemSelected = null;
                CloseAllInventoryDetailsWindows();
                CloseStorageItemPopup();
            }
        }
        
        /// <summary>
        /// Mirror of StorageAddToChest toward the player inventory. Here the slider value is
        /// rounded to the nearest whole number before it is passed on.
        /// </summary>
        public void StorageAddToInventory(bool all)
        {
            if (lastSavedItemSelected == null)
            {
                Debug.Log("ERROR: item NOT found to ADD to storage inventory!");
                return;
            }

            lastUniqueItemIdSelected = lastSavedItemSelected.GetUniqueSystemId;
            
            GameManager.Instance.StorageAddItemToInventory( lastSavedItemSelected, all, (int)Mathf.Round(_uiStorageSlider.value));
            if (all || lastSavedItemSelected == null || lastSavedItemSelected.GetQuantity <= 0)
            {
                lastSavedItemSelected = null;
                CloseAllInventoryDetailsWindows();
                CloseStorageItemPopup();
            }

            
        }
        public void Storage_UpdateTitle(string titleStorage)
        {
            _uiStorageTitleText.text = titleStorage;
        }
        /// <summary>
        /// The input is emptied when the edit window opens and when it closes. Closing also returns
        /// gamepad focus to the storage lists.
        /// </summary>
        public void Storage_EditName(bool openOrClose)
        {
            _uiStorageActions.SetActive(openOrClose);
            _uiStorageEditChestInput.text = "";
            _uiStorageEditWindow.SetActive(openOrClose);
            
            if (!openOrClose)
            {
                SelectFirstStorageItem();
            }
        }
        
        public void Storage_ChangeName()
        {
            // An empty name is rejected with the can't-use sound, and the name is left as it was.
            if (_uiStorageEditChestInput.text.Length < 1)
            {
                audioItemCantUse.Play();
                return;
            }
            
            GameManager.Instance.StorageChangeName(_uiStorageEditChestInput.text);
            audioConfirm.Play();
            
            // Focus is set once when the edit window closes and again after the HUD refresh, so it
            // ends up on the rebuilt rows.
            Storage_EditName(false);
            GameManager.Instance.StorageUpdateHud();
            SelectFirstStorageItem();
        }
        
        public void Storage_BtnNameToggle(bool toggle)
        {
            _uiStorageEditNameBtn.SetActive(toggle);
        }

        /// <summary>
        /// After each bulk storage action, focus is reset so it does not stay on a row that may
        /// have been hidden.
        /// </summary>
        public void Storage_DropAll()
        {
            GameManager.Instance.StorageDropAllFromChest();
            SelectFirstStorageItem();
        }

        public void Storage_SameItemsToStorage()
        {
            GameManager.Instance.StoragePassSameToStorage();
            SelectFirstStorageItem();
        }
        
        public void Storage_SameItemsToInv()
        {
            GameManager.Instance.StoragePassSameToInventory();
            SelectFirstStorageItem();
        }
        
        
        /// <summary>
        /// The value is reset to 1 on every selection, and the label is refreshed straight away.
        /// Example: a stack of 7 gives a slider of 1..7 that shows "1".
        /// </summary>
        void Storage_SetSlider(int min, int max)
        {
            _uiStorageSlider.minValue = min;
            _uiStorageSlider.maxValue = max;
            _uiStorageSlider.value = 1;
            _uiStorageItemSelQty.gameObject.SetActive(true);
            _uiStorageSlider.gameObject.SetActive(true);
            Storage_SliderUpdate();
        }

        /// <summary>
        /// Writes the slider's current value into the quantity label. It must run after any change
        /// to the value for the label to stay in sync.
        /// </summary>
        public void Storage_SliderUpdate()
        {
            _uiStorageItemSelQty.text = _uiStorageSlider.value.ToString();
        }

        /// <summary>
        /// Trade counterpart of WaitAndSelectFirstStorageItem. It selects only if the game is still
        /// in the TradingItems state after the tutorials finish.
        /// </summary>
        IEnumerator WaitAndSelectFirstTradeItem()
        {
            yield return StartCoroutine(WaitForTutorials());
            if (GameManager.Instance.GetGameState == GameState.TradingItems)
            {
                SelectFirstTradeItem();
            }
        }
        
        /// <summary>
        /// Same focus order as SelectFirstStorageItem, using the trade inventory and chest slot
        /// arrays.
        /// </summary>
        public void SelectFirstTradeItem()
        {
            if (lastFocus != null && lastFocus.gameObject.activeSelf)
                lastFocus.GetComponent<UiButtonAnimator>()?.UiUnselect();
            
            if (!GamepadPlatformSetter.UsingGamepad)
            {
                return;
            }
            
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
            
            if (lastFocus != null && lastFocus.gameObject.activeSelf)
            {
                lastFocus.Select();
                return;
            }

            for (int i = 0; i < uiTradeInventoryItems.Length; i++)
            {
                if (uiTradeInventoryItems[i].gameObject.activeSelf)
                {
                    uiTradeInventoryItems[i].Select();
                    return;
                }
            }
            
            for (int i = 0; i < uiTradeChestItems.Length; i++)
            {
                if (uiTradeChestItems[i].gameObject.activeSelf)
                {
                    uiTradeChestItems[i].Select();
                    return;
                }
            }
        }
        
        public void ManagementTradeItemPopup()
        {
            // Only logs when nothing with a Button is selected. lastFocus is then stored as null,
            // so closing the popup falls back to the first active trade slot.
            if (EventSystem.current.currentSelectedGameObject?.GetComponent<Button>() == null)
            {
                Debug.Log("ManagementTradeItemPopup eventsistem");
            }

            lastFocus = EventSystem.current.currentSelectedGameObject?.GetComponent<Button>();
            
            _uiPopupManagementTradeItem.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Closes the trade popup only if it is open, then returns focus through
        /// SelectFirstTradeItem.
        /// </summary>
        public void CloseTradeItemPopup()
        {
            if (_uiPopupManagementTradeItem.gameObject.activeSelf)
            {
                _uiPopupManagementTradeItem.gameObject.SetActive(false);
                SelectFirstTradeItem();
            }
        }

        /// <summary>
        /// Hides the details window, every trade slot, the buy and sell buttons, the quantity
        /// slider and its background, and the selection marker before the rows are repopulated.
        /// </summary>
        public void TradeItemsReset()
        {
            uiTradeDetailsWindow.SetActive(false);
            for (int i = 0; i < uiTradeInventoryItems.Length; i++)
            {
                uiTradeInventoryItems[i].gameObject.SetActive(false);
            }
            
            for (int i = 0; i < uiTradeChestItems.Length; i++)
            {
                uiTradeChestItems[i].gameObject.SetActive(false);
            }
            
            uiTradeBuyButton.SetActive(false);
            uiTradeSellButton.SetActive(false);
            _uiTradeQtySlider.gameObject.SetActive(false);
            _uiTradeQtyBg.SetActive(false);
            uiTradeDetailsData.UiItemSelected.SetActive(false);
        }
    }
}
