// Does what a scene file's art and UI would: gives every still-empty engine or UI reference of a component a blank placeholder object.
using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Placeholders
    {
        private static readonly Assembly EngineAssembly = typeof(GameObject).Assembly;

        /// <summary>Fills the null serialized references of engine and UI types (also inside [Serializable] fields), under the component's object.</summary>
        public static T Fill<T>(T component) where T : Component
        {
            FillObject(component, component.transform, 0);
            return component;
        }

        /// <summary>Fills the null engine and UI references of a [Serializable] data holder, under the given parent.</summary>
        public static void FillData(object data, Transform parent) => FillObject(data, parent, 0);

        private static void FillObject(object target, Transform parent, int depth)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != EngineAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object value = f.GetValue(target);
                    Type ft = f.FieldType;
                    if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
                    {
                        if (value == null || !(UnityEngine.Object)value) f.SetValue(target, Make(ft, f.Name, parent));
                    }
                    else if (value != null && depth < 3 && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly != EngineAssembly)
                    {
                        FillObject(value, parent, depth + 1);
                    }
                }
            }
        }

        private static UnityEngine.Object Make(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject)) return Child(name, parent);
            if (type.Assembly != EngineAssembly || type.IsAbstract) return null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Child(name, parent);
                return type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            return type.GetConstructor(Type.EmptyTypes) != null ? (UnityEngine.Object)Activator.CreateInstance(type) : null;
        }

        private static GameObject Child(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}
