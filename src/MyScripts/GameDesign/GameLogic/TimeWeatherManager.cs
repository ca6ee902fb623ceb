using System;
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Runs the in-game clock and calendar (hours, days, months, seasons, years) and the weather.
    /// The date it advances is the world save's own DateData, so saving the world keeps the date.
    /// A day rolls over at midnight (or when forced by the master client) and then GameManager's
    /// DayTurnOver runs; weather is rolled each new day and announced through OnWeatherChanged.
    /// </summary>
    public class TimeWeatherManager : MonoBehaviour
    {
        #region Static Events
        public static Action OnWeatherChanged;
        #endregion

        #region Calendar Setup
        [Header("======== CALENDAR")]
        [Tooltip("Hours in one in-game day.")]
        [SerializeField] private int _hoursPerDay = 24;
        [Tooltip("Days in one month (the calendar UI reads this).")]
        [SerializeField] private int _daysPerMonth = 30;
        [Tooltip("Months in one year, one season per month.")]
        [SerializeField] private int _monthsPerYear = 4;
        [Tooltip("Real seconds that one full in-game day lasts.")]
        [SerializeField] private float _fullDayInSeconds = 1440f;
        [Tooltip("How many times faster the clock runs while the player sleeps.")]
        [SerializeField] private float _sleepingTimeSpeed = 30f;
        [Tooltip("Hour when the day starts (before it, it is night).")]
        [SerializeField] private float _dayStartHour = 6f;
        [Tooltip("Hour when the night starts.")]
        [SerializeField] private float _nightStartHour = 19f;
        [Tooltip("Every how many in-game hours the master client sends its time to the others.")]
        [SerializeField] private float _onlineSyncEveryHours = 1f;
        #endregion

        #region Weather Setup
        [Header("======== WEATHER")]
        [Tooltip("Chance (0-100) of rain or snow on a new day, one value per season (Spring, Summer, Fall, Winter).")]
        [SerializeField] private float[] _weatherChancePerSeason = { 30f, 15f, 35f, 40f };
        [Tooltip("Parent of the weather effects (rain, snow), it follows the player.")]
        [SerializeField] private Transform _weatherAssetsRoot;
        [Tooltip("Rain effect, used outside winter.")]
        [SerializeField] private GameObject _rainObject;
        [Tooltip("Snow effect, used in winter.")]
        [SerializeField] private GameObject _snowObject;
        [Tooltip("Sun light, rotated by the time of day.")]
        [SerializeField] private Transform _sunLight;
        [Tooltip("Audio for thunders.")]
        [SerializeField] private AudioSource _thunderAudio;
        [Tooltip("Minimum and maximum real seconds between thunders while it rains.")]
        [SerializeField] private Vector2 _thunderInterval = new Vector2(20f, 60f);
        #endregion

        #region Terrain Layers
        [Header("======== TERRAIN LAYERS")]
        [Tooltip("Terrain layers for spring and summer.")]
        [SerializeField] private TerrainLayer[] _terrainLayersNormal;
        [Tooltip("Terrain layers for fall.")]
        [SerializeField] private TerrainLayer[] _terrainLayersFall;
        [Tooltip("Terrain layers for winter.")]
        [SerializeField] private TerrainLayer[] _terrainLayersSnow;
        #endregion

        #region Running State
        private DateData _currentDate = new DateData();
        private float _currentTimeOfDay;
        private bool _isRainingOrSnowing;
        private bool _isIndoor;
        private bool _simulationPaused;
        private bool _playerSleeping;
        private bool _systemLoaded;
        private float _thunderTimer;
        private float _onlineSyncTimer;
        private int _lastHourShown = -1;
        #endregion

        #region Getters
        public DateData GetCurrentDate => _currentDate;
        public float GetCurrentTimeOfDay => _currentTimeOfDay;
        public int GetHoursPerDay => _hoursPerDay;
        public int GetDaysPerMonth => _daysPerMonth;
        public int GetMonthsPerYear => _monthsPerYear;
        /// <summary> In-game minutes that pass in one real second: the unit of the game's timers (GameManager.GetGameTimeScale). </summary>
        public float GetFullDayTimeScale => _hoursPerDay * 60f / _fullDayInSeconds;
        public bool GetIsItNight => _currentTimeOfDay < _dayStartHour || _currentTimeOfDay >= _nightStartHour;
        public bool IsItWinter => _currentDate.season == Season.Winter;
        public bool IsRainingOrSnowing => _isRainingOrSnowing;
        public TerrainLayer[] GetTerrainLayersNormal => _terrainLayersNormal;
        public TerrainLayer[] GetTerrainLayersFall => _terrainLayersFall;
        public TerrainLayer[] GetTerrainLayersSnow => _terrainLayersSnow;

        public string GetDateFormat(int year, int month, int day) => $"{day:00}/{month:00}/{year}";
        #endregion

        #region Loading
        /// <summary>
        /// Takes the date kept in the world save, so the clock goes on from where it was saved.
        /// </summary>
        public void LoadDateFirst()
        {
            _currentDate = GameManager.Instance.GetSavedDataWorld.GetCurrentDate;
            if (_currentDate.day < 1) _currentDate.day = 1;
            if (_currentDate.month < 1) _currentDate.month = 1;
            if (_currentDate.year < 1) _currentDate.year = 1;
            _currentDate.season = SeasonOfMonth(_currentDate.month);
            _currentTimeOfDay = _currentDate.hour + _currentDate.minute / 60f;
        }

        /// <summary>
        /// Starts the simulation: rolls the weather of the loaded day and places the sun.
        /// </summary>
        public void LoadSystem()
        {
            _systemLoaded = true;
            _simulationPaused = false;
            WeatherStartOrStop(RollWeather() ? 1 : 2);
            UpdateSun();
        }
        #endregion

        #region Builtin
        private void Update()
        {
            if (!_systemLoaded || _simulationPaused) return;

            UpdateDayNightCycle(false, false);
            UpdateThunder();
        }
        #endregion

        #region Day Cycle
        /// <summary>
        /// Advances the clock by this frame's game time. forceMonthChange jumps to the first day
        /// of the next month, forceDayChange to the next day (both as received from the master
        /// client). Without them a day rolls over at midnight, except on a client in a match, which
        /// waits for the master's forced change.
        /// </summary>
        public void UpdateDayNightCycle(bool forceMonthChange, bool forceDayChange)
        {
            if (forceMonthChange)
            {
                _currentDate.day = _daysPerMonth;
                NextDay(true);
                return;
            }

            if (forceDayChange)
            {
                // A client held at the end of the day starts the new one at midnight.
                if (_currentTimeOfDay >= _hoursPerDay - 0.01f) _currentTimeOfDay = 0f;
                NextDay(true);
                return;
            }

            _currentTimeOfDay += Time.deltaTime * GetFullDayTimeScale / 60f * (_playerSleeping ? _sleepingTimeSpeed : 1f);

            bool isClient = CoreManager.Instance != null && CoreManager.Instance.IsMultiplayer && !CoreManager.Instance.IsMasterClient;
            if (_currentTimeOfDay >= _hoursPerDay)
            {
                if (isClient)
                {
                    _currentTimeOfDay = _hoursPerDay - 0.001f;
                }
                else
                {
                    _currentTimeOfDay -= _hoursPerDay;
                    NextDay(false);
                    GameManager.Instance.Online_DayCycle_ForceDayChange();
                }
            }

            StoreHourInDate();
            UpdateSun();

            if (!isClient)
            {
                _onlineSyncTimer += Time.deltaTime * GetFullDayTimeScale / 60f;
                if (_onlineSyncTimer >= _onlineSyncEveryHours)
                {
                    _onlineSyncTimer = 0f;
                    GameManager.Instance.Online_DayCycle_CurrentTimeOfDay(_currentTimeOfDay);
                }
            }

            if ((int)_currentTimeOfDay != _lastHourShown)
            {
                _lastHourShown = (int)_currentTimeOfDay;
                UpdateDateAndHourUi();
            }
        }

        public void SetCurrentTimeOfDay(float hour)
        {
            _currentTimeOfDay = Mathf.Repeat(hour, _hoursPerDay);
            StoreHourInDate();
            UpdateSun();
            UpdateDateAndHourUi();
        }

        public void SetSimulationPause(bool toggle) => _simulationPaused = toggle;

        public void PlayerSleepToggle(bool toggle) => _playerSleeping = toggle;

        private void NextDay(bool forcedPass)
        {
            _currentDate.day++;
            if (_currentDate.day > _daysPerMonth)
            {
                _currentDate.day = 1;
                _currentDate.month++;
                if (_currentDate.month > _monthsPerYear)
                {
                    _currentDate.month = 1;
                    _currentDate.year++;
                }
                _currentDate.season = SeasonOfMonth(_currentDate.month);
            }

            GameManager.Instance.DayTurnOver(forcedPass);

            bool isClient = CoreManager.Instance != null && CoreManager.Instance.IsMultiplayer && !CoreManager.Instance.IsMasterClient;
            if (!isClient)
            {
                bool weather = RollWeather();
                WeatherStartOrStop(weather ? 1 : 2);
                GameManager.Instance.Online_WeatherSendToggle(weather);
            }

            UpdateDateAndHourUi();
        }

        private Season SeasonOfMonth(int month)
        {
            // One season per month when a year has four months, else the year is split in four.
            int seasonId = (month - 1) * 4 / Mathf.Max(1, _monthsPerYear);
            return (Season)Mathf.Clamp(seasonId, 0, 3);
        }

        private void StoreHourInDate()
        {
            _currentDate.hour = (int)_currentTimeOfDay;
            _currentDate.minute = (int)((_currentTimeOfDay - _currentDate.hour) * 60f);
        }

        private void UpdateSun()
        {
            if (_sunLight == null) return;
            // Midday points the sun straight down, midnight straight up.
            float angle = (_currentTimeOfDay / _hoursPerDay) * 360f - 90f;
            _sunLight.rotation = Quaternion.Euler(angle, 170f, 0f);
        }
        #endregion

        #region Weather
        private bool RollWeather()
        {
            int seasonId = (int)_currentDate.season;
            float chance = seasonId < _weatherChancePerSeason.Length ? _weatherChancePerSeason[seasonId] : 0f;
            return Random.Range(0f, 100f) < chance;
        }

        /// <summary>
        /// 1 starts rain (snow in winter), 2 stops it.
        /// </summary>
        public void WeatherStartOrStop(int weatherCode)
        {
            _isRainingOrSnowing = weatherCode == 1;
            _thunderTimer = Random.Range(_thunderInterval.x, _thunderInterval.y);
            UpdateWeatherVisuals();
            OnWeatherChanged?.Invoke();
        }

        public void WeatherCastThunder()
        {
            if (_thunderAudio != null && !_isIndoor)
            {
                _thunderAudio.Play();
            }
        }

        private void UpdateThunder()
        {
            if (!_isRainingOrSnowing || IsItWinter || _playerSleeping) return;
            bool isClient = CoreManager.Instance != null && CoreManager.Instance.IsMultiplayer && !CoreManager.Instance.IsMasterClient;
            if (isClient) return;

            _thunderTimer -= Time.deltaTime;
            if (_thunderTimer > 0f) return;

            _thunderTimer = Random.Range(_thunderInterval.x, _thunderInterval.y);
            WeatherCastThunder();
            GameManager.Instance.Online_WeatherThunderSend();
        }

        public void WeatherMoveAssetsToPlayer(Transform playerWeatherParent)
        {
            if (_weatherAssetsRoot == null || playerWeatherParent == null) return;
            _weatherAssetsRoot.SetParent(playerWeatherParent, false);
            _weatherAssetsRoot.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Indoors the rain and snow are hidden; outdoors they show again as the weather is.
        /// </summary>
        public void IndoorSceneToggle(SceneAmbientType ambientType)
        {
            _isIndoor = ambientType != SceneAmbientType.Outdoor;
            UpdateWeatherVisuals();
        }

        private void UpdateWeatherVisuals()
        {
            bool show = _isRainingOrSnowing && !_isIndoor;
            if (_rainObject != null) _rainObject.SetActive(show && !IsItWinter);
            if (_snowObject != null) _snowObject.SetActive(show && IsItWinter);
        }
        #endregion

        #region UI
        public void UpdateDateAndHourUi()
        {
            var hud = GameManager.Instance != null ? GameManager.Instance.playerHud : null;
            if (hud == null) return;

            hud.UpdateDateAndHour(_currentDate.year.ToString(), $"{_currentDate.day:00}/{_currentDate.month:00}",
                GetHourText(), _currentDate.season);
        }

        private string GetHourText()
        {
            int hour = _currentDate.hour;
            int minute = _currentDate.minute;
            bool amPm = CoreManager.Instance != null && CoreManager.Instance.MiscGetHourFormat == 1;
            if (!amPm) return $"{hour:00}:{minute:00}";

            int hour12 = hour % 12 == 0 ? 12 : hour % 12;
            return $"{hour12}:{minute:00} {(hour < 12 ? "am" : "pm")}";
        }
        #endregion
    }
}
