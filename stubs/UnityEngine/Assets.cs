// Stand-in for the Unity engine's assets: Resources.Load from the copied Resources folder (text,
// blank placeholder clips, json assets and json prefabs), Instantiate's copy of an object tree,
// and the asset types the scripts hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>The same path gives the same object; null when no file has that name.</summary>
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out var found)) return found;
            string file = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(file);
            var files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
            Object asset = null;
            if (type == typeof(TextAsset) && files.Length > 0)
                asset = new TextAsset(File.ReadAllText(files[0]));
            else if (File.Exists(file + ".json"))
            {
                using var json = JsonDocument.Parse(File.ReadAllText(file + ".json"));
                asset = (Object)Prefabs.Read(json.RootElement, type);
            }
            else if (files.Length > 0)
                asset = (Object)Activator.CreateInstance(type, true);
            if (asset != null && asset.name == "") asset.name = Path.GetFileName(path);
            return loaded[(path, type)] = asset;
        }
    }

    /// <summary>Copies object trees for Instantiate and reads json assets and prefabs.</summary>
    static class Prefabs
    {
        internal static bool loading;
        static Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t) => !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t == typeof(string)
            || typeof(Object).IsAssignableFrom(t) || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || t.IsDefined(typeof(SerializableAttribute), false));

        static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>
        /// This method does not read parent, whereas Unity's Instantiate with a parent puts the
        /// copy under that transform.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            bool wasLoading = loading;
            loading = true;
            try { copy = CopyTree(source, map); }
            finally { loading = wasLoading; }
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from)
                    foreach (var f in SerializedFields(from.GetType())) f.SetValue(pair.Value, Copy(f.GetValue(from), map));
            if (!loading)
            {
                foreach (var g in copy.Walk(true)) g.isPrefab = false;
                Engine.roots.Add(copy);
                foreach (var g in copy.Walk(true).ToList())
                    foreach (var c in g.components.ToList()) Engine.Added(c);
            }
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)made).m_enabled = b.m_enabled;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (var child in source.transform.children)
            {
                var t = CopyTree(child.gameObject, map).transform;
                t.m_parent = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: case ValueType _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map));
                    return newList;
                default:
                    var made = New(value.GetType());
                    foreach (var f in SerializedFields(value.GetType())) f.SetValue(made, Copy(f.GetValue(value), map));
                    return made;
            }
        }

        /// <summary>A json value as the given type: an asset or prefab from an object, another resource from a path.</summary>
        internal static object Read(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type == typeof(int)) return e.GetInt32();
            if (type == typeof(float)) return e.GetSingle();
            if (type == typeof(double)) return e.GetDouble();
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
            if (typeof(Object).IsAssignableFrom(type) && e.ValueKind == JsonValueKind.String) return Resources.Load(e.GetString(), type);
            if (type == typeof(GameObject)) return ReadPrefab(e);
            if (type.IsArray)
            {
                var items = e.EnumerateArray().ToList();
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType()), i);
                return array;
            }
            var made = New(type);
            Fill(made, e);
            return made;
        }

        static void Fill(object target, JsonElement e)
        {
            var fields = SerializedFields(target.GetType()).ToList();
            foreach (var p in e.EnumerateObject())
            {
                if (p.Name == "name" && target is Object o) { o.name = p.Value.GetString(); continue; }
                if (p.Name == "type" && target is Component) continue;
                var f = fields.FirstOrDefault(x => x.Name == p.Name)
                    ?? throw new ArgumentException(target.GetType().Name + " has no serialized field '" + p.Name + "'");
                f.SetValue(target, Read(p.Value, f.FieldType));
            }
        }

        /// <summary>{ "name", "tag", "active", "components": [{ "type", fields... }], "children": [...] }</summary>
        static GameObject ReadPrefab(JsonElement e)
        {
            bool wasLoading = loading;
            loading = true;
            try
            {
                var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject");
                if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
                if (e.TryGetProperty("active", out var active)) go.SetActive(active.GetBoolean());
                if (e.TryGetProperty("components", out var components))
                    foreach (var c in components.EnumerateArray())
                        Fill(go.AddComponent(ComponentType(c.GetProperty("type").GetString())), c);
                if (e.TryGetProperty("children", out var children))
                    foreach (var c in children.EnumerateArray()) ReadPrefab(c).transform.parent = go.transform;
                return go;
            }
            finally { loading = wasLoading; }
        }

        static Type ComponentType(string name)
        {
            if (!types.TryGetValue(name, out var type))
                types[name] = type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                    ?? throw new ArgumentException("No component type named " + name);
            return type;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>A blank placeholder: its length is 0 unless set.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader and never null, whereas Unity's Shader.Find returns null for
        /// a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Always true, whereas Unity's SetPass returns false when the pass should not be rendered.
        /// </summary>
        public bool SetPass(int pass) => true;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>Keeps its pixels; ReadPixels copies the screen, which is black here.</summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat(new Color32(255, 255, 255, 255), width * height).ToArray();
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Pixels past the texture's edge are skipped silently, whereas Unity reports a read
            // out of bounds as an error.
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = new Color32(0, 0, 0, 255);
        }

        public void Apply() { }

        /// <summary>A real PNG of the pixels, RGB, rows from the top.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[y * width + x];
                    raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b);
                }
            }
            var packed = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true))
                raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8; // bits per channel
            // Colour type 2 writes no alpha, so an RGBA32 texture loses its alpha here, whereas
            // Unity's EncodeToPNG keeps it.
            header[9] = 2; // RGB
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail);
        }
    }

    /// <summary>No network here: done at once, with a blank texture.</summary>
    public class WWW
    {
        public WWW(string url) { }
        public bool isDone => true;
        public Texture2D texture => new Texture2D(8, 8);
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }

    /// <summary>Draws nothing.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
    }

    public enum EventType { Repaint = 7 }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
    }

    /// <summary>Draws nothing; keeps the texts labelled in the last frame.</summary>
    public static class GUI
    {
        internal static List<string> labels = new List<string>();
        public static IReadOnlyList<string> Labels => labels;
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) => labels.Add(text);
    }

    /// <summary>A device bridge, never reached while Application.isEditor is true.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) => throw new PlatformNotSupportedException("No Android device here");
        public T Call<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public void Call(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException();
        public T CallStatic<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
