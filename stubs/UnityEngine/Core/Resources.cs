// Stand-in for UnityEngine.Resources: a file under <output>/Resources/<path>.<any extension> comes back as
// a TextAsset. Art is not written: a path with no file comes back as a blank placeholder of the asked type
// (a lenient prefab GameObject named after the path's last part, or a new object of that type), the same
// one at each load.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = Path.GetFileName(path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null)
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = name;
                    return asset;
                }
            }
            return Placeholder(path, name, systemTypeInstance);
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path) && !file.EndsWith(".meta")) return file;
            }
            return null;
        }

        // The placeholder kept for a path and type (made again if it was destroyed).
        internal static Object Placeholder(string key, string name, Type type)
        {
            key = key + "|" + type.FullName;
            Object cached;
            if (s_Placeholders.TryGetValue(key, out cached) && cached) return cached;
            Object made = MakePlaceholder(name, type);
            s_Placeholders[key] = made;
            return made;
        }

        static Object MakePlaceholder(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject)) return GameObject.CreateAsset(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = GameObject.CreateAsset(name);
                return type == typeof(Transform) ? go.transform : go.GetOrAddLenient(type);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
            o.name = name;
            return o;
        }
    }
}
