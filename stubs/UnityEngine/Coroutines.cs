// Stand-in for UnityEngine (Unity 5.4 API): YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation, and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool m_done;

        internal Coroutine()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;

        public bool isDone
        {
            get { return m_isDone; }
        }

        /// <summary>
        /// This is only ever 0 or 1 here. Unity reports partial progress while the operation is
        /// still running.
        /// </summary>
        public float progress
        {
            get { return m_isDone ? 1f : 0f; }
        }
    }

    // Runs the coroutines of all MonoBehaviours. Each routine is a stack of enumerators (nested
    // IEnumerators run inside their parent) and waits on what its top enumerator last yielded.
    internal static class Coroutines
    {
        private enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Www,
            Async,
            Routine
        }

        private sealed class Routine
        {
            public MonoBehaviour Owner;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public readonly Coroutine Handle = new Coroutine();
            public bool Stopped;
            public bool Running;
            public Wait WaitKind;
            public int ReadyFrame;
            public float ReadyTime;
            public object WaitOn;
        }

        private static readonly List<Routine> s_routines = new List<Routine>();
        private static bool s_inEndOfFrame;

        public static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            Routine r = new Routine();
            r.Owner = owner;
            r.Stack.Push(e);
            s_routines.Add(r);
            Step(r);
            return r.Handle;
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Routine r in s_routines)
            {
                if ((object)r.Owner == owner)
                {
                    Finish(r);
                }
            }
        }

        private static void Finish(Routine r)
        {
            r.Stopped = true;
            r.Handle.m_done = true;
            r.Stack.Clear();
        }

        // Runs the routine until its next wait (or its end).
        private static void Step(Routine r)
        {
            if (r.Running)
            {
                return;
            }
            r.Running = true;
            try
            {
                while (!r.Stopped)
                {
                    if (r.Stack.Count == 0)
                    {
                        Finish(r);
                        ResumeWaitersOf(r);
                        return;
                    }
                    IEnumerator top = r.Stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception ex)
                    {
                        World.LogException(ex);
                        Finish(r);
                        return;
                    }
                    if (r.Stopped)
                    {
                        return;
                    }
                    if (!moved)
                    {
                        r.Stack.Pop();
                        continue;
                    }
                    object y = top.Current;
                    IEnumerator nested = y as IEnumerator;
                    if (nested != null)
                    {
                        r.Stack.Push(nested);
                        continue;
                    }
                    SetWait(r, y);
                    return;
                }
            }
            finally
            {
                r.Running = false;
            }
        }

        // A routine that waits on a finished one goes on at once, as in Unity.
        private static void ResumeWaitersOf(Routine finished)
        {
            foreach (Routine r in s_routines.ToArray())
            {
                if (!r.Stopped && !r.Running && r.WaitKind == Wait.Routine && r.WaitOn == finished.Handle && Time.frameCount >= r.ReadyFrame)
                {
                    Step(r);
                }
            }
        }

        private static void SetWait(Routine r, object y)
        {
            r.WaitOn = y;
            r.ReadyFrame = Time.frameCount + 1;
            if (y is WaitForSeconds)
            {
                r.WaitKind = Wait.Seconds;
                r.ReadyTime = Time.time + ((WaitForSeconds)y).m_seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                // Unity resumes these only after cameras and GUI have rendered, just before the
                // frame is shown. Here they resume in ResumeEndOfFrame.
                r.WaitKind = Wait.EndOfFrame;
                r.ReadyFrame = s_inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
            else if (y is WWW)
            {
                r.WaitKind = Wait.Www;
            }
            else if (y is AsyncOperation)
            {
                r.WaitKind = Wait.Async;
            }
            else if (y is Coroutine)
            {
                r.WaitKind = Wait.Routine;
            }
            else
            {
                r.WaitKind = Wait.Frame;
            }
        }

        private static bool Ready(Routine r)
        {
            if (Time.frameCount < r.ReadyFrame)
            {
                return false;
            }
            switch (r.WaitKind)
            {
                case Wait.Seconds:
                    return Time.time >= r.ReadyTime;
                case Wait.Www:
                    return ((WWW)r.WaitOn).isDone;
                case Wait.Async:
                    // This stub allows any string as a tag. Unity throws when the tag is not
                    // defined in the project.
                    return ((AsyncOperation)r.WaitOn).isDone;
                case Wait.Routine:
                    return ((Coroutine)r.WaitOn).m_done;
                default:
                    return true;
            }
        }

        // The frame's resumption pass (after Update): everything but WaitForEndOfFrame.
        public static void ResumeFrame()
        {
            Resume(false);
        }

        // After LateUpdate: the routines that wait for the end of the frame.
        public static void ResumeEndOfFrame()
        {
            s_inEndOfFrame = true;
            try
            {
                Resume(true);
            }
            finally
            {
                s_inEndOfFrame = false;
            }
        }

        private static void Resume(bool endOfFrame)
        {
            Routine[] snapshot = s_routines.ToArray();
            foreach (Routine r in snapshot)
            {
                if (r.Stopped || r.Running || (r.WaitKind == Wait.EndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (!Ready(r))
                {
                    continue;
                }
                Step(r);
            }
            s_routines.RemoveAll(r => r.Stopped);
        }
    }
}
