/*
 * Every key maps to one delegate that combines all its listeners. AddListener checks the key
 * through OnListenerAdding, which creates an empty entry and throws on a mismatched signature,
 * then combines the handler in. RemoveListener checks through OnListenerRemoving, subtracts the
 * handler and lets OnListenerRemoved drop the key once it is empty. Broadcast casts the entry to
 * the signature it was called with and either invokes it or logs the mismatch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global message bus. Keys are MessageId names (MessageId.X.ToString()); a listener receives a
/// broadcast only when its argument types match the broadcast's.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// A key stays here only while it has listeners, since OnListenerRemoved drops it when the last
    /// one goes.
    /// </summary>
    private static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    #region AddListener
    public static void AddListener(string eventType, Action handler)
    {
        OnListenerAdding(eventType, handler);
        // Casting the fresh null entry gives null, and null plus the handler is the handler alone.
        // Adding the same handler twice puts it in the list twice, so it runs twice on each
        // broadcast.
        eventTable[eventType] = (Action)eventTable[eventType] + handler;
    }

    public static void AddListener<T>(string eventType, Action<T> handler)
    {
        OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Action<T>)eventTable[eventType] + handler;
    }

    public static void AddListener<T, U>(string eventType, Action<T, U> handler)
    {
        OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Action<T, U>)eventTable[eventType] + handler;
    }
    #endregion

    #region RemoveListener
    public static void RemoveListener(string eventType, Action handler)
    {
        if (OnListenerRemoving(eventType, handler))
        {
            // Subtracting takes out the last occurrence of the handler; a handler that was never
            // added leaves the list unchanged.
            eventTable[eventType] = (Action)eventTable[eventType] - handler;
            // After the last handler is taken out the entry is null and is removed here.
            OnListenerRemoved(eventType);
        }
    }

    public static void RemoveListener<T>(string eventType, Action<T> handler)
    {
        if (OnListenerRemoving(eventType, handler))
        {
            eventTable[eventType] = (Action<T>)eventTable[eventType] - handler;
            OnListenerRemoved(eventType);
        }
    }

    public static void RemoveListener<T, U>(string eventType, Action<T, U> handler)
    {
        if (OnListenerRemoving(eventType, handler))
        {
            eventTable[eventType] = (Action<T, U>)eventTable[eventType] - handler;
            OnListenerRemoved(eventType);
        }
    }
    #endregion

    #region Broadcast
    public static void Broadcast(string eventType)
    {
        Delegate d;
        // A key with no listeners is ignored without any log.
        if (eventTable.TryGetValue(eventType, out d))
        {
            // The cast fails when the listeners have another signature, for example Action<int>
            // listeners and a call without arguments; that is logged, and nothing is invoked.
            Action callback = d as Action;
            if (callback != null)
            {
                callback();
            }
            else
            {
                LogSignatureError(eventType, d);
            }
        }
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // Matching is on the exact delegate type, so Action<int> listeners do not receive
            // Broadcast<string>.
            Action<T> callback = d as Action<T>;
            if (callback != null)
            {
                callback(arg1);
            }
            else
            {
                LogSignatureError(eventType, d);
            }
        }
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Action<T, U> callback = d as Action<T, U>;
            if (callback != null)
            {
                callback(arg1, arg2);
            }
            else
            {
                LogSignatureError(eventType, d);
            }
        }
    }
    #endregion

    private static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
    {
        if (!eventTable.ContainsKey(eventType))
        {
            // The null placeholder lets the caller cast and combine without checking for the key.
            eventTable.Add(eventType, null);
        }
        Delegate d = eventTable[eventType];
        // One key carries one signature; a listener of another signature is refused.
        if (d != null && d.GetType() != listenerBeingAdded.GetType())
        {
            // Adding with the wrong signature throws, while removing with the wrong one only logs.
            // For example, a key holding Action<int> listeners refuses an Action<string>.
            throw new InvalidOperationException(string.Format("Messenger: listener for \"{0}\" has signature {1}, the current listeners have {2}",
                eventType, listenerBeingAdded.GetType().Name, d.GetType().Name));
        }
    }

    /// <summary>
    /// False when there is nothing of that signature to remove.
    /// </summary>
    private static bool OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d) || d == null)
        {
            // There is nothing to remove, so the caller leaves the table as it is.
            return false;
        }
        if (d.GetType() != listenerBeingRemoved.GetType())
        {
            Debug.LogError(string.Format("Messenger: cannot remove a {0} listener from \"{1}\", whose listeners are {2}",
                listenerBeingRemoved.GetType().Name, eventType, d.GetType().Name));
            // A mismatched signature is logged, and the listeners stay as they are.
            return false;
        }
        return true;
    }

    private static void OnListenerRemoved(string eventType)
    {
        if (eventTable[eventType] == null)
        {
            // Dropping the empty key lets a later listener with a different signature register
            // under the same name.
            eventTable.Remove(eventType);
        }
    }

    private static void LogSignatureError(string eventType, Delegate d)
    {
        Debug.LogError(string.Format("Messenger: broadcast \"{0}\" does not match its listeners' signature {1}", eventType, d == null ? "null" : d.GetType().Name));
    }
}
