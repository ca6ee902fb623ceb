/*
 * Opens, closes and wires up the player's HUD windows in response to game-state changes, and runs
 * the fades, scrollbars, catalogue, banking and wedding-calendar panels that other code calls
 * into. On each state change OnGameStateChanged first calls OnGameStateInputsHandle, which wipes
 * and rebinds the gamepad button events. It then usually calls CloseAllPlayerMenus before showing
 * exactly the windows that state needs. OnGamepadChange reacts to switching input devices by
 * re-selecting the first element in the open window. The fade coroutines share moveLoadColorAlpha,
 * so RevivePlayerFadeOut continues from the alpha that RevivePlayerFadeIn left behind.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facepunch.Steamworks;
using MyScripts.GameCore;
using MyScripts.GameDesign.Animals;
using MyScripts.GameDesign.Buildings;
using MyScripts.GameDesign.Chats;
using MyScripts.GameDesign.Crafting;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Maps;
using MyScripts.GameDesign.Objects;
using MyScripts.GameDesign.Player;
using MyScripts.MyWorldMap;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Image = UnityEngine.UI.Image;
using Slider = UnityEngine.UI.Slider;
using Toggle = UnityEngine.UI.Toggle;

namespace MyScripts.GameDesign.Ui
{
    public partial class PlayerHud : JokerBehaviour
    {
        /// <summary>
        /// Runs on every game-state change and shows the windows for the new state. Inputs are
        /// rebound first, so the gamepad handlers always match the state being set up below. Most
        /// menu states follow the same pattern: close everything, show the uiPlayerMenusWindow
        /// frame, then show the one window for that state. States not listed fall through to
        /// default and leave the UI untouched.
        /// </summary>
        private void OnGameStateChanged()
        {
            OnGameStateInputsHandle();
            // The creation rotate hint is hidden on every transition, whatever the new state.
            CreationRotateInstructionToggle(false);

            switch (GameManager.Instance.GetGameState)
            {
                case GameState.InGamePaused:
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(false);
                    _mainMenu.PauseGameToggle(true);
                    break;
                case GameState.Playing:
                    lastSavedItemSelected = null; //Always select first item in inventory
                    _lastItemSelectedInv = null;
                    // Clearing the remembered quest and item-detail selections means the next time
                    // any menu opens, it starts from its first entry rather than a stale one.
                    lastSelectedQuest = null;
                    _lastItemDetails = null;
                    CloseAllPlayerMenus();
                    uiPlayerHudWindow.SetActive(true);
                    uiQuickSlotsWindow.SetActive(true);
                    _mainMenu.PauseGameToggle(false);
                    uiItemDetailsWindow.SetActive(false);
                    uiSleepingWindow.SetActive(false);
                    uiStorageDetailsWindow.SetActive(false);
                    uiPromptToDeleteItem.SetActive(false);
                    ChatOptionsWindowToggle(false);
                    AnimalOptionsWindowToggle(false);
                    PetOptionsWindowToggle(false);
                    break;
                case GameState.QuestsMode:
                    lastSelectedQuest = null;
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiQuestsWindow.SetActive(true);
                    // The first-quest selection is started as a coroutine only after the quests
                    // window is active, so it runs against visible elements.
                    StartCoroutine(WaitAndSelectFirstQuest());
                    break;
                case GameState.StatsMode:
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiStatsWindow.SetActive(true);
                    break;
                case GameState.InventoryMode:
                    lastSavedItemSelected = null; //Always select first item in inventory
                    _lastItemSelectedInv = null;
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiInventoryWindow.SetActive(true);
                    CloseAllInventoryDetailsWindows();
                    _uiInventoryQtyDropSel.gameObject.SetActive(false);
                    _uiInventoryDropSlider.gameObject.SetActive(false);

                    // The drop-coins panel is prepared and then hidden at once, so it starts
                    // closed but already holds current data when the player opens it.
                    DropCoinsSetup();
                    _uiDropCoinsWindow.SetActive(false);

                    uiPopupManagementItem.gameObject.SetActive(false);

                    //Default Toggle On, after change auto disable
                    _uiInventoryShowDetails.isOn = true;
                    // Resetting lastFocus together with the coroutine below makes the first
                    // inventory slot the focus target.
                    lastFocus = null;
                    StartCoroutine(WaitAndSelectFirstInventoryItem());
                    break;
                case GameState.SkillsMode:
                    uiSkillDetailsTop.SetActive(false);
                    uiSkillDetailsDescr.SetActive(false);
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiSkillsWindow.SetActive(true);
                    break;
                case GameState.MessagesMode:
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiMessagesWindow.SetActive(true);
                    break;
                case GameState.MapMode:
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiMapWindow.SetActive(true);
                    // Zoom is checked only after the map window is active, so it applies to the
                    // shown map.
                    WorldMap_CheckZoom();
                    break;
                case GameState.CalendarMode:
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiCalendarWindow.SetActive(true);
                    CalendarSetup();
                    break;
                case GameState.DiaryMode:
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiDiaryWindow.SetActive(true);
                    Diary_Prepare();
                    break;
                case GameState.RelationshipMode:
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiRelationshipsWindow.SetActive(true);
                    uiNpcDetailWindow.SetActive(false);
                    RelationshipUpdate();
                    break;
                case GameState.FinanceMode:
                    FinancePrepareWindow();
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    uiFinanceWindow.SetActive(true);
                    break;
                case GameState.StaffWindowMode:
                    Staff_PrepareWindow();
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    _uiStaffWindow.SetActive(true);
                    break;
                case GameState.CatalogueWindow:
                    CloseAllPlayerMenus();
                    uiPlayerMenusWindow.SetActive(true);
                    _uiCatalogueWindow.SetActive(true);
                    break;
                // Quest and chat states only hide the HUD and quick slots. Any open menu windows
                // stay as they were.
                case GameState.RunningQuest:
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    break;
                case GameState.RunningPropChat:
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    break;
                case GameState.RunningNpcChat:
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    break;
                // Sleep mode closes the menus but leaves HUD and quick-slot visibility unchanged
                // before updating the sleeping hours.
                case GameState.SleepMode:
                    CloseAllPlayerMenus();
                    SleepingHoursChange();
                    break;
                case GameState.CheckingStorage:
                    lastSavedItemSelected = null;
                    _lastItemSelectedInv = null;
                    CloseAllPlayerMenus();
                    CloseStorageItemPopup();
                    uiStorageWindow.SetActive(true);
                    // A value of -1 marks that no storage or chest slot is remembered, for both
                    // sides of the storage window.
                    lastStorageInvItemIdSelected = -1;
                    lastStorageChestItemIdSelected = -1;
                    _uiStorageItemSelQty.gameObject.SetActive(false);
                    _uiStorageSlider.gameObject.SetActive(false);
                    CloseAllInventoryDetailsWindows();
                    lastFocus = null;
                    StartCoroutine(WaitAndSelectFirstStorageItem());
                    break;
                case GameState.ChatTrade:
                    CloseAllPlayerMenus();
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    // Chat trade hides the HUD, opens the chat options panel and plays the
                    // selection sound as feedback.
                    ChatOptionsWindowToggle(true);
                    audioItemSelect.Play();
                    break;
                case GameState.TradingItems:
                    lastSavedItemSelected = null;
                    _lastItemSelectedInv = null;
                    CloseAllPlayerMenus();
                    CloseTradeItemPopup();
                    uiTradeWindow.SetActive(true);
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    audioInventoryOpen.Play();
                    CloseAllInventoryDetailsWindows();
                    lastFocus = null;
                    StartCoroutine(WaitAndSelectFirstTradeItem());
                    break;
                case GameState.AnimalOptions:
                    CloseAllPlayerMenus();
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    AnimalOptionsWindowToggle(true);
                    audioItemSelect.Play();
                    break;
                case GameState.CheckingShop:
                    lastSavedItemSelected = null;
                    _lastItemSelectedInv = null;
                    CloseAllPlayerMenus();
                    CloseShopItemPopup();
                    uiShopWindow.SetActive(true);
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    // As with storage, -1 clears the remembered inventory-side and shop-side
                    // selections.
                    lastShopInvItemIdSelected = -1;
                    lastShopChestItemIdSelected = -1;
                    CloseAllInventoryDetailsWindows();
                    break;
                // Camp checking hides the HUD without closing menus or opening a window.
                case GameState.CheckingCamp:
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    break;
                case GameState.TradingVehicles:
                    CloseAllPlayerMenus();
                    break;
                case GameState.PetOptions:
                    CloseAllPlayerMenus();
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    PetOptionsWindowToggle(true);
                    audioItemSelect.Play();
                    break;
                // The sailing menu closes nothing. It only clears lastFocus so the first sailing
                // point becomes the focus.
                case GameState.SailingMenu:
                    lastFocus = null;
                    SelectFirstSailingPoint();
                    break;
                case GameState.CheckingParkAttraction:
                    CloseAllPlayerMenus();
                    _uiParkAttractionWindow.SetActive(true);
                    uiPlayerHudWindow.SetActive(false);
                    uiQuickSlotsWindow.SetActive(false);
                    CloseAllInventoryDetailsWindows();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebinds gamepad buttons for the current state. Because all events are cleared first,
        /// handlers never pile up across repeated state changes. The full-screen menu states share
        /// a B-to-close binding and push themselves onto the gamepad window stack. Every other
        /// state pops it.
        /// </summary>
        private void OnGameStateInputsHandle()
        {
            gamepadActions.ClearEvents(); //First clear all gamepad actions for current window
            // The skill window stack is also reset, so skill sub-windows from the previous state
            // don't linger.
            UiSkillHandler.ClearWindowStack();

            switch (GameManager.Instance.GetGameState)
            {
                case GameState.QuestsMode:
                case GameState.StatsMode:
                case GameState.InventoryMode:
                case GameState.SkillsMode:
                case GameState.MessagesMode:
                case GameState.MapMode:
                case GameState.CalendarMode:
                case GameState.DiaryMode:
                case GameState.RelationshipMode:
                case GameState.FinanceMode:
                case GameState.StaffWindowMode:
                case GameState.CatalogueWindow:
                    // The null-conditional call makes B do nothing when no local player controller
                    // exists.
                    gamepadActions.BPressedEvent += () => { GameManager.Instance.GetLocalPlayerController?.HandleInputCloseWindow(); };
                    gamepadActions.AddToStack(); //Add to stack to remember if we need to remove these events later
                    break;
                default:
                    // Non-menu states pop the stack entry pushed by an earlier menu state.
                    gamepadActions.RemoveFromStack();
                    break;
            }

            // Set window action buttons:
            switch (GameManager.Instance.GetGameState)
            {
                case GameState.QuestsMode:
                    // Y and X forward to the on-screen buttons via OnSubmit, so the gamepad runs
                    // exactly the same code as clicking them.
                    gamepadActions.YPressedEvent += () => { _uiQuestShowCompleteBtn.OnSubmit(null); };
                    gamepadActions.XPressedEvent += () =>
                    {
                        // X presses whichever pin button is currently shown: the "pinned" one if
                        // active, otherwise the "not pinned" one, which is checked through Unity's
                        // object truthiness.
                        if (uiQuestPinedBtnActive.activeSelf) 
                        { 
                            uiQuestPinedBtnActive.GetComponent<Button>().OnSubmit(null); 
                        } else if (uiQuestPinedBtnNotActive)
                        {
                            uiQuestPinedBtnNotActive.GetComponent<Button>().OnSubmit(null);
                        }
                    };
                    break;
                case GameState.InventoryMode:
                    gamepadActions.XPressedEvent += () => { _uiInventoryDropCoinBtn.OnSubmit(null); };
                    gamepadActions.YPressedEvent += () => { _uiInventoryShowDetails.OnSubmit(null); };
                    break;
                case GameState.MapMode:
                    gamepadActions.XPressedEvent += WorldMap_ZoomToggle;
                    break;
                case GameState.StaffWindowMode:
                    // Y fires only the first visible staff fire button, stopping at the first
                    // match. With no visible button it does nothing.
                    gamepadActions.YPressedEvent += () =>
                    {
                        foreach (var button in _uiStaffData.StaffFireButton)
                        {
                            if (button.gameObject.activeSelf)
                            { 
                                button.OnSubmit(null);
                                break;
                            }
                        }
                    };
                    break;
                case GameState.CatalogueWindow:
                    // The triggers page the catalogue backwards and forwards through the same page
                    // buttons the mouse uses.
                    gamepadActions.LTPressedEvent += () => { _uiPreviousCataloguePageButton.OnSubmit(null); };
                    gamepadActions.RTPressedEvent += () => { _uiNextCataloguePageButton.OnSubmit(null); };
                    break;
            }
        }

        /// <summary>
        /// Called when the input device switches. The first switch runs for both mouse and gamepad.
        /// The second runs only for gamepad, re-selecting a first element so keyboard-less
        /// navigation always has a focus.
        /// </summary>
        private void OnGamepadChange(bool usingGamepad)
        {
            switch (GameManager.Instance.GetGameState)
            {
                case GameState.InventoryMode:
                    if (uiPopupManagementItem.gameObject.activeSelf)
                    {
                        // With the item management popup open, its slider is re-selected, and the
                        // details window is shown only for the gamepad.
                        uiPopupManagementItem.SetSelectedManagementItemSlider();
                        uiItemDetailsWindow.SetActive(usingGamepad);
                    }
                    break;
                case GameState.SailingMenu:
                    SelectFirstSailingPoint();
                    break;
                case GameState.CraftingMode:
                    if (!usingGamepad)
                    {
                        // For crafting, the output background highlight is turned off before
                        // selecting when switching to the mouse, and turned back on after
                        // selecting when switching to the gamepad.
                        uiCraftingOutputWindowBackgroundSelection.enabled = false;
                    }
                    SelectFirstCraftingItem();
                    if (usingGamepad)
                    {
                        uiCraftingOutputWindowBackgroundSelection.enabled = true;
                    }
                    break;
            }

            // The mouse needs no selected UI element, so the reselection below is gamepad-only.
            if (!usingGamepad)
            {
                return;
            }
            
            switch (GameManager.Instance.GetGameState)
            {
                case GameState.QuestsMode:
                    StartCoroutine(WaitAndSelectFirstQuest());
                    break;
                case GameState.InventoryMode:
                    // Inventory reselects only when its window is the top of the gamepad stack, so
                    // focus isn't stolen from a window opened over it.
                    if (gamepadActions.IsCurrentWindow())
                    {
                        StartCoroutine(WaitAndSelectFirstInventoryItem());
                    }
                    break;
                case GameState.CheckingStorage:
                    // Storage, trade and shop skip reselection while their action popups are open,
                    // so focus stays inside the popup.
                    if (!_uiStorageActions.activeSelf)
                    {
                        StartCoroutine(WaitAndSelectFirstStorageItem());
                    }
                    break;
                case GameState.TradingItems:
                    if (!_uiPopupManagementTradeItem.gameObject.activeSelf)
                    {
                        StartCoroutine(WaitAndSelectFirstTradeItem());
                    }
                    break;
                case GameState.CheckingShop:
                    if (!_uiPopupManagementShopItem.activeSelf)
                    {
                        StartCoroutine(WaitAndSelectFirstShopItem());
                    }
                    break;
            }
        }

        /// <summary>
        /// Callers yield on this to pause until tutorials close. The one-frame wait lets a tutorial
        /// that opens on the same frame become active before IsAnyTutorialOpen is checked.
        /// </summary>
        private IEnumerator WaitForTutorials()
        {
            //We wait one frame, we tutorial has assigned a new state, the tutorial will be active at the beginning
            yield return null;
            //Wait while the tutorial is active
            yield return new WaitWhile(() => GameManager.Instance.IsAnyTutorialOpen);
        }

        /// <summary>
        /// Tells each button's UiButtonAnimator about every other button in the list, so the
        /// animators act as a group. With buttons A, B and C, A gets [B, C], B gets [A, C] and C
        /// gets [A, B]. An empty list does nothing, and a single button gets an empty group. Every
        /// button must carry a UiButtonAnimator.
        /// </summary>
        private void GroupItemButtons(Button[] btnList)
        {
            UiButtonAnimator[] btnAnimList = new UiButtonAnimator[btnList.Length];
            //We cache
            for (int i = 0; i < btnList.Length; i++)
            {
                btnAnimList[i] = btnList[i].GetComponent<UiButtonAnimator>();
            }

            //We set relation
            for (int i = 0; i < btnAnimList.Length; i++)
            {
                // The array is one shorter than the list because it holds every button except i.
                // totalButtons is the write position, skipping j == i.
                UiButtonAnimator[] restButtons = new UiButtonAnimator[btnAnimList.Length - 1];
                int totalButtons = 0;
                for (int j = 0; j < btnAnimList.Length; j++)
                {
                    if (i != j)
                    {
                        restButtons[totalButtons] = btnAnimList[j];
                        totalButtons++;
                    }
                }
                
                btnAnimList[i].AddToGroup(restButtons);
            }
        }

        /// <summary>
        /// Flips the whole HUD canvas between shown and hidden.
        /// </summary>
        public void MainHudToggle()
        {
            uiCanvasParent.SetActive(!uiCanvasParent.activeSelf);
        }

        /// <summary>
        /// Highlights one top-menu icon. All icons are unselected first, so exactly one stays
        /// selected. idWindow must be a valid index into topMenuButtons.
        /// </summary>
        public void TopMenusBgToggle(int idWindow)
        {
            //We clean all icons state first...
            for (int i = 0; i < topMenuButtons.Length; i++)
            {
                topMenuButtons[i].UiUnselect();
            }

            topMenuButtons[idWindow].UiSelect();
        }

        /// <summary>
        /// The text defaults to empty, so hiding the loading screen without a message also clears
        /// its label.
        /// </summary>
        public void SceneLoadingToggle(bool toggle, string txt = "")
        {
            sceneLoadingBg.SetActive(toggle);
            sceneLoadingText.text = txt;
        }

        /// <summary>
        /// Fades the screen to black, moves the player while it is fully black, holds for one
        /// second, fades back, then signals completion. Fade in rises by 0.2 per physics step,
        /// taking about five steps. Fade out falls by 0.1 per step, taking about ten, so it is
        /// twice as slow.
        /// </summary>
        public IEnumerator LoadMovePlayerInOrOutToggle()
        {
            moveLoadColorAlpha = 0f;
            moveLoadColor = new Color(0f, 0f, 0f, moveLoadColorAlpha);
            movingInOrOutImg.color = moveLoadColor;
            movingInOrOutBg.SetActive(true);

            //Fade In
            while (moveLoadColorAlpha < 1f)
            {
                moveLoadColorAlpha += 0.2f;
                moveLoadColor = new Color(0f, 0f, 0f, moveLoadColorAlpha);
                movingInOrOutImg.color = moveLoadColor;
                yield return new WaitForFixedUpdate();
            }

            // The move runs only after the loop exits with alpha at least 1, so the teleport is
            // never visible.
            GameManager.Instance.MovePlayerInOrOutExecute();
            yield return new WaitForSeconds(1f);

            //Fade Out
            while (moveLoadColorAlpha > 0)
            {
                moveLoadColorAlpha -= 0.1f;
                moveLoadColor = new Color(0f, 0f, 0f, moveLoadColorAlpha);
                movingInOrOutImg.color = moveLoadColor;
                yield return new WaitForFixedUpdate();
            }
            movingInOrOutBg.SetActive(false);
            // MovePlayerInOrOutFinish is called only after the overlay is hidden, so the finish
            // step follows the full fade.
            GameManager.Instance.MovePlayerInOrOutFinish();
        }

        /// <summary>
        /// Every call resets the label to the localized loading text, whether showing or hiding.
        /// TransitionMapsSetText can then override it while the overlay is up.
        /// </summary>
        public void TransitionMapsToggle(bool toggle)
        {
            uiTransitionLoading.SetActive(toggle);
            uiTransitionText.text = Language_GetTextById("loading_terrain");
        }

        public void TransitionMapsSetText(string msg)
        {
            uiTransitionText.text = msg;
        }

        /// <summary>
        /// First half of the revive fade. It hides the HUD and quick slots and raises the black
        /// overlay by 0.1 per physics step until alpha reaches at least 1. The overlay stays up for
        /// RevivePlayerFadeOut to remove.
        /// </summary>
        public IEnumerator RevivePlayerFadeIn()
        {
            moveLoadColorAlpha = 0f;
            moveLoadColor = new Color(0f, 0f, 0f, moveLoadColorAlpha);
            movingInOrOutImg.color = moveLoadColor;
            movingInOrOutBg.SetActive(true);
            uiPlayerHudWindow.SetActive(false);
            uiQuickSlotsWindow.SetActive(false);

            //Fade In
            while (moveLoadColorAlpha < 1f)
            {
                moveLoadColorAlpha += 0.1f;
                moveLoadColor = new Color(0f, 0f, 0f, moveLoadColorAlpha);
                movingInOrOutImg.color = moveLoadColor;
                yield return new WaitForFixedUpdate();
            }
        }

        /// <summary>
        /// Second half of the revive fade. After one second it lowers alpha by 0.03 per physics
        /// step, about 34 steps from 1. It starts from the shared moveLoadColorAlpha, so it must
        /// follow RevivePlayerFadeIn. If alpha is already 0, the loop is skipped and the overlay is
        /// simply hidden. The HUD windows hidden by the fade in are not re-shown here.
        /// </summary>
        public IEnumerator RevivePlayerFadeOut()
        {
            yield return new WaitForSeconds(1f);
            //Fade Out
            while (moveLoadColorAlpha > 0)
            {
                moveLoadColorAlpha -= 0.03f;
                moveLoadColor = new Color(0f, 0f, 0f, moveLoadColorAlpha);
                movingInOrOutImg.color = moveLoadColor;
                yield return new WaitForFixedUpdate();
            }

            movingInOrOutBg.SetActive(false);
        }

        /// <summary>
        /// Plays any clip through one shared AudioSource. The source's clip is replaced before
        /// Play, so the last clip set is the one heard.
        /// </summary>
        public void AudioCustomPlay(AudioClip clip)
        {
            audioCustomPlay.clip = clip;
            audioCustomPlay.Play();
        }

        public void AudioTradePlay()
        {
            audioTrade.Play();
        }

        /// <summary>
        /// Moves every active scrollbar by the same delta and keeps each within 0 to 1. For
        /// example, 0.95 plus 0.1 gives 1.05, which is set to 1. Scrollbars in inactive windows are
        /// skipped and keep their position.
        /// </summary>
        public void ChangeAllScrolls(float scrollValue)
        {
            for (int i = 0; i < _uiScrollBars.Length; i++)
            {
                if (_uiScrollBars[i].gameObject.activeInHierarchy)
                {
                    _uiScrollBars[i].value += scrollValue;
                    

                    //We clamp them
                    if (_uiScrollBars[i].value < 0)
                    {
                        _uiScrollBars[i].value = 0;
                    }
                    if (_uiScrollBars[i].value > 1)
                    {
                        _uiScrollBars[i].value = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Hides every menu, storage, trade, shop and option panel and disables their detail
        /// buttons. It does not touch the main HUD or quick slots, so callers that need those must
        /// set them separately.
        /// </summary>
        private void CloseAllPlayerMenus()
        {
            _uiExtraHud.SetActive(false);
            uiPlayerMenusWindow.SetActive(false);
            uiQuestsWindow.SetActive(false);
            uiStatsWindow.SetActive(false);
            uiInventoryWindow.SetActive(false);
            uiSkillsWindow.SetActive(false);
            uiMessagesWindow.SetActive(false);
            uiMapWindow.SetActive(false);
            uiCalendarWindow.SetActive(false);
            uiDiaryWindow.SetActive(false);
            uiRelationshipsWindow.SetActive(false);
            uiFinanceWindow.SetActive(false);
            _uiStaffWindow.SetActive(false);
            _uiCatalogueWindow.SetActive(false);
            uiStorageWindow.SetActive(false);
            uiTradeWindow.SetActive(false);
            uiShopWindow.SetActive(false);
            _uiParkAttractionWindow.SetActive(false);
            AnimalOptionsWindowToggle(false);
            PetOptionsWindowToggle(false);
            ChatOptionsWindowToggle(false);
            // Detail buttons are disabled along with their windows, so none stays usable once its
            // window is hidden.
            uiItemDetailsData.DisableAllButtons();
            
            uiShopDetailsData.DisableAllButtons();
            uiStorageDetailsData.DisableAllButtons();
            uiTradeDetailsData.DisableAllButtons();
            
            _uiInventoryRepairBtn.SetActive(false);
        }
        
        /// <summary>
        /// Shows the extra HUD message for one second. Cancelling the pending close first means
        /// repeated calls extend the display to one second after the latest call, instead of
        /// closing at the first timer.
        /// </summary>
        public void UiExtra_ShowWindow()
        {
            _uiExtraHud.SetActive(true);
            CancelInvoke(nameof(UiExtra_CloseWindow));
            Invoke(nameof(UiExtra_CloseWindow), 1f);
        }

        public void UiExtra_SetTextDirect(string text)
        {
            _uiExtraText.text = text;
        }
        
        /// <summary>
        /// Takes a creation prop name id and shows its localized name, while UiExtra_SetTextDirect
        /// shows text as given.
        /// </summary>
        public void UiExtra_SetTextByPropNameId(string text)
        {
            _uiExtraText.text = Language_GetCreationPropsName(text);
        }

        private void UiExtra_CloseWindow()
        {
            _uiExtraHud.SetActive(false);
        }

        /// <summary>
        /// Computes the catalogue's last valid page index from the item count and uiCalendarDays,
        /// and the page is redrawn.
        /// </summary>
        private void Catalogue_Setup()
        {
            _catalogueTotalPages = (_catalogueItemsAvailable.Length - 1) / uiCalendarDays;
            _catalogueTotalPages = Mathf.RoundToInt(_catalogueTotalPages);

            Catalogue_ChangePage(0);
        }

        /// <summary>
        /// The argument is an offset added to _catalogueLastPage, not an absolute page, and the
        /// result is clamped to 0 through _catalogueTotalPages. For example, with the page at 0 and
        /// a total of 3, +1 moves to page 1, which is labelled "2 / 4", and -1 from page 0 stays at
        /// 0.
        /// </summary>
        public void Catalogue_ChangePage(int page)
        {
            _catalogueLastPage += page;
            if (_catalogueLastPage < 0)
            {
                _catalogueLastPage = 0;
            }
            else if (_catalogueLastPage > _catalogueTotalPages)
            {
                _catalogueLastPage = _catalogueTotalPages;
            }

            _uiCatalogueItemName.text = "";
            _uiCatalogueItemDescription.text = "";

            _uiCataloguePagesCount.text = (_catalogueLastPage + 1) + " / " + (_catalogueTotalPages + 1);

            // All slots are unhighlighted and emptied first, so slots past the end of the item
            // list show nothing on the last page.
            for (int i = 0; i < _uiCatalogueHandlers.Length; i++)
            {
                _uiCatalogueHandlers[i].HighlightItem(false);
            }

            for (int i = 0; i < _uiCatalogueHandlers.Length; i++)
            {
                _uiCatalogueHandlers[i].SetupItem(this, null);
            }

            // firstItemIndexOnPage is the index of the first item on the page. With uiCalendarDays at
            // 28 and page 2, slot 0 shows item 56 and slot 1 shows item 57.
            var firstItemIndexOnPage = uiCalendarDays * _catalogueLastPage;
            for (int i = 0; i < _uiCatalogueHandlers.Length; i++)
            {
                var currentId = i + firstItemIndexOnPage;
                // Filling stops at the first index past the item list, leaving the remaining slots
                // empty as cleared above.
                if (_catalogueItemsAvailable.Length <= currentId)
                {
                    return;
                }
                _uiCatalogueHandlers[i].SetupItem(this, _catalogueItemsAvailable[currentId]);
                // An item is shown unlocked when the pedestal save lookup for its index returns 0
                // or more. Otherwise it is shown locked.
                if (GameManager.Instance.Pedestal_GetSavedItemFromId(currentId) >= 0)
                {
                    _uiCatalogueHandlers[i].UnlockItem();
                }
                else
                {
                    _uiCatalogueHandlers[i].LockItem();
                }
            }
        }

        /// <summary>
        /// Shows the selected item's localized name and description. Both lookups use the item's
        /// localization name id.
        /// </summary>
        public void Catalogue_SelectItem(ItemData itemSelected)
        {
            _uiCatalogueItemName.text = Language_GetItemName(itemSelected.GetLocalizationNameId);
            _uiCatalogueItemDescription.text = Language_GetItemDescription(itemSelected.GetLocalizationNameId);
        }
        
        /// <summary>
        /// Clears the name and description when the selection has no item to describe.
        /// </summary>
        public void Catalogue_ShowItemNotFound()
        {
            _uiCatalogueItemName.text = "";
            _uiCatalogueItemDescription.text = "";
        }
        
        private void Banking_CloseAll()
        {
            _uiBankingWindow.SetActive(false);
            _uiBankingCheckWindow.SetActive(false);
        }

        /// <summary>
        /// Every call closes both banking panels first. Passing true then reopens the main panel
        /// with fresh coin, deposit and interest values, so it also serves as a refresh after a
        /// transaction.
        /// </summary>
        public void Banking_MainWindowToggle(bool toggle)
        {
            Banking_CloseAll();
            if (!toggle)
            {
                return;
            }
            _uiBankingWindow.SetActive(true);
            
            int playerCoins = GameManager.Instance.GetSavedDataPlayer.GetCharacterData.GetCoins;
            int playerStored = GameManager.Instance.GetSavedDataPlayer.GetBankCoinsDeposited;

            // The "N" format adds group separators and two decimals for the current culture, so
            // 1234 shows as "$ 1,234.00" in English.
            _uiBankingPlayerCoins.text = "$ " + playerCoins.ToString("N");
            _uiBankingStoredCoins.text = "$ " + playerStored.ToString("N");
            // The "P" format multiplies by 100 and adds the percent sign, so a rate of 0.05 shows
            // as about "5.00 %" depending on culture.
            _uiBankingInterest.text = GameManager.Instance.GetBankingDayRates.ToString("P");
            
            //Buttons don't work if there are no coins
            _uiBankingDepositBtn.interactable = playerCoins > 0;
            _uiBankingWithdrawBtn.interactable = playerStored > 0;
        }
        
        

        /// <summary>
        /// Opens the amount panel. Mode 0 is deposit and any other value is treated as withdraw.
        /// The mode is stored for Banking_ConfirmTransaction.
        /// </summary>
        public void Banking_CheckMode(int mode)
        {
            //0 deposit, 1, withdraw
            _bankingMode = mode;
            _uiBankingCheckWindow.SetActive(true);
            string modeText = mode == 0 ? Language_GetTextById("banking_deposit") : Language_GetTextById("banking_withdraw");
            _uiBankingCheckTitle.text = modeText; 

            _uiBankingSlider.minValue = 0;
            // The slider's maximum is the player's carried coins when depositing and the banked
            // coins when withdrawing, so it can't pick more than is available. It always starts at
            // 0.
            _uiBankingSlider.maxValue = mode == 0 ? GameManager.Instance.GetSavedDataPlayer.GetCharacterData.GetCoins : GameManager.Instance.GetSavedDataPlayer.GetBankCoinsDeposited;
            //prepare slider
            _uiBankingSlider.value = 0;
        }

        /// <summary>
        /// Mirrors the slider into the amount label, formatted like the main banking window.
        /// </summary>
        public void Banking_UpdateSlider()
        {
            _uiBankingAmountCheck.text = "$ " + _uiBankingSlider.value.ToString("N");
        }

        /// <summary>
        /// Sends the stored mode and the rounded slider amount to the GameManager. Reopening the
        /// main window then hides the amount panel and shows the updated balances.
        /// </summary>
        public void Banking_ConfirmTransaction()
        {
            // The slider value is rounded to the nearest whole coin before being cast, so 12.6
            // becomes 13 instead of being truncated to 12.
            GameManager.Instance.Banking_AddCoins(_bankingMode, (int)Mathf.Round(_uiBankingSlider.value));
            Banking_MainWindowToggle(true);
            audioConfirm.Play();
        }

        /// <summary>
        /// Moves no coins. Reopening the main window is what hides the amount panel.
        /// </summary>
        public void Banking_CancelTransaction()
        {
            Banking_MainWindowToggle(true);
        }

        public void Wedding_WindowToggle(bool toggle)
        {
            _uiWeddingWindow.SetActive(toggle);
        }
        
        /// <summary>
        /// The calendar is filled before being shown, and always starts from the current month
        /// whenever it opens.
        /// </summary>
        public void Wedding_CalendarToggle(bool toggle)
        {
            if (toggle)
            {
                WeddingCalendar_Setup();
            }
            _uiWeddingCalendar.SetActive(toggle);
        }
        
        private void WeddingCalendar_Setup()
        {
            DateData currentDate = GameManager.Instance.GetCurrentDate;
            WeddingCalendar_PrepareEvents(currentDate.month);
        }

        /// <summary>
        /// Redraws the wedding calendar for one month, numbered 1 to 4. It clears the day
        /// selection, disables confirm and wipes all day slots. It then marks each day that already
        /// holds a non-wedding event, and finally sets the header to the month's season name.
        /// </summary>
        private void WeddingCalendar_PrepareEvents(int month)
        {
            _weddingDaySelected = -1;
            _weddingMonthSelected = month;
            _uiWeddingEventName.text = "";
            
            _uiWeddingDateConfirmBtn.interactable = false;

            for (int i = 0; i < _uiWeddingCalendarHandlers.Length; i++)
            {
                _uiWeddingCalendarHandlers[i].HighlightDay(false);
            }

            for (int i = 0; i < _uiWeddingCalendarHandlers.Length; i++)
            {
                _uiWeddingCalendarHandlers[i].SetDayEvent(null);
            }

            for (int i = 0; i < _gameEventsManager.GetGameEventsList.EventsList.Length; i++)
            {
                GameEventData gameEvent = _gameEventsManager.GetGameEventsList.EventsList[i];
                // Null entries in the events list are skipped using Unity's object truthiness.
                if (!gameEvent)
                {
                    continue;
                }

                // Only events in this month are shown. Wedding events are left off, so their days
                // still read as free.
                if (gameEvent.MonthToHappen != month || gameEvent.EventType == GameEventType.Event_Wedding)
                {
                    continue;
                }

                // Days are numbered from 1, so an event on day 1 goes to handler 0. DayToHappen
                // must lie within 1 through the handler count.
                _uiWeddingCalendarHandlers[gameEvent.DayToHappen - 1].SetDayEvent(gameEvent);
            }

            // The cast applies before the subtraction, so month 1 maps to Season value 0 and month
            // 4 maps to value 3.
            _uiWeddingEventName.text = Language_GetSeason((Season)_weddingMonthSelected - 1);
        }
        
        /// <summary>
        /// Steps the calendar month by order, usually +1 or -1, clamped to 1 through 4. For
        /// example, month 4 plus 1 stays at 4. The calendar is then redrawn, which also clears any
        /// selected day.
        /// </summary>
        public void WeddingCalendar_SelectMonth(int order)
        {
            _weddingMonthSelected += order;
            if (_weddingMonthSelected < 1)
            {
                _weddingMonthSelected = 1;
            }
            else if (_weddingMonthSelected > 4)
            {
                _weddingMonthSelected = 4;
            }

            WeddingCalendar_PrepareEvents(_weddingMonthSelected);
        }
        
        /// <summary>
        /// Handles a click on a wedding calendar day. It acts only in the two wedding window
        /// states. A day with no event becomes the selection and enables confirm, while a day
        /// holding an event clears the selection and disables confirm. In both cases that day gets
        /// the only highlight.
        /// </summary>
        public void WeddingCalendar_SelectDay(GameEventData dataSelected, int daySelected)
        {
            if (GameManager.Instance.GetGameState != GameState.WeddingCalendarWindow && GameManager.Instance.GetGameState != GameState.WeddingCheckWindow)
            {
                return;
            }
            
            if (dataSelected == null)
            {
                _weddingDaySelected = daySelected;
                _uiWeddingEventDescription.text = Language_GetTextById("wedding_validDay");
                _uiWeddingDateConfirmBtn.interactable = true;
            }
            else
            {
                _weddingDaySelected = -1;
                _uiWeddingEventDescription.text = Language_GetTextById("wedding_invalidDay");
                _uiWeddingDateConfirmBtn.interactable = false;
            }
            
            Debug.Log(("Selecting wedding day: " + daySelected));

            for (int i = 0; i < _uiWeddingCalendarHandlers.Length; i++)
            {
                _uiWeddingCalendarHandlers[i].HighlightDay(false);
            }
            // daySelected is counted from 1, so day 15 highlights handler 14.
            _uiWeddingCalendarHandlers[daySelected - 1].HighlightDay(true);
            // The event picture is cleared and hidden on every day pick.
            _uiWeddingEventPicture.sprite = null;
            _uiWeddingEventPicture.gameObject.SetActive(false);
        }
    }
}
