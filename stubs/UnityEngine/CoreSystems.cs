// Stand-in for Unity's Input, KeyCode, Screen, Cursor, QualitySettings, PlayerPrefs, Resources and SceneManager: state set by Host, kept in memory or in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public static class Input
    {
        /// <summary>
        /// Nothing adds to s_Held, so GetKey and GetKeyDown are always false here. Unity reports
        /// the real keyboard and mouse.
        /// </summary>
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Before = new HashSet<KeyCode>();
        private static readonly HashSet<string> s_HeldButtons = new HashSet<string>();
        private static HashSet<string> s_NowButtons = new HashSet<string>();
        private static HashSet<string> s_BeforeButtons = new HashSet<string>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>
        /// mousePosition and mouseScrollDelta can be set here. In Unity they are read-only and come
        /// from the device.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        internal static void SetButton(string name, bool pressed)
        {
            if (pressed) s_HeldButtons.Add(name);
            else s_HeldButtons.Remove(name);
        }

        internal static void SetAxis(string name, float value) => s_Axes[name] = value;

        internal static void BeginFrame()
        {
            s_Before = s_Now;
            s_Now = new HashSet<KeyCode>(s_Held);
            s_BeforeButtons = s_NowButtons;
            s_NowButtons = new HashSet<string>(s_HeldButtons);
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Now.Clear();
            s_Before.Clear();
            s_HeldButtons.Clear();
            s_NowButtons.Clear();
            s_BeforeButtons.Clear();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
            SetController(Rewired.ControllerType.Keyboard, new string[0]);
        }

        public static bool GetKey(KeyCode key) => s_Now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Now.Contains(key) && !s_Before.Contains(key);
        /// <summary>
        /// An unknown button name gives false here. Unity throws ArgumentException for a button
        /// that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string name) => s_NowButtons.Contains(name);
        public static bool GetButtonDown(string name) => s_NowButtons.Contains(name) && !s_BeforeButtons.Contains(name);
        public static bool GetButtonUp(string name) => !s_NowButtons.Contains(name) && s_BeforeButtons.Contains(name);
        /// <summary>
        /// An axis that was never set gives 0 here, where Unity throws for an axis that is not set
        /// up. The value comes back exactly as set, without the smoothing Unity applies to keyboard
        /// axes.
        /// </summary>
        public static float GetAxis(string name) => s_Axes.TryGetValue(name, out float v) ? v : 0f;
        public static string[] GetJoystickNames() => (string[])s_JoystickNames.Clone();

        private static string[] s_JoystickNames = new string[0];

        /// <summary>The controller that the host says was used last, and the names of the joysticks connected.</summary>
        internal static void SetController(Rewired.ControllerType type, string[] joystickNames)
        {
            Rewired.ReInput.controllers.LastActiveType = type;
            s_JoystickNames = joystickNames;
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        /// <summary>
        /// These three resolutions are always returned, unlike Unity, which lists the modes the
        /// monitor supports.
        /// </summary>
        private static readonly Resolution[] s_Resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions => (Resolution[])s_Resolutions.Clone();
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        /// <summary>
        /// The new size takes effect at once here. Unity switches the resolution when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        private static int s_Level = 2;

        /// <summary>
        /// The level names are fixed here. Unity takes them from the project's quality settings.
        /// </summary>
        public static string[] names => new[] { "Low", "Medium", "High", "Ultra" };
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        /// <summary>
        /// Only the index is kept. vSyncCount and antiAliasing do not change with the level as they
        /// do in Unity.
        /// </summary>
        public static void SetQualityLevel(int index) => s_Level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return s_Store;
            }
        }

        internal static void Reload() => s_Store = null;

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        /// <summary>
        /// Every Set and DeleteKey rewrites the whole JSON file under persistentDataPath at once.
        /// Unity keeps changes in memory until Save or quit, and stores them in its own
        /// per-platform place.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    public static class Resources
    {
        private static readonly List<KeyValuePair<string, Object>> s_Assets = new List<KeyValuePair<string, Object>>();

        internal static void Register(string path, Object asset) => s_Assets.Add(new KeyValuePair<string, Object>(path, asset));

        internal static void Reset() => s_Assets.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
            => s_Assets.Where(p => p.Key == path && systemTypeInstance.IsInstanceOfType(p.Value) && p.Value).Select(p => p.Value).FirstOrDefault();

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = path.TrimEnd('/');
            return s_Assets.Where(p => (folder.Length == 0 || p.Key == folder || p.Key.StartsWith(folder + "/"))
                                       && systemTypeInstance.IsInstanceOfType(p.Value) && p.Value)
                .Select(p => p.Value).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_Handle;

        public string name => SceneManager.NameOf(m_Handle);
        public bool isLoaded => SceneManager.IsLoaded(m_Handle);
        public bool IsValid() => m_Handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            int handle = m_Handle;
            // Here a scene that is not loaded simply matches no objects. Unity throws when
            // GetRootGameObjects is called on a scene that is not loaded.
            return Engine.LiveGameObjects().Where(g => g.transform.parent == null && g.m_Scene.m_Handle == handle).ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Handle == rhs.m_Handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Handle != rhs.m_Handle;
        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        private static readonly List<string> s_BuildOrder = new List<string>();
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        private static readonly HashSet<int> s_Loaded = new HashSet<int>();
        private static readonly List<KeyValuePair<AsyncOperation, Action>> s_Pending = new List<KeyValuePair<AsyncOperation, Action>>();
        private static int s_NextHandle = 2;
        private static Scene s_Active;
        private static Scene? s_Building;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        internal static readonly Scene DontDestroyScene = new Scene { m_Handle = 1 };
        internal static float LevelLoadTime;

        internal static Scene SceneForNewObjects => s_Building ?? s_Active;

        internal static string NameOf(int handle) => handle == 1 ? "DontDestroyOnLoad" : s_Names.TryGetValue(handle, out string n) ? n : "";
        internal static bool IsLoaded(int handle) => handle == 1 || s_Loaded.Contains(handle);

        internal static void Register(string name, Action build)
        {
            if (!s_BuildOrder.Contains(name)) s_BuildOrder.Add(name);
            s_Builders[name] = build;
        }

        internal static void Reset()
        {
            s_BuildOrder.Clear();
            s_Builders.Clear();
            s_Names.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = default;
            s_Building = null;
            sceneLoaded = null;
            sceneUnloaded = null;
            LevelLoadTime = 0f;
        }

        public static Scene GetActiveScene() => s_Active;

        public static Scene GetSceneByName(string name)
        {
            foreach (int h in s_Loaded) if (s_Names[h] == name) return new Scene { m_Handle = h };
            return default;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName)) return;
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(new AsyncOperation(), () => Load(sceneName, mode)));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName)) return null;
            var op = new AsyncOperation { progress = 0f };
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(sceneName, mode)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        /// <summary>
        /// Here the last loaded scene can be unloaded, which leaves no active scene. Unity refuses
        /// to unload the last loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) return null;
            var op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Unload(scene)));
            return op;
        }

        private static bool Check(string sceneName)
        {
            if (sceneName != null && s_Builders.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        /// <summary>Runs the loads requested since the last frame, as Unity does at the start of the next frame.</summary>
        internal static void ProcessPending()
        {
            foreach (var pending in s_Pending.ToArray())
            {
                AsyncOperation op = pending.Key;
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    continue;
                }
                s_Pending.Remove(pending);
                pending.Value();
                op.Complete();
            }
        }

        private static void Unload(Scene scene)
        {
            foreach (GameObject go in scene.GetRootGameObjects()) Engine.DestroyNow(go);
            s_Loaded.Remove(scene.m_Handle);
            if (s_Active == scene) s_Active = s_Loaded.Count > 0 ? new Scene { m_Handle = s_Loaded.First() } : default;
            sceneUnloaded?.Invoke(scene);
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int h in s_Loaded.ToArray()) Unload(new Scene { m_Handle = h });
            }
            var scene = new Scene { m_Handle = s_NextHandle++ };
            s_Names[scene.m_Handle] = sceneName;
            s_Loaded.Add(scene.m_Handle);
            if (mode == LoadSceneMode.Single || !s_Active.IsValid())
            {
                s_Active = scene;
                LevelLoadTime = Time.time;
            }
            s_Building = scene;
            try
            {
                Engine.Build(s_Builders[sceneName]);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = null;
            }
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
