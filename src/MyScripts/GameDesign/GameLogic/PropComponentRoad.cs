using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A road piece: tourists walk higher on side walks than on the road.
    /// </summary>
    public class PropComponentRoad : JokerBehaviour
    {
        #region Attributes
        [Header("======== ROAD")]
        [Tooltip("Is this piece a side walk (else it is road)?")]
        [SerializeField] private bool _isSideWalk;

        public bool IsSideWalk => _isSideWalk;
        #endregion
    }
}
