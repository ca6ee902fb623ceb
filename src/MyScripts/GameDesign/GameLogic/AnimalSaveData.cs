using System;
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A farm animal the player owns: which animal, its name, home building, age, growth and production.
    /// </summary>
    [Serializable]
    public class AnimalSaveData
    {
        /// <summary> Days a young animal needs to grow up. </summary>
        private const int DaysToBecomeAdult = 7;

        [Header("======== ANIMAL")]
        [SerializeField] private int _animalUniqueId;
        [SerializeField] private AnimalIds _animalId;
        [SerializeField] private string _animalName = "";
        [Tooltip("Owned id of the building it lives in.")]
        [SerializeField] private int _animalHomePropId = -1;
        [SerializeField] private bool _isAdult;

        [Header("======== TIME")]
        [Tooltip("Day it was born or bought.")]
        [SerializeField] private DateData _dateCreated;
        [Tooltip("The world's running date (the same object), to count its age.")]
        [SerializeField] private DateData _worldDate;

        [Header("======== STATE")]
        [SerializeField] private int _happiness = 50;
        [SerializeField] private float _milkProgress;
        [SerializeField] private float _itemProgress;
        [SerializeField] private float[] _position = new float[3];
        [SerializeField] private float[] _homePosition = new float[3];

        public AnimalSaveData(int uniqueId, AnimalIds animalId, DateData worldDate, Vector3 position, int homePropId,
            Vector3 homePosition, bool isAdult)
        {
            _animalUniqueId = uniqueId;
            _animalId = animalId;
            _worldDate = worldDate;
            _dateCreated = new DateData { year = worldDate.year, month = worldDate.month, day = worldDate.day, season = worldDate.season };
            _animalHomePropId = homePropId;
            _isAdult = isAdult;
            _position = new[] { position.x, position.y, position.z };
            _homePosition = new[] { homePosition.x, homePosition.y, homePosition.z };
        }

        #region GET
        public int GetAnimalUniqueId => _animalUniqueId;
        public AnimalIds GetAnimalId => _animalId;
        public string GetAnimalName => _animalName;
        public int GetAnimalHomePropId => _animalHomePropId;
        /// <summary> Days since it was born or bought. </summary>
        public int GetAge => Mathf.Max(0, _worldDate.GetTotalDays - _dateCreated.GetTotalDays);
        /// <summary> 0 to 100: a young animal grows with its age, an adult is 100. </summary>
        public int GetAnimalGrowthLevel => _isAdult ? 100 : Mathf.Min(100, GetAge * 100 / DaysToBecomeAdult);
        public bool IsAdultAnimal => GetAnimalGrowthLevel >= 100;
        public int GetAnimalHappiness => _happiness;
        public float GetMilkProgress => _milkProgress;
        public float GetAnimalItemProgress => _itemProgress;
        public Vector3 GetPosition() => new Vector3(_position[0], _position[1], _position[2]);
        public Vector3 GetHomePosition() => new Vector3(_homePosition[0], _homePosition[1], _homePosition[2]);
        #endregion

        #region SET
        public void SetAnimalName(string animalName) => _animalName = animalName;

        /// <summary> Time makes the milk and the item (100 is ready). </summary>
        public void AddProgress(float milk, float item)
        {
            _milkProgress = Mathf.Min(100f, _milkProgress + milk);
            _itemProgress = Mathf.Min(100f, _itemProgress + item);
        }

        /// <summary> Milked: the next milk starts from zero. </summary>
        public void ResetMilkProgress() => _milkProgress = 0f;
        #endregion
    }
}
