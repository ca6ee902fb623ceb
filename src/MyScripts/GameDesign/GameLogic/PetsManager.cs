using MyScripts.GameDesign.PetsSystem;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Holds the data of every pet kind; a pet's type id is its index here.
    /// </summary>
    public class PetsManager : MonoBehaviour
    {
        #region Pets Data
        [Header("======== PETS DATA")]
        [Tooltip("All pet kinds, in the order of their ids.")]
        [SerializeField] private PetData[] _petDataList;

        public PetData[] GetPetDataList => _petDataList;
        #endregion
    }
}
