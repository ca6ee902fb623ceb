/*
 * An asset holding one farm animal kind's fixed data: its id, the prefab to spawn, the
 * localization key of its details, its picture and its sell value. The game reads it through
 * getters and cannot change it.
 */
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.Creatures
{
    /// <summary>
    /// A farm animal the player can buy and raise.
    /// </summary>
    [CreateAssetMenu(fileName = "New Animal", menuName = "Game/Animal Data")]
    public class AnimalData : ScriptableObject
    {
        [Header("======== SETUP DATA")]
        [Tooltip("Animal ID, also the index in CreaturesManager's animal list.")]
        [SerializeField] private AnimalIds animalId;
        [Tooltip("Animal prefab to spawn.")]
        [SerializeField] private GameObject animalPrefab;
        [Tooltip("Localization ID of the details text.")]
        [SerializeField] private string animalDetails;
        [Tooltip("Picture for the animal window.")]
        [SerializeField] private Sprite picture;
        [Tooltip("Coins the player gets when selling it.")]
        [SerializeField] private int sellValue;

        #region GET

        public AnimalIds GetAnimalId => animalId;
        public GameObject GetAnimalPrefab => animalPrefab;
        public string GetAnimalDetails => animalDetails;
        public Sprite GetPicture => picture;
        public int GetSellValue => sellValue;

        #endregion
    }
}
