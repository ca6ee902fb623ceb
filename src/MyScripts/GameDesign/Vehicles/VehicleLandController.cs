using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.Vehicles
{
    /// <summary>
    /// A land vehicle (bicycle, scooter, quadricycle) in the world: its saved data, its driver and its health.
    /// </summary>
    public class VehicleLandController : JokerBehaviour
    {
        #region Attributes
        [Header("======== STATE")]
        [SerializeField, ReadOnly] private bool _someoneUsing;

        private VehicleSaveData _vehicleSaveData;
        private Vector3 _respawnPosition;

        public VehicleSaveData GetVehicleSaveData => _vehicleSaveData;
        public int GetUniqueId => _vehicleSaveData != null ? _vehicleSaveData.GetUniqueId : -1;
        #endregion

        #region Unity Functions
        private void OnEnable()
        {
            GameManager.OnVehicleHealthChanged += OnVehicleHealthChanged;
            GameManager.OnVehicleRespawn += OnVehicleRespawn;
        }

        private void OnDisable()
        {
            GameManager.OnVehicleHealthChanged -= OnVehicleHealthChanged;
            GameManager.OnVehicleRespawn -= OnVehicleRespawn;
        }
        #endregion

        #region Vehicle
        public void PrepareVehicle(VehicleSaveData saveData)
        {
            _vehicleSaveData = saveData;
            _respawnPosition = transform.position;
        }

        public bool IsSomeoneUsing() => _someoneUsing;

        public void SetDriver(bool driving)
        {
            _someoneUsing = driving;
            if (!driving && _vehicleSaveData != null)
            {
                _vehicleSaveData.SetPosition(transform.position);
            }
        }

        /// <summary>
        /// Moves the vehicle by the driver's input of this frame, facing where it goes.
        /// </summary>
        public void Drive(Vector3 movement)
        {
            if (movement.sqrMagnitude < 0.000001f) return;
            transform.position += movement;
            transform.rotation = Quaternion.LookRotation(new Vector3(movement.x, 0f, movement.z).normalized);
        }

        public void HealthSetToMax()
        {
            _vehicleSaveData.RepairVehicle();
            if (IsMultiplayer)
            {
                GameManager.Instance.Online_LandVehicle_HealthChange(GetUniqueId, _vehicleSaveData.GetMaxResistance);
            }
        }

        private void OnVehicleHealthChanged(int uniqueId, float amountChanged)
        {
            if (uniqueId != GetUniqueId) return;
            _vehicleSaveData.RepairVehicle();
        }

        private void OnVehicleRespawn(int uniqueId)
        {
            if (uniqueId != GetUniqueId) return;
            _someoneUsing = false;
            transform.position = _respawnPosition;
        }
        #endregion
    }
}
