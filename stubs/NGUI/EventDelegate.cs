// Stand-in for NGUI's EventDelegate (outside code, not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // An argument of the method, set in the Inspector: an object of the scene (a GameObject here gives its component of the argument's type).
    [Serializable]
    public class Parameter { public UnityEngine.Object obj; }

    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;
    [SerializeField] Parameter[] mParameters;

    [NonSerialized] Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var ps = m.GetParameters();
                if (m.Name != methodName || ps.Length != (mParameters?.Length ?? 0)) continue;
                // Each argument passed is the Inspector object itself, or its component when a
                // GameObject meets a Component-typed parameter. NGUI's Parameter can also name a
                // field or property of that object and pass that member's value instead, but this
                // stub has no such lookup.
                m.Invoke(target, Array.ConvertAll(ps, p => Arg(mParameters[p.Position].obj, p.ParameterType)));
                return true;
            }
        }
        return false;
    }

    static object Arg(UnityEngine.Object obj, Type type) =>
        obj is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : obj;

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null || !list.Contains(del)) continue;
            if (del.oneShot) list.Remove(del);
            del.Execute();
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback call)
    {
        var del = new EventDelegate(call);
        Set(list, del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback call)
    {
        var del = new EventDelegate(call);
        Add(list, del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null || del == null) return;
        foreach (var d in list) if (d != null && d.Matches(del)) return;
        list.Add(del);
    }

    public static bool Remove(List<EventDelegate> list, Callback call) { return Remove(list, new EventDelegate(call)); }

    public static bool Remove(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null || del == null) return false;
        int i = list.FindIndex(d => d != null && d.Matches(del));
        if (i < 0) return false;
        list.RemoveAt(i);
        return true;
    }

    bool Matches(EventDelegate other)
    {
        if (ReferenceEquals(this, other)) return true;
        if (mCallback != null || other.mCallback != null) return mCallback != null && mCallback.Equals(other.mCallback);
        return ReferenceEquals(target, other.target) && methodName == other.methodName;
    }
}
