/*
 * Builds and wires the HUD at startup. Start first reads uiCalendarDays from GameManager, because
 * the catalogue, wedding and calendar button loops are sized by it. It then instantiates pooled
 * prefab buttons for messages, quests, pinned quests, inventory, shop, storage, trade and
 * vehicles, keeping each one's components in parallel arrays. Next it creates one creation button
 * per CreationData, grouped by menu type and linked to a preview object found by name under
 * uiCreationPreVizParent, and finally hides most windows so only the HUD and quick slots are
 * visible. OnEnable and OnDisable add and remove the same four handlers in matching pairs.
 */
using GamepadWindow = MyScripts.GameCore.GamepadWindow;
using MyScripts.GameCore;
using MyScripts.GameCore.LanguageSystem;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Player;
using MyScripts.GameDesign.Quests;


using Cinemachine;

using Rewired;
using Rewired.Integration.UnityUI;
using Rewired.UI.ControlMapper;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

using TMPro;
using MyScripts.GameDesign.Creations;
using MyScripts.GameDesign.Ui.Dragging;

using MyScripts.KickStarter;

namespace MyScripts.GameDesign.Ui
{
    /// <summary>
    /// Manages modifying the PlayerHUD and all the menu windows and their logic
    /// </summary>
    public partial class PlayerHud : JokerBehaviour
    {
        /// <summary>
        /// True while the HUD canvas parent is active; Start turns it on.
        /// </summary>
        public bool IsMainHudOn
        {
            get { return uiCanvasParent.activeSelf; }
        }
        public UiItemHandler[] UIShopInventoryHandlers
        {
            get { return uiShopInventoryHandlers; }
        }
        public UiShopStaffHandler[] UIShopChestHandlers
        {
            get { return uiShopStaffHandlers; }
        }
        public Image[] EquipedImg
        {
            get { return uiInventoryEquippedImg; }
        }
        public bool IsStorageChangeNameOpen
        {
            get { return _uiStorageEditWindow.activeSelf; }
        }
        public UiItemHandler[] UITradeInventoryHandlers
        {
            get { return uiTradeInventoryHandlers; }
        }
        public UiItemHandler[] UITradeChestHandlers
        {
            get { return uiTradeChestHandlers; }
        }
        public AudioSource GetAudioItemSelect
        {
            get { return audioItemSelect; }
        }
        public AudioSource GetAudioItemCantUse
        {
            get { return audioItemCantUse; }
        }
        public AudioSource GetAudioInventoryOpen
        {
            get { return audioInventoryOpen; }
        }
        public AudioSource GetAudioInventoryClose
        {
            get { return audioInventoryClose; }
        }
        public AudioSource GetAudioHighlight
        {
            get { return audioHighlight; }
        }
        public AudioSource GetAudioProPlaced
        {
            get { return audioProPlaced; }
        }
        public AudioSource GetAudioPhoto
        {
            get { return _audioPhoto; }
        }
        /// <summary>
        /// Set by QuestSelect, and null if the last selection was null or nothing has been selected
        /// yet.
        /// </summary>
        public QuestData GetLastSelectedQuest
        {
            get { return lastSelectedQuest; }
        }
        /// <summary>
        /// Shared name table. Chat indexes it by the CharacterIds value, and Start indexes it by
        /// position in the relationship card list.
        /// </summary>
        public string[] GetCharactersNames
        {
            get { return charactersNames; }
        }

        /// <summary>
        /// Runs in dependency order: the day count comes first, each pool is created before the
        /// reset call that follows it, and the creation buttons are built before
        /// CreationSubMenuOpen is called.
        /// </summary>
        private void Start()
        {
            gamepadActions = new GamepadWindow.GamepadWindowActions();

            // Days per month sizes the three loops below, so a month of 30 days creates 30
            // catalogue, 30 wedding and 30 calendar buttons.
            uiCalendarDays = GameManager.Instance.GetDaysPerMonth;

            uiCanvasParent.SetActive(true);

            EndGameWindowToggle(false);

            _uiCatalogueHandlers = new UiCatalogueHandler[uiCalendarDays];
            for (int i = 0; i < uiCalendarDays; i++)
            {
                GameObject btn = Instantiate(_uiCatalogueBtnPrefab, _uiCatalogueParent);
                _uiCatalogueHandlers[i] = btn.GetComponent<UiCatalogueHandler>();
                // _catalogueItemsAvailable is indexed by the same loop, so it needs at least
                // uiCalendarDays entries.
                _uiCatalogueHandlers[i].SetupItem(this, _catalogueItemsAvailable[i]);
            }

            Banking_CloseAll(); // Close all banking windows

            Wedding_WindowToggle(false);
            Wedding_CalendarToggle(false);
            _uiWeddingCalendarHandlers = new UiCalendarHandler[uiCalendarDays];
            for (int i = 0; i < uiCalendarDays; i++)
            {
                GameObject btn = Instantiate(_uiWeddingBtnPrefab, _uiWeddingParent);
                // Buttons carry 1-based day numbers while the array is 0-based, so handler i holds
                // day i + 1.
                int day = i + 1;
                _uiWeddingCalendarHandlers[i] = btn.GetComponent<UiCalendarHandler>();
                _uiWeddingCalendarHandlers[i].SetupDay(this, day);
            }

            WorldMap_ZoomOut(); // Reset map zoom level to 0

            uiTransitionLoading.SetActive(false);

            FishingWindowsToggle(false);

            uiCalendarHandlers = new UiCalendarHandler[uiCalendarDays];
            for (int i = 0; i < uiCalendarDays; i++)
            {
                GameObject btn = Instantiate(uiCalendarBtnPrefab, uiCalendarParent);
                int day = i + 1;
                uiCalendarHandlers[i] = btn.GetComponent<UiCalendarHandler>();
                uiCalendarHandlers[i].SetupDay(this, day);
            }

            _calendarMonthCheck = false;

            #region HUD Buffers
            // uiBuffersAnimatorList matches uiBuffersList index for index, and every buff starts
            // hidden.
            uiBuffersAnimatorList = new Animator[uiBuffersList.Length];
            for (int i = 0; i < uiBuffersList.Length; i++)
            {
                uiBuffersAnimatorList[i] = uiBuffersList[i].GetComponent<Animator>();
                uiBuffersList[i].SetActive(false);
            }
            // Reset the time the buffs have before they end
            // That way they don't start with a fillAmount maxed
            for (int i = 0; i < uiBuffersImgToFillList.Length; i++)
            {
                uiBuffersImgToFillList[i].fillAmount = 0;
            }
            #endregion

            #region Player Inventory Variable Initialization
            #region Loading pop-up (Item Collected)
            // The item-collected popups are created once here and hidden.
            uiItemCollectedList = new UiItemHandler[uiItemCollectedMax];
            for (int i = 0; i < uiItemCollectedMax; i++)
            {
                GameObject go = Instantiate(uiItemCollectedPrefab, uiItemCollectedParent);
                uiItemCollectedList[i] = go.GetComponent<UiItemHandler>();
                go.SetActive(false);
            }
            #endregion

            #region Msgs to pop-up
            uiMsgToShowList = new Transform[uiMsgToShowMax];
            uiMsgToShowTextList = new TMPro.TextMeshProUGUI[uiMsgToShowMax];
            for (int i = 0; i < uiMsgToShowMax; i++)
            {
                GameObject go = Instantiate(uiMsgToShowPrefab, uiMsgToShowParent);
                uiMsgToShowList[i] = go.GetComponent<Transform>();
                // Each message slot uses the first TextMeshProUGUI found under its prefab.
                uiMsgToShowTextList[i] = uiMsgToShowList[i].GetComponentInChildren<TextMeshProUGUI>();
                go.SetActive(false);
            }
            #endregion
            #region Messages Loading
            uiMsgsHandlers = new UiMsgHandler[uiMsgsSlotsToCreate];
            uiMsgsButtons = new Button[uiMsgsSlotsToCreate];
            for (int i = 0; i < uiMsgsSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiMsgPrefab, uiMsgCreateParent);
                uiMsgsButtons[i] = go.GetComponent<Button>();
                // The UiMsgHandler is read from the same object as the Button.
                uiMsgsHandlers[i] = uiMsgsButtons[i].GetComponent<UiMsgHandler>();
            }
            MessagesUiReset();
            #endregion
            #region Quest Loading
            uiQuestButtonsTexts = new TextMeshProUGUI[uiQuestSlotsToCreate];
            uiQuestHandlers = new UiQuestHandler[uiQuestSlotsToCreate];
            uiQuestItems = new Button[uiQuestSlotsToCreate];
            for (int i = 0; i < uiQuestSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiQuestItemPrefab, uiQuestCreateParent);
                uiQuestItems[i] = go.GetComponent<Button>();
                uiQuestButtonsTexts[i] = uiQuestItems[i].GetComponentInChildren<TextMeshProUGUI>();
                uiQuestHandlers[i] = uiQuestItems[i].GetComponent<UiQuestHandler>();
            }
            QuestItemsReset();

            uiQuestPinedList = new UiQuestPined[10]; // There can only be up to 10 quests
            for (int i = 0; i < uiQuestPinedList.Length; i++)
            {
                // Stops after index 9, so at most ten slots are created even if the array size
                // above grows.
                if (i > 9)
                    break;

                // Pinned slots are created at the origin with no rotation under
                // uiQuestPinedParent, and they start hidden; QuestPinedSet activates them by
                // index.
                GameObject go = Instantiate(uiQuestPinedPrefab, Vector3.zero, Quaternion.identity, uiQuestPinedParent);
                go.SetActive(false);
                uiQuestPinedList[i] = go.GetComponent<UiQuestPined>();
            }
            // Sets the toggle and title texts for the starting filter state.
            QuestUpdateTextsToggle();
            #endregion

            #region Inventory Loading
            uiItemHandlers = new UiItemHandler[uiItemSlotsToCreate];
            uiInventoryItems = new Button[uiItemSlotsToCreate];
            for (int i = 0; i < uiItemSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiInventoryItemPrefab, uiItemCreateParent);
                uiInventoryItems[i] = go.GetComponent<Button>();
                uiItemHandlers[i] = uiInventoryItems[i].GetComponent<UiItemHandler>();
            }

            // Getting what the normal navigation is for the Delete Quantity
            _uiInventoryDropSliderNavigation = _uiInventoryDropSlider.navigation;

            // Add listeners to the Toggle to show or not the details of the selected Top Item
            _uiInventoryShowDetails.onValueChanged.AddListener(delegate (bool toggle)
            {
                // The toggle shows or hides the first child of the item details window.
                uiItemDetailsWindow.transform.GetChild(0).gameObject.SetActive(toggle);
            });

            GroupItemButtons(uiInventoryItems);
            InventoryItemsReset();
            #endregion

            #region Shop Inventory Loading
            // Each item pool is sized by uiItemSlotsToCreate. Shop and shop chest share
            // uiShopItemPrefab, both storage sides use uiStorageItemPrefab, and both trade sides
            // use uiTradeItemPrefab.
            uiShopInventoryHandlers = new UiItemHandler[uiItemSlotsToCreate];
            uiShopInventoryItems = new Button[uiItemSlotsToCreate];
            for (int i = 0; i < uiItemSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiShopItemPrefab, uiShopInventoryParent);
                uiShopInventoryItems[i] = go.GetComponent<Button>();
                uiShopInventoryHandlers[i] = uiShopInventoryItems[i].GetComponent<UiItemHandler>();
            }

            // Passes the popup its delete, drop, repair, equip, unequip and use buttons, in that
            // argument order.
            uiPopupManagementItem.Initialize(_uiInventoryDeleteItemBtn, _uiInventoryDropBtn, _uiInventoryRepairBtn.GetComponent<Button>(),
                uiItemDetailsData.EquipButton.GetComponent<Button>(), uiItemDetailsData.UnequipButton.GetComponent<Button>(),
                uiItemDetailsData.ButtonUse.GetComponent<Button>());

            uiShopOpenAnimator = uiShopOpenButton.GetComponent<Animator>();
            uiShopCloseAnimator = uiShopCloseButton.GetComponent<Animator>();

            _uiParkAttractionOpenAnimator = _uiParkAttractionOpenButton.GetComponent<Animator>();
            _uiParkAttractionCloseAnimator = _uiParkAttractionCloseButton.GetComponent<Animator>();

            GroupItemButtons(uiShopInventoryItems);
            #endregion

            #region Shoping Chest Loading
            uiShopChestHandlers = new UiItemHandler[uiItemSlotsToCreate];
            uiShopChestItems = new Button[uiItemSlotsToCreate];
            for (int i = 0; i < uiItemSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiShopItemPrefab, uiShopChestParent);
                uiShopChestItems[i] = go.GetComponent<Button>();
                uiShopChestHandlers[i] = uiShopChestItems[i].GetComponent<UiItemHandler>();
            }

            GroupItemButtons(uiShopChestItems);
            ShopItemsReset();
            #endregion

            #region Storage Chest Name Edit Window
            // Turns off the pop-up on the Start
            _uiStorageEditWindow.SetActive(false);
            #endregion

            #region Storage Chest Loading - Player Inventory Side
            uiStorageInventoryHandlers = new UiItemHandler[uiItemSlotsToCreate];
            uiStorageInventoryItems = new Button[uiItemSlotsToCreate];
            for (int i = 0; i < uiItemSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiStorageItemPrefab, uiStorageInventoryParent);
                uiStorageInventoryItems[i] = go.GetComponent<Button>();
                uiStorageInventoryHandlers[i] = uiStorageInventoryItems[i].GetComponent<UiItemHandler>();
            }

            GroupItemButtons(uiStorageInventoryItems);
            #endregion

            #region Storage Chest Loading - Storage Items Side
            uiStorageChestHandlers = new UiItemHandler[uiItemSlotsToCreate];
            uiStorageChestItems = new Button[uiItemSlotsToCreate];
            for (int i = 0; i < uiItemSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiStorageItemPrefab, uiStorageChestParent);
                uiStorageChestItems[i] = go.GetComponent<Button>();
                uiStorageChestHandlers[i] = uiStorageChestItems[i].GetComponent<UiItemHandler>();
            }

            GroupItemButtons(uiStorageChestItems);
            StorageItemsReset();
            #endregion

            #region Trading Inventory
            uiTradeInventoryHandlers = new UiItemHandler[uiItemSlotsToCreate];
            uiTradeInventoryItems = new Button[uiItemSlotsToCreate];
            for (int i = 0; i < uiItemSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiTradeItemPrefab, uiTradeInventoryParent);
                uiTradeInventoryItems[i] = go.GetComponent<Button>();
                uiTradeInventoryHandlers[i] = uiTradeInventoryItems[i].GetComponent<UiItemHandler>();
            }

            // The trade popup receives the sell and buy buttons, in that order.
            _uiPopupManagementTradeItem.Initialize(uiTradeSellButton.GetComponent<Button>(), uiTradeBuyButton.GetComponent<Button>());

            GroupItemButtons(uiTradeInventoryItems);
            #endregion

            #region Trading Chest
            uiTradeChestHandlers = new UiItemHandler[uiItemSlotsToCreate];
            uiTradeChestItems = new Button[uiItemSlotsToCreate];
            for (int i = 0; i < uiItemSlotsToCreate; i++)
            {
                GameObject go = Instantiate(uiTradeItemPrefab, uiTradeChestParent);
                uiTradeChestItems[i] = go.GetComponent<Button>();
                uiTradeChestHandlers[i] = uiTradeChestItems[i].GetComponent<UiItemHandler>();
            }

            GroupItemButtons(uiTradeChestItems);
            TradeItemsReset();
            #endregion

            #region Trading Vehicles
            // Exactly ten vehicle trade buttons are created, whatever the inspector settings.
            uiTradeVehicleHandlers = new UiVehicleTradeHandler[10];
            for (int i = 0; i < uiTradeVehicleHandlers.Length; i++)
            {
                GameObject go = Instantiate(uiTradeVehicleBtnPrefab, uiTradeVehicleListParent);
                uiTradeVehicleHandlers[i] = go.GetComponent<UiVehicleTradeHandler>();
            }
            #endregion
            #endregion

            #region Creation Data - Property Link
            // The player house gets its preview object by looking up the child of
            // uiCreationPreVizParent named after its linked prop id, so id 12 looks up "12".
            // Transform.Find returns null when no child matches, so that child has to exist.
            CreationData creationPropData = GameManager.Instance.GetPlayerHouseCreationData;
            Transform houseParent = uiCreationPreVizParent.Find(creationPropData.GetPropIdLinked.ToString()); // The linked property prop id with house prefab
            creationPropData.SetPreVizObj = houseParent.transform;
            #endregion

            #region Creation Variable Initialization
            uiCreationWindow.SetActive(false);
            uiCreationInsidePropertyWindow.SetActive(false);
            uiCreationOutsidePropertyWindow.SetActive(false);

            CreationData[] creationDataArray = GameManager.Instance.GetCreationDataObjsList;
            for (int i = 0; i < creationDataArray.Length; i++)
            {
                CreationData data = creationDataArray[i];

                // An entry marked as a pledge is skipped unless KSManager's pledge is
                // SurveyMultiTool or its enum value is at least the entry's. For example, a saved
                // pledge of 2 skips entries that need 3.
                if (data.IsKickStarterPledge && KSManager.Instance.GetBackerPledge != KickStarterPledge.SurveyMultiTool && (int)KSManager.Instance.GetBackerPledge < (int)data.GetKickStarterPledge)
                    continue; // We don't want to add anything that is not for this save file Pledge [Kickstarter]

                Transform currCreationParent;
                // Each menu type maps to a fixed index in uiCreationDataList from 0 to 9, so the
                // list needs ten entries in this order. Any other type falls back to index 0.
                switch (data.GetMainTypeMenu)
                {
                    case CreationMainType.Workstations:
                        currCreationParent = uiCreationDataList[0].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Resources:
                        currCreationParent = uiCreationDataList[1].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Farming:
                        currCreationParent = uiCreationDataList[2].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Decoration:
                        currCreationParent = uiCreationDataList[3].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Shops:
                        currCreationParent = uiCreationDataList[4].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Staff:
                        currCreationParent = uiCreationDataList[5].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Vehicles:
                        currCreationParent = uiCreationDataList[6].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Essentials:
                        currCreationParent = uiCreationDataList[7].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Pets:
                        currCreationParent = uiCreationDataList[8].GetUiContentWindow.transform;
                        break;
                    case CreationMainType.Park:
                        currCreationParent = uiCreationDataList[9].GetUiContentWindow.transform;
                        break;
                    default:
                        currCreationParent = uiCreationDataList[0].GetUiContentWindow.transform;
                        break;
                }

                Transform btnParent = currCreationParent;

                // Outside-only properties
                if (data.IsOutsidePropertyOnly)
                {
                    // Outside-only entries go under the outside-property parent instead of their
                    // menu tab.
                    btnParent = _uiCreationOutsidePropertyParent;
                }

                GameObject go = Instantiate(uiCreationButtonPrefab, btnParent);
                // The button is named after the linked prop id, so every entry with id -1 gets the
                // same name.
                go.name = "Ui-Creation-" + data.GetPropIdLinked;
                UiCreationSelectHandler handler = go.GetComponent<UiCreationSelectHandler>();

                // Id -1 means no prop link. The preview is then found by the animal, pet or
                // vehicle data asset's name, checked in that order.
                if (data.GetPropIdLinked == -1) // Specific cases
                {
                    if (data.GetAnimalData != null)
                    {
                        Transform preVizObj = uiCreationPreVizParent.Find(data.GetAnimalData.name);

                        if (preVizObj == null)
                        {
                            // A missing preview destroys the new button and moves on to the next
                            // entry, so the menu only holds entries with a preview.
                            Debug.LogError("ERROR: Animal pre viz '" + data.GetAnimalData.name + "' for creation data not found in PlayerHud");
                            Destroy(go);
                            continue;
                        }

                        handler.SetData(data, preVizObj);
                    }
                    else if (data.GetPetData != null)
                    {
                        Transform preVizObj = uiCreationPreVizParent.Find(data.GetPetData.name);

                        if (preVizObj == null)
                        {
                            Debug.LogError("ERROR: Pet pre viz '" + data.GetPetData.name + "' for creation data not found in PlayerHud");
                            Destroy(go);
                            continue;
                        }

                        handler.SetData(data, preVizObj);
                    }
                    else if (data.GetVehicleData != null)
                    {
                        Transform preVizObj = uiCreationPreVizParent.Find(data.GetVehicleData.name);

                        if (preVizObj == null)
                        {
                            Debug.LogError("ERROR: Vehicle pre viz '" + data.GetVehicleData.name + "' for creation data not found in PlayerHud");
                            Destroy(go);
                            continue;
                        }

                        handler.SetData(data, preVizObj);
                    }
                    else
                    {
                        Debug.LogError("PlayerHud ERROR: no link or prefab found for CreationData.");
                        // With no data of any kind the button is destroyed. No continue is needed
                        // because nothing else follows in the loop body.
                        Destroy(go);
                    }
                }
                else
                {
                    // Linked props find their preview by the prop id as text, as the house lookup
                    // above does.
                    Transform preVizObj = uiCreationPreVizParent.Find(data.GetPropIdLinked.ToString());

                    if (preVizObj == null)
                    {
                        Debug.LogError("ERROR: Prop pre viz '" + data.GetPropIdLinked + "' for creation data not found in PlayerHud.cs");
                        Destroy(go);
                        continue;
                    }

                    handler.SetData(data, preVizObj);
                }
            }
            #endregion

            #region Crafting Variable Initialization
            // Crafting handlers are read from the existing uiCraftingItems, one per item at the
            // same index.
            uiCraftingHandlers = new UiCraftingHandler[uiCraftingItems.Length];
            for (int i = 0; i < uiCraftingItems.Length; i++)
            {
                uiCraftingHandlers[i] = uiCraftingItems[i].GetComponent<UiCraftingHandler>();
            }

            uiCraftingOutputWindowBackgroundSelection = uiCraftingOutputWindow.GetComponent<UIBackgroundSelection>();
            #endregion

            // Turn off UIs
            uiPlayerHudWindow.SetActive(true);
            // Only the player HUD and quick slots stay visible; every window listed below starts
            // closed.
            uiQuickSlotsWindow.SetActive(true);
            uiPlayerMenusWindow.SetActive(false);
            uiQuestsWindow.SetActive(false);
            uiStatsWindow.SetActive(false);
            uiInventoryWindow.SetActive(false);
            uiSkillsWindow.SetActive(false);
            uiMessagesWindow.SetActive(false);
            uiMapWindow.SetActive(false);

            #region Processing Calendar
            uiCalendarWindow.SetActive(false);
            #endregion

            uiDiaryWindow.SetActive(false);

            #region Processing NPC Cards
            uiRelationshipsWindow.SetActive(false);

            #endregion

            uiFinanceWindow.SetActive(false);

            _uiStaffWindow.SetActive(false);

            _uiCatalogueWindow.SetActive(false);

            #region Processing ChatWindows
            uiChatWindow.SetActive(false);
            uiChatNpcWindow.SetActive(false);
            // The avatar's Image is kept here so ChatNpcCharacterName can set its sprite.
            uiChatNpcAvatarImg = uiChatNpcAvatar.GetComponent<Image>();

            uiChatAnswerWindow.SetActive(false);
            uiChatRelationshipWindow.SetActive(false);
            uiChatOptionsWindow.SetActive(false);

            uiInteractWindow.SetActive(false);
            #endregion

            uiSleepingWindow.SetActive(false);

            #region Processing Crafting
            uiCraftingWindow.SetActive(false);
            CraftingCloseDetails();
            uiCraftingOutputWindow.SetActive(false);
            uiCreationReqItemsWindow.SetActive(false);
            #endregion

            uiNpcDetailWindow.SetActive(false);

            #region Processing Storage
            uiStorageWindow.SetActive(false);
            #endregion

            #region Processing Trading
            uiTradeWindow.SetActive(false);
            #endregion

            _uiVehicleHudWindow.SetActive(false);
            uiAnimalOptionsWindow.SetActive(false);
            uiAnimalDetailsWindow.SetActive(false);
            uiAnimalEditNameWindow.SetActive(false);
            uiAnimalSellWindow.SetActive(false);
            uiPetOptionsWindow.SetActive(false);
            uiPetDetailsWindow.SetActive(false);
            uiPetEditNameWindow.SetActive(false);
            uiPetSellWindow.SetActive(false);
            uiShopWindow.SetActive(false);
            _uiParkAttractionWindow.SetActive(false);
            uiSailingWindow.SetActive(false);

            _uiPedestalWindow.SetActive(false);

            _uiRotateInstruction.SetActive(false);

            CreationSubMenuOpen(0); // Defaults to Workstations

            // Quick Slots Turn off/Close
            for (int i = 0; i < uiItemQuickSlots.Length; i++)
            {
                // Quick slot images start disabled, their borders take the no-item color and their
                // resource bars are hidden.
                uiItemQuickSlots[i].enabled = false;
            }
            // Make Quick Slots Borders transparent [Can't change all in inspector because they don't inherit 'Image] ref
            for (int i = 0; i < uiQuickSlotsBorder.Length; i++)
            {
                uiQuickSlotsBorder[i].color = uiQuickBarNoItemColor;
            }
            // Turn off Res frames
            for (int i = 0; i < uiQuickSlotsResBar.Length; i++)
            {
                uiQuickSlotsResBar[i].SetActive(false);
            }

            for (int i = 0; i < uiNpcRelationshipsList.Length; i++)
            {
                uiNpcRelationshipsList[i].ToggleNpcCover(true);
                // Each relationship card starts covered, with 0 and the name at the same index in
                // charactersNames, so charactersNames must be at least as long as
                // uiNpcRelationshipsList.
                uiNpcRelationshipsList[i].SetNpcInformation(0, charactersNames[i]);
            }

            Staff_PrepareStaffDropdown();

            Invoke("Catalogue_Setup", 1f); // (delay to make sure GameManager has loaded)
            // QuestReadPinedIcons is delayed by one second as well; Start has already created the
            // pinned slots it reads.
            Invoke("QuestReadPinedIcons", 1f);
        }

        private void OnEnable()
        {
            // Each handler added here is removed in OnDisable, so a disabled HUD receives no game
            // state, day, gamepad or platform events.
            GameManager.OnGameStateChange += OnGameStateChanged;
            // CalendarDailyCheck runs on every day that passes while the HUD is enabled.
            GameManager.OnDayPassed += CalendarDailyCheck;

            UiGamePadHelper.OnUsingGamepadChange += OnGamepadChange;

            GamepadPlatformSetter.OnGamepadPlatformChanged += Staff_ShowAllFireButton;
        }

        private void OnDisable()
        {
            GameManager.OnGameStateChange -= OnGameStateChanged;
            GameManager.OnDayPassed -= CalendarDailyCheck;

            UiGamePadHelper.OnUsingGamepadChange -= OnGamepadChange;

            GamepadPlatformSetter.OnGamepadPlatformChanged -= Staff_ShowAllFireButton;
        }
    }
}
