// Stand-in for Unity's coroutine scheduler, yield instructions (YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, AsyncOperation) and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        internal Coroutines.Wait m_wait;
        internal double m_until;
        internal int m_frame;
        internal CustomYieldInstruction m_custom;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>
    /// Unity's AsyncOperation derives from YieldInstruction, but here it is a
    /// CustomYieldInstruction whose isDone starts true, so SetWait lets a coroutine that yields one
    /// go on in the same step instead of waiting for an operation.
    /// </summary>
    public class AsyncOperation : CustomYieldInstruction
    {
        internal bool m_isDone = true;
        public bool isDone { get { return m_isDone; } }
        public override bool keepWaiting { get { return !isDone; } }
    }

    internal static class Coroutines
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Fixed, Custom, Child }

        static readonly List<Coroutine> s_running = new List<Coroutine>();
        internal static int s_fixedStep;

        internal static void Clear() { s_running.Clear(); s_fixedStep = 0; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_gameObject is null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null) { Debug.LogError("Coroutine couldn't be started because the routine is null!"); return null; }
            return StartInternal(owner, routine, methodName);
        }

        static Coroutine StartInternal(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
            s_running.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                bool moved;
                try { moved = co.m_routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (!moved) { Finish(co); return; }
                if (!SetWait(co, co.m_routine.Current)) return;
            }
        }

        // Returns true when the coroutine goes on at once.
        static bool SetWait(Coroutine co, object y)
        {
            co.m_frame = Time.s_frameCount;
            co.m_custom = null;
            switch (y)
            {
                case WaitForSeconds w:
                    co.m_wait = Wait.Seconds; co.m_until = Time.s_time + w.m_Seconds; return false;
                case WaitForEndOfFrame _:
                    co.m_wait = Wait.EndOfFrame; return false;
                case WaitForFixedUpdate _:
                    co.m_wait = Wait.Fixed; co.m_frame = s_fixedStep; return false;
                case Coroutine c:
                    if (c.m_done) { co.m_wait = Wait.NextFrame; return false; }
                    co.m_wait = Wait.Child; c.m_waiters.Add(co); return false;
                case CustomYieldInstruction custom:
                    bool keep;
                    try { keep = custom.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); Finish(co); return false; }
                    if (!keep) return true;
                    co.m_wait = Wait.Custom; co.m_custom = custom; return false;
                case IEnumerator e:
                    var child = StartInternal(co.m_owner, e, null);
                    if (child.m_done) return !co.m_done;
                    co.m_wait = Wait.Child; child.m_waiters.Add(co); return false;
                default:
                    co.m_wait = Wait.NextFrame; return false;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_running.Remove(co);
            var waiters = co.m_waiters.ToArray();
            co.m_waiters.Clear();
            foreach (var w in waiters)
                if (!w.m_done && w.m_owner.IsAlive) Advance(w);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in s_running.ToArray())
                if (ReferenceEquals(co.m_owner, owner) && match(co)) { co.m_done = true; s_running.Remove(co); }
        }

        // Resumes the coroutines waiting on null, WaitForSeconds and custom instructions (after Update),
        // on WaitForEndOfFrame, or on WaitForFixedUpdate.
        internal static void Run(Wait phase)
        {
            foreach (var co in s_running.ToArray())
            {
                if (co.m_done) continue;
                if (!co.m_owner.IsAlive) { co.m_done = true; s_running.Remove(co); continue; }
                bool resume = false;
                switch (phase)
                {
                    case Wait.NextFrame:
                        if (co.m_frame >= Time.s_frameCount) break;
                        if (co.m_wait == Wait.NextFrame) resume = true;
                        else if (co.m_wait == Wait.Seconds) resume = Time.s_time >= co.m_until;
                        else if (co.m_wait == Wait.Custom)
                        {
                            try { resume = !co.m_custom.keepWaiting; }
                            catch (Exception e) { Debug.LogException(e); Finish(co); continue; }
                        }
                        break;
                    case Wait.EndOfFrame:
                        resume = co.m_wait == Wait.EndOfFrame;
                        break;
                    case Wait.Fixed:
                        resume = co.m_wait == Wait.Fixed && co.m_frame < s_fixedStep;
                        break;
                }
                if (resume) Advance(co);
            }
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public double time; public float repeat; }

        static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Clear() { s_entries.Clear(); }

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (Lifecycle.FindMethod(owner.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_entries.Add(new Entry { owner = owner, method = method, time = Time.s_time + time, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            s_entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_entries.Exists(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (var e in s_entries.ToArray())
            {
                if (!s_entries.Contains(e)) continue;
                if (!e.owner.IsAlive) { s_entries.Remove(e); continue; }
                if (Time.s_time < e.time) continue;
                if (e.repeat > 0f) e.time += e.repeat; else s_entries.Remove(e);
                var m = Lifecycle.FindMethod(e.owner.GetType(), e.method, 0);
                if (m != null) Lifecycle.Call(e.owner, m, null);
            }
        }
    }
}
