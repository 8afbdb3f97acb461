// Stand-in for UnityEngine (Unity 5.4 API): Resources (files under <dataPath>/Resources) and AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] s_textExtensions = new string[] { ".xml", ".txt", ".lua" };
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path) || systemTypeInstance == null)
            {
                return null;
            }
            path = path.Replace('\\', '/');
            string key = systemTypeInstance.FullName + "|" + path;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached != null)
            {
                return cached;
            }
            Object loaded = LoadUncached(path, systemTypeInstance);
            if (loaded != null)
            {
                s_cache[key] = loaded;
            }
            return loaded;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string root = Path.Combine(EngineDriver.DataPath ?? ".", "Resources");
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                string view = FindFile(root, path + ".view");
                if (view != null)
                {
                    GameObject prefab = ViewLoader.LoadPrefab(view);
                    if (prefab == null)
                    {
                        return null;
                    }
                    return type.IsAssignableFrom(typeof(GameObject)) ? (Object)prefab : prefab.GetComponent(type);
                }
                if (type != typeof(Object))
                {
                    return null;
                }
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in s_textExtensions)
                {
                    string file = FindFile(root, path + ext);
                    if (file != null)
                    {
                        return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
                    }
                }
                if (type != typeof(Object))
                {
                    return null;
                }
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            // Art: any file of that name gives a blank object of the asked type.
            string any = FindAnyExtension(root, path);
            if (any == null)
            {
                return null;
            }
            Object blank;
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                Texture2D tex = new Texture2D();
                if (any.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                {
                    tex.LoadImage(File.ReadAllBytes(any));
                }
                blank = tex;
            }
            else if (type.IsAbstract)
            {
                return null;
            }
            else
            {
                try
                {
                    blank = (Object)Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    return null;
                }
            }
            blank.name = Path.GetFileNameWithoutExtension(any);
            return blank;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed here and the operation is already done; Unity unloads unused assets
            // in the background.
            AsyncOperation op = new AsyncOperation();
            op.m_isDone = true;
            return op;
        }

        // The file at root/relative, matching names case-insensitively when there is no exact match.
        internal static string FindFile(string root, string relative)
        {
            string exact = Path.Combine(root, relative);
            if (File.Exists(exact))
            {
                return exact;
            }
            string dir = ResolveDirectory(root, Path.GetDirectoryName(relative));
            if (dir == null)
            {
                return null;
            }
            string fileName = Path.GetFileName(relative);
            foreach (string f in Directory.GetFiles(dir))
            {
                if (string.Equals(Path.GetFileName(f), fileName, StringComparison.OrdinalIgnoreCase))
                {
                    return f;
                }
            }
            return null;
        }

        private static string FindAnyExtension(string root, string path)
        {
            string dir = ResolveDirectory(root, Path.GetDirectoryName(path));
            if (dir == null)
            {
                return null;
            }
            string name = Path.GetFileName(path);
            string best = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == name)
                {
                    return f;
                }
                if (best == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase))
                {
                    best = f;
                }
            }
            return best;
        }

        private static string ResolveDirectory(string root, string relative)
        {
            string dir = root;
            if (!Directory.Exists(dir))
            {
                return null;
            }
            if (string.IsNullOrEmpty(relative))
            {
                return dir;
            }
            foreach (string part in relative.Split('/', '\\'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                string next = Path.Combine(dir, part);
                if (!Directory.Exists(next))
                {
                    next = null;
                    foreach (string d in Directory.GetDirectories(dir))
                    {
                        if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase))
                        {
                            next = d;
                            break;
                        }
                    }
                    if (next == null)
                    {
                        return null;
                    }
                }
                dir = next;
            }
            return dir;
        }
    }

    public sealed class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        // There are no bundles on this player: a missing file gives null, as in Unity; an existing
        // file opens as an empty bundle.
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle b = new AssetBundle();
            b.name = Path.GetFileName(path);
            return b;
        }

        public bool Contains(string name)
        {
            return false;
        }

        public Object LoadAsset(string name, Type type)
        {
            return null;
        }
    }
}
