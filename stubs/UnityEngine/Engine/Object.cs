// Stand-in for UnityEngine.Object, the base of every engine object (Unity engine, not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        private int m_Id = System.Threading.Interlocked.Increment(ref s_nextId);
        private string m_Name = string.Empty;
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        internal bool m_Destroying;

        public virtual string name { get => m_Name; set => m_Name = value; }

        public int GetInstanceID() => m_Id;

        public override string ToString() => (IsNull(this) ? "null" : name) + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => m_Id;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        internal Object CloneShallow()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_Id = System.Threading.Interlocked.Increment(ref s_nextId);
            copy.m_DestroyPending = copy.m_Destroying = false;
            return copy;
        }

        public static void Destroy(Object obj) => EngineHost.DestroyLater(obj, 0f);
        public static void Destroy(Object obj, float t) => EngineHost.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            // Unity only warns and preserves nothing when the object is not at the root of its
            // hierarchy; this stub instead marks that hierarchy's root GameObject to be kept.
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiation.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiation.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Instantiation.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiation.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiation.Clone(original, parent, false, position, rotation);
        public static Object Instantiate(Object original) => Instantiation.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Instantiation.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Instantiation.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiation.Clone(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Instantiation.Clone(original, parent, false, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in EngineHost.FindLive(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in EngineHost.FindLive(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type) => new List<Object>(EngineHost.FindLive(type)).ToArray();
    }
}
