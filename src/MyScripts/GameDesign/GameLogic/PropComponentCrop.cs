/*
 * A crop field. Planting and harvest come as GameManager events filtered by this prop's id:
 * planting stores the seed, its days to grow and the day number of the current date, and harvest
 * clears them. Ready means the current day number minus the planted one has reached the days to
 * grow, and Update switches between growing and ready graphics from that check on every frame
 * while a seed is planted.
 */
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A crop field: seeds planted on a day are ready to harvest after their days to grow.
    /// </summary>
    public class PropComponentCrop : PropComponentUiCanvas
    {
        #region Attributes
        [Header("======== CROP GRAPHICS")]
        [Tooltip("Graphics shown from planting until ready.")]
        [SerializeField] private GameObject _growingGraphics;
        [Tooltip("Graphics shown when ready to harvest.")]
        [SerializeField] private GameObject _readyGraphics;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private bool _seedPlanted;
        [SerializeField, ReadOnly] private int _seedItemId = -1;
        [SerializeField, ReadOnly] private int _dayPlanted;
        [SerializeField, ReadOnly] private int _daysToHarvest;

        public bool IsSeedPlanted => _seedPlanted;
        public int GetSeedItemId => _seedItemId;
        /// <summary>
        /// Needs GameManager.Instance, as both days are turned into day numbers from its calendar.
        /// </summary>
        public bool GetReadyToHarvest => _seedPlanted && DaysSinceStart(GameManager.Instance.GetCurrentDate) - _dayPlanted >= _daysToHarvest;
        #endregion

        #region Unity Functions
        private void OnEnable()
        {
            GameManager.OnPropPlantSeeds += OnPlantSeeds;
            GameManager.OnPropCropHarvest += OnHarvest;
        }

        private void OnDisable()
        {
            GameManager.OnPropPlantSeeds -= OnPlantSeeds;
            GameManager.OnPropCropHarvest -= OnHarvest;
        }

        private void Update()
        {
            if (!_seedPlanted) return;
            bool ready = GetReadyToHarvest;
            // Runs every frame only while planted, so after a harvest the graphics stay as
            // OnHarvest left them.
            if (_readyGraphics != null) _readyGraphics.SetActive(ready);
            if (_growingGraphics != null) _growingGraphics.SetActive(!ready);
        }
        #endregion

        #region Crop
        private void OnPlantSeeds(int propId, int itemId, int daysToHarvest)
        {
            // Each crop hears every planting event; only the one whose owned or scenery id matches
            // takes it.
            if (propScript == null || propId != propScript.GetOwnedIdOrSceneryId) return;
            _seedPlanted = true;
            _seedItemId = itemId;
            _daysToHarvest = daysToHarvest;
            // The planting day is kept as a day number, so readiness is a plain subtraction.
            _dayPlanted = DaysSinceStart(GameManager.Instance.GetCurrentDate);
        }

        private void OnHarvest(int propId)
        {
            if (propScript == null || propId != propScript.GetOwnedIdOrSceneryId) return;
            _seedPlanted = false;
            _seedItemId = -1;
            // Hides both graphics, as Update no longer runs its switch once no seed is planted.
            if (_readyGraphics != null) _readyGraphics.SetActive(false);
            if (_growingGraphics != null) _growingGraphics.SetActive(false);
        }

        private static int DaysSinceStart(DateData date)
        {
            int daysPerMonth = GameManager.Instance.GetDaysPerMonth;
            int monthsPerYear = GameManager.Instance.GetMonthsPerYear;
            // Counts days from year 0 with the game's calendar: with 28 days a month and 4 months
            // a year, year 1, month 2, day 5 gives (1 * 4 + 2) * 28 + 5 = 173. Season is not used.
            return (date.year * monthsPerYear + date.month) * daysPerMonth + date.day;
        }
        #endregion
    }
}
