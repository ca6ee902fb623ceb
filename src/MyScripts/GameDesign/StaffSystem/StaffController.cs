using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.StaffSystem
{
    /// <summary>
    /// A staff member hired by the player: a farmer or a shop worker who tends the shop given to it.
    /// </summary>
    public class StaffController : JokerBehaviour
    {
        #region Attributes
        [Header("======== GRAPHICS")]
        [Tooltip("Broom shown while the work animation sweeps.")]
        [SerializeField] private GameObject _broomGraphic;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private int _uniqueId = -1;
        [SerializeField, ReadOnly] private string _staffName;

        private StaffDataSave _staffData;
        private PropComponentShop _shopTended;
        #endregion

        #region Unity Functions
        private void OnEnable()
        {
            GameManager.OnStaffFire += OnStaffFire;
            GameManager.OnStaffFireAll += OnStaffFireAll;
            GameManager.OnStaffJobsChanged += OnStaffJobsChanged;
        }

        private void OnDisable()
        {
            GameManager.OnStaffFire -= OnStaffFire;
            GameManager.OnStaffFireAll -= OnStaffFireAll;
            GameManager.OnStaffJobsChanged -= OnStaffJobsChanged;
        }

        private void OnDestroy()
        {
            if (_shopTended != null) _shopTended.SetSeller(false);
        }
        #endregion

        #region Setup
        /// <summary>
        /// Sets the staff from its saved data; a shop worker becomes the seller of its shop.
        /// </summary>
        public void SetupStaff(StaffDataSave staffData)
        {
            _staffData = staffData;
            _uniqueId = staffData.GetUniqueId;
            _staffName = staffData.GetStaffName;
            gameObject.name = "Staff_" + _staffName;

            if (_shopTended != null)
            {
                _shopTended.SetSeller(false);
                _shopTended = null;
            }

            if (staffData.GetStaffType != StaffType.ShopWorker || staffData.GetShopPropId == -1) return;

            var props = FindObjectsOfType<InteractionHandler>();
            for (int i = 0; i < props.Length; i++)
            {
                if (props[i].GetComponentShop == null || props[i].GetOwnedIdByPlayer != staffData.GetShopPropId) continue;
                _shopTended = props[i].GetComponentShop;
                _shopTended.SetSeller(true);
                transform.position = _shopTended.transform.position;
                break;
            }
        }

        /// <summary> A fired staff member leaves the world. </summary>
        private void OnStaffFire(int staffUniqueId)
        {
            if (staffUniqueId == _uniqueId) Destroy(gameObject);
        }

        private void OnStaffFireAll()
        {
            Destroy(gameObject);
        }

        /// <summary> The jobs were given out again: the staff takes up its new job and shop. </summary>
        private void OnStaffJobsChanged()
        {
            if (_staffData != null) SetupStaff(_staffData);
        }

        public void BroomToggle(bool toggle)
        {
            if (_broomGraphic != null) _broomGraphic.SetActive(toggle);
        }
        #endregion
    }
}
