/*
 * Unlocks the game's achievements. The game reports what happened (coins earned, things built,
 * items found, staff hired ...); the manager keeps the running counts, decides when a goal is
 * reached and raises OnAchievementCall with the achievement, which the store platform
 * (SteamManager) unlocks. Achievements belong to the player, not to one saved world, so the counts
 * are kept in PlayerPrefs and go on across saves and sessions.
 */
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.Achievements
{
    public class AchievementsManager : MonoBehaviour
    {
        #region Static Inicialization
        public static AchievementsManager Instance { get; private set; }

        /// <summary>
        /// Raised each time an achievement is reached. The platform decides if it was already unlocked.
        /// </summary>
        public static Action<AchievementId> OnAchievementCall;
        #endregion

        #region Goals
        [Header("======== GOALS")]
        [Tooltip("Quest that finishes the abandoned house.")]
        [SerializeField] private int _abandonedHouseQuestId;
        [Tooltip("Coins to earn in total.")]
        [SerializeField] private int _coinsToCollect = 100000;
        [Tooltip("Museum pedestals to fill.")]
        [SerializeField] private int _museumItemsToPlace = 20;
        [Tooltip("Different things to build.")]
        [SerializeField] private int _buildingsToBuild = 3;
        [Tooltip("Different items to collect.")]
        [SerializeField] private int _itemsToCollect = 100;
        [Tooltip("Staff to hire in total.")]
        [SerializeField] private int _staffToHire = 5;
        [Tooltip("Treasures to find in total.")]
        [SerializeField] private int _treasuresToCollect = 10;
        #endregion

        #region Progress
        private const string PrefsCoins = "AchCoinsCollected";
        private const string PrefsStaff = "AchStaffHired";
        private const string PrefsTreasures = "AchTreasuresCollected";
        private const string PrefsBuildings = "AchBuildingsBuilt";
        private const string PrefsItems = "AchItemsCollected";
        private const string PrefsVehicles = "AchVehiclesBuilt";

        [Header("======== PROGRESS")]
        [SerializeField, ReadOnly] private int _coinsCollected;
        [SerializeField, ReadOnly] private int _staffHired;
        [SerializeField, ReadOnly] private int _treasuresCollected;

        /// <summary>
        /// Prop ids built, item ids collected and land vehicle types built, each counted once.
        /// </summary>
        private HashSet<int> _buildingsBuilt;
        private HashSet<int> _itemsCollected;
        private HashSet<int> _vehiclesBuilt;
        #endregion

        #region Unity Functions
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);

            LoadProgress();
        }
        #endregion

        #region Achievements
        public void SetAchievement(AchievementId achievementId)
        {
            Debug.Log("Achievement reached: " + achievementId);
            OnAchievementCall?.Invoke(achievementId);
        }

        /// <summary>
        /// Called when a quest is completed: the abandoned house counts once its quest is done.
        /// </summary>
        public void CheckQuest_AbandonedHouse()
        {
            if (PlayerManager.Instance != null && PlayerManager.Instance.QuestCheckIfCompleted(_abandonedHouseQuestId))
            {
                SetAchievement(AchievementId.Abandoned_house);
            }
        }

        public void AddCoinsCollected(int coins)
        {
            _coinsCollected = (int)Math.Min((long)_coinsCollected + coins, int.MaxValue);
            PlayerPrefs.SetInt(PrefsCoins, _coinsCollected);

            if (_coinsCollected >= _coinsToCollect)
            {
                SetAchievement(AchievementId.Coins_collected);
            }
        }

        /// <summary>
        /// Takes the number of museum pedestals holding an item.
        /// </summary>
        public void CheckMuseumItems(int itemsPlaced)
        {
            if (itemsPlaced >= _museumItemsToPlace)
            {
                SetAchievement(AchievementId.Museum_complete);
            }
        }

        public void BuildingsBuiltCheck(int propId)
        {
            if (AddToSet(_buildingsBuilt, propId, PrefsBuildings) && _buildingsBuilt.Count >= _buildingsToBuild)
            {
                SetAchievement(AchievementId.Builder);
            }
        }

        /// <summary>
        /// Counts each land vehicle type once; the bicycle, the scooter and the quadricycle all built
        /// reach the achievement.
        /// </summary>
        public void AddVehicleBuilt(VehicleType vehicleType)
        {
            AddToSet(_vehiclesBuilt, (int)vehicleType, PrefsVehicles);

            if (_vehiclesBuilt.Contains((int)VehicleType.Bicycle) && _vehiclesBuilt.Contains((int)VehicleType.Scooter) && _vehiclesBuilt.Contains((int)VehicleType.Quadricycle))
            {
                SetAchievement(AchievementId.Land_vehicles);
            }
        }

        public void AddItemCollected(ItemData itemData)
        {
            if (AddToSet(_itemsCollected, itemData.GetItemDataId, PrefsItems) && _itemsCollected.Count >= _itemsToCollect)
            {
                SetAchievement(AchievementId.Collector);
            }
        }

        public void AddTouristHired()
        {
            _staffHired++;
            PlayerPrefs.SetInt(PrefsStaff, _staffHired);

            if (_staffHired >= _staffToHire)
            {
                SetAchievement(AchievementId.Staff_hired);
            }
        }

        /// <summary>
        /// Called for every item picked up; only treasures count.
        /// </summary>
        public void AddItemTreasureCollected(ItemData itemData)
        {
            if (itemData.GetItemType != ItemType.Treasure)
            {
                return;
            }

            _treasuresCollected++;
            PlayerPrefs.SetInt(PrefsTreasures, _treasuresCollected);

            if (_treasuresCollected >= _treasuresToCollect)
            {
                SetAchievement(AchievementId.Treasure_hunter);
            }
        }

        /// <summary>
        /// DEBUG: starts every count from zero again.
        /// </summary>
        public void ResetAllAchievements()
        {
            Debug.Log("Achievements progress reset!");
            PlayerPrefs.DeleteKey(PrefsCoins);
            PlayerPrefs.DeleteKey(PrefsStaff);
            PlayerPrefs.DeleteKey(PrefsTreasures);
            PlayerPrefs.DeleteKey(PrefsBuildings);
            PlayerPrefs.DeleteKey(PrefsItems);
            PlayerPrefs.DeleteKey(PrefsVehicles);
            LoadProgress();
        }
        #endregion

        #region Saved Progress
        private void LoadProgress()
        {
            _coinsCollected = PlayerPrefs.GetInt(PrefsCoins, 0);
            _staffHired = PlayerPrefs.GetInt(PrefsStaff, 0);
            _treasuresCollected = PlayerPrefs.GetInt(PrefsTreasures, 0);
            _buildingsBuilt = LoadSet(PrefsBuildings);
            _itemsCollected = LoadSet(PrefsItems);
            _vehiclesBuilt = LoadSet(PrefsVehicles);
        }

        /// <summary>
        /// Adds the id and saves the set; false when it was already there.
        /// </summary>
        private static bool AddToSet(HashSet<int> set, int id, string prefsKey)
        {
            if (!set.Add(id))
            {
                return false;
            }

            PlayerPrefs.SetString(prefsKey, string.Join(",", set));
            return true;
        }

        private static HashSet<int> LoadSet(string prefsKey)
        {
            var set = new HashSet<int>();
            foreach (string value in PlayerPrefs.GetString(prefsKey, "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(value, out int id))
                {
                    set.Add(id);
                }
            }

            return set;
        }
        #endregion
    }
}
