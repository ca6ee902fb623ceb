// Stand-in for Unity's UnityEvent family (UnityEngine.Events): runtime listeners that Invoke calls in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Holds runtime listeners only; this stub keeps and invokes no persistent Inspector calls,
        /// unlike Unity.
        /// </summary>
        [NonSerialized] private List<UnityAction> m_Calls;

        private List<UnityAction> Calls => m_Calls ?? (m_Calls = new List<UnityAction>());

        public void AddListener(UnityAction call) => Calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> m_Calls;

        private List<UnityAction<T0>> Calls => m_Calls ?? (m_Calls = new List<UnityAction<T0>>());

        public void AddListener(UnityAction<T0> call) => Calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls.ToArray()) call(arg0);
        }
    }
}
