// Stand-in for Unity's coroutine scheduler and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool keepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished, atEndOfFrame;
        internal int yieldFrame;
        internal double until;
        internal YieldInstruction waitOn;
        internal override bool keepWaiting { get { return !finished; } }
    }

    public static partial class Engine
    {
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();

        // Runs the routine at once up to its first yield, as Unity does.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.finished)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.finished = true; return; }
                if (c.finished) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.finished = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                c.yieldFrame = Time.frameCount;
                c.atEndOfFrame = y is WaitForEndOfFrame;
                c.until = y is WaitForSeconds ? Time.now + ((WaitForSeconds)y).seconds : double.MinValue;
                c.waitOn = y is YieldInstruction && !(y is WaitForSeconds) && !c.atEndOfFrame ? (YieldInstruction)y : null;
                return;
            }
        }

        // null, WaitForSeconds and other instructions resume after Update, no sooner than the next frame;
        // WaitForEndOfFrame resumes at the end of the frame it was yielded in.
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.finished || c.atEndOfFrame != endOfFrame) continue;
                if (!endOfFrame && (c.yieldFrame >= Time.frameCount || Time.now < c.until || (c.waitOn != null && c.waitOn.keepWaiting))) continue;
                c.atEndOfFrame = false;
                Step(c);
            }
            _coroutines.RemoveAll(c => c.finished);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in _coroutines)
                if (ReferenceEquals(c.owner, owner)) c.finished = true;
        }
    }
}
