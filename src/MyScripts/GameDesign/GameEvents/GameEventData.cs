/*
 * Asset pairing a calendar event type and picture with a day and month; GameEventsManager matches
 * these two numbers against the current date to find the day's event, except for weddings, whose
 * date comes from the player save.
 */
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.GameEvents
{
    /// <summary>
    /// An event of the calendar (festival, holiday, birthday, wedding) and the day it happens.
    /// </summary>
    [CreateAssetMenu(fileName = "New Game Event", menuName = "Game/Game Event Data")]
    public class GameEventData : ScriptableObject
    {
        [Header("======== EVENT")]
        [Tooltip("Type of event; its name is also the localization ID.")]
        [SerializeField] private GameEventType eventType;
        [Tooltip("Picture shown in the calendar.")]
        [SerializeField] private Sprite eventImage;

        [Header("======== DATE")]
        [Tooltip("Day of the month (1 to 30).")]
        [SerializeField] private int dayToHappen = 1;
        [Tooltip("Month (1 = first month).")]
        [SerializeField] private int monthToHappen = 1;

        #region GET

        /// <summary>
        /// GameEventsManager casts this type to int to index its scenery, music and NPC answer
        /// arrays.
        /// </summary>
        public GameEventType EventType => eventType;
        public Sprite EventImage => eventImage;
        public int DayToHappen => dayToHappen;
        public int MonthToHappen => monthToHappen;

        #endregion
    }
}
