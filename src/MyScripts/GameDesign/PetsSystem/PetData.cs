/*
 * Defines an adoptable pet as a ScriptableObject asset, made from the Game/Pet Data menu, holding
 * its id, the prefab to spawn, the localization id of its details and its picture.
 */
using UnityEngine;

namespace MyScripts.GameDesign.PetsSystem
{
    /// <summary>
    /// A pet the player can adopt.
    /// </summary>
    [CreateAssetMenu(fileName = "New Pet", menuName = "Game/Pet Data")]
    public class PetData : ScriptableObject
    {
        [Header("======== SETUP DATA")]
        [Tooltip("Pet ID, also the index in PetsManager's pet list.")]
        [SerializeField] private PetId petId;
        [Tooltip("Pet prefab to spawn.")]
        [SerializeField] private GameObject petPrefab;
        [Tooltip("Localization ID of the details text.")]
        [SerializeField] private string petDetails;
        [Tooltip("Picture for the pet window.")]
        [SerializeField] private Sprite picture;

        #region GET

        public PetId GetPetId => petId;
        public GameObject GetPetPrefab => petPrefab;
        public string GetPetDetails => petDetails;
        public Sprite GetPicture => picture;

        #endregion
    }
}
