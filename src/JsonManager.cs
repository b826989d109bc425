/*
 * JSON conversion with System.Text.Json through one shared options object. IncludeFields turns on
 * public fields, and the FieldsOnly modifier removes every entry backed by a property, so only
 * public fields are written and read.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace Sunny
{
    /// <summary>
    /// Json 读写：只读写公有字段
    /// </summary>
    public static class JsonManager
    {
        private static JsonSerializerOptions options = CreateOptions();

        public static T StringToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ObjectToString(object obj)
        {
            // Passing the runtime type includes the fields of a derived class even when the
            // variable's declared type is a base class.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        private static JsonSerializerOptions CreateOptions()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            JsonSerializerOptions result = new JsonSerializerOptions();
            result.IncludeFields = true;
            result.TypeInfoResolver = resolver;
            return result;
        }

        // 属性不存（例如 Settings.isFirstPlay 读取时会改值）
        private static void FieldsOnly(JsonTypeInfo info)
        {
            // Iterating backwards keeps RemoveAt from shifting entries that have not been checked
            // yet.
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (!(info.Properties[i].AttributeProvider is FieldInfo))
                {
                    info.Properties.RemoveAt(i);
                }
            }
        }
    }
}
