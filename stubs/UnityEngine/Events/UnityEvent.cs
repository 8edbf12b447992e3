// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): real listener lists; Invoke calls the listeners in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> m_Calls = new List<Delegate>();
        protected void Add(Delegate call) { if (call != null) m_Calls.Add(call); }
        /// <summary>
        /// Removes only the first match, unlike Unity, which removes every matching listener.
        /// </summary>
        protected void Remove(Delegate call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public int GetListenerCount() { return m_Calls.Count; }
        protected Delegate[] Snapshot() { return m_Calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction c in Snapshot()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Snapshot()) c(arg0); }
    }
}
