// Stand-in for Unity's script message dispatch: finds Awake/Update/... and SendMessage targets by name (Unity engine, not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal sealed class TypeInfo
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit;
            public bool Any;
        }

        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, TypeInfo> s_Types = new Dictionary<Type, TypeInfo>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static TypeInfo Info(Type type)
        {
            if (s_Types.TryGetValue(type, out var info)) return info;
            // Only these ten callbacks are looked up; Unity also sends physics, rendering and
            // other messages, such as OnTriggerEnter or OnBecameVisible, which this table leaves
            // out.
            info = new TypeInfo
            {
                Awake = FindMethod(type, "Awake", 0),
                OnEnable = FindMethod(type, "OnEnable", 0),
                Start = FindMethod(type, "Start", 0),
                Update = FindMethod(type, "Update", 0),
                LateUpdate = FindMethod(type, "LateUpdate", 0),
                FixedUpdate = FindMethod(type, "FixedUpdate", 0),
                OnGUI = FindMethod(type, "OnGUI", 0),
                OnDisable = FindMethod(type, "OnDisable", 0),
                OnDestroy = FindMethod(type, "OnDestroy", 0),
                OnApplicationQuit = FindMethod(type, "OnApplicationQuit", 0),
            };
            info.Any = info.Awake != null || info.OnEnable != null || info.Start != null || info.Update != null || info.LateUpdate != null
                || info.FixedUpdate != null || info.OnGUI != null || info.OnDisable != null || info.OnDestroy != null || info.OnApplicationQuit != null;
            s_Types[type] = info;
            return info;
        }

        // The most derived instance method with that name and parameter count, of any visibility.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters) { found = m; break; }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        // Calls a script callback; an exception is logged and does not stop the frame, as in Unity.
        internal static object Call(Component c, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void CallStart(Component c)
        {
            if (Call(c, c.m_Info.Start) is IEnumerator routine && c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_GameObject.Live)
                mb.StartCoroutine(routine);
        }

        // SendMessage: a method taking the value (or nothing); returns whether one was found.
        internal static bool CallMessage(Component c, string name, object value)
        {
            var m = FindMethod(c.GetType(), name, 1);
            if (m != null)
            {
                var p = m.GetParameters()[0].ParameterType;
                if (value == null || p.IsInstanceOfType(value))
                {
                    Call(c, m, value == null && p.IsValueType ? Activator.CreateInstance(p) : value);
                    return true;
                }
            }
            m = FindMethod(c.GetType(), name, 0);
            if (m == null) return false;
            Call(c, m);
            return true;
        }
    }
}
