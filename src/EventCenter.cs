/*
 * Runs a static publish-subscribe table keyed by GameEvent. Subscribing adds the delegate to the
 * wrapper stored for the key, creating the wrapper on first use. Unsubscribing removes one
 * delegate, or with a null action clears every listener of that key while keeping the key.
 * Publishing invokes the key's combined delegate. Unsubscribe and Publish do nothing for a key
 * never subscribed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global static event table. Events without an argument are kept apart from those with one; with
/// an argument, each key holds only one listener type, fixed by the first subscription.
/// </summary>
public class EventCenter : Singleton<EventCenter>
{
    private static Dictionary<GameEvent, GameActionBase> dic = new Dictionary<GameEvent, GameActionBase>();
    private static Dictionary<GameEvent, GameActionBase> parameterlessDic = new Dictionary<GameEvent, GameActionBase>();

    public static void Subscribe<T>(GameEvent gameEvent, UnityEngine.Events.UnityAction<T> action)
    {
        // T must match the T of the key's first subscription; otherwise the cast gives null and
        // this line throws NullReferenceException.
        if (dic.ContainsKey(gameEvent))
        {
            (dic[gameEvent] as GameAction<T>).actions += action;
        }
        else
        {
            // The first subscription creates the wrapper and so fixes the argument type for this
            // key.
            dic.Add(gameEvent, new GameAction<T>(action));
        }
    }

    public static void Subscribe(GameEvent gameEvent, UnityEngine.Events.UnityAction action)
    {
        if (parameterlessDic.ContainsKey(gameEvent))
        {
            (parameterlessDic[gameEvent] as ParameterlessGameAction).Callback += action;
        }
        else
        {
            parameterlessDic.Add(gameEvent, new ParameterlessGameAction(action));
        }
    }

    public static void Unsubscribe<T>(GameEvent gameEvent, UnityEngine.Events.UnityAction<T> action)
    {
        if (dic.ContainsKey(gameEvent))
        {
            if (action == null)
            {
                // 清除这个key下面的所有事件
                (dic[gameEvent] as GameAction<T>).actions = null;
            }
            else
            {
                (dic[gameEvent] as GameAction<T>).actions -= action;
            }

        }
    }

    public static void Unsubscribe(GameEvent gameEvent, UnityEngine.Events.UnityAction action)
    {
        if (parameterlessDic.ContainsKey(gameEvent))
        {
            if (action == null)
            {
                // 清除这个key下面的所有事件
                (parameterlessDic[gameEvent] as ParameterlessGameAction).Callback = null;
            }
            else
            {
                (parameterlessDic[gameEvent] as ParameterlessGameAction).Callback -= action;
            }

        }
    }

    public static void Publish<T>(GameEvent gameEvent, T t)
    {
        // Does nothing when the key is absent or every listener was removed, since removing the
        // last delegate leaves null.
        if (dic.ContainsKey(gameEvent) && (dic[gameEvent] as GameAction<T>).actions != null)
        {
            (dic[gameEvent] as GameAction<T>).actions(t);
        }
    }

    public static void Publish(GameEvent gameEvent)
    {
        if (parameterlessDic.ContainsKey(gameEvent))
        {
            // The delegate is read into a local first, so a listener that unsubscribes during the
            // call does not change the set being invoked.
            UnityEngine.Events.UnityAction action = (parameterlessDic[gameEvent] as ParameterlessGameAction).Callback;
            action?.Invoke();
        }
    }

    /// <summary>
    /// Empties both tables, so a later Subscribe&lt;T&gt; may use a new T for a key.
    /// </summary>
    public static void Clear()
    {
        dic.Clear();
        parameterlessDic.Clear();
    }
}
