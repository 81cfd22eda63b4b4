// Stand-in for the Unity engine: Resources, read from the folder the host names (Host.resourcesPath), with a
// prefab text format (one object a line, its components and their serialized values).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        // one asset per path, as in Unity: a prefab is the same template each time
        internal static Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        // "<path>.prefab" gives a GameObject template outside the scene, a picture a Texture2D, a .wav an AudioClip
        // (its length from the header), any other file a TextAsset; a missing path gives null
        public static Object Load(string path)
        {
            Object o;
            if (_cache.TryGetValue(path, out o)) return o;
            string file = FindFile(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileName(path);
            // A picture gets a Texture2D with only its name set and the file's bytes unread,
            // whereas Unity decodes the image into the texture.
            if (ext == ".prefab") o = Prefab.Load(file);
            else if (ext == ".png" || ext == ".jpg" || ext == ".tga") o = new Texture2D { _name = name };
            else if (ext == ".wav") o = WavClip(name, File.ReadAllBytes(file));
            else o = new TextAsset { _name = name, bytes = File.ReadAllBytes(file) };
            return _cache[path] = o;
        }
        // PCM wave: bytes a second at 28, the data after the 44-byte header
        static AudioClip WavClip(string name, byte[] wav)
        {
            return new AudioClip { _name = name, length = (wav.Length - 44) / (float)BitConverter.ToInt32(wav, 28) };
        }

        /// <summary>
        /// Unity looks for an asset of the requested type at the path, so a picture and a prefab
        /// with the same name can each be loaded by type. This stub loads the one file FindFile
        /// picks, preferring the .prefab, and gives null when that file's type does not match.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        // loaded at once
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { _asset = Load(path) }; }

        static string FindFile(string path)
        {
            if (Host.resourcesPath == null) return null;
            string full = Path.Combine(Host.resourcesPath, path);
            if (File.Exists(full + ".prefab")) return full + ".prefab";
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) return f;
            }
            return null;
        }
    }

    // a text file of the resources
    public class TextAsset : UnityEngine.Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
    }

    public class AsyncOperation : UnityEngine.YieldInstruction
    {
        /// <summary>
        /// This is always true in this stub, while Unity's turns true only once the operation has
        /// finished.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public sealed class ResourceRequest : UnityEngine.AsyncOperation
    {
        internal Object _asset;
        public Object asset { get { return _asset; } }
    }

    // reads a .prefab file:
    //   Root tag=MainCamera layer=8 active=false pos=0,0,-10 rot=0,90,0 scale=1,1,1 | Camera orthographicSize=5
    //     Child Name | BoxCollider size=1,2,1 | Animation clips=idle:1,die:0.5
    //       Leaf | EffectMain title="two words" target=@Root/Child Name model=prefab:model/x list=[1;2;3]
//     Lamp | MeshRenderer material=tint
    //     Ring | ahWaveFrame _color=1,0,0,1@0;0,0,1,1@1 _wave=0:0;0.5:1;1:0
    // a Gradient is its colour keys color@time, an AnimationCurve its keys time:value, both split by ';'.
    // A serialized field of the game's components that the line leaves unset gets Unity's default: "" for a
    // string, an empty array or List, a new Gradient, AnimationCurve or [Serializable] class; references stay null
    static class Prefab
    {
        internal static GameObject Load(string file)
        {
            bool building = Host._building;
            Host._building = true;
            try
            {
                List<GameObject> stack = new List<GameObject>();
                List<KeyValuePair<Component, string[]>> values = new List<KeyValuePair<Component, string[]>>();
                foreach (string line in File.ReadAllLines(file))
                {
                    string text = line.Trim();
                    if (text.Length == 0 || text.StartsWith("#")) continue;
                    int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                    string[] sections = text.Split(new string[] { " | " }, StringSplitOptions.None);
                    List<string> words = Words(sections[0]);
                    GameObject go = new GameObject(words[0]);
                    if (depth > stack.Count || (depth == 0) != (stack.Count == 0)) throw new FormatException(file + ": bad indent at " + text);
                    stack.RemoveRange(depth, stack.Count - depth);
                    if (depth > 0)
                    {
                        go._transform._parent = stack[depth - 1]._transform;
                        stack[depth - 1]._transform._children.Add(go._transform);
                    }
                    stack.Add(go);
                    for (int i = 1; i < words.Count; i++) SetObject(go, Key(words[i]), Value(words[i]));
                    List<Component> named = new List<Component>();
                    for (int s = 1; s < sections.Length; s++)
                    {
                        words = Words(sections[s]);
                        Type type = FindType(words[0]);
                        if (type == null) throw new FormatException(file + ": no component " + words[0]);
                        // one that a RequireComponent already added is taken, not doubled
                        Component c = go._components.Find(k => k.GetType() == type && !named.Contains(k)) ?? go.AddComponent(type);
                        named.Add(c);
                        if (type.Assembly != typeof(Host).Assembly) Defaults(c);
                        for (int i = 1; i < words.Count; i++) values.Add(new KeyValuePair<Component, string[]>(c, new string[] { Key(words[i]), Value(words[i]) }));
                    }
                }
                // references may point to later lines
                foreach (KeyValuePair<Component, string[]> v in values) SetMember(v.Key, v.Value[0], v.Value[1], stack[0], file);
                return stack[0];
            }
            finally
            {
                Host._building = building;
            }
        }

        // words split at spaces outside quotes; a word without '=' joins the one before (names with spaces)
        static List<string> Words(string text)
        {
            List<string> raw = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in text)
            {
                if (ch == '"') quoted = !quoted;
                if (ch == ' ' && !quoted)
                {
                    if (sb.Length > 0) raw.Add(sb.ToString());
                    sb.Clear();
                }
                else sb.Append(ch);
            }
            if (sb.Length > 0) raw.Add(sb.ToString());
            List<string> words = new List<string>();
            foreach (string w in raw)
            {
                if (words.Count > 0 && w.IndexOf('=') <= 0) words[words.Count - 1] += " " + w;
                else words.Add(w);
            }
            return words;
        }
        static string Key(string word) { return word.Substring(0, word.IndexOf('=')); }
        static string Value(string word) { return word.Substring(word.IndexOf('=') + 1); }

        static void SetObject(GameObject go, string key, string value)
        {
            Transform t = go._transform;
            switch (key)
            {
                case "tag": go.tag = value; break;
                case "layer": go.layer = int.Parse(value); break;
                case "active": go._active = bool.Parse(value); break;
                case "pos": t._pos = (Vector3)Parse(value, typeof(Vector3), null); break;
                case "rot": Vector3 e = (Vector3)Parse(value, typeof(Vector3), null); t._rot = Quaternion.Euler(e.x, e.y, e.z); break;
                case "scale": t._scale = (Vector3)Parse(value, typeof(Vector3), null); break;
                default: throw new FormatException("prefab object key " + key);
            }
        }

        static void SetMember(Component c, string key, string value, GameObject root, string file)
        {
            if (c is Animation && key == "clips")
            {
                foreach (string clip in value.Split(','))
                {
                    string[] kv = clip.Split(':');
                    ((Animation)c).AddClip(kv[0], float.Parse(kv[1], CultureInfo.InvariantCulture));
                }
                return;
            }
            FieldInfo f = c.GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
            {
                f.SetValue(c, Parse(value, f.FieldType, root));
                return;
            }
            foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.Name != key || !p.CanWrite) continue;
                p.SetValue(c, Parse(value, p.PropertyType, root));
                return;
            }
            throw new FormatException(file + ": " + c.GetType().Name + " has no " + key);
        }

        static object Parse(string v, Type type, GameObject root)
        {
            if (v.StartsWith("@")) return Pick(Path(root, v.Substring(1)), type);
            if (v.StartsWith("prefab:")) return Pick(Resources.Load(v.Substring(7)) as GameObject, type);
            if (type == typeof(string) || type == typeof(object)) return v.Length > 1 && v.StartsWith("\"") && v.EndsWith("\"") ? v.Substring(1, v.Length - 2) : v;
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && typeof(IList).IsAssignableFrom(type) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                string inner = v.Trim('[', ']');
                string[] parts = inner.Length == 0 ? new string[0] : inner.Split(';');
                IList list = type.IsArray ? Array.CreateInstance(element, parts.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Length; i++)
                {
                    object e = Parse(parts[i].Trim(), element, root);
                    if (type.IsArray) list[i] = e;
                    else list.Add(e);
                }
                return list;
            }
            if (type == typeof(Gradient) || type == typeof(AnimationCurve))
            {
                string[] keys = v.Split(';');
                GradientColorKey[] colors = new GradientColorKey[keys.Length];
                Keyframe[] frames = new Keyframe[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    string[] kv = keys[i].Split(type == typeof(Gradient) ? '@' : ':');
                    if (type == typeof(Gradient)) colors[i] = new GradientColorKey { color = (Color)Parse(kv[0], typeof(Color), root), time = float.Parse(kv[1], CultureInfo.InvariantCulture) };
                    else frames[i] = new Keyframe { time = float.Parse(kv[0], CultureInfo.InvariantCulture), value = float.Parse(kv[1], CultureInfo.InvariantCulture) };
                }
                return type == typeof(Gradient) ? (object)new Gradient { colorKeys = colors } : new AnimationCurve { keys = frames };
            }
            if (type.IsEnum) return Enum.Parse(type, v);
            if (type == typeof(bool)) return bool.Parse(v);
            if (type.IsPrimitive) return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
            if (type.IsValueType)
            {
                // vectors, colours and other structs of numbers: the fields in their order
                object s = Activator.CreateInstance(type);
                FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
                string[] n = v.Split(',');
                for (int i = 0; i < n.Length && i < fields.Length; i++) fields[i].SetValue(s, Convert.ChangeType(n[i], fields[i].FieldType, CultureInfo.InvariantCulture));
                return s;
            }
            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                // an asset by a plain name (material=tint): a blank one of that name
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset._name = v;
                return asset;
            }
            throw new FormatException("prefab value " + v + " for " + type.Name);
        }
        // the unset serialized fields of a component, [Serializable] class or struct (Unity: public fields)
        static object Defaults(object o)
        {
            // Only public fields get defaults here. Unity also serializes non-public fields marked
            // [SerializeField], and this stub leaves those as the component's constructor set
            // them.
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || v != null && !t.IsValueType) continue;
                bool custom = t.IsDefined(typeof(SerializableAttribute), false) && !t.IsEnum && !t.IsGenericType && t.Assembly != typeof(object).Assembly
                    && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (t == typeof(Gradient) || t == typeof(AnimationCurve)) v = Activator.CreateInstance(t);
                else if (custom && !t.IsAbstract) v = Defaults(v ?? Activator.CreateInstance(t, true));
                else continue;
                f.SetValue(o, v);
            }
            return o;
        }
        // "Root/Child/Leaf" from the file's root
        static GameObject Path(GameObject root, string path)
        {
            string[] names = path.Split('/');
            if (names[0] != root._name) return null;
            Transform t = root._transform;
            for (int i = 1; i < names.Length && t != null; i++) t = t._children.Find(c => c._go._name == names[i]);
            return t == null ? null : t._go;
        }
        // the object, or its component of the wanted type
        static object Pick(GameObject go, Type type)
        {
            if (go == null || type.IsAssignableFrom(typeof(GameObject))) return go;
            return go.GetComponent(type);
        }

        static Dictionary<string, Type> _types = new Dictionary<string, Type>();
        // a component type by its full or short name, in every loaded assembly (and those they reference)
        static Type FindType(string name)
        {
            Type found;
            if (_types.TryGetValue(name, out found)) return found;
            found = Search(name, AppDomain.CurrentDomain.GetAssemblies());
            if (found == null)
            {
                List<Assembly> more = new List<Assembly>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                    {
                        try { more.Add(Assembly.Load(r)); } catch (Exception) { }
                    }
                }
                found = Search(name, more.ToArray());
            }
            if (found != null) _types[name] = found;
            return found;
        }
        static Type Search(string name, Assembly[] assemblies)
        {
            Type shortMatch = null;
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                catch (Exception) { continue; }
                foreach (Type t in types)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (t.FullName == name) return t;
                    if (t.Name == name && shortMatch == null) shortMatch = t;
                }
            }
            return shortMatch;
        }
    }
}
