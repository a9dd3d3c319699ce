// Stand-in for the Unity engine: MonoBehaviour (coroutines, print) and what a coroutine yields:
// Coroutine, YieldInstruction, WaitForSeconds (engine time) and AsyncOperation. Lifecycle methods
// are found and called by EngineHost.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;

        /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || gameObject.IsAsset)
            {
                EngineHost.Print("ERROR: Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Safe from inside the routine itself: it is not resumed after its current step.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        long yieldFrame;
        double resumeAt;
        bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Resumed in a later frame than it yielded in, once what it waits for is done.</summary>
        internal bool Ready()
        {
            if (finished || EngineHost.FrameCount <= yieldFrame) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return EngineHost.Now >= resumeAt - 1e-4;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.finished;
                default: return true;
            }
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs nested at once.</summary>
        internal void Step()
        {
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (System.Exception e)
                {
                    EngineHost.Report(e);
                    Stop();
                    return;
                }
                if (finished) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = top.Current;
                yieldFrame = EngineHost.FrameCount;
                if (waitFor is WaitForSeconds w) resumeAt = EngineHost.Now + w.seconds;
                return;
            }
        }

        internal void Stop()
        {
            finished = true;
            EngineHost.coroutines.Remove(this);
        }
    }
}
