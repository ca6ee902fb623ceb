using System.Collections.Generic;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.VacancySystem
{
    /// <summary>
    /// Rent rules for vacancy houses (rent paid per occupied house a day, chances a guest moves in
    /// or out) and the guest shown at each house: VacancyHouseCheck matches the guest objects to
    /// the occupancy kept in the world save.
    /// </summary>
    public class VacancyHouseManager : MonoBehaviour
    {
        #region Rules
        [Header("======== RENT RULES")]
        [Tooltip("Coins paid each day by every occupied vacancy house.")]
        [SerializeField] private int _rentPayment = 50;
        [Tooltip("Chance (0-100) each day that an empty house gets a guest.")]
        [SerializeField] private int _chanceToRent = 30;
        [Tooltip("Chance (0-100) each day that a guest leaves.")]
        [SerializeField] private int _chanceToLeave = 20;

        public int GetRentPayment => _rentPayment;
        public int GetChanceToRent => _chanceToRent;
        public int GetChanceToLeave => _chanceToLeave;
        #endregion

        #region Guests
        [Header("======== GUESTS")]
        [Tooltip("Guest object shown beside a rented house, created once per house.")]
        [SerializeField] private GameObject _guestPrefab;

        private readonly Dictionary<int, GameObject> _guestsByHouse = new Dictionary<int, GameObject>();

        /// <summary>
        /// Shows a guest at each one (hiding the others).
        /// </summary>
        public void VacancyHouseCheck()
        {
            var houses = GameManager.Instance.GetSavedDataWorld.GetListOfPropsCreated.FindAll(x => x.IsVacancyHouse);
            var seen = new HashSet<int>();
            for (int i = 0; i < houses.Count; i++)
            {
                int houseId = houses[i].GetOwnedId;
                seen.Add(houseId);
                bool inside = houses[i].IsGuestInside;

                _guestsByHouse.TryGetValue(houseId, out GameObject guest);
                if (guest == null && inside && _guestPrefab != null)
                {
                    guest = Instantiate(_guestPrefab, houses[i].GetPosition(), Quaternion.identity, transform);
                    _guestsByHouse[houseId] = guest;
                }
                if (guest != null) guest.SetActive(inside);
            }

            // Houses that were destroyed lose their guest.
            var gone = new List<int>();
            foreach (var pair in _guestsByHouse)
            {
                if (!seen.Contains(pair.Key)) gone.Add(pair.Key);
            }
            foreach (int id in gone)
            {
                if (_guestsByHouse[id] != null) Destroy(_guestsByHouse[id]);
                _guestsByHouse.Remove(id);
            }
        }
        #endregion
    }
}
