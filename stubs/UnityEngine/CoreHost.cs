// Stand-in only (no Unity API): Host does what the running engine does — steps frames, resets, registers scenes and resources, sets input.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Whether Debug output is also written to the console.</summary>
        public static bool EchoLog { get; set; } = true;

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>Steps frames until the condition holds or the frame budget runs out; returns whether it held.</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Engine.Frame();
            }
            return condition();
        }

        /// <summary>Steps frames for the given seconds of scaled game time.</summary>
        public static void StepSeconds(float seconds) => Step(Mathf.CeilToInt(seconds * 60f));

        /// <summary>Destroys every object and clears the engine's state.</summary>
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Time.Reset();
            Random.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Photon.Pun.PhotonNetwork.Reset();
            QuitRequested = false;
        }

        /// <summary>Creates objects the way a scene holds them: their serialized fields are wired before any Awake runs.</summary>
        public static void Build(Action build) => Engine.Build(build);

        /// <summary>Builds a prefab: an asset outside every scene that only Instantiate copies.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            GameObject root = null;
            Engine.Build(() => root = Engine.MakeAsset(build()));
            return root;
        }

        /// <summary>A [Serializable] data object as a loaded asset holds it: no null strings, arrays, lists or nested data.</summary>
        public static T NewSerialized<T>() where T : new()
        {
            object data = new T();
            Engine.InitSerializedDefaults(data, 0);
            return (T)data;
        }

        public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);

        /// <summary>Names a layer, as the project's tag and layer settings do.</summary>
        public static void SetLayerName(int layer, string layerName) => LayerMask.SetLayerName(layer, layerName);

        public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);

        public static void SetButton(string name, bool pressed) => Input.SetButton(name, pressed);

        public static void SetAxis(string name, float value) => Input.SetAxis(name, value);

        /// <summary>Sets the controller used last (keyboard by default) and the joystick names the engine reports.</summary>
        public static void SetController(Rewired.ControllerType type, params string[] joystickNames) => Input.SetController(type, joystickNames);
    }

    public static class Time
    {
        private const float FrameStep = 1f / 60f;
        private static float s_FrameDeltaTime;
        private static bool s_InFixed;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static double realtimeSinceStartupAsDouble => realtimeSinceStartup;
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_FrameDeltaTime;

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameStep;
            s_FrameDeltaTime = FrameStep * timeScale;
            time += s_FrameDeltaTime;
            unscaledTime += FrameStep;
            // realtimeSinceStartup moves forward by the fixed 1/60 step of each frame. In Unity it
            // follows the wall clock, so here real-time waits depend only on how many frames are
            // stepped.
            realtimeSinceStartup += FrameStep;
        }

        internal static void BeginFixedStep()
        {
            fixedTime += fixedDeltaTime;
            s_InFixed = true;
        }

        internal static void EndFixedStep() => s_InFixed = false;

        internal static void Reset()
        {
            time = unscaledTime = fixedTime = realtimeSinceStartup = 0f;
            s_FrameDeltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        /// <summary>
        /// DrawRay draws nothing in this stub. Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        private static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            if (Host.EchoLog)
            {
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
                if (type == LogType.Exception) Console.WriteLine(stackTrace);
            }
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        public static bool isPlaying => true;
        public static bool isEditor => false;
        /// <summary>
        /// version, productName and companyName can be set here. In Unity they are read-only and
        /// come from the project settings.
        /// </summary>
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static int targetFrameRate { get; set; } = -1;

        // The folder the program runs from, as a built player's data folder.
        public static string dataPath => System.IO.Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory).Replace('\\', '/');

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    // When PERSISTENT_DATA_PATH is not set, the folder is built under the user's
                    // home folder, not the per-platform folder Unity uses.
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", companyName, productName);
                }
                System.IO.Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        public static void Quit() => Quit(0);

        /// <summary>
        /// Quit here only sets Host.QuitRequested, raises quitting and sends OnApplicationQuit. The
        /// process keeps running and exitCode is ignored, while a Unity player shuts down.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (Host.QuitRequested) return;
            Host.QuitRequested = true;
            quitting?.Invoke();
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>()) Engine.CallMessage(mb, "OnApplicationQuit");
        }

        /// <summary>
        /// OpenURL only logs the address. Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }
    }
}
