// The pets' scene parts: the pets manager's data and the dog's preview in the build menu; the pet food lying by the house.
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
        }

        /// <summary>Pet food lying west of the house.</summary>
        private static void LayPetFood()
        {
            ItemData data = Content.ItemNamed("petFood");
            var item = Object.Instantiate(data.GetPrefab, new Vector3(4f, 0f, 20f), Quaternion.identity).GetComponent<PropComponentItem>();
            item.SetItemData(data);
            item.DropItem(2, Vector3.zero, false);
        }
    }
}
