// Stand-in for Unity's UnityEngine.JsonUtility and ISerializationCallbackReceiver: Newtonsoft.Json with Unity's rules (public or [SerializeField] fields of serializable types, no dictionaries, null strings and lists written empty).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
        };

        public static string ToJson(object obj) { return obj == null ? "" : JsonConvert.SerializeObject(obj, s_Settings); }
        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, s_Settings); }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type t)
            {
                // Strings, primitives, arrays and lists go to Newtonsoft's own contracts, so
                // FromJson reads them as a top-level value, while Unity throws an
                // ArgumentException because the JSON must represent an object type.
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || IsList(t)) return base.CreateContract(t);
                var c = CreateObjectContract(t);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
                {
                    c.OnSerializingCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return c;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var types = new Stack<Type>();
                for (var b = t; b != null && b != typeof(object) && b != typeof(Object); b = b.BaseType) types.Push(b);
                var members = new List<MemberInfo>();
                foreach (var b in types)
                    foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Cloner.IsSerialized(f) && !typeof(Object).IsAssignableFrom(Element(f.FieldType))) members.Add(f);
                return members;
            }

            /// <summary>
            /// Newtonsoft matches a JSON name to a field ignoring case when no exact match exists,
            /// while Unity's JsonUtility matches names case-sensitively.
            /// </summary>
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                var t = ((FieldInfo)member).FieldType;
                if (t == typeof(string) || t.IsArray || IsList(t)) p.ValueProvider = new NoNulls(p.ValueProvider, t);
                return p;
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static Type Element(Type t) { return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : t; }

        sealed class NoNulls : IValueProvider
        {
            readonly IValueProvider m_Inner;
            readonly Type m_Type;
            public NoNulls(IValueProvider inner, Type type) { m_Inner = inner; m_Type = type; }
            public void SetValue(object target, object value) { m_Inner.SetValue(target, value); }

            public object GetValue(object target)
            {
                return m_Inner.GetValue(target) ?? (m_Type == typeof(string) ? "" : m_Type.IsArray ? Array.CreateInstance(m_Type.GetElementType(), 0) : Activator.CreateInstance(m_Type));
            }
        }
    }
}
