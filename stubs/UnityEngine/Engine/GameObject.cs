// Stand-in for UnityEngine.GameObject and SendMessageOptions (Unity engine, not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private readonly Transform m_Transform;
        private bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_Transform = (Transform)CreateComponent(typeof(Transform));
            if (register) EngineHost.AddRoot(this);
        }

        // A prefab kept by the Resources stand-in: true here or on an ancestor keeps the tree out of the scene
        // (no lifecycle, not found, not destroyed with the scene). Instantiate never copies it.
        internal bool IsAsset { get; set; }

        internal bool InAsset
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (t.gameObject.IsAsset) return true;
                return false;
            }
        }

        // Active in the scene: lifecycle, coroutines and searches apply.
        internal bool Live => activeInHierarchy && !InAsset && !m_Destroyed;

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and reports an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string can be set here, and CompareTag only compares strings, while Unity reports an
        /// error for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        internal void SetActiveSilently(bool value) => m_ActiveSelf = value;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = Live;
            m_ActiveSelf = value;
            EngineHost.LiveChanged(this, was);
        }

        internal Component CreateComponent(Type type)
        {
            var prev = Component.s_Constructing;
            Component.s_Constructing = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            finally { Component.s_Constructing = prev; }
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineHost.Register(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            // Only the first type named by each RequireComponent is added here; Unity adds every
            // type, up to three, that the attribute names.
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = CreateComponent(componentType);
            if (Live) EngineHost.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (!c.m_Destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list, true);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list, false);
            return list.ToArray();
        }

        private static bool Collect<T>(GameObject go, List<T> list, bool first)
        {
            if (!go.activeInHierarchy) return false;
            foreach (var c in go.m_Components)
                if (!c.m_Destroyed && c is T t) { list.Add(t); if (first) return true; }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (Collect(child.gameObject, list, first) && first) return true;
            return false;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (Live)
                foreach (var c in m_Components.ToArray())
                    if (!c.m_Destroyed && c is MonoBehaviour) received |= Lifecycle.CallMessage(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                bool rootOnly = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (var root in EngineHost.RootObjects())
                {
                    if (root.name == first)
                    {
                        var t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.Live) return t.gameObject;
                    }
                    if (rootOnly) continue;
                    var found = FindPath(root.transform, path);
                    if (found != null) return found;
                }
                return null;
            }
            foreach (var root in EngineHost.RootObjects())
            {
                var found = FindName(root, name);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject FindPath(Transform t, string path)
        {
            foreach (var child in t.m_Children.ToArray())
            {
                var hit = child.Find(path);
                if (hit != null && hit.gameObject.Live) return hit.gameObject;
                var deeper = FindPath(child, path);
                if (deeper != null) return deeper;
            }
            return null;
        }

        private static GameObject FindName(GameObject go, string name)
        {
            if (!go.m_ActiveSelf) return null;
            if (go.name == name) return go;
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                var found = FindName(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
