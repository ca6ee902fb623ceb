/*
 * Keeps the ticket cost of each park attraction, indexed by ParkAttractionId, and tells whether
 * any park attraction exists among the world's created props. Awake assigns the static Instance
 * every time, so the last ParkManager to wake is the one callers reach.
 */
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Park
{
    /// <summary>
    /// Park rules: the ticket cost of each attraction, and whether the player has built any.
    /// </summary>
    public class ParkManager : MonoBehaviour
    {
        #region Static Inicialization
        public static ParkManager Instance { get; private set; }
        #endregion

        #region Costs
        [Header("======== PARK ATTRACTIONS")]
        [Tooltip("Ticket cost of each attraction, the index is the ParkAttractionId value.")]
        [SerializeField] private int[] _attractionCosts;

        public int[] GetAttractionCosts => _attractionCosts;
        /// <summary>
        /// Casts the enum to an index, so Carousel (1) reads _attractionCosts[1]; an array shorter
        /// than the enum throws IndexOutOfRangeException.
        /// </summary>
        public int GetAttractionBaseCost(ParkAttractionId attractionId) => _attractionCosts[(int)attractionId];
        #endregion

        /// <summary>
        /// Scans the saved world's created props again on every read, so the result reflects any
        /// props added or removed since the last check.
        /// </summary>
        public bool IsThereParkAttraction => GameManager.Instance.GetSavedDataWorld.GetListOfPropsCreated.Exists(x => x.IsParkAttraction);

        private void Awake()
        {
            Instance = this;
        }
    }
}
