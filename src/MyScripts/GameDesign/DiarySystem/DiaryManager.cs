using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.DiarySystem
{
    /// <summary>
    /// Writes the player's diary: each entry id is logged once, with the date it happened, into the
    /// player save; and gives the picture of an entry to the diary window.
    /// </summary>
    public class DiaryManager : MonoBehaviour
    {
        #region Static Inicialization
        public static DiaryManager Instance { get; private set; }
        #endregion

        #region Pictures
        [Header("======== DIARY PICTURES")]
        [Tooltip("Picture of each diary entry, the index is the DiaryEntryId value.")]
        [SerializeField] private Texture[] _entryPictures;
        #endregion

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Logs the entry with today's date, unless the diary already has it. note is only written
        /// to the log.
        /// </summary>
        public void AddNewEntry(DiaryEntryId entryId, string note = "")
        {
            var logs = GameManager.Instance.GetSavedDataPlayer.GetDiaryLogs;
            if (logs.Exists(x => x.DiaryId == entryId)) return;

            DateData today = GameManager.Instance.GetCurrentDate;
            var dateAdded = new DateData
            {
                day = today.day,
                month = today.month,
                year = today.year,
                hour = today.hour,
                minute = today.minute,
                season = today.season
            };
            logs.Add(new DiaryData(entryId, dateAdded));
            Debug.Log($"DiaryManager: new entry {entryId} {note}");
        }

        public void LoadPictureFromDiary(DiaryEntryId entryId, RawImage target)
        {
            int id = (int)entryId;
            Texture picture = id >= 0 && id < _entryPictures.Length ? _entryPictures[id] : null;
            target.texture = picture;
            target.gameObject.SetActive(picture != null);
        }
    }
}
