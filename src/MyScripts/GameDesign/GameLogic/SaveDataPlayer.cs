/*
 * Holds one profile's player-side save data as a single serializable object: profile name and game
 * versions, the character, the general stats, the bank balance and days, the wedding state and the
 * diary logs. The constructor builds a fresh profile sized by the counts it is given. The rest is
 * mostly get and set properties that callers read and write during play, and the object is written
 * out as a whole. ReDoStatsAmount resizes the stats array, so a profile made with a different stat
 * count fits the game's current count before AddNewStats or SetStats index into it.
 */
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.KickStarter;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// The player's save file of a profile (PlayerManager writes it with BinaryFormatter): the character,
    /// the general stats, the bank, the wedding, the KickStarter pledge and the diary.
    /// </summary>
    [Serializable]
    public class SaveDataPlayer
    {
        #region Attributes
        [Header("======== PROFILE")]
        [Tooltip("Name of the profile (empty when the slot holds no game).")]
        [SerializeField] private string _playerDataName = "";
        [Tooltip("Game version that created this profile.")]
        [SerializeField] private string _originalVersionSaved = "";
        [Tooltip("Game version that saved this profile last.")]
        [SerializeField] private string _lastVersionSaved = "";
        [SerializeField] private CharacterData _characterData;
        [Tooltip("General stats, in the order of PlayerStat.")]
        [SerializeField] private int[] _generalStats;
        [SerializeField] private KickStarterPledge _kickStarterPledge = KickStarterPledge.None;

        [Header("======== BANK")]
        [SerializeField] private int _bankCoinsDeposited;
        [Tooltip("Days since the interest was last added.")]
        [SerializeField] private int _bankDaysPassed;

        [Header("======== WEDDING")]
        [SerializeField] private bool _isWaitingWedding;
        [SerializeField] private bool _isMarried;
        /// <summary>
        /// CharacterIds.NULL marks that there is no spouse.
        /// </summary>
        [SerializeField] private CharacterIds _marriedToNpc = CharacterIds.NULL;
        [SerializeField] private int _weddingDay;
        [SerializeField] private int _weddingMonth;

        [Header("======== DIARY")]
        [SerializeField] private List<DiaryData> _diaryLogs = new List<DiaryData>();
        #endregion

        /// <summary>
        /// Both version strings start out equal, and a null version becomes an empty string. The
        /// stats array starts all zero, with one slot per player stat, and CharacterData is built
        /// from the skill, buffer and XP-per-level values.
        /// </summary>
        public SaveDataPlayer(string gameVersion, int numberOfPlayerStats, int numberOfSkills, int numberOfBuffers,
            int xpCharacterPerLevel, int xpSkillPerLevel)
        {
            _originalVersionSaved = gameVersion ?? "";
            _lastVersionSaved = _originalVersionSaved;
            _generalStats = new int[numberOfPlayerStats];
            _characterData = new CharacterData(numberOfSkills, numberOfBuffers, xpCharacterPerLevel, xpSkillPerLevel);
        }

        #region PROFILE
        public string GetPlayerDataName => _playerDataName;
        /// <summary>
        /// Set properties in this class are write-only, so a value is assigned as SetPlayerDataName
        /// = name rather than through a method call.
        /// </summary>
        public string SetPlayerDataName { set => _playerDataName = value; }
        public string GetOriginalVersionSaved => _originalVersionSaved;
        public string SetLastVersionSaved { set => _lastVersionSaved = value; }
        public CharacterData GetCharacterData => _characterData;
        public CharacterData SetCharacterData { set => _characterData = value; }
        public KickStarterPledge GetKickStarterPledge => _kickStarterPledge;
        public KickStarterPledge SetKickStarterPledge { set => _kickStarterPledge = value; }
        /// <summary>
        /// Returns the live list, not a copy, so diary entries that callers add are saved with the
        /// profile.
        /// </summary>
        public List<DiaryData> GetDiaryLogs => _diaryLogs;
        #endregion

        #region STATS
        public int[] GetGeneralStats => _generalStats;

        /// <summary> Keeps the stats when the game has a different number of them than the profile. </summary>
        public void ReDoStatsAmount(int numberOfPlayerStats)
        {
            // Nothing changes when the sizes already match.
            if (_generalStats != null && _generalStats.Length == numberOfPlayerStats) return;

            int[] stats = new int[numberOfPlayerStats];
            if (_generalStats != null)
            {
                // Only the overlapping part is copied. Example: a profile with 10 stats in a game
                // with 12 keeps stats 0 to 9 and gains two zeros; in a game with 8 it keeps 0 to 7
                // and drops the last two. A null array gives all zeros.
                Array.Copy(_generalStats, stats, Math.Min(_generalStats.Length, numberOfPlayerStats));
            }
            _generalStats = stats;
        }

        public void AddNewStats(PlayerStat statId, int amount)
        {
            // A stat id outside the array is ignored instead of throwing. This relies on
            // _generalStats being non-null, and both the constructor and ReDoStatsAmount leave it
            // that way.
            if ((int)statId < 0 || (int)statId >= _generalStats.Length) return;
            _generalStats[(int)statId] += amount;
        }

        public void SetStats(PlayerStat statId, int value)
        {
            if ((int)statId < 0 || (int)statId >= _generalStats.Length) return;
            _generalStats[(int)statId] = value;
        }
        #endregion

        #region BANK
        public int GetBankCoinsDeposited => _bankCoinsDeposited;
        public int SetBankCoinsDeposited { set => _bankCoinsDeposited = value; }
        public int GetBankDaysPassed => _bankDaysPassed;
        public int SetBankDaysPassed { set => _bankDaysPassed = value; }
        #endregion

        #region WEDDING
        public bool IsWaitingWedding => _isWaitingWedding;
        public bool SetIsWaitingWedding { set => _isWaitingWedding = value; }
        public bool IsMarried => _isMarried;
        public bool SetIsMarried { set => _isMarried = value; }
        public CharacterIds GetMarriedToNpc => _marriedToNpc;
        public CharacterIds SetMarriedToNpc { set => _marriedToNpc = value; }
        public int GetWeddingDay => _weddingDay;
        public int SetWeddingDay { set => _weddingDay = value; }
        public int GetWeddingMonth => _weddingMonth;
        public int SetWeddingMonth { set => _weddingMonth = value; }
        #endregion
    }
}
