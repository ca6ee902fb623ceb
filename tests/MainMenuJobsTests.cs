/*
 * Drives the main menu through its public handlers and checks what it shows, using save files on
 * disk and PlayerPrefs as the state that lasts across a Restart. SaveProfile writes a profile
 * through PlayerManager into the chosen slot of the save-file set in use. Restart then reloads the
 * menu, so the slot lists are read back from those files. The tests cover the slot lists, the
 * new-game form and campaign start, options kept over a restart, the story-mode and DLC save sets,
 * deleting a profile and quitting. Several tests compare against field values read by name through
 * Wire.Get instead of fixed numbers.
 */
using System.IO;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Multiplayer;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MainMenuJobsTests : EngineTest
    {
        /// <summary>
        /// Reads a private field of the current menu by name and casts it to the type asked for; a
        /// wrong type fails the cast.
        /// </summary>
        private static T Field<T>(string field) => (T)Wire.Get(Menu, field);

        /// <summary>
        /// Text of one slot in a per-slot label array, such as the single-player names list.
        /// </summary>
        private static string SlotText(string field, int slot) => Field<TextMeshProUGUI[]>(field)[slot].text;

        /// <summary>
        /// Menu windows by id. In these tests, 2 is shown after a delete, 3 is the new-game window,
        /// 4 the saved-game window and 5 options.
        /// </summary>
        private static MainMenuData Window(int id) => Field<MainMenuData[]>("uiMenuWindows")[id];

        /// <summary>Saves a profile in the given slot of the save-file set in use, as a finished new game does.</summary>
        private static void SaveProfile(string name, int slot, bool multiplayer = false, int levels = 0, bool hostOwner = true)
        {
            PlayerManager profiles = PlayerManager.Instance;
            // The character is built from PlayerManager's own skill, buffer and XP settings.
            // Giving it levels times the XP per level raises its level; the slot test only
            // requires that level not to read "0".
            var character = new CharacterData(profiles.GetNumberOfSkills, profiles.GetNumberOfBuffers,
                profiles.GetXpCharacterPerLevel, profiles.GetXpSkillPerLevel);
            character.SetCharacterName(name);
            character.AddXpPoint(profiles.GetXpCharacterPerLevel * levels, SkillType.Fishing);
            // The multiplayer flag is set only for the save, so the profile goes to the
            // multiplayer list. It is cleared afterwards so later calls run as single player.
            CoreManager.Instance.SetIsMultiplayer = multiplayer;
            // The slot must be set before SaveGame, because it decides which file is written.
            // hostOwner is passed straight to SaveGame; the no-room test saves with false.
            profiles.SetSaveSlot(slot);
            profiles.SetupNewGamePlayer(character, GameMode.normal, true, false, name + "Farm", "Town", "Region", 1);
            profiles.SaveGame(hostOwner);
            CoreManager.Instance.SetIsMultiplayer = false;
        }

        [Fact]
        public void SlotLists_ShowNewGameOrLevelAndDays_AndSelectingASlotOpensItsWindow()
        {
            Boot();
            SaveProfile("Mara", 0, levels: 2);
            SaveProfile("Ivo", 1, multiplayer: true);
            // Restart makes the new menu read both saves from disk rather than from memory.
            Restart();

            SaveDataWorld maraWorld = PlayerManager.Instance.GetTempSpSavedWorldData[0];
            Assert.Equal("Mara", SlotText("uiSpProfileNames", 0));
            Assert.Equal(PlayerManager.Instance.GetTempSpSavedPlayerData[0].GetCharacterData.GetLevel.ToString(), SlotText("uiSpPlayerLevel", 0));
            Assert.NotEqual("0", SlotText("uiSpPlayerLevel", 0));
            // The days label is the saved world's total days followed by " days". Empty slots show
            // "New Game", "0" and "0 days".
            Assert.Equal(maraWorld.GetCurrentDate.GetTotalDays + " days", SlotText("uiSpPlayerDays", 0));
            Assert.Equal("New Game", SlotText("uiSpProfileNames", 1));
            Assert.Equal("0", SlotText("uiSpPlayerLevel", 1));
            Assert.Equal("0 days", SlotText("uiSpPlayerDays", 1));
            // The multiplayer list is kept apart from the single-player one: Ivo, saved as
            // multiplayer in slot 1, appears only there.
            Assert.Equal("New Game", SlotText("uiMpProfileNames", 0));
            Assert.Equal("Ivo", SlotText("uiMpProfileNames", 1));

            // An empty slot opens the new-game window on its first sub-window. A filled slot opens
            // the saved-game window instead and closes the other.
            Menu.SelectProfileSp(1);
            Assert.True(Window(3).mainWindow.activeSelf);
            Assert.True(Window(3).subWindows[0].activeSelf);
            Assert.False(Window(4).mainWindow.activeSelf);

            Menu.SelectProfileSp(0);
            Assert.True(Window(4).mainWindow.activeSelf);
            Assert.False(Window(3).mainWindow.activeSelf);
            Assert.Equal("Mara", Field<TextMeshProUGUI>("uiSavedPlayerName").text);
            // The property, town and region names are joined with ", ".
            Assert.Equal("MaraFarm, Town, Region", Field<TextMeshProUGUI>("uiSavedNamesData").text);
            Assert.Equal("Explorer", Field<TextMeshProUGUI>("uiSavedGameModeTxt").text);
            Assert.True(Field<GameObject[]>("_savedGameMaps")[1].activeSelf);
            Assert.False(Field<GameObject[]>("_savedGameMaps")[0].activeSelf);

            // Picking a multiplayer slot also switches the game to multiplayer.
            Menu.SelectProfileMp(1);
            Assert.True(Window(4).mainWindow.activeSelf);
            Assert.True(CoreManager.Instance.IsMultiplayer);
            Assert.Equal("Ivo", Field<TextMeshProUGUI>("uiSavedPlayerName").text);

            // Single-player slot 0 is picked again before continuing, and loading must reach the
            // Map-Global scene within 300 steps.
            Menu.SelectProfileSp(0);
            Menu.ContinueSavedGame();
            Assert.False(Window(4).mainWindow.activeSelf);
            Assert.NotNull(LoadingSceneHandler.Instance);
            Assert.True(Host.StepUntil(() => SceneManager.GetActiveScene().name == "Map-Global", 300));
        }

        [Fact]
        public void ContinueMultiplayerGame_WithOnlyThePlayerSaved_JoinsNoRoom_SaysSoAndGoesBackToTheMainMenu()
        {
            Boot();
            SaveProfile("Ivo", 0, multiplayer: true, hostOwner: false);
            Restart();
            // The first menu is kept so the return can be told apart by a new MainMenu instance.
            MainMenu first = Menu;
            Menu.SelectProfileMp(0);

            Menu.ContinueSavedGame();
            var lobby = Object.FindObjectOfType<MultiplayerLobby>();
            var status = (TextMeshProUGUI)Wire.Get(lobby, "_uiLobbyStatus");
            Assert.True(((GameObject)Wire.Get(lobby, "_uiLobbyWindow")).activeSelf);
            // The lobby window opens. Its status must read "No match found" within 120 steps, with
            // no room joined.
            Assert.True(Host.StepUntil(() => status.text == "No match found", 120));
            Assert.False(PhotonNetwork.InRoom);

            // After the failed join the menu scene is loaded again, and the multiplayer slot still
            // shows Ivo.
            Assert.True(Host.StepUntil(() => Menu != null && Menu != first, 400));
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal("Ivo", SlotText("uiMpProfileNames", 0));
        }

        [Fact]
        public void NewGameWindow_ChoicesCycleAndShow()
        {
            Boot();
            Menu.SelectProfileSp(0);
            // MainMenuSupport holds the preview models and the marks of the choices. The colour
            // indices below pick from PlayerManager's colour list.
            MainMenuSupport support = Field<MainMenuSupport>("mainMenuSupport");
            Color[] colors = PlayerManager.Instance.GetColorFullOptions;

            Menu.NewGame_SetGender(1);
            Menu.NewGame_SetHairType(2);
            Menu.NewGame_SetHairColor(5);
            Menu.NewGame_SetSkinColor(3);
            Menu.NewGame_SetFaceType(2);
            Menu.NewGame_UpdateVisual();

            Assert.True(support.characterGender[1].activeSelf);
            Assert.False(support.characterGender[0].activeSelf);
            // A hair type is shown on both the male and the female hair sets.
            Assert.True(support.characterHairMale[2].activeSelf && support.characterHairFemale[2].activeSelf);
            Assert.False(support.characterHairMale[0].activeSelf);
            Assert.Equal(colors[5], support.characterHairFemale[2].GetComponent<SkinnedMeshRenderer>().material.GetColor("_BaseColor"));
            // Skin colour goes onto the body of the chosen gender, and face type 2 puts the
            // texture named "Face2" on it.
            Assert.Equal(colors[3], support.characterBody[1].GetComponent<SkinnedMeshRenderer>().material.GetColor("_BaseColor"));
            Assert.Equal("Face2", support.characterGenderScript[1].GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
            // Each marks array must show its chosen index and hide every other entry.
            foreach ((string marks, int selected) in new[] { ("_genderMarks", 1), ("_hairTypeMarks", 2), ("_hairColorMarks", 5), ("_skinColorMarks", 3), ("_faceTypeMarks", 2) })
            {
                GameObject[] shown = (GameObject[])Wire.Get(support, marks);
                for (int i = 0; i < shown.Length; i++) Assert.Equal(i == selected, shown[i].activeSelf);
            }

            Menu.NewGame_SetInfancy(1);
            Assert.Equal("Farmer's Child", Field<TextMeshProUGUI>("infancyNameTxt").text);
            Menu.NewGame_SetInfancy(10);
            Assert.Equal("Explorer's Child", Field<TextMeshProUGUI>("infancyNameTxt").text);
            Assert.Equal("You grew up travelling and love to discover new places.", Field<TextMeshProUGUI>("infancyDescrTxt").text);

            // Two calls with 1 are needed to reach "Survivor", so each call moves the choice on.
            // In the campaign test a single call gives easy_explorer.
            Menu.NewGame_SetGameMode(1);
            Menu.NewGame_SetGameMode(1);
            Assert.Equal("Survivor", Field<TextMeshProUGUI>("gameModeTxt").text);
            Assert.True(Field<GameObject[]>("gameModeWindows")[1].activeSelf);
            Assert.False(Field<GameObject[]>("gameModeWindows")[0].activeSelf);

            // Moving the starting island by 1 and then by -1 goes back to "Main Island" and hides
            // the background of island 1.
            Menu.NewGame_SetStartingIsland(1);
            Assert.Equal("Small Island", Field<TextMeshProUGUI>("_startingIslandTxt").text);
            Assert.True(Field<GameObject[]>("_startingIslandsBg")[1].activeSelf);
            Menu.NewGame_SetStartingIsland(-1);
            Assert.Equal("Main Island", Field<TextMeshProUGUI>("_startingIslandTxt").text);
            Assert.False(Field<GameObject[]>("_startingIslandsBg")[1].activeSelf);
        }

        [Fact]
        public void CampaignStart_WithNoName_Refuses_WithNamesSetsUpTheNewGameAndLoads()
        {
            Boot();
            Menu.SelectProfileSp(0);
            // Sub-window 2 holds the start button.
            Menu.SubMenu_Change(2);
            Assert.True(Window(3).subWindows[2].activeSelf);
            Assert.True(Field<GameObject>("campaignStartBtn").activeSelf);

            // With the name fields left empty, the start is refused. The error sound plays, the
            // form goes back to sub-window 0, and no player name is stored.
            Menu.CampaignStart();
            Host.Step();

            Assert.True(Field<AudioSource>("audioError").isPlaying);
            Assert.True(Window(3).subWindows[0].activeSelf);
            Assert.False(Window(3).subWindows[2].activeSelf);
            Assert.True(Window(3).mainWindow.activeSelf);
            Assert.True(string.IsNullOrEmpty(PlayerManager.Instance.GetSavedDataPlayer.GetPlayerDataName));

            Menu.NewGame_SetGameMode(1);
            Menu.NewGame_SetStartingIsland(1);
            // Append types into the input fields as a player would. After the start, the saved
            // world holds the property name, the game mode, island 1 and the tutorial setting,
            // stored as 1.
            Field<TMP_InputField>("newGamePlayerName").Append("Mara");
            Field<TMP_InputField>("newGamePropertyName").Append("Farm");
            Field<TMP_InputField>("newGameTownName").Append("Town");
            Field<TMP_InputField>("newGameRegionName").Append("Region");
            Field<Toggle>("newGameTutorialToggle").isOn = true;
            Menu.CampaignStart();

            Assert.True(Field<AudioSource>("audioConfirm").isPlaying);
            Assert.False(Window(3).mainWindow.activeSelf);
            Assert.Equal("Mara", PlayerManager.Instance.GetSavedDataPlayer.GetPlayerDataName);
            SaveDataWorld world = PlayerManager.Instance.GetSavedDataWorld;
            Assert.Equal("Farm", world.GetPropertyName);
            Assert.Equal(GameMode.easy_explorer, world.GetGameModeProfile);
            Assert.Equal(1, world.GetStartingIslandId);
            Assert.Equal(1, CoreManager.Instance.MiscGetTutorialEnabled);
            Assert.True(Host.StepUntil(() => LoadingSceneHandler.Instance != null, 30));
            // The new character starts with items 3, 4, 5 and 6 in that order, and loading goes on
            // to the intro story scene.
            Assert.Equal(new[] { 3, 4, 5, 6 }, PlayerManager.Instance.GetSavedDataPlayer.GetCharacterData.GetItemsInventory.Select(i => i.GetItemDataId));
            Assert.True(Host.StepUntil(() => SceneManager.GetActiveScene().name == "Map-IntroStory", 300));
        }

        [Fact]
        public void Options_AppliedAreKeptAndShownAgainAfterARestart()
        {
            Boot();
            Host.StepSeconds(2.5f);
            Menu.OpenMenuWindow(5);
            MainMenuData options = Window(5);
            // Settings are changed through the menu handlers and the sliders. The resulting values
            // and labels are recorded so the restart can be compared with them rather than with
            // fixed numbers.
            Menu.GraphicsSetOverall(5);
            Menu.GraphicsSetAO(1);
            Menu.GraphicsSetFpsLimit(1);
            options.graphicsOptions.fovSlider.value = 55f;
            options.audioOptions.audioVolumeOverall.value = -40f;
            options.audioOptions.audioVolumeMusic.value = -12f;
            Menu.MiscSettingsHourFormat(1);
            Menu.MiscSettingsOnlineRegion(3);
            Menu.MiscSettingsInvertScroll(1);
            int ao = options.graphicsOptions.aoValue, fps = options.graphicsOptions.fpsLimitValue, hour = options.gameplayOptions.HourFormatValue;
            int region = options.gameplayOptions.OnlineRegionValue, invert = options.gameplayOptions.InvertScrollValue;
            string fpsText = options.graphicsOptions.fpsLimitText.text, hourText = options.gameplayOptions.hourFormat.text;
            Assert.Equal("Very high", options.graphicsOptions.overallText.text);
            Assert.Equal("55", options.graphicsOptions.fovText.text);
            MainMenu before = Menu;
            // Turning on language 1 turns language 0 off.
            options.languageOptions.languagesToggle[1].isOn = true;
            Assert.False(options.languageOptions.languagesToggle[0].isOn);

            // Applying reloads the menu: a new MainMenu instance in the MainMenu scene, with slot
            // labels already in the chosen language.
            Menu.ApplyOptionsChanges();
            Host.Step(2);

            Assert.NotSame(before, Menu);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal("Novo Jogo", SlotText("uiSpProfileNames", 0));
            // The applied values are read from PlayerPrefs, the store that outlasts the restart.
            Assert.Equal(1, PlayerPrefs.GetInt("languageSelected"));
            Assert.Equal(-80f, PlayerPrefs.GetFloat("masterVol"));
            Assert.Equal(-12f, PlayerPrefs.GetFloat("musicVol"));
            Assert.Equal(3, PlayerPrefs.GetInt("PlayerPrefGraphicsOverall2"));

            Restart();
            Host.StepSeconds(2.5f);
            Menu.OpenMenuWindow(5);
            options = Window(5);

            // After the restart, every option window value and its label must match what was
            // applied, with labels in the new language. The overall volume is compared with its
            // slider's minimum.
            Assert.True(options.languageOptions.languagesToggle[1].isOn);
            Assert.False(options.languageOptions.languagesToggle[0].isOn);
            Assert.Equal("Novo Jogo", SlotText("uiSpProfileNames", 0));
            Assert.Equal(3, options.graphicsOptions.overallValue);
            Assert.Equal("Muito alto", options.graphicsOptions.overallText.text);
            Assert.Equal(ao, options.graphicsOptions.aoValue);
            Assert.Equal("Desligado", options.graphicsOptions.aoText.text);
            Assert.Equal(fps, options.graphicsOptions.fpsLimitValue);
            Assert.Equal(fpsText, options.graphicsOptions.fpsLimitText.text);
            Assert.Equal(55f, options.graphicsOptions.fovSlider.value);
            Assert.Equal("55", options.graphicsOptions.fovText.text);
            Assert.Equal(options.audioOptions.audioVolumeOverall.minValue, options.audioOptions.audioVolumeOverall.value);
            Assert.Equal(-12f, options.audioOptions.audioVolumeMusic.value);
            Assert.Equal(hour, options.gameplayOptions.HourFormatValue);
            Assert.Equal(hourText, options.gameplayOptions.hourFormat.text);
            Assert.Equal(region, options.gameplayOptions.OnlineRegionValue);
            // The online region label is the OnlineRegion enum name of the stored value.
            Assert.Equal(((OnlineRegion)region).ToString(), options.gameplayOptions.onlineRegion.text);
            Assert.Equal(invert, options.gameplayOptions.InvertScrollValue);

            // The field of view reaches the camera in a new game. Changing it from the pause menu
            // and applying takes effect on the same camera.
            StartNewGame();
            Camera camera = MyScripts.GameDesign.CameraSystem.CameraController.Instance.GetMyCamera;
            Assert.Equal(55f, camera.fieldOfView);
            GameManager.Instance.Game_PauseToggle();
            Host.Step();
            Menu.OpenMenuWindow(5);
            Window(5).graphicsOptions.fovSlider.value = 42f;
            Menu.ApplyOptionsChanges();
            Host.Step();
            Assert.Equal(42f, camera.fieldOfView);
        }

        [Fact]
        public void StoryModeAndDlcToggle_SwitchTheSaveFilesAndTheSlotLists()
        {
            Boot();
            // "Old" goes into the normal save set before story mode is turned on.
            SaveProfile("Old", 0);
            Menu.StoryWindowShow();
            Assert.True(Field<GameObject>("_newStoryWindowSelect").activeSelf);

            // Story mode switches to its own save files, so slot 0 shows "New Game" again. The DLC
            // toggle switches to yet another set: toggling it off and on swaps between "Story" and
            // "Park".
            Menu.SelectStoryMode(true);
            Assert.True(CoreManager.Instance.IsNewStoryRunning);
            Assert.False(Field<GameObject>("_newStoryWindowSelect").activeSelf);
            Assert.True(Field<GameObject>("_profileNormalWindow").activeSelf);
            Assert.Equal("New Game", SlotText("uiSpProfileNames", 0));
            SaveProfile("Story", 0);

            Toggle dlc = Field<Toggle>("_uiDlcSaveFileToggle");
            dlc.isOn = true;
            Assert.Equal("New Game", SlotText("uiSpProfileNames", 0));
            SaveProfile("Park", 0);
            dlc.isOn = false;
            Assert.Equal("Story", SlotText("uiSpProfileNames", 0));
            dlc.isOn = true;
            Assert.Equal("Park", SlotText("uiSpProfileNames", 0));

            dlc.isOn = false;
            Menu.SelectStoryMode(false);
            Assert.False(CoreManager.Instance.IsNewStoryRunning);
            Assert.Equal("Old", SlotText("uiSpProfileNames", 0));
            // Slot 0's file names show the scheme. The normal file is "0__SP_Player", story mode
            // adds the "NS" prefix, and the DLC set adds "dlc" between the underscores, giving
            // "NS0_dlc_SP_Player".
            Assert.True(File.Exists(Path.Combine(DataPath, "0__SP_Player")));
            Assert.True(File.Exists(Path.Combine(DataPath, "NS0__SP_Player")));
            Assert.True(File.Exists(Path.Combine(DataPath, "NS0_dlc_SP_Player")));

            // Story mode and the DLC toggle are both kept over a restart, so the list opens on
            // "Park".
            Menu.SelectStoryMode(true);
            dlc.isOn = true;
            Restart();
            Assert.True(Field<Toggle>("_uiDlcSaveFileToggle").isOn);
            Assert.True(CoreManager.Instance.IsNewStoryRunning);
            Assert.Equal("Park", SlotText("uiSpProfileNames", 0));
        }

        [Fact]
        public void DeleteProfile_CancelKeepsIt_ConfirmRemovesItsFilesAndShowsNewGame()
        {
            Boot();
            SaveProfile("Ivo", 0);
            Restart();
            Menu.SelectProfileSp(0);
            GameObject check = Field<GameObject>("uiDeleteCheckWindow");

            // The check window asks first. Cancelling hides it and leaves the profile file in
            // place.
            Menu.DeleteProfileCheck();
            Assert.True(check.activeSelf);
            Menu.DeleteProfileCancel();
            Assert.False(check.activeSelf);
            Assert.True(File.Exists(Path.Combine(DataPath, "0__SP_Player")));

            Menu.DeleteProfileCheck();
            // Confirming removes every file of slot 0 and shows "New Game". It also moves from the
            // saved-game window to window 2.
            Menu.DeleteProfileConfirm();

            Assert.False(check.activeSelf);
            Assert.Empty(Directory.GetFiles(DataPath, "0__SP_*"));
            Assert.Equal("New Game", SlotText("uiSpProfileNames", 0));
            Assert.True(Window(2).mainWindow.activeSelf);
            Assert.False(Window(4).mainWindow.activeSelf);
        }

        [Fact]
        public void ExitGame_AsksFirst_ThenTheReviewPromptOnce_ThenQuits()
        {
            Boot();
            // The exit check window opens and ExitChecksClose hides it again.
            Menu.ExitToExitGameCheck();
            Assert.True(Field<GameObject>("uiExitGameCheck").activeSelf);
            Menu.ExitChecksClose();
            Assert.False(Field<GameObject>("uiExitGameCheck").activeSelf);

            // The first review call only shows the review prompt; the second one asks the host to
            // quit.
            Menu.ExitToReviewGameCheck();
            Assert.True(Field<GameObject>("_reviewPromptWindow").activeSelf);
            Assert.False(Host.QuitRequested);

            Menu.ExitToReviewGameCheck();
            Assert.True(Host.QuitRequested);
        }
    }
}
