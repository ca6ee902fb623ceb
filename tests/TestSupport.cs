// Test helpers: a fresh engine and save folder for each test; tests run one at a time, as the engine is one static world.
using System;
using System.IO;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath;

        protected EngineTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
            Host.EchoLog = false;
            Host.Reset();
        }

        /// <summary>Starts the program: loads the first scene and runs its first frames.</summary>
        protected static void Boot(int frames = 2)
        {
            Example.Scenes.RegisterAll();
            UnityEngine.SceneManagement.SceneManager.LoadScene(Example.Scenes.First);
            Host.Step(frames);
        }

        protected static MainMenu Menu => UnityEngine.Object.FindObjectOfType<MainMenu>();

        protected static PlayerHud Hud => GameManager.Instance.GetPlayerHud;

        protected static CharacterData Character => GameManager.Instance.GetPlayerCharacterData;

        protected static Transform Player => GameObject.FindWithTag("Player").transform;

        protected static PlayerController Controller => Player.GetComponent<PlayerController>();
        protected static MyScripts.GameDesign.Tourists.TouristController[] Tourists => GameManager.Instance.GetAllTourists;

        /// <summary>An item's id in the content, by its name, and how many of it the inventory holds in all.</summary>
        protected static int Id(string item) => Content.ItemNamed(item).GetItemDataId;

        protected static int Count(string item) => Character.GetItemsInventory.Where(i => i.GetItemDataId == Id(item)).Sum(i => i.GetQuantity);

        /// <summary>Presses an input action for a frame and lets it go.</summary>
        protected static void Press(string action)
        {
            Host.SetButton(action, true);
            Host.Step();
            Host.SetButton(action, false);
            Host.Step();
        }

        /// <summary>Walks along one axis ("Horizontal" or "Vertical") until the condition holds.</summary>
        protected static void Walk(string axis, float value, Func<bool> until)
        {
            Host.SetAxis(axis, value);
            Assert.True(Host.StepUntil(until, 1200));
            Host.SetAxis(axis, 0f);
            Host.Step();
        }

        /// <summary>Walks to the point's x, then towards it until the interaction prompt shows, and presses the interaction key.</summary>
        protected static void InteractWith(Vector3 target)
        {
            var prompt = (GameObject)Wire.Get(Hud, "uiInteractWindow");
            Host.SetAxis("Horizontal", Mathf.Sign(target.x - Player.position.x));
            Assert.True(Host.StepUntil(() => Mathf.Abs(Player.position.x - target.x) < 0.1f, 1200));
            Host.SetAxis("Horizontal", 0f);
            Host.SetAxis("Vertical", Mathf.Sign(target.z - Player.position.z));
            Assert.True(Host.StepUntil(() => prompt.activeSelf, 1200));
            Host.SetAxis("Vertical", 0f);
            Host.Step();
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
        }

        /// <summary>Sets the clock a few game minutes before midnight (a game minute passes each second) and steps into the next day.</summary>
        protected static void PassMidnight()
        {
            int day = GameManager.Instance.GetCurrentDate.day;
            GameManager.Instance.DayCycleAdvanceTime(23.95f);
            Assert.True(Host.StepUntil(() => GameManager.Instance.GetCurrentDate.day != day, 600));
            Host.Step();
        }

        protected static bool Playing => GameManager.Instance != null && GameManager.Instance.GetGameState == GameState.Playing;

        /// <summary>Starts a new game from the menu, as the player fills in the new game window, and steps until it plays.</summary>
        protected static void StartNewGame()
        {
            Boot();
            var menu = Menu;
            ((TMP_InputField)Wire.Get(menu, "newGamePlayerName")).text = "Mara";
            ((TMP_InputField)Wire.Get(menu, "newGamePropertyName")).text = "Farm";
            ((TMP_InputField)Wire.Get(menu, "newGameTownName")).text = "Town";
            ((TMP_InputField)Wire.Get(menu, "newGameRegionName")).text = "Region";
            menu.CampaignStart();
            Assert.True(Host.StepUntil(() => Playing, 3000));
        }

        /// <summary>Saves from the pause menu, starts the program again and continues the first single player slot.</summary>
        protected static void SaveAndContinue()
        {
            GameManager.Instance.Game_PauseToggle();
            Host.Step();
            Menu.InGameSaveGame();
            Restart();
            Menu.SelectProfileSp(0);
            Menu.ContinueSavedGame();
            Assert.True(Host.StepUntil(() => Playing, 3000));
        }

        /// <summary>A new start of the program: the engine is cleared and the first scene loads again.</summary>
        protected static void Restart(int frames = 2)
        {
            Host.Reset();
            Boot(frames);
        }

        public void Dispose()
        {
            Host.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
