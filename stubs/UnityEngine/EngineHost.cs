// Stand-in for the Unity engine (UnityEngine): host API that drives frames, input and assets (not part of Unity).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float frameTime = 1f / 30f;
        /// <summary>What Input.acceleration reads (in g); the host sets it, e.g. to shake the device.</summary>
        public static Vector3 acceleration;
        public static readonly List<string> log = new List<string>();
        public static readonly List<string> gui = new List<string>();

        internal static event Action onReset;
        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressedKeys = new HashSet<KeyCode>();
        internal static readonly List<string> pressedButtons = new List<string>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        public static void Reset()
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            foreach (var a in assets.Values) a.destroyed = true;
            objects.Clear(); coroutines.Clear(); destroys.Clear(); assets.Clear();
            keys.Clear(); pressedKeys.Clear(); pressedButtons.Clear(); log.Clear(); gui.Clear();
            frameTime = 1f / 30f;
            acceleration = Vector3.zero;
            frame = 0;
            Time.exactTime = 0;
            Time.deltaTime = 0;
            onReset?.Invoke();
        }

        public static void Step()
        {
            frame++;
            Time.exactTime += frameTime;
            Time.deltaTime = frameTime;
            keys.Clear(); keys.UnionWith(pressedKeys); pressedKeys.Clear();
            foreach (var g in objects.ToList()) if (g.transform.parentRaw == null) Wake(g); // each tree once, from its root
            foreach (var m in Behaviours())
            {
                if (!m.live || m.started) continue;
                m.started = true;
                if (Invoke(m, "Start", null, false, out var r) && r is System.Collections.IEnumerator e) m.StartCoroutine(e);
            }
            ForEachLive("Update", true);
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.ready) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            ForEachLive("LateUpdate", true);
            gui.Clear();
            ForEachLive("OnGUI", true);
            for (int i = 0; i < destroys.Count; i++) // OnDestroy may add more
                if (destroys[i].time <= Time.time + 1e-5f)
                {
                    var obj = destroys[i].obj;
                    destroys.RemoveAt(i--);
                    DestroyNow(obj);
                }
            keys.Clear();
        }

        public static void Run(float seconds)
        {
            var end = Time.exactTime + seconds - 1e-5;
            while (Time.exactTime < end) Step();
        }

        public static void SendApplicationPause(bool paused) { ForEachLive("OnApplicationPause", false, paused); }
        /// <summary>OnApplicationQuit to every live behaviour, then PlayerPrefs are written, as Unity does when the app quits.</summary>
        public static void SendApplicationQuit() { ForEachLive("OnApplicationQuit", false); PlayerPrefs.Save(); }
        public static void PressKey(KeyCode key) { pressedKeys.Add(key); }
        public static void PressButton(string text) { pressedButtons.Add(text); }

        public static void RegisterAsset(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject g)
            {
                g.transform.parentRaw?.children.Remove(g.transform);
                g.transform.parentRaw = null;
                foreach (var t in g.Tree(true)) { t.inScene = false; objects.Remove(t); }
            }
        }

        internal static bool TryGetAsset(string path, out Object asset) { return assets.TryGetValue(path, out asset); }

        /// <summary>Every live scene object (GameObjects and their components), active or inactive; no prefabs.</summary>
        internal static IEnumerable<Object> SceneObjects()
        {
            foreach (var g in objects.ToList())
            {
                yield return g;
                foreach (var c in g.components.ToList()) yield return c;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>A message to every live behaviour; frame messages only to those that have started.</summary>
        static void ForEachLive(string message, bool startedOnly, object arg = null)
        {
            foreach (var m in Behaviours())
                if (m.live && (m.started || !startedOnly)) Call(m, message, arg, arg != null);
        }

        /// <summary>Awake and OnEnable/OnDisable for the behaviours of a tree whose active state may have changed.</summary>
        internal static void Wake(GameObject root)
        {
            foreach (var g in root.Tree(true).ToList())
            {
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) Wake(m);
                foreach (var a in g.components.OfType<AudioSource>())
                    if (g.inScene && g.activeInHierarchy && !a.awoken) { a.awoken = true; a.Play(); }
                if (!g.activeInHierarchy)
                    foreach (var c in coroutines) if (c.owner.gameObject == g) c.done = true;
            }
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (m.gameObject.inScene && !m.awoken && !m.destroyed && m.gameObject.activeInHierarchy)
            {
                m.awoken = true;
                Call(m, "Awake", null, false);
            }
            Refresh(m);
        }

        internal static void Refresh(MonoBehaviour m)
        {
            bool live = m.awoken && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy;
            if (live == m.live) return;
            m.live = live;
            Call(m, live ? "OnEnable" : "OnDisable", null, false);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                var tree = g.Tree(true).ToList();
                var all = tree.SelectMany(t => t.components.OfType<MonoBehaviour>()).ToList();
                foreach (var m in all) if (m.live) { m.live = false; Call(m, "OnDisable", null, false); }
                foreach (var m in all) if (m.awoken) Call(m, "OnDestroy", null, false);
                foreach (var t in tree)
                {
                    t.destroyed = true;
                    objects.Remove(t);
                    foreach (var c in t.components) c.destroyed = true;
                }
                g.transform.parentRaw?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour m)
                {
                    if (m.live) { m.live = false; Call(m, "OnDisable", null, false); }
                    if (m.awoken) Call(m, "OnDestroy", null, false);
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
            foreach (var co in coroutines) if (co.owner.destroyed) co.done = true;
        }

        /// <summary>Calls a message on a behaviour (any access level, base classes too); false when it has no such method.</summary>
        internal static bool Call(MonoBehaviour m, string name, object arg, bool hasArg)
        {
            return Invoke(m, name, arg, hasArg, out _);
        }

        internal static bool Invoke(MonoBehaviour m, string name, object arg, bool hasArg, out object result)
        {
            result = null;
            var type = m.GetType();
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (x.Name == name && x.GetParameters().Length <= 1 && !list.Any(y => y.GetParameters().Length == x.GetParameters().Length))
                            list.Add(x);
                methods[(type, name)] = found = list.ToArray();
            }
            if (found.Length == 0) return false;
            var method = found.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? found[0];
            var ps = method.GetParameters();
            var args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { result = method.Invoke(m, args); }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            return true;
        }

        internal static void LogException(Exception ex) { Debug.LogError(ex.ToString()); }
    }
}
