// Test helpers: a fresh engine and save folder for each test; tests run one at a time, as the engine is one static world.
using System;
using System.IO;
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
