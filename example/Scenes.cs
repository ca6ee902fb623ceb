// The scenes that the scripts load by name, built as their scene files would hold them.
using System;
using System.Collections.Generic;
using System.IO;
using MyScripts.Achievements;
using MyScripts.GameCore;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using MyScripts.Platforms;
using MyScripts.Platforms.Steam;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using TMPro;

namespace Example
{
    public static class Scenes
    {
        public const string First = "MainMenu";

        public static void RegisterAll()
        {
            Host.SetLayerName(8, "Player");
            Host.RegisterScene(First, BuildMainMenu);
            GameScenes.RegisterAll();
        }

        private static void BuildMainMenu()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            new GameObject("EventSystem", typeof(EventSystem));
            new GameObject("BackupFolderManager", typeof(BackupFolderManager));
            BuildCore();
            BuildProfiles();
            BuildMenu();
        }

        /// <summary>The main menu's canvas: its windows, the profile slots and the options controls, blank placeholders all.</summary>
        private static void BuildMenu()
        {
            var menuObject = new GameObject("MainMenu");
            var menu = menuObject.AddComponent<MainMenu>();
            var windows = new MainMenuData[7];
            for (int i = 0; i < windows.Length; i++)
            {
                windows[i] = new MainMenuData
                {
                    audioOptions = new UiAudioOptionsData(), graphicsOptions = new UiGraphicsOptionsData(),
                    gameplayOptions = new UiGameplayOptionsData(), languageOptions = new UiLanguageOptionsData { languagesToggle = Blanks<Toggle>("Language", 1, menuObject) },
                    subWindows = Blanks<GameObject>("Page", 3, menuObject)
                };
            }
            Wire.Set(menu, "uiMenuWindows", windows);
            foreach (string slots in new[] { "uiSpProfileNames", "uiMpProfileNames", "uiSpPlayerLevel", "uiSpPlayerDays", "uiMpPlayerLevel", "uiMpPlayerDays" })
            {
                Wire.Set(menu, slots, Blanks<TextMeshProUGUI>(slots, 3, menuObject));
            }
            Wire.Set(menu, "gameModeWindows", Blanks<GameObject>("GameMode", 2, menuObject));
            Wire.Set(menu, "_startingIslandsBg", Blanks<GameObject>("Island", 2, menuObject));
            Wire.Set(menu, "_savedGameMaps", Blanks<GameObject>("SavedMap", 2, menuObject));
            var renderer = ScriptableObject.CreateInstance<UniversalRendererData>();
            renderer.rendererFeatures.Add(ScriptableObject.CreateInstance<ScreenFeature>());
            Wire.Set(menu, "graphicsRenderer", renderer);
            var support = Placeholders.Fill(menuObject.AddComponent<MainMenuSupport>());
            support.characterBody = new GameObject[1];
            support.characterGender = Blanks<GameObject>("Gender", 2, menuObject);
            support.characterGenderScript = Blanks<MainMenuCharacter>("Character", 2, menuObject);
            Wire.Set(menu, "mainMenuSupport", support);
            Placeholders.Fill(menu);
            foreach (MainMenuData window in windows) Placeholders.FillData(window, menuObject.transform);
        }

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
            var core = Placeholders.Fill(new GameObject("CoreManager").AddComponent<CoreManager>());
            Wire.Set(Wire.Get(core, "languageInfo"), "_localizationFileList", new List<TextAsset> { Localization("English") });
            Wire.Set(core, "gamepadSpriteKeys", ScriptableObject.CreateInstance<GamepadSpriteKeys>());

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
            Wire.Set(profiles, "_normalSaveFiles", SaveFiles(""));
            Wire.Set(profiles, "_dlcSaveFiles", SaveFiles("dlc"));
            Wire.Set(profiles, "startingItems", new[] { Content.Items()[1] });
        }

        private static SaveFileStructure[] SaveFiles(string set)
        {
            var files = new SaveFileStructure[3];
            for (int i = 0; i < files.Length; i++)
            {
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

        private static TextAsset Localization(string language)
            => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization", language + ".json")));
    }
}
