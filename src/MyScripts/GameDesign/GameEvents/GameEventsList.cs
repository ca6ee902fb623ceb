using UnityEngine;

namespace MyScripts.GameDesign.GameEvents
{
    /// <summary>
    /// The calendar of game events (festivals, holidays, the wedding).
    /// </summary>
    [CreateAssetMenu(fileName = "GameEventsList", menuName = "Game/Game Events List")]
    public class GameEventsList : ScriptableObject
    {
        [Header("======== EVENTS")]
        [Tooltip("All events of the year; entries may be empty.")]
        [SerializeField] private GameEventData[] _eventsList;

        public GameEventData[] EventsList => _eventsList;
    }
}
