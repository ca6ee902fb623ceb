using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Staff rules: salary per staff type, how many staff the player may hire, the staff NPC
    /// prefabs (one per gender), and whether a staff house still has a free bed.
    /// </summary>
    public class StaffManager : MonoBehaviour
    {
        #region Static Inicialization
        public static StaffManager Instance { get; private set; }
        #endregion

        #region Setup
        [Header("======== STAFF")]
        [Tooltip("Daily salary of each staff type, the index is the StaffType value.")]
        [SerializeField] private int[] _staffSalaries = { 40, 60 };
        [Tooltip("Maximum number of staff hired at the same time.")]
        [SerializeField] private int _maxStaff = 6;
        [Tooltip("Staff NPC prefabs, the index is the gender.")]
        [SerializeField] private GameObject[] _staffNpcPrefabs;
        #endregion

        public int[] GetStaffSalaries => _staffSalaries;
        public int GetMaxStaff => _maxStaff;
        public GameObject[] GetStaffNpcPrefabs => _staffNpcPrefabs;
        public int TotalStaffHired => GameManager.Instance.GetSavedDataWorld.GetListOfStaffHired.Count;

        private void Awake()
        {
            Instance = this;
        }

        public bool IsThereStaffHouseAvailable()
        {
            var houses = GameManager.Instance.GetSavedDataWorld.GetListOfPropsCreated.FindAll(x => x.IsStaffHouse);
            int beds = 0;
            for (int i = 0; i < houses.Count; i++)
            {
                beds += houses[i].GetStaffSlotsAvailable;
            }
            return beds > TotalStaffHired;
        }
    }
}
