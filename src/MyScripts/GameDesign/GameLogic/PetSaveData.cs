/*
 * Serializable save record of one owned pet. Age is counted as the days between its creation date
 * and the world date it holds, and growth and adulthood are derived from that age unless the pet
 * was saved as adult. Positions are kept as three-float arrays and rebuilt as vectors on read, and
 * happiness is held as a float clamped to 0 to 100.
 */
using System;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A pet the player owns: which pet, its name, home, age, growth and happiness.
    /// </summary>
    [Serializable]
    public class PetSaveData
    {
        /// <summary> Days a young pet needs to grow up. </summary>
        private const int DaysToBecomeAdult = 7;

        [Header("======== PET")]
        [SerializeField] private int _petUniqueId;
        [SerializeField] private PetId _petTypeId;
        [SerializeField] private string _petName = "";
        [Tooltip("Owned id of the pet house it lives in.")]
        [SerializeField] private int _homePropId = -1;
        [SerializeField] private bool _isAdult;

        [Header("======== TIME")]
        [Tooltip("Day it was born or bought.")]
        [SerializeField] private DateData _dateCreated;
        /// <summary>
        /// Unlike the creation date, this one is held, not copied, so the age read here follows the
        /// world date as it advances.
        /// </summary>
        [Tooltip("The world's running date (the same object), to count its age.")]
        [SerializeField] private DateData _worldDate;

        [Header("======== STATE")]
        [SerializeField] private float _happiness = 50f;
        [SerializeField] private float[] _position = new float[3];
        [SerializeField] private float[] _homePosition = new float[3];

        public PetSaveData(int uniqueId, PetId petTypeId, DateData worldDate, Vector3 position, int homePropId,
            Vector3 homePosition, bool isAdult)
        {
            _petUniqueId = uniqueId;
            _petTypeId = petTypeId;
            _worldDate = worldDate;
            // Copies the world date's fields into a new object, so the creation date stays fixed
            // while the world date moves on.
            _dateCreated = new DateData { year = worldDate.year, month = worldDate.month, day = worldDate.day, season = worldDate.season };
            // -1 is the field's default for a pet with no house.
            _homePropId = homePropId;
            _isAdult = isAdult;
            // Stored as plain float arrays of x, y, z; GetPosition and GetHomePosition rebuild the
            // vectors.
            _position = new[] { position.x, position.y, position.z };
            _homePosition = new[] { homePosition.x, homePosition.y, homePosition.z };
        }

        #region GET
        public int GetPetUniqueId => _petUniqueId;
        public PetId GetPetTypeId => _petTypeId;
        public string GetPetName => _petName;
        public int GetHomePropId => _homePropId;
        /// <summary> Days since it was born or bought. </summary>
        public int GetAge => Mathf.Max(0, _worldDate.GetTotalDays - _dateCreated.GetTotalDays);
        /// <summary> 0 to 100: a young pet grows with its age, an adult is 100. </summary>
        public int GetGrowthLevel => _isAdult ? 100 : Mathf.Min(100, GetAge * 100 / DaysToBecomeAdult);
        /// <summary>
        /// True when saved as adult or once age reaches 7 days: age 3 gives 3 * 100 / 7 = 42 by
        /// integer division, age 7 gives 100, age 10 is capped at 100.
        /// </summary>
        public bool IsAdultPet => GetGrowthLevel >= 100;
        /// <summary>
        /// Rounds the float happiness to the nearest whole number, so 50.6 reads as 51.
        /// </summary>
        public int GetHappiness => Mathf.RoundToInt(_happiness);
        public Vector3 GetPosition() => new Vector3(_position[0], _position[1], _position[2]);
        public Vector3 GetHomePosition() => new Vector3(_homePosition[0], _homePosition[1], _homePosition[2]);
        #endregion

        #region SET
        /// <summary>
        /// Stores the name as given, with no check on null or empty text.
        /// </summary>
        public void SetPetName(string petName) => _petName = petName;

        /// <summary> Petting or playing makes it happier (0 to 100). </summary>
        public void AddHappiness(float amount) => _happiness = Mathf.Clamp(_happiness + amount, 0f, 100f);
        #endregion
    }
}
