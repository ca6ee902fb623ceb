/*
 * Runs the HUD's short notices and its crafting and creation panels. Collected-item and XP notices
 * go into fixed rings of UI slots, with nextItemCollectedOrder and nextMsgToShowOrder pointing at
 * the slot in use. A repeat of the same item or skill adds to that slot while it is still visible.
 * CraftingUpdateItemList filters the prop's recipes into uiCraftingTempItemsList, which
 * CraftingSubMenuToggle shows by type and CraftingShowDetails describes. The check methods either
 * write rows and text into the open panel or, with checkOnly, only test the player, counting
 * carried stacks together with every created storage.
 */
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Tutorial;
using MyScripts.KickStarter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MyScripts.GameDesign.Ui
{
    public partial class PlayerHud : JokerBehaviour
    {
    #region MSG WHEN COLLECTED ITEMS

        /// <summary>
        /// On the first call _lastItemMsgShowed is null, so the current slot is used without
        /// advancing. After that, a different item or a slot that has already hidden moves on to
        /// the next slot, wrapping to 0 past the end, and starts a new count. The same item while
        /// its slot is visible adds to the shown total. For example, collecting 2 and then 3 of one
        /// item while its slot is up shows 5 in that slot.
        /// </summary>
        public void ItemCollected_Show(ItemData item, int qty)
        {
            if (_lastItemMsgShowed != null)
            {
                if (_lastItemMsgShowed != item || !uiItemCollectedList[nextItemCollectedOrder].gameObject.activeSelf)
                {
                    nextItemCollectedOrder++;
                    if (nextItemCollectedOrder > uiItemCollectedList.Length - 1)
                    {
                        nextItemCollectedOrder = 0;
                    }
                    _lastItemQtyMsg = 0;
                }
                else
                {
                    qty += _lastItemQtyMsg;
                }
            }
            // The slot is set up and activated again even when already visible, so a merged count
            // replaces the number shown.
            uiItemCollectedList[nextItemCollectedOrder].SetupItemData(null, item, qty);
            uiItemCollectedList[nextItemCollectedOrder].gameObject.SetActive(true);
            _lastItemMsgShowed = item;
            _lastItemQtyMsg = qty;
        }

    #endregion

    #region MSG SHOW Exp when get, or something random

        /// <summary>
        /// Works like ItemCollected_Show but is keyed by skill. A new skill or a hidden slot
        /// advances the ring and resets the running total, while the same skill with its slot still
        /// showing adds up, so +10 then +5 for one skill reads "+15 XP (...)". There is no
        /// first-call case here; the slot at the current index is always checked.
        /// </summary>
        public void UiMessage_ShowXp(int xp, SkillType skillRelated)
        {
            if (_lastSkillMsgShowed != skillRelated || !uiMsgToShowList[nextMsgToShowOrder].gameObject.activeSelf)
            {
                nextMsgToShowOrder++;
                if (nextMsgToShowOrder > uiMsgToShowList.Length - 1)
                {
                    nextMsgToShowOrder = 0;
                }
                
                _lastSkillPointMsg = 0;
            }
            uiMsgToShowList[nextMsgToShowOrder].gameObject.SetActive(true);
            // NoSkill labels the gain as reputation, and any other skill is named by the text at
            // uiSkillTxtName plus the skill's number. Both branches add the previous total first,
            // so merging applies to reputation too.
            if (skillRelated == SkillType.NoSkill)
            {
                xp += _lastSkillPointMsg;
                uiMsgToShowTextList[nextMsgToShowOrder].text = "+" + xp + " XP (" + Language_GetTextById("reputation") + ")";
            }
            else
            {
                xp += _lastSkillPointMsg;
                uiMsgToShowTextList[nextMsgToShowOrder].text = "+" + xp + " XP ("
                                                       + Language_GetTextById(uiSkillTxtName + ((int)skillRelated).ToString()) + ")";
            }
            // The skill and total are kept so that the next call can tell whether to merge.
            _lastSkillMsgShowed = skillRelated;
            _lastSkillPointMsg = xp;
        }

        /// <summary>
        /// Writes into the current slot and only then advances, the reverse of UiMessage_ShowXp, so
        /// the index is left on the slot after this message. It never merges and leaves
        /// _lastSkillMsgShowed and _lastSkillPointMsg unchanged.
        /// </summary>
        public void UiMessage_ShowAny(string msg)
        {
            uiMsgToShowTextList[nextMsgToShowOrder].text = msg;
            uiMsgToShowList[nextMsgToShowOrder].gameObject.SetActive(true);
            nextMsgToShowOrder++;
            if (nextMsgToShowOrder > uiMsgToShowList.Length - 1)
            {
                nextMsgToShowOrder = 0;
            }
        }
        #endregion

    #region SHOW SOMETHING IN THE SCREEN
        
        public void PoiTriggerShow(string msg, bool newPlace)
        {
            uiPoiTriggerMsg.text = msg;
            uiPoiTrigger.SetActive(true);
            uiPoiNewPlace.SetActive(newPlace);
            audioPoiTrigger.Play();
            // Cancelling first restarts the five-second timer on every call, so the notice closes
            // five seconds after the latest trigger. Both calls find ClosePoiTrigger by its name
            // string, so renaming that method requires updating these strings.
            CancelInvoke("ClosePoiTrigger");
            Invoke("ClosePoiTrigger", 5f);
        }

        private void ClosePoiTrigger()
        {
            uiPoiTrigger.SetActive(false);
            uiPoiNewPlace.SetActive(false);
        }

        public void MiniMapToggle(bool setValue)
        {
            uiMiniMapBg.SetActive(setValue);
            uiSeasonBg.SetActive(setValue);
        }

        #endregion

    #region BUILD HERE

        public void BuildHereUiToggle(bool toggle)
        {
            _uiBuildHereWindow.SetActive(toggle);
        }

    #endregion

    #region CRAFTING MENU

        /// <summary>
        /// Moves gamepad focus into the crafting list. The animator highlight on the last focused
        /// button is removed on every call, even for mouse users. Focus is set only when the core
        /// manager reports gamepad support and a gamepad is in use. It goes back to lastFocus if
        /// that button is still active, otherwise to the first crafting slot, so uiCraftingItems[0]
        /// must exist and carry a Button.
        /// </summary>
        private void SelectFirstCraftingItem()
        {
            if (lastFocus != null )
            {
                if(lastFocus.gameObject.activeSelf)
                {
                    lastFocus.GetComponent<UiButtonAnimator>()?.UiUnselect();
                }
            }
            if (!CoreManager.Instance.GetGamePadActive)
            {
                return;
            }
            
            if (!GamepadPlatformSetter.UsingGamepad)
            {
                return;
            }
    
            // Clearing the selection first makes the following Select a real change even when
            // lastFocus is already the selected object, since the event system ignores selecting
            // the object it already holds.
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
            
            if (lastFocus != null)
            {
                if (lastFocus.gameObject.activeSelf)
                {
                    lastFocus.Select();
                }
                else
                {
                    uiCraftingItems[0].GetComponent<Button>().Select();
                }
            }
            else
            {
                uiCraftingItems[0].GetComponent<Button>().Select();
            }
        }

        /// <summary>
        /// Runs as a crafting button gains focus, so SelectFirstCraftingItem can return to that
        /// same button later.
        /// </summary>
        public void SelectCraftingItem(Button craftingItem)
        {
            lastFocus = craftingItem;
        }
        
        /// <summary>
        /// Both opening and closing hide the output window and the details panel. On opening, the
        /// output background highlight is enabled only for gamepad play, and lastFocus is cleared
        /// so the first crafting slot receives focus.
        /// </summary>
        public void CraftingMenuToggle(bool toggle)
        {
            uiCraftingWindow.SetActive(toggle);
            uiCraftingOutputWindow.SetActive(false);
            CraftingCloseDetails();
            if (toggle)
            {
                audioCreationMode.Play();
                //if gamepad then do toggle on the focus 
                uiCraftingOutputWindowBackgroundSelection.enabled = GamepadPlatformSetter.UsingGamepad;
                lastFocus = null;
                SelectFirstCraftingItem();
            }
        }
        
        /// <summary>
        /// Sets the recipes listed for a prop. Items without a pledge mark are always listed.
        /// Pledge items are listed when the backer's pledge compares at least as high as the
        /// item's, except that a backer on SurveyMultiTool sees only the pledge item whose data id
        /// is 306. The order of the filtered list fixes which crafting slot shows which item.
        /// </summary>
        public void CraftingUpdateItemList(ItemData[] itemsToList, string propName)
        {
            uiCraftingPropName = propName;
            uiCraftingTempItemsList = new ItemData[itemsToList.Length];
            uiCraftingTempItemsList = itemsToList;
            uiCraftingMenuText.text = uiCraftingPropName;
            tempCraftingList = new List<ItemData>();
            for (int i = 0; i < uiCraftingTempItemsList.Length; i++)
            {
                if (uiCraftingTempItemsList[i].IsKickStarterPledge)
                {
                    if (KSManager.Instance.GetBackerPledge != KickStarterPledge.SurveyMultiTool)
                    {
                        if (KSManager.Instance.GetBackerPledge >= uiCraftingTempItemsList[i].GetKickStarterPledge)
                        {
                            tempCraftingList.Add(uiCraftingTempItemsList[i]);
                        }
                    }
                    else
                    {
                        if (uiCraftingTempItemsList[i].GetItemDataId == 306)
                        {
                            tempCraftingList.Add(uiCraftingTempItemsList[i]); 
                        }
                    }
                }
                else
                {
                    tempCraftingList.Add(uiCraftingTempItemsList[i]);
                }
            }
            // The kept items are copied into an array of exact length, so every later loop over
            // uiCraftingTempItemsList sees only items that passed the filter.
            uiCraftingTempItemsList = new ItemData[tempCraftingList.Count];
            for (int i = 0; i < tempCraftingList.Count; i++)
            {
                uiCraftingTempItemsList[i] = tempCraftingList[i];
            }
            
            // All type buttons are hidden, then button 0 is shown whatever the list holds.
            for (int a = 0; a < uiCraftingItemTypesBtns.Length; a++)
            {
                uiCraftingItemTypesBtns[a].SetActive(false);
            }
            uiCraftingItemTypesBtns[0].SetActive(true);
            // Button b, for b from 1 to 16, is shown when some listed item's type value equals b -
            // 1; an item of type 2 shows button 3. A button already on is skipped, so a later item
            // of another type can't hide it again. uiCraftingItemTypesBtns needs at least 17
            // entries.
            for (int a = 0; a < uiCraftingTempItemsList.Length; a++)
            {
                for (int b = 0; b < 17; b++)
                {
                    if (b != 0)
                    {
                        if (!uiCraftingItemTypesBtns[b].activeSelf)
                        {
                            uiCraftingItemTypesBtns[b].SetActive((int)uiCraftingTempItemsList[a].GetItemType == b-1);
                        }
                    }
                }
            }

            // Every slot is hidden and renamed before the handlers are filled, so slots past the
            // end of the list stay hidden. Handler i fills slot i, so both arrays need at least as
            // many entries as the filtered list.
            for (int i = 0; i < uiCraftingItems.Length; i++)
            {
                uiCraftingItems[i].name = "CraftingItem";
                uiCraftingItems[i].SetActive(false);
            }
            
            for (int i = 0; i < uiCraftingTempItemsList.Length; i++)
            {
                uiCraftingHandlers[i].SetupItem(uiCraftingTempItemsList[i]);
            }
            // 99 makes CraftingSubMenuToggle show every listed item, so the menu opens on the full
            // list.
            CraftingSubMenuToggle(99);
        }

        /// <summary>
        /// Shows the slots of one item type, or every listed item when subMenuId is 99. Slot i
        /// always holds uiCraftingTempItemsList[i], so filtering just toggles slots in place. The
        /// header then gives the prop name followed by the localized type, keyed by
        /// localizationItemTypeName plus the ItemType name.
        /// </summary>
        public void CraftingSubMenuToggle(int subMenuId)
        {
            for (int i = 0; i < uiCraftingItems.Length; i++)
            {
                uiCraftingItems[i].name = "CraftingItem";
                uiCraftingItems[i].SetActive(false);
            }
            
            if (subMenuId == 99)
            {
                for (int i = 0; i < uiCraftingTempItemsList.Length; i++)
                {
                    uiCraftingItems[i].SetActive(true);
                }
                uiCraftingMenuText.text = uiCraftingPropName + " (" + Language_GetTextById("allItems") + ")";
                return;
            }
            for (int i = 0; i < uiCraftingTempItemsList.Length; i++)
            {
                if ((int)uiCraftingTempItemsList[i].GetItemType == subMenuId)
                {
                    uiCraftingItems[i].SetActive(true);
                }
            }
            uiCraftingMenuText.text = uiCraftingPropName + " (" + Language_GetTextById(localizationItemTypeName + ((ItemType)subMenuId).ToString()) + ")";
        }

        /// <summary>
        /// Builds the description in a fixed order: demo warning, skill requirement, item
        /// description, meal note, and then the required-item rows for a single unit. The text is
        /// emptied first because each of these steps appends to it.
        /// </summary>
        public void CraftingShowDetails(ItemData item)
        {
            uiCraftingReqItemsWindow.SetActive(true);
            uiCraftingItemDescription.text = "";

            // The warning appears only in demo builds, and only for items flagged as unavailable
            // there.
            if (IsGameDemo)
            {
                if(item.GetDemoUnavailable)
                {
                    uiCraftingItemDescription.text += "<color=red>" + Language_GetTextById("demoUnavailable") + "</color>\n\n";
                }
            }

            CraftingCheck_RequiredSkillLevel(item);
            uiCraftingItemDescription.text += Language_GetItemDescription(item.GetLocalizationNameId);
            if (item.IsMealTrigger)
            {
                uiCraftingItemDescription.text += "\n" + Language_GetTextById("mealTrigger");
            }
            CraftingCheck_RequiredItems(item, 1);
            // onlyOnce is left false, so tip 9 opens every time details are shown.
            TutorialSystem.Instance.OpenTutorial(9);
        }

        /// <summary>
        /// Returns true when the recipe needs no skill level (0 or below). Otherwise, with
        /// checkOnly, it returns whether the player's level in the required skill reaches the
        /// requirement: with 3 required and level 2 it returns false. Without checkOnly it appends
        /// the requirement line in the confirm or featured colour and returns true regardless, so
        /// only the checkOnly form tests the player.
        /// </summary>
        public bool CraftingCheck_RequiredSkillLevel(ItemData itemToCreate, bool checkOnly = false)
        {
            int levelRequired = itemToCreate.GetRequirementsToCraft.SkillLevelRequired;
            if (levelRequired > 0)
            {
                int skillPosition = (int)itemToCreate.GetRequirementsToCraft.SkillRequired;
                // The skill's enum value is used as the index into the player's skill level list.
                int skillLevel = GameManager.Instance.GetPlayerCharacterData.GetSkillListLevel[skillPosition];
                bool canCraft = (levelRequired <= skillLevel);
                if (checkOnly)
                {
                    return canCraft;
                }

                uiCraftingItemDescription.text += Language_GetTextById("requiredSkill") + ": ";
                // The colour text is followed by the skill name and level and then closed with the
                // </color> appended below.
                uiCraftingItemDescription.text += canCraft  ? GameManager.Instance.GetChatConfirmColor  : GameManager.Instance.GetChatFeaturedColor;
                uiCraftingItemDescription.text += Language_GetTextById(uiSkillTxtName + skillPosition.ToString()) + " [ " + levelRequired.ToString() + " ] </color>";
                uiCraftingItemDescription.text += "\n\n";
            }

            return true;
        }

        /// <summary>
        /// Counts each required item in the player's inventory and in every created storage;
        /// totalQty scales each requirement, so 3 per unit with totalQty 2 needs 6. With checkOnly
        /// it returns 0 at the first requirement neither source meets and 1 once all are met.
        /// Without checkOnly it draws one row per requirement and always returns 1.
        /// </summary>
        public int CraftingCheck_RequiredItems(ItemData itemToCreate, int totalQty, bool checkOnly = false)
        {
            // Only drawing mode hides the old rows and storage icons, so a checkOnly call leaves
            // the open panel as it was.
            if (!checkOnly)
            {
                for (int i = 0; i < uiCraftingReqItemsObj.Length; i++)
                {
                    uiCraftingReqItemsObj[i].gameObject.SetActive(false);

                }

                foreach (var item in _uiCraftingReqItemsFromStorageIcon)
                {
                    item.SetActive(false);
                }
            }

            int reqsItemsLength = itemToCreate.GetRequirementsToCraft.RequiredItems.Length;
            for (int i = 0; i < reqsItemsLength; i++)
            {
                //  got required item search
                ItemData itemReq = itemToCreate.GetRequirementsToCraft.RequiredItems[i].TheItem;
                //  got req qty multiply by req qty
                int qtyReq = (itemToCreate.GetRequirementsToCraft.RequiredItems[i].Quantity) * totalQty;
                //  search for quantity in player inventory
                int qtyTotalReq = 0; 
                List<ItemSaveData> pisd = GameManager.Instance.GetPlayerCharacterData.GetItemsInventory.FindAll(itemInInventory => itemReq.GetItemDataId == itemInInventory.GetItemDataId);
                bool reqInPlInventory = false;
                bool reqInStorages = false;
 
                // The total is the sum of all matching stacks: stacks of 2 and 3 give 5.
                // reqInPlInventory holds only when carried items alone meet the need.
                if (pisd.Count > 0)
                {
                    qtyTotalReq = pisd[0].GetQuantity;
                    if (pisd.Count > 1)
                    {
                        qtyTotalReq = 0;
                        foreach (var stack in pisd)
                        {
                            qtyTotalReq += stack.GetQuantity;
                        }
                    }
                    
                    reqInPlInventory = qtyTotalReq >= qtyReq;
                }

                // Storage stacks are added to the same running total. reqInStorages is tested only
                // while a storage stack is added, so it stays false when no storage holds the
                // item, and turns true once carried plus stored reaches the need. With 5 carried,
                // 6 needed and a chest holding 4, the total becomes 9 and the row turns green.
                List<PropSaveData> listPsd = GameManager.Instance.GetSavedDataWorld.GetListOfStoragesCreated;
                for (int a = 0; a < listPsd.Count; a++)
                {
                    foreach (ItemSaveData lisd in listPsd[a].GetStorageItemList.FindAll(w => itemReq.GetItemDataId == w.GetItemDataId))
                    {
                        qtyTotalReq += lisd.GetQuantity;
                        if (qtyTotalReq >= qtyReq)
                        {
                            reqInStorages = true;
                        }
                    }
                }
                if (checkOnly)
                {
                    if (!reqInPlInventory && !reqInStorages)
                    {
                        return 0;
                    }
                    continue;
                }
                
                // Row i needs matching entries in the storage icon, row, name, quantity and
                // picture arrays.
                _uiCraftingReqItemsFromStorageIcon[i].SetActive(reqInStorages);
                
                uiCraftingReqItemsObj[i].color = reqInPlInventory || reqInStorages
                    ? Color.green
                    : Color.grey;
                
                uiCraftingReqItemsObj[i].gameObject.SetActive(true);
                uiCraftingReqItemsName[i].text = Language_GetItemName(itemReq.GetLocalizationNameId, itemReq.IsSuperSeed);
                // The label gives the need and then the total found, so the example above reads "6
                // (9)".
                uiCraftingReqItemsQty[i].text = qtyReq + " (" + qtyTotalReq +")";
                uiCraftingReqItemsPic[i].sprite = itemReq.GetPicture;
            }

            return 1;
        }
 
        public void CraftingCloseDetails()
        {
            uiCraftingReqItemsWindow.SetActive(false);
        }

        public void CraftingToggleWarningItemsReq(bool toggle)
        {
            uiCraftingItemWarning.SetActive(toggle);
        }

        /// <summary>
        /// An outputAmount of 0 is logged and leaves the output window as it was. A per-unit output
        /// above 1 shows the extra line with the given numbers, so arguments 4, 3 and 12 end it
        /// with "4 items (3 =&gt; 12)"; otherwise that line is hidden and cleared. The total field
        /// always shows outputAmount.
        /// </summary>
        public void CraftingOutputSet(ItemData item, int outPutPerUnit, int qtyReal, int outputAmount)
        {
            if (outputAmount == 0)
            {
                Debug.LogError("ERROR: wrong output for crafting item");
                return;
            }
            uiCraftingOutputWindow.SetActive(true);
            uiCraftingOutputImg.sprite = item.GetPicture;
            uiCraftingOutputName.text = Language_GetItemName(item.GetLocalizationNameId, item.IsSuperSeed);
            if (outPutPerUnit > 1)
            {
                uiCraftingOutputField.SetActive(true);
                uiCraftingOutputQtyReal.text = Language_GetTextById("eachCreationCanCreate") + ":\n " + outPutPerUnit + " " + 
                                               Language_GetTextById("items") +  " (" + qtyReal + " => " + outputAmount + ")";

            }
            else
            {
                uiCraftingOutputField.SetActive(false);
                uiCraftingOutputQtyReal.text = "";
            }
            uiCraftingOutputQtyTotal.text = outputAmount.ToString();
        }

        public void CraftingOutputToggle(bool active)
        {
            uiCraftingOutputWindow.SetActive(active);
        }

    #endregion

    #region CreationOptions

        /// <summary>
        /// The last opened creation sub menu is reopened on every call, closing included, so the
        /// panel returns to the same tab. Exactly one of the inside and outside property windows is
        /// shown, chosen by whether the current creation region is CantBuild.
        /// </summary>
        public void CreationMenuToggle(bool toggle)
        {
            uiCreationWindow.SetActive(toggle);
            if (toggle)
            {
                audioCreationMode.Play();
            }

            CreationSubMenuOpen(lastUiCreationMenuId);
            uiCreationInsidePropertyWindow.SetActive(GameManager.Instance.GetCreationRegion != CreationRegion.CantBuild);
            uiCreationOutsidePropertyWindow.SetActive(GameManager.Instance.GetCreationRegion == CreationRegion.CantBuild);
            
        }
        
        /// <summary>
        /// Disables every sub menu, then enables the chosen one and points the scroll view at its
        /// content, so id must be a valid index into uiCreationDataList. The id is stored for
        /// CreationMenuToggle. For id 9 the DLC buy panel shows while the park DLC is not enabled,
        /// and for any other id it is hidden.
        /// </summary>
        public void CreationSubMenuOpen(int id)
        {
            for (int i = 0; i < uiCreationDataList.Length; i++)
            {
                uiCreationDataList[i].DisableMenu();
            }
            lastUiCreationMenuId = id;
            uiCreationMenuText.text = Language_GetTextById("creationMenu_" + lastUiCreationMenuId);
            uiCreationScrollRect.content = uiCreationDataList[lastUiCreationMenuId].GetUiContentWindow.GetComponent<RectTransform>();
            uiCreationDataList[id].EnableMenu();
            if (id == 9)
            {
                _uiDlcBuyPanel.SetActive(!CoreManager.Instance.IsParkDlcEnabled);
            }
            else
            {
                _uiDlcBuyPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Returns true only when every listed skill requirement is met; an empty list returns true
        /// since 0 &gt;= 0. Without checkOnly it also appends a header, one coloured entry per
        /// skill and a blank line after the last. The header appears only when there are skills.
        /// </summary>
        public bool CreationCheck_RequiredSkillLevel(CreationData creationData, bool checkOnly = false)
        {
            if (creationData.GetSkillsRequired.Length != 0)
            {
                if (!checkOnly)
                {
                    uiCreationItemDescription.text += Language_GetTextById("requiredSkill") + ": ";
                }
            }

            int validSkills = 0;
            
            for (int i = 0; i < creationData.GetSkillsRequired.Length; i++)
            {
                CreationDataSkills cds =  creationData.GetSkillsRequired[i];
                int skillLevel = GameManager.Instance.GetPlayerCharacterData.GetSkillListLevel[(int)cds.Skill];

                if (cds.LevelReq <= skillLevel)
                {
                    validSkills++;
                }

                if (!checkOnly)
                {
                    uiCreationItemDescription.text += cds.LevelReq <= skillLevel  ? GameManager.Instance.GetChatConfirmColor  : GameManager.Instance.GetChatFeaturedColor;
                    uiCreationItemDescription.text += Language_GetTextById(uiSkillTxtName + ((int)cds.Skill).ToString()) + " [ " + cds.LevelReq.ToString() + " ] </color>";
                    if (i == creationData.GetSkillsRequired.Length -1)
                    {
                        uiCreationItemDescription.text += "\n\n";
                    }
                }
            }
            
            return validSkills >= creationData.GetSkillsRequired.Length;
            
        }
        
        /// <summary>
        /// Counts the inventory and storages as CraftingCheck_RequiredItems does, but never stops
        /// early. It counts the requirements met, where either source check is enough, and returns
        /// true only when all are met, which includes an empty list. It shows no storage icon, and
        /// checkOnly leaves the rows untouched.
        /// </summary>
        public bool CreationCheck_RequiredItems(CreationData creationData, int totalQty, bool checkOnly = false)
        {
            if (!checkOnly)
            {
                for (int i = 0; i < uiCreationReqItemsObj.Length; i++)
                {
                    uiCreationReqItemsObj[i].gameObject.SetActive(false);

                }
            }
            
            int reqsItemsLength = creationData.GetItemsRequired.Length;
            int reqsAvailableItems = 0;
            for (int a = 0; a < reqsItemsLength; a++)
            {
                ItemDataQuantity itemData = creationData.GetItemsRequired[a];
                //  got req qty multiply by req qty
                int qtyReq = (itemData.Quantity) * totalQty;
                //  search for quantity in player inventory
                int qtyTotalReqInInvPlayer= 0;
                
                List<ItemSaveData> pisd =
                    GameManager.Instance.GetPlayerCharacterData.GetItemsInventory.FindAll(itemInInventory =>
                        itemData.TheItem.GetItemDataId == itemInInventory.GetItemDataId);
                
                bool reqInPlInventory = false;
                
                bool reqInStorages = false;
 
                if (pisd.Count > 0)
                {
                    qtyTotalReqInInvPlayer = pisd[0].GetQuantity;
                    if (pisd.Count > 1)
                    {
                        qtyTotalReqInInvPlayer = 0;
                        foreach (var stack in pisd)
                        {
                            qtyTotalReqInInvPlayer += stack.GetQuantity;
                        }
                    }
                    
                    reqInPlInventory = qtyTotalReqInInvPlayer >= qtyReq;
                }

                List<PropSaveData> listPsd = GameManager.Instance.GetSavedDataWorld.GetListOfStoragesCreated;
                for (int i = 0; i < listPsd.Count; i++)
                {
                    foreach (ItemSaveData lisd in
                        listPsd[i].GetStorageItemList.FindAll(w => 
                            itemData.TheItem.GetItemDataId == w.GetItemDataId))
                    {
                        qtyTotalReqInInvPlayer += lisd.GetQuantity;
                        if (qtyTotalReqInInvPlayer >= qtyReq)
                        {
                            reqInStorages = true;
                        }
                    }
                }

                if(reqInPlInventory || reqInStorages)
                {
                    reqsAvailableItems++;
                }

                if (checkOnly)
                {
                    continue;
                }
                
                uiCreationReqItemsObj[a].color = reqInPlInventory || reqInStorages
                    ? Color.green
                    : Color.grey;
                uiCreationReqItemsObj[a].gameObject.SetActive(true);
                uiCreationReqItemsName[a].text = Language_GetItemName(itemData.TheItem.GetLocalizationNameId, itemData.TheItem.IsSuperSeed);
                // As in the crafting rows, this shows the need and then the combined carried and
                // stored total.
                uiCreationReqItemsQty[a].text = qtyReq + " (" + qtyTotalReqInInvPlayer +")";
                uiCreationReqItemsPic[a].sprite = itemData.TheItem.GetPicture;
            }

            return reqsAvailableItems >= reqsItemsLength;
        }
        #endregion
    }
}
