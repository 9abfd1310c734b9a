// Stand-in for Unity's prefab deserialization: builds a GameObject tree (outside the scene) from a .view text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    // One line per node: indentation (2 spaces a level), NodeName, component type names, Member=value / Type.Member=value.
    // Values: numbers, bools, enums, strings ("quoted" with spaces), vectors "x,y[,z]", colors "r,g,b[,a]" or #RRGGBB[AA],
    // textures by name; a member holding a GameObject, Transform or component names a node of the view (name or path).
    internal static class ViewLoader
    {
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        struct Reference { public object Target; public MemberInfo Member; public Type Type; public string Value; public string Where; }

        public static GameObject Load(string file)
        {
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            List<GameObject> stack = new List<GameObject>();
            List<Reference> refs = new List<Reference>();
            GameObject root = null;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed[0] == '#') continue;
                string where = Path.GetFileName(file) + ":" + (n + 1);
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                List<string> tokens = Tokenize(trimmed);
                GameObject go = new GameObject(tokens[0], false);
                if (depth == 0)
                {
                    if (root != null) { Debug.LogError(where + ": a second root node"); break; }
                    root = go;
                }
                else if (depth > stack.Count) { Debug.LogError(where + ": indentation skips a level"); continue; }
                else go.transform.SetParent(stack[depth - 1].transform, false);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);

                List<Component> comps = new List<Component>();
                for (int i = 1; i < tokens.Count; i++)
                {
                    string tok = tokens[i];
                    int eq = tok.IndexOf('=');
                    if (eq < 0)
                    {
                        Type t = FindType(tok);
                        if (t == null) Debug.LogError(where + ": no component type " + tok);
                        else comps.Add(t == typeof(Transform) ? go.transform : go.AddComponent(t));
                        continue;
                    }
                    string member = tok.Substring(0, eq), value = tok.Substring(eq + 1);
                    if (member == "active") { go.SetActive(ParseBool(value)); continue; }
                    if (member == "tag") { go.tag = value; continue; }
                    Assign(go, comps, member, value, where, refs);
                }
            }
            foreach (Reference r in refs) Resolve(root, r);
            return root;
        }

        static void Assign(GameObject go, List<Component> comps, string member, string value, string where, List<Reference> refs)
        {
            string typeName = null;
            int dot = member.IndexOf('.');
            if (dot > 0) { typeName = member.Substring(0, dot); member = member.Substring(dot + 1); }
            List<Component> candidates = new List<Component>(comps) { go.transform };
            if (typeName != null) candidates = new List<Component>(go.mComponents);
            foreach (Component c in candidates)
            {
                if (typeName != null && !IsNamed(c.GetType(), typeName)) continue;
                MemberInfo m = FindMember(c.GetType(), member, out Type mt);
                if (m == null) continue;
                try
                {
                    if (typeof(Object).IsAssignableFrom(mt) && !typeof(Texture).IsAssignableFrom(mt))
                        refs.Add(new Reference { Target = c, Member = m, Type = mt, Value = value, Where = where });
                    else SetMember(c, m, Convert(value, mt));
                }
                catch (Exception e) { Debug.LogError(where + ": can't set " + member + "=" + value + ": " + (e.InnerException ?? e).Message); }
                return;
            }
            Debug.LogError(where + ": no member " + (typeName != null ? typeName + "." : "") + member);
        }

        static void Resolve(GameObject root, Reference r)
        {
            // A plain name goes to FindNode, which returns the first node of that name in a
            // depth-first walk that starts at the root itself. When names repeat, the first one
            // found wins. A Unity prefab instead keeps each reference to one specific object, so
            // duplicate names never make a reference ambiguous.
            Transform node = r.Value.IndexOf('/') >= 0 ? root.transform.Find(r.Value) : FindNode(root.transform, r.Value);
            object v = null;
            if (node != null)
                v = r.Type == typeof(GameObject) ? node.gameObject : r.Type == typeof(Transform) ? node : (object)node.gameObject.GetComponent(r.Type);
            if (v == null) { Debug.LogError(r.Where + ": no node " + r.Value + " with a " + r.Type.Name); return; }
            SetMember(r.Target, r.Member, v);
        }

        static Transform FindNode(Transform t, string name)
        {
            if (t.gameObject.name == name) return t;
            foreach (Transform c in t.mChildren)
            {
                Transform f = FindNode(c, name);
                if (f != null) return f;
            }
            return null;
        }

        static bool IsNamed(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name) return true;
            return false;
        }

        static MemberInfo FindMember(Type type, string name, out Type memberType)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                FieldInfo fi = t.GetField(name, f);
                if (fi != null && !fi.IsInitOnly) { memberType = fi.FieldType; return fi; }
                foreach (PropertyInfo pi in t.GetProperties(f))
                    if (pi.Name == name && pi.CanWrite && pi.GetSetMethod() != null && pi.GetIndexParameters().Length == 0)
                    { memberType = pi.PropertyType; return pi; }
            }
            memberType = null;
            return null;
        }

        static void SetMember(object target, MemberInfo m, object value)
        {
            if (m is FieldInfo fi) fi.SetValue(target, value);
            else ((PropertyInfo)m).SetValue(target, value);
        }

        static Type FindType(string name)
        {
            if (sTypes.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type x in types)
                    if (x != null && !x.IsAbstract && typeof(Component).IsAssignableFrom(x) && !sTypes.ContainsKey(x.Name))
                        sTypes[x.Name] = x;
            }
            return sTypes.TryGetValue(name, out t) ? t : null;
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t == typeof(bool)) return ParseBool(s);
            if (t.IsEnum) return Enum.Parse(t, s.Replace('|', ','), true);
            if (t == typeof(int)) return int.Parse(s, Inv);
            if (t == typeof(float)) return float.Parse(s, Inv);
            if (t == typeof(double)) return double.Parse(s, Inv);
            if (t == typeof(long)) return long.Parse(s, Inv);
            float[] f = null;
            if (t == typeof(Vector2)) { f = Floats(s, 2); return new Vector2(f[0], f[1]); }
            if (t == typeof(Vector3)) { f = Floats(s, 3); return new Vector3(f[0], f[1], f[2]); }
            if (t == typeof(Quaternion)) { f = Floats(s, 3); return Quaternion.Euler(f[0], f[1], f[2]); }
            if (t == typeof(Color))
            {
                if (s.StartsWith("#"))
                {
                    uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber, Inv);
                    if (s.Length == 7) v = (v << 8) | 0xff;
                    return new Color((v >> 24) / 255f, ((v >> 16) & 0xff) / 255f, ((v >> 8) & 0xff) / 255f, (v & 0xff) / 255f);
                }
                f = Floats(s, 4, 1f);
                return new Color(f[0], f[1], f[2], f[3]);
            }
            // The texture carries only the name from the file, with no pixels or size. A Unity
            // prefab's texture reference instead points to the loaded asset itself.
            if (typeof(Texture).IsAssignableFrom(t)) return new Texture2D { name = s };
            throw new NotSupportedException("values of type " + t.Name);
        }

        static float[] Floats(string s, int count, float missing = 0f)
        {
            string[] parts = s.Split(',');
            float[] r = new float[count];
            for (int i = 0; i < count; i++) r[i] = i < parts.Length ? float.Parse(parts[i], Inv) : missing;
            return r;
        }

        static bool ParseBool(string s) => s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);

        // Splits on spaces outside double quotes; quotes are dropped, '\' escapes the next char (\n = newline).
        static List<string> Tokenize(string line)
        {
            List<string> r = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '\\' && i + 1 < line.Length) { c = line[++i]; sb.Append(c == 'n' ? '\n' : c); any = true; }
                else if (c == '"') { quoted = !quoted; any = true; }
                else if (c == ' ' && !quoted) { if (any) r.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(c); any = true; }
            }
            if (any) r.Add(sb.ToString());
            return r;
        }
    }
}
