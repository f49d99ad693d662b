// Stand-in for Unity's prefab assets: builds a dormant GameObject tree from a prefab text file (engine stand-in run headless by host/).
//
// Prefab text format:
// One file per prefab: `Assets/Resources/<folder>/<name>.prefab`. Lines:
//   # comment (whole line)
//   Name [key=value ...]              <- an object. Indent 2 spaces per level: the first line (indent 0) is the root; a line indented
//     :Component [field=value ...]       2 more than an object line is its child object, or (starting with ':') one of its components.
//     Child active=false tag=Plane layer=8
//       :RectTransform sizeDelta=100,40  <- ':Transform' / ':RectTransform' set the object's own transform (RectTransform replaces Transform)
// - Object keys: `active=false`, `tag=<tag>`, `layer=<int>`. Names containing spaces are written in double quotes.
// - Component type: simple class name (searched in all loaded assemblies: game, UnityEngine.*, DG.Tweening), or a full name if ambiguous.
// - Field values (set by reflection on a public/non-public instance field, else a settable property, searched up the type hierarchy;
//   an unknown name throws with file:line):
//   number `12`, `-1.5`; bool `true`/`false`; enum member name `Filled`; string: a bare token, or `"quoted text"`;
//   Vector2/3 `x,y[,z]` (no spaces); Color `#RRGGBB` or `#RRGGBBAA`;
//   reference inside the prefab `@path/from/root` (`@` alone = the root): the field's type picks what is set — GameObject → the object,
//   Transform/RectTransform → its transform, any other Component or interface → that object's component of that type;
//   a Resources asset `$Folder/name` (Resources.Load with the field's type); list or array `[v1;v2;v3]` (`[]` empty).
// - Components are added in file order, without Awake/OnEnable (assets are dormant; lifecycle runs in the Instantiate'd copy).
//   References are resolved after the whole file is built.
// Also accepted: `null` for a reference, Quaternion `x,y,z` (Euler) or `x,y,z,w`, a component already added by [RequireComponent]
// is reused by a later line of its type, quoted strings take \" \\ \n escapes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Load(string filePath)
        {
            return Parse(File.ReadAllText(filePath), filePath);
        }

        /// <summary>Builds the dormant tree (no lifecycle, not in the scene). Throws FormatException "file:line: ..." on anything unknown.</summary>
        internal static GameObject Parse(string text, string sourceName)
        {
            EngineHost.s_dormant++;
            try
            {
                return Build(text, sourceName);
            }
            finally
            {
                EngineHost.s_dormant--;
            }
        }

        static GameObject Build(string text, string src)
        {
            List<GameObject> levels = new List<GameObject>();
            HashSet<Component> claimed = new HashSet<Component>(ReferenceEqualityComparer.Instance);
            List<(Component c, string key, string value, string at)> fields = new List<(Component, string, string, string)>();
            string[] lines = text.Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd('\r', ' ', '\t');
                string at = src + ":" + (n + 1);
                int ind = 0;
                while (ind < line.Length && line[ind] == ' ')
                    ind++;
                if (ind == line.Length || line[ind] == '#')
                    continue;
                if (line[ind] == '\t' || ind % 2 != 0)
                    throw Error(at, "indent must be a multiple of 2 spaces");
                int level = ind / 2;
                if (level > levels.Count || (level == 0 && levels.Count > 0))
                    throw Error(at, level == 0 ? "a second root object" : "indented too deep");
                List<string> toks = Tokenize(line.Substring(ind), at);
                if (toks[0].StartsWith(":"))
                {
                    if (level == 0)
                        throw Error(at, "a component needs an object line above it");
                    GameObject owner = levels[level - 1];
                    Type t;
                    try
                    {
                        t = FindType(toks[0].Substring(1), typeof(Component));
                    }
                    catch (FormatException e)
                    {
                        throw Error(at, e.Message);
                    }
                    if (t == null)
                        throw Error(at, "unknown component type '" + toks[0].Substring(1) + "'");
                    Component c;
                    if (t == typeof(Transform))
                        c = owner.m_transform;
                    else if (t == typeof(RectTransform))
                        c = owner.ToRect();
                    else
                    {
                        if (t.IsAbstract)
                            throw Error(at, "component type " + t.Name + " is abstract");
                        c = owner.m_comps.FirstOrDefault(x => x.GetType() == t && !claimed.Contains(x)) ?? owner.AddComponent(t);
                        if (c == null)
                            throw Error(at, "could not add " + t.Name);
                    }
                    claimed.Add(c);
                    foreach (string kv in toks.Skip(1))
                    {
                        int eq = kv.IndexOf('=');
                        if (eq <= 0)
                            throw Error(at, "expected field=value, got '" + kv + "'");
                        fields.Add((c, kv.Substring(0, eq), kv.Substring(eq + 1), at));
                    }
                    continue;
                }
                GameObject g = new GameObject(Unquote(toks[0]));
                if (level > 0)
                    g.m_transform.SetParent(levels[level - 1].m_transform, false);
                levels.RemoveRange(level, levels.Count - level);
                levels.Add(g);
                foreach (string kv in toks.Skip(1))
                {
                    int eq = kv.IndexOf('=');
                    string key = eq > 0 ? kv.Substring(0, eq) : kv, val = eq > 0 ? Unquote(kv.Substring(eq + 1)) : "";
                    if (key == "active" && (val == "true" || val == "false"))
                        g.SetActive(val == "true");
                    else if (key == "tag")
                        g.tag = val;
                    else if (key == "layer" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int layer))
                        g.layer = layer;
                    else
                        throw Error(at, "unknown object key '" + kv + "' (active=, tag=, layer=)");
                }
            }
            if (levels.Count == 0)
                throw Error(src, "no root object");
            GameObject root = levels[0];
            foreach (var f in fields)
                SetMember(f.c, f.key, f.value, root, f.at);
            return root;
        }

        static FormatException Error(string at, string message)
        {
            return new FormatException(at + ": " + message);
        }

        /// <summary>Splits on spaces outside quotes and brackets; quotes are kept (Unquote removes them).</summary>
        static List<string> Tokenize(string s, string at)
        {
            List<string> r = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (quoted && ch == '\\' && i + 1 < s.Length)
                {
                    cur.Append(ch).Append(s[++i]);
                    continue;
                }
                if (ch == '"')
                    quoted = !quoted;
                else if (!quoted && ch == '[')
                    depth++;
                else if (!quoted && ch == ']')
                    depth--;
                if (ch == ' ' && !quoted && depth == 0)
                {
                    if (cur.Length > 0)
                        r.Add(cur.ToString());
                    cur.Clear();
                }
                else
                    cur.Append(ch);
            }
            if (quoted || depth != 0)
                throw Error(at, "unbalanced quote or bracket");
            if (cur.Length > 0)
                r.Add(cur.ToString());
            return r;
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"')
                return s;
            StringBuilder b = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char ch = s[i];
                if (ch == '\\' && i + 1 < s.Length - 1)
                {
                    ch = s[++i];
                    if (ch == 'n')
                        ch = '\n';
                }
                b.Append(ch);
            }
            return b.ToString();
        }

        /// <summary>
        /// Any instance field, public or private and serializable or not, can be set here, and so
        /// can a settable property. Unity's prefab serialization fills only public or
        /// [SerializeField] fields.
        /// </summary>
        static void SetMember(Component c, string key, string value, GameObject root, string at)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(key, Inst);
                if (f != null)
                {
                    f.SetValue(c, Parse(value, f.FieldType, root, at));
                    return;
                }
            }
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(key, Inst);
                if (p != null && p.SetMethod != null && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(c, Parse(value, p.PropertyType, root, at));
                    return;
                }
            }
            throw Error(at, c.GetType().Name + " has no field or settable property '" + key + "'");
        }

        static object Parse(string raw, Type t, GameObject root, string at)
        {
            try
            {
                return ParseValue(raw, t, root, at);
            }
            catch (FormatException e) when (e.Message.StartsWith(at))
            {
                throw;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
            {
                throw Error(at, "bad " + t.Name + " value '" + raw + "': " + e.Message);
            }
        }

        static object ParseValue(string raw, Type t, GameObject root, string at)
        {
            bool quoted = raw.Length >= 2 && raw[0] == '"';
            string s = Unquote(raw);
            if (t == typeof(string))
                return s;
            if (!quoted && s == "null" && !t.IsValueType)
                return null;
            if (!quoted && s.StartsWith("[") && s.EndsWith("]"))
                return ParseList(s.Substring(1, s.Length - 2), t, root, at);
            if (!quoted && s.StartsWith("@"))
                return Reference(s.Substring(1), t, root, at);
            // Asset references are looked up here by their Resources path, whereas Unity prefabs
            // refer to assets by GUID.
            if (!quoted && s.StartsWith("$"))
            {
                Object a = Resources.Load(s.Substring(1), t == typeof(object) ? typeof(Object) : t);
                if (a == null)
                    throw Error(at, "no Resources asset '" + s.Substring(1) + "' of type " + t.Name);
                return a;
            }
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (t == typeof(bool))
                return bool.Parse(s);
            if (t.IsEnum)
                return Enum.Parse(t, s, false);
            if (t == typeof(float) || t == typeof(double))
                return Convert.ChangeType(double.Parse(s, NumberStyles.Float, inv), t, inv);
            if (t.IsPrimitive)
                return Convert.ChangeType(s, t, inv);
            if (t == typeof(Color))
                return ParseColor(s);
            float[] v = t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion)
                ? s.Split(',').Select(x => float.Parse(x, NumberStyles.Float, inv)).ToArray() : null;
            if (v != null && (v.Length < 2 || v.Length > 4))
                throw new FormatException("expected 2 to 4 numbers");
            float Z(int i) => i < v.Length ? v[i] : 0f;
            if (t == typeof(Vector2))
                return new Vector2(v[0], v[1]);
            if (t == typeof(Vector3))
                return new Vector3(v[0], v[1], Z(2));
            if (t == typeof(Quaternion))
                return v.Length == 4 ? new Quaternion(v[0], v[1], v[2], v[3]) : Quaternion.Euler(v[0], v[1], Z(2));
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public))
                if (m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters().Length == 1)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    if (p == typeof(int) || p == typeof(float) || p == typeof(string) || p == typeof(Color))
                        return m.Invoke(null, new[] { ParseValue(raw, p, root, at) });
                }
            throw Error(at, "can't write a value of type " + t.FullName + " ('" + raw + "')");
        }

        static Color ParseColor(string s)
        {
            if (!s.StartsWith("#") || (s.Length != 7 && s.Length != 9))
                throw new FormatException("colour must be #RRGGBB or #RRGGBBAA");
            float Byte(int i) => int.Parse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) / 255f;
            return new Color(Byte(1), Byte(3), Byte(5), s.Length == 9 ? Byte(7) : 1f);
        }

        static object ParseList(string body, Type t, GameObject root, string at)
        {
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (elem == null)
                throw Error(at, "a [list] needs an array or List<T> field, not " + t.Name);
            List<string> parts = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < body.Length; i++)
            {
                char ch = body[i];
                if (quoted && ch == '\\' && i + 1 < body.Length)
                {
                    cur.Append(ch).Append(body[++i]);
                    continue;
                }
                if (ch == '"')
                    quoted = !quoted;
                if (ch == ';' && !quoted)
                {
                    parts.Add(cur.ToString().Trim());
                    cur.Clear();
                }
                else
                    cur.Append(ch);
            }
            if (cur.ToString().Trim().Length > 0 || parts.Count > 0)
                parts.Add(cur.ToString().Trim());
            IList list = t.IsArray ? Array.CreateInstance(elem, parts.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < parts.Count; i++)
            {
                object v = ParseValue(parts[i], elem, root, at);
                if (t.IsArray)
                    list[i] = v;
                else
                    list.Add(v);
            }
            return list;
        }

        static object Reference(string path, Type t, GameObject root, string at)
        {
            Transform tr = root.m_transform.Find(path);
            if (tr == null)
                throw Error(at, "no object '" + path + "' under the root");
            if (t == typeof(GameObject) || t == typeof(Object) || t == typeof(object))
                return tr.m_go;
            if (t.IsInstanceOfType(tr))
                return tr;
            Component c = typeof(Component).IsAssignableFrom(t) || t.IsInterface ? tr.m_go.GetComponent(t) : null;
            if (c == null)
                throw Error(at, "'" + path + "' has no " + t.Name);
            return c;
        }

        /// <summary>A type by simple or full name deriving from baseType, in the loaded assemblies (else also those they reference and the app's dlls).</summary>
        internal static Type FindType(string name, Type baseType)
        {
            string key = baseType.Name + ":" + name;
            if (s_types.TryGetValue(key, out Type r))
                return r;
            for (int pass = 0; pass < 2 && r == null; pass++)
            {
                if (pass == 1)
                {
                    IEnumerable<AssemblyName> names = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies())
                        .Concat(Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Select(f => new AssemblyName(Path.GetFileNameWithoutExtension(f))));
                    foreach (AssemblyName n in names.ToArray())
                        try
                        {
                            Assembly.Load(n);
                        }
                        catch (Exception)
                        {
                        }
                }
                List<Type> hits = new List<Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(x => x != null).ToArray();
                    }
                    foreach (Type t in types)
                        if ((t.FullName == name || t.Name == name) && baseType.IsAssignableFrom(t) && !t.ContainsGenericParameters)
                            hits.Add(t);
                }
                Type exact = hits.FirstOrDefault(t => t.FullName == name);
                if (exact != null || hits.Count == 1)
                    r = exact ?? hits[0];
                else if (hits.Count > 1)
                    throw new FormatException("type name '" + name + "' is ambiguous: " + string.Join(", ", hits.Select(h => h.FullName)));
            }
            if (r != null)
                s_types[key] = r;
            return r;
        }
    }
}
