// Stand-in for the Unity engine: coroutines stepped once a frame and what they can wait for.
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
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>
    /// Unlike Unity, there is no isDone or progress, and a coroutine yielding one of these resumes
    /// on its next step instead of waiting for the operation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        double resumeAt = double.MinValue;
        Coroutine waitFor;
        internal bool done;
        internal int steppedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Finish()
        {
            done = true;
            owner.coroutines?.Remove(this);
        }

        internal void Step()
        {
            if (done) return;
            steppedFrame = Time.frameCount;
            if (waitFor != null)
            {
                if (!waitFor.done) return;
                waitFor = null;
            }
            if (resumeAt > Time.frameTime) return;
            resumeAt = double.MinValue;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, owner);
                    Finish();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) Finish();
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds wait) resumeAt = Time.frameTime + wait.seconds;
                else if (yielded is Coroutine other && !other.done) waitFor = other;
                return;
            }
        }
    }
}
