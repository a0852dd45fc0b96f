using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions queued from any thread on the main thread, in the next Update of its one object.
/// </summary>
public class MainThreadDispatcher : MonoBehaviour
{
    private static MainThreadDispatcher Instance;
    private static readonly Queue<Action> ActionQueue = new Queue<Action>();

    public static void Create()
    {
        if (Instance != null)
        {
            return;
        }
        GameObject dispatcherObject = new GameObject("MainThreadDispatcher");
        Instance = dispatcherObject.AddComponent<MainThreadDispatcher>();
        DontDestroyOnLoad(dispatcherObject);
    }

    public static void Dispatch(Action action)
    {
        lock (ActionQueue)
        {
            ActionQueue.Enqueue(action);
        }
    }

    private void Update()
    {
        Action[] actions;
        lock (ActionQueue)
        {
            actions = ActionQueue.ToArray();
            ActionQueue.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
