/*
 * Queues actions from any thread and runs them on Unity's main thread in Update. Invoke appends to
 * the queued lists under m_queueLock. Each frame the queued actions move to the executing lists
 * under the lock and then run outside it, so a running action can queue more without blocking, and
 * those run in the next frame. Instance must have woken before Invoke is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Dispatcher class that allows execution of main thread only operations in response to events detected by other threads.
/// </summary>
public class Dispatcher : MonoBehaviour
{
    private static Dispatcher _instance;
    public object m_queueLock = new object();
    public List<Action> m_queuedEvents = new List<Action>();
    public List<Tuple<Action, Action>> m_queuedEventsC = new List<Tuple<Action, Action>>();
    public List<Action> m_executingEvents = new List<Action>();
    public List<Tuple<Action, Action>> m_executingEventsC = new List<Tuple<Action, Action>>();

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(this);
        // Only the first Dispatcher to wake becomes Instance.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public static Dispatcher Instance
    {
        get
        {
            return _instance;
        }
    }
    
public void Invoke(Action action)
    {
        // Locks and appends to the lists of Instance, not this object's own lists, so any
        // reference works once Instance is set.
        lock (Dispatcher.Instance.m_queueLock)
        {
            Dispatcher.Instance.m_queuedEvents.Add(action);
        }
    }

    /// <summary>
    /// callback runs right after action in the same frame.
    /// </summary>
    public void Invoke(Action action , Action callback)
    {
        lock (Dispatcher.Instance.m_queueLock)
        {
            Dispatcher.Instance.m_queuedEventsC.Add(Tuple.New<Action, Action>(action, callback));
        }
    }

    // Update is called once per frame
    void Update()
    {
       MoveQueuedEventsToExecuting();
        

        // Actions run in queue order. An exception in one action stops the rest of this frame's
        // list, and those actions stay for the next Update.
        while (m_executingEvents.Count > 0)
        {
            Action e = m_executingEvents[0];
            m_executingEvents.RemoveAt(0);
            e();
        }

       

        while (m_executingEventsC.Count > 0)
        {
            Action e = m_executingEventsC[0].First;
            Action callback = m_executingEventsC[0].Second;
            m_executingEventsC.RemoveAt(0);
            e();
            callback();
        }
    }

    private void MoveQueuedEventsToExecuting()
    {
        lock (Dispatcher.Instance.m_queueLock)
        {
            while (Dispatcher.Instance.m_queuedEvents.Count > 0)
            {
                var e = m_queuedEvents[0];
                m_executingEvents.Add(e);
                m_queuedEvents.RemoveAt(0);
            }

            while (Dispatcher.Instance.m_queuedEventsC.Count > 0)
            {
                var e = m_queuedEventsC[0].First;
                var callback = m_queuedEventsC[0].Second;
                m_executingEventsC.Add(Tuple.New<Action, Action>(e, callback));
                m_queuedEventsC.RemoveAt(0);
            }
        }
    }
}

/// <summary>
/// A pair of two values. The constructor is internal, so create it through Tuple.New.
/// </summary>
public class Tuple<T1, T2>
{
    internal Tuple(T1 first, T2 second)
    {
        First = first;
        Second = second;
    }

    public T1 First { get; private set; }
    public T2 Second { get; private set; }
}

public static class Tuple
{
    public static Tuple<T1, T2> New<T1, T2>(T1 first, T2 second)
    {
        return new Tuple<T1, T2>(first, second);
    }
}
