// Stand-in for Unity's Animator and animator controllers (UnityEngine): parameters are kept and read back; nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<int, object> m_Parameters;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        private Dictionary<int, object> Parameters => m_Parameters ??= new Dictionary<int, object>();

        // FNV-1a over the UTF-16 units of the name: a stable id per name.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => Parameters[id] = value;
        public void SetFloat(int id, float value) => Parameters[id] = value;
        public void SetInteger(int id, int value) => Parameters[id] = value;
        public void SetTrigger(int id) => SetBool(id, true);
    }
}
