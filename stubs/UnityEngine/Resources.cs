// Stand-in for Unity's Resources.Load: fills a new object from Resources/<name>.json beside the
// program as Unity's serializer would (public and [SerializeField] fields, nested [Serializable]
// classes, lists, arrays, enums by name), then calls OnAfterDeserialize. Where a field's type
// has subclasses, the object's "type" names the class to make.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
            {
                T loaded = (T)Read(json.RootElement, typeof(T));
                // The name here is the whole path given, folders included, whereas Unity names a
                // loaded asset after its file alone.
                loaded.name = path;
                return loaded;
            }
        }

        static object Read(JsonElement json, Type type)
        {
            if (type == typeof(string)) return json.GetString();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type);
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray()) array.SetValue(Read(item, type.GetElementType()), i++);
                return array;
            }
            if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("type", out JsonElement named))
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .First(t => t.Name == named.GetString() && type.IsAssignableFrom(t));
            object value = Activator.CreateInstance(type);
            if (value is IList list && type.IsGenericType)
            {
                foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return value;
            }
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && json.TryGetProperty(f.Name, out JsonElement field))
                        f.SetValue(value, Read(field, f.FieldType));
            (value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return value;
        }
    }
}
