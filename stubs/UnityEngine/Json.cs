// Engine stand-in (not the engine): JSON of fields (a Sprite as its name), Resources beside the program, the save folder.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Output is indented, unlike Unity's compact default.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Converters = { new SpriteByName() } };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        class SpriteByName : JsonConverter<Sprite>
        {
            public override Sprite Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions o) => new Sprite { name = reader.GetString() };
            public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions o) => writer.WriteStringValue(value.name);
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json beside the program.</summary>
        public static T Load<T>(string path) =>
            JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")));
    }

    public static class Application
    {
        /// <summary>
        /// A settable field here, unlike Unity's read-only property, so a host can point saves at
        /// another folder.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Environment.CurrentDirectory, "save");
    }
}
