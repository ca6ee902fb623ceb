using System;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.DiarySystem
{
    /// <summary>
    /// One entry of the player's diary: which entry it is and the day it was written.
    /// </summary>
    [Serializable]
    public class DiaryData
    {
        [Tooltip("Which diary entry this is (its text and picture are found by this id).")]
        [SerializeField] private DiaryEntryId _diaryId;
        [Tooltip("In-game date when the entry was added.")]
        [SerializeField] private DateData _dateAdded;

        public DiaryData(DiaryEntryId diaryId, DateData dateAdded)
        {
            _diaryId = diaryId;
            _dateAdded = dateAdded;
        }

        #region GET
        public DiaryEntryId DiaryId => _diaryId;
        public DateData DateAdded => _dateAdded;
        #endregion
    }
}
