// Stand-in for NGUI's EventDelegate: a callback given directly or as a method name on a MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>
    /// The method is found by reflection on every Execute, and only a parameterless void method is
    /// found, while NGUI caches the callback and also supports methods with parameters.
    /// </summary>
    Callback Resolve()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, Type.EmptyTypes, null);
            if (m != null && m.ReturnType == typeof(void))
            {
                // Bound to the object's runtime type so overrides of a virtual method are honoured.
                return (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
            }
        }
        Debug.LogError("EventDelegate: no method " + mMethodName + "() on " + mTarget.GetType().Name);
        return null;
    }

    public bool Execute()
    {
        if ((object)mTarget != null && mTarget == null) return false; // destroyed target
        Callback cb = Resolve();
        if (cb == null) return false;
        cb();
        return true;
    }

    public override bool Equals(object obj)
    {
        EventDelegate d = obj as EventDelegate;
        if (d == null) return false;
        return ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
    }

    public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        EventDelegate[] copy = list.ToArray();
        foreach (EventDelegate d in copy)
        {
            if (d == null) continue;
            d.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return d;
        list.Add(ev);
        return ev;
    }
}
