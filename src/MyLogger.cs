/*
 * Wraps Unity's log calls with Conditional("EnableMyLogger"), so calls to the three log methods
 * are removed at compile time unless that symbol is defined. This includes the evaluation of their
 * arguments. Two helpers invoke a callback directly.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;


public static class MyLogger
{
    [Conditional("EnableMyLogger")]
    public static void Log(object message, Object context = null)
    {
        Debug.Log(message, context);
    }

    [Conditional("EnableMyLogger")]
    public static void LogWarning(object message, Object context = null)
    {
        Debug.LogWarning(message, context);
    }

    [Conditional("EnableMyLogger")]
    public static void LogError(object message, Object context = null)
    {
        Debug.LogError(message, context);
    }
    
    
    public static void InvokeAction(UnityAction action)
    {
        // Throws NullReferenceException on a null action, unlike ?.Invoke.
        action.Invoke();
    }

    public static void InvokeActionWith<T>(UnityAction<T> callback,T data)
    {
        callback.Invoke(data);
    }
}
