// Stand-in for the running Unity engine: object registry, lifecycle messages, frame loop, coroutines, invokes, cloning and serialized-field defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<ScriptableObject> s_Assets = new List<ScriptableObject>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Assembly s_StubAssembly = typeof(Engine).Assembly;
        private static int s_DeferDepth;
        private static readonly List<ScriptableObject> s_PendingAssets = new List<ScriptableObject>();
        private static readonly List<GameObject> s_Prefabs = new List<GameObject>();

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_GameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            foreach (ScriptableObject so in s_Assets.ToArray())
            {
                if (!s_PendingAssets.Contains(so)) CallMethod(so, "OnDisable", null, out _);
                so.m_Destroyed = true;
            }
            s_Assets.Clear();
            s_PendingAssets.Clear();
            foreach (GameObject go in s_Prefabs.SelectMany(prefab => prefab.SelfAndDescendants(true)).ToArray())
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Prefabs.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
        }

        internal static IEnumerable<GameObject> LiveGameObjects() => s_GameObjects.Where(g => !g.m_Destroyed).ToArray();

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
            go.m_Scene = SceneManager.SceneForNewObjects;
        }

        internal static void MoveToScene(GameObject go, Scene scene)
        {
            foreach (GameObject g in go.SelfAndDescendants(true)) g.m_Scene = scene;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go = go.transform.root.gameObject;
            MoveToScene(go, SceneManager.DontDestroyScene);
        }

        #region Messages

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (s_Methods.TryGetValue((type, name + "/" + argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            s_Methods[(type, name + "/" + argCount)] = found;
            return found;
        }

        /// <summary>Calls a method by name as Unity does for messages; exceptions are logged, not thrown.</summary>
        internal static object CallMethod(Object target, string name, object arg, out bool called)
        {
            MethodInfo m = null;
            if (arg != null) m = FindMethod(target.GetType(), name, 1);
            if (m == null) m = FindMethod(target.GetType(), name, 0);
            if (m == null && arg == null) m = FindMethod(target.GetType(), name, 1);
            called = m != null;
            if (m == null) return null;
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static bool CallMessage(Behaviour b, string name, object arg = null)
        {
            object result = CallMethod(b, name, arg, out bool called);
            if (result is IEnumerator routine && b is MonoBehaviour mb && !b.m_Destroyed) StartCoroutine(mb, routine, null);
            return called;
        }

        #endregion

        #region Lifecycle

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.transform)) return go.transform;
                return ReplaceTransform(go, type);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            InitSerializedDefaults(c, 0);
            go.m_Components.Add(c);
            if (c is Behaviour b)
            {
                s_Behaviours.Add(b);
                if (go.activeInHierarchy && s_DeferDepth == 0) AwakeAndEnable(b);
            }
            return c;
        }

        private static Transform ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transform;
            var tr = (Transform)Activator.CreateInstance(type, true);
            tr.m_GameObject = go;
            tr.m_LocalPosition = old.m_LocalPosition;
            tr.m_LocalRotation = old.m_LocalRotation;
            tr.m_LocalScale = old.m_LocalScale;
            tr.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = tr;
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = tr;
                tr.m_Children.Add(child);
            }
            go.m_Components[0] = tr;
            old.m_Destroyed = true;
            return tr;
        }

        internal static ScriptableObject CreateScriptableObject(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            InitSerializedDefaults(so, 0);
            s_Assets.Add(so);
            // Built as a scene or asset file holds it: its fields are set before Awake and OnEnable run.
            if (s_DeferDepth > 0) s_PendingAssets.Add(so);
            else EnableAsset(so);
            return so;
        }

        private static void EnableAsset(ScriptableObject so)
        {
            CallMethod(so, "Awake", null, out _);
            CallMethod(so, "OnEnable", null, out _);
        }

        private static void AwakeAndEnable(Behaviour b)
        {
            if (b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                if (b is MonoBehaviour) CallMessage(b, "Awake");
            }
            if (b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                CallMessage(b, "OnEnable");
            }
        }

        private static void Disable(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            CallMessage(b, "OnDisable");
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (b.m_GameObject == null || b.m_Destroyed) return;
            if (b.m_Enabled && b.m_GameObject.activeInHierarchy) AwakeAndEnable(b);
            else if (!b.m_Enabled) Disable(b);
        }

        internal static void ActivationChanged(GameObject root, bool nowActive)
        {
            if (nowActive && s_DeferDepth > 0) return;
            foreach (GameObject go in root.SelfAndDescendants(true).ToArray())
            {
                if (go != root && !go.m_ActiveSelf) continue;
                if (nowActive && !go.activeInHierarchy) continue;
                foreach (Behaviour b in go.m_Components.OfType<Behaviour>().ToArray())
                {
                    if (nowActive) AwakeAndEnable(b);
                    else
                    {
                        Disable(b);
                        if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
                    }
                }
            }
        }

        /// <summary>Runs a build with Awake held back, then wakes every active object, as a loaded scene does.</summary>
        internal static void Build(Action build)
        {
            s_DeferDepth++;
            try
            {
                build();
            }
            finally
            {
                s_DeferDepth--;
            }
            if (s_DeferDepth > 0) return;
            foreach (ScriptableObject so in s_PendingAssets.ToArray()) EnableAsset(so);
            s_PendingAssets.Clear();
            foreach (GameObject go in LiveGameObjects())
            {
                if (go.transform.parent == null && go.activeInHierarchy) ActivationChanged(go, true);
            }
        }

        /// <summary>Takes a built hierarchy out of the scenes, as a prefab asset that is only instantiated.</summary>
        internal static GameObject MakeAsset(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants(true).ToArray())
            {
                s_GameObjects.Remove(go);
                go.m_Scene = default;
                foreach (Behaviour b in go.m_Components.OfType<Behaviour>()) s_Behaviours.Remove(b);
            }
            s_Prefabs.Add(root);
            return root;
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform tr:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.m_GameObject?.m_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    CallMethod(so, "OnDisable", null, out _);
                    CallMethod(so, "OnDestroy", null, out _);
                    so.m_Destroyed = true;
                    s_Assets.Remove(so);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (b.m_Awoken && b is MonoBehaviour) CallMessage(b, "OnDestroy");
                s_Behaviours.Remove(b);
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    s_Invokes.RemoveAll(i => i.Owner == mb);
                }
            }
            c.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = go.SelfAndDescendants(true).ToList();
            foreach (GameObject g in all)
            {
                foreach (Behaviour b in g.m_Components.OfType<Behaviour>()) Disable(b);
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
                g.m_Destroyed = true;
                s_GameObjects.Remove(g);
            }
            Transform parent = go.transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
        }

        private static void ProcessDestroys()
        {
            var due = s_PendingDestroys.Where(p => p.Value <= Time.time).ToList();
            s_PendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        #endregion

        #region Finding

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in LiveGameObjects()) if (includeInactive || go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (GameObject go in LiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
            foreach (ScriptableObject so in s_Assets.ToArray()) if (type.IsInstanceOfType(so)) yield return so;
        }

        #endregion

        #region Frame loop

        internal static void Frame()
        {
            Input.BeginFrame();
            SceneManager.ProcessPending();
            Time.Advance();

            CallStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixedStep();
                ForEachRunning("FixedUpdate");
                ResumeCoroutines(typeof(WaitForFixedUpdate));
                Time.EndFixedStep();
            }
            CallStarts();
            ForEachRunning("Update");
            RunInvokes();
            ResumeCoroutines(null);
            ForEachRunning("LateUpdate");
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            ProcessDestroys();
        }

        private static void CallStarts()
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                CallMessage(b, "Start");
            }
        }

        private static void ForEachRunning(string message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started || !b.isActiveAndEnabled) continue;
                if (FindMethod(b.GetType(), message, 0) == null) continue;
                CallMessage(b, message);
            }
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + Math.Max(0f, delay), Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => s_Invokes.RemoveAll(i => i.Owner == owner && (method == null || i.Method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => s_Invokes.Any(i => i.Owner == owner && (method == null || i.Method == method));

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(entry) || entry.Time > Time.time) continue;
                if (entry.Owner.m_Destroyed)
                {
                    s_Invokes.Remove(entry);
                    continue;
                }
                if (entry.Repeat > 0f) entry.Time += entry.Repeat;
                else s_Invokes.Remove(entry);
                CallMethod(entry.Owner, entry.Method, null, out bool called);
                if (!called) Debug.LogError("Trying to Invoke method: " + entry.Owner.GetType().Name + "." + entry.Method + " couldn't be called.");
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
            c.Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in s_Coroutines.Where(c => c.Owner == owner && match(c)).ToArray())
            {
                c.Done = true;
                s_Coroutines.Remove(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Waiting = current;
                c.YieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait) c.WaitUntil = Time.time + wait.m_Seconds;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.Done = true;
            s_Coroutines.Remove(c);
        }

        private static bool Ready(Coroutine c, Type phase)
        {
            object w = c.Waiting;
            if (phase != null) return w != null && w.GetType() == phase;
            switch (w)
            {
                case WaitForFixedUpdate _:
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return Time.time >= c.WaitUntil && Time.frameCount > c.YieldFrame;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.Done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return Time.frameCount > c.YieldFrame;
            }
        }

        private static void ResumeCoroutines(Type phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.Done) continue;
                if (c.Owner.m_Destroyed || !c.Owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(c, phase);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    continue;
                }
                if (ready) Advance(c);
            }
        }

        #endregion

        #region Cloning and serialized fields

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        private static IEnumerable<FieldInfo> InstanceFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
            }
        }

        private static bool IsCopied(FieldInfo f)
        {
            if (f.DeclaringType.Assembly == s_StubAssembly)
            {
                return !f.IsStatic && !f.IsLiteral && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType);
            }
            return IsSerializedField(f);
        }

        /// <summary>Sets null serialized strings, arrays, lists and [Serializable] classes as Unity's serializer leaves them.</summary>
        internal static void InitSerializedDefaults(object target, int depth)
        {
            if (depth > 7 || target.GetType().Assembly == s_StubAssembly) return;
            foreach (FieldInfo f in InstanceFields(target.GetType()))
            {
                if (!IsSerializedField(f)) continue;
                Type t = f.FieldType;
                if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly != s_StubAssembly && depth < 7)
                {
                    object boxed = f.GetValue(target);
                    InitSerializedDefaults(boxed, depth + 1);
                    f.SetValue(target, boxed);
                    continue;
                }
                if (f.GetValue(target) != null) continue;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && depth < 7)
                {
                    value = Activator.CreateInstance(t);
                    InitSerializedDefaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in InstanceFields(src.GetType()))
            {
                if (!IsCopied(f)) continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
            }
        }

        private static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (v is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            if (t.IsValueType)
            {
                object boxed = v;
                if (t.Assembly != s_StubAssembly) CopyFields(v, boxed, map, depth + 1);
                return boxed;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, clone, map, depth + 1);
            return clone;
        }

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>(), 0);
                copy.name = so.name + "(Clone)";
                s_Assets.Add(copy);
                CallMethod(copy, "Awake", null, out _);
                CallMethod(copy, "OnEnable", null, out _);
                return copy;
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var plain = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, plain, new Dictionary<Object, Object>(), 0);
                // The copy keeps the source name unchanged in this stub, while Unity's Instantiate
                // adds "(Clone)" for every kind of object, as this code does for ScriptableObjects
                // and GameObjects.
                plain.name = original.name;
                return plain;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
                else if (pair.Key is Transform t && t.GetType() != typeof(Transform)) CopyFields(t, pair.Value, map, 0);
            }
            Transform rt = root.transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            MoveToScene(root, parent != null ? parent.gameObject.m_Scene : SceneManager.SceneForNewObjects);
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }
            else if (parent != null && worldSpace)
            {
                Transform st = source.transform;
                rt.position = st.position;
                rt.rotation = st.rotation;
            }
            foreach (GameObject go in root.SelfAndDescendants(true).ToArray())
            {
                s_GameObjects.Add(go);
            }
            if (root.activeInHierarchy) ActivationChanged(root, true);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType(), false);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            Transform st = source.transform;
            Transform tr = go.transform;
            map[st] = tr;
            tr.m_LocalPosition = st.m_LocalPosition;
            tr.m_LocalRotation = st.m_LocalRotation;
            tr.m_LocalScale = st.m_LocalScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
                if (copy is Behaviour b)
                {
                    b.m_Enabled = ((Behaviour)c).m_Enabled;
                    s_Behaviours.Add(b);
                }
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = tr;
                tr.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        #endregion
    }
}
