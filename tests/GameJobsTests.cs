/*
 * Plays whole game flows from the main menu through the shared EngineTest helpers. These are
 * starting a new game, saving from the pause menu and reading the save back after a restart, and
 * continuing a saved game into the world. They also cover pausing and quitting, and stacking and
 * removing inventory items. MenuField and WalkPauseAndSave give the tests a common way to read the
 * menu's private fields and to make a save with a moved player. Saved data is checked both in
 * PlayerManager's loaded slots and in what the HUD and menu show.
 */
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameCore.CoreHelpers;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GameJobsTests : EngineTest
    {
        /// <summary>
        /// Reads a private field of the current menu by name through Wire and casts it to T. A
        /// wrong name or type fails the test there.
        /// </summary>
        private static T MenuField<T>(string field) => (T)Wire.Get(Menu, field);

        /// <summary>Walks the player along the x axis for a second, then opens the pause menu and saves there.</summary>
        private static Vector3 WalkPauseAndSave()
        {
            Host.SetAxis("Horizontal", 1f);
            Host.Step(60);
            Host.SetAxis("Horizontal", 0f);
            // Two steps with the axis at 0 let the player stop before the position is saved and
            // read.
            Host.Step(2);
            GameManager.Instance.Game_PauseToggle();
            Host.Step();
            // Saving from the pause menu must be allowed; the button is checked before the save is
            // made.
            Assert.True(MenuField<Button>("_saveGameButton").interactable);
            Menu.InGameSaveGame();
            Assert.True(MenuField<GameObject>("_savedGameMsg").activeSelf);
            // The position is read after saving, so it is the one the save should hold.
            return GameObject.FindWithTag("Player").transform.position;
        }

        [Fact]
        public void NewGame_StartsFromTheMenuAndReachesPlayingAtHome()
        {
            bool ready = false;
            System.Action onReady = () => ready = true;
            GameManager.OnGameReadyToPlay += onReady;
            try
            {
                StartNewGame();
            }
            finally
            {
                // The static handler is removed even when the start throws, so it cannot leak into
                // other tests.
                GameManager.OnGameReadyToPlay -= onReady;
            }

            Assert.Equal(GameScenes.Global, SceneManager.GetActiveScene().name);
            Assert.True(ready);
            SaveDataPlayer profile = PlayerManager.Instance.GetSavedDataPlayer;
            Assert.Equal("Mara", profile.GetCharacterData.GetCharacterName);
            var hud = Object.FindObjectOfType<PlayerHud>();
            Assert.Equal("$" + profile.GetCharacterData.GetCoins, ((TMP_Text)Wire.Get(hud, "uiCoinsTxt")).text);
            Assert.All(new[] { "uiNewLevelUpWindow", "uiNewSkillLvUpWindow" }, window => Assert.False(((GameObject)Wire.Get(hud, window)).activeSelf));
            DateData date = PlayerManager.Instance.GetSavedDataWorld.GetCurrentDate;
            // The HUD date is day and month, two digits each: day 5 of month 3 reads 05/03.
            Assert.Equal($"{date.day:00}/{date.month:00}", ((TMP_Text)Wire.Get(hud, "uiDateTxt")).text);
            GameObject player = GameObject.FindWithTag("Player");
            Assert.Equal(GameObject.Find("PlayerHomeSpawn").transform.position, player.transform.position);
            Assert.NotNull(NpcManager.Instance.GetNpcController(CharacterIds.Trader));
        }

        [Fact]
        public void SaveFromThePauseMenu_WritesCoinsInventoryPositionAndDate()
        {
            StartNewGame();
            CharacterData played = PlayerManager.Instance.GetSavedDataPlayer.GetCharacterData;
            DateData date = PlayerManager.Instance.GetSavedDataWorld.GetCurrentDate;
            Vector3 position = WalkPauseAndSave();
            // The walk must have moved the player, or the position check below would prove
            // nothing.
            Assert.NotEqual(GameObject.Find("PlayerHomeSpawn").transform.position, position);

            Restart();
            // After Restart, the save is read back from slot 0 of the profiles PlayerManager
            // loaded, not from memory.
            CharacterData saved = PlayerManager.Instance.GetTempSpSavedPlayerData[0].GetCharacterData;
            SaveDataWorld world = PlayerManager.Instance.GetTempSpSavedWorldData[0];
            Assert.Equal("Mara", saved.GetCharacterName);
            Assert.Equal(played.GetCoins, saved.GetCoins);
            // Inventories are compared as (item id, quantity) pairs in order.
            Assert.Equal(played.GetItemsInventory.Select(i => (i.GetItemDataId, i.GetQuantity)), saved.GetItemsInventory.Select(i => (i.GetItemDataId, i.GetQuantity)));
            Assert.Contains(saved.GetItemsInventory, i => i.GetItemDataId == Content.Items()[3].GetItemDataId);
            // The world save holds the position as a three-float array: x, y, z.
            Assert.Equal(new[] { position.x, position.y, position.z }, (float[])Wire.Get(world, "_playerPosition"));
            // The date is compared down to the hour, since the save is made at once after the
            // walk.
            Assert.Equal((date.year, date.month, date.day, date.hour), (world.GetCurrentDate.year, world.GetCurrentDate.month, world.GetCurrentDate.day, world.GetCurrentDate.hour));
        }

        [Fact]
        public void Continue_AfterExitToMenuAndARestart_ShowsTheSlotAndLoadsTheSavedWorld()
        {
            StartNewGame();
            CharacterData played = PlayerManager.Instance.GetSavedDataPlayer.GetCharacterData;
            DateData date = PlayerManager.Instance.GetSavedDataWorld.GetCurrentDate;
            WalkPauseAndSave();
            Menu.ExitToMainMenuCheck();
            // Exiting asks for confirmation first; the check window must be open before
            // confirming.
            Assert.True(MenuField<GameObject>("uiExitToMainMenuCheck").activeSelf);
            Menu.ExitToMainMenuConfirm();
            // Waits up to 600 steps for the first scene to be active with its menu present.
            Assert.True(Host.StepUntil(() => SceneManager.GetActiveScene().name == Scenes.First && Menu != null, 600));
            Host.Step(2);
            // The slot shows the level as a plain number and the total days with " days": 42
            // becomes 42 days.
            string level = played.GetLevel.ToString(), days = date.GetTotalDays + " days";
            Assert.Equal("Mara", MenuField<TextMeshProUGUI[]>("uiSpProfileNames")[0].text);
            Assert.Equal(level, MenuField<TextMeshProUGUI[]>("uiSpPlayerLevel")[0].text);
            Assert.Equal(days, MenuField<TextMeshProUGUI[]>("uiSpPlayerDays")[0].text);

            Restart();
            // The slot texts are the same after a restart, so they come from the saved data.
            Assert.Equal(level, MenuField<TextMeshProUGUI[]>("uiSpPlayerLevel")[0].text);
            Assert.Equal(days, MenuField<TextMeshProUGUI[]>("uiSpPlayerDays")[0].text);
            Menu.SelectProfileSp(0);
            Assert.Equal("Mara", MenuField<TextMeshProUGUI>("uiSavedPlayerName").text);
            Assert.Equal("Farm, Town, Region", MenuField<TextMeshProUGUI>("uiSavedNamesData").text);
            Menu.ContinueSavedGame();
            // Loading the saved world may take many frames, so up to 3000 steps are allowed.
            Assert.True(Host.StepUntil(() => Playing, 3000));

            Assert.Equal(GameScenes.Global, SceneManager.GetActiveScene().name);
            CharacterData loaded = PlayerManager.Instance.GetSavedDataPlayer.GetCharacterData;
            DateData now = PlayerManager.Instance.GetSavedDataWorld.GetCurrentDate;
            // Only the day is compared here, unlike the save test, which compares down to the
            // hour.
            Assert.Equal((date.year, date.month, date.day), (now.year, now.month, now.day));
            Assert.Equal(played.GetCoins, loaded.GetCoins);
            Assert.Equal("$" + played.GetCoins, ((TMP_Text)Wire.Get(Object.FindObjectOfType<PlayerHud>(), "uiCoinsTxt")).text);
            Assert.Equal(played.GetItemsInventory.Select(i => (i.GetItemDataId, i.GetQuantity)), loaded.GetItemsInventory.Select(i => (i.GetItemDataId, i.GetQuantity)));
            // A saved single player game with quests under way starts at the player's house.
            Assert.Equal(GameObject.Find("PlayerHomeSpawn").transform.position, GameObject.FindWithTag("Player").transform.position);
        }

        [Fact]
        public void PauseMenu_StopsTimeAndOpens_BackToGameResumes_ExitGameQuits()
        {
            StartNewGame();
            MainMenuData pauseWindow = MenuField<MainMenuData[]>("uiMenuWindows")[1];
            GameManager.Instance.Game_PauseToggle();
            Host.Step();
            Assert.Equal(GameState.InGamePaused, GameManager.Instance.GetGameState);
            // Pausing sets the time scale to 0, and going back to the game restores it to 1.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(pauseWindow.mainWindow.activeInHierarchy);

            Menu.BackToGame();
            Host.Step();
            Assert.True(Playing);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(pauseWindow.mainWindow.activeInHierarchy);

            GameManager.Instance.Game_PauseToggle();
            Menu.ExitToExitGameCheck();
            Assert.True(MenuField<GameObject>("uiExitGameCheck").activeSelf);
            Assert.False(Host.QuitRequested);
            Menu.ExitGameConfirm();
            // Opening the exit check alone does not quit; only the confirmation requests it.
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void Inventory_StacksAddedItemsAndRemovesThemAgain()
        {
            StartNewGame();
            ItemData apple = ItemManager.Instance.GetItemDataById(3);
            CharacterData character = GameManager.Instance.GetPlayerCharacterData;
            int before = character.GetSavedItemByItemId(3).GetQuantity;

            GameManager.Instance.InventoryAddItem(apple, 3, apple.GetBaseResistance);
            // Added apples stack on the existing entry rather than making a second one.
            Assert.Equal(before + 3, character.GetSavedItemByItemId(3).GetQuantity);
            Assert.Single(character.GetItemsInventory, item => item.GetItemDataId == 3);

            Assert.True(GameManager.Instance.InventoryTryDeleteItem(3, before + 3));
            // Deleting the whole quantity removes the entry itself.
            Assert.Null(character.GetSavedItemByItemId(3));
            // Once the item is gone, a further delete is refused and returns false.
            Assert.False(GameManager.Instance.InventoryTryDeleteItem(3, 1));
        }
    }
}
