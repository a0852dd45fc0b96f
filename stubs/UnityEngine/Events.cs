// Stand-in for the Unity engine's events: listeners run in order; one that throws is logged and the rest still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>
        /// Unity's own UnityEvent.Invoke catches nothing, so an exception from one listener reaches
        /// the caller and the listeners after it do not run.
        /// </summary>
        internal static void Run(Action call)
        {
            try
            {
                call();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction listener in Listeners.ToArray())
            {
                Run(() => listener());
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in Listeners.ToArray())
            {
                Run(() => listener(arg0));
            }
        }
    }
}
