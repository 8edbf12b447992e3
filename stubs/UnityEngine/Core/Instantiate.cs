// Stand-in for Unity's Object.Instantiate copying: the GameObject tree and its components' serialized fields, with references inside the copy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            bool asset = EngineHost.InAssets || parent != null && parent.gameObject.m_IsAsset;
            var root = CopyTree(srcGo, asset, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.name = srcGo.name + "(Clone)";
            Transform t = root.transform, st = srcGo.transform;
            t.SetParentRaw(parent);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (worldPositionStays) { t.position = st.position; t.rotation = st.rotation; }
            EngineHost.RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, bool asset, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, asset) { layer = src.layer, m_ActiveSelf = src.m_ActiveSelf };
            if (src.transform is RectTransform) go.transform.ReplaceWithRect();
            go.transform.CopyFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            EngineHost.Register(go);
            foreach (var c in src.m_Components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in src.transform.m_Children) CopyTree(child.gameObject, asset, map).transform.SetParentRaw(go.transform);
            return go;
        }

        static bool IsBase(Type t) { return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour); }

        // Engine types keep all their state; the game's types keep what Unity serializes.
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); !IsBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (t.Assembly == s_Engine ? !NotSerialized(f) : IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
        }

        static bool NotSerialized(FieldInfo f) { return (f.Attributes & FieldAttributes.NotSerialized) != 0; }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (NotSerialized(f) || f.IsInitOnly || f.IsLiteral || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            var t = f.FieldType;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return IsSerializable(t);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsArray || t.Namespace?.StartsWith("System") == true) return false;
            return t.Assembly == s_Engine || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field of a serializable class stays null in the copy, while Unity's
            // serializer gives such a field a new default instance.
            if (v == null || v is string) return v;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            // An object reached twice is copied once, so fields that shared it still share one
            // copy, while Unity gives each field its own instance unless it is marked
            // SerializeReference.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Object) return v;
            if (v is Delegate d) return Remap(d, map);
            if (v is Array a)
            {
                var arr = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = arr;
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                return arr;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                var c = Activator.CreateInstance(t);
                map[v] = c;
                if (v is IDictionary dict) foreach (DictionaryEntry e in dict) ((IDictionary)c)[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                else foreach (var x in (IList)v) ((IList)c).Add(CopyValue(x, map));
                return c;
            }
            if (t.Namespace?.StartsWith("System") == true || t.IsValueType && t.Assembly == s_Engine) return v;
            object copy = t.IsValueType ? RuntimeHelpers.GetObjectValue(v)
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType) map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }

        // A listener whose target is inside the copied tree calls the copy.
        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            var calls = d.GetInvocationList();
            for (int i = 0; i < calls.Length; i++)
                if (calls[i].Target is Object o && map.TryGetValue(o, out var n)) calls[i] = Delegate.CreateDelegate(calls[i].GetType(), n, calls[i].Method);
            return Delegate.Combine(calls);
        }
    }
}
