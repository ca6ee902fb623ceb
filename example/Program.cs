// The start: plays the engine's part — registers the scenes, loads the first one and runs frames until the game quits or the frame count given runs out.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
            int errors = 0;
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception) errors++;
            };
            Scenes.RegisterAll();
            SceneManager.LoadScene(Scenes.First);
            for (int i = 0; i < frames && !Host.QuitRequested; i++)
            {
                Host.Step();
            }
            Console.WriteLine("Ran " + Time.frameCount + " frames, scene '" + SceneManager.GetActiveScene().name + "', " + errors + " errors.");
            return errors == 0 ? 0 : 1;
        }
    }
}
