using System;
using System.Collections;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Messages;
using UnityEngine;

namespace MyScripts.GameDesign.GameEvents
{
    /// <summary>
    /// Runs the calendar events and the letters of the world.
    /// Events: on a day that has one, the event is prepared (time paused, its scenery shown, its
    /// music played) and runs until the player finishes it for the day; then the player goes home
    /// and time goes on. Letters: each letter that has not been read yet shows its object in the
    /// world; reading it adds the message to the world save.
    /// </summary>
    public class GameEventsManager : MonoBehaviour
    {
        #region Static Inicialization
        public static GameEventsManager Instance { get; private set; }
        #endregion

        #region Events Setup
        [Header("======== GAME EVENTS")]
        [Tooltip("Calendar of all game events.")]
        [SerializeField] private GameEventsList _gameEventsList;
        [Tooltip("Scenery shown while an event runs, the index is the GameEventType value.")]
        [SerializeField] private GameObject[] _eventSceneryByType;
        [Tooltip("Music of each event, the index is the GameEventType value.")]
        [SerializeField] private AudioClip[] _eventMusicByType;
        [Tooltip("How NPCs answer during each event, the index is the GameEventType value.")]
        [SerializeField] private NpcInteractionResult[] _npcInteractionByType;
        #endregion

        #region Letters Setup
        [Header("======== LETTERS")]
        [Tooltip("All letters (messages) of the game; a letter's id is its message id.")]
        [SerializeField] private MessageData[] _lettersList;
        [Tooltip("World object of each letter, same order as the letters list.")]
        [SerializeField] private GameObject[] _letterObjects;
        #endregion

        private bool _isEventStarting;
        private bool _isEventRunning;
        private GameEventData _eventOfTheDay;
        private int _lastEventDay = -1;
        private int _lastEventMonth = -1;
        private int _lastEventYear = -1;

        #region Getters
        public bool IsEventStarting => _isEventStarting;
        public bool IsEventRunning => _isEventRunning;
        public GameEventsList GetGameEventsList => _gameEventsList;
        public GameEventData GetGameEventOfTheDay => _eventOfTheDay;
        public int GetQuantityOfLetters => _lettersList.Length;

        public NpcInteractionResult GetNpcInteractionForCurrentEvent
        {
            get
            {
                int type = _eventOfTheDay != null ? (int)_eventOfTheDay.EventType : -1;
                return type >= 0 && type < _npcInteractionByType.Length ? _npcInteractionByType[type] : NpcInteractionResult.DefaultWaiting;
            }
        }

        public MessageData GetMessageDataById(int messageId) => Array.Find(_lettersList, x => x != null && x.GetMessageId == messageId);
        #endregion

        #region Builtin
        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            GameManager.OnDayPassed += CheckGameEvents;
            GameManager.OnDayPassed += CheckGameLetters;
        }

        private void OnDisable()
        {
            GameManager.OnDayPassed -= CheckGameEvents;
            GameManager.OnDayPassed -= CheckGameLetters;
        }
        #endregion

        #region Events
        /// <summary>
        /// Starts today's event, if there is one and it was not finished today already; a day that comes while the
        /// player sleeps starts its event once the player has woken.
        /// </summary>
        public void CheckGameEvents()
        {
            if (GameManager.Instance.GetPlayerIsSleeping)
            {
                StartCoroutine(CheckGameEventsOnWakeUp());
                return;
            }
            if (_isEventStarting || _isEventRunning || _gameEventsList == null) return;

            var today = GameManager.Instance.GetCurrentDate;
            if (today.day == _lastEventDay && today.month == _lastEventMonth && today.year == _lastEventYear) return;

            GameEventData todayEvent = FindEventOn(today.day, today.month);
            if (todayEvent == null) return;

            _lastEventDay = today.day;
            _lastEventMonth = today.month;
            _lastEventYear = today.year;
            StartEvent(todayEvent);
        }

        private IEnumerator CheckGameEventsOnWakeUp()
        {
            yield return new WaitWhile(() => GameManager.Instance.GetPlayerIsSleeping);
            CheckGameEvents();
        }

        private GameEventData FindEventOn(int day, int month)
        {
            var player = GameManager.Instance.GetSavedDataPlayer;
            foreach (GameEventData data in _gameEventsList.EventsList)
            {
                if (data == null) continue;
                if (data.EventType == GameEventType.Event_Wedding)
                {
                    // The wedding happens on the day the player chose, kept in the player save.
                    if (player.IsWaitingWedding && player.GetWeddingDay == day && player.GetWeddingMonth == month) return data;
                    continue;
                }
                if (data.DayToHappen == day && data.MonthToHappen == month) return data;
            }
            return null;
        }

        private void StartEvent(GameEventData eventData)
        {
            _eventOfTheDay = eventData;
            _isEventStarting = true;
            GameManager.Instance.GameEventSetPrepare();
            GameManager.Instance.GameEventPauseTimeSimulation(true);
            SetEventScenery((int)eventData.EventType, true);

            int type = (int)eventData.EventType;
            AudioClip music = type < _eventMusicByType.Length ? _eventMusicByType[type] : null;
            GameManager.Instance.GameEventFinishedPreparation(music);

            _isEventStarting = false;
            _isEventRunning = true;
            GameManager.Instance.GameEventCarryOn();
        }

        /// <summary>
        /// Ends the running event: its scenery goes away and the player is taken home, where time
        /// goes on again.
        /// </summary>
        public void PrepareToFinishEvent()
        {
            if (!_isEventRunning) return;

            _isEventRunning = false;
            SetEventScenery((int)_eventOfTheDay.EventType, false);
            if (_eventOfTheDay.EventType == GameEventType.Event_Wedding)
            {
                GameManager.Instance.Wedding_Finish();
            }
            _eventOfTheDay = null;
            StartCoroutine(GameManager.Instance.GameEventMovePlayerBack());
        }

        private void SetEventScenery(int type, bool toggle)
        {
            if (type < _eventSceneryByType.Length && _eventSceneryByType[type] != null)
            {
                _eventSceneryByType[type].SetActive(toggle);
            }
        }
        #endregion

        #region Letters
        /// <summary>
        /// Shows the world object of every letter not read yet, hides the ones already read.
        /// </summary>
        public void CheckGameLetters()
        {
            var world = GameManager.Instance.GetSavedDataWorld;
            for (int i = 0; i < _lettersList.Length && i < _letterObjects.Length; i++)
            {
                if (_lettersList[i] == null || _letterObjects[i] == null) continue;
                _letterObjects[i].SetActive(!world.MessageCheckIfExist(_lettersList[i].GetMessageId));
            }
        }
        #endregion
    }
}
