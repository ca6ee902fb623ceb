using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Vehicles
{
    /// <summary>
    /// A vehicle the player can buy: boats (at the pier) and land vehicles (spawned from a garage).
    /// </summary>
    [CreateAssetMenu(fileName = "New Vehicle", menuName = "Game/Vehicle Data")]
    public class VehicleData : ScriptableObject
    {
        [Header("======== SETUP DATA")]
        [Tooltip("Type of vehicle.")]
        [SerializeField] private VehicleType vehicleType;
        [Tooltip("Localization ID of the name.")]
        [SerializeField] private string localizationName;
        [Tooltip("Picture for the trade window.")]
        [SerializeField] private Sprite picture;
        [Tooltip("Prefab to spawn (land vehicles).")]
        [SerializeField] private GameObject vehiclePrefab;
        [Tooltip("Boats only: index of the boat at the pier (GameManager boats at the pier).")]
        [SerializeField] private int boatArrayId;

        [Header("======== VALUES")]
        [Tooltip("Price.")]
        [SerializeField] private int worthValue;
        [Tooltip("Resistance of a new vehicle.")]
        [SerializeField] private float maxResistance = 100f;
        [Tooltip("Fuel tank of a new vehicle.")]
        [SerializeField] private float fuelCapacity = 100f;

        #region GET

        public VehicleType GetVehicleType => vehicleType;
        public string GetLocalizationName => localizationName;
        public Sprite GetPicture => picture;
        public GameObject GetVehiclePrefab => vehiclePrefab;
        public int GetBoatArrayId => boatArrayId;
        public int GetWorthValue => worthValue;
        public float GetMaxResistance => maxResistance;
        public float GetFuelCapacity => fuelCapacity;

        #endregion
    }
}
