// Stand-in for Unity's UnityEngine.GameObject: a live (or prefab-asset) object with a Transform and components; SetActive runs Awake/OnEnable/OnDisable down the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_IsAsset, m_DontDestroyOnLoad;

        /// <summary>
        /// Named "GameObject" here, while Unity's parameterless constructor names the object "New
        /// Game Object".
        /// </summary>
        public GameObject() : this("GameObject") { }
        public GameObject(string name, params Type[] components) : this(name, EngineHost.InAssets)
        {
            EngineHost.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            Attach(new Transform());
        }

        internal Component Attach(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform t) { if (m_Components.Count > 0) m_Components[0] = t; else m_Components.Add(t); }
            else m_Components.Add(c);
            return c;
        }

        internal bool IsLive { get { return !m_IsAsset && !m_Destroyed; } }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineHost.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return transform as RectTransform ?? transform.ReplaceWithRect();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            var c = Attach((Component)Activator.CreateInstance(type, true));
            EngineHost.RefreshComponent(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>
        /// For a T that is neither a Component nor an interface this gives default, while Unity
        /// throws an ArgumentException.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components) if (c is T t) list.Add(t);
            foreach (var child in go.transform.m_Children) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour) received |= EngineHost.SendMessage(c, methodName);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var t = EngineHost.FindPath(name.TrimStart('/'));
                return t != null && t.activeInHierarchy ? t : null;
            }
            foreach (var go in EngineHost.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
