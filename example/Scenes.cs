// The scenes that the scripts load by name, built as their scene files would hold them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MyScripts.Achievements;
using MyScripts.GameCore;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using MyScripts.Multiplayer;
using MyScripts.Platforms;
using MyScripts.Platforms.Steam;
using Zalbeto.GraphFlow.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using TMPro;

namespace Example
{
    /// <summary>
    /// Builds the main menu scene the way its scene file would hold it, and registers it as the
    /// first scene before GameScenes registers the rest. The menu builder makes the camera, event
    /// system, core objects, profiles and menu canvas in that order, then calls
    /// GameScenes.LinkMainMenu. Throughout, private fields are given their values by name through
    /// Wire.Set, and Placeholders.Fill runs afterwards. Fill replaces only references that are
    /// still null, so every value set before it is kept. Objects read back after Fill, such as the
    /// windows that get closed, are the blank placeholders it created.
    /// </summary>
    public static class Scenes
    {
        public const string First = "MainMenu";

        public static void RegisterAll()
        {
            string[] layers = { "Player", "Npc", "PropGround", "Prop", "PropGrass", "Item", "Map", "QuestTrigger", "WallCollider", "Building", "Terrain",
                "SceneryProp", "Poi", "BuildConnection", "LightMesh", "EnergyPoint", "BuildBlock", "Animal", "Tourist", "EnvAnimal", "Vehicle", "FishBait" };
            // Layer numbers start at 8, so list entry i gets layer 8 + i: Player is 8, and
            // FishBait, the 22nd entry, is 29.
            for (int i = 0; i < layers.Length; i++) Host.SetLayerName(8 + i, layers[i]);
            Host.RegisterScene(First, BuildMainMenu);
            GameScenes.RegisterAll();
        }

        private static void BuildMainMenu()
        {
            // Tagging the camera MainCamera is what lets Unity's Camera.main find it.
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            new GameObject("EventSystem", typeof(EventSystem));
            new GameObject("BackupFolderManager", typeof(BackupFolderManager));
            BuildCore();
            BuildProfiles();
            BuildMenu();
            GameScenes.LinkMainMenu();
        }

        /// <summary>The menu canvas, as the game's scenes hold it too (the in-game options and pause menu).</summary>
        internal static void BuildMenuCanvas() => BuildMenu();

        /// <summary>The main menu's canvas: its windows, the profile slots and the options controls, blank placeholders all.</summary>
        private static void BuildMenu()
        {
            var menuObject = new GameObject("MainMenu");
            var menu = menuObject.AddComponent<MainMenu>();
            // Seven window records, each with fresh option data, two language toggles and three
            // pages. Only index 5 gets slider and toggle listeners below, so it is the window
            // whose options controls respond.
            var windows = new MainMenuData[7];
            for (int i = 0; i < windows.Length; i++)
            {
                windows[i] = new MainMenuData
                {
                    audioOptions = new UiAudioOptionsData(), graphicsOptions = new UiGraphicsOptionsData(),
                    gameplayOptions = new UiGameplayOptionsData(), languageOptions = new UiLanguageOptionsData { languagesToggle = Blanks<Toggle>("Language", 2, menuObject) },
                    subWindows = Blanks<GameObject>("Page", 3, menuObject)
                };
            }
            Wire.Set(menu, "uiMenuWindows", windows);
            // Each of the six slot lists gets three text fields, one per save slot, matching the
            // three SaveFileStructure entries that SaveFiles builds per set.
            foreach (string slots in new[] { "uiSpProfileNames", "uiMpProfileNames", "uiSpPlayerLevel", "uiSpPlayerDays", "uiMpPlayerLevel", "uiMpPlayerDays" })
            {
                Wire.Set(menu, slots, Blanks<TextMeshProUGUI>(slots, 3, menuObject));
            }
            Wire.Set(menu, "gameModeWindows", Blanks<GameObject>("GameMode", 2, menuObject));
            Wire.Set(menu, "_startingIslandsBg", Blanks<GameObject>("Island", 2, menuObject));
            Wire.Set(menu, "_savedGameMaps", Blanks<GameObject>("SavedMap", 2, menuObject));
            // The graphics renderer is real renderer data holding a single feature, rather than a
            // blank left for Fill.
            var renderer = ScriptableObject.CreateInstance<UniversalRendererData>();
            renderer.rendererFeatures.Add(ScriptableObject.CreateInstance<ScreenFeature>());
            Wire.Set(menu, "graphicsRenderer", renderer);
            Wire.Set(menu, "mainMenuSupport", BuildMenuCharacters(menuObject));
            Wire.Set(menu, "_graphFlowManager", GameScenes.GraphFlow(menuObject));
            // The button object carries a RectTransform and a Button before UiButtonAnimator is
            // added. The animator is then filled, so any of its references still null become
            // placeholders under the button.
            var saveButton = new GameObject("SaveGameButton", typeof(RectTransform), typeof(Button));
            saveButton.transform.SetParent(menuObject.transform, false);
            Placeholders.Fill(saveButton.AddComponent<UiButtonAnimator>());
            Wire.Set(menu, "_saveGameButton", saveButton.GetComponent<Button>());
            Wire.Set(menu, "_multiplayerCore", Blanks<MultiplayerCore>("MultiplayerCore", 1, menuObject)[0]);
            // The lobby is filled before it is stored. This is what makes its _uiLobbyWindow a
            // placeholder GameObject on the next line, which can then be deactivated.
            Wire.Set(menu, "_multiplayerLobby", Placeholders.Fill(Blanks<MultiplayerLobby>("MultiplayerLobby", 1, menuObject)[0]));
            ((GameObject)Wire.Get(Wire.Get(menu, "_multiplayerLobby"), "_uiLobbyWindow")).SetActive(false);
            // The loading screen is built inside the factory handed to Host.Prefab, and its
            // handler's references are filled there as well.
            Wire.Set(menu, "loadingScreenPrefab", Host.Prefab(() => Placeholders.Fill(new GameObject("LoadingScreen").AddComponent<LoadingSceneHandler>()).gameObject));
            Placeholders.Fill(menu);
            // These three fields are still null before the Fill call above, so the objects
            // deactivated here are the placeholders it just made.
            foreach (string closed in new[] { "_contentWindowRemap", "_savedGameMsg", "_reviewPromptWindow" }) ((GameObject)Wire.Get(menu, closed)).SetActive(false);
            // Each window's nested option data is filled under the menu object. This gives the
            // option sliders and toggles real components before listeners are attached.
            foreach (MainMenuData window in windows) Placeholders.FillData(window, menuObject.transform);
            foreach (Slider volume in new[] { windows[5].audioOptions.audioVolumeOverall, windows[5].audioOptions.audioVolumeMusic, windows[5].audioOptions.audioVolumeSfx })
            {
                // With the maximum at 0 and a default minimum of 0, a slider's range collapses, so
                // any value set on it is clamped to 0.
                volume.maxValue = 0f;
            }
            // Any change to the FOV slider calls GraphicsSetFov, as an event wired in the scene
            // would.
            windows[5].graphicsOptions.fovSlider.onValueChanged.AddListener(_ => menu.GraphicsSetFov());
            foreach (Toggle language in windows[5].languageOptions.languagesToggle)
            {
                // one toggle group: turning a language on turns the others off
                language.onValueChanged.AddListener(on => { foreach (Toggle other in windows[5].languageOptions.languagesToggle) if (on && other != language) other.isOn = false; });
            }
            ((Toggle)Wire.Get(menu, "_uiDlcSaveFileToggle")).onValueChanged.AddListener(_ => menu.CheckUseDlcSaveFile());
        }

        /// <summary>The menu's two characters (body, one hair per type, face) and the marks of the new game choices.</summary>
        private static MainMenuSupport BuildMenuCharacters(GameObject menuObject)
        {
            var support = menuObject.AddComponent<MainMenuSupport>();
            // Bodies and hairs are made as skinned mesh renderers but stored as their GameObjects,
            // so each stored object carries a renderer. There are two bodies and three hair
            // objects per gender.
            support.characterBody = Blanks<SkinnedMeshRenderer>("Body", 2, menuObject).Select(r => r.gameObject).ToArray();
            support.characterHairMale = Blanks<SkinnedMeshRenderer>("HairMale", 3, menuObject).Select(r => r.gameObject).ToArray();
            support.characterHairFemale = Blanks<SkinnedMeshRenderer>("HairFemale", 3, menuObject).Select(r => r.gameObject).ToArray();
            support.characterGender = Blanks<GameObject>("Gender", 2, menuObject);
            support.characterGenderScript = Blanks<MainMenuCharacter>("Character", 2, menuObject);
            foreach (MainMenuCharacter character in support.characterGenderScript)
            {
                // The face renderer and four 1x1 textures named Face0 to Face3 are set before
                // Fill, so Fill leaves them in place.
                Wire.Set(character, "_faceRenderer", character.gameObject.AddComponent<SkinnedMeshRenderer>());
                Wire.Set(character, "_faceTextures", Enumerable.Range(0, 4).Select(i => new Texture2D(1, 1) { name = "Face" + i }).ToArray<Texture>());
                Placeholders.Fill(character);
            }
            Wire.Set(support, "_genderMarks", Blanks<GameObject>("GenderMark", 2, menuObject));
            Wire.Set(support, "_hairTypeMarks", Blanks<GameObject>("HairTypeMark", 3, menuObject));
            Wire.Set(support, "_skinColorMarks", Blanks<GameObject>("SkinColorMark", 4, menuObject));
            // There are nine hair colour marks, the same count as the colorFullOptions array set
            // in BuildProfiles.
            Wire.Set(support, "_hairColorMarks", Blanks<GameObject>("HairColorMark", 9, menuObject));
            Wire.Set(support, "_faceTypeMarks", Blanks<GameObject>("FaceTypeMark", 4, menuObject));
            return Placeholders.Fill(support);
        }

        /// <summary>
        /// Creates count child objects named name plus an index under parent. For example,
        /// Blanks&lt;Toggle&gt;("Language", 2, menu) gives Language0 and Language1, each with a
        /// Toggle. When T is GameObject the object itself is returned; otherwise the component
        /// added to it is returned.
        /// </summary>
        private static T[] Blanks<T>(string name, int count, GameObject parent) where T : class
        {
            var result = new T[count];
            for (int i = 0; i < count; i++)
            {
                var go = new GameObject(name + i);
                go.transform.SetParent(parent.transform, false);
                result[i] = typeof(T) == typeof(GameObject) ? go as T : go.AddComponent(typeof(T)) as T;
            }
            return result;
        }

        /// <summary>A renderer feature as the menu's graphics renderer holds one.</summary>
        private sealed class ScreenFeature : ScriptableRendererFeature { }

        /// <summary>The objects that live through every scene: settings, platform, input and achievements.</summary>
        private static void BuildCore()
        {
            // CoreManager is filled first. The localization list then holds English and
            // Portuguese, read through Localization from JSON files.
            var core = Placeholders.Fill(new GameObject("CoreManager").AddComponent<CoreManager>());
            Wire.Set(Wire.Get(core, "languageInfo"), "_localizationFileList", new List<TextAsset> { Localization("English"), Localization("Portuguese") });
            Wire.Set(core, "gamepadSpriteKeys", Content.GamepadGlyphs());
            Wire.Set(core, "_isNewStorySetup", true);

            // The Steam manager exists only as a prefab, which is handed to the PlatformManager's
            // _steamPrefab field.
            GameObject steam = Host.Prefab(() => new GameObject("SteamManager", typeof(SteamManager)));
            Wire.Set(new GameObject("PlatformManager").AddComponent<PlatformManager>(), "_steamPrefab", steam);
            new GameObject("AchievementsManager", typeof(AchievementsManager));
            new GameObject("GamepadPlatformSetter", typeof(GamepadPlatformSetter));
            new GameObject("UiGamePadHelper", typeof(UiGamePadHelper));
        }

        /// <summary>The item database and the profiles: three save slots per story and DLC set.</summary>
        private static void BuildProfiles()
        {
            Wire.Set(new GameObject("ItemManager").AddComponent<ItemManager>(), "itemsList", Content.Items());
            var profiles = new GameObject("PlayerManager").AddComponent<PlayerManager>();
            // The normal set passes an empty string, so its slot 0 single-player name is
            // 0__SP_Player, while the dlc set gives 0_dlc_SP_Player.
            Wire.Set(profiles, "_normalSaveFiles", SaveFiles(""));
            Wire.Set(profiles, "_dlcSaveFiles", SaveFiles("dlc"));
            Wire.Set(profiles, "startingItems", Content.StartingItems());
            // Fill runs after the three explicit sets, so they survive. The colour options are set
            // afterwards.
            Placeholders.Fill(profiles);
            Wire.Set(profiles, "colorFullOptions", new[] { Color.white, new Color(0.96f, 0.8f, 0.69f), new Color(0.76f, 0.57f, 0.45f), new Color(0.45f, 0.3f, 0.2f),
                Color.black, Color.yellow, Color.red, Color.gray, new Color(0.55f, 0.27f, 0.07f) });
        }

        private static SaveFileStructure[] SaveFiles(string set)
        {
            var files = new SaveFileStructure[3];
            for (int i = 0; i < files.Length; i++)
            {
                // The array element is boxed so its fields can be set by name on the box. The box
                // is then unboxed back into the slot, and only after that write-back is
                // UpdateToOldStoryMode called on the stored element.
                object file = files[i];
                Wire.Set(file, "_singlePlayerName", i + "_" + set + "_SP_Player");
                Wire.Set(file, "_worldNameSp", i + "_" + set + "_SP_World");
                Wire.Set(file, "_multiplayerName", i + "_" + set + "_MP_Player");
                Wire.Set(file, "_worldNameMp", i + "_" + set + "_MP_World");
                files[i] = (SaveFileStructure)file;
                files[i].UpdateToOldStoryMode();
            }
            return files;
        }

        /// <summary>
        /// Reads Localization/&lt;language&gt;.json under the application's base directory.
        /// File.ReadAllText throws if the file is missing.
        /// </summary>
        internal static TextAsset Localization(string language)
            => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization", language + ".json")));
    }
}
