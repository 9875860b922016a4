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
    Callback mCallback;
    public bool oneShot;

    public EventDelegate() { }

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }

    public bool isValid
    {
        get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    Callback Resolve()
    {
        if (mCallback != null) return mCallback;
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
        if (mCallback == null && (object)mTarget != null && mTarget == null) return false; // destroyed target
        Callback cb = Resolve();
        if (cb == null) return false;
        cb();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback) return mCallback != null && mCallback.Equals(obj);
        EventDelegate d = obj as EventDelegate;
        if (d == null) return false;
        if (mCallback != null || d.mCallback != null) return mCallback != null && mCallback.Equals(d.mCallback);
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
            if (d.oneShot) list.Remove(d);
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        return Add(list, new EventDelegate(callback), oneShot);
    }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev) { return Add(list, ev, ev != null && ev.oneShot); }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return d;
        ev.oneShot = oneShot;
        list.Add(ev);
        return ev;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public static void Set(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return;
        list.Clear();
        if (ev != null) list.Add(ev);
    }
}
