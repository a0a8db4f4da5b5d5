// Stand-in for Unity's Object.Instantiate: a deep copy of a GameObject tree and its components' serialized
// fields, with references inside the tree pointing at the copies (Unity engine, not available here).
// Game scripts follow Unity's rules (public or [SerializeField], not [NonSerialized], serializable types);
// the other stand-ins keep their state in plain fields, so all their fields are copied except delegates
// and [NonSerialized] ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Instantiation
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly s_Stubs = typeof(Object).Assembly;
        private static readonly object Skip = new object();
        private const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(src, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map, 0);
            root.name = src.name + "(Clone)";

            Transform rt = root.transform, st = src.transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (worldSpace)
                {
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                }
            }
            else
            {
                EngineHost.AddRoot(root);
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
            }
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }
            EngineHost.LiveChanged(root, false);
            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
            dst.SetActiveSilently(src.activeSelf);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = dst.CreateComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in src.transform.m_Children.ToArray())
            {
                if (child.m_Destroyed) continue;
                var cc = CopyTree(child.gameObject, map, pairs);
                cc.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(cc.transform);
            }
            return dst;
        }

        private static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (var t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == s_Stubs;
                foreach (var f in t.GetFields(Flags))
                {
                    if (!IsSerialized(f, stub)) continue;
                    var v = CloneValue(f.GetValue(from), map, depth);
                    if (v != Skip) f.SetValue(to, v);
                }
            }
        }

        private static bool IsSerialized(FieldInfo f, bool stub)
        {
            if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (stub) return true;
            if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) return false;
            return IsSerializableType(f.FieldType, true);
        }

        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsValueType && t.Assembly == s_Stubs) return true;
            return IsUserSerializable(t);
        }

        private static bool IsUserSerializable(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            string asm = t.Assembly.GetName().Name ?? string.Empty;
            return !(asm.StartsWith("System") || asm.StartsWith("Microsoft") || asm == "mscorlib" || asm == "netstandard");
        }

        private static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            // Null stays null here, even in a field of a serializable class, while Unity's
            // serializer fills such a field with a new instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate || depth > MaxDepth) return Skip;
            if (v is Array a)
            {
                if (t.GetArrayRank() != 1) return Skip;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneOrShare(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType)
            {
                var def = t.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var e in (IList)v) list.Add(CloneOrShare(e, map, depth));
                    return list;
                }
                if (def == typeof(Dictionary<,>))
                {
                    var dict = (IDictionary)Activator.CreateInstance(t, t.GetProperty("Comparer").GetValue(v));
                    foreach (DictionaryEntry e in (IDictionary)v) dict[CloneOrShare(e.Key, map, depth)] = CloneOrShare(e.Value, map, depth);
                    return dict;
                }
            }
            bool stub = t.Assembly == s_Stubs;
            if (t.IsValueType)
            {
                if (stub || !IsUserSerializable(t)) return v;
                object boxed = Activator.CreateInstance(t);
                CopyFields(v, boxed, map, depth + 1);
                return boxed;
            }
            if (!stub && !IsUserSerializable(t)) return Skip;
            // An object reached twice gets one shared copy here, so shared references stay shared;
            // Unity serializes plain classes without [SerializeReference] by value, so each field
            // gets its own copy after Instantiate.
            if (map.TryGetValue(v, out var done)) return done;
            object inst = NewInstance(t);
            map[v] = inst;
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }

        private static object CloneOrShare(object v, Dictionary<object, object> map, int depth)
        {
            var c = CloneValue(v, map, depth + 1);
            return c == Skip ? v : c;
        }

        private static object NewInstance(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                try { return Activator.CreateInstance(t, true); }
                catch (TargetInvocationException) { }
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
