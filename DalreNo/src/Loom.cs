using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries work from other threads (the learner's Python thread, HTTP threads) back to Unity's
/// main thread: queued actions run in the next Update, in the order they were queued.
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom _current;
    private static readonly List<Action> queue = new List<Action>();
    private readonly List<Action> running = new List<Action>();

    public static Loom Current
    {
        get
        {
            Initialize();
            return _current;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Initialize()
    {
        if (_current == null)
        {
            _current = new GameObject("Loom").AddComponent<Loom>();
            DontDestroyOnLoad(_current.gameObject);
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (queue)
        {
            queue.Add(action);
        }
    }

    void Update()
    {
        lock (queue)
        {
            running.AddRange(queue);
            queue.Clear();
        }
        // An action that throws is logged as Unity logs a throwing Update; the rest still run and
        // none runs twice.
        foreach (Action action in running)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        running.Clear();
    }
}
