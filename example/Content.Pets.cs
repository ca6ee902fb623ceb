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
            return Wire.Set(s_Dog, "petPrefab", Host.Prefab(() =>
            {
                var dog = new GameObject("dog", typeof(BoxCollider), typeof(NavMeshAgent));
                dog.layer = GameLayers.Animal;
                dog.tag = "Animal";
                Placeholders.Fill(Wire.Set(dog.AddComponent<PetController>(), "_agent", dog.GetComponent<NavMeshAgent>()));
                return dog;
            }));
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
            return Wire.Set(s_Chick, "animalPrefab", Host.Prefab(() =>
            {
                var chick = new GameObject("chick", typeof(BoxCollider), typeof(NavMeshAgent));
                chick.layer = GameLayers.Animal;
                chick.tag = "Animal";
                Placeholders.Fill(Wire.Set(chick.AddComponent<AnimalController>(), "_agent", chick.GetComponent<NavMeshAgent>()));
                return chick;
            }));
        }
    }
}
