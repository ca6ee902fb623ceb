using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A barn, coop or pigsty: the farm animals that live in it sleep at its place to sleep, and its canvas shows food and water.
    /// </summary>
    public class PropComponentAnimalHouse : PropComponentUiCanvas
    {
        #region Attributes
        [Header("======== HOUSE")]
        [Tooltip("Where the animals of this house sleep.")]
        [SerializeField] private Transform _placeToSleep;

        public Transform GetPlaceToSleep => _placeToSleep != null ? _placeToSleep : transform;
        #endregion

        #region Food
        private void OnEnable() => GameManager.OnPropAnimalAddFood += OnPropAnimalAddFood;

        private void OnDisable() => GameManager.OnPropAnimalAddFood -= OnPropAnimalAddFood;

        private void OnPropAnimalAddFood(int propId, float amount)
        {
            if (propScript.GetOwnedIdByPlayer != propId) return;
            propScript.GetOwnedSaveData.AddHouseFood(amount);
        }
        #endregion
    }
}
