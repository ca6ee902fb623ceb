/*
 * Shows one calendar day: SetupDay stores the day and the HUD and prints the number, and
 * SetDayEvent shows or hides the event picture. SelectDay forwards the stored event and day to the
 * HUD, so SetupDay must run before it.
 */
using MyScripts.GameDesign.GameEvents;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public class UiCalendarHandler : MonoBehaviour
    {
        [Header("======== UI SETUP")] [SerializeField]
        TextMeshProUGUI uiDayText;
        [SerializeField] Animator _calendarButtonAnimator;
        [SerializeField] Image _dayEventImage;
        [Header("======== EVENT SETTINGS")] [SerializeField] [ReadOnly]
        GameEventData _gameEventData;

        PlayerHud _playerHud;
        int _day;
        
        public void SetupDay(PlayerHud hudMain, int day)
        {
            _day = day;
            _playerHud = hudMain;
            uiDayText.text = day.ToString();
        }
        public void SetDayEvent(GameEventData data)
        {
            _gameEventData = data;

            // With no event, the image is hidden, and SelectDay later passes null to both HUD
            // calls.
            if (_gameEventData == null)
            {
                _dayEventImage.gameObject.SetActive(false);
                return;
            }
            
            _dayEventImage.gameObject.SetActive(true);
            _dayEventImage.sprite = _gameEventData.EventImage;
        }
        public void HighlightDay(bool toggle)
        {
            // Drives the animator's "Active" bool parameter by name.
            _calendarButtonAnimator.SetBool("Active", toggle);
        }

        public void SelectDay()
        {
            _playerHud.WeddingCalendar_SelectDay(_gameEventData, _day);
            _playerHud.CalendarSelectDay(_gameEventData);
        }
    }
}
