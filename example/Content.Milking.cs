// Milking's content: the milk, a cow (its data and prefab), its barn and the milking stanchion, built in build mode.
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>Prefab ids of the barn and the stanchion, after the other props.</summary>
        public const int BarnProp = 9, StanchionProp = 10;

        private static AnimalData s_Cow;

        /// <summary>The milk, numbered on from the others; the stanchion gives it.</summary>
        private static ItemData[] MilkingItems(int firstId) => new[] { Item(firstId, "milk", ItemType.Drink, 6, true) };

        /// <summary>A cow: an animal on the Animal layer that walks by its agent.</summary>
        public static AnimalData Cow()
        {
            if (s_Cow) return s_Cow;
            s_Cow = ScriptableObject.CreateInstance<AnimalData>();
            s_Cow.name = "cow";
            Wire.Set(s_Cow, "animalId", AnimalIds.Cow);
            Wire.Set(s_Cow, "sellValue", 40);
            Wire.Set(s_Cow, "animalPrefab", Host.Prefab(() =>
            {
                var cow = new GameObject("cow", typeof(UnityEngine.AI.NavMeshAgent), typeof(CapsuleCollider), typeof(AnimalController));
                cow.layer = GameLayers.Animal;
                return cow;
            }));
            return s_Cow;
        }

        /// <summary>The barn (a home for the animals) and the stanchion (calls the cows that are ready, with the cow graphic and the slot it stands in).</summary>
        private static GameObject[] MilkingProps() => new[]
        {
            Prop("barn", BarnProp, InteractionType.AnimalBuilding, null, null),
            Prop("milkStanchion", StanchionProp, InteractionType.MilkingStanchion, typeof(PropComponentMilking), c =>
            {
                Wire.Set(c, "animalToSearch", AnimalIds.Cow);
                Wire.Set(c, "animalLayer", (LayerMask)(1 << GameLayers.Animal));
                Wire.Set(c, "itemToCreate", ItemNamed("milk"));
                var inside = new GameObject("CowInside");
                inside.transform.SetParent(c.transform, false);
                Wire.Set(c, "cowGraphicToShowInside", inside);
                Wire.Set(c, "animalSlotPosition", inside.transform);
            })
        };

        /// <summary>The barn and the stanchion in the farming menu, and the cow that a barn with room takes.</summary>
        private static IEnumerable<CreationData> MilkingCreations()
        {
            yield return Creation("barn", BarnProp, CreationMainType.Farming, 30, 0);
            yield return Creation("milkStanchion", StanchionProp, CreationMainType.Farming, 20, 0);
            CreationData cow = Creation("cow", -1, CreationMainType.Farming, 40, 0);
            yield return Wire.Set(cow, "animalData", Cow());
        }
    }
}
