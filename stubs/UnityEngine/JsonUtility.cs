// Stand-in for UnityEngine.JsonUtility (Unity engine, not available here): JSON over public fields, through System.Text.Json.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Public instance fields only, as Unity: properties and [NonSerialized] fields are left out.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { OnlyFields } },
        };

        static void OnlyFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--) {
                ICustomAttributeProvider member = info.Properties[i].AttributeProvider;
                if (member is PropertyInfo || (member is FieldInfo f && f.IsNotSerialized))
                    info.Properties.RemoveAt(i);
            }
        }

        public static T FromJson<T>(string json) =>
            string.IsNullOrWhiteSpace(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options);
    }
}
