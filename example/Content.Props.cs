// The props the player builds in build mode: each a creation (price, region, menu) and a prefab (its InteractionHandler, its
// PropComponent and a collider on the Prop layer), in PropsManager's order, the prefab id.
using System;
using System.Linq;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using Photon.Pun;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>Prefab ids: 0 is the player's house, then the props of these jobs.</summary>
        public const int ChestProp = 1, FridgeProp = 2, ShopProp = 3, WorkbenchProp = 4, AtmProp = 5, PedestalProp = 6, PetHouseProp = 7, CoopProp = 8;

        /// <summary>
        /// Cache of the prop prefabs. Props rebuilds it when it is null or when its first prefab
        /// tests false, which for a Unity object means it has been destroyed.
        /// </summary>
        private static GameObject[] s_Props;
        /// <summary>
        /// Cache of the creations. Creations tests element 1, the chest's creation, rather than
        /// element 0 before reusing it.
        /// </summary>
        private static CreationData[] s_Creations;

        /// <summary>The prop prefabs, in prefab id order.</summary>
        public static GameObject[] Props()
        {
            if (s_Props != null && s_Props[0]) return s_Props;
            // Each prefab's array index must equal the id passed to Prop: the house is at 0, the
            // chest at 1, and so on through the coop at 8.
            s_Props = new[]
            {
                Prop("playerHouse", 0, InteractionType.None, null, null),
                Prop("storageChest", ChestProp, InteractionType.Storage, typeof(PropComponentStorage), null),
                Prop("fridge", FridgeProp, InteractionType.Storage, typeof(PropComponentStorage), c => Wire.Set(c, "_isRefrigerator", true)),
                Prop("shopStall", ShopProp, InteractionType.ShopBuilding, typeof(PropComponentShop), c => Wire.Set(c, "_colorsAvailable", new[] { Color.green, Color.white, Color.gray })),
                Prop("workbench", WorkbenchProp, InteractionType.Crafting, typeof(PropComponentCrafting), c =>
                {
                    Wire.Set(c, "_propName", "workbench");
                    Wire.Set(c, "_craftTimePerItem", 2f);
                    // This is the same Items() index whose crafting requirements Creations sets,
                    // so the workbench's recipe comes from there.
                    Wire.Set(c, "_craftableItems", new[] { Items()[6] });
                }),
                Prop("atm", AtmProp, InteractionType.BankingAtm, typeof(PropComponentBanking), null),
                Prop("pedestal", PedestalProp, InteractionType.PedestalProp, typeof(PropComponentPedestal), null),
                Prop("petHouse", PetHouseProp, InteractionType.PetBuilding, typeof(PropComponentPetHouse), null),
                Prop("coop", CoopProp, InteractionType.AnimalBuilding, typeof(PropComponentAnimalHouse), null)
            };
            // The parts are appended in id order: milking gives 9 and 10, staff gives 11, vacancy
            // comes next, then park gives 13 and 14, then garage. Inserting a prop anywhere but
            // the end shifts every later index away from its id.
            s_Props = s_Props.Concat(MilkingProps()).Concat(StaffProps()).Concat(VacancyProps()).Concat(ParkProps()).Concat(GarageProps()).ToArray();
            return s_Props;
        }

        /// <summary>The build menu's creations: the house, then one per prop, each with its price and menu.</summary>
        public static CreationData[] Creations()
        {
            if (s_Creations != null && s_Creations[1]) return s_Creations;
            // Apples spoil day by day outside a fridge.
            Wire.Set(Items()[3], "canSpoil", true);
            // The repair kit is crafted at the workbench from two twigs and a fiber.
            Wire.Set(Items()[6], "requirementsToCraft", new ItemCraftingRequirements
            {
                RequiredItems = new[] { new ItemDataQuantity { TheItem = Items()[1], Quantity = 2 }, new ItemDataQuantity { TheItem = Items()[2], Quantity = 1 } }
            });
            // Entries with prop id -1, the dog and the chick, are animals bought rather than
            // props. Because of them, a creation's index does not match its prefab id.
            s_Creations = new[]
            {
                PlayerHouse(),
                Creation("storageChest", ChestProp, CreationMainType.Essentials, 20, 10),
                Creation("fridge", FridgeProp, CreationMainType.Essentials, 30, 10),
                Creation("shopStall", ShopProp, CreationMainType.Shops, 40, 6),
                Creation("workbench", WorkbenchProp, CreationMainType.Workstations, 30, 0),
                Creation("atm", AtmProp, CreationMainType.Essentials, 150, 0),
                Creation("pedestal", PedestalProp, CreationMainType.Decoration, 20, 0),
                Creation("petHouse", PetHouseProp, CreationMainType.Pets, 30, 0),
                Wire.Set(Creation("dog", -1, CreationMainType.Pets, 20, 0), "petData", Dog()),
                Creation("coop", CoopProp, CreationMainType.Farming, 30, 0),
                Wire.Set(Creation("chick", -1, CreationMainType.Farming, 10, 0), "animalData", Chick())
            };
            // The parts are appended in the same order as in Props.
            s_Creations = s_Creations.Concat(MilkingCreations()).Concat(StaffCreations()).Concat(VacancyCreations()).Concat(ParkCreations()).Concat(GarageCreations()).ToArray();
            return s_Creations;
        }

        /// <summary>
        /// Builds one build-menu entry. The storage space is 10 for the chest and fridge, 6 for the
        /// shop stall and 0 for everything else here.
        /// </summary>
        private static CreationData Creation(string name, int propId, CreationMainType menu, int coins, int storageSpace)
        {
            var creation = ScriptableObject.CreateInstance<CreationData>();
            creation.name = name;
            Wire.Set(creation, "creationName", name);
            Wire.Set(creation, "propIdLinked", propId);
            Wire.Set(creation, "mainTypeMenu", menu);
            Wire.Set(creation, "coinsRequired", coins);
            Wire.Set(creation, "storageSpace", storageSpace);
            // Every creation is enabled outdoors and placed on ground whose layer is in this
            // single-bit mask, the Terrain layer.
            Wire.Set(creation, "buildRegion", CreationRegion.ExteriorEnabled);
            return Wire.Set(creation, "propLayersToBuild", (LayerMask)(1 << GameLayers.Terrain));
        }

        /// <summary>
        /// Builds a prop prefab through Host.Prefab. The PropComponent is set up before the
        /// InteractionHandler is added.
        /// </summary>
        private static GameObject Prop(string name, int prefabId, InteractionType type, Type component, Action<Component> setup) => Host.Prefab(() =>
        {
            var go = new GameObject(name, typeof(PhotonView), typeof(BoxCollider));
            go.layer = GameLayers.Prop;
            // With no component type, as for the house and the barn, setup is skipped even if one
            // is given.
            if (component != null)
            {
                // AddComponent returns a Component. The cast throws if the type passed is not a
                // MonoBehaviour.
                var c = (MonoBehaviour)go.AddComponent(component);
                setup?.Invoke(c);
                // Fill runs after setup, so it sees the fields that setup wrote.
                Placeholders.Fill(c);
            }
            var handler = go.AddComponent<InteractionHandler>();
            Wire.Set(handler, "_interactionType", type);
            // Only prefab id 0 is flagged as the player's house.
            Wire.Set(handler, "_isPlayerHouse", prefabId == 0);
            // Wire.Set returns the handler it was given, so .gameObject yields the prefab's root.
            return Wire.Set(handler, "_prefabInstanceId", prefabId).gameObject;
        });
    }
}
