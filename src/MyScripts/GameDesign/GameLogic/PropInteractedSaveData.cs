using System;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A prop the player used up (picked, chopped, destroyed) that comes back after some days.
    /// </summary>
    [Serializable]
    public class PropInteractedSaveData
    {
        [Tooltip("Scenery or owned id of the prop.")]
        [SerializeField] private int _propId;
        [Tooltip("Owned id of the prop when a player owns it, -1 for scenery.")]
        [SerializeField] private int _ownerId;
        [SerializeField] private int _daysLeft;

        public PropInteractedSaveData(int propId, int ownerId, int daysLeft)
        {
            _propId = propId;
            _ownerId = ownerId;
            _daysLeft = daysLeft;
        }

        public int GetPropId => _propId;
        public int GetOwnerId => _ownerId;
        public int GetDaysLeft => _daysLeft;

        public void DecreaseDaysLeft() => _daysLeft--;
    }
}
