// Stand-in for Unity's Resources, JsonUtility and prefab instantiation. Assets are JSON files in the
// Resources folder beside the program: a ScriptableObject file holds its fields by name; a prefab
// file is a tree {"name", "active", "components": [{"type", field: value…}], "children": […]}.
// A field of a UnityEngine.Object type holds a string: "#path" names an object of the same prefab,
// anything else is a Resources path, and a path with no file gives a blank placeholder (missing art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
                return PrefabLoader.LoadAsset(path);
            if (typeof(Component).IsAssignableFrom(type))
                return PrefabLoader.LoadAsset(path)?.GetComponent(type);
            if (type == typeof(TextAsset))
            {
                string file = new[] { ".csv", ".txt", ".json", ".bytes" }.Select(e => FilePath(path + e)).FirstOrDefault(File.Exists);
                return file == null ? null : Cached(file, () => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = FilePath(path + ".json");
                if (!File.Exists(file))
                    return null;
                Object asset = Cached(file, () => LoadScriptableObject(file, type));
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            // Any other type, such as Sprite, AudioClip or Material, gives null in this stub,
            // unlike Unity, which loads assets of every type from Resources.
            return null;
        }

        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string directory = FilePath(folder);
            if (!Directory.Exists(directory))
                return Array.Empty<T>();
            // Only .json files are listed, so TextAssets kept as .csv, .txt or .bytes never come
            // back from LoadAll in this stub, while Unity returns every asset of the requested
            // type in the folder.
            return Directory.GetFiles(directory, "*.json").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(folder.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f)))
                .Where(a => a != null)
                .ToArray();
        }

        internal static string FilePath(string path) => Path.Combine(Root, path);

        private static Object Cached(string file, Func<Object> load)
        {
            if (!_assets.TryGetValue(file, out Object asset))
                _assets[file] = asset = load();
            return asset;
        }

        private static Object LoadScriptableObject(string file, Type type)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileNameWithoutExtension(file);
            JsonConvert.PopulateObject(File.ReadAllText(file), asset, UnitySerialization.Settings);
            return asset;
        }
    }

    /// <summary>Unity's serializer rules: public fields and [SerializeField] fields, no properties.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, UnitySerialization.Settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, UnitySerialization.Settings);
    }

    internal static class UnitySerialization
    {
        /// <summary>
        /// Enums are written and read as their names here, unlike Unity's JsonUtility, which writes
        /// enum values as integers.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new StringEnumConverter(), new ObjectReferenceConverter() },
        };

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    members.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                // Every chosen field is made writable, so readonly fields get filled from JSON in
                // this stub, unlike Unity's serializer, which skips readonly fields.
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        /// <summary>Reads a UnityEngine.Object field from its string reference.</summary>
        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanWrite => false;
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
                reader.TokenType == JsonToken.String ? PrefabLoader.Resolve((string)reader.Value, objectType) : null;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }

    internal static class PrefabLoader
    {
        internal static bool BuildingAsset;
        private static readonly Dictionary<string, GameObject> _assets = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static GameObject _resolvingRoot;

        /// <summary>The prefab as an asset: outside every scene, never woken.</summary>
        internal static GameObject LoadAsset(string path)
        {
            if (_assets.TryGetValue(path, out GameObject cached))
                return cached;
            string file = Resources.FilePath(path + ".json");
            if (!File.Exists(file))
                return null;
            BuildingAsset = true;
            try
            {
                return _assets[path] = Build(JObject.Parse(File.ReadAllText(file)), null, path);
            }
            finally
            {
                BuildingAsset = false;
            }
        }

        /// <summary>
        /// Builds the prefab anew under the parent; beforeWake (Zenject's injection) runs before the
        /// copy gets Awake and OnEnable.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Transform parent, Action<GameObject> beforeWake)
        {
            // Only objects built from a Resources prefab file can be copied here, unlike Unity,
            // which clones any object.
            if (original._prefabPath == null)
                throw new NotSupportedException($"Only prefabs loaded from Resources can be instantiated ({original.name})");
            // The copy is rebuilt from the file, so changes made to the original at run time are
            // not carried over, unlike Unity, which clones the object's current state.
            JObject node = JObject.Parse(File.ReadAllText(Resources.FilePath(original._prefabPath + ".json")));
            foreach (string step in original._prefabSubPath.Split('/', StringSplitOptions.RemoveEmptyEntries))
                node = (JObject)((JArray)node["children"]).First(c => (string)c["name"] == step);
            Lifecycle.BeginBatch();
            try
            {
                GameObject copy = Build(node, parent, original._prefabPath, original._prefabSubPath);
                copy.name += "(Clone)";
                beforeWake?.Invoke(copy);
                return copy;
            }
            finally
            {
                Lifecycle.EndBatch();
            }
        }

        internal static Component InstantiateForComponent(Component original, Transform parent, Action<GameObject> beforeWake) =>
            Instantiate(original.gameObject, parent, beforeWake).GetComponent(original.GetType());

        private static GameObject Build(JObject node, Transform parent, string path, string subPath = "")
        {
            var fills = new List<(Component, JObject)>();
            GameObject root = BuildNode(node, parent, path, subPath, fills);
            GameObject previous = _resolvingRoot;
            _resolvingRoot = root;
            try
            {
                foreach ((Component component, JObject json) in fills)
                    foreach (JProperty property in json.Properties().Where(p => p.Name != "type"))
                        SetMember(component, property.Name, property.Value);
            }
            finally
            {
                _resolvingRoot = previous;
            }
            return root;
        }

        private static GameObject BuildNode(JObject node, Transform parent, string path, string subPath, List<(Component, JObject)> fills)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject") { _prefabPath = path, _prefabSubPath = subPath };
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (node["active"]?.Value<bool>() == false)
                go._activeSelf = false;
            foreach (JObject json in node["components"]?.Children<JObject>() ?? Enumerable.Empty<JObject>())
                fills.Add((go.AddComponent(FindType((string)json["type"])), json));
            foreach (JObject child in node["children"]?.Children<JObject>() ?? Enumerable.Empty<JObject>())
                BuildNode(child, go.transform, path, subPath + "/" + (string)child["name"], fills);
            return go;
        }

        private static void SetMember(object target, string name, JToken value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                if (t.GetField(name, flags) is FieldInfo field)
                {
                    field.SetValue(target, value.ToObject(field.FieldType, UnitySerialization.Serializer));
                    return;
                }
                if (t.GetProperty(name, flags) is PropertyInfo property && property.CanWrite)
                {
                    property.SetValue(target, value.ToObject(property.PropertyType, UnitySerialization.Serializer));
                    return;
                }
            }
            // A JSON key that names no field or property throws in this stub, while Unity ignores
            // serialized data that matches no field.
            throw new InvalidOperationException($"{target.GetType().Name} has no member '{name}'");
        }

        /// <summary>"#path" is an object of the prefab being built; anything else a Resources path.</summary>
        internal static object Resolve(string reference, Type type)
        {
            if (string.IsNullOrEmpty(reference))
                return null;
            if (reference.StartsWith("#"))
            {
                GameObject target = _resolvingRoot;
                foreach (string step in reference.Substring(1).Split('/', StringSplitOptions.RemoveEmptyEntries))
                    target = target?.transform._children.Select(c => c.gameObject).FirstOrDefault(g => g.name == step);
                if (target == null)
                    throw new InvalidOperationException($"No object '{reference}' in prefab {_resolvingRoot?.name}");
                return type == typeof(GameObject) ? target : target.GetComponent(type);
            }
            Object asset = Resources.Load(reference, type);
            if (asset != null || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return asset;
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = reference;
            return placeholder;
        }

        private static Type FindType(string fullName)
        {
            if (_types.TryGetValue(fullName, out Type cached))
                return cached;
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try { type = Assembly.Load(AssemblyName.GetAssemblyName(dll)).GetType(fullName); }
                    catch (BadImageFormatException) { }
                    if (type != null)
                        break;
                }
            }
            return _types[fullName] = type ?? throw new InvalidOperationException($"Unknown component type {fullName}");
        }
    }
}
