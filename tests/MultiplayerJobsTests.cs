// Multiplayer from the start, over the Photon stand-in's in-process room host: hosting from the menu, leaving, joining, the match's events.
using System.Collections.Generic;
using System.Linq;
using Example;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Multiplayer;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MultiplayerJobsTests : EngineTest
    {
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
    }
}
