// The game's scenes after the main menu ("Map-IntroStory", "Map-Global" and its sub-scenes, "Map-EndGame"), built as their scene files would hold them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MyScripts.GameCore;
using MyScripts.GameDesign.BugReport;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.StartingMaps;
using MyScripts.GameDesign.Tourists;
using MyScripts.GameDesign.TreasureSystem;
using MyScripts.GameDesign.Tutorial;
using MyScripts.GameDesign.Ui;
using MyScripts.GameDesign.VacancySystem;
using MyScripts.Multiplayer;
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>
        /// The names the host registers in RegisterAll. Global is also IntroStoryEnd's default next
        /// scene, and PlayerIslandScene is the scene SpawnList gives spawn entry 0.
        /// </summary>
        public const string IntroStory = "Map-IntroStory";
        public const string Global = "Map-Global";
        public const string PlayerIslandScene = "Map-PlayerIsland";
        public const string EndGame = "Map-EndGame";

        /// <summary>The quick-slot bar's length: slots are numbered 1 to 9, so the HUD's lists are read at 1..9.</summary>
        private const int QuickSlots = 10;

        /// <summary>The effects the scripts call by id (0 item collected ... 5 healing).</summary>
        private const int VfxEffects = 6;

        /// <summary>
        /// Cache for LoadingScreen, so the intro story and the game manager are handed the same
        /// prefab object.
        /// </summary>
        private static GameObject s_LoadingScreen;

        /// <summary>
        /// Gives the host a builder for each scene name. RegisterRegions adds one "Map-" scene per
        /// world point from TownMaluhia to Lobby01.
        /// </summary>
        public static void RegisterAll()
        {
            Host.RegisterScene(IntroStory, BuildIntroStory);
            Host.RegisterScene(Global, BuildGlobal);
            Host.RegisterScene(PlayerIslandScene, BuildPlayerIsland);
            RegisterRegions();
            // The end-game scene's own scripts are not among these files: it holds its camera only.
            Host.RegisterScene(EndGame, () => new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera");
        }

        /// <summary>The loading screen prefab: a faded canvas with the game's LoadingSceneHandler.</summary>
        public static GameObject LoadingScreen()
        {
            // Unity's bool test is false for a destroyed object as well as for null, so a prefab
            // that was destroyed is built again rather than returned.
            if (s_LoadingScreen) return s_LoadingScreen;
            s_LoadingScreen = Host.Prefab(() =>
            {
                var go = new GameObject("LoadingScreen", typeof(CanvasGroup));
                // The fade group is the CanvasGroup added with the object itself.
                Wire.Set(go.AddComponent<LoadingSceneHandler>(), "_fadeGroup", go.GetComponent<CanvasGroup>());
                return go;
            });
            return s_LoadingScreen;
        }

        /// <summary>The main menu's links to the game: the props a new game starts with (none here), under the profiles.</summary>
        public static void LinkMainMenu()
        {
            // FindObjectOfType returns null when no PlayerManager is loaded, and
            // profiles.transform below would then throw. The main menu's scene must therefore be
            // loaded first.
            PlayerManager profiles = UnityEngine.Object.FindObjectOfType<PlayerManager>();
            foreach (string props in new[] { "_startingPropsForAllPlayers", "_startingPropsForIsland2", "_startingPropsForMultiplayer" })
            {
                // Each empty parent is named after the field it fills and sits under the profiles'
                // object, so each field holds an object rather than nothing.
                var parent = new GameObject(props);
                parent.transform.SetParent(profiles.transform, false);
                Wire.Set(profiles, props, parent);
            }
        }

        /// <summary>The intro story: it plays, then hands on to the global map through the loading screen.</summary>
        private static void BuildIntroStory()
        {
            // The intro scene holds only this camera and the script that ends the story.
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            Wire.Set(new GameObject("IntroStory").AddComponent<IntroStoryEnd>(), "_loadingScreenPrefab", LoadingScreen());
        }

        /// <summary>Ends the intro story: once the screen that loaded it is gone and the story has played, loads the global map.</summary>
        public sealed class IntroStoryEnd : MonoBehaviour
        {
            /// <summary>
            /// BuildIntroStory sets this through Wire.Set to the shared LoadingScreen prefab.
            /// </summary>
            [SerializeField] private GameObject _loadingScreenPrefab;
            /// <summary>
            /// Seconds the story plays once the previous loading screen is gone.
            /// </summary>
            [SerializeField] private float _storySeconds = 2f;
            [SerializeField] private string _nextScene = Global;

            /// <summary>
            /// Unity runs an IEnumerator Start as a coroutine. It waits frame by frame until no
            /// LoadingSceneHandler instance is left, then waits the story's seconds, then makes a
            /// new loading screen and gives it the next scene's name.
            /// </summary>
            private IEnumerator Start()
            {
                while (LoadingSceneHandler.Instance != null) yield return null;
                yield return new WaitForSeconds(_storySeconds);
                // The new screen is made only after the old handler is gone, so the Instance read
                // on the next line is not the one that loaded this scene.
                Instantiate(_loadingScreenPrefab);
                LoadingSceneHandler.Instance.SetSceneName(_nextScene);
            }
        }

        /// <summary>The player's island, loaded into the global map: its interiors, one per spawn point (the beach by the house has none, then the house).</summary>
        private static void BuildPlayerIsland()
        {
            // An empty object named "PlayerIslandPier", the name SpawnList gives entry 0 as its
            // BoatToRePosition. BuildRegion makes the same kind of point for each region.
            new GameObject(WorldScenesAndPoints.PlayerIsland + "Pier");
            // An old axe left on the beach east of the house, worn down to 40 of its 100.
            var oldAxe = UnityEngine.Object.Instantiate(Content.Items()[5].GetPrefab, new Vector3(16f, 0f, 20f), Quaternion.identity).GetComponent<PropComponentItem>();
            // Content.Items() must hold at least six items. The sixth gives both the prefab above
            // and the data set on it.
            oldAxe.SetItemData(Content.Items()[5]);
            oldAxe.SetResistanceLeft(40f);
            IslandGround();
            // The interior starts inactive. BuildIslandWorld moves it to HouseInsidePosition and
            // stores it at index 1 of the island's interiors.
            var interior = new GameObject("PlayerHouseInterior");
            interior.SetActive(false);
            // Reads the home spawn from GameManager.Instance, so the global map must already be
            // built. Entry 0's first spawn point is the "PlayerHomeSpawn" that SpawnList puts
            // there.
            Wire.Set(new GameObject("PlayerIsland").AddComponent<IslandInteriors>(), "_interiors", BuildIslandWorld(interior, GameManager.Instance.GetPlayerSpawnList[0].SpawnPointsTransform[0].position));
            BuildIslandOutdoors();
            LayPetFood();
            LayWorkContract();
            BuildStoryIsland();
            BuildOldPier();
        }

        /// <summary>The global map: the game manager and its managers, the HUD, the camera, the player's prefab and the spawn points.</summary>
        private static void BuildGlobal()
        {
            // The MainCamera tag lets Camera.main find this camera.
            var camera = new GameObject("Main Camera", typeof(Camera));
            camera.tag = "MainCamera";
            // Over the player's home at the controller's offset, looking down on it.
            camera.transform.SetPositionAndRotation(new Vector3(10f, 10f, 10f), Quaternion.Euler(45f, 0f, 0f));
            camera.AddComponent<CameraController>();
            // The menu canvas is built first so that FindObjectOfType below finds its MainMenu.
            // The story manager later takes its graph flow manager from that menu.
            Scenes.BuildMenuCanvas();
            var menu = UnityEngine.Object.FindObjectOfType<MainMenu>();

            // The HUD comes before the game manager, so it is set up (Start) before the manager's first state change reaches it.
            var hud = new GameObject("PlayerHud").AddComponent<PlayerHud>();
            var managerObject = new GameObject("GameManager");
            // Parenting the HUD under the manager's object keeps it in the same hierarchy as the
            // GameManager added next.
            hud.transform.SetParent(managerObject.transform, false);
            var game = managerObject.AddComponent<GameManager>();
            Wire.Set(game, "_mainMenu", menu);
            Wire.Set(game, "_loadingScreenPrefab", LoadingScreen());

            // The PhotonView is added with the object, before MultiplayerMatch, which is then
            // filled and shared with the NPC, treasure and quest managers.
            var match = new GameObject("MultiplayerMatch", typeof(PhotonView)).AddComponent<MultiplayerMatch>();
            Placeholders.Fill(match);
            Wire.Set(game, "_multiplayerMatch", match);

            Wire.Set(game, "playerHud", hud);
            Wire.Set(game, "timeWeatherManager", Placeholders.Fill(new GameObject("TimeWeatherManager").AddComponent<TimeWeatherManager>()));
            Wire.Set(game, "propsManager", Placeholders.Fill(new GameObject("PropsManager").AddComponent<PropsManager>()));
            // Both NPC lists are indexed by character id: index 0 is null with "NpcSpawn-Player",
            // and index 1 is the trader at (30, 0, 5), the spot BuildTown also gives TraderHome.
            // BuildWindows later pads both lists up to the Elder's id.
            var npcs = new GameObject("NpcManager").AddComponent<NpcManager>();
            Wire.Set(npcs, "npcList", new List<NpcLogicData> { null, Content.Trader() });
            Wire.Set(npcs, "npcSpawnStart", new[] { Point("NpcSpawn-Player", Vector3.zero), Point("NpcSpawn-Trader", new Vector3(30f, 0f, 5f)) });
            Wire.Set(npcs, "_multiplayerMatch", match);
            // The quest that sends the pilot to his new place is not among the content (quest 1 is the trader's).
            Wire.Set(npcs, "_questIdForPilot", -1);
            Wire.Set(game, "npcManager", Placeholders.Fill(npcs));
            Wire.Set(game, "tutorialManager", Placeholders.Fill(new GameObject("TutorialManager").AddComponent<TutorialManager>()));
            Wire.Set(game, "creaturesManager", Placeholders.Fill(new GameObject("CreaturesManager").AddComponent<CreaturesManager>()));
            // The calendar's events are set before Fill runs on the manager.
            var events = new GameObject("GameEventsManager").AddComponent<GameEventsManager>();
            Wire.Set(events, "_gameEventsList", Content.Calendar());
            Wire.Set(game, "_gameEventsManager", Placeholders.Fill(events));
            Wire.Set(game, "terrainPainter", Placeholders.Fill(new GameObject("TerrainPainter").AddComponent<TerrainPainter>()));
            Wire.Set(game, "_autoCheckPastBugs", Placeholders.Fill(new GameObject("AutoCheckPastBugs").AddComponent<AutoCheckPastBugs>()));
            // The treasure manager and the match reference each other. BuildOutdoors receives the
            // treasure manager before the staff, vacancy and pet managers are set.
            var treasures = new GameObject("TreasurePlaceManager").AddComponent<TreasurePlaceManager>();
            Wire.Set(treasures, "_multiplayerMatch", match);
            Wire.Set(match, "_treasurePlaceManager", treasures);
            Wire.Set(game, "_treasurePlaceManager", Placeholders.Fill(treasures));
            BuildOutdoors(game, treasures);
            Wire.Set(game, "_staffManager", Placeholders.Fill(Wire.Set(new GameObject("StaffManager").AddComponent<StaffManager>(), "_staffNpcPrefabs", Content.StaffPrefabs())));
            Wire.Set(game, "_vacancyHouseManager", Placeholders.Fill(Wire.Set(new GameObject("VacancyHouseManager").AddComponent<VacancyHouseManager>(), "_guestPrefab", Content.VacancyGuest())));
            Wire.Set(game, "_petsManager", Placeholders.Fill(new GameObject("PetsManager").AddComponent<PetsManager>()));
            Wire.Set(game, "miniMapCam", Placeholders.Fill(new GameObject("MiniMapCamera", typeof(Camera)).AddComponent<CameraMiniMap>()));

            var quests = Placeholders.Fill(new GameObject("QuestManager").AddComponent<QuestManager>());
            Wire.Set(quests, "gameManager", game);
            Wire.Set(quests, "_multiplayerMatch", match);
            // Both quests are in the manager's list and are also among the quests that start at
            // once.
            Wire.Set(quests, "questsList", new List<QuestData> { Content.FirstQuest(), Content.PierQuest() });
            Wire.Set(quests, "_startingQuests", new[] { Content.FirstQuest(), Content.PierQuest() });

            // Home is at (10, 0, 20). The married NPC spawns 2 units east and 2 north of it, at
            // (12, 0, 22).
            Transform home = Point("PlayerHomeSpawn", new Vector3(10f, 0f, 20f));
            Wire.Set(game, "_marriedNpcSpawnPoint", Point("MarriedNpcSpawn", home.position + new Vector3(2f, 0f, 2f)));
            // The per-map arrays hold island 1, then island 2. Island 1's starting point sits on
            // home, and island 2's is at (-40, 0, 20).
            var maps = new GameObject("StartingMapsManager").AddComponent<StartingMapsManager>();
            Wire.Set(maps, "_originalStartingPoints", new[] { home });
            Wire.Set(maps, "_startingPointIsland1", new[] { Point("Island1Home", home.position) });
            Wire.Set(maps, "_startingPointIsland2", new[] { Point("Island2Home", new Vector3(-40f, 0f, 20f)) });
            Wire.Set(maps, "_allPlayerWorldMapsOn", new[] { new GameObject("WorldMapIsland1"), new GameObject("WorldMapIsland2") });
            Wire.Set(maps, "_allPlayerTerrains", new[] { new GameObject("TerrainIsland1"), new GameObject("TerrainIsland2") });
            Wire.Set(maps, "_allPlayerScenesNames", new[] { PlayerIslandScene, PlayerIslandScene + "2" });
            Wire.Set(maps, "_worldBgMapMaterials", new[] { new Material((Shader)null), new Material((Shader)null) });
            Placeholders.Fill(maps);

            // Two tourist prefabs and three first names and surnames to draw from; BuildTourists
            // then adds the boat and the beach places.
            var tourists = new GameObject("TouristManager").AddComponent<TouristManager>();
            Wire.Set(tourists, "touristsPrefabs", new[] { TouristPrefab("TouristMale"), TouristPrefab("TouristFemale") });
            Wire.Set(tourists, "_touristsFirstName", new[] { "Ana", "Leo", "Kai" });
            Wire.Set(tourists, "_touristsSurname", new[] { "Reef", "Sand", "Palm" });
            BuildTourists(tourists);
            Wire.Set(game, "touristManager", Placeholders.Fill(tourists));
            Wire.Set(new GameObject("ParkManager").AddComponent<MyScripts.GameDesign.Park.ParkManager>(), "_attractionCosts", new[] { 5, 10 });

            // One spawn entry per world point; entry 0, the player's island, starts at home.
            Wire.Set(game, "playerSpawnList", SpawnList(home));
            Wire.Set(game, "_houseSpawnPlaces", new[] { home, Point("PlayerHomeSpawn2", new Vector3(12f, 0f, 20f)) });
            Wire.Set(game, "_multiplayerSpawnPlaces", new[] { Point("PierSpawn", new Vector3(0f, 0f, 0f)), Point("PierSpawn2", new Vector3(2f, 0f, 0f)) });
            Wire.Set(game, "playerPrefab", PlayerPrefab());
            // Six limits, the same count as the six buffersTempDecreaseSpeed values on the player
            // prefab.
            Wire.Set(game, "playerBuffLimits", new[] { 85f, 85f, 85f, 85f, 1f, 1f });
            // A price or requirement the player meets shows green, one he does not red.
            Wire.Set(Wire.Set(game, "_chatConfirmColor", Color.green), "_chatFeaturedColor", Color.red);
            Wire.Set(game, "_playerHouseCreationData", Content.PlayerHouse());
            // One cover per world point below Lobby01. This is the same count as the sailing
            // destinations that BuildWindows makes.
            Wire.Set(game, "uiMapsCovers", Many<GameObject>("MapCover", (int)WorldScenesAndPoints.Lobby01, managerObject.transform));
            // BuildProps gets the PropsManager read back from the field set above.
            BuildProps(game, (PropsManager)Wire.Get(game, "propsManager"));
            Placeholders.Fill(game);
            // The story manager uses the graph flow manager held by the menu, not a new one.
            var story = new GameObject("NewStorySystemManager").AddComponent<MyScripts.NewStorySystem.NewStorySystemManager>();
            Wire.Set(story, "_graphFlowManager", Wire.Get(menu, "_graphFlowManager"));
            // The first two story quests, paired by index with the two basic components made
            // below.
            Wire.Set(story, "_mainQuestsList", Content.StoryQuests().GetRange(0, 2));
            var mainQuests = Many<GraphFlowBasicComponent>("MainQuest", 2, story.transform);
            mainQuests[0].graphFlow = Content.ArrivalTalk();
            mainQuests[1].graphFlow = Content.SurvivalProgress();
            Wire.Set(story, "_mainQuestsBasicComponents", new List<GraphFlowBasicComponent>(mainQuests));
            BuildStory(hud);
            new GameObject("EventSystem", typeof(EventSystem));
            Placeholders.Fill(new GameObject("UiGamePadHelper").AddComponent<UiGamePadHelper>());
            // The tip window is hidden once Fill has run on the tutorial system.
            var tutorial = Placeholders.Fill(new GameObject("TutorialSystem").AddComponent<TutorialSystem>());
            ((GameObject)Wire.Get(tutorial, "_tipWindow")).SetActive(false);
            // new int[VfxEffects] serves only as a count: ConvertAll ignores the zeros and makes
            // six prefabs, one for each effect id from 0 to 5.
            Wire.Set(new GameObject("VfxSystem").AddComponent<VfxSystem>(), "_vfxPrefabs", Array.ConvertAll(new int[VfxEffects], i => Host.Prefab(() => new GameObject("Vfx"))));
            new GameObject("DiaryManager", typeof(DiaryManager));
            // BuildHud runs before BuildVehicles because BuildVehicles reads
            // uiSailingDestinations, which BuildWindows sets during BuildHud. It also reads the
            // npc lists that BuildWindows pads.
            BuildTown();
            BuildHud(hud, menu, game);
            BuildVehicles(game, hud);
            BuildMultiplayer(game, match, menu);
            BuildWorldGlobal(game, hud);
        }

        /// <summary>The HUD canvas: its windows and the button prefabs its lists are made of.</summary>
        private static void BuildHud(PlayerHud hud, MainMenu menu, GameManager game)
        {
            Wire.Set(hud, "_mainMenu", menu);
            Wire.Set(hud, "_gameEventsManager", Wire.Get(game, "_gameEventsManager"));
            // Repeat cycles the items to fill exactly 32 catalogue entries.
            Wire.Set(hud, "_catalogueItemsAvailable", Repeat(Content.Items(), 32));
            Wire.Set(hud, "_uiCatalogueBtnPrefab", UiPrefab("CatalogueButton", typeof(UiCatalogueHandler)));
            Wire.Set(hud, "_uiWeddingBtnPrefab", UiPrefab("WeddingDayButton", typeof(UiCalendarHandler)));
            Wire.Set(hud, "uiCalendarBtnPrefab", UiPrefab("CalendarDayButton", typeof(UiCalendarHandler)));
            Wire.Set(hud, "uiItemCollectedPrefab", UiPrefab("ItemCollected", typeof(UiItemHandler)));
            Wire.Set(hud, "uiMsgToShowPrefab", UiPrefab("MessagePopup"));
            Wire.Set(hud, "uiMsgPrefab", UiPrefab("MessageButton", typeof(Button), typeof(UiMsgHandler)));
            Wire.Set(hud, "uiQuestItemPrefab", UiPrefab("QuestButton", typeof(Button), typeof(UiQuestHandler)));
            Wire.Set(hud, "uiQuestPinedPrefab", UiPrefab("QuestPinned", typeof(UiQuestPined)));
            // The four item-slot prefabs are named after the field each one fills.
            foreach (string slot in new[] { "uiInventoryItemPrefab", "uiShopItemPrefab", "uiStorageItemPrefab", "uiTradeItemPrefab" })
            {
                Wire.Set(hud, slot, UiPrefab(slot, typeof(Button), typeof(UiButtonAnimator), typeof(UiItemHandler), typeof(BZDragHandler)));
                // A prefab holds no scene object: a dragged slot goes up to the canvas root and back on the drag's end.
                ((GameObject)Wire.Get(hud, slot)).GetComponent<BZDragHandler>().dragParent = null;
            }
            Wire.Set(hud, "uiTradeVehicleBtnPrefab", UiPrefab("VehicleTradeButton", typeof(Button), typeof(UiVehicleTradeHandler)));
            Wire.Set(hud, "uiCreationButtonPrefab", UiPrefab("CreationButton", typeof(Button), typeof(UiCreationSelectHandler)));
            Wire.Set(hud, "uiSeasonImgs", Many<GameObject>("Season", 4, hud.transform));
            int itemTypes = Enum.GetValues(typeof(ItemType)).Length;
            // One more tab than ItemType has values. With five types, this makes six buttons and
            // six images, InventoryTab0 to InventoryTab5, as separate objects.
            Wire.Set(hud, "uiInventorySubMenuBtns", Many<Button>("InventoryTab", itemTypes + 1, hud.transform));
            Wire.Set(hud, "uiInventorySubMenuImgs", Many<Image>("InventoryTab", itemTypes + 1, hud.transform));
            // Each quick-slot list has QuickSlots entries, named QuickSlot0 to QuickSlot9; the
            // touch bar below has one fewer.
            Wire.Set(hud, "uiItemQuickSlots", Many<Image>("QuickSlot", QuickSlots, hud.transform));
            Wire.Set(hud, "uiQuickSlotsBorder", Many<Image>("QuickSlotBorder", QuickSlots, hud.transform));
            Wire.Set(hud, "uiQuickSlotsBg", Many<GameObject>("QuickSlotBg", QuickSlots, hud.transform));
            Wire.Set(hud, "uiQuickSlotsTxt", Many<TMPro.TextMeshProUGUI>("QuickSlotQty", QuickSlots, hud.transform));
            Wire.Set(hud, "uiQuickSlotsResBar", Many<GameObject>("QuickSlotResistance", QuickSlots, hud.transform));
            Wire.Set(hud, "uiQuickSlotsResistance", Many<Image>("QuickSlotResistanceFill", QuickSlots, hud.transform));
            Wire.Set(hud, "uiSkillsData", SkillsWindow(hud));
            Wire.Set(hud, "charactersNames", Enum.GetNames(typeof(CharacterIds)));
            // The buff count comes from PlayerManager.Instance, so a PlayerManager must already be
            // loaded. Animators are made and their game objects stored.
            int buffs = PlayerManager.Instance.GetNumberOfBuffers;
            Wire.Set(hud, "uiBuffersList", Array.ConvertAll(Many<Animator>("Buff", buffs, hud.transform), a => a.gameObject));
            Wire.Set(hud, "uiBuffersImgToFillList", Many<Image>("BuffFill", buffs, hud.transform));
            Wire.Set(hud, "topMenuButtons", Many<UiButtonAnimator>("TopMenuButton", 12, hud.transform));
            Wire.Set(hud, "uiQuickSlotButtons", Many<Button>("QuickSlotButton", QuickSlots, hud.transform));
            // Parts gives every still-empty game UI reference of the HUD its own child before the
            // chat, shop, park and crafting parts are added.
            Parts(hud);
            ChatParts(hud);
            ShopParts(hud);
            ParkParts(hud, game);
            CraftingParts(hud);
            // The twelve tabs are one selection group: selecting one unselects the others.
            Array.ForEach((UiButtonAnimator[])Wire.Get(hud, "topMenuButtons"), b => Wire.Set(Placeholders.Fill(b), "_groupSelection", Wire.Get(hud, "topMenuButtons")));
            // Ten stat bars, plus one stat text per player stat that PlayerManager reports.
            var stats = (UiPlayerStats)Wire.Get(hud, "uiPlayerStats");
            stats._statsBars = Many<Image>("StatsBar", 10, hud.transform);
            stats.statsList = Many<TMPro.TextMeshProUGUI>("Stat", PlayerManager.Instance.GetNumberOfPlayerStats, hud.transform);
            new GameObject("Details").transform.SetParent(((GameObject)Wire.Get(hud, "uiItemDetailsWindow")).transform, false);
            var details = (UiItemDetails)Wire.Get(hud, "uiItemDetailsData");
            // AddComponent is called on each of these objects, so each must already be set, either
            // in the details data or in the HUD's repair field.
            foreach (GameObject button in new[] { details.ButtonUse, details.EquipButton, details.UnequipButton, (GameObject)Wire.Get(hud, "_uiInventoryRepairBtn") })
            {
                button.AddComponent<Button>();
            }
            DropButtons(hud.transform);
            QuickSlotsTouch(hud.transform);
            // Ten creation data entries, each with its parts under the creation window.
            Wire.Set(hud, "uiCreationDataList", DataList<UiCreationData>(10, ((GameObject)Wire.Get(hud, "uiCreationWindow")).transform));
            // The house preview is named after the house's linked prop id. Its parent,
            // uiCreationPreVizParent, is then passed to CreationPreviews and BuildPets, so all
            // previews share it.
            var houseView = new GameObject(Content.PlayerHouse().GetPropIdLinked.ToString());
            houseView.transform.SetParent((Transform)Wire.Get(hud, "uiCreationPreVizParent"), false);
            // BuildWindows runs after Parts and the other part builders have filled the HUD.
            BuildWindows(hud, game);
            CreationPreviews(houseView.transform.parent);
            BuildPets(game, houseView.transform.parent);
        }

        /// <summary>The areas an inventory item is dragged onto: use, delete, drop and repair, with the quantity picker.</summary>
        private static void DropButtons(Transform hud)
        {
            // Parts fills the controller's empty drop-area references with children of it. Each
            // area is then given its own type.
            var buttons = new GameObject("DropButtons", typeof(RectTransform)).AddComponent<BZDropButtonsController>();
            buttons.transform.SetParent(hud, false);
            Parts(buttons);
            Wire.Set(Wire.Get(buttons, "_useDropArea"), "dropAreaType", BZDropAreaObject.DropAreaType.USE);
            Wire.Set(Wire.Get(buttons, "_deleteDropArea"), "dropAreaType", BZDropAreaObject.DropAreaType.DELETE);
            Wire.Set(Wire.Get(buttons, "_dropItemDropArea"), "dropAreaType", BZDropAreaObject.DropAreaType.DROP);
            Wire.Set(Wire.Get(buttons, "_repairDropArea"), "dropAreaType", BZDropAreaObject.DropAreaType.REPAIR);
        }

        /// <summary>The touch quick slots 1-9, each under the drop target of its slot.</summary>
        private static void QuickSlotsTouch(Transform hud)
        {
            // Nine drops, one fewer than QuickSlots. slotIndex is i + 1, so drop 0 serves slot 1
            // and drop 8 serves slot 9. Each drop holds one child, QuickSlot0, which the touch
            // handler's QuickSlots array collects.
            var touch = new GameObject("TouchQuickSlots", typeof(RectTransform)).AddComponent<TouchQuickSlotsHandler>();
            touch.transform.SetParent(hud, false);
            BZQuickSlotDrop[] drops = Many<BZQuickSlotDrop>("QuickSlotDrop", QuickSlots - 1, touch.transform);
            for (int i = 0; i < drops.Length; i++) Wire.Set(drops[i], "slotIndex", i + 1);
            Wire.Set(touch, "QuickSlots", Array.ConvertAll(drops, d => Many<GameObject>("QuickSlot", 1, d.transform)[0]));
        }

        /// <summary>The skills window: one entry per skill, each with its five stars.</summary>
        private static UiSkillsData SkillsWindow(PlayerHud hud)
        {
            // The skill count comes from PlayerManager.Instance. The three arrays run in parallel,
            // and entry i of each belongs to skill i.
            int skills = PlayerManager.Instance.GetNumberOfSkills;
            var data = new UiSkillsData
            {
                skillHandlers = Many<UiSkillHandler>("Skill", skills, hud.transform),
                skillXpBars = Many<Image>("SkillXpBar", skills, hud.transform),
                skillXpProgress = Many<TMPro.TextMeshProUGUI>("SkillXp", skills, hud.transform)
            };
            for (int i = 0; i < skills; i++)
            {
                UiSkillHandler skill = data.skillHandlers[i];
                skill.gameObject.AddComponent<Button>();
                Wire.Set(skill, "playerHud", hud);
                // The skill id equals the handler's array index, so skill 3 is skillHandlers[3].
                Wire.Set(skill, "uiSkillId", i);
                Wire.Set(skill, "uiSkillStars", Many<Image>("Star", 5, skill.transform));
                Wire.Set(skill, "uiSkillStarsButton", Many<Button>("StarButton", 5, skill.transform));
                Placeholders.Fill(skill);
            }
            // FillData runs after the handlers are set up, with the HUD as the parent for anything
            // it adds.
            Placeholders.FillData(data, hud.transform);
            return data;
        }

        /// <summary>Blank UI objects (or a component on each) for the HUD's lists that the code indexes.</summary>
        private static T[] Many<T>(string name, int count, Transform parent) where T : class
        {
            // For example, Many<Image>("Star", 5, t) makes Star0 to Star4, each a RectTransform
            // child of t with an Image. For GameObject, the object itself is stored. A count of 0
            // gives an empty array.
            var result = new T[count];
            for (int i = 0; i < count; i++)
            {
                var go = new GameObject(name + i, typeof(RectTransform));
                go.transform.SetParent(parent, false);
                result[i] = typeof(T) == typeof(GameObject) ? go as T : go.AddComponent(typeof(T)) as T;
            }
            return result;
        }

        /// <summary>
        /// Cycles the items: with three items and a count of 32, index 31 reads items[31 % 3] =
        /// items[1]. An empty item array with a positive count throws DivideByZeroException on the
        /// modulo.
        /// </summary>
        private static T[] Repeat<T>(T[] items, int count)
        {
            var result = new T[count];
            for (int i = 0; i < count; i++) result[i] = items[i % items.Length];
            return result;
        }

        /// <summary>A UI element's prefab: the given components, filled with placeholders, and a text child.</summary>
        private static GameObject UiPrefab(string name, params Type[] components) => Host.Prefab(() =>
        {
            // The "Text" child is added before any of the given components.
            var go = new GameObject(name, typeof(RectTransform));
            new GameObject("Text", typeof(TMPro.TextMeshProUGUI)).transform.SetParent(go.transform, false);
            foreach (Type type in components)
            {
                Component c = go.AddComponent(type);
                // Placeholders.Fill runs only on components from assemblies other than
                // GameObject's own.
                if (type.Assembly != typeof(GameObject).Assembly) Placeholders.Fill(c);
            }
            return go;
        });

        /// <summary>Gives every still-empty reference of a canvas to one of the game's own UI pieces that piece, on a child, filled with placeholders.</summary>
        private static T Parts<T>(T component) where T : Component
        {
            // Children are made under the component's own object before Fill runs on it.
            FillParts(component, component.transform);
            return Placeholders.Fill(component);
        }

        /// <summary>Data holders of a canvas (its windows, lists), each with its pieces and placeholders.</summary>
        private static T[] DataList<T>(int count, Transform parent) where T : new()
        {
            // Every entry's parts go under the same parent.
            var result = new T[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = new T();
                FillParts(result[i], parent);
                Placeholders.FillData(result[i], parent);
            }
            return result;
        }

        private static void FillParts(object target, Transform parent)
        {
            // Walks up the type chain. It stops at the first type from GameObject's assembly (such
            // as MonoBehaviour for a component), or after object for a plain data holder.
            // DeclaredOnly lists each field once, including private fields of base types.
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields that are public or marked SerializeField.
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    // Only concrete MonoBehaviour types from outside GameObject's assembly.
                    if (!typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || f.FieldType.Assembly == typeof(GameObject).Assembly) continue;
                    var value = f.GetValue(target) as UnityEngine.Object;
                    // Unity's bool test skips fields already set and rebuilds ones that hold a
                    // destroyed object.
                    if (value) continue;
                    var go = new GameObject(f.Name, typeof(RectTransform));
                    go.transform.SetParent(parent, false);
                    // A gamepad window's object starts inactive, so Unity holds back its Awake
                    // until it is activated.
                    if (typeof(MyScripts.GameCore.GamepadWindow.GamepadWindowBehaviour).IsAssignableFrom(f.FieldType)) go.SetActive(false);
                    f.SetValue(target, Placeholders.Fill((MonoBehaviour)go.AddComponent(f.FieldType)));
                }
            }
        }

        /// <summary>One spawn entry per world point, in the enum's order; the player's island loads its sub-scene.</summary>
        private static PlayerSpawnPointData[] SpawnList(Transform home)
        {
            // One entry per world point from 0 to Lobby01, so the array has Lobby01 + 1 entries.
            var list = new PlayerSpawnPointData[(int)WorldScenesAndPoints.Lobby01 + 1];
            for (int i = 0; i < list.Length; i++)
            {
                string name = ((WorldScenesAndPoints)i).ToString();
                list[i] = new PlayerSpawnPointData
                {
                    WorldScenePoint = (WorldScenesAndPoints)i, SceneName = i == 0 ? PlayerIslandScene : "Map-" + name, PoiName = name, BoatToRePosition = name + "Pier",
                    Terrains = new[] { new GameObject("Terrain-" + name) },
                    SpawnPointsTransform = new[] { i == 0 ? home : Point("Spawn-" + name, RegionSpawn((WorldScenesAndPoints)i)) },
                    SpawnSceneAmbientType = new[] { SceneAmbientType.Outdoor }
                };
            }
            // IslandSpawnEntry replaces entry 0's one-element arrays with IslandSpawnPoints (19)
            // points and ambients.
            IslandSpawnEntry(list[0], home);
            return list;
        }

        /// <summary>
        /// An empty object that only marks a position.
        /// </summary>
        private static Transform Point(string name, Vector3 position)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            return go.transform;
        }

        private static GameObject TouristPrefab(string name) => Host.Prefab(() =>
        {
            // The NavMeshAgent, Animator and collider are added with the object, so the controller
            // can be given the agent at once.
            var tourist = new GameObject(name, typeof(UnityEngine.AI.NavMeshAgent), typeof(Animator), typeof(CapsuleCollider));
            tourist.layer = GameLayers.Tourist;
            var controller = tourist.AddComponent<TouristController>();
            Wire.Set(controller, "navMeshAgent", tourist.GetComponent<UnityEngine.AI.NavMeshAgent>());
            // Fill runs first, then DressTourist sets the look lists and maxVelocity.
            DressTourist(Placeholders.Fill(controller));
            return tourist;
        });

        /// <summary>The player's prefab: the character's handler and controller.</summary>
        private static GameObject PlayerPrefab() => Host.Prefab(() =>
        {
            // The PhotonView is added with the object, before the handler and the controller.
            var player = new GameObject("Player", typeof(PhotonView));
            player.tag = "Player";
            player.layer = GameLayers.Player;
            player.AddComponent<CapsuleCollider>();
            Placeholders.Fill(player.AddComponent<CharacterHandler>());
            PlayerFishing(player);
            var controller = player.AddComponent<PlayerController>();
            // Six values, the same count as the game's playerBuffLimits.
            Wire.Set(controller, "buffersTempDecreaseSpeed", new[] { -0.5f, 0.02f, 0.03f, 0.01f, -0.05f, -0.05f });
            // Each layer n adds bit 1 << n to the mask; for example, a layer 9 would add 512.
            // Props, NPCs, animals, tourists and vehicles can be interacted with.
            Wire.Set(controller, "_interactionLayers", (LayerMask)(1 << GameLayers.Prop | 1 << GameLayers.Npc | 1 << GameLayers.Animal | 1 << GameLayers.Tourist | 1 << GameLayers.Vehicle));
            // Fill runs after the decrease speeds and the layer mask are set.
            Placeholders.Fill(controller);
            return player;
        });
    }
}
