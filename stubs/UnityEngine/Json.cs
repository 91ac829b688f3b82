// Stand-in for Unity's JsonUtility and serialisation field rules (handed on to Newtonsoft.Json): plain working replacement, not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonConvert.DeserializeObject<T>(json, s_Settings);
        }

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, s_Settings);
        }

        // Unity's serialised fields, no Object references (Unity writes instance ids), objects made without constructor arguments.
        sealed class UnityFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                foreach (FieldInfo f in Serialized.Fields(objectType))
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.ValueProvider = new FieldProvider((FieldInfo)member);
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => Serialized.Create(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }

        // Writes null strings, arrays and lists as Unity does: "", [].
        sealed class FieldProvider : IValueProvider
        {
            readonly FieldInfo m_Field;

            public FieldProvider(FieldInfo field)
            {
                m_Field = field;
            }

            public void SetValue(object target, object value)
            {
                m_Field.SetValue(target, value);
            }

            public object GetValue(object target)
            {
                object value = m_Field.GetValue(target);
                if (value != null) return value;
                Type t = m_Field.FieldType;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t) : null;
            }
        }
    }

    // Unity's field rules: public or [SerializeField], not static/readonly/const/[NonSerialized], of a serialisable type.
    internal static class Serialized
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields;
            if (s_Fields.TryGetValue(type, out fields)) return fields;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            fields = new List<FieldInfo>();
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Allowed(f.FieldType))
                        fields.Add(f);
            s_Fields[type] = fields;
            return fields;
        }

        static bool Allowed(Type t)
        {
            // Unity skips a field whose array or list holds further arrays or lists, such as
            // int[][] or List<List<int>>. This check recurses into the element type and lets them
            // through, so this stub serialises fields that Unity leaves out.
            if (t.IsArray) return t.GetArrayRank() == 1 && Allowed(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Allowed(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // The parameterless constructor when there is one (field initialisers run), else an uninitialised object.
        internal static object Create(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
