using System;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Vehicles
{
    /// <summary>
    /// A vehicle the player owns (the boat, or a land vehicle parked in a garage): its wear and fuel.
    /// </summary>
    [Serializable]
    public class VehicleSaveData
    {
        [Header("======== VEHICLE")]
        [SerializeField] private int _uniqueId;
        [SerializeField] private VehicleType _vehicleType;
        [Tooltip("Owned id of the garage it lives in (-1 for the boat).")]
        [SerializeField] private int _propHomeId = -1;
        [Tooltip("Index of the boat model (boats only).")]
        [SerializeField] private int _boatArrayId = -1;

        [Header("======== STATE")]
        [SerializeField] private float _maxResistance;
        [SerializeField] private float _resistanceLeft;
        [SerializeField] private float _fuelCapacity;
        [SerializeField] private float _fuelLeft;
        [SerializeField] private float _positionX;
        [SerializeField] private float _positionY;
        [SerializeField] private float _positionZ;

        /// <summary> A new vehicle starts repaired and with a full tank. </summary>
        public VehicleSaveData(int uniqueId, VehicleType vehicleType, int propHomeId, int boatArrayId,
            float maxResistance, float fuelCapacity, Vector3 position)
        {
            _uniqueId = uniqueId;
            _vehicleType = vehicleType;
            _propHomeId = propHomeId;
            _boatArrayId = boatArrayId;
            _maxResistance = maxResistance;
            _resistanceLeft = maxResistance;
            _fuelCapacity = fuelCapacity;
            _fuelLeft = fuelCapacity;
            SetPosition(position);
        }

        #region GET
        public int GetUniqueId => _uniqueId;
        public VehicleType GetVehicleType => _vehicleType;
        public int GetPropHomeId => _propHomeId;
        public int GetBoatArrayId => _boatArrayId;
        public float GetMaxResistance => _maxResistance;
        public float GetResistanceLeft => _resistanceLeft;
        public float GetFuelCapacity => _fuelCapacity;
        public float GetFuelLeft => _fuelLeft;
        public Vector3 GetPosition => new Vector3(_positionX, _positionY, _positionZ);
        #endregion

        #region SET
        public void SetPosition(Vector3 position)
        {
            _positionX = position.x;
            _positionY = position.y;
            _positionZ = position.z;
        }

        public void RepairVehicle() => _resistanceLeft = _maxResistance;

        public void RefuelVehicle() => _fuelLeft = _fuelCapacity;

        /// <summary> A trip uses fuel and wears the vehicle, never below zero. </summary>
        public void RemoveFuelAndResistance(float fuel, float resistance)
        {
            _fuelLeft = Mathf.Max(0f, _fuelLeft - fuel);
            _resistanceLeft = Mathf.Max(0f, _resistanceLeft - resistance);
        }
        #endregion
    }
}
