// Stand-in for Unity's UnityEngine.Object: headless, no rendering; Instantiate copies trees, Destroy is deferred.
#pragma warning disable SYSLIB0050 // Serializable flags mark what Unity would copy
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId = 1;
        readonly int mId = sNextId++;
        string mName = "";
        internal bool mDestroyed;

        public virtual string name { get { return mName; } set { mName = value; } }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && mDestroyed);
        public override int GetHashCode() => mId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mDestroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        // ---- Destroy ----
        public static void Destroy(Object o)
        {
            if (!IsNull(o)) EngineLoop.ScheduleDestroy(o);
        }
        public static void DestroyImmediate(Object o)
        {
            if (IsNull(o)) return;
            if (o is GameObject go) EngineLoop.DestroyTree(go);
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'");
            else if (o is Component c) EngineLoop.DestroyComponent(c);
            else o.mDestroyed = true;
        }
        // Marks the object's root: a scene load keeps that tree.
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.mDontDestroyOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            return all.Length > 0 ? (T)all[0] : null;
        }
        // Only objects of the scene that are active in hierarchy (as in Unity).
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.mComponents)
                    if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        static Object Clone(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Anything that is neither a GameObject nor a Component fails this cast with an
            // InvalidCastException, while Unity also instantiates other objects such as
            // ScriptableObjects.
            GameObject src = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> comps = new List<Component>();
            GameObject dst = CloneStructure(src, map, comps);
            foreach (Component c in comps)
                CopyFields(c, (Component)map[c], map);
            dst.name = src.name + "(Clone)";
            EngineLoop.EnterScene(dst);
            return (Object)map[original];
        }

        static GameObject CloneStructure(GameObject src, Dictionary<object, object> map, List<Component> comps)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.tag = src.tag;
            dst.mActiveSelf = src.mActiveSelf;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).mEnabled = b.mEnabled;
                dst.Attach(nc);
                map[c] = nc;
                comps.Add(c);
            }
            foreach (Transform child in st.mChildren)
            {
                GameObject cc = CloneStructure(child.gameObject, map, comps);
                cc.transform.SetParent(dt, false);
            }
            return dst;
        }

        // Copies what Unity would serialize: values, strings, structs, object references (remapped into the copy),
        // arrays and lists of those, [Serializable] classes of the project. Delegates and other runtime objects keep
        // the new instance's own initial value.
        static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> sEngineBases = new HashSet<Type>
            { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static FieldInfo[] SerializedFields(Type type)
        {
            lock (sFields)
            {
                if (sFields.TryGetValue(type, out FieldInfo[] fs)) return fs;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !sEngineBases.Contains(t) && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && IsSerial(f.FieldType)) list.Add(f);
                return sFields[type] = list.ToArray();
            }
        }

        static bool IsProjectType(Type t)
        {
            string a = t.Assembly.GetName().Name;
            return !(a.StartsWith("System") || a == "mscorlib" || a == "netstandard");
        }

        static bool IsSerial(Type t)
        {
            // Every struct counts as serializable and is copied whole here, while Unity serializes
            // only built-in structs and those marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || t == typeof(object)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // A jagged array or a list of lists passes here because the element type is checked
            // again recursively, for example int[][] or List<List<int>>. Unity does not serialize
            // nested arrays or lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerial(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerial(t.GetGenericArguments()[0]);
            return (t.Attributes & TypeAttributes.Serializable) != 0 && IsProjectType(t);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (TryMap(v, map, out object r)) f.SetValue(dst, r);
            }
        }

        static bool TryMap(object v, Dictionary<object, object> map, out object r)
        {
            r = v;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) r = m; return true; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (!IsSerial(t) || t == typeof(object)) return false;
            // Two fields holding one plain class instance get one shared copy here. Unity
            // serializes such [Serializable] classes by value, so each field gets its own copy,
            // and a null field gets a fresh instance.
            if (map.TryGetValue(v, out object done)) { r = done; return true; }
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                    if (TryMap(a.GetValue(i), map, out object e)) na.SetValue(e, i);
                r = na;
                return true;
            }
            if (v is IList list)
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object x in list) nl.Add(TryMap(x, map, out object e) ? e : null);
                r = nl;
                return true;
            }
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            CopyFields(v, copy, map);
            r = copy;
            return true;
        }
    }
}
