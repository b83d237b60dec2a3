/*
 * Instance is the latest awoken dispatcher; Enqueue and Update share one lock, so Update runs
 * queued actions in order, including any an action enqueues, while other threads' Enqueue calls
 * wait until the queue is drained.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs on the main thread, in its Update, what other threads queued.
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher _instance;

    private readonly Queue<Action> _queue = new Queue<Action>();

    public static UnityMainThreadDispatcher Instance()
    {
        return _instance;
    }

    public void Enqueue(Action action)
    {
        lock (_queue)
        {
            _queue.Enqueue(action);
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Update()
    {
        lock (_queue)
        {
            while (_queue.Count > 0)
            {
                _queue.Dequeue().Invoke();
            }
        }
    }
}
