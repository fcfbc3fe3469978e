// Stand-in for the Unity engine (UnityEngine): Resources.Load of text assets and prefab files from the build output's
// Resources/ folder, TextAsset, and PlayerPrefs kept in a file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() { content = ""; }
        internal TextAsset(string name, string text) { this.name = name; content = text; }
        public string text { get { return content; } }
        /// <summary>
        /// Unlike Unity, where bytes are the raw file contents, this stub re-encodes the text it
        /// read from disk as UTF-8. A .bytes file that is not valid UTF-8 text therefore comes back
        /// changed.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        /// <summary>
        /// Assets are read from plain files on disk under this folder, not from Unity's packed
        /// Resources data. The loader tries the path with .prefab first, then with each text
        /// extension in turn. A later change to Root does not clear assets already cached.
        /// </summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            Object asset = LoadAsset(path);
            if (asset == null) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        internal static Object LoadAsset(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            lock (cache)
            {
                if (cache.TryGetValue(path, out Object cached)) return cached;
                string basePath = Path.Combine(Root, path);
                Object asset = null;
                if (File.Exists(basePath + ".prefab")) asset = PrefabFile.Load(File.ReadAllText(basePath + ".prefab"), Path.GetFileName(path));
                else
                    foreach (string ext in textExtensions)
                        if (File.Exists(basePath + ext)) { asset = new TextAsset(Path.GetFileName(path), File.ReadAllText(basePath + ext)); break; }
                if (asset != null) cache[path] = asset;
                return asset;
            }
        }

        /// <summary>
        /// The body is empty here. Unity unloads unreferenced assets and returns an AsyncOperation;
        /// this stub frees nothing, and every loaded asset stays in the cache.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    // Reads the prefab files under src/Resources: a GameObject element with one element per component and child GameObjects.
    internal static class PrefabFile
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type t)) return t;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                    t = all.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                    if (t != null) break;
                }
                return types[name] = t;
            }
        }

        internal static GameObject Load(string xml, string name)
        {
            XElement rootElement = XDocument.Parse(xml).Root;
            var settings = new List<(Component, XElement)>();
            Engine.loadingAsset++;
            try
            {
                GameObject root = Build(rootElement, null, settings);
                if (rootElement.Attribute("name") == null) root.name = name;
                foreach (var (component, element) in settings)
                    foreach (XAttribute a in element.Attributes())
                        SetMember(component, a.Name.LocalName, a.Value, root);
                return root;
            }
            finally { Engine.loadingAsset--; }
        }

        static GameObject Build(XElement e, Transform parent, List<(Component, XElement)> settings)
        {
            var go = new GameObject((string)e.Attribute("name") ?? "GameObject", true);
            go.transform.SetParentRaw(parent);
            if (e.Attribute("tag") != null) go.tag = (string)e.Attribute("tag");
            if (e.Attribute("layer") != null) go.layer = int.Parse((string)e.Attribute("layer"), CultureInfo.InvariantCulture);
            if (e.Attribute("active") != null) go.activeSelfRaw = bool.Parse((string)e.Attribute("active"));
            if (e.Attribute("position") != null) go.transform.localPosition = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("position"), null);
            if (e.Attribute("rotation") != null) go.transform.localRotation = Quaternion.Euler((Vector3)Parse(typeof(Vector3), (string)e.Attribute("rotation"), null));
            if (e.Attribute("scale") != null) go.transform.localScale = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("scale"), null);
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName == "GameObject") { Build(child, go.transform, settings); continue; }
                Type t = FindType(child.Name.LocalName);
                if (t == null) { Debug.LogWarning("The referenced script (" + child.Name.LocalName + ") on this prefab is missing!"); continue; }
                settings.Add((go.AddComponentRaw(t), child));
            }
            return go;
        }

        // Sets one field or property of a component from its text form (the prefab and scene formats share it).
        internal static void SetMember(object target, string member, string text, GameObject root)
        {
            if (target is Component c && c.SetPrefabAttribute(member, text)) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Parse(f.FieldType, text, root)); return; }
                PropertyInfo p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Parse(p.PropertyType, text, root)); return; }
            }
            Debug.LogWarning("Prefab: " + target.GetType().Name + " has no member " + member);
        }

        internal static object Parse(Type type, string text, GameObject root)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(int)) return int.Parse(text, inv);
            if (type == typeof(float)) return float.Parse(text, inv);
            if (type == typeof(double)) return double.Parse(text, inv);
            if (type == typeof(long)) return long.Parse(text, inv);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] items = text.Length == 0 ? new object[0] : text.Split(';').Select(s => Parse(et, s.Trim(), root)).ToArray();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Length);
                    for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Reference(type, text, root);
            float[] n = text.Split(',').Select(s => float.Parse(s.Trim(), inv)).ToArray();
            float At(int i) => i < n.Length ? n[i] : 0f;
            if (type == typeof(Vector2)) return new Vector2(At(0), At(1));
            if (type == typeof(Vector3)) return new Vector3(At(0), At(1), At(2));
            if (type == typeof(Vector4)) return new Vector4(At(0), At(1), At(2), At(3));
            if (type == typeof(Color)) return new Color(At(0), At(1), At(2), n.Length > 3 ? n[3] : 1f);
            if (type == typeof(Rect)) return new Rect(At(0), At(1), At(2), At(3));
            if (type == typeof(Quaternion)) return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(At(0), At(1), At(2));
            throw new FormatException("Prefab: cannot read a " + type.Name + " from '" + text + "'");
        }

        // A reference: `res:Path` is a resource (a blank placeholder of the type where there is no file: missing art),
        // anything else a path from the root of the object being read ('.' is the root).
        static Object Reference(Type type, string text, GameObject root)
        {
            if (text.Length == 0) return null;
            if (text.StartsWith("res:"))
            {
                string path = text.Substring(4);
                Object asset = Resources.Load(path, type);
                if (asset == null && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    asset = (Object)Activator.CreateInstance(type);
                    asset.name = Path.GetFileName(path);
                }
                return asset;
            }
            Transform t = root == null ? null : text == "." ? root.transform : root.transform.Find(text);
            if (t == null) { Debug.LogWarning("Prefab: no object at " + text + " under " + root?.name); return null; }
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }
    }

    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, object> values;

        // Where the prefs are kept; setting it reads that file, as a new run would.
        public static string FilePath
        {
            get { return filePath ?? Path.Combine(EngineHost.DataPath, "playerprefs.txt"); }
            set { filePath = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                // Unity keeps prefs in platform storage such as the registry or a plist. This stub
                // keeps them in one file, with one line per pref: a type letter (i, f or s), the
                // escaped key and the escaped value, separated by tabs. The file is read once, on
                // first use.
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string v = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }
}
