// The pets' and farm animals' content: the dog and the chick (each its data and prefab, on the Animal layer with its
// agent), adopted or bought in build mode once their house stands.
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.PetsSystem;
using UnityEngine;
using UnityEngine.AI;

namespace Example
{
    public static partial class Content
    {
        private static PetData s_Dog;

        /// <summary>The dog, the one pet kind (PetId.Dog).</summary>
        public static PetData Dog()
        {
            if (s_Dog) return s_Dog;
            s_Dog = ScriptableObject.CreateInstance<PetData>();
            s_Dog.name = "dog";
            Wire.Set(s_Dog, "petId", PetId.Dog);
            Wire.Set(s_Dog, "petDetails", "dog");
            return Wire.Set(s_Dog, "petPrefab", AnimalPrefab<PetController>("dog"));
        }

        private static AnimalData s_Chick;

        /// <summary>The chick, the farm animal of the coop (AnimalIds.Chick).</summary>
        public static AnimalData Chick()
        {
            if (s_Chick) return s_Chick;
            s_Chick = ScriptableObject.CreateInstance<AnimalData>();
            s_Chick.name = "chick";
            Wire.Set(s_Chick, "animalId", AnimalIds.Chick);
            Wire.Set(s_Chick, "animalDetails", "chick");
            return Wire.Set(s_Chick, "animalPrefab", AnimalPrefab<AnimalController>("chick"));
        }

        /// <summary>A pet's or farm animal's character: it walks by its agent, and the player finds it on the Animal layer.</summary>
        private static GameObject AnimalPrefab<T>(string name) where T : MonoBehaviour => Host.Prefab(() =>
        {
            var animal = new GameObject(name, typeof(BoxCollider), typeof(NavMeshAgent));
            animal.layer = GameLayers.Animal;
            animal.tag = "Animal";
            Placeholders.Fill(Wire.Set(animal.AddComponent<T>(), "_agent", animal.GetComponent<NavMeshAgent>()));
            return animal;
        });
    }
}
