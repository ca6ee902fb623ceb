/*
 * Drives the screen windows of the player HUD: UI buttons call the public methods, which toggle
 * panels, fill texts from GameManager.Instance's saved player and world data, and hand each
 * confirmed choice back to GameManager (wedding date, coin drop, staff job, travel, repair,
 * refuel). Each area keeps its own fields between calls: the calendar's month-rebuild flag, the
 * map's zoom flag, the diary index and current entry, and the sailing vehicle, mode, chosen map id
 * and last focused button. Sailing needs its calls in order: SailingPrepareWindow stores the
 * vehicle and mode, SailingSelectDestiny picks and checks a map id, and SailingStartTravel travels
 * to that id. Vehicle outcome handlers rebuild the sailing window in boat mode so the shown fuel
 * and resistance stay current.
 */
using System.Collections.Generic;
using Cinemachine;
using MyScripts.FarmAndCrops;
using MyScripts.GameCore;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.InventorySystem;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesigns.Environment;
using MyScripts.GameDesigns.Environment.Pedestal;
using MyScripts.GameDesigns.Tutorials;
using Rewired;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace MyScripts.GameDesign.Ui
{
    public partial class PlayerHud : JokerBehaviour
    {
        #region Wedding

        public void WeddingCalendar_ConfirmDate()
        {
            // -1 in either field means the player has not yet picked a day or a month, so nothing
            // is sent to GameManager.
            if (_weddingDaySelected == -1 || _weddingMonthSelected == -1)
            {
                Debug.LogError("Error: WRONG MONTH or DAY for Wedding!");
                return;
            }

            // Both the wedding window and its calendar are closed before GameManager is given the
            // month and day.
            Wedding_WindowToggle(false);
            Wedding_CalendarToggle(false);
            GameManager.Instance.Wedding_ConfirmDate(_weddingMonthSelected, _weddingDaySelected);
        }
        
        #endregion
        
        #region Optimization_Things
        /// <summary>
        /// Only the main HUD window and the quick slot bar are hidden; other HUD windows keep their
        /// state.
        /// </summary>
        public void Wedding_DisableHud()
        {
            uiPlayerHudWindow.SetActive(false);
            uiQuickSlotsWindow.SetActive(false);
        }
        #endregion

        #region Calendar

        /// <summary>
        /// Clears every day highlight, then marks today; the date's day is 1-based and the handler
        /// array 0-based, so day 12 lights handler 11.
        /// </summary>
        private void CalendarSetup()
        {
            for (int i = 0; i < uiCalendarHandlers.Length; i++)
            {
                uiCalendarHandlers[i].HighlightDay(false);
            }

            uiCalendarHandlers[GameManager.Instance.GetCurrentDate.day - 1].HighlightDay(true);

            // The event slots and today's event text are then filled from the events list.
            CalendarDailyCheck();
        }

        /// <summary>
        /// Rebuilds the month's day slots on day 1 or on the first check since _calendarMonthCheck
        /// was cleared, then always shows today's event.
        /// </summary>
        private void CalendarDailyCheck()
        {
            int thisMonth = GameManager.Instance.GetCurrentDate.month;
            int thisDay = GameManager.Instance.GetCurrentDate.day;

            if (thisDay == 1 || !_calendarMonthCheck)
            {
                // Setting the flag here stops the slots being rebuilt on later days of the same
                // month.
                _calendarMonthCheck = true;
                for (int i = 0; i < uiCalendarHandlers.Length; i++)
                {
                    // Every slot is cleared first so last month's events don't carry over into
                    // this month.
                    uiCalendarHandlers[i].SetDayEvent(null);
                }

                for (int i = 0; i < _gameEventsManager.GetGameEventsList.EventsList.Length; i++)
                {
                    GameEventData data = _gameEventsManager.GetGameEventsList.EventsList[i];
                
                    if (data == null) continue;
                    // Events store a 1-based day; the slot index is one less.
                    int dayToSave = data.DayToHappen - 1;
                    // The wedding event passes this filter in any month, because its real date
                    // comes from the player's save, not from the event data.
                    if (data.MonthToHappen != thisMonth && data.EventType != GameEventType.Event_Wedding) continue;

                    if (data.EventType == GameEventType.Event_Wedding)
                    {
                        // The wedding is shown only if the player is married or waiting for the
                        // wedding, and only in the saved wedding month; e.g. a wedding saved for
                        // month 3, day 12 goes into slot 11 of month 3 and is skipped in every
                        // other month.
                        if ((!GameManager.Instance.GetSavedDataPlayer.IsMarried && !GameManager.Instance.GetSavedDataPlayer.IsWaitingWedding) || GameManager.Instance.GetSavedDataPlayer.GetWeddingMonth != thisMonth) continue;
                        
                        dayToSave = GameManager.Instance.GetSavedDataPlayer.GetWeddingDay - 1;
                    }

                    // If two events fall on the same day, SetDayEvent is called again for that
                    // slot by the later one in the list.
                    uiCalendarHandlers[dayToSave].SetDayEvent(data);
                }
            }

            // This pass matches each event's own DayToHappen and MonthToHappen against today, and
            // the first match in list order is the one shown.
            for (int i = 0; i < _gameEventsManager.GetGameEventsList.EventsList.Length; i++)
            {
                GameEventData data = _gameEventsManager.GetGameEventsList.EventsList[i];
                if (data == null)
                    continue;

                if (data.DayToHappen != thisDay || data.MonthToHappen != thisMonth) continue;

                CalendarSelectDay(data);
                return;
            }

            // Reached only when no event matches today's date.
            CalendarSelectDay(null);
        }

        /// <summary>
        /// Fills the event name, description and picture for a chosen day; null shows the localized
        /// no-event text with the picture hidden.
        /// </summary>
        public void CalendarSelectDay(GameEventData dataSelected)
        {
            if (dataSelected == null)
            {
                _uiCalendarEventName.text = Language_GetTextById("noEventsToday");
                _uiCalendarEventDescription.text = "";
                _uiCalendarEventPicture.sprite = null;
                _uiCalendarEventPicture.gameObject.SetActive(false);
                return;
            }

            // The event type's name doubles as the localization key for the title; its description
            // key adds the "_Details" suffix.
            _uiCalendarEventName.text = Language_GetTextById(dataSelected.EventType.ToString());

            // Once the player is married, the wedding entry shows only its title, with no
            // description or picture.
            if (dataSelected.EventType == GameEventType.Event_Wedding && GameManager.Instance.GetSavedDataPlayer.IsMarried)
            {
                _uiCalendarEventDescription.text = "";
                _uiCalendarEventPicture.gameObject.SetActive(false);
            }
            else
            {
                _uiCalendarEventDescription.text = Language_GetTextById(dataSelected.EventType + "_Details");
                _uiCalendarEventPicture.sprite = dataSelected.EventImage;
                _uiCalendarEventPicture.gameObject.SetActive(true);
            }

            // These three event types get an extra localized line added after whatever description
            // was set above.
            if (dataSelected.EventType == GameEventType.Event_Christmas || 
                dataSelected.EventType == GameEventType.Event_NewYear || 
                dataSelected.EventType == GameEventType.Event_TownFestival)
            {
                _uiCalendarEventDescription.text += "\n\n" + Language_GetTextById("notAvailableYet");
            }
        }

        #endregion

        #region World Map

        /// <summary>
        /// Flips the zoom flag and applies it, so each press switches between the zoomed-in and
        /// full map views.
        /// </summary>
        public void WorldMap_ZoomToggle()
        {
            _worldMapShouldZoomIn = !_worldMapShouldZoomIn;
            WorldMap_CheckZoom();
        }

        private void WorldMap_CheckZoom()
        {
            if (_worldMapShouldZoomIn)
            {
                WorldMap_ZoomIn();
            }
            else
            {
                WorldMap_ZoomOut();
            }
        }

        /// <summary>
        /// Centres the map camera over the player's x and z, keeping the original camera height,
        /// then clamps it inside the zoom limits.
        /// </summary>
        private void WorldMap_ZoomIn()
        {
            Vector3 playerPos = GameManager.Instance.GetLocalPlayerController.transform.position;
            _uiMapCameraParent.position = new Vector3(playerPos.x, _uiMapCameraOriginPos.y, playerPos.z);

            Vector3 newPos = _uiMapCameraParent.position;

            // x is clamped between two separate limits, so the allowed range need not be centred
            // on zero.
            if (newPos.x > _uiMapZoomLimitsPositiveX)
            {
                newPos = new Vector3(_uiMapZoomLimitsPositiveX, newPos.y, newPos.z);
            }
            else if (newPos.x < _uiMapZoomLimitsNegativeX)
            {
                newPos = new Vector3(_uiMapZoomLimitsNegativeX, newPos.y, newPos.z);
            }

            // z is clamped to a range symmetric around zero; with _uiMapZoomLimitsOnZ at 50, a
            // player at z = -70 puts the camera at z = -50.
            if (newPos.z > _uiMapZoomLimitsOnZ)
            {
                newPos = new Vector3(newPos.x, newPos.y, _uiMapZoomLimitsOnZ);
            }
            else if (newPos.z < _uiMapZoomLimitsOnZ * -1.0f)
            {
                newPos = new Vector3(newPos.x, newPos.y, _uiMapZoomLimitsOnZ * -1.0f);
            }

            _uiMapCameraParent.position = newPos;

            _uiMapCamera.orthographicSize = _uiMapCameraZoomSize;
            // The flag is set here as well, so a direct call to WorldMap_ZoomIn keeps the toggle
            // in step with the view.
            _worldMapShouldZoomIn = true;

            _uiMapZoomInBtn.SetActive(false);
            _uiMapZoomOutBtn.SetActive(true);
        }

        /// <summary>
        /// Returns the camera to its stored origin position and size, shows the full map and clears
        /// the flag so the next toggle zooms in.
        /// </summary>
        private void WorldMap_ZoomOut()
        {
            _uiMapCameraParent.position = _uiMapCameraOriginPos;
            _uiMapCamera.orthographicSize = _uiMapCameraOriginSize;
            _worldMapShouldZoomIn = false;

            _uiMapZoomInBtn.SetActive(true);
            _uiMapZoomOutBtn.SetActive(false);
        }

        #endregion

        #region DropCoins

        /// <summary>
        /// Reads the player's coins and makes that total the slider maximum, so the amount picked
        /// can never exceed the coins held; the amount to drop starts at 0.
        /// </summary>
        private void DropCoinsSetup()
        {
            int playerCoins = GameManager.Instance.GetSavedDataPlayer.GetCharacterData.GetCoins;
            _uiDropCoinsPlayer.text = "$" + playerCoins.ToString();
            _uiDropCoinsToDrop.text = "$0";
            _uiDropCoinsSlider.maxValue = playerCoins;
            _uiDropCoinsSlider.value = 0;
        }

        public void DropCoinsWindowToggle(bool toggle)
        {
            // The window can't be opened or closed while any tutorial is open.
            if (GameManager.Instance.IsAnyTutorialOpen) return;

            _uiDropCoinsWindow.SetActive(toggle);

            // On close, focus goes back to the first inventory item, so gamepad navigation has a
            // selected control.
            if (!toggle)
                SelectFirstInventoryItem();
        }

        public void DropCoinsSliderUpdate()
        {
            // The slider value is a float and is truncated to a whole number of coins; 12.8 shows
            // as $12.
            _uiDropCoinsToDrop.text = "$" + ((int)_uiDropCoinsSlider.value).ToString();
        }

        /// <summary>
        /// The slider value must be read before DropCoinsSetup runs, because setup resets the
        /// slider to 0; setup then refreshes the labels and maximum to the new coin total.
        /// </summary>
        public void DropCoinsConfirm()
        {
            DropCoinsWindowToggle(false);
            GameManager.Instance.PlayerDropCoins((int)_uiDropCoinsSlider.value);
            DropCoinsSetup();
        }

        #endregion

        #region EndGame

        /// <summary>
        /// Opening the window turns the cursor on; closing it leaves the cursor as it is.
        /// </summary>
        public void EndGameWindowToggle(bool toggle)
        {
            _uiEndGameWindow.SetActive(toggle);

            if (toggle)
            {
                GameManager.Instance.CursorToggle(true, false);
            }

        }

        /// <summary>
        /// The end-game window is closed before GameManager is told to finish the game.
        /// </summary>
        public void EndGameConfirmFinish()
        {
            EndGameWindowToggle(false);
            GameManager.Instance.EndGameConfirmFinish();
        }

        /// <summary>
        /// The end-game window is closed before GameManager is told to let play continue.
        /// </summary>
        public void EndGameKeepPlaying()
        {
            EndGameWindowToggle(false);
            GameManager.Instance.EndGameKeepPlaying();
        }


        #endregion

        #region Diary

        /// <summary>
        /// Opens on the newest entry only when no entry is shown yet and the log is not empty; with
        /// 5 logs, index 4 is shown.
        /// </summary>
        private void Diary_Prepare()
        {
            if (_currentDiaryData == null && GameManager.Instance.GetSavedDataPlayer.GetDiaryLogs.Count > 0)
            {
                List<DiaryData> diaries = GameManager.Instance.GetSavedDataPlayer.GetDiaryLogs;
                _lastDiaryOrder = diaries.Count - 1;
                Diary_SetCurrent(diaries[_lastDiaryOrder]);
            }
        }

        /// <summary>
        /// Moves by changeCode, e.g. -1 or +1, and clamps to the log's range; at index 0, -1 gives
        /// -1, which is clamped back to 0.
        /// </summary>
        public void Diary_ChangeEntry(int changeCode)
        {
            _lastDiaryOrder += changeCode;

            List<DiaryData> diaries = GameManager.Instance.GetSavedDataPlayer.GetDiaryLogs;

            // With an empty log, Count - 1 is -1; the next check raises the index to 0, and the
            // Count guard below then skips showing anything.
            if (_lastDiaryOrder > diaries.Count - 1)
            {
                _lastDiaryOrder = diaries.Count - 1;
            }

            if (_lastDiaryOrder < 0)
            {
                _lastDiaryOrder = 0;
            }

            if (diaries.Count > 0)
                Diary_SetCurrent(diaries[_lastDiaryOrder]);
        }

        /// <summary>
        /// Builds a localized "year, month, day" header, a TextMeshPro &lt;br&gt; line break, then
        /// the entry text keyed by the DiaryId, and asks DiaryManager to put the entry's picture
        /// into _diaryImg.
        /// </summary>
        private void Diary_SetCurrent(DiaryData diaryData)
        {
            _currentDiaryData = diaryData;

            _diaryText.text = Language_GetTextById("year") + " " + diaryData.DateAdded.year + ", " + 
                Language_GetTextById("month") + " " + diaryData.DateAdded.month + ", " +
                Language_GetTextById("day") + " " + diaryData.DateAdded.day +  "<br>" + Language_GetTextById(_currentDiaryData.DiaryId.ToString());
            DiaryManager.Instance.LoadPictureFromDiary(_currentDiaryData.DiaryId, _diaryImg);
        }

        #endregion

        #region Fishing

        /// <summary>
        /// Closing the fishing canvas also hides the hit alert, so it isn't left showing the next
        /// time the canvas opens.
        /// </summary>
        public void FishingWindowsToggle(bool toggle)
        {
            _uiFishingCanvas.SetActive(toggle);
            if (!toggle)
                FishingShowHitButton(false);
        }

        /// <summary>
        /// amount is a percentage from 0 to 100 and fillAmount runs from 0 to 1; 75 fills three
        /// quarters of the bar.
        /// </summary>
        public void FishingUpdateBar(float amount)
        {
            _uiFishingBar.fillAmount = amount / 100.0f;
        }

        public void FishingShowHitButton(bool toggle)
        {
            _uiFishingHitAlert.SetActive(toggle);
        }

        #endregion

        #region Pedestal

        public void PedestalShowPrompt()
        {
            _uiPedestalWindow.SetActive(true);
        }

        /// <summary>
        /// Cancelling hides the prompt and has GameManager drop the pending item.
        /// </summary>
        public void PedestalCancelPrompt()
        {
            _uiPedestalWindow.SetActive(false);
            GameManager.Instance.Pedestal_CancelAddingItem();
        }

        /// <summary>
        /// After GameManager adds the item, the catalogue is rebuilt so it shows the item just
        /// added.
        /// </summary>
        public void PedestalConfirmFinish()
        {
            _uiPedestalWindow.SetActive(false);
            GameManager.Instance.Pedestal_ConfirmAddItem();
            Catalogue_Setup();
        }

        #endregion

        #region GameEvent

        public void GameEventShowPrompt()
        {
            _uiGameEventPrompt.SetActive(true);
        }

        /// <summary>
        /// Cancelling the prompt hides it and lets GameManager carry on with the event.
        /// </summary>
        public void GameEventCancelPrompt()
        {
            _uiGameEventPrompt.SetActive(false);
            GameManager.Instance.GameEventCarryOn();
        }

        /// <summary>
        /// Confirming hides the prompt and has GameManager end the event for the day.
        /// </summary>
        public void GameEventConfirmFinish()
        {
            _uiGameEventPrompt.SetActive(false);
            
            GameManager.Instance.GameEventFinishForTheDay();
        }


        #endregion

        #region Staff

        /// <summary>
        /// Hides every staff row, sets which fire buttons show, then turns on one row for each
        /// hired staff member.
        /// </summary>
        private void Staff_PrepareWindow()
        {
            for (int i = 0; i < _uiStaffData.StaffObj.Length; i++)
            {
                _uiStaffData.StaffObj[i].SetActive(false);
            }

            Staff_ShowAllFireButton(GamepadPlatformSetter.SettedPlatformByKey);

            Staff_UpdateStatus();
        }

        /// <summary>
        /// Each dropdown gets two options, housekeeper at index 0 and seller at index 1;
        /// Staff_UpdateStatus and Staff_DropdownChanged rely on these indices.
        /// </summary>
        private void Staff_PrepareStaffDropdown()
        {
            for (int i = 0; i < _uiStaffData.StaffDropdown.Length; i++)
            {
                _uiStaffData.StaffDropdown[i].options = new List<TMP_Dropdown.OptionData>();
                TMP_Dropdown.OptionData housekeeper = new TMP_Dropdown.OptionData() { text = Language_GetTextById("staffHousekeeper") };
                TMP_Dropdown.OptionData seller = new TMP_Dropdown.OptionData() { text = Language_GetTextById("staffSeller") };

                _uiStaffData.StaffDropdown[i].options.Add(housekeeper);
                _uiStaffData.StaffDropdown[i].options.Add(seller);
            }
        }

        /// <summary>
        /// After GameManager fires the staff member, the window is rebuilt so the remaining staff
        /// fill rows from the top.
        /// </summary>
        public void Staff_FireStaff(int staffOrderId)
        {
            GameManager.Instance.StaffFire(staffOrderId, true);
            Staff_PrepareWindow();
        }

        /// <summary>
        /// Row i shows hired staff i, so the row arrays must be at least as long as the hired list.
        /// </summary>
        private void Staff_UpdateStatus()
        {
            List<StaffDataSave> myStaff = GameManager.Instance.GetSavedDataWorld.GetListOfStaffHired;

            for (int i = 0; i < myStaff.Count; i++)
            {
                _uiStaffData.StaffObj[i].SetActive(true);
                _uiStaffData.StaffName[i].text = myStaff[i].GetStaffName;

                // Farmer maps to option 0 and ShopWorker to option 1; the dropdown and role label
                // are always set from the saved type.
                if (myStaff[i].GetStaffType == StaffType.Farmer)
                {
                    _uiStaffData.StaffDropdown[i].value = 0;
                    _uiStaffData.StaffRole[i].text = Language_GetTextById("staffHousekeeper");
                }
                else if (myStaff[i].GetStaffType == StaffType.ShopWorker)
                {
                    _uiStaffData.StaffDropdown[i].value = 1;
                    _uiStaffData.StaffRole[i].text = Language_GetTextById("staffSeller");
                }

                // Salaries are indexed by the staff type's integer value.
                _uiStaffData.StaffSalary[i].text = "$" + StaffManager.Instance.GetStaffSalaries[(int)myStaff[i].GetStaffType];
            }

            // With a gamepad, the first row's dropdown gets focus so the window can be navigated.
            if (myStaff.Count > 0 && GamepadPlatformSetter.UsingGamepad)
            {
                _uiStaffData.StaffDropdown[0].Select();
            }
        }

        /// <summary>
        /// On gamepad, only the fire button of the focused row is shown; with mouse input this does
        /// nothing and every button stays shown.
        /// </summary>
        public void ShowFireButton(int staffIndex)
        {
            if (!CoreManager.Instance.GetGamePadActive)
            {
                return;
            }

            for (int i = 0; i < _uiStaffData.StaffFireButton.Length; i++)
            {
                _uiStaffData.StaffFireButton[i].gameObject.SetActive(i == staffIndex);
            }
        }

        /// <summary>
        /// The choice depends on CoreManager's gamepad flag: gamepad shows only the first row's
        /// fire button, other input shows every fire button.
        /// </summary>
        public void Staff_ShowAllFireButton(Platform platform)
        {
            if (CoreManager.Instance.GetGamePadActive)
            {
                for (int i = 0; i < _uiStaffData.StaffFireButton.Length; i++)
                {
                    _uiStaffData.StaffFireButton[i].gameObject.SetActive(false);
                }
                _uiStaffData.StaffFireButton[0].gameObject.SetActive(true);
                return;
            }

            for (int i = 0; i < _uiStaffData.StaffFireButton.Length; i++)
            {
                _uiStaffData.StaffFireButton[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Each active row is taken to match hired staff at the same index, as set by
        /// Staff_UpdateStatus; the dropdown index is cast straight to StaffType, so the option
        /// order must line up with those enum values.
        /// </summary>
        public void Staff_DropdownChanged()
        {
            List<StaffDataSave> myStaff = GameManager.Instance.GetSavedDataWorld.GetListOfStaffHired;

            for (int i = 0; i < _uiStaffData.StaffObj.Length; i++)
            {
                if (_uiStaffData.StaffObj[i].activeSelf)
                {
                    GameManager.Instance.StaffChangeJob(myStaff[i], (StaffType)_uiStaffData.StaffDropdown[i].value, true);
                }
            }

            // The rows are refreshed afterwards so the role labels follow the new jobs.
            Staff_UpdateStatus();
        }

        #endregion

        #region Finances

        /// <summary>
        /// Label i in each period array shows transaction type i, so the Daily, Monthly and Yearly
        /// arrays must follow the FinanceTransaction order.
        /// </summary>
        private void FinancePrepareWindow()
        {
            SaveDataWorld data = GameManager.Instance.GetSavedDataWorld;

            for (int i = 0; i < uiFinanceData.Daily.Length; i++)
            {
                uiFinanceData.Daily[i].text = data.GetFinanceDaily((FinanceTransaction)i).ToString();
            }

            for (int i = 0; i < uiFinanceData.Monthly.Length; i++)
            {
                uiFinanceData.Monthly[i].text = data.GetFinanceMonthly((FinanceTransaction)i).ToString();
            }

            for (int i = 0; i < uiFinanceData.Yearly.Length; i++)
            {
                uiFinanceData.Yearly[i].text = data.GetFinanceYearly((FinanceTransaction)i).ToString();
            }

            // Each balance is the sum of all of that period's transaction values.
            uiFinanceData.DailyBalance.text = data.GetFinanceSum(data.GetFinanceDaily()).ToString();
            uiFinanceData.MonthlyBalance.text = data.GetFinanceSum(data.GetFinanceMonthly()).ToString();
            uiFinanceData.YearlyBalance.text = data.GetFinanceSum(data.GetFinanceYearly()).ToString();
            uiFinanceData.CoinsLeft.text = GameManager.Instance.GetPlayerCharacterData.GetCoins.ToString();
            uiFinanceData.LastYearProfit.text = data.GetFinanceLastYear.ToString();

        }

        #endregion

        #region Sailing

        /// <summary>
        /// Focus returns to the last destination the player picked, if any; otherwise, on gamepad
        /// only, a default button is chosen.
        /// </summary>
        private void SelectFirstSailingPoint()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
            
            if (lastFocus != null)
            {
                lastFocus.Select();
            }

            else if (GamepadPlatformSetter.UsingGamepad)
            {
                // In airship mode, the back-home button gets focus when the player is away from
                // home, and the single destination button otherwise.
                if (_isAirshipSailing)
                {
                    if (GameManager.Instance.GetLastWorldScenePoint != PlayerSpawnPoints.Home)
                    {
                        _uiSailingAirshipBackHome.GetComponent<Button>().Select();
                    }
                    else
                    {
                        _uiSailingAirshipDestination.GetComponent<Button>().Select();
                    }
                }

                else if (tempSavedVehicle != null)
                    uiSailingDestinations[(int)GameManager.Instance.GetLastWorldScenePoint].GetComponent<Button>().Select();
            }
        }

        /// <summary>
        /// Resets the sailing window for one vehicle; boatData may be null when there is no boat,
        /// and the travel button stays off for boats until a destination is chosen.
        /// </summary>
        public void SailingPrepareWindow(VehicleSaveData boatData, bool isAirship)
        {
            uiSailingWindow.SetActive(true);
            uiSailingDestinyWindow.SetActive(false);
            uiSailingMsgBg.SetActive(false);

            // tempSavedVehicle and _isAirshipSailing are kept for the destination, travel, repair
            // and refuel calls that follow.
            tempSavedVehicle = boatData;
            _isAirshipSailing = isAirship;

            _uiSailingFuelBtn.SetActive(false);
            _uiSailingRepairBtn.SetActive(false);

            _uiSailingAirshipDestination.SetActive(false);
            _uiSailingAirshipBackHome.SetActive(false);

            _uiSailingForBoat.SetActive(!_isAirshipSailing);
            _uiSailingForAirship.SetActive(_isAirshipSailing);

            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
            
            // The airship shows no boat destinations, only either the back-home button (when away
            // from home) or the single destination button, and its travel button starts enabled.
            if (_isAirshipSailing)
            {
                for (int i = 0; i < uiSailingDestinations.Length; i++)
                {
                    uiSailingDestinations[i].SetActive(false);
                }

                uiSailingDestinyNameAirship.text = "";
                if (GameManager.Instance.GetLastWorldScenePoint != PlayerSpawnPoints.Home)
                {
                    _uiSailingAirshipBackHome.SetActive(true);
                }
                else
                {
                    _uiSailingAirshipDestination.SetActive(true);
                }
                uiSailingDestinyTravelBtn.interactable = true;
            }
            else
            {
                // Without a boat, all destinations are hidden, the stats show dashes and a message
                // explains why.
                if (tempSavedVehicle == null)
                {
                    for (int i = 0; i < uiSailingDestinations.Length; i++)
                    {
                        uiSailingDestinations[i].SetActive(false);
                    }

                    uiSailingBoatFuel.text = "---";
                    uiSailingBoatResistance.text = "---";
                    SailingShowMsg("youDontHaveBoat");


                }
                else
                {
                    uiSailingBoatFuel.text = tempSavedVehicle.GetFuelLeft + " / " + tempSavedVehicle.GetFuelCapacity;
                    uiSailingBoatResistance.text = tempSavedVehicle.GetResistanceLeft + " / " + tempSavedVehicle.GetMaxResistance;

                    _uiSailingFuelBtn.SetActive(true);
                    _uiSailingRepairBtn.SetActive(true);

                    // Every destination is enabled and un-greyed first, so the greyed one always
                    // matches the current location even after moving.
                    for (int i = 0; i < uiSailingDestinations.Length; i++)
                    {
                        uiSailingDestinations[i].SetActive(true);
                        uiSailingDestinations[i].GetComponent<UiButtonAnimator>().ButtonEnable(true, true);
                        uiSailingDestinations[i].GetComponent<Animator>().SetBool("Grey", false);
                    }

                    // The destination matching the current location is disabled and greyed; the
                    // spawn point's integer value is used as the button index.
                    uiSailingDestinations[(int)GameManager.Instance.GetLastWorldScenePoint].GetComponent<UiButtonAnimator>().ButtonEnable(false, false);
                    uiSailingDestinations[(int)GameManager.Instance.GetLastWorldScenePoint].GetComponent<Animator>().SetBool("Grey", true);
                    uiSailingDestinations[1].SetActive(false);
                }

                uiSailingDestinyTravelBtn.interactable = false;
            }

            _uiSailingForAirship.SetActive(_isAirshipSailing);

            // Travel is picked on the full map, so any zoom is reset.
            WorldMap_ZoomOut();
        }

        /// <summary>
        /// Switches to airship mode before selecting, so SailingSelectDestiny takes the airship
        /// branch.
        /// </summary>
        public void SailingAirshipDestiny()
        {
            _isAirshipSailing = true;
            SailingSelectDestiny(4);
        }
        
        public void SailingAirshipBackHome()
        {
            SailingSelectDestiny((int)PlayerSpawnPoints.Home);
        }

        /// <summary>
        /// Looks up the spawn data for mapId, stores it for SailingStartTravel and fills the cost
        /// panel; mapId must be a valid index into the spawn list.
        /// </summary>
        public void SailingSelectDestiny(int mapId)
        {
            // The focused button is kept in lastFocus so SelectFirstSailingPoint can put focus
            // back on it later.
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
            {
                lastFocus = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
            }
            PlayerSpawnPointData mapData = GameManager.Instance.GetPlayerSpawnList[mapId];

            sailingTempMapId = mapId;
            // Choosing the current location hides both cost panels and disables travel.
            if ((int)GameManager.Instance.GetLastWorldScenePoint == mapId)
            {
                uiSailingDestinyWindow.SetActive(false);
                _uiSailingForBoat.SetActive(false);
                _uiSailingForAirship.SetActive(false);
                uiSailingDestinyTravelBtn.interactable = false;
                return;
            }

            uiSailingDestinyWindow.SetActive(true);
            string poiText = Language_GetPoi(mapData.PoiName);

            _uiSailingForBoat.SetActive(!_isAirshipSailing);
            _uiSailingForAirship.SetActive(_isAirshipSailing);
            

            if (_isAirshipSailing)
            {
                uiSailingDestinyNameAirship.text = poiText;
                // The flight home is free and always allowed; any other flight shows GameManager's
                // cost and is allowed only if GameManager says the airship can be used.
                if (mapId == (int)PlayerSpawnPoints.Home)
                {
                    uiSailingAirshipCoins.text = "$0";
                    uiSailingDestinyTravelBtn.interactable = true;
                }
                else
                {
                    uiSailingAirshipCoins.text = "$" + GameManager.Instance.SailingGetAirshipCost();
                    uiSailingDestinyTravelBtn.interactable = GameManager.Instance.SailingCanUseAirship();
                }
                
                return;
            }
            
            uiSailingDestinyName.text = poiText;

            // The real costs come from GameManager, which turns the spawn point's base fuel cost
            // and attrition into the values shown and checked here.
            float travelCostFuel = GameManager.Instance.SailingGetFuelRealCosts(mapData.TravelFuelCosts);
            float travelCostAttrition = GameManager.Instance.SailingGetDmgRealCosts(mapData.TravelAttrition);

            // When the skill at index 5 is level 4 or higher, the same costs are shown in blue
            // using TextMeshPro rich text.
            if (GameManager.Instance.GetPlayerCharacterData.GetSkillListLevel[5] >= 4)
            {
                uiSailingDestinyFuel.text = "<color=blue>" + travelCostFuel.ToString() + "</color>";
                uiSailingDestinyAttrition.text = "<color=blue>" + travelCostAttrition + "</color>";
            }
            else
            {
                uiSailingDestinyFuel.text = GameManager.Instance.SailingGetFuelRealCosts(mapData.TravelFuelCosts).ToString();
                uiSailingDestinyAttrition.text = travelCostAttrition.ToString();
            }

            // The boat branch reads tempSavedVehicle directly; SailingPrepareWindow hides the boat
            // destinations when it is null.
            if (tempSavedVehicle.GetFuelLeft < travelCostFuel)
            {
                uiSailingDestinyTravelBtn.interactable = false;
                SailingShowMsg("noFuelToTravel");
            }
            else if (tempSavedVehicle.GetResistanceLeft < travelCostAttrition)
            {
                uiSailingDestinyTravelBtn.interactable = false;
                SailingShowMsg("boatNotStrongEnough");
            }
            else
            {
                uiSailingDestinyTravelBtn.interactable = true;
                SailingShowMsg("travelGoodToGo");
            }

            // This check runs last, so an unavailable island always ends with the travel button
            // off and its own message, replacing any message set above.
            if (GameManager.Instance.IsSailingAvailable(mapId) == false)
            {
                uiSailingDestinyTravelBtn.interactable = false;
                SailingShowMsg("islandNotAvailable");
            }
        }

        /// <summary>
        /// Leaving airship mode here means the flag is only set while the window is open for an
        /// airship.
        /// </summary>
        public void SailingCloseMenu()
        {
            _isAirshipSailing = false;
            uiSailingWindow.SetActive(false);
        }

        /// <summary>
        /// Travels to the map id stored by SailingSelectDestiny; a negative id means no destination
        /// has been chosen yet.
        /// </summary>
        public void SailingStartTravel()
        {
            if (sailingTempMapId < 0)
            {
                Debug.LogError("PlayerHUD ERROR: sailing map ID is invalid.");
                return;
            }

            PlayerSpawnPointData mapData = GameManager.Instance.GetPlayerSpawnList[sailingTempMapId];

            if (_isAirshipSailing)
            {
                // Airship travel passes zero fuel and zero attrition.
                StartCoroutine(GameManager.Instance.SailingStart(sailingTempMapId, 0, 0, true));
            }
            else
            {
                // Picking the current location as the boat destination does nothing.
                if ((int)GameManager.Instance.GetLastWorldScenePoint == sailingTempMapId)
                {
                    return;
                }
                // The costs are worked out again here instead of reusing the displayed values; the
                // coroutine runs on this HUD object, so Unity stops it if the object is disabled
                // or destroyed.
                StartCoroutine(GameManager.Instance.SailingStart(sailingTempMapId, GameManager.Instance.SailingGetFuelRealCosts(mapData.TravelFuelCosts), GameManager.Instance.SailingGetDmgRealCosts(mapData.TravelAttrition), false));
            }

            // The window closes only when travel has started; both early returns leave it open.
            uiSailingWindow.SetActive(false);
            _isAirshipSailing = false;
        }

        /// <summary>
        /// Shows one localized message in the shared message box; each call replaces the previous
        /// text.
        /// </summary>
        void SailingShowMsg(string msg)
        {
            uiSailingMsgBg.SetActive(true);
            uiSailingMsgText.text = Language_GetTextById(msg);
        }

        /// <summary>
        /// Without a boat, or when resistance is already at its maximum, the fail sound and a
        /// message play and GameManager is not called.
        /// </summary>
        public void VehicleRepairCall()
        {
            if (tempSavedVehicle == null)
            {
                audioItemCantUse.Play();
                SailingShowMsg("youDontHaveBoat");
                return;
            }

            if (tempSavedVehicle.GetResistanceLeft >= tempSavedVehicle.GetMaxResistance)
            {
                audioItemCantUse.Play();
                SailingShowMsg("noRepairNeeded");
                return;
            }

            GameManager.Instance.VehicleRepair(tempSavedVehicle);
        }

        /// <summary>
        /// Without a boat, or when the tank is already full, the fail sound and a message play and
        /// GameManager is not called.
        /// </summary>
        public void VehicleRefuelCall()
        {
            if (tempSavedVehicle == null)
            {
                audioItemCantUse.Play();
                SailingShowMsg("youDontHaveBoat");
                return;
            }

            if (tempSavedVehicle.GetFuelLeft >= tempSavedVehicle.GetFuelCapacity)
            {
                audioItemCantUse.Play();
                SailingShowMsg("fuelAlreadyFull");
                return;
            }

            GameManager.Instance.VehicleRefuel(tempSavedVehicle);
        }
        /// <summary>
        /// Only the boat shows a repaired message, while the sound always plays; the window is
        /// rebuilt in boat mode so the resistance shown is the new value, then the message shows.
        /// </summary>
        public void VehicleRepaired(VehicleType vType)
        {
            audioSailingRepair.Play();
            SailingPrepareWindow(tempSavedVehicle, false);

            if (vType == VehicleType.Boat)
                SailingShowMsg("boatRepaired");
        }

        /// <summary>
        /// Only the boat shows a refuelled message, while the sound always plays; the window is
        /// rebuilt in boat mode so the fuel shown is the new value, then the message shows.
        /// </summary>
        public void VehicleRefueled(VehicleType vType)
        {
            audioSailingRefuel.Play();
            SailingPrepareWindow(tempSavedVehicle, false);

            if (vType == VehicleType.Boat)
                SailingShowMsg("boatRefueled");
        }

        /// <summary>
        /// The fail sound always plays, but the missing-repair-kit message shows only for the boat.
        /// </summary>
        public void VehicleNoRepairKit(VehicleType vType)
        {
            if (vType == VehicleType.Boat)
                SailingShowMsg("noRepairKit");
            audioItemCantUse.Play();
        }

        /// <summary>
        /// The fail sound always plays, but the no-fuel message shows only for the boat.
        /// </summary>
        public void VehicleNoFuel(VehicleType vType)
        {
            if (vType == VehicleType.Boat)
                SailingShowMsg("noFuelToRefuel");
            audioItemCantUse.Play();
        }
        #endregion

        #region Park Attractions

        /// <summary>
        /// Hides the park attraction window.
        /// </summary>
        public void ParkCloseMenu()
        {
            _uiParkAttractionWindow.SetActive(false);
        }

        #endregion
    }
}
