/*
 * Holds the save record of one hired staff member, serialized inside the world's staff list. The
 * constructor sets the id, name, gender and house, while the job stays Farmer and the shop stays
 * -1 until set through the SET properties. Name and gender have no setters.
 */
using System;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A staff member hired by the player: name, looks, job, the house they live in and the shop they sell at.
    /// </summary>
    [Serializable]
    public class StaffDataSave
    {
        [SerializeField] private int _uniqueId;
        [SerializeField] private string _staffName = "";
        [Tooltip("Gender (also the staff prefab to create).")]
        [SerializeField] private int _gender;
        /// <summary>
        /// StaffManager's salary array is indexed by this value cast to int.
        /// </summary>
        [SerializeField] private StaffType _staffType = StaffType.Farmer;
        [Tooltip("Owned id of the staff house they live in, -1 for none.")]
        [SerializeField] private int _propHouseId = -1;
        [Tooltip("Owned id of the shop they sell at, -1 for none.")]
        [SerializeField] private int _shopPropId = -1;

        public StaffDataSave(int uniqueId, string staffName, int gender, int propHouseId)
        {
            _uniqueId = uniqueId;
            _staffName = staffName;
            _gender = gender;
            _propHouseId = propHouseId;
        }

        #region GET
        public int GetUniqueId => _uniqueId;
        /// <summary>
        /// GenerateRandomName compares against this name to avoid giving two staff members the same
        /// one.
        /// </summary>
        public string GetStaffName => _staffName;
        public StaffType GetStaffType => _staffType;
        public int GetPropHouseId => _propHouseId;
        public int GetShopPropId => _shopPropId;
        #endregion

        #region SET
        public StaffType SetStaffType { set => _staffType = value; }
        public int SetPropHouseId { set => _propHouseId = value; }
        public int SetShopPropId { set => _shopPropId = value; }
        #endregion
    }
}
