// Stand-in for the Unity engine: MonoBehaviour and its coroutines, run by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal string Name;
        internal Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal object Wait;
        internal double WaitUntil;
        internal int LastFrame;
        internal bool Stopped;
        internal bool Done;

        internal bool IsReady(bool endOfFrame)
        {
            // A coroutine that yields WaitForEndOfFrame records the current frame in LastFrame.
            // This check therefore skips it in that frame's end-of-frame pass and resumes it at
            // the end of the next frame, whereas Unity resumes it at the end of the same frame.
            if (Stopped || Done || LastFrame >= Time.frameCount || (Wait is WaitForEndOfFrame) != endOfFrame)
            {
                return false;
            }
            if (Wait is WaitForSeconds)
            {
                return Engine.Time >= WaitUntil;
            }
            if (Wait is AsyncOperation)
            {
                return ((AsyncOperation)Wait).isDone;
            }
            if (Wait is Coroutine)
            {
                return ((Coroutine)Wait).Done || ((Coroutine)Wait).Stopped;
            }
            return true;
        }

        // Runs the coroutine up to its next yield; a yielded IEnumerator runs at once, nested, until it is done.
        internal void Step()
        {
            while (!Stopped)
            {
                IEnumerator routine = Routines.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    Done = true;
                    return;
                }
                if (Stopped)
                {
                    return;
                }
                if (!moved)
                {
                    Routines.Pop();
                    if (Routines.Count == 0)
                    {
                        Done = true;
                        return;
                    }
                    continue;
                }
                if (routine.Current is IEnumerator)
                {
                    Routines.Push((IEnumerator)routine.Current);
                    continue;
                }
                Wait = routine.Current;
                if (Wait is WaitForSeconds)
                {
                    WaitUntil = Engine.Time + ((WaitForSeconds)Wait).Seconds;
                }
                LastFrame = Time.frameCount;
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> Coroutines = new List<Coroutine>();
        internal bool Awoken;
        internal bool Started;
        internal bool OnEnableCalled;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                return Begin(null, methodName);
            }
            object[] arguments = method.GetParameters().Length == 0 ? new object[0] : new object[] { value };
            return Begin((IEnumerator)method.Invoke(this, arguments), methodName);
        }

        private Coroutine Begin(IEnumerator routine, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { Name = name };
            coroutine.Routines.Push(routine);
            Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in Coroutines)
            {
                if (coroutine.Name == methodName)
                {
                    coroutine.Stopped = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Coroutines)
            {
                coroutine.Stopped = true;
            }
        }

        internal void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (coroutine.IsReady(endOfFrame))
                {
                    coroutine.Step();
                }
            }
            Coroutines.RemoveAll(coroutine => coroutine.Stopped || coroutine.Done);
        }
    }
}
