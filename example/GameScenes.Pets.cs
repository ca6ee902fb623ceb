// The pets' and farm animals' scene parts: the managers' data and the dog's and chick's previews in the build menu; their
// food and the pets' ball lying by the house; the ball thrown from the hands.
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace Example
{
    public static partial class GameScenes
    {
        private static void BuildPets(GameManager game, Transform previewParent)
        {
            Wire.Set((PetsManager)Wire.Get(game, "_petsManager"), "_petDataList", new[] { Content.Dog() });
            new GameObject(Content.Dog().name).transform.SetParent(previewParent, false);
            Wire.Set(game, "throwableItemsPrefabs", new[] { Content.ThrownPetBall() });
            // the creatures' animal list is read by AnimalIds: the chick goes at its own index
            var creatures = (MyScripts.GameDesign.Creatures.CreaturesManager)Wire.Get(game, "creaturesManager");
            var animals = creatures.GetAnimalDataList;
            int chick = (int)Content.Chick().GetAnimalId;
            if (animals.Length <= chick) System.Array.Resize(ref animals, chick + 1);
            animals[chick] = Content.Chick();
            Wire.Set(creatures, "_animalDataList", animals);
            new GameObject(Content.Chick().name).transform.SetParent(previewParent, false);
        }

        /// <summary>Pet food, chicken feed and the pets' ball lying west of the house.</summary>
        private static void LayPetFood()
        {
            foreach (string name in new[] { "petFood", "chickenFeed", "petBall" })
            {
                ItemData data = Content.ItemNamed(name);
                var item = Object.Instantiate(data.GetPrefab, new Vector3(4f, 0f, 20f), Quaternion.identity).GetComponent<PropComponentItem>();
                item.SetItemData(data);
                item.SetResistanceLeft(data.GetBaseResistance);
                item.DropItem(2, Vector3.zero, false);
            }
        }
    }
}
