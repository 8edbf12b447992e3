// Stand-in for the Unity player itself: live objects, messages, the player loop, coroutines, Invoke, Destroy and scene loads.
// Host API: SceneBuilder (builds a scene by name, run inside a Building block) and BuildScenes (build order, for Scene.buildIndex);
// using (Building()) { ... } holds Awake/OnEnable until the outermost block ends; using (Assets()) { ... } makes prefab GameObjects
// (never live; hand them to Resources.Register); LoadScene(name) loads at once; Frame(dt) and Run(seconds, step) run the loop;
// FindPath("Canvas/Menu/PlayButton") and Roots() look at live objects; Reset() clears everything between tests (Random seeded 0);
// PointerDown, KeyDown and TouchDown/TouchMove/TouchUp give Input what a tap, a key or a held finger gives from the next frame;
// LoggedExceptions/LoggedErrors collect what Debug logged; LastOpenedUrl, QuitRequested, Broadcast(message, args) for the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> SceneBuilder;
        public static string[] BuildScenes = new string[0];
        public static readonly List<Exception> LoggedExceptions = new List<Exception>();
        public static readonly List<string> LoggedErrors = new List<string>();
        public static bool LogToConsole = true;
        public static string LastOpenedUrl;
        public static bool QuitRequested;

        sealed class InvokeEntry { public MonoBehaviour Owner; public string Method; public double Time; public float Repeat; public bool Cancelled; }
        sealed class Scope : IDisposable { public Action OnEnd; public void Dispose() { var a = OnEnd; OnEnd = null; a?.Invoke(); } }

        /// <summary>
        /// FixedStep stays at 0.02 seconds here, which is Unity's default, while Unity lets scripts
        /// change the step through Time.fixedDeltaTime.
        /// </summary>
        const double Epsilon = 1e-5, FixedStep = 0.02;
        static readonly List<GameObject> s_Live = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<(Object Obj, double Time)> s_Destroys = new List<(Object, double)>();
        static readonly List<(string Name, AsyncOperation Op, int Frame)> s_AsyncLoads = new List<(string, AsyncOperation, int)>();
        static readonly HashSet<Object> s_Dying = new HashSet<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Component> s_Pass = new List<Component>();
        static string s_PendingLoad;
        static int s_Building, s_Assets;
        internal static Scene s_ActiveScene = new Scene("", -1);

        public static IDisposable Building() { s_Building++; return new Scope { OnEnd = () => { if (--s_Building == 0) foreach (var go in s_Live.ToArray()) RefreshObject(go); } }; }
        public static IDisposable Assets() { s_Assets++; return new Scope { OnEnd = () => s_Assets-- }; }
        internal static bool InAssets { get { return s_Assets > 0; } }

        public static void LoadScene(string name)
        {
            foreach (var root in Roots()) if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            // A name not in BuildScenes still loads here, with buildIndex -1, whereas Unity's
            // player logs an error and loads nothing for a scene missing from the build settings.
            s_ActiveScene = new Scene(name, Array.IndexOf(BuildScenes, name));
            using (Building()) SceneBuilder?.Invoke(name);
            RunDestroys();
        }

        internal static void RequestLoad(string name) { s_PendingLoad = name; }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            var op = new AsyncOperation();
            s_AsyncLoads.Add((name, op, Time.frameCount));
            return op;
        }

        public static List<GameObject> Roots() { return s_Live.FindAll(go => go.transform.m_Parent == null); }

        public static GameObject FindPath(string path)
        {
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var root in Roots())
            {
                if (root.name != first) continue;
                if (slash < 0) return root;
                var t = root.transform.Find(path.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static void PointerDown() { Input.s_TapFrame = Time.frameCount + 1; }
        public static void KeyDown(KeyCode key) { Input.s_Key = key; Input.s_KeyFrame = Time.frameCount + 1; }
        public static void TouchDown(int finger, Vector2 position) { Input.s_Touches.Add(new Touch { fingerId = finger, position = position, phase = TouchPhase.Began }); }

        public static void TouchMove(int finger, Vector2 position)
        {
            int i = Input.s_Touches.FindIndex(t => t.fingerId == finger);
            if (i >= 0) Input.s_Touches[i] = new Touch { fingerId = finger, position = position, deltaPosition = position - Input.s_Touches[i].position, phase = TouchPhase.Moved };
        }

        public static void TouchUp(int finger)
        {
            int i = Input.s_Touches.FindIndex(t => t.fingerId == finger);
            if (i >= 0) Input.s_Touches[i] = new Touch { fingerId = finger, position = Input.s_Touches[i].position, phase = TouchPhase.Ended };
        }

        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame(step);
        }

        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.s_Time += Time.deltaTime;
            Time.s_Realtime += deltaTime;
            float frameDelta = Time.deltaTime;
            Time.deltaTime = (float)FixedStep;
            // The frame time has no cap here, so a long frame runs every fixed step it covers: a 1
            // s frame gives 50 FixedUpdates. Unity clamps the frame time with
            // Time.maximumDeltaTime.
            while (Time.s_FixedTime + FixedStep <= Time.s_Time + Epsilon)
            {
                Time.s_FixedTime += FixedStep;
                ForEachLive(c => { if (c.m_Started) Send(c, "FixedUpdate"); });
            }
            Time.deltaTime = frameDelta;
            ForEachLive(c => { if (!c.m_Started) { c.m_Started = true; Send(c, "Start"); } });
            Physics.SendTriggers();
            ForEachLive(c =>
            {
                if (c.m_Started) Send(c, "Update");
                try { c.EngineUpdate(); } catch (Exception e) { Debug.LogException(e); }
            });
            RunCoroutines(false);
            RunInvokes();
            ForEachLive(c => { if (c.m_Started) Send(c, "LateUpdate"); });
            RunCoroutines(true);
            RunDestroys();
            RunLoads();
            Input.EndFrame();
        }

        // A line of what the stand-ins do out of sight (a link opened, an analytics event), printed like Debug.Log.
        internal static void Print(string line) { if (LogToConsole) Console.WriteLine(line); }

        public static void Broadcast(string message, params object[] args)
        {
            ForEachLive(c => { if (c is MonoBehaviour) SendMessage(c, message, args); });
        }

        public static void Reset()
        {
            s_Building = s_Assets = 0;
            for (int guard = 0; s_Live.Count > 0 && guard < 10; guard++)
                foreach (var root in Roots()) DestroyNow(root);
            s_Live.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_AsyncLoads.Clear();
            s_PendingLoad = null;
            s_ActiveScene = new Scene("", -1);
            Time.s_Time = Time.s_FixedTime = Time.s_Realtime = 0;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Input.s_TapFrame = Input.s_KeyFrame = -1;
            Input.s_Touches.Clear();
            Time.timeScale = 1f;
            UnityEngine.Random.InitState(0);
            Physics.Reset();
            Resources.Clear();
            PlayerPrefs.Forget();
            Application.Reset();
            LoggedExceptions.Clear();
            LoggedErrors.Clear();
            LastOpenedUrl = null;
            QuitRequested = false;
        }

        internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Live.Add(go); }
        internal static List<GameObject> LiveObjects() { return s_Live; }

        internal static void MakeAsset(GameObject go)
        {
            go.m_IsAsset = true;
            s_Live.Remove(go);
            foreach (var child in go.transform.m_Children) MakeAsset(child.gameObject);
        }

        internal static List<Object> FindLive(Type type)
        {
            var found = new List<Object>();
            foreach (var go in s_Live)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.m_Children) Subtree(child.gameObject, list);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (s_Methods.TryGetValue((type, name, argCount), out var found)) return found;
            for (var t = type; found == null && t != typeof(Object) && t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
            return s_Methods[(type, name, argCount)] = found;
        }

        // Calls a message if the object has it; an exception is logged, as Unity does. IEnumerator results run as coroutines.
        internal static bool SendMessage(Object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                // Any message that returns an IEnumerator is run as a coroutine, Awake and Update
                // included. Unity allows that only for some messages, such as Start, and never for
                // Awake or Update.
                if (m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        static void Send(Component c, string name) { if (c is MonoBehaviour) SendMessage(c, name); }

        internal static void RefreshComponent(Component c)
        {
            var go = c.m_GameObject;
            if (!go.IsLive || s_Building > 0 || c.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
                active = go.activeInHierarchy && !c.m_Destroyed;
            }
            bool live = active && c.m_Awoken && c.IsEnabled;
            if (live == c.m_Live) return;
            c.m_Live = live;
            Send(c, live ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject go)
        {
            if (!go.IsLive) return;
            RefreshObject(go);
            foreach (var child in go.transform.m_Children.ToArray()) RefreshTree(child.gameObject);
        }

        static void RefreshObject(GameObject go)
        {
            if (!go.IsLive) return;
            if (!go.activeInHierarchy) StopCoroutines(co => co.m_Owner.m_GameObject == go);
            foreach (var c in go.m_Components.ToArray()) RefreshComponent(c);
        }

        static void ForEachLive(Action<Component> action)
        {
            s_Pass.Clear();
            foreach (var go in s_Live) foreach (var c in go.m_Components) if (c.m_Live) s_Pass.Add(c);
            foreach (var c in s_Pass.ToArray()) if (c.m_Live && !c.m_Destroyed) action(c);
        }

        internal static void ScheduleDestroy(Object obj, float t) { s_Destroys.Add((obj, Time.s_Time + t)); }

        static void RunDestroys()
        {
            while (true)
            {
                var due = s_Destroys.FindAll(d => d.Time <= Time.s_Time + Epsilon);
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(d => d.Time <= Time.s_Time + Epsilon);
                foreach (var d in due) DestroyNow(d.Obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed || !s_Dying.Add(obj)) return;
            try
            {
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                else if (obj is Component c)
                {
                    if (c.m_Live) { c.m_Live = false; Send(c, "OnDisable"); }
                    if (c.m_Awoken) Send(c, "OnDestroy");
                    c.m_GameObject.m_Components.Remove(c);
                    Kill(c);
                }
                else obj.m_Destroyed = true;
            }
            finally { s_Dying.Remove(obj); }
        }

        static void DestroyTree(GameObject go)
        {
            var all = new List<GameObject>();
            Subtree(go, all);
            foreach (var g in all)
            {
                StopCoroutines(co => co.m_Owner.m_GameObject == g);
                foreach (var c in g.m_Components.ToArray()) if (c.m_Live) { c.m_Live = false; Send(c, "OnDisable"); }
            }
            foreach (var g in all) foreach (var c in g.m_Components.ToArray()) if (c.m_Awoken) Send(c, "OnDestroy");
            go.transform.SetParentRaw(null);
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) Kill(c);
            }
            s_Live.RemoveAll(g => g.m_Destroyed);
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            c.m_Live = false;
            StopCoroutines(co => co.m_Owner == c);
            foreach (var e in s_Invokes) if (e.Owner == (object)c) e.Cancelled = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which) { foreach (var co in s_Coroutines) if (which(co)) co.m_Stopped = true; }

        static void Step(Coroutine co)
        {
            while (!co.m_Stopped)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) break;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.s_Time + w.m_Seconds;
                return;
            }
            co.m_Done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.frameCount > co.m_WaitFrame && Time.s_Time + Epsilon >= co.m_WaitUntil;
                case Coroutine other: return other.m_Done || other.m_Stopped;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > co.m_WaitFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && !co.m_Stopped && (endOfFrame ? co.m_Wait is WaitForEndOfFrame : Ready(co))) Step(co);
            s_Coroutines.RemoveAll(co => co.m_Done || co.m_Stopped);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (FindMethod(owner.GetType(), method, 0) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called."); return; }
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.s_Time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (var e in s_Invokes) if (e.Owner == (object)owner && e.Method == method) e.Cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.Cancelled || Time.s_Time + Epsilon < e.Time) continue;
                if (e.Repeat < 0f) e.Cancelled = true;
                else e.Time += e.Repeat;
                SendMessage(e.Owner, e.Method);
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        static void RunLoads()
        {
            if (s_PendingLoad != null)
            {
                var name = s_PendingLoad;
                s_PendingLoad = null;
                LoadScene(name);
            }
            foreach (var load in s_AsyncLoads.ToArray())
            {
                if (Time.frameCount <= load.Frame) continue;
                load.Op.progress = 0.9f;
                if (!load.Op.allowSceneActivation) continue;
                s_AsyncLoads.Remove(load);
                LoadScene(load.Name);
                load.Op.progress = 1f;
                load.Op.isDone = true;
                break;
            }
        }
    }
}
