// The pets' content: the dog (its data and prefab, on the Animal layer with its agent), adopted in build mode once a pet
// house stands.
using MyScripts.GameCore;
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
    }
}
