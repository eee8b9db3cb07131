// Stand-in for the FullSerializer asset: its attributes, and fsSerializer handing the work on to
// Newtonsoft.Json. As FullSerializer does, it writes public fields and members marked [fsProperty]
// (under the attribute's name), leaves out [NonSerialized] and [fsIgnore], writes enums by name and
// creates objects without a parameterless constructor uninitialised; a dictionary whose key is no
// string, number or enum is written as an array of {"Key", "Value"} pairs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    /// <summary>
    /// Neither value is read by this serializer. FullSerializer writes a "$version" key and
    /// migrates data from an older model on load, but neither happens here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class fsObjectAttribute : Attribute
    {
        public readonly string VersionString;
        public readonly Type[] PreviousModels;
        public fsObjectAttribute() { }
        public fsObjectAttribute(string versionString, params Type[] previousModels)
        {
            VersionString = versionString;
            PreviousModels = previousModels;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute
    {
        public readonly string Name;
        public fsPropertyAttribute() { }
        public fsPropertyAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsIgnoreAttribute : Attribute { }

    public class fsSerializer
    {
        /// <summary>
        /// FullSerializer writes "$type" when an object's runtime type differs from its declared
        /// type. These settings write and read no type names.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            Converters = { new StringEnumConverter(), new StructKeyDictionaryConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        /// <summary>
        /// FullSerializer itself works through TrySerialize and TryDeserialize on fsData and
        /// returns an fsResult. Here JSON text goes straight through Json.NET, and bad input
        /// throws.
        /// </summary>
        public string Serialize(object value) => JsonConvert.SerializeObject(value, settings);
        public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        private sealed class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Cast<MemberInfo>()
                    .Concat(objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(m => !m.IsDefined(typeof(fsIgnoreAttribute)) && !m.IsDefined(typeof(NonSerializedAttribute)))
                    .Where(m => m.IsDefined(typeof(fsPropertyAttribute)) || (m is FieldInfo f && f.IsPublic && !f.IsInitOnly))
                    .ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                string name = member.GetCustomAttribute<fsPropertyAttribute>()?.Name;
                if (!string.IsNullOrEmpty(name)) p.PropertyName = name;
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    c.OverrideCreator = _ => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                    c.CreatorParameters.Clear();
                }
                else c.DefaultCreatorNonPublic = true;
                return c;
            }
        }
    }

    internal sealed class StructKeyDictionaryConverter : JsonConverter
    {
        private static Type[] KeyValue(Type t) =>
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) ? t.GetGenericArguments() : null;

        public override bool CanConvert(Type objectType)
        {
            Type[] kv = KeyValue(objectType);
            return kv != null && kv[0] != typeof(string) && !kv[0].IsPrimitive && !kv[0].IsEnum;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (System.Collections.DictionaryEntry e in (System.Collections.IDictionary)value)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("Key");
                serializer.Serialize(writer, e.Key);
                writer.WritePropertyName("Value");
                serializer.Serialize(writer, e.Value);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            Type[] kv = KeyValue(objectType);
            var dictionary = (System.Collections.IDictionary)Activator.CreateInstance(objectType);
            foreach (JToken pair in JArray.Load(reader))
                dictionary.Add(pair["Key"].ToObject(kv[0], serializer), pair["Value"].ToObject(kv[1], serializer));
            return dictionary;
        }
    }
}
