using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A pet house: the pet that lives in it sleeps at its place to sleep, and its canvas shows food and water.
    /// </summary>
    public class PropComponentPetHouse : PropComponentUiCanvas
    {
        #region Attributes
        [Header("======== HOUSE")]
        [Tooltip("Where the pet of this house sleep.")]
        [SerializeField] private Transform _placeToSleep;

        public Transform GetPlaceToSleep => _placeToSleep != null ? _placeToSleep : transform;
        #endregion

        #region Food
        private void OnEnable() => GameManager.OnPropPetAddFood += OnPropPetAddFood;

        private void OnDisable() => GameManager.OnPropPetAddFood -= OnPropPetAddFood;

        private void OnPropPetAddFood(int propId, float amount)
        {
            if (propScript.GetOwnedIdByPlayer != propId) return;
            propScript.GetOwnedSaveData.AddHouseFood(amount);
        }
        #endregion
    }
}
