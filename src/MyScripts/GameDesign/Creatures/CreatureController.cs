using MyScripts.GameCore;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.Creatures
{
    /// <summary>
    /// An enemy creature activated by a creature region: its data and level, and its unique id by which the region
    /// finds it again. When it is disabled (defeated or put back in the pool) it leaves its region.
    /// </summary>
    public class CreatureController : JokerBehaviour
    {
        #region Attributes
        [Header("======== STATE")]
        [SerializeField, ReadOnly] private int _creatureUniqueId = -1;
        [SerializeField, ReadOnly] private CreatureLevel _creatureLevel;

        private CreatureEnemyData _creatureData;
        private CreatureRegionHandler _region;

        public int GetCreatureUniqueId => _creatureUniqueId;
        #endregion

        #region Unity Functions
        private void OnDisable()
        {
            if (_region == null) return;
            _region.ResetCreatureFromRegion(_creatureUniqueId);
            _region = null;
        }
        #endregion

        #region Setup
        public void SetupCreature(int uniqueId, CreatureEnemyData data, CreatureRegionHandler region, CreatureLevel level)
        {
            _creatureUniqueId = uniqueId;
            _creatureData = data;
            _region = region;
            _creatureLevel = level;
        }
        #endregion
    }
}
