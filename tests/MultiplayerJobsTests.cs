// Multiplayer from the start, over the Photon stand-in's in-process room host: hosting from the menu, leaving, joining, the match's events.
using System.Collections.Generic;
using System.Linq;
using Example;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using MyScripts.Multiplayer;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MultiplayerJobsTests : EngineTest
    {
        private const int Apple = 3;
        private readonly List<string> _errors = new List<string>();

        public MultiplayerJobsTests()
        {
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(condition);
        }

        private static GameObject LocalPlayer => GameObject.FindWithTag("Player");

        /// <summary>Hosts a new multiplayer game from the menu's first multiplayer slot, the names filled in.</summary>
        private void HostNewGame()
        {
            Boot();
            Menu.SelectProfileMp(0);
            Menu.CampaignStart();
            Host.Step(30);
            Assert.False(PhotonNetwork.IsConnected);
            foreach ((string field, string text) in new[] { ("newGamePlayerName", "Mara"), ("newGamePropertyName", "Farm"), ("newGameTownName", "Town"), ("newGameRegionName", "Region") })
            {
                ((TMP_InputField)Wire.Get(Menu, field)).text = text;
            }
            Menu.CampaignStart();
            Assert.True(Host.StepUntil(() => Playing, 3000), string.Join("\n", _errors));
        }

        [Fact]
        public void HostingFromTheMenu_RefusesAnEmptyName_ThenCreatesTheRoomAsMasterAndPlaysInTheGlobalMap()
        {
            HostNewGame();
            Assert.True(PhotonNetwork.InRoom);
            Assert.True(PhotonNetwork.IsMasterClient);
            Assert.Equal("Map-Global", SceneManager.GetActiveScene().name);
            PhotonView view = LocalPlayer.GetComponent<PhotonView>();
            Assert.True(view.ViewID > 0 && view.IsMine);
            Assert.Empty(_errors);
        }

        [Fact]
        public void ExitingTheHostedGame_LeavesTheRoomAndReturnsToTheMainMenu()
        {
            HostNewGame();
            MainMenu inGame = Menu;

            inGame.ExitToMainMenuConfirm();
            Assert.True(Host.StepUntil(() => SceneManager.GetActiveScene().name == "MainMenu" && Menu != null && Menu != inGame, 300));
            Assert.False(PhotonNetwork.InRoom);
            Assert.False(PhotonNetwork.IsConnected);
            Assert.Empty(_errors);
        }

        [Fact]
        public void DroppingAnItemInTheHostedGame_CreatesItThroughTheMatchForAll()
        {
            HostNewGame();
            PlayerHud hud = GameManager.Instance.GetPlayerHud;
            hud.PlayerMenusToggle(2);
            Host.Step();
            var slots = (UiItemHandler[])Wire.Get(hud, "uiItemHandlers");
            slots.First(slot => slot.itemSaveData != null && slot.itemSaveData.GetItemDataId == Apple).SelectItem(false);
            hud.DropItem();
            hud.PlayerMenusToggle(2);
            Host.Step();

            PropComponentItem dropped = Object.FindObjectsOfType<PropComponentItem>().Single(i => i.GetComponent<PhotonView>().ViewID > 0);
            Assert.Equal(Apple, dropped.GetItemData.GetItemDataId);
            Assert.Equal(1, GameManager.Instance.GetPlayerCharacterData.GetSavedItemByItemId(Apple).GetQuantity);
            Assert.Empty(_errors);
        }
    }
}
