// The scene parts of build mode: the props' prefabs and creations, the previews the build menu places, the island's
// flat ground the previews stand on, and the player's property where building is allowed.
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace Example
{
    public static partial class GameScenes
    {
        private static void BuildProps(GameManager game, PropsManager props)
        {
            Wire.Set(props, "_listOfPropsPrefabs", Content.Props());
            Wire.Set(game, "creationDataObjsList", Content.Creations());
            // The farm animals' data by id: the cow.
            var animals = new MyScripts.GameDesign.Creatures.AnimalData[System.Enum.GetValues(typeof(AnimalIds)).Length];
            animals[(int)AnimalIds.Cow] = Content.Cow();
            Wire.Set(Wire.Get(game, "creaturesManager"), "_animalDataList", animals);
            Wire.Set(game, "creationHeightAvg", 0f);
            Wire.Set(game, "_buildExteriorLimitsMin", new Vector3(0f, 0f, 10f));
            Wire.Set(game, "_buildExteriorLimitsMax", new Vector3(30f, 10f, 40f));
            Wire.Set(game, "_buildInteriorLimitsMin", new Vector3(0f, -20f, 0f));
        }

        /// <summary>The shop window's two top menus (details, items), its open and close animated buttons, three icons and three colour sets (holo, soft, glassy).</summary>
        private static void ShopParts(MyScripts.GameDesign.Ui.PlayerHud hud)
        {
            Wire.Set(hud, "uiShopMenuButton", System.Array.ConvertAll(Many<UnityEngine.UI.Button>("ShopMenuButton", 2, hud.transform), b => Placeholders.Fill(b.gameObject.AddComponent<MyScripts.GameDesign.Ui.UiButtonAnimator>())));
            foreach (string button in new[] { "uiShopOpenButton", "uiShopCloseButton" }) ((Component)Wire.Get(hud, button)).gameObject.AddComponent<Animator>();
            Wire.Set(hud, "uiShopIconsSelectOptions", Many<GameObject>("ShopIcon", 3, hud.transform));
            Wire.Set(hud, "uiShopColorsSelectOptions", Many<GameObject>("ShopColor", 3, hud.transform));
            Wire.Set(hud, "uiShopColorsImg", Many<UnityEngine.UI.Image>("ShopColorImg", 3, hud.transform));
            Wire.Set(hud, "uiShopColorButtons", Many<UnityEngine.UI.Button>("ShopColorButton", 3, hud.transform));
        }

        /// <summary>The crafting window's item buttons (each its button, animator and handler), its item type tabs (all, then one per item type the code reads up to), its requirement rows and its output window's selection background.</summary>
        private static void CraftingParts(MyScripts.GameDesign.Ui.PlayerHud hud)
        {
            Wire.Set(hud, "uiCraftingItems", System.Array.ConvertAll(Many<UnityEngine.UI.Button>("CraftingItem", 10, hud.transform), b =>
            {
                Placeholders.Fill(b.gameObject.AddComponent<MyScripts.GameDesign.Ui.UiButtonAnimator>());
                return Placeholders.Fill(Wire.Set(b.gameObject.AddComponent<MyScripts.GameDesign.Ui.UiCraftingHandler>(), "itemButton", b)).gameObject;
            }));
            Wire.Set(hud, "uiCraftingItemTypesBtns", Many<GameObject>("CraftingType", 17, hud.transform));
            // One requirement row per item the recipe that asks the most needs.
            int rows = System.Linq.Enumerable.Max(Content.Items(), i => i.GetRequirementsToCraft.RequiredItems.Length);
            Wire.Set(hud, "uiCraftingReqItemsObj", Many<UnityEngine.UI.Image>("CraftingReq", rows, hud.transform));
            Wire.Set(hud, "uiCraftingReqItemsName", Many<TMPro.TextMeshProUGUI>("CraftingReqName", rows, hud.transform));
            Wire.Set(hud, "uiCraftingReqItemsQty", Many<TMPro.TextMeshProUGUI>("CraftingReqQty", rows, hud.transform));
            Wire.Set(hud, "uiCraftingReqItemsPic", Many<UnityEngine.UI.Image>("CraftingReqPic", rows, hud.transform));
            Wire.Set(hud, "_uiCraftingReqItemsFromStorageIcon", Many<GameObject>("CraftingReqFromStorage", rows, hud.transform));
            Placeholders.Fill(((GameObject)Wire.Get(hud, "uiCraftingOutputWindow")).AddComponent<UIBackgroundSelection>());
        }

        /// <summary>One preview per creation under the build menu's preview parent, named by its prop id (an animal's by its name).</summary>
        private static void CreationPreviews(Transform parent)
        {
            for (int id = 1; id < Content.Props().Length; id++)
            {
                var preview = new GameObject(id.ToString()).AddComponent<CreationPreVizHandler>();
                preview.transform.SetParent(parent, false);
                Wire.Set(preview, "_blockingLayers", (LayerMask)(1 << GameLayers.Prop));
            }
            // An animal's preview is named by its data.
            new GameObject(Content.Cow().name).transform.SetParent(parent, false);
        }

        /// <summary>The island's flat ground on the Terrain layer that creations are built on, its top just above the sea (build mode takes no point at sea level).</summary>
        private static void IslandGround()
        {
            var ground = new GameObject("IslandGround", typeof(BoxCollider));
            ground.layer = GameLayers.Terrain;
            ground.transform.position = new Vector3(0f, -0.45f, 0f);
            ground.GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
        }
    }
}
