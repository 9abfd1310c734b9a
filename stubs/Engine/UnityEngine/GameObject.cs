// Stand-in for Unity's GameObject: headless, no rendering; components, activity and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mInScene;
        internal bool mDontDestroyOnLoad;
        readonly Transform mTransform;

        public GameObject(string name) : this(name, true) { }
        // inScene = false builds an object outside the scene (a prefab): it gets no messages.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            mTransform = new Transform();
            Attach(mTransform);
            if (inScene) EngineLoop.EnterScene(this);
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                    if (!t.gameObject.mActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here, while Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (mActiveSelf == value || mDestroyed) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            if (was != activeInHierarchy) EngineLoop.ActiveChanged(this, !was);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (mInScene && activeInHierarchy && c is MonoBehaviour mb) EngineLoop.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in mComponents) if (c is T t) r.Add(t);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, r);
            return r.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> r)
        {
            foreach (Component c in go.mComponents) if (c is T t) r.Add(t);
            foreach (Transform child in go.mTransform.mChildren)
                if (includeInactive || child.gameObject.mActiveSelf) Collect(child.gameObject, includeInactive, r);
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed) received |= EngineLoop.Send(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0) { if (go.name == name) return go; continue; }
                if (go.transform.mParent != null) continue;
                string path = name.TrimStart('/');
                int i = path.IndexOf('/');
                if (i < 0 ? go.name != path : go.name != path.Substring(0, i)) continue;
                Transform t = i < 0 ? go.transform : go.transform.Find(path.Substring(i + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
