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

        public void Dispose()
        {
            Host.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
