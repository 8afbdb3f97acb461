// Stand-in for Unity's prefab and scene files: reads the view files (Resources/**/*.view) and builds the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    // Format (one object a line, two spaces of indent a level):
    //   [~]name[: Component, Component(field=value; field=value), ...]
    // '~' marks an inactive object; '#' starts a comment line. Transform(...) sets the object's own
    // Transform, GameObject(tag=...; layer=...) the object itself (an object named "Main Camera" is
    // tagged MainCamera, as in a new Unity scene). Values: "@Root/child/path" is a reference
    // within the file; others are parsed by the member's type.
    internal static class ViewLoader
    {
        private sealed class Node
        {
            public string Name;
            public bool Inactive;
            public int Line;
            public readonly List<Spec> Components = new List<Spec>();
            public readonly List<Node> Children = new List<Node>();
            public GameObject Go;
        }

        private sealed class Spec
        {
            public string TypeName;
            public readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
            public object Target;
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        // A prefab: the file's (first) top-level object, named after the file, outside the world.
        public static GameObject LoadPrefab(string file)
        {
            List<GameObject> roots = Build(file);
            if (roots == null || roots.Count == 0)
            {
                return null;
            }
            if (roots.Count > 1)
            {
                Debug.LogWarning("view " + file + ": a prefab has one top-level object; the others are ignored");
            }
            roots[0].name = Path.GetFileNameWithoutExtension(file);
            return roots[0];
        }

        // Builds every top-level object of the file (outside the world, no messages sent).
        public static List<GameObject> Build(string file)
        {
            List<Node> roots;
            try
            {
                roots = Parse(file);
            }
            catch (Exception e)
            {
                Debug.LogError("view " + file + ": " + e.Message);
                return null;
            }
            List<GameObject> result = new List<GameObject>();
            foreach (Node n in roots)
            {
                result.Add(Create(n, null, file));
            }
            foreach (Node n in roots)
            {
                SetFields(n, roots, file);
            }
            return result;
        }

        private static List<Node> Parse(string file)
        {
            List<Node> roots = new List<Node>();
            List<Node> stack = new List<Node>();
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            for (int i = 0; i < lines.Length; i++)
            {
                string raw = lines[i].TrimEnd('\r');
                string content = raw.Trim();
                if (content.Length == 0 || content.StartsWith("#"))
                {
                    continue;
                }
                int indent = 0;
                while (indent < raw.Length && raw[indent] == ' ')
                {
                    indent++;
                }
                int level = indent / 2;
                if (level > stack.Count)
                {
                    throw new FormatException("line " + (i + 1) + ": indented deeper than one level below its parent");
                }
                Node node = ParseLine(content, i + 1);
                stack.RemoveRange(level, stack.Count - level);
                if (level == 0)
                {
                    roots.Add(node);
                }
                else
                {
                    stack[level - 1].Children.Add(node);
                }
                stack.Add(node);
            }
            return roots;
        }

        private static Node ParseLine(string content, int line)
        {
            Node node = new Node();
            node.Line = line;
            if (content.StartsWith("~"))
            {
                node.Inactive = true;
                content = content.Substring(1);
            }
            int colon = content.IndexOf(": ", StringComparison.Ordinal);
            string comps = null;
            if (colon >= 0)
            {
                node.Name = content.Substring(0, colon).Trim();
                comps = content.Substring(colon + 2).Trim();
            }
            else
            {
                node.Name = content.TrimEnd(':').Trim();
            }
            if (string.IsNullOrEmpty(comps))
            {
                return node;
            }
            foreach (string part in SplitTopLevel(comps, ','))
            {
                string text = part.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                Spec spec = new Spec();
                int open = text.IndexOf('(');
                if (open < 0)
                {
                    spec.TypeName = text;
                }
                else
                {
                    spec.TypeName = text.Substring(0, open).Trim();
                    int close = text.LastIndexOf(')');
                    if (close < open)
                    {
                        throw new FormatException("line " + line + ": missing ')' in " + text);
                    }
                    string inner = text.Substring(open + 1, close - open - 1);
                    foreach (string assignment in inner.Split(';'))
                    {
                        if (assignment.Trim().Length == 0)
                        {
                            continue;
                        }
                        int eq = assignment.IndexOf('=');
                        if (eq < 0)
                        {
                            throw new FormatException("line " + line + ": expected field=value in " + assignment.Trim());
                        }
                        spec.Fields.Add(new KeyValuePair<string, string>(assignment.Substring(0, eq).Trim(), assignment.Substring(eq + 1).Trim()));
                    }
                }
                node.Components.Add(spec);
            }
            return node;
        }

        private static List<string> SplitTopLevel(string s, char separator)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth = Math.Max(0, depth - 1);
                }
                else if (c == separator && depth == 0)
                {
                    parts.Add(s.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        private static GameObject Create(Node node, GameObject parent, string file)
        {
            GameObject go = new GameObject(node.Name, false);
            go.m_activeSelf = !node.Inactive;
            if (node.Name == "Main Camera")
            {
                // As in a new Unity scene, the object named "Main Camera" is tagged MainCamera.
                go.tag = "MainCamera";
            }
            node.Go = go;
            if (parent != null)
            {
                go.m_transform.m_parent = parent.m_transform;
                parent.m_transform.m_children.Add(go.m_transform);
            }
            foreach (Spec spec in node.Components)
            {
                if (spec.TypeName == "Transform")
                {
                    spec.Target = go.transform;
                    continue;
                }
                if (spec.TypeName == "GameObject")
                {
                    spec.Target = go;
                    continue;
                }
                Type type = FindComponentType(spec.TypeName);
                if (type == null)
                {
                    Debug.LogError("view " + file + " line " + node.Line + ": no component type " + spec.TypeName);
                    continue;
                }
                if (type.IsAbstract)
                {
                    Debug.LogError("view " + file + " line " + node.Line + ": " + spec.TypeName + " is abstract");
                    continue;
                }
                spec.Target = World.Attach(go, type);
            }
            // Components that the listed ones require and that are not listed.
            foreach (Component c in go.m_components.ToArray())
            {
                foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                {
                    // Only the first type of a RequireComponent is added here. Unity's attribute
                    // can name up to three, and it adds all of them.
                    foreach (Type req in new Type[] { rc.m_Type0 })
                    {
                        if (req != null && !req.IsAbstract && go.GetComponent(req) == null)
                        {
                            World.Attach(go, req);
                        }
                    }
                }
            }
            foreach (Node child in node.Children)
            {
                Create(child, go, file);
            }
            return go;
        }

        private static void SetFields(Node node, List<Node> roots, string file)
        {
            foreach (Spec spec in node.Components)
            {
                if (spec.Target == null)
                {
                    continue;
                }
                foreach (KeyValuePair<string, string> kv in spec.Fields)
                {
                    try
                    {
                        SetMember(spec.Target, kv.Key, kv.Value, roots);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("view " + file + " line " + node.Line + ": " + spec.TypeName + "." + kv.Key + ": " + e.Message);
                    }
                }
            }
            foreach (Node child in node.Children)
            {
                SetFields(child, roots, file);
            }
        }

        private static void SetMember(object target, string name, string raw, List<Node> roots)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null && !f.IsLiteral)
                {
                    f.SetValue(target, Convert(raw, f.FieldType, roots));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(target, Convert(raw, p.PropertyType, roots));
                    return;
                }
            }
            throw new MissingMemberException("no field or settable property '" + name + "'");
        }

        private static object Convert(string raw, Type type, List<Node> roots)
        {
            raw = raw.Trim();
            if (type == typeof(string))
            {
                return raw;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                List<string> items = SplitList(raw);
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Convert(items[i], element, roots), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string item in SplitList(raw))
                {
                    list.Add(Convert(item, element, roots));
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (raw.Length == 0 || raw == "null")
                {
                    return null;
                }
                if (!raw.StartsWith("@"))
                {
                    throw new FormatException("a reference must be written @Path/To/Object: " + raw);
                }
                return Resolve(raw.Substring(1), type, roots);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, raw, true);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(raw);
            }
            if (type == typeof(Vector2))
            {
                float[] v = Floats(raw, 2);
                return new Vector2(v[0], v[1]);
            }
            if (type == typeof(Vector3))
            {
                float[] v = Floats(raw, 3);
                return new Vector3(v[0], v[1], v[2]);
            }
            if (type == typeof(Color))
            {
                float[] v = Floats(raw, 4, 1f);
                return new Color(v[0], v[1], v[2], v[3]);
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            }
            throw new NotSupportedException("values of type " + type.Name + " can't be written in a view file");
        }

        private static List<string> SplitList(string raw)
        {
            List<string> items = new List<string>();
            if (raw.Length == 0)
            {
                return items;
            }
            foreach (string s in raw.Split(','))
            {
                items.Add(s.Trim());
            }
            return items;
        }

        private static float[] Floats(string raw, int count, float missing = 0f)
        {
            float[] v = new float[count];
            string[] parts = raw.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < count; i++)
            {
                v[i] = i < parts.Length ? float.Parse(parts[i], CultureInfo.InvariantCulture) : (i == 3 ? missing : 0f);
            }
            return v;
        }

        private static Object Resolve(string path, Type type, List<Node> roots)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            GameObject go = null;
            foreach (Node n in roots)
            {
                if (n.Name == rootName)
                {
                    go = n.Go;
                    if (slash >= 0)
                    {
                        Transform t = go.transform.Find(path.Substring(slash + 1));
                        go = t == null ? null : t.gameObject;
                    }
                    break;
                }
            }
            if (go == null)
            {
                throw new MissingMemberException("no object @" + path);
            }
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                return go;
            }
            Component c = go.GetComponent(type);
            if (c == null)
            {
                throw new MissingMemberException("@" + path + " has no " + type.Name);
            }
            return c;
        }

        // A component type by simple name (or full name) in the loaded assemblies and those they reference.
        internal static Type FindComponentType(string name)
        {
            Type found;
            if (s_types.TryGetValue(name, out found))
            {
                return found;
            }
            found = SearchLoaded(name);
            if (found == null)
            {
                LoadReferencedAssemblies();
                found = SearchLoaded(name);
            }
            if (found != null)
            {
                s_types[name] = found;
            }
            return found;
        }

        private static Type SearchLoaded(string name)
        {
            bool full = name.Contains(".");
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic)
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (full ? t.FullName == name : t.Name == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        private static void LoadReferencedAssemblies()
        {
            HashSet<string> seen = new HashSet<string>();
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly asm = queue.Dequeue();
                if (asm.IsDynamic || !seen.Add(asm.FullName))
                {
                    continue;
                }
                foreach (AssemblyName reference in asm.GetReferencedAssemblies())
                {
                    string n = reference.Name ?? "";
                    if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || seen.Contains(reference.FullName))
                    {
                        continue;
                    }
                    try
                    {
                        queue.Enqueue(Assembly.Load(reference));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
