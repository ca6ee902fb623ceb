using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class GameJobsTests : EngineTest
    {
        [Fact]
        public void NewGame_StartsFromTheMenuAndReachesPlayingAtHome()
        {
            Boot();
            var menu = Object.FindObjectOfType<MainMenu>();
            ((TMP_InputField)Wire.Get(menu, "newGamePlayerName")).text = "Mara";
            ((TMP_InputField)Wire.Get(menu, "newGamePropertyName")).text = "Farm";
            ((TMP_InputField)Wire.Get(menu, "newGameTownName")).text = "Town";
            ((TMP_InputField)Wire.Get(menu, "newGameRegionName")).text = "Region";
            bool ready = false;
            System.Action onReady = () => ready = true;
            GameManager.OnGameReadyToPlay += onReady;
            try
            {
                menu.CampaignStart();
                Assert.True(Host.StepUntil(() => GameManager.Instance != null && GameManager.Instance.GetGameState == GameState.Playing, 3000));
            }
            finally
            {
                GameManager.OnGameReadyToPlay -= onReady;
            }

            Assert.Equal(GameScenes.Global, SceneManager.GetActiveScene().name);
            Assert.True(ready);
            SaveDataPlayer profile = PlayerManager.Instance.GetSavedDataPlayer;
            Assert.Equal("Mara", profile.GetCharacterData.GetCharacterName);
            var hud = Object.FindObjectOfType<PlayerHud>();
            Assert.Equal("$" + profile.GetCharacterData.GetCoins, ((TMP_Text)Wire.Get(hud, "uiCoinsTxt")).text);
            DateData date = PlayerManager.Instance.GetSavedDataWorld.GetCurrentDate;
            Assert.Equal($"{date.day:00}/{date.month:00}", ((TMP_Text)Wire.Get(hud, "uiDateTxt")).text);
            GameObject player = GameObject.FindWithTag("Player");
            Assert.Equal(GameObject.Find("PlayerHomeSpawn").transform.position, player.transform.position);
            Assert.NotNull(NpcManager.Instance.GetNpcController(CharacterIds.Trader));
        }
    }
}
