// Stands in for UnityEngine.Resources: files beside the assemblies under Resources/ are TextAssets; prefabs are
// templates built from Resources/Prefabs.txt (Name, Script, Fields: the script's serialized values as
// field=value;field=value, a component or GameObject field's value naming the script its child holds, or Row/ naming
// a row object that holds its child) or from a component type of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static Dictionary<string, string[]> _prefabs;
        static readonly HashSet<Type> _filling = new HashSet<Type>();

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            Object asset;
            if (_cache.TryGetValue(path, out asset)) return asset;
            asset = LoadFile(path);
            if (asset == null)
            {
                string[] row;
                if (Prefabs.TryGetValue(path, out row))
                {
                    string script = row.Length > 1 ? row[1].Trim() : "";
                    Type type = script.Length > 0 ? ComponentType(script) : null;
                    if (script.Length > 0 && type == null) Debug.LogWarning("Resources: no component type " + script + " for prefab " + path);
                    else asset = Template(path, type, row.Length > 2 ? row[2].Trim() : "");
                }
                else
                {
                    Type type = ComponentType(path);
                    if (type != null) asset = Template(path, type);
                }
            }
            if (asset != null) _cache[path] = asset;
            return asset;
        }

        internal static void Clear()
        {
            _cache.Clear();
            _prefabs = null;
        }

        static TextAsset LoadFile(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path));
            if (!Directory.Exists(dir)) return null;
            string file = Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            TextAsset asset = new TextAsset(File.ReadAllBytes(file));
            asset.name = Path.GetFileName(path);
            return asset;
        }

        static Dictionary<string, string[]> Prefabs
        {
            get
            {
                if (_prefabs != null) return _prefabs;
                _prefabs = new Dictionary<string, string[]>();
                string file = Path.Combine(Folder, "Prefabs.txt");
                if (!File.Exists(file)) return _prefabs;
                string[] lines = File.ReadAllLines(file);
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] cols = lines[i].Split('\t');
                    if (cols[0].Trim().Length > 0) _prefabs[cols[0].Trim()] = cols;
                }
                return _prefabs;
            }
        }

        // A component type by full name, else by simple name (UnityEngine.UI.Image as "Image").
        static Type ComponentType(string name)
        {
            Type found;
            if (!_types.TryGetValue(name, out found)) found = _types[name] = FindComponentType(name);
            return found;
        }

        static Type FindComponentType(string name)
        {
            Type byName = null;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm != typeof(Object).Assembly && Array.Find(asm.GetReferencedAssemblies(), n => n.Name == typeof(Object).Assembly.GetName().Name) == null) continue;
                Type t = asm.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return t;
                if (byName != null) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type u in types)
                {
                    if (u != null && u.Name == name && typeof(Component).IsAssignableFrom(u) && !u.IsAbstract) { byName = u; break; }
                }
            }
            return byName;
        }

        // A template: an asset GameObject named after the prefab holding the script, whose serialized
        // Component and GameObject fields get child objects holding that component.
        static GameObject Template(string name, Type script, string values = "")
        {
            EngineLoop._building++;
            try
            {
                GameObject go = new GameObject(name);
                if (script != null) go.AddComponent(script);
                FillObject(go);
                SetValues(go, script, values, name);
                return go;
            }
            finally { EngineLoop._building--; }
        }

        // Sets the script's serialized values on the object, as the prefab row gives them.
        static void SetValues(GameObject go, Type script, string values, string name)
        {
            foreach (string pair in values.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                Component c = go.GetComponent(script);
                FieldInfo f = System.Linq.Enumerable.FirstOrDefault(Object.SerializedFields(script), x => x.Name == kv[0].Trim());
                if (f == null) Debug.LogWarning("Resources: no field " + kv[0] + " on prefab " + name);
                else if (kv[1].EndsWith("/"))
                {
                    // The field's child sits in a row of its own, as a label in its line.
                    Transform row = new GameObject(kv[1].TrimEnd('/')).transform;
                    row.Attach(go.transform, false);
                    ((Component)f.GetValue(c)).transform.Attach(row, false);
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                {
                    // A component field (of an abstract type) gets a child holding the script named, filled
                    // as that script's own prefab.
                    GameObject child = new GameObject(f.Name);
                    child.transform.Attach(go.transform, false);
                    f.SetValue(c, child.AddComponent(ComponentType(kv[1].Trim())));
                    FillObject(child);
                }
                else if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    // A GameObject field's child (or a component field's) holds the script named too, filled as that
                    // script's own prefab.
                    GameObject child = f.GetValue(c) as GameObject ?? ((Component)f.GetValue(c)).gameObject;
                    child.AddComponent(ComponentType(kv[1].Trim()));
                    FillObject(child);
                }
                else f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv[1]) : Convert.ChangeType(kv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        // Fills the object's components (the script and what it requires), whole, as Unity builds a prefab: a
        // type that holds itself, directly or through its children, is filled once on each path.
        static void FillObject(GameObject go)
        {
            foreach (Component c in go._components.ToArray()) if (!(c is Transform)) Fill(c);
        }

        static void Fill(object target)
        {
            if (!_filling.Add(target.GetType())) return;
            try { FillFields(target); }
            finally { _filling.Remove(target.GetType()); }
        }

        static void FillFields(object target)
        {
            Component owner = target as Component;
            foreach (FieldInfo f in Object.SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
                {
                    if ((object)owner == null) continue;
                    GameObject child = new GameObject(f.Name);
                    child.transform.Attach(owner.transform, false);
                    if (ft == typeof(GameObject)) { f.SetValue(target, child); continue; }
                    Component c = typeof(Transform).IsAssignableFrom(ft) ? child.transform : child.AddComponent(ft);
                    f.SetValue(target, c);
                    FillObject(child);
                    // A script with its own prefab row gets that row's values.
                    string[] row;
                    if (Prefabs.TryGetValue(ft.ToString(), out row) && row.Length > 2) SetValues(child, ft, row[2].Trim(), ft.ToString());
                }
                else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string))
                {
                    object value = Object.NewInstance(ft);
                    f.SetValue(target, value);
                    Fill(value);
                }
            }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text
        {
            get
            {
                int start = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(_bytes, start, _bytes.Length - start);
            }
        }
        public override string ToString() { return text; }
    }
}
