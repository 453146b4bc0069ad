// Stand-in for the Unity engine (UnityEngine): yield instructions and the coroutine runner.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        protected internal virtual bool keepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int frame;
        double until;

        protected internal override bool keepWaiting { get { return !done; } }

        internal bool ready
        {
            get
            {
                if (EngineHost.frame <= frame) return false;
                if (wait is WaitForSeconds) return Time.exactTime >= until - 1e-5;
                return !(wait is YieldInstruction y) || !y.keepWaiting;
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        internal void Advance()
        {
            while (!done)
            {
                var e = stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { done = true; EngineHost.LogException(ex); return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                wait = e.Current;
                if (wait is IEnumerator sub) { stack.Push(sub); continue; }
                if (wait is Coroutine c && c.done) continue;
                frame = EngineHost.frame;
                if (wait is WaitForSeconds w) until = Time.exactTime + w.seconds;
                return;
            }
        }
    }
}
