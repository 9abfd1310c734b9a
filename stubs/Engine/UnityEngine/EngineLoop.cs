// Stand-in for Unity's player loop: headless frames (Start, Update, FixedUpdate, LateUpdate, destroys) and the quit.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The host's hook: Frame() runs one frame of the scene.
    public static class EngineLoop
    {
        internal enum Msg { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit }

        static readonly List<GameObject> sScene = new List<GameObject>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Object> sDestroys = new List<Object>();
        static readonly Dictionary<Type, MethodInfo[]> sMessages = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> sMethods = new Dictionary<(Type, string), List<MethodInfo>>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Frame()
        {
            // Every frame lasts a fixed 1/30 s, and FixedUpdate runs once in a frame with positive
            // deltaTime. Unity instead runs it zero or more times on its fixed timestep.
            Time.Advance(1f / 30f);
            int n = sBehaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = sBehaviours[i];
                if (b.mStarted || b.mDestroyed || !b.isActiveAndEnabled) continue;
                b.mStarted = true;
                Call(b, Msg.Start);
            }
            Phase(Msg.Update, n);
            if (Time.deltaTime > 0f) Phase(Msg.FixedUpdate, n); // Unity runs no FixedUpdate while time is stopped
            Phase(Msg.LateUpdate, n);
            RunDestroys();
            sScene.RemoveAll(g => g.mDestroyed);
            sBehaviours.RemoveAll(b => b.mDestroyed);
        }

        // The player quits: every live behaviour hears OnApplicationQuit.
        public static void Quit()
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
                if (!b.mDestroyed) Call(b, Msg.OnApplicationQuit);
        }

        static void Phase(Msg m, int n)
        {
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = sBehaviours[i];
                if (b.mStarted && !b.mDestroyed && b.isActiveAndEnabled) Call(b, m);
            }
        }

        // ---- scene registry ----
        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < sScene.Count; i++)
                if (!sScene[i].mDestroyed) yield return sScene[i];
        }

        internal static void EnterScene(GameObject root)
        {
            Register(root);
            if (root.activeInHierarchy) ActiveChanged(root, true);
        }
        static void Register(GameObject go)
        {
            if (!go.mInScene) { go.mInScene = true; sScene.Add(go); }
            foreach (Transform c in go.transform.mChildren) Register(c.gameObject);
        }

        // go's activeInHierarchy became nowActive: wake, enable or disable the behaviours below it.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!go.mInScene || go.mDestroyed) return;
            foreach (Component c in go.mComponents.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.mDestroyed) continue;
                if (nowActive)
                {
                    if (!go.activeInHierarchy) return;
                    if (!mb.mAwoken) Wake(mb);
                    else if (mb.mEnabled) Call(mb, Msg.OnEnable);
                }
                else if (mb.mAwoken && mb.mEnabled) Call(mb, Msg.OnDisable);
            }
            foreach (Transform t in go.transform.mChildren.ToArray())
                if (t.gameObject.mActiveSelf) ActiveChanged(t.gameObject, nowActive);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.mAwoken = true;
            sBehaviours.Add(mb);
            Call(mb, Msg.Awake);
            if (mb.mEnabled && !mb.mDestroyed && mb.gameObject.activeInHierarchy) Call(mb, Msg.OnEnable);
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in sScene.ToArray())
                if (!go.mDestroyed && go.transform.mParent == null && !go.mDontDestroyOnLoad) DestroyTree(go);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object o) => sDestroys.Add(o);

        static void RunDestroys()
        {
            Object[] due = sDestroys.ToArray();
            sDestroys.Clear();
            foreach (Object o in due) Object.DestroyImmediate(o);
        }

        internal static void DestroyTree(GameObject go)
        {
            bool active = go.mInScene && go.activeInHierarchy;
            go.transform.Detach();
            Kill(go, active);
        }
        static void Kill(GameObject go, bool active)
        {
            if (go.mDestroyed) return;
            foreach (Component c in go.mComponents.ToArray()) Dispose(c, active);
            go.mDestroyed = true;
            foreach (Transform t in go.transform.mChildren.ToArray()) Kill(t.gameObject, active && t.gameObject.mActiveSelf);
        }
        internal static void DestroyComponent(Component c)
        {
            GameObject go = c.gameObject;
            go.mComponents.Remove(c);
            Dispose(c, go.mInScene && go.activeInHierarchy);
        }
        static void Dispose(Component c, bool active)
        {
            if (c.mDestroyed) return;
            if (c is MonoBehaviour mb && mb.mAwoken)
            {
                if (active && mb.mEnabled) Call(mb, Msg.OnDisable);
                Call(mb, Msg.OnDestroy);
            }
            c.mDestroyed = true;
        }

        // ---- messages (found by name, any visibility, inherited; cached per type) ----
        internal static void Call(MonoBehaviour mb, Msg m)
        {
            MethodInfo mi = Messages(mb.GetType())[(int)m];
            if (mi == null) return;
            // An IEnumerator message such as Start is only invoked here, so its body never runs,
            // whereas Unity starts it as a coroutine.
            Invoke(mi, mb, null);
        }

        static MethodInfo[] Messages(Type type)
        {
            if (sMessages.TryGetValue(type, out MethodInfo[] r)) return r;
            string[] names = Enum.GetNames(typeof(Msg));
            r = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && r[i] == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(Declared))
                        if (mi.Name == names[i] && mi.GetParameters().Length == 0 && !mi.IsAbstract) { r[i] = mi; break; }
            return sMessages[type] = r;
        }

        static object Invoke(MethodInfo mi, object target, object[] args)
        {
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        // SendMessage: a method of that name taking no argument or one that accepts value.
        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            MethodInfo mi = Receiver(mb.GetType(), name, value);
            // No receiver gives false and logs nothing, while Unity's SendMessage by default logs
            // an error.
            if (mi == null) return false;
            Invoke(mi, mb, Args(mi, value));
            return true;
        }
        static object[] Args(MethodInfo mi, object value)
        {
            ParameterInfo[] ps = mi.GetParameters();
            if (ps.Length == 0) return null;
            Type pt = ps[0].ParameterType;
            return new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
        }
        static MethodInfo Receiver(Type type, string name, object value)
        {
            if (!sMethods.TryGetValue((type, name), out List<MethodInfo> list))
            {
                list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(Declared))
                        if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsAbstract && !mi.ContainsGenericParameters
                            && !list.Exists(x => SameSignature(x, mi)))
                            list.Add(mi);
                sMethods[(type, name)] = list;
            }
            foreach (MethodInfo mi in list)
            {
                ParameterInfo[] ps = mi.GetParameters();
                if (value == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return mi;
            }
            // A receiver without a parameter ignores the value; one with a parameter gets its default.
            return list.Find(m => m.GetParameters().Length == (value == null ? 1 : 0));
        }
        static bool SameSignature(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
            return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            // Advances by simulated frame time, not by the wall clock as in Unity.
            realtimeSinceStartup += dt;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e) => Write("Exception: ", e);
        // Logs go to stderr: stdout belongs to the host.
        static void Write(string kind, object message) => Console.Error.WriteLine(kind + (message ?? "Null"));
    }
}
